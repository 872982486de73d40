/*
 * Defines the map and gameplay data that the XNA content pipeline loads, each type paired with a
 * nested ContentTypeReader. Each reader refills the existing instance if one is passed and reads
 * fields in a fixed order that must match how the asset was written. GamePlayModelBase holds
 * shared transform and display state for 3D objects. Its calls run in order: Initialize records
 * the screen size, Create sets up lighting and texture on every BasicEffect, and Update copies
 * Alpha into those effects. ModelObject supplies its own model and texture to these base steps,
 * and its reader loads both by the object's name. AIPoint's reader turns semicolon-separated
 * number strings into int arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Vertex2 = Microsoft.Xna.Framework.Vector2;
using FloodedRenderEngine.ContentPipeline;
using BombAvoiderData;
using FloodedRenderEngine.SceneItems;
using FloodedRenderEngine;
using Microsoft.Xna.Framework.Content;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BombAvoiderData
{
    [System.Serializable]
    public abstract class ContentObject
    {
        private string assetName;
        /// <summary>
        /// Kept out of both content and XML serialization, so it is never read from the asset data;
        /// ObjectSettingsReader sets it from the name of the asset being read.
        /// </summary>
        [ContentSerializerIgnore]
        [XmlIgnore]
        public string AssetName
        {
            get { return assetName; }
            set { assetName = value; }
        }
    }
    /// <summary>
    /// Container to access a spawn map location.
    /// </summary>
    public class SpawnMapPosition : ContentObject
    {
        private Int16 team;
        /// <summary>
        /// The team this spawn location is for.
        /// </summary>
        public Int16 Team
        {
            get { return team; }
            set { team = value; }
        }
        private Vector2 mapPosition;
        /// <summary>
        /// The actual position in the map.
        /// </summary>
        public Vector2 MapPosition
        {
            get { return mapPosition; }
            set { mapPosition = value; }
        }
        /// <summary>
        /// Both fields are value types, so the copy is independent of the original; AssetName is
        /// not copied.
        /// </summary>
        public object Clone()
        {
            SpawnMapPosition cln = new SpawnMapPosition();
            cln.Team = Team;
            cln.MapPosition = MapPosition;
            return cln;
        }

        public class SpawnMapPositionReader : ContentTypeReader<SpawnMapPosition>
        {
            protected override SpawnMapPosition Read(ContentReader input, SpawnMapPosition existingInstance)
            {
                // Reusing existingInstance lets the content manager refill an object it already
                // holds; a new one is made only when none is passed.
                SpawnMapPosition instance = existingInstance;
                if (instance == null)
                {
                    instance = new SpawnMapPosition();
                }
                // Field order must match the asset: an Int16 team, then a Vector2 position.
                instance.Team = input.ReadObject<Int16>();
                instance.MapPosition = input.ReadObject<Vector2>();
                return instance;

            }
        }
    }

    /// <summary>
    /// A class that can be used to draw de content info contained in a xnb file in the game.
    /// </summary>
    public abstract class GamePlayModelBase : IDisposable
    {
        #region "properties and fields"

        /// <summary>
        /// Passed with position to camera.OnScreen for visibility tests; it starts at 50 and
        /// ModelObject raises it to 200.
        /// </summary>
        protected float radius;
        protected Vector3 center;
        /// <summary>
        /// Filled by Initialize, either from the caller's size or from the device viewport.
        /// </summary>
        protected Vector2 lastScreenSize;
        protected Vector2 lastCameraPosition;
        protected ContentManager content;

        string assetName;
        [ContentSerializerIgnore]
        public string AssetName
        {
            get { return assetName; }
            set { assetName = value; }
        }
        private float alpha;
        [ContentSerializerIgnore]
        public float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        /// <summary>
        /// Starts at 5 unless a caller sets Layer.
        /// </summary>
        private int layer = 5;
        [ContentSerializerIgnore]
        public int Layer { get { return layer; } set { layer = value; } }



        private Vector3 scale;
        [ContentSerializerIgnore]
        public Vector3 Scale { get { return scale; } set { scale = value; } }

        private bool drawShadow;
        [ContentSerializerIgnore]
        public bool DrawShadow { get { return drawShadow; } set { drawShadow = value; } }

        private string name;
        public string Name { get { return name; } set { name = value; } }




        protected Vector3 position;
        public Vector3 Position { get { return position; } set { position = value; } }

        protected Vector3 velocity;
        public Vector3 Velocity { get { return velocity; } set { velocity = value; } }

        protected Vector3 rotation;
        public Vector3 Rotation { get { return rotation; } set { rotation = value; } }



        protected Vector3 rotationVelocity;
        public Vector3 RotationVelocity { get { return rotationVelocity; } set { rotationVelocity = value; } }



        protected float distance;
        public float Distance { get { return distance; } set { distance = value; } }


        protected float size;
        public float Size { get { return size; } set { size = value; } }

        protected float zIndex;
        public float ZIndex { get { return zIndex; } set { zIndex = value; } }
        #endregion

        public GamePlayModelBase()
        {
            // Defaults give a small uniform scale of 0.02, a depth of 20 on z, full opacity and no
            // motion until a caller or reader overwrites them.
            rotation = new Vector3(0f, 0f, 0f);
            position = new Vector3(0f, 0f, 20f);
            scale = new Vector3(0.02f, 0.02f, 0.02f);
            center = new Vector3(0.5f, 0.5f, 0f);
            radius = 50f;
            distance = 1f;
            velocity = new Vector3(0f, 0f, 0f);
            rotationVelocity = new Vector3(0f, 0f, 0f);
            alpha = 1f;
        }
        [System.Reflection.ObfuscationAttribute(Feature = "renaming")]
        public virtual void Initialize(GraphicsDevice graphicsDevice, Vector2 viewPortSize)
        {
            // A zero size means "use the device's current viewport"; e.g. a 1280x720 viewport
            // gives lastScreenSize (1280, 720), while any other vector is kept as passed.
            if (viewPortSize == Vector2.Zero)
                this.lastScreenSize = new Vector2(graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height);
            else
                this.lastScreenSize = viewPortSize;
        }

        [System.Reflection.ObfuscationAttribute(Feature = "renaming")]
        public virtual void Create(Model model, Texture2D texture)
        {
            // The foreach casts each effect to BasicEffect, so every effect of the model must be a
            // BasicEffect or the loop throws InvalidCastException.
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect basicEffect in mesh.Effects)
                {
                    // Alpha starts at 0, so the model stays transparent until Update copies the
                    // object's Alpha (default 1) into the effect.
                    basicEffect.Alpha = 0f;
                    basicEffect.SpecularPower = 200f;

                    basicEffect.AmbientLightColor = new Vector3(0.15f, 0.15f, 0.15f);

                    // Turn on the lighting subsystem.
                    basicEffect.LightingEnabled = true;


                    // Light 0 is a bluish key light along (1,1,1) normalized, about (0.577, 0.577,
                    // 0.577).
                    basicEffect.DirectionalLight0.Enabled = true;
                    basicEffect.DirectionalLight0.DiffuseColor = new Vector3(.4f, .4f, .8f);
                    basicEffect.DirectionalLight0.SpecularColor = new Vector3(0.1f, 0.1f, 0.1f);
                    basicEffect.DirectionalLight0.Direction = Vector3.Normalize(new Vector3(1, 1, 1));

                    // Light 1 adds an orange tint; its direction is not set here, so it keeps the
                    // effect's existing direction.
                    basicEffect.DirectionalLight1.Enabled =  true;
                    basicEffect.DirectionalLight1.DiffuseColor = new Vector3(0.8f, 0.6f, 0.0f);
                    basicEffect.DirectionalLight1.SpecularColor = new Vector3(0.1f, 0.1f, 0.1f);
                   



                    // Apply the model texture to the model
                    basicEffect.Texture = texture;
                    // White diffuse and specular colours leave the texture's own colours unscaled
                    // by the material.
                    basicEffect.SpecularColor = basicEffect.DiffuseColor = Vector3.One;
                    basicEffect.TextureEnabled = true;
                }
            }
        }
        [System.Reflection.ObfuscationAttribute(Feature = "renaming")]
        public virtual void Draw(float elapsedTime, Model model, SpriteBatch spriteBatch, Camera camera, Vector3 lightSource, bool gamePlayObject)
        {
            if (camera.OnScreen(position, radius))
            {

            }
        }
        /// <summary>
        /// Updates this instance.
        /// </summary>
        /// <param name="elapsedTime">Elapsed time.</param>
        /// <param name="model">The 3D model.</param>
        [System.Reflection.ObfuscationAttribute(Feature = "renaming")]
        public virtual void Update(float elapsedTime, Model model)
        {
            // A null model makes this a no-op, so callers that have not loaded a model yet can
            // still call it each frame.
            if (model == null)
                return;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect basicEffect in mesh.Effects)
                {
                    // Re-applied on every call, so changes to Alpha show up on the next Update.
                    basicEffect.Alpha = Alpha;
                }
            }
        }
        [System.Reflection.ObfuscationAttribute(Feature = "renaming")]
        protected virtual void Dispose(bool all)
        {
        }
        /// <summary>
        /// Standard dispose pattern: subclasses release their resources by overriding
        /// Dispose(bool), and suppressing finalization means no finalizer runs later.
        /// </summary>
        [System.Reflection.ObfuscationAttribute(Feature = "renaming")]
        public virtual void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subclasses implement these overloads and pass their own model to the base versions that
        /// take a Model.
        /// </summary>
        public abstract void Draw(float elapsedTime, SpriteBatch spriteBatch, Camera camera, Vector3 lightSource);
        public abstract void Update(float elapsedTime);
    }

    public class ModelObject : GamePlayModelBase
    {
        private Model model;
        private Texture2D texture;
        public ModelObject()
        { }
        /// <summary>
        /// Stores all state first, then calls the two-argument Initialize with Vector2.Zero, so the
        /// screen size comes from the device; size, model and texture must be set before that call
        /// because the override reads them.
        /// </summary>
        public void Initialize(GraphicsDevice graphicsDevice, string name,
            Vector3 position, Vector3 velocity,
            Vector3 rotation, Vector3 rotationVelocity,
            float distance, float size, float zIndex,
            Texture2D texture,
            Model model)
        {
            this.Name = name;
            this.position = position;
            this.velocity = velocity;
            this.rotation = rotation;
            this.rotationVelocity = rotationVelocity;
            this.distance = distance;
            this.size = size;
            this.zIndex = zIndex;

            this.texture = texture;
            this.model = model;

            this.Initialize(graphicsDevice, Vector2.Zero);
        }

        public override void Initialize(GraphicsDevice graphicsDevice, Vector2 viewPortSize)
        {
            // Scale is uniform from size; e.g. size 0.5 gives (0.5, 0.5, 0.5). The radius of 200
            // replaces the base default of 50.
            this.Scale = new Vector3(size, size, size);
            this.radius = 200f;
            base.Initialize(graphicsDevice, viewPortSize);
            // Create runs after the base step and iterates model.Meshes, so the model must be
            // non-null by now.
            this.Create(model, texture);
        }
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, Camera camera, Vector3 lightSource)
        {
            base.Draw(elapsedTime, model, spriteBatch, camera, lightSource, true);
        }
        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime, model);
        }
        /// <summary>
        /// The clone shares the same Model and Texture2D objects. Scale, radius and screen size
        /// stay at constructor defaults until Initialize runs on the clone.
        /// </summary>
        public object Clone()
        {
            ModelObject cln = new ModelObject();
            cln.Name = Name;
            cln.position = Position;
            cln.velocity = Velocity;
            cln.rotation = Rotation;
            cln.rotationVelocity = RotationVelocity;
            cln.distance = Distance;
            cln.size = Size;
            cln.zIndex = ZIndex;
            cln.model = model;
            cln.texture = texture;
            return cln;


        }


        public class ModelObjectReader : ContentTypeReader<ModelObject>
        {
            protected override ModelObject Read(ContentReader input, ModelObject existingInstance)
            {
                ModelObject instance = existingInstance;
                if (instance == null)
                {
                    instance = new ModelObject();
                }
                // Read order is a string name, four Vector3 values (position, velocity, rotation,
                // rotation velocity), then three floats (distance, size, zIndex).
                instance.Name = input.ReadString();

                instance.position = input.ReadObject<Vector3>();
                instance.velocity = input.ReadObject<Vector3>();
                instance.rotation = input.ReadObject<Vector3>();
                instance.rotationVelocity = input.ReadObject<Vector3>();
                instance.distance = input.ReadObject<float>();
                instance.size = input.ReadObject<float>();
                instance.zIndex = input.ReadObject<float>();
                // The name also picks the assets; e.g. Name "Mars" loads "Textures/Planets/Mars"
                // and "Models/Mars". Initialize is not called here, so Scale and lighting stay at
                // their defaults until a caller does so.
                instance.texture = input.ContentManager.Load<Texture2D>(@"Textures/Planets/" + instance.Name);
                instance.model = input.ContentManager.Load<Model>(@"Models/" + instance.Name);
                return instance;
            }
        }

    }

    /// <summary>
    /// Container to access an energy base on the map.
    /// </summary>
    public class EnergyBaseObject : ContentObject
    {
        int settingID;
        public int SettingID
        {
            get { return settingID; }
            set { settingID = value; }
        }
        private String name;
        /// <summary>
        /// The name of the energy base.
        /// </summary>
        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        private Vector2 mapPosition;
        /// <summary>
        /// The actual position in the map.
        /// </summary>
        public Vector2 MapPosition
        {
            get { return mapPosition; }
            set { mapPosition = value; }
        }
        private Int32 team;
        public Int32 Team
        {
            get { return team; }
            set { team = value; }
        }
        /// <summary>
        /// Copies all four fields; the name string is shared, which is harmless because strings are
        /// immutable.
        /// </summary>
        public object Clone()
        {
            EnergyBaseObject cln = new EnergyBaseObject();
            cln.SettingID = SettingID;
            cln.Name = Name;
            cln.MapPosition = MapPosition;
            cln.Team = Team;
            return cln;

        }
        public class EnergyBaseObjectReader : ContentTypeReader<EnergyBaseObject>
        {
            protected override EnergyBaseObject Read(ContentReader input, EnergyBaseObject existingInstance)
            {
                EnergyBaseObject instance = existingInstance;
                if (instance == null)
                {
                    instance = new EnergyBaseObject();
                }
                // Read order is an int setting id, a string name, a Vector2 position, then an
                // Int32 team.
                instance.settingID = input.ReadObject<int>();
                instance.Name = input.ReadString();
                instance.mapPosition = input.ReadObject<Vector2>();
                instance.team = input.ReadObject<Int32>();
                return instance;
            }
        }
    }

    /// <summary>
    /// An GameplayObjectSetting class that can be loaded from the content pipeline.
    /// Used to load all gameplay objects: BombModels, MineModels, Turets Modesl, EnergyBase,
    /// </summary>
    public class ObjectSettings : ContentObject, ICloneable
    {
        private List<GameplayObjectSetting> _gameplayObjectSettings = new List<GameplayObjectSetting>();
        public List<GameplayObjectSetting> GameplayObjectSettings
        {
            get { return _gameplayObjectSettings; }
            set { _gameplayObjectSettings = value; }
        }
        /// <summary>
        /// The clone gets a new list holding the same GameplayObjectSetting elements, so adding or
        /// removing entries on one list does not change the other.
        /// </summary>
        public object Clone()
        {
            ObjectSettings cln = new ObjectSettings();
            cln.AssetName = AssetName;
            cln.GameplayObjectSettings.AddRange(GameplayObjectSettings);
            return cln;
        }
        /// <summary>
        /// We use a custom reader to store the settings for this game object.
        /// </summary>
        public class ObjectSettingsReader : ContentTypeReader<ObjectSettings>
        {

            protected override ObjectSettings Read(ContentReader input, ObjectSettings existingInstance)
            {
                ObjectSettings instance = existingInstance;
                if (instance == null)
                {
                    instance = new ObjectSettings();
                }
                // AssetName is not stored in the data, so it comes from the reader; the list is
                // cleared before adding so a reused instance is replaced, not appended to.
                instance.AssetName = input.AssetName;
                instance.GameplayObjectSettings.Clear();
                instance.GameplayObjectSettings.AddRange(input.ReadObject<List<GameplayObjectSetting>>());
                return instance;
            }
        }
    }

    public class MaterialInfo : ContentObject
    {
        private String materialDefinitionFilename;
        public String MaterialDefinitionFilename
        {
            get { return materialDefinitionFilename; }
            set { materialDefinitionFilename = value; }
        }
        private String textureFileName;
        public String TextureFileName
        {
            get { return textureFileName; }
            set { textureFileName = value; }
        }

        /// <summary>
        /// Copies both file names; AssetName is not copied.
        /// </summary>
        public object Clone()
        {
            MaterialInfo cln = new MaterialInfo();
            cln.MaterialDefinitionFilename = MaterialDefinitionFilename;
            cln.TextureFileName = TextureFileName;
            return cln;
        }

        public class MaterialInfoReader : ContentTypeReader<MaterialInfo>
        {
            protected override MaterialInfo Read(ContentReader input, MaterialInfo existingInstance)
            {
                MaterialInfo instance = existingInstance;
                if (instance == null)
                {
                    instance = new MaterialInfo();
                }
                // Two strings in order: the material definition file name, then the texture file
                // name.
                instance.MaterialDefinitionFilename = input.ReadString();
                instance.TextureFileName = input.ReadString();

                return instance;
            }
        }
    }
    /// <summary>
    /// A class that can be used to define the layers on maps.
    /// </summary>
    public class MapLayer : ContentObject
    {
        private String layerName;
        /// <summary>
        /// The name of the layer.
        /// </summary>
        public String LayerName
        {
            get { return layerName; }
            set { layerName = value; }
        }
        private String materialName;
        /// <summary>
        /// The name of the material used by this layer object.
        /// </summary>
        public String MaterialName
        {
            get { return materialName; }
            set { materialName = value; }
        }
        private float zindex;
        /// <summary>
        /// The index for the layer, the "distance to the near plane"
        /// </summary>
        public float Zindex
        {
            get { return zindex; }
            set { zindex = value; }
        }

        private Vector2 displacement;
        /// <summary>
        /// The displacement for this layer on the map.
        /// </summary>
        public Vector2 Displacement
        {
            get { return displacement; }
            set { displacement = value; }
        }

        private Int32[] layerData;
        /// <summary>
        /// The array of on and of elements, for this layer.
        /// </summary>
        public Int32[] LayerData
        {
            get { return layerData; }
            set { layerData = value; }
        }
        public object Clone()
        {
            MapLayer cln = new MapLayer();
            cln.LayerName = LayerName;
            cln.MaterialName = MaterialName;
            cln.Zindex = Zindex;
            cln.Displacement = Displacement;
            // The array itself is copied, so editing the clone's LayerData leaves the original
            // untouched; LayerData must be non-null when Clone is called.
            cln.LayerData = LayerData.Clone() as Int32[];
            return cln;
        }
        public class MapLayerReader : ContentTypeReader<MapLayer>
        {
            protected override MapLayer Read(ContentReader input, MapLayer existingInstance)
            {
                MapLayer instance = existingInstance;
                if (instance == null)
                {
                    instance = new MapLayer();
                }
                // Read order is two strings (layer name, material name), a float z index, a
                // Vector2 displacement, then the Int32 array.
                instance.layerName = input.ReadObject<String>();
                instance.materialName = input.ReadObject<String>();
                instance.zindex = input.ReadObject<float>();
                instance.displacement = input.ReadObject<Vector2>();
                instance.layerData = input.ReadObject<Int32[]>(); ;
                return instance;
            }
        }
    }

    public class MapLayers : List<MapLayer>
    {
        public object Clone()
        {
            // The new list holds the same MapLayer objects, so changes to a layer show through
            // both lists.
            MapLayers cln = new MapLayers();
            cln.AddRange(this);
            return cln;
        }
        public class MapLayersReader : ContentTypeReader<MapLayers>
        {
            protected override MapLayers Read(ContentReader input, MapLayers existingInstance)
            {
                MapLayers instance = existingInstance;
                if (instance == null)
                {
                    instance = new MapLayers();
                }
                // Clearing first keeps a reused instance from gaining duplicate layers on reload.
                instance.Clear();
                instance.AddRange(input.ReadObject<List<MapLayer>>());
                return instance;
            }
        }
    }

    /// <summary>
    /// An AIPoint class that can be loaded from the content pipeline.
    /// </summary>
    public class AIPoint : ContentObject
    {
        int[] nr;
        private String nrString;
        /// <summary>
        /// The actual unique number that corresponds with this aipoint location.
        /// </summary>
        public String NrString
        {
            get { return nrString; }
            set { nrString = value; }
        }

        /// <summary>
        /// Nr and Roads are excluded from content serialization; AIPointReader rebuilds them from
        /// NrString and RoadsString.
        /// </summary>
        [ContentSerializerIgnore]
        public int[] Nr
        {
            get { return nr; }
            set { nr = value; }
        }
        Vector2 mapPosition;
        /// <summary>
        /// The position on the map.
        /// </summary>
        public Vector2 MapPosition
        {
            get { return mapPosition; }
            set { mapPosition = value; }
        }
        int objective;
        /// <summary>
        /// If we need to script defined objectives whereto AI has to walk.
        /// </summary>
        public Int32 Objective
        {
            get { return objective; }
            set { objective = value; }
        }
        bool small;
        public bool Small
        {
            get { return small; }
            set { small = value; }
        }
        int[] roads;
        [ContentSerializerIgnore]
        public int[] Roads
        {
            get { return roads; }
            set { roads = value; }
        }
        private String roadsString;
        public String RoadsString
        {
            get { return roadsString; }
            set { roadsString = value; }
        }
        int size;
        public int Size
        {
            get { return size; }
            set { size = value; }
        }
        /// <summary>
        /// Nr and Roads are arrays, so the clone shares them by reference: changing an element
        /// through one point changes it in the other.
        /// </summary>
        public object Clone()
        {
            AIPoint cln = new AIPoint();
            cln.NrString = NrString;
            cln.Nr = Nr;
            cln.MapPosition = MapPosition;
            cln.Objective = Objective;
            cln.Small = Small;
            cln.RoadsString = RoadsString;
            cln.Roads = Roads;
            cln.Size = Size;
            return cln;

        }

        public class AIPointReader : ContentTypeReader<AIPoint>
        {
            protected override AIPoint Read(ContentReader input, AIPoint existingInstance)
            {
                AIPoint instance = existingInstance;
                if (instance == null)
                {
                    instance = new AIPoint();
                }
                // Each ';'-separated part goes through int.Parse; e.g. "4;12" gives {4, 12}. An
                // empty string or a trailing ';' leaves an empty part, which makes int.Parse throw
                // and the load fail.
                instance.nrString = input.ReadString();
                string[] splittedNrs = instance.nrString.Split(';');
                int[] arr = new int[splittedNrs.Length];
                for (int i = 0; i < arr.Length; i++)
                {
                    arr[i] = int.Parse(splittedNrs[i]);
                }
                instance.nr = arr; ;

                // After the numbers come a Vector2 position, an Int32 objective and a bool flag,
                // in that order.
                instance.mapPosition = input.ReadObject<Vector2>();
                instance.objective = input.ReadObject<Int32>();

                instance.small = input.ReadObject<bool>();

                instance.roadsString = input.ReadString();
                // Parsed the same way as the numbers; e.g. "1;3" gives Roads {1, 3}. A final Int32
                // size follows.
                string[] splittedRoads = instance.roadsString.Split(';');
                int[] arr2 = new int[splittedRoads.Length];
                for (int i = 0; i < arr2.Length; i++)
                {
                    arr2[i] = int.Parse(splittedRoads[i]);
                }
                instance.roads = arr2; ;
                instance.size = input.ReadObject<Int32>();

                return instance;


            }
        }
    }

    /// <summary>
    /// Pairs an AIPoint with a number and a road that are fixed at construction; the AIPoints list
    /// and its dictionary store these holders.
    /// </summary>
    public class AIPointHolder
    {
        int nr, road;
        public int Nr { get { return nr; } }
        public int Road { get { return road; } }
        AIPoint aiPoint;
        public AIPoint AIPoint { get { return aiPoint; } }

        public AIPointHolder(int _nr, int _road, AIPoint _aipoint)
        {
            aiPoint = _aipoint;
            nr = _nr;
            road = _road;
        }


    }


}
