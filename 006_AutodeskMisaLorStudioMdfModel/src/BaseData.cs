/*
 * Abstract event-data base for model change notifications. It holds the owner object passed at
 * construction, exposes it read-only through Owner, and leaves it to subclasses to describe what
 * changed.
 */
using System;
using Autodesk.MisaLor.Studio.MdfModel;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    public abstract class BaseData : System.EventArgs
    {
        // owner
        private System.Object m_pobjOwner;
        public BaseData(System.Object pOwner)
        {
            m_pobjOwner = pOwner;
        }

        // return the owner of the object
        public System.Object Owner
        {
            get
            {
                return m_pobjOwner;
            }
        }

        public void DisposeManagedResources()
        {
            System.GC.SuppressFinalize(this);
        }
    }
}
