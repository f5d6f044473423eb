/*
 * Specialises MdfCollection for base map layers: each native element is wrapped as an
 * MdfBaseMapLayer, and ElementType makes the base reject any other wrapper type.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe class MdfBaseMapLayerCollection : MdfCollection
    {
        public MdfBaseMapLayerCollection(MdfObject pOwner, void* pUnmanagedCollection) : base(pOwner, pUnmanagedCollection)
        {
        }

        protected override MdfObject Wrap(void* pElement)
        {
            return new MdfBaseMapLayer((MdfModel.BaseMapLayer*)pElement);
        }

        protected override Type ElementType { get { return typeof(MdfBaseMapLayer); } }
    }
}
