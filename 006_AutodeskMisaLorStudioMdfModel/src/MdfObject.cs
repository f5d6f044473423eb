using System;
using System.Collections.Generic;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    /// <summary>
    /// Summary description for MdfObject.
    /// This class is an abstract base class for all .NET wrapper classes around MG classes.
    /// It keeps generic code for all other wrappers (IMdfModelElement).
    /// This class keeps a pointer to the underlying MG native object and offers methods to manipulate it.
    /// (Clone, Dispose, HasListeners, GetInteralObject, etc.)
    /// It also provides a Change Notification mechanism (by implementing ModelChanged event).
    /// </summary>
    public abstract partial class MdfObject
    {
        private MapDefinitionChangedEventHandler m_pModelChanged;
        /// <summary>
        /// Raw pointer to the native object; this wrapper never frees it, so its lifetime is owned
        /// elsewhere.
        /// </summary>
        protected unsafe void * m_pvUnmngdObject;
        private bool m_bDispose;

        /// <summary>
        /// Constructs a MdfObject from a native MdfModel.MdfObject
        /// </summary>
        /// <param name="pUnmanagedObject">Pointer to native MG MdfObject</param>
        public unsafe MdfObject(void* pUnmanagedObject)
        {
            m_pModelChanged = null;
            // No null check: a null pointer is stored as is and fails only when a subclass
            // dereferences it.
            m_pvUnmngdObject = pUnmanagedObject;
            m_bDispose = false;
        }

        /// <summary>
        /// Creates a deep copy of the instance it was called from.
        /// </summary>
        public virtual object Clone()
        {
            // Returns null unless a subclass overrides; abstract subclasses redeclare Clone as
            // abstract to force an override.
            return null;
        }

        /// <summary>
        /// Whether the instance needs to be disposed properly.
        /// The dispose behavior must be implemented in each class that can cause native memory leaks.
        /// </summary>
        public bool Dispose
        {
            // Only a flag; setting it frees nothing by itself.
            get { return m_bDispose; }
            set { m_bDispose = value; }
        }

        /// <summary>
        /// Whether the instance has change notification listeners (has ModelChanged != null).
        /// </summary>
        public bool HasListeners()
        {
            return this.m_pModelChanged != null;
        }

        /// <summary>
        /// Returns the pointer to the native MG object wrapped by the .NET MdfObject.
        /// </summary>
        public unsafe void * GetInternalObject()
        {
            return m_pvUnmngdObject;
        }

        internal virtual void OnModelChanged(System.Object pSource, MapDefinitionChangedEventArgs pArgs)
        {            
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot leave a null to invoke.
            MapDefinitionChangedEventHandler ev = m_pModelChanged;
            if (ev != null)
            {
                ev(pSource, pArgs);
            }
        }

        /// <summary>
        /// MdfObject Change Notification event.
        /// OnModelChange is called on every objtect that has a filter on this event, whenever
        /// a change is made to the original object.
        /// To register OnModelChange as a filter on XXX.ModelChange
        /// XXX must call YYY.raise_ModelChanged(pParameter1, pParameter2) after it
        /// has made a change to itself.
        /// YYY.raise_ModelChange in turn calls YYY.OnModelChange if YYY.OnModelChange != null function.
        /// </summary>
        public event MapDefinitionChangedEventHandler ModelChanged
        {
            // Synchronized makes add and remove lock on this instance, so concurrent subscriptions
            // do not lose each other's Combine result.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_pModelChanged = (MapDefinitionChangedEventHandler)System.Delegate.Combine(m_pModelChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_pModelChanged = (MapDefinitionChangedEventHandler)System.Delegate.Remove(m_pModelChanged, value);
            }
        }

        /// <summary>
        /// Called by other MG .NET Wrapper Classes after a change has been made to it's internal object.
        /// </summary>
        /// <param name="i1">Source of the event.</param>
        /// <param name="i2">Event Data.</param>
        protected void raise_ModelChanged(System.Object i1, MdfModel.MapDefinitionChangedEventArgs i2)
        {
            // Same local copy as OnModelChanged for the same thread-safety reason; both methods
            // invoke the same delegate list.
            MapDefinitionChangedEventHandler ev = m_pModelChanged;
            if (ev != null)
            {
                ev(i1, i2);
            }
        }

        /// <summary>
        /// Releases resources used by MdfObject class.
        /// </summary>
        public void DisposeManagedResources()
        {
            System.GC.SuppressFinalize(this);
        }
    }
}
