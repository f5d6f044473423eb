/*
 * Specialises MdfCollection for base map layer groups: native elements are wrapped as
 * MdfBaseMapLayerGroup, which builds each group's own layer collection, and other wrapper types
 * are rejected.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe class MdfBaseMapLayerGroupCollection : MdfCollection
    {
        public MdfBaseMapLayerGroupCollection(MdfObject pOwner, void* pUnmanagedCollection) : base(pOwner, pUnmanagedCollection)
        {
        }

        protected override MdfObject Wrap(void* pElement)
        {
            return new MdfBaseMapLayerGroup((MdfModel.BaseMapLayerGroup*)pElement);
        }

        protected override Type ElementType { get { return typeof(MdfBaseMapLayerGroup); } }
    }
}
