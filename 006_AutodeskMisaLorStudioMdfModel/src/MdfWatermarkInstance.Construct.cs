/*
 * Builds watermark instance wrappers, either around a given native pointer or around a newly
 * allocated, empty native instance.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfWatermarkInstance
    {
        public MdfWatermarkInstance(MdfModel.WatermarkInstance* pWatermark) : base(pWatermark)
        {
        }

        /// <summary>Wraps a new, empty native WatermarkInstance.</summary>
        public MdfWatermarkInstance() : this(MdfModel.Native.New<MdfModel.WatermarkInstance>())
        {
        }
    }
}
