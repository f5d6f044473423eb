/*
 * Specialises MdfCollection for grid scale ranges: native elements are wrapped as
 * MdfGridScaleRange, and any other wrapper type is rejected before it reaches the native
 * collection.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe class MdfGridScaleRangeCollection : MdfCollection
    {
        public MdfGridScaleRangeCollection(MdfObject pOwner, void* pUnmanagedCollection) : base(pOwner, pUnmanagedCollection)
        {
        }

        protected override MdfObject Wrap(void* pElement)
        {
            return new MdfGridScaleRange((MdfModel.GridScaleRange*)pElement);
        }

        protected override Type ElementType { get { return typeof(MdfGridScaleRange); } }
    }
}
