/*
 * Describes a change to one element of an indexed or collection-valued property. It records the
 * owner from BaseData, the property name, the element's index and the value that element held
 * before the change. All three are fixed at construction and exposed through getter-only
 * properties, so a handler can inspect the change or undo it.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    public class IndexedPropertyData : BaseData
    {
        // name of the collection
        private string m_pstrPropertyName;
        // index
        private System.Object m_pobjIndex;
        // old value
        private System.Object m_pobjOldValue;

        public IndexedPropertyData(object pOwner, string pstrPropertyName, object pIndex, object pOldValue)
            : base(pOwner)
        {
            // If an assignment throws before the flag is set, the finally block suppresses
            // finalization of the partly built instance; on success it does nothing.
            bool suppressDisposeManagedResources = false;
            try
            {
                m_pstrPropertyName = pstrPropertyName;
                m_pobjIndex = pIndex;
                m_pobjOldValue = pOldValue;

				suppressDisposeManagedResources = true;
            }
            finally
            {
                if (!suppressDisposeManagedResources)
                    DisposeManagedResources();
            }
        }

        public string PropertyName
        {
            get
            {
                return m_pstrPropertyName;
            }
        }

        public object Index
        {
            get
            {
                return m_pobjIndex;
            }
        }

        public object OldValue
        {
            get
            {
                return m_pobjOldValue;
            }
        }

        public void DisposeManagedResources()
        {
            System.GC.SuppressFinalize(this);
        }
    }
}
