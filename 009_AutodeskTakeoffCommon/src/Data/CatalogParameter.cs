using System;
using System.Runtime.Serialization;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// Represents a catalog parameter associated with any entity.
    /// </summary>
    [Serializable()]
    public class CatalogParameter : ICloneable, ISerializable
    {
        #region Private Fields
        /// <summary>
        /// Not serialized, so after deserialization the entity id is 0 until set again.
        /// </summary>
        [NonSerialized()]
        private int mDbEntityId;

        private string mKey;
        private string mValue;
        private string mUnits;
        private int mType;

        private const string IdentifyKey = "Key";
        private const string IdentifyValue = "Value";
        private const string IdentifyUnits = "Units";
        private const string IdentifyType = "Type";

        #endregion Private Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogParameter"/> by key-value
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public CatalogParameter(int entityID, string key, string value, string units, int type)
        {
            mDbEntityId = entityID;
            mKey = key;
            mValue = value;
            mUnits = units;
            mType = type;
        }

        /// <summary>
        /// Restores key, value, units and type by the same entry names GetObjectData writes; the
        /// entity id is not restored.
        /// </summary>
        protected CatalogParameter(SerializationInfo info, StreamingContext context)
        {
            mKey = (string)info.GetValue(IdentifyKey, typeof(string));
            mValue = (string)info.GetValue(IdentifyValue, typeof(string));
            mUnits = (string)info.GetValue(IdentifyUnits, typeof(string));
            mType = (int)info.GetValue(IdentifyType, typeof(int));
        }

        #region properties

        public int DbEntityId
        {
            get
            {
                return this.mDbEntityId;
            }
            set
            {
                this.mDbEntityId = value;
            }
        }

        /// <summary>
        /// Gets the key for the catalog parameter.
        /// </summary>
        public string Key
        {
            get
            {
                return this.mKey;
            }
            set
            {
                // A null assignment is ignored and the old key kept, so a key can be nulled only
                // through the constructor.
                if (value != null)
                    this.mKey = value;
            }
        }

        /// <summary>
        /// Gets the corresponding value in the key-value pair for the catalog parameter.
        /// </summary>
        public string Value
        {
            get
            {
                return this.mValue;
            }
            set
            {
                // Null is ignored the same way as for Key.
                if (value != null)
                    this.mValue = value;
            }
        }

        /// <summary>
        /// Gets the corresponding units in the key-value pair for the catalog parameter.
        /// </summary>
        public string Units
        {
            get
            {
                return this.mUnits;
            }
            set
            {
                // Null is ignored the same way as for Key.
                if (value != null)
                    this.mUnits = value;
            }
        }

        /// <summary>
        /// Gets the value type (string or number) for this catalog parameter.
        /// </summary>
        public int Type
        {
            // Read-only after construction; only the constructor and deserialization set it.
            get
            {
                return this.mType;
            }
        }

        #endregion

        #region public method -- ICloneable Members

        public object Clone()
        {
            CatalogParameter param = new CatalogParameter(this.DbEntityId, this.Key, this.Value, this.Units, this.Type);
            return param;
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Adding a field needs a matching read in the deserialization constructor, or old and new
        /// data will not agree.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(IdentifyKey, mKey);
            info.AddValue(IdentifyValue, mValue);
            info.AddValue(IdentifyUnits, mUnits);
            info.AddValue(IdentifyType, mType);

        }
        #endregion
    }
}
