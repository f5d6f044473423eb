/*
 * Wraps a native list of map layer groups; Wrap treats every native element as a MapLayerGroup and
 * gives it an MdfMapLayerGroup wrapper.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe class MdfMapLayerGroupCollection : MdfCollection
    {
        public MdfMapLayerGroupCollection(MdfObject pOwner, void* pUnmanagedCollection) : base(pOwner, pUnmanagedCollection)
        {
        }

        protected override MdfObject Wrap(void* pElement)
        {
            return new MdfMapLayerGroup((MdfModel.MapLayerGroup*)pElement);
        }

        protected override Type ElementType { get { return typeof(MdfMapLayerGroup); } }
    }
}
