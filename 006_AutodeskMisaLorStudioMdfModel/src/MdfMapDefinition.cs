/*
 * Wraps a native MapDefinition, the root of a map. It holds a name, a coordinate system, a
 * background colour, metadata and five child collections: layers, layer groups, finite display
 * scales, base map layer groups and watermarks. The constructor builds those collections over the
 * native lists, subscribes a separate handler to each, and calls Destroy if setup throws. The
 * string setters pin the managed value, write it natively, and raise a change event with the old
 * value. Clone copies the scalar fields natively and clones every child into the matching
 * collection of the new map.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfMapDefinition : MdfObject
    {
        public unsafe MdfMapDefinition(MdfModel.MapDefinition* unmngdMap) : base(unmngdMap)
        {
            bool bSuccess = false;

            try
            {
                // The map definition sets Dispose to false, the opposite of the grid layer
                // definition. It is set before the collections are built, so the flag is already
                // in place if that step throws.
                Dispose = false;

                //initialize the hardcoded managed classes
                InitializeManagedCollections(unmngdMap);
                bSuccess = true;
            }
            finally
            {
                if (false == bSuccess)
                    Destroy();
            }
        }

        public override unsafe Object Clone()
        {
            // The new map is built from this map's name and coordinate system, and both are then
            // copied natively again together with the other fields.
            MdfMapDefinition mmd = new MdfMapDefinition(Name, CoordinateSystem);

            MdfModel.MapDefinition* pNewMD = mmd.GetInternalMapDefinition();
            MdfModel.MapDefinition* pOldMD = GetInternalMapDefinition();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyName(pNewMD, MdfModel.UnmanagedDataManager.GetName(pOldMD));
            MdfModel.UnmanagedDataManager.CopyCoordinateSystem(pNewMD, MdfModel.UnmanagedDataManager.GetCoordinateSystem(pOldMD));
            MdfModel.UnmanagedDataManager.CopyBackgroundColor(pNewMD, MdfModel.UnmanagedDataManager.GetBackgroundColor(pOldMD));
            MdfModel.UnmanagedDataManager.CopyMetadata(pNewMD, MdfModel.UnmanagedDataManager.GetMetadata(pOldMD));
            MdfModel.UnmanagedDataManager.CopyFiniteDisplayScale(pNewMD, MdfModel.UnmanagedDataManager.GetFiniteDisplayScale(pOldMD));

            // Children are cloned one collection at a time in a fixed order: layers, layer groups,
            // display scales, base map layer groups, then watermarks. Each element is cast to its
            // expected type before Clone, so an element of another type throws
            // InvalidCastException.
            for (int i = 0; i < Layers.Count; i++)
                mmd.Layers.Add(((MdfMapLayer)Layers[i]).Clone());
            for (int i = 0; i < LayerGroups.Count; i++)
                mmd.LayerGroups.Add(((MdfMapLayerGroup)LayerGroups[i]).Clone());
            for (int i = 0; i < FiniteDisplayScales.Count; i++)
                mmd.FiniteDisplayScales.Add(((MdfDisplayScale)FiniteDisplayScales[i]).Clone());
            for (int i = 0; i < BaseMapLayerGroups.Count; i++)
                mmd.BaseMapLayerGroups.Add(((MdfBaseMapLayerGroup)BaseMapLayerGroups[i]).Clone());

            // clone watermarks
            for (int i = 0; i < Watermarks.Count; i++)
                mmd.Watermarks.Add(((MdfWatermarkInstance)Watermarks[i]).Clone());
            return mmd;
        }

        public unsafe string Name
        {
            get
            {
                MdfModel.MapDefinition* pMdfMapDefinition = GetInternalMapDefinition();
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetName(pMdfMapDefinition)));
            }
        }

        public unsafe string CoordinateSystem
        {
            get
            {
                MdfModel.MapDefinition* pMdfMapDefinition = GetInternalMapDefinition();
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetCoordinateSystem(pMdfMapDefinition)));
            }
            set
            {
                // The old value is read before writing so it can be passed to
                // RaisePropertyChanged. The fixed statement pins the string only for the native
                // call. A null value reaches the copier as a null char pointer.
                string old = CoordinateSystem;
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyCoordinateSystem(GetInternalMapDefinition(), s);
                RaisePropertyChanged("CoordinateSystem", old);
            }
        }

        public unsafe string BackgroundColor
        {
            get
            {
                MdfModel.MapDefinition* pMdfMapDefinition = GetInternalMapDefinition();
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetBackgroundColor(pMdfMapDefinition)));
            }
            set
            {
                // Same pin, write and notify sequence as CoordinateSystem.
                string old = BackgroundColor;
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyBackgroundColor(GetInternalMapDefinition(), s);
                RaisePropertyChanged("BackgroundColor", old);
            }
        }

        /// <summary>
        /// Returns the collection built in InitializeManagedCollections, not a copy. The same
        /// applies to the other four collection properties.
        /// </summary>
        public MdfMapLayerCollection Layers
        {
            get
            {
                return m_pcollMapLayers;
            }
        }

        public unsafe string Metadata
        {
            get
            {
                MdfModel.MapDefinition* pMdfMapDefinition = GetInternalMapDefinition();
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetMetadata(pMdfMapDefinition)));
            }
            set
            {
                // Same pin, write and notify sequence as the other string setters.
                string old = Metadata;
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyMetadata(GetInternalMapDefinition(), s);
                RaisePropertyChanged("Metadata", old);
            }
        }

        public MdfMapLayerGroupCollection LayerGroups
        {
            get
            {
                return m_pcollLayerGroups;
            }
        }

        public MdfDisplayScaleCollection FiniteDisplayScales
        {
            get
            {
                return m_pcollFiniteDisplayScales;
            }
        }

        public MdfBaseMapLayerGroupCollection BaseMapLayerGroups
        {
            get
            {
                return m_pcollBaseMapLayerGroups;
            }
        }

        public MdfWatermarkInstanceCollection Watermarks
        {
            get
            {
                return m_pcollWatermarks;
            }
        }

        /// <summary>
        /// This accessor is public, like the one on MdfMapLayer, while the grid, rule and symbol
        /// wrappers in these files keep their accessors internal.
        /// </summary>
        public unsafe MdfModel.MapDefinition* GetInternalMapDefinition()
        {
            return (MdfModel.MapDefinition*)GetInternalObject();
        }

        /// <summary>
        /// Each collection receives this map as its parent and the matching native list pointer.
        /// All five collections are created before any handler is attached.
        /// </summary>
        unsafe private void InitializeManagedCollections(MdfModel.MapDefinition* pMap)
        {
            m_pcollMapLayers = new MdfMapLayerCollection(this, (void*)MdfModel.UnmanagedDataManager.GetMapLayers(pMap));
            m_pcollLayerGroups = new MdfMapLayerGroupCollection(this, (void*)MdfModel.UnmanagedDataManager.GetLayerGroups(pMap));
            m_pcollFiniteDisplayScales = new MdfDisplayScaleCollection(this, (void*)MdfModel.UnmanagedDataManager.GetFiniteDisplayScales(pMap));
            m_pcollBaseMapLayerGroups = new MdfBaseMapLayerGroupCollection(this, (void*)MdfModel.UnmanagedDataManager.GetBaseMapLayerGroups(pMap));
            m_pcollWatermarks = new MdfWatermarkInstanceCollection(this, (void*)MdfModel.UnmanagedDataManager.GetWatermarks(pMap));

            // Each collection has its own handler, so layer, group, display scale, base group and
            // watermark changes reach separate methods of this map.
            m_pcollMapLayers.CollectionChanged += new MDFCollectionChangedEventHandler(OnLayerCollectionChanged);
            m_pcollLayerGroups.CollectionChanged += new MDFCollectionChangedEventHandler(OnLayerGroupCollectionChanged);
            m_pcollFiniteDisplayScales.CollectionChanged += new MDFCollectionChangedEventHandler(OnFiniteDisplayScaleCollectionChanged);
            m_pcollBaseMapLayerGroups.CollectionChanged += new MDFCollectionChangedEventHandler(OnBaseMapLayerGroupCollectionChanged);
            m_pcollWatermarks.CollectionChanged += new MDFCollectionChangedEventHandler(OnWatermarkInstanceCollectionChanged);
        }
   }
}
