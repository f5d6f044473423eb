/*
 * Specialises MdfCollection for display scales: each native element becomes an MdfDisplayScale,
 * and adding or setting any other type throws ArgumentException before the native collection is
 * touched.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe class MdfDisplayScaleCollection : MdfCollection
    {
        public MdfDisplayScaleCollection(MdfObject pOwner, void* pUnmanagedCollection) : base(pOwner, pUnmanagedCollection)
        {
        }

        protected override MdfObject Wrap(void* pElement)
        {
            return new MdfDisplayScale((MdfModel.DisplayScale*)pElement);
        }

        protected override Type ElementType { get { return typeof(MdfDisplayScale); } }
    }
}
