using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Custom dictionary object for a collection of PropertyDefinition objects.
    /// </summary>
    public sealed class PropertyDefinitionDictionary : IDictionary<string,PropertyDefinition>
    {
        //Maps that are kept in sync so that system name and id lookups are hashed.
        private Dictionary<string, PropertyDefinition> m_propDefKeyMap = new Dictionary<string, PropertyDefinition>();
        /// <summary>
        /// Id 0 entries are never put in the id map, since every calculated definition shares that
        /// id; they can be reached only by system name.
        /// </summary>
        private Dictionary<long, PropertyDefinition> m_propDefIdMap = new Dictionary<long, PropertyDefinition>();

        /// <summary>
        /// Custom dictionary object for a collection of PropertyDefinition objects.
        /// </summary>
        public PropertyDefinitionDictionary()
        { }

        #region IDictionary Members

        /// <summary>
        /// Adds a system name / PropertyDefinition combination to the Dictionary.
        /// </summary>
        /// <param name="systemName">System name of property definition to add</param>
        /// <param name="value">Instance of the PropertyDefinition to add</param>
        public void Add(string systemName, PropertyDefinition value)
        {
            // Throws on a duplicate system name or a duplicate non-zero id; if the id insert
            // throws, the name entry is already added and the two maps disagree.
            m_propDefKeyMap.Add(systemName, value);
            if (value.Id != 0)
                m_propDefIdMap.Add(value.Id, value);
        }

        /// <summary>
        /// Adds a system name / PropertyDefinition combination to the Dictionary.
        /// </summary>
        /// <param name="value">Instance of the PropertyDefinition to add</param>
        public void Add(PropertyDefinition value)
        {
            // Unlike Add(string, PropertyDefinition), this overwrites existing entries and is
            // keyed by the definition's own SystemName.
            m_propDefKeyMap[value.SystemName] = value;
            if (value.Id != 0)
                m_propDefIdMap[value.Id] = value;
        }

        /// <summary>
        /// Adds a system name / PropertyDefinition combination to the Dictionary.
        /// </summary>
        /// <param name="propDefs"></param>
        public void Add( IEnumerable<PropertyDefinition> propDefs )
        {
            // Uses the throwing Add, so a duplicate stops the loop with the earlier items already
            // added.
            foreach( var propDef in propDefs )
                Add( propDef.SystemName, propDef );
        }

        /// <summary>
        /// Determines whether or not the Dictionary contains a specific key.
        /// </summary>
        /// <param name="systemName">The key to locate in the Dictionary.</param>
        /// <returns><strong>True</strong> if the Dictionary contains an element with
        /// the specified key; <strong>False</strong></returns>
        public bool ContainsKey(string systemName)
        {
            return m_propDefKeyMap.ContainsKey(systemName);
        }

        /// <summary>
        /// Determines whether or not the Dictionary contains a specific propDef Id.
        /// </summary>
        /// <param name="id">The property definition Id to find in the dictionary</param>
        /// <returns><strong>True</strong> if the Dictionary contains an element with
        /// the specified property definition id; <strong>False</strong></returns>
        public bool ContainsKey(long id)
        {
            return m_propDefIdMap.ContainsKey(id);
        }

        /// <summary>
        /// Gets a collection of system names for all elements in the Dictionary.
        /// </summary>
        public ICollection<string> Keys
        {
            get { return m_propDefKeyMap.Keys; }
        }

        /// <summary>
        /// Removes the PropertyDefinition from the Dictionary that has the specified key.
        /// </summary>
        /// <param name="systemName">The key of the element to remove.</param>
        /// <returns><strong>True</strong> if the element is successfully removed;
        /// otherwise, <strong>False</strong></returns>
        public bool Remove(string systemName)
        {
            bool success = false;

            if (m_propDefKeyMap.ContainsKey(systemName))
            {
                PropertyDefinition pdef = m_propDefKeyMap[systemName];
                success = m_propDefKeyMap.Remove(systemName);

                // The id entry is removed even when it belongs to a different definition with the
                // same id.
                if (m_propDefIdMap.ContainsKey(pdef.Id))
                    m_propDefIdMap.Remove(pdef.Id);
            }

            return success;
        }

        /// <summary>
        /// Removes the PropertyDefinition from the Dictionary that has the specified propDef Id.
        /// </summary>
        /// <param name="id">The propDef Id of the element to remove</param>
        /// <returns><strong>True</strong> if the element is successfully removed;
        /// otherwise, <strong>False</strong></returns>
        public bool Remove(long id)
        {
            bool success = false;

            if (m_propDefIdMap.ContainsKey(id))
            {
                PropertyDefinition pdef = m_propDefIdMap[id];
                // Only definitions with a non-zero id can be removed here, because id 0 is never
                // stored in the id map.
                success = m_propDefIdMap.Remove(id);

                if (m_propDefKeyMap.ContainsKey(pdef.SystemName))
                    m_propDefKeyMap.Remove(pdef.SystemName);
            }

            return success;
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="systemName">The key whose value to get.</param>
        /// <param name="value">When this method returns, <paramref name="value"/> contains the value
        /// associated with the specified key, if the key is found; otherwise, the default value for
        /// the type of the value parameter. This parameter is passed uninitialized.</param>
        /// <returns><see cref="true"/> if the Dictionary contains an element with the
        /// specified key; otherwise, <see cref="false"/></returns>
        public bool TryGetValue(string systemName, out PropertyDefinition value)
        {
            return m_propDefKeyMap.TryGetValue(systemName, out value);
        }

        /// <summary>
        /// Gets a collection of the PropertyDefinition objects in the Dictionary.
        /// </summary>
        public ICollection<PropertyDefinition> Values
        {
            get { return m_propDefKeyMap.Values; }
        }

        /// <summary>
        /// Gets or sets a PropertyDefinition object from the Dictionary based
        /// on the specified key.
        /// </summary>
        /// <param name="systemName">The system name associated with the element
        /// to get or set.</param>
        /// <returns></returns>
        public PropertyDefinition this[string systemName]
        {
            get
            {
                // Returns null for a missing name rather than throwing as a plain Dictionary does.
                if (m_propDefKeyMap.ContainsKey(systemName) == false)
                    return null;

                return m_propDefKeyMap[systemName];
            }
            set
            {
                // When the name key differs from value.SystemName, later removal by id will not
                // find this entry by name.
                m_propDefKeyMap[systemName] = value;
                if (value.Id != 0) //0 is not unique but all system-generated properties have this value
                    m_propDefIdMap[value.Id] = value;
            }
        }
        #endregion

        #region ICollection<KeyValuePair<string,PropertyDefinition>> Members

        /// <summary>
        /// Adds a <strong>KeyValuePair</strong> to the Dictionary.
        /// </summary>
        /// <param name="item">The <strong>KeyValuePair</strong> to add to the Dictionary</param>
        public void Add(KeyValuePair<string, PropertyDefinition> item)
        {
            // Throws on a duplicate key or non-zero id, as Add(string, PropertyDefinition) does.
            m_propDefKeyMap.Add(item.Key, item.Value);
            if (item.Value.Id != 0) //0 is not unique but all system-generated properties have this value
                m_propDefIdMap.Add(item.Value.Id, item.Value);
        }

        /// <summary>
        /// Removes all elements from the Dictionary.
        /// </summary>
        public void Clear()
        {
            m_propDefIdMap.Clear();
            m_propDefKeyMap.Clear();
        }

        /// <summary>
        /// Determines whether or not the Dictionary contains a specific element.
        /// </summary>
        /// <param name="item">The <strong>KeyValuePair</strong> to locate in the Dictionary</param>
        /// <returns><strong>True</strong> if the Dictionary contains an element with
        /// the specified key; <strong>False</strong></returns>
        public bool Contains(KeyValuePair<string, PropertyDefinition> item)
        {
            // Only the key is checked; the value in the pair is ignored.
            return m_propDefKeyMap.ContainsKey(item.Key);
        }

        [ExcludeFromCodeCoverage]
        public void CopyTo(KeyValuePair<string, PropertyDefinition>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, PropertyDefinition>>)m_propDefKeyMap).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of objects in the Dictionary.
        /// </summary>
        public int Count
        {
            get { return m_propDefKeyMap.Count; }
        }

        /// <summary>
        /// Gets if the collection is read-only
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the <strong>KeyValuePair</strong> from the Dictionary that has
        /// the specified key.
        /// </summary>
        /// <param name="item">The <strong>KeyValuePair</strong> to remove</param>
        /// <returns><strong>True</strong> if the element is successfully removed;
        /// otherwise, <strong>False</strong></returns>
        public bool Remove(KeyValuePair<string, PropertyDefinition> item)
        {
            // The id entry is removed whether or not the key was present or pointed at this value.
            bool success = m_propDefKeyMap.Remove(item.Key);
            if (item.Value.Id != 0) //0 is not unique but all system-generated properties have this value
                m_propDefIdMap.Remove(item.Value.Id);

            return success;
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,PropertyDefinition>> Members

        public IEnumerator<KeyValuePair<string, PropertyDefinition>> GetEnumerator()
        {
            // Enumerates the name map, so each definition appears once, including id 0 entries.
            return m_propDefKeyMap.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_propDefKeyMap.GetEnumerator();
        }

        #endregion


        /// <summary>
        /// Gets or sets a PropertyDefinition based on its id.
        /// </summary>
        /// <param name="id">The property definition id associated with the element 
        /// to get or set.</param>
        /// <returns></returns>
        public PropertyDefinition this[long id]
        {
            get
            {
                // Throws KeyNotFoundException for an unknown id, unlike the string indexer, which
                // returns null.
                return m_propDefIdMap[id];
            }
            set
            {
                // A previous definition stored under the same id keeps its name entry, which then
                // has no matching id entry.
                m_propDefIdMap[id] = value;
                m_propDefKeyMap[value.SystemName] = value;
            }
        }
    }
}
