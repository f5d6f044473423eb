using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>The fill of an area symbolization.</summary>
    public partial class MdfFill : MdfObject
    {
        public unsafe MdfFill(MdfModel.Fill* pFill) : base(pFill)
        {
        }

        public unsafe MdfFill() : this(MdfModel.Native.New<MdfModel.Fill>())
        {
        }

        /// <summary>A new native object with a copy of this one's fields.</summary>
        public override unsafe Object Clone()
        {
            MdfFill clone = new MdfFill();
            MdfModel.UnmanagedDataManager.Copy(clone.GetInternalObject(), GetInternalObject());
            return clone;
        }
    }
}
