/*
 * Wraps a native GridColorExplicit, whose content is one colour string. It follows the same
 * pattern as the band variant: the constructor passes the upcast pointer to MdfGridColor, Clone
 * copies the string natively, and ExplicitColor converts it to a managed string.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfGridColorExplicit : MdfGridColor
    {
        public unsafe MdfGridColorExplicit(MdfModel.GridColorExplicit* pColorExplicit) : base((MdfModel.GridColor*)pColorExplicit)
        {
        }

        /// <summary>
        /// The colour string is the only value copied into the new instance's native object.
        /// </summary>
        public override unsafe Object Clone()
        {
            MdfGridColorExplicit mgce = new MdfGridColorExplicit();
            MdfModel.GridColorExplicit* pNewExplicitColor = mgce.GetInternalGridColorExplicit();
            MdfModel.GridColorExplicit* pOldExplicitColor = GetInternalGridColorExplicit();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyString(pNewExplicitColor, MdfModel.UnmanagedDataManager.GetString(pOldExplicitColor));
            return mgce;
        }

        public unsafe string ExplicitColor
        {
            get
            {
                MdfModel.GridColorExplicit* pGrid = GetInternalGridColorExplicit();
                // The property is read-only. Each call converts the current native characters, so
                // the result reflects any native change made since the previous read.
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetString(pGrid)));
            }
        }

        internal unsafe new MdfModel.GridColorExplicit* GetInternalGridColorExplicit()
        {
            return (MdfModel.GridColorExplicit*)GetInternalObject();
        }
    }
}
