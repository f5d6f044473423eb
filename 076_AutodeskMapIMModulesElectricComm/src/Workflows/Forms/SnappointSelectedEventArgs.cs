/*
 * Carries a feature class and feature id through a cancellable selection event; handlers may
 * change the id and set SelectionSucceed, which starts out false.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    public class SnappointSelectedEventArgs : System.ComponentModel.CancelEventArgs
    {
        public FeatureClass FeatureClass { get; private set; }
        public long FID { get; set; }
        public bool SelectionSucceed { get; set; }

        public SnappointSelectedEventArgs(FeatureClass fc, long fid)
        {
            // A null class or a negative id is rejected at construction; an id of zero passes the
            // check.
            if (fc == null) { throw new ArgumentNullException(nameof(fc)); }
            if (fid < 0) { throw new ArgumentOutOfRangeException("fid should greater than 0"); }

            FeatureClass = fc;
            FID = fid;
            SelectionSucceed = false;
        }
    }
}
