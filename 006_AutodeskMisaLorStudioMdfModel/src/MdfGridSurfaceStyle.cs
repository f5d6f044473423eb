/*
 * Wraps a native GridSurfaceStyle, which holds a band name, a zero value, a scale factor and a
 * default colour. The constructor only passes the upcast pointer to MdfFeatureTypeStyle. Clone
 * copies all four values natively into a new style. The properties are read-only and convert or
 * return the native fields on each access.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridSurfaceStyle : MdfFeatureTypeStyle
    {
        public unsafe MdfGridSurfaceStyle(MdfModel.GridSurfaceStyle* pGridSurfaceStyle) : base((MdfModel.FeatureTypeStyle*)pGridSurfaceStyle)
        {
        }

        public override unsafe Object Clone()
        {
            MdfGridSurfaceStyle mgs = new MdfGridSurfaceStyle();

            MdfModel.GridSurfaceStyle* pNewGrid = mgs.GetInternalGridSurfaceStyle();
            MdfModel.GridSurfaceStyle* pOldGrid = GetInternalGridSurfaceStyle();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyDefaultColor(pNewGrid, MdfModel.UnmanagedDataManager.GetDefaultColor(pOldGrid));
            MdfModel.UnmanagedDataManager.CopyBand(pNewGrid, MdfModel.UnmanagedDataManager.GetBand(pOldGrid));
            MdfModel.UnmanagedDataManager.CopyScaleFactor(pNewGrid, MdfModel.UnmanagedDataManager.GetScaleFactor(pOldGrid));
            MdfModel.UnmanagedDataManager.CopyZeroValue(pNewGrid, MdfModel.UnmanagedDataManager.GetZeroValue(pOldGrid));

            return mgs;
        }

        public unsafe string Band
        {
            get
            {
                // Each read produces a new managed string from the native band characters.
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetBand(GetInternalGridSurfaceStyle())));
            }
        }

        public unsafe double ZeroValue
        {
            get
            {
                // Returned straight from the native style. There is no setter.
                return MdfModel.UnmanagedDataManager.GetZeroValue(GetInternalGridSurfaceStyle());
            }
        }

        public unsafe double ScaleFactor
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetScaleFactor(GetInternalGridSurfaceStyle());
            }
        }

        public unsafe string DefaultColor
        {
            get
            {
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetDefaultColor(GetInternalGridSurfaceStyle())));
            }
        }


        internal unsafe new MdfModel.GridSurfaceStyle* GetInternalGridSurfaceStyle()
        {
            return (MdfModel.GridSurfaceStyle*)GetInternalObject();
        }
    }
}
