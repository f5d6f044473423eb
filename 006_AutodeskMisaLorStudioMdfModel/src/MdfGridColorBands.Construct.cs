using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridColorBands
    {
        /// <summary>Wraps a new, empty native GridColorBands.</summary>
        public MdfGridColorBands() : this(MdfModel.Native.New<MdfModel.GridColorBands>())
        {
        }
    }
}
