using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>The edge or line stroke of a symbolization.</summary>
    public partial class MdfStroke : MdfObject
    {
        public unsafe MdfStroke(MdfModel.Stroke* pStroke) : base(pStroke)
        {
        }

        public unsafe MdfStroke() : this(MdfModel.Native.New<MdfModel.Stroke>())
        {
        }

        /// <summary>A new native object with a copy of this one's fields.</summary>
        public override unsafe Object Clone()
        {
            MdfStroke clone = new MdfStroke();
            MdfModel.UnmanagedDataManager.Copy(clone.GetInternalObject(), GetInternalObject());
            return clone;
        }
    }
}
