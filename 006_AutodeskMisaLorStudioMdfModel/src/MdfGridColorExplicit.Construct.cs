using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridColorExplicit
    {
        /// <summary>Wraps a new, empty native GridColorExplicit.</summary>
        public MdfGridColorExplicit() : this(MdfModel.Native.New<MdfModel.GridColorExplicit>())
        {
        }
    }
}
