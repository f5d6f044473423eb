using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>Base of the ways a watermark is placed where an instance overrides its position.</summary>
    public abstract partial class MdfWatermarkPosition : MdfObject
    {
        public unsafe MdfWatermarkPosition(MdfModel.WatermarkPosition* pPosition) : base(pPosition)
        {
        }

        public abstract override Object Clone();
    }
}
