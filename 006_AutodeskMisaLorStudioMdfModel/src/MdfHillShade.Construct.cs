using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfHillShade
    {
        /// <summary>Wraps a new, empty native HillShade.</summary>
        public MdfHillShade() : this(MdfModel.Native.New<MdfModel.HillShade>())
        {
        }
    }
}
