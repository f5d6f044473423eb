/*
 * Describes a change to a single named property: the owner from BaseData, the property's name and
 * the value it held before the change. All are fixed at construction and readable through
 * getter-only properties.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    public class PropertyData : BaseData
    {
        // old value
        private System.Object m_pobjOldValue;
		// name of the field
		private string m_pstrPropertyName;

		public PropertyData(object pOwner, string pstrPropertyName, object pOldValue)
            : base(pOwner)
        {
            // The finally block suppresses finalization only if something throws before the flag
            // is set.
            bool suppressDisposeManagedResources = false;
            try
            {
				m_pstrPropertyName = pstrPropertyName;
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
