using System;
using System.Runtime.Serialization;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// Represents a user defined field associated with any entity.
    /// </summary>
    [Serializable()]
    public class UserDefinedField : ICloneable, ISerializable
    {
        #region Private Fields
        /// <summary>
        /// Marked non-serialized, so a deserialized field always has DbEntityId 0 until a caller
        /// sets it again.
        /// </summary>
        [NonSerialized()]
        private int mDbEntityId;

        private string mKey;
        private string mValue;

        private const string IdentifyKey = "Key";
        private const string IdentifyValue = "Value";

        #endregion Private Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedField"/> by key-value
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public UserDefinedField(int entityID, string key, string value)
        {
            mDbEntityId = entityID;
            mKey = key;
            mValue = value;
        }

        /// <summary>
        /// Deserialization restores only key and value; the entity id is left at its default of
        /// zero.
        /// </summary>
        protected UserDefinedField(SerializationInfo info, StreamingContext context)
        {
            mKey = (string)info.GetValue(IdentifyKey, typeof(string));
            mValue = (string)info.GetValue(IdentifyValue, typeof(string));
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
        /// Gets the key for the user defined field.
        /// </summary>
        public string Key
        {
            get
            {
                return this.mKey;
            }
        }

        /// <summary>
        /// Gets the corresponding value in the key-value pair for the user defined field.
        /// </summary>
        public string Value
        {
            get
            {
                return this.mValue;
            }
        }

        #endregion

        #region public method -- ICloneable Members

        /// <summary>
        /// The clone copies the entity id as well, unlike serialization, so a cloned field still
        /// points at the same entity.
        /// </summary>
        public object Clone()
        {
            UserDefinedField udf = new UserDefinedField(this.DbEntityId, this.Key, this.Value);
            return udf;
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// The entry names written here must match those read in the deserialization constructor,
        /// or stored data will not load.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(IdentifyKey, mKey);
            info.AddValue(IdentifyValue, mValue);
        }

        #endregion
    }
}
