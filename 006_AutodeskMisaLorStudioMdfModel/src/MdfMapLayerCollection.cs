/*
 * Wraps a native list of map layers, giving each element an MdfMapLayer wrapper.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe class MdfMapLayerCollection : MdfCollection
    {
        public MdfMapLayerCollection(MdfObject pOwner, void* pUnmanagedCollection) : base(pOwner, pUnmanagedCollection)
        {
        }

        /// <summary>
        /// Hides the base indexer so callers get an MdfMapLayer without a cast; an element of
        /// another type would throw InvalidCastException here.
        /// </summary>
        public new MdfMapLayer this[int index]
        {
            get { return (MdfMapLayer)base[index]; }
            set { base[index] = value; }
        }

        protected override MdfObject Wrap(void* pElement)
        {
            return new MdfMapLayer((MdfModel.MapLayer*)pElement);
        }

        protected override Type ElementType { get { return typeof(MdfMapLayer); } }
    }
}
