/*
 * Wraps a native GridColorBand, which holds one string that names a band. The constructor upcasts
 * the pointer for MdfGridColor. Clone copies that string into a new instance, and Band reads it
 * back as a managed string.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfGridColorBand : MdfGridColor
    {
        public unsafe MdfGridColorBand(MdfModel.GridColorBand* pColorBand) : base((MdfModel.GridColor*)pColorBand)
        {
        }

        /// <summary>
        /// The band string is the only value carried over. It is read from this object's native
        /// structure and written into the new wrapper's native structure.
        /// </summary>
        public override unsafe Object Clone()
        {
            MdfGridColorBand mgcb = new MdfGridColorBand();
            MdfModel.GridColorBand* pNewBandColor = mgcb.GetInternalGridColorBand();
            MdfModel.GridColorBand* pOldBandColor = GetInternalGridColorBand();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyString(pNewBandColor, MdfModel.UnmanagedDataManager.GetString(pOldBandColor));
            return mgcb;
        }

        public unsafe string Band
        {
            get
            {
                MdfModel.GridColorBand* pGrid = GetInternalGridColorBand();
                // Each read builds a new managed string from the native characters. The property
                // has no setter.
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetString(pGrid)));
            }
        }

        internal unsafe new MdfModel.GridColorBand* GetInternalGridColorBand()
        {
            return (MdfModel.GridColorBand*)GetInternalObject();
        }
    }
}
