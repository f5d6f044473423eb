using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// A serializable Pair object corresponding to <see cref="KeyValuePair{TKey,TValue}"/> struct.
    /// </summary>
    /// <typeparam name="T">The key type.</typeparam>
    /// <typeparam name="U">The value type.</typeparam>
    [Serializable]
    public class XmlPair<T, U>
    {
        /// <summary>
        /// Parameterless constructors for serializers. Creates a new <see cref="XmlPair&lt;T,U&gt;"/> instance with T and U being the default value of their type.
        /// </summary>
        public XmlPair()
        {
        }

        /// <summary>
        /// Initializes an instance of type <see cref="XmlPair{TKey,TValue}"/> with the given <see cref="KeyValuePair{TKey,TValue}"/> instance.
        /// </summary>
        /// <param name="keyValuePair">The key value pair to initialize this instance with.</param>
        public XmlPair(KeyValuePair<T, U> keyValuePair)
            : this(keyValuePair.Key, keyValuePair.Value)
        {
        }


        /// <summary>
        /// Initializes an instance of type <see cref="XmlPair{TKey,TValue}"/> with the given key and value.
        /// </summary>
        /// <param name="key">The key to initialize this instance with.</param>
        /// <param name="value">The value to initialize this instance with.</param>        
        public XmlPair(T key, U value)
        {
            this.Key = key;
            this.Value = value;
        }


        ///<summary>
        ///The key object.
        ///</summary>
        public T Key { get; set; }

        ///<summary>
        ///The value object.
        ///</summary>
        public U Value { get; set; }
    }
}
