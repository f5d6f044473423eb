/*
 * Wraps a native HillShade, the shading settings that a grid colour style can hold: a band name,
 * azimuth, altitude and a scale factor. Clone copies all four natively into a new instance. Each
 * property reads its value from the native object on every call, and none has a setter.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfHillShade : MdfObject
    {
        public unsafe MdfHillShade(MdfModel.HillShade* pHillShade) : base(pHillShade)
        {
        }

        public override unsafe Object Clone()
        {
            MdfHillShade mhs = new MdfHillShade();

            MdfModel.HillShade* pNewHillShade = mhs.GetInternalHillShade();
            MdfModel.HillShade* pOldHillShade = GetInternalHillShade();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyBand(pNewHillShade, MdfModel.UnmanagedDataManager.GetBand(pOldHillShade));
            MdfModel.UnmanagedDataManager.CopyAzimuth(pNewHillShade, MdfModel.UnmanagedDataManager.GetAzimuth(pOldHillShade));
            MdfModel.UnmanagedDataManager.CopyAltitude(pNewHillShade, MdfModel.UnmanagedDataManager.GetAlttitude(pOldHillShade));
            MdfModel.UnmanagedDataManager.CopyScaleFactor(pNewHillShade, MdfModel.UnmanagedDataManager.GetScaleFactor(pOldHillShade));
            return mhs;
        }

        public unsafe string Band
        {
            get
            {
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetBand(GetInternalHillShade())));
            }
        }

        public unsafe double Azimuth
        {
            get
            {
                // Azimuth and Altitude are returned exactly as stored natively. This class does no
                // unit conversion.
                return MdfModel.UnmanagedDataManager.GetAzimuth(GetInternalHillShade());
            }
        }

        public unsafe double Altitude
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetAlttitude(GetInternalHillShade());
            }
        }

        public unsafe double ScaleFactor
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetScaleFactor(GetInternalHillShade());
            }
        }

        internal unsafe new MdfModel.HillShade* GetInternalHillShade()
        {
            return (MdfModel.HillShade*)GetInternalObject();
        }
    }
}
