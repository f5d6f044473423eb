using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridColorBand
    {
        /// <summary>Wraps a new, empty native GridColorBand.</summary>
        public MdfGridColorBand() : this(MdfModel.Native.New<MdfModel.GridColorBand>())
        {
        }
    }
}
