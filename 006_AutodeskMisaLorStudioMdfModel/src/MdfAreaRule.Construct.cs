using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfAreaRule
    {
        /// <summary>Wraps a new, empty native AreaRule.</summary>
        public MdfAreaRule() : this(MdfModel.Native.New<MdfModel.AreaRule>())
        {
        }
    }
}
