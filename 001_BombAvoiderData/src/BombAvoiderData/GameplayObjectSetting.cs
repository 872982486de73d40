/*
 * Stores one gameplay object setting, an ID with a name, class name and properties text, and loads
 * it from XNA compiled content. The nested reader fills these four values in a fixed sequence,
 * reusing an instance the loader passes in or creating one, and Clone gives a separate copy
 * carrying the same values.
 */
using Microsoft.Xna.Framework.Content;

namespace BombAvoiderData
{
    public class GameplayObjectSetting : ContentObject
    {
        private int settingID = 0;
        private string settingName;
        private string className;
        private string properties;
        public int SettingID
        {
            get { return settingID; }
            set { settingID = value; }
        }
        public string SettingName
        {
            get { return settingName; }
            set { settingName = value; }
        }
        public string ClassName
        {
            get { return className; }
            set { className = value; }
        }
        public string Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// Returns a new instance with the same four values; the strings are shared references,
        /// which still leaves the copy independent because strings are immutable.
        /// </summary>
        public object Clone()
        {
            GameplayObjectSetting obj = new GameplayObjectSetting();
            obj.SettingID = this.SettingID;
            obj.SettingName = this.SettingName;
            obj.ClassName = this.ClassName;
            obj.Properties = this.Properties;
            return obj;
        }


        public class GameplayObjectSettingReader : ContentTypeReader<GameplayObjectSetting>
        {
            protected override GameplayObjectSetting Read(ContentReader input, GameplayObjectSetting existingInstance)
            {
                // A null existingInstance means there is nothing to reuse, so a fresh object is
                // built.
                GameplayObjectSetting result = existingInstance;
                if (result == null)
                {
                    result = new GameplayObjectSetting();
                }
                result.SettingID = input.ReadObject<int>();
                result.SettingName = input.ReadString();
                result.ClassName = input.ReadString();
                result.Properties = input.ReadString();
                return result;
            }
        }
    }
}
