/*
 * Keeps one document's ordered rule names, each paired with its internal attribute name, in a
 * dedicated attribute set. The list is read once at construction and stored as a byte array. Add,
 * Remove, Rename and the RuleNames setter change the in-memory list and then call Save, which
 * creates the set and its version attribute on demand inside a transaction. RemoveWithoutSaving
 * changes only memory, and Delete removes the whole stored set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.iLogic.Common;

namespace iLogic.RuleStorage
{
    class RuleNameListAttributeSet
    {
        #region Member variables
        const string RuleListSetName = RuleAttributeNames.RuleAttribSetName + "ListSet";
        const string RuleListName = RuleAttributeNames.RuleAttribSetName + "List";
        const string versionAttribName = "iLogicListVersion";
        int m_version;
        /// <summary>
        /// Version written on every save; m_version holds the stored value, or this value once the
        /// version attribute is first created.
        /// </summary>
        const int m_curVersion = 20090824;

        DocAttributeSets m_attribSets;
        Inventor.AttributeSet m_attribSet;

        /// <summary>
        /// Starts empty, so a document with no list set, or with a list attribute that is not a
        /// byte array, shows zero rules.
        /// </summary>
        RuleNameList m_nameList = new RuleNameList();
        #endregion

        #region Constructor
        public RuleNameListAttributeSet(DocAttributeSets attribSets)
        {
            m_attribSets = attribSets;
            ReadList();
        }
        #endregion

        #region Properties
        public IEnumerable<string> RuleNames
        {
            get { return m_nameList.RuleNames; }
            set
            {
                m_nameList.RuleNames = value;
                Save();
            }
        }
        public IList<RuleNameWithAttributeName> NameList { get { return m_nameList.NameList; } }
        #endregion

        #region Persistence operations
        void ReadList()
        {
            // Without attribute sets nothing is read, and m_attribSet stays null.
            if (m_attribSets == null)
                return;

            // Open the existing rule list storage.
            m_attribSet = m_attribSets.FindAttributeSet(RuleListSetName, string.Empty);
            if (m_attribSet != null)
            {
                if (m_attribSet.NameIsUsed[versionAttribName])
                    m_version = (int)m_attribSet[versionAttribName].Value;

                if (m_attribSet.NameIsUsed[RuleListName])
                {
                    var attrib = m_attribSet[RuleListName];
                    if (attrib.ValueType == Inventor.ValueTypeEnum.kByteArrayType)
                    {
                        var listvalue = attrib.Value as byte[];
                        m_nameList = RuleNameList.FromByteArray(listvalue);
                    }
                }
            }
        }

        /// <summary>
        /// Called from Save inside its transaction. If the set cannot be created, it returns with
        /// m_attribSet still null.
        /// </summary>
        void CreateAttributesIfNotFound()
        {
            if (m_attribSet == null)
                m_attribSet = m_attribSets.CreateAttributeSet(RuleListSetName, string.Empty);
            if (m_attribSet == null)
                return; //failure - we cannot write this data.

            if (!m_attribSet.NameIsUsed[versionAttribName])
            {
                m_attribSet.Add(versionAttribName, Inventor.ValueTypeEnum.kIntegerType, m_curVersion);
                m_version = m_curVersion;
            }
        }

        void Save()
        {
            // Skips writing when nothing is stored yet and the list is empty, so clearing a
            // rule-free document creates neither an attribute set nor a transaction.
            if (m_attribSet == null && m_nameList.Count == 0)
                return;

            // Serialized before the transaction starts, so a serialization failure leaves no
            // transaction open.
            var ruleDataAsBytes = m_nameList.ToByteArray();

            var txn = TransactionUtil.StartTxn(m_attribSets.Document, Autodesk.iLogic.Core.Resources.Titles.iLogic, true);
            try
            {
                CreateAttributesIfNotFound();
                // Set the values:
                if (m_attribSet.NameIsUsed[versionAttribName])
                    m_attribSet[versionAttribName].Value = m_curVersion;

                if (m_attribSet.NameIsUsed[RuleListName])
                    m_attribSet[RuleListName].Value = ruleDataAsBytes;
                else
                    m_attribSet.Add(RuleListName,
                        Inventor.ValueTypeEnum.kByteArrayType,
                        ruleDataAsBytes);
            }
            catch
            {
                // Aborting undoes any partly created set or attribute before the exception is
                // rethrown.
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            TransactionUtil.EndTxn(ref txn, false);
        }

        public int Count { get { return m_nameList.Count; } }

        public RuleNameWithAttributeName FindName(string name)
        {
            return m_nameList.FindName(name);
        }
        internal RuleNameWithAttributeName FindInternalName(string internalName)
        {
            return m_nameList.FindInternalName(internalName);
        }

        public void Add(RuleNameWithAttributeName ruleName)
        {
            m_nameList.Add(ruleName);
            Save();
        }

        public bool Contains(string ruleName)
        {
            return m_nameList.Contains(ruleName);
        }

        public bool Remove(string ruleName)
        {
            // Saves only when a name was actually removed, so a missing name leaves the document
            // untouched.
            bool retVal = RemoveWithoutSaving(ruleName);

            if (retVal)
            {
                Save();
            }
            return retVal;
        }
        public bool RemoveWithoutSaving(string ruleName)
        {
            return m_nameList.Remove(ruleName);
        }

        public bool Rename(string oldName, string newName)
        {
            var renamed = m_nameList.Rename(oldName, newName);
            if (renamed)
                Save();
            return renamed;
        }

        public string GetRuleName(string attributeName)
        {
            return m_nameList.GetRuleName(attributeName);
        }

        /// <summary>
        /// Removes the stored set and empties the list; a later Save with rules recreates the set
        /// through CreateAttributesIfNotFound.
        /// </summary>
        public void Delete()
        {
            if (m_attribSet == null)
                return;
            m_attribSet.Delete();
            m_attribSet = null;
            m_nameList.Clear();
        }
        #endregion
    }
}
