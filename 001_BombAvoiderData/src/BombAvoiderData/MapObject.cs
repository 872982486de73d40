/*
 * Holds one placed map object, with its position, team, setting id and respawn rules, as loaded
 * through the XNA content pipeline. The nested reader fills an existing or a new instance from a
 * compiled content stream. Callers can use the respawn timer to count down frame by frame, and
 * Clone copies the serialized fields into a fresh instance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace BombAvoiderData
{
    public class MapObject : ContentObject
    {
        /// <summary>
        /// Reads fields in a fixed order that must match the order in which the content writer
        /// wrote them; changing the order on either side misreads the stream.
        /// </summary>
        public class MapObjectReader : ContentTypeReader<MapObject>
        {
            protected override MapObject Read(ContentReader input, MapObject existingInstance)
            {
                // Reuses the instance supplied by the content manager when there is one.
                MapObject mapObject = existingInstance;
                if (mapObject == null)
                {
                    mapObject = new MapObject();
                }

                mapObject.settingID = input.ReadObject<int>();
                mapObject.Name = input.ReadString();
                mapObject.mapPosition = input.ReadObject<Vector2>();
                mapObject.respawn = input.ReadObject<bool>();
                mapObject.respawnTime = input.ReadObject<int>();
                mapObject.team = input.ReadObject<int>();
                mapObject.objectProperties = input.ReadObject<string>();
                // zIndex is not in the stream and always starts at 1.
                mapObject.zIndex = 1;
                return mapObject;
            }
        }

        int settingID;
        string name;
        Vector2 mapPosition;
        bool respawn;
        int respawnTime;
        int team;
        string objectProperties;
        int zIndex;
        /// <summary>
        /// Runtime-only link that both content and XML serialization skip.
        /// </summary>
        [ContentSerializerIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public Object Powerup;

        #region properties
        public int SettingID
        {
            get
            {
                return settingID;
            }
            set
            {
                settingID = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public Vector2 MapPosition
        {
            get
            {
                return mapPosition;
            }
            set
            {
                mapPosition = value;
            }
        }

        public bool Respawn
        {
            get
            {
                return respawn;
            }
            set
            {
                respawn = value;
            }
        }

        public int RespawnTime
        {
            get
            {
                return respawnTime;
            }
            set
            {
                respawnTime = value;
            }
        }

        public int Team
        {
            get
            {
                return team;
            }
            set
            {
                team = value;
            }
        }

        public string ObjectProperties
        {
            get { return objectProperties; }
            set { objectProperties = value; }
        }


        /// <summary>
        /// Excluded from content serialization; the reader sets it to 1.
        /// </summary>
        [ContentSerializerIgnore]
        public int ZIndex
        {
            get { return zIndex; }
            set { zIndex = value; }
        }
        #endregion

        /// <summary>
        /// Counts down from respawnTime, and stays 0 until ResetTimer is called.
        /// </summary>
        private float respawnTimer;

        public float TimerValue()
        {
            return respawnTimer;
        }

        public void ResetTimer()
        {
            respawnTimer = respawnTime;
        }

        /// <summary>
        /// Counts the timer down only while respawn is set, and reports true once the timer is
        /// below zero, then keeps returning true until ResetTimer. Example: respawnTime 3 with
        /// steps of 1 gives 2, 1, 0, -1, and the fifth call returns true.
        /// </summary>
        public bool RespawnNow(float elapsedTime)
        {
            if (respawn)
            {
                if (respawnTimer < 0)
                {
                    return true;
                }
                else
                {
                    respawnTimer -= elapsedTime;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the serialized fields and zIndex. respawnTimer and Powerup are not copied, so the
        /// clone starts with timer 0 and no Powerup.
        /// </summary>
        public object Clone()
        {
            MapObject newMapObject = new MapObject();
            newMapObject.settingID = SettingID;
            newMapObject.Name = Name;
            newMapObject.MapPosition = MapPosition;
            newMapObject.respawn = Respawn;
            newMapObject.respawnTime = RespawnTime;
            newMapObject.team = Team;
            newMapObject.objectProperties = ObjectProperties;
            newMapObject.zIndex = ZIndex;
            return newMapObject;
        }


    }
}
