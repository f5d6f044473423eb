/*
 * Base class for classes that store entity names in Inventor attribute sets on a document. It
 * holds the document, a set of used names and a transaction name, and offers a find-or-create
 * helper for attributes. GetEntityName and GetEntity are virtual defaults that return an empty
 * string and null. ContainsName answers from m_usedNames, which has to be assigned before it is
 * called. Edits are wrapped by calling StartTxn, then OnEndTxn on success or OnCatchTxnError on
 * failure.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core.Resources;
using Inventor;

using Attribute = Inventor.Attribute;

namespace iLogic.EntityNameStorage
{
    /// <summary>
    /// Provides access to entity attribute sets.
    /// </summary>
    public abstract class EntityAttributeSetBase
    {
        protected const string EntitySetName = "iLogicEntityNameSet";
        protected const string EntitySetNameTransient = "iLogicEntityNameSetTransient";

        protected readonly Document m_doc;
        protected HashSet<string> m_usedNames;

        public Document Document => m_doc;

        /// <summary>
        /// Read by StartTxn; SetTransactionName changes it only for transactions started
        /// afterwards.
        /// </summary>
        protected string m_transactionName = Titles.iLogic;

        protected enum CreateAtt
        {
            No,
            New,
            NewTransient
        }

        public EntityAttributeSetBase(Document doc)
        {
            m_doc = doc;
        }

        public virtual string GetEntityName(object entityObject)
        {
            return string.Empty;
        }

        public virtual object GetEntity(string name)
        {
            return null;
        }

        public virtual bool ContainsName(string name)
        {
            return m_usedNames.Contains(name);
        }

        public void SetTransactionName(string transactionName)
        {
            m_transactionName = transactionName;
        }

        /// <summary>
        /// With option No this only looks things up, so a missing set or attribute gives null. New
        /// adds a persistent set and NewTransient a transient one. In both cases a missing
        /// attribute is then added with valType and newValue. An existing set or attribute is
        /// returned as is, and newValue is not applied to it.
        /// </summary>
        protected static Attribute GetAttribute(AttributeSets attSets, string attSetName, string attName,
            CreateAtt option = CreateAtt.No, object newValue = null,
            ValueTypeEnum valType = ValueTypeEnum.kStringType)
        {
            AttributeSet attSet;
            if (attSets.get_NameIsUsed(attSetName))
            {
                attSet = attSets[attSetName];
            }
            else if (option == CreateAtt.New)
            {
                attSet = attSets.Add(attSetName, false);
            }
            else if (option == CreateAtt.NewTransient)
            {
                attSet = attSets.AddTransient(attSetName, false);
            }
            else
            {
                return null;
            }

            Attribute att = null;
            if (attSet.get_NameIsUsed(attName))
            {
                att = attSet[attName];
            }
            else if (option != CreateAtt.No)
            {
                att = attSet.Add(attName, valType, newValue);
            }

            return att;
        }

        protected Transaction StartTxn() => TransactionUtil.StartTxn(m_doc, m_transactionName);

        protected void OnCatchTxnError(ref Transaction transaction) =>
            TransactionUtil.AbortTxn(ref transaction);

        protected void OnEndTxn(Transaction transaction) => TransactionUtil.EndTxn(ref transaction);
    }
}
