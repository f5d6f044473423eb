using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public delegate void MapDefinitionChangedEventHandler(object pSource, MapDefinitionChangedEventArgs pArgs);

    public abstract partial class MdfObject
    {
        /// <summary>
        /// Destructor of a wrapper whose construction failed: frees the native object when this
        /// wrapper owns it (Dispose set) and drops the pointer.
        /// </summary>
        protected unsafe void Destroy()
        {
            if (m_bDispose && m_pvUnmngdObject != null)
                MdfModel.UnmanagedDataManager.Delete(m_pvUnmngdObject);
            m_pvUnmngdObject = null;
        }

        /// <summary>Tells the listeners that a property of this object was set.</summary>
        protected void RaisePropertyChanged(string pstrPropertyName, object pOldValue)
        {
            raise_ModelChanged(this, new MapDefinitionChangedEventArgs(this, new PropertyData(this, pstrPropertyName, pOldValue), false, true, true));
        }

        /// <summary>
        /// Tells the listeners that an element of one of this object's collections changed: the
        /// collection's method that changed it, on the collection.
        /// </summary>
        protected void RaiseCollectionChanged(string pstrPropertyName, MdfCollectionChangedEventArgs pArgs)
        {
            object owner = pArgs.Collection != null ? (object)pArgs.Collection : this;
            raise_ModelChanged(this, new MapDefinitionChangedEventArgs(this, new MethodData(owner, MethodData.NameOf(pArgs.Change), pstrPropertyName, pArgs.Index, pArgs.Element), false, true, true));
        }
    }
}
