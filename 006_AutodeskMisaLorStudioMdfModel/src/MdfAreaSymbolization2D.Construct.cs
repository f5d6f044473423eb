/*
 * Copies an area symbolization onto a new native object, giving the copy clones of this one's fill
 * and edge rather than the same objects.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfAreaSymbolization2D
    {
        /// <summary>A new native symbolization holding copies of this one's fill and edge.</summary>
        public override Object Clone()
        {
            MdfModel.AreaSymbolization2D* pNew = MdfModel.Native.New<MdfModel.AreaSymbolization2D>();
            // When the fill or edge is null, the copy does not adopt that part.
            if (Fill != null)
                pNew->AdoptFill((MdfModel.Fill*)((MdfFill)Fill.Clone()).GetInternalObject());
            if (Edge != null)
                pNew->AdoptStroke((MdfModel.Stroke*)((MdfStroke)Edge.Clone()).GetInternalObject());
            return new MdfAreaSymbolization2D(pNew);
        }
    }
}
