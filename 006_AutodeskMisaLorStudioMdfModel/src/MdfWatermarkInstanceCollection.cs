/*
 * Types the elements of a native watermark instance collection: the base collection hands each
 * native element pointer to Wrap and checks elements against ElementType.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe class MdfWatermarkInstanceCollection : MdfCollection
    {
        public MdfWatermarkInstanceCollection(MdfObject pOwner, void* pUnmanagedCollection) : base(pOwner, pUnmanagedCollection)
        {
        }

        /// <summary>
        /// Casts the raw pointer to a native WatermarkInstance and builds a new wrapper around it
        /// on each call.
        /// </summary>
        protected override MdfObject Wrap(void* pElement)
        {
            return new MdfWatermarkInstance((MdfModel.WatermarkInstance*)pElement);
        }

        protected override Type ElementType { get { return typeof(MdfWatermarkInstance); } }
    }
}
