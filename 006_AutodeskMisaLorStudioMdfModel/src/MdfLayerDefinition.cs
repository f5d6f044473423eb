/*
 * Base wrapper over a native layer definition. The constructor wraps the native watermark list and
 * relays its changes as "Watermarks", and ResourceID reads and writes the native resource id. Two
 * protected helpers serve subclasses: NewLayer allocates a native layer that already holds its
 * resource id, and CloneWatermarkInstanceCollection copies watermarks into a clone.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>Base of the layer definition wrappers: the resource the layer draws, and its watermarks.</summary>
    public abstract class MdfLayerDefinition : MdfObject
    {
        private MdfWatermarkInstanceCollection m_pcollWatermarks;

        public unsafe MdfLayerDefinition(MdfModel.LayerDefinition* pLayer) : base(pLayer)
        {
            m_pcollWatermarks = new MdfWatermarkInstanceCollection(this, MdfModel.UnmanagedDataManager.GetWatermarks(pLayer));
            // Without this subscription, adding or removing a watermark would not reach the
            // listeners of this layer.
            m_pcollWatermarks.CollectionChanged += new MDFCollectionChangedEventHandler(OnWatermarkCollectionChanged);
        }

        /// <summary>
        /// Each concrete layer makes its own clone; for example, MdfParsedLayerDefinition
        /// re-creates itself from its document element.
        /// </summary>
        public abstract override Object Clone();

        public unsafe string ResourceID
        {
            get
            {
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetResourceId(GetInternalLayerDefinition())));
            }
            set
            {
                // The old value is read before the native copy, so the change event reports what
                // the id was, not what it became.
                string old = ResourceID;
                // fixed pins the string while the native side copies its characters; a null value
                // pins as a null pointer.
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyResourceId(GetInternalLayerDefinition(), s);
                RaisePropertyChanged("ResourceID", old);
            }
        }

        public MdfWatermarkInstanceCollection Watermarks
        {
            get
            {
                return m_pcollWatermarks;
            }
        }

        internal unsafe MdfModel.LayerDefinition* GetInternalLayerDefinition()
        {
            return (MdfModel.LayerDefinition*)GetInternalObject();
        }

        /// <summary>Adds a clone of each of this layer's watermarks to the other layer.</summary>
        protected void CloneWatermarkInstanceCollection(MdfLayerDefinition pTarget)
        {
            for (int i = 0; i < m_pcollWatermarks.Count; i++)
                pTarget.Watermarks.Add(((MdfWatermarkInstance)m_pcollWatermarks[i]).Clone());
        }

        private void OnWatermarkCollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            RaiseCollectionChanged("Watermarks", pArgs);
        }

        /// <summary>A new native layer of kind T that draws the given resource.</summary>
        protected static unsafe T* NewLayer<T>(string strResourceId) where T : unmanaged
        {
            T* p = MdfModel.Native.New<T>();
            fixed (char* s = strResourceId)
                MdfModel.UnmanagedDataManager.CopyResourceId(p, s);
            return p;
        }
    }
}
