using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>How a watermark looks where an instance overrides it.</summary>
    public partial class MdfWatermarkAppearance : MdfObject
    {
        public unsafe MdfWatermarkAppearance(MdfModel.WatermarkAppearance* pWatermarkAppearance) : base(pWatermarkAppearance)
        {
        }

        public unsafe MdfWatermarkAppearance() : this(MdfModel.Native.New<MdfModel.WatermarkAppearance>())
        {
        }

        /// <summary>A new native object with a copy of this one's fields.</summary>
        public override unsafe Object Clone()
        {
            MdfWatermarkAppearance clone = new MdfWatermarkAppearance();
            MdfModel.UnmanagedDataManager.Copy(clone.GetInternalObject(), GetInternalObject());
            return clone;
        }
    }
}
