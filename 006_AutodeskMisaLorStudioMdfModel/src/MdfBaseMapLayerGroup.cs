/*
 * Wraps a native base map layer group and adds the group's list of layers to the common group
 * settings. The layer collection is built once in the constructor over the group's native layer
 * list. Its change events are raised again as a BaseMapLayers collection change on the group, so
 * listeners of the group hear about edits to its layers. Clone takes the base copy and then
 * appends a clone of every layer in order.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>A group of layers drawn as tiles of the base map.</summary>
    public unsafe partial class MdfBaseMapLayerGroup : MdfMapLayerGroupCommon
    {
        private MdfBaseMapLayerCollection m_pcollBaseMapLayers;

        public MdfBaseMapLayerGroup(MdfModel.BaseMapLayerGroup* pGroup) : base((MdfModel.MapLayerGroupCommon*)pGroup)
        {
            m_pcollBaseMapLayers = new MdfBaseMapLayerCollection(this, MdfModel.UnmanagedDataManager.GetMapLayers(pGroup));
            m_pcollBaseMapLayers.CollectionChanged += new MDFCollectionChangedEventHandler(OnBaseMapLayerCollectionChanged);
        }

        public MdfBaseMapLayerGroup(string name) : this(NewGroup<MdfModel.BaseMapLayerGroup>(name))
        {
        }

        /// <summary>Clones the group's settings and each of its layers, in order.</summary>
        public override Object Clone()
        {
            MdfBaseMapLayerGroup g = (MdfBaseMapLayerGroup)base.Clone();
            // Each appended clone has its own native layer, and Add goes through the collection
            // hooks, so the native list of the copy grows in step.
            for (int i = 0; i < BaseMapLayers.Count; i++)
                g.BaseMapLayers.Add(((MdfBaseMapLayer)BaseMapLayers[i]).Clone());
            return g;
        }

        protected override MdfMapLayerGroupCommon Create(string name)
        {
            return new MdfBaseMapLayerGroup(name);
        }

        public MdfBaseMapLayerCollection BaseMapLayers
        {
            get
            {
                return m_pcollBaseMapLayers;
            }
        }

        private void OnBaseMapLayerCollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            RaiseCollectionChanged("BaseMapLayers", pArgs);
        }
    }
}
