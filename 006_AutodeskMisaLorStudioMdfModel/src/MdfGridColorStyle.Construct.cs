using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridColorStyle
    {
        /// <summary>Wraps a new, empty native GridColorStyle.</summary>
        public MdfGridColorStyle() : this(MdfModel.Native.New<MdfModel.GridColorStyle>())
        {
        }
    }
}
