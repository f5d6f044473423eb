/*
 * Wraps a native list of line symbolizations; Wrap treats every native element as a
 * LineSymbolization2D and gives it the MdfLineSymbolization2D wrapper that ElementType reports.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe class MdfLineSymbolizationCollection : MdfCollection
    {
        public MdfLineSymbolizationCollection(MdfObject pOwner, void* pUnmanagedCollection) : base(pOwner, pUnmanagedCollection)
        {
        }

        protected override MdfObject Wrap(void* pElement)
        {
            return new MdfLineSymbolization2D((MdfModel.LineSymbolization2D*)pElement);
        }

        protected override Type ElementType { get { return typeof(MdfLineSymbolization2D); } }
    }
}
