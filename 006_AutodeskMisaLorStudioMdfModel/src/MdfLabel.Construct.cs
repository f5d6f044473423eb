using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfLabel
    {
        /// <summary>A new native label holding a copy of this one's text symbol.</summary>
        public override Object Clone()
        {
            MdfModel.Label* pNew = MdfModel.Native.New<MdfModel.Label>();
            if (Symbol != null)
                pNew->AdoptSymbol((MdfModel.TextSymbol*)((MdfTextSymbol)Symbol.Clone()).GetInternalObject());
            return new MdfLabel(pNew);
        }
    }
}
