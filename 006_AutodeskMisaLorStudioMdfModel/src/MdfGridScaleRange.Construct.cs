using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridScaleRange
    {
        /// <summary>Wraps a new native GridScaleRange that reaches to the largest map scale.</summary>
        public MdfGridScaleRange() : this(MdfModel.Native.New<MdfModel.GridScaleRange>())
        {
            MaxScale = MAX_MAP_SCALE;
        }
    }
}
