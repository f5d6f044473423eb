using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridSurfaceStyle
    {
        /// <summary>Wraps a new, empty native GridSurfaceStyle.</summary>
        public MdfGridSurfaceStyle() : this(MdfModel.Native.New<MdfModel.GridSurfaceStyle>())
        {
        }
    }
}
