/*
 * Wraps a native display scale whose single value is written once, in the scale constructor, and
 * read back through Scale; because Scale has no setter, Clone builds a new native scale from the
 * current value.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>One of the fixed scales at which a map with a base map is shown.</summary>
    public partial class MdfDisplayScale : MdfObject
    {
        public unsafe MdfDisplayScale(MdfModel.DisplayScale* pScale) : base(pScale)
        {
        }

        public unsafe MdfDisplayScale(double scale) : this(MdfModel.Native.New<MdfModel.DisplayScale>())
        {
            MdfModel.UnmanagedDataManager.CopyFiniteDisplayScale(GetInternalObject(), scale);
        }

        public override Object Clone()
        {
            return new MdfDisplayScale(Scale);
        }

        public unsafe double Scale
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetFiniteDisplayScale(GetInternalObject());
            }
        }
    }
}
