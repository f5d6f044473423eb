using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfImageSymbol
    {
        /// <summary>Wraps a new, empty native ImageSymbol.</summary>
        public MdfImageSymbol() : this(MdfModel.Native.New<MdfModel.ImageSymbol>())
        {
        }
    }
}
