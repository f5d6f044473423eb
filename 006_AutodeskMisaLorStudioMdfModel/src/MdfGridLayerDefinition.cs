/*
 * Wraps a native GridLayerDefinition, a layer built from grid data that has a feature name,
 * geometry, a filter and a list of grid scale ranges. The constructor wraps the native scale range
 * list in an MdfGridScaleRangeCollection, with this layer as its parent. It routes the
 * collection's CollectionChanged to OnCollectionChanged and calls Destroy if that setup throws.
 * Clone creates a layer for the same resource ID, copies the base and grid-specific strings
 * natively, clones every scale range in order, and then clones the watermarks.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfGridLayerDefinition : MdfLayerDefinition
    {
        unsafe public MdfGridLayerDefinition(MdfModel.GridLayerDefinition* gridLayer) : base((MdfModel.LayerDefinition*)gridLayer)
        {
            bool bSuccess = false;
            try
            {
                //initialize the hardcoded MdfScaleRangeCollection
                m_pcollScaleRanges = new MdfGridScaleRangeCollection(this, (void*)MdfModel.UnmanagedDataManager.GetScaleRanges(gridLayer));
                // From this point on, every change notification from the scale range collection
                // reaches this layer's OnCollectionChanged.
                m_pcollScaleRanges.CollectionChanged += new MDFCollectionChangedEventHandler(OnCollectionChanged);

                // Sets the base Dispose flag to true for a grid layer definition. The map
                // definition and map layer constructors in these files set it to false.
                Dispose = true;

                bSuccess = true;
            }
            finally
            {
                if (false == bSuccess)
                    Destroy();
            }
        }

        /// <summary>
        /// Scale ranges are added through the new layer's ScaleRanges, so each cloned range goes
        /// into the collection that the new layer built over its own native list.
        /// </summary>
        public override unsafe Object Clone()
        {
            // construct passing in feature source id
            MdfGridLayerDefinition g = new MdfGridLayerDefinition(ResourceID);

            // get pointers to internal structures
            MdfModel.GridLayerDefinition* pMdfGridLayerNew = g.GetInternalGridLayerDefinition();
            MdfModel.GridLayerDefinition* pMdfGridLayerOld = GetInternalGridLayerDefinition();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyAbstract((MdfModel.LayerDefinition*)pMdfGridLayerNew, MdfModel.UnmanagedDataManager.GetAbstract((MdfModel.LayerDefinition*)pMdfGridLayerOld));
            // Abstract and visibility belong to the base LayerDefinition, so the pointers are
            // upcast for those two calls. Geometry and filter use the grid-specific overloads.
            MdfModel.UnmanagedDataManager.CopyVisibility((MdfModel.LayerDefinition*)pMdfGridLayerNew, MdfModel.UnmanagedDataManager.GetVisibility((MdfModel.LayerDefinition*)pMdfGridLayerOld));
            MdfModel.UnmanagedDataManager.CopyGeometry(pMdfGridLayerNew, MdfModel.UnmanagedDataManager.GetGeometry(pMdfGridLayerOld));
            MdfModel.UnmanagedDataManager.CopyFilter(pMdfGridLayerNew, MdfModel.UnmanagedDataManager.GetFilter(pMdfGridLayerOld));

            //clone all of MdfScaleRanges
            for (int i = 0; i < m_pcollScaleRanges.Count; i++)
                g.ScaleRanges.Add(((MdfGridScaleRange)m_pcollScaleRanges[i]).Clone());

            // clone watermarks
            CloneWatermarkInstanceCollection(g);

            //return the constructed layer
            return g;
        }

        /// <summary>
        /// Returns the collection created in the constructor, not a copy.
        /// </summary>
        public MdfGridScaleRangeCollection ScaleRanges
        {
            get
            {
                return m_pcollScaleRanges;
            }
        }

        /// <summary>
        /// The property is read-only. It converts the native feature name into a new managed string
        /// on each call.
        /// </summary>
        public unsafe string FeatureName
        {
            get
            {
                MdfModel.GridLayerDefinition* pMdfGridLayerDefinition = GetInternalGridLayerDefinition();
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetFeatureName(pMdfGridLayerDefinition)));
            }
        }

        public unsafe string Geometry
        {
            get
            {
                MdfModel.GridLayerDefinition* pMdfGridLayerDefinition = GetInternalGridLayerDefinition();
                // Geometry and Filter follow the same pattern: a read-only conversion of the
                // native string on each access.
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetGeometry(pMdfGridLayerDefinition)));
            }
        }

        public unsafe string Filter
        {
            get
            {
                MdfModel.GridLayerDefinition* pMdfGridLayerDefinition = GetInternalGridLayerDefinition();
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetFilter(pMdfGridLayerDefinition)));
            }
        }

        internal unsafe new MdfModel.GridLayerDefinition* GetInternalGridLayerDefinition()
        {
            return (MdfModel.GridLayerDefinition*)GetInternalObject();
        }
    }
}
