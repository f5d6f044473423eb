using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfTextSymbol
    {
        /// <summary>A new native text symbol with a copy of this one's fields.</summary>
        public override Object Clone()
        {
            MdfModel.TextSymbol* pNew = MdfModel.Native.New<MdfModel.TextSymbol>();
            MdfModel.UnmanagedDataManager.Copy(pNew, GetInternalTextSymbol());
            return new MdfTextSymbol(pNew);
        }
    }
}
