/*
 * Builds a native map definition with a name and coordinate system before handing it to the
 * pointer constructor. It also relays changes from the map's five collections through
 * RaiseCollectionChanged, each under its own property name.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfMapDefinition
    {
        private MdfMapLayerCollection m_pcollMapLayers;
        private MdfMapLayerGroupCollection m_pcollLayerGroups;
        private MdfDisplayScaleCollection m_pcollFiniteDisplayScales;
        private MdfBaseMapLayerGroupCollection m_pcollBaseMapLayerGroups;
        private MdfWatermarkInstanceCollection m_pcollWatermarks;

        /// <summary>A new, empty map with the given name and coordinate system (WKT).</summary>
        public MdfMapDefinition(string name, string coordinateSystem) : this(NewMapDefinition(name, coordinateSystem))
        {
        }

        /// <summary>
        /// Allocates the native map and copies both strings into it while each is pinned. The
        /// result goes to the pointer constructor, so the wrapper starts with its name and
        /// coordinate system already set.
        /// </summary>
        private static MdfModel.MapDefinition* NewMapDefinition(string name, string coordinateSystem)
        {
            MdfModel.MapDefinition* p = MdfModel.Native.New<MdfModel.MapDefinition>();
            fixed (char* s = name)
                MdfModel.UnmanagedDataManager.CopyName(p, s);
            fixed (char* s = coordinateSystem)
                MdfModel.UnmanagedDataManager.CopyCoordinateSystem(p, s);
            return p;
        }

        /// <summary>
        /// Each handler passes its name as the property name in the MethodData that
        /// RaiseCollectionChanged builds, so listeners can tell which collection changed. The owner
        /// recorded is the collection itself when the event args carry one.
        /// </summary>
        private void OnLayerCollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            RaiseCollectionChanged("Layers", pArgs);
        }

        private void OnLayerGroupCollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            RaiseCollectionChanged("LayerGroups", pArgs);
        }

        private void OnFiniteDisplayScaleCollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            RaiseCollectionChanged("FiniteDisplayScales", pArgs);
        }

        private void OnBaseMapLayerGroupCollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            RaiseCollectionChanged("BaseMapLayerGroups", pArgs);
        }

        private void OnWatermarkInstanceCollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            RaiseCollectionChanged("Watermarks", pArgs);
        }
    }
}
