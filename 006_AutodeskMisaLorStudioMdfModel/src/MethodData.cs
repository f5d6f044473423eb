using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    /// <summary>
    /// Event data for a method called on a collection of the definition (Add, Insert, Remove,
    /// Move): the collection is the owner; the collection's name, the element's index and the
    /// element are kept as for an indexed property.
    /// </summary>
    public class MethodData : IndexedPropertyData
    {
        private string m_pstrMethodName;

        public MethodData(object pOwner, string pstrMethodName, string pstrPropertyName, object pIndex, object pElement)
            : base(pOwner, pstrPropertyName, pIndex, pElement)
        {
            m_pstrMethodName = pstrMethodName;
        }

        public string MethodName
        {
            get
            {
                return m_pstrMethodName;
            }
        }

        /// <summary>The name of the collection method that makes the given change.</summary>
        internal static string NameOf(MdfCollectionChange change)
        {
            switch (change)
            {
                case MdfCollectionChange.Add:
                    return "Add";
                case MdfCollectionChange.insert:
                    return "Insert";
                case MdfCollectionChange.Remove:
                    return "Remove";
                default:
                    return "Move";
            }
        }
    }
}
