/*
 * Pairs a job conflict feature with a rollback permission, an in-my-job flag and an optional
 * description. It renders itself as text built from the feature's FID for display. The shorter
 * constructor passes a null description, so ToString then shows only the FID.
 */
using System.Globalization;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.JobManager.ConflictManager.Data
{
  internal class ConflictExplorerNode
  {
    private JobConflictFeature featureConflict;
    private string description;
    private bool rollbackAllowed;
    private bool inMyJobCategory = false;

    internal ConflictExplorerNode(JobConflictFeature featureConflict, bool rollbackAllowed, string description, bool inMyJobCategory)
    {
      this.featureConflict = featureConflict;
      this.description = description;
      this.rollbackAllowed = rollbackAllowed;
      this.inMyJobCategory = inMyJobCategory;
    }

    internal ConflictExplorerNode(JobConflictFeature featureConflict, bool rollbackAllowed, bool inMyJobCategory) :
      this(featureConflict, rollbackAllowed, null, inMyJobCategory)
    {
    }

    internal JobConflictFeature JobConflictFeature
    {
      get { return featureConflict; }
    }

    internal bool RollbackAllowed
    {
      get { return rollbackAllowed; }
    }

    internal bool InMyJobCategory
    {
      get { return inMyJobCategory; }
    }

    /// <summary>
    /// Formats with the current culture. For FID 42, a description "moved" gives "42 (moved)", and
    /// a null description gives "42". An empty but non-null description still takes the first
    /// branch and gives "42 ()".
    /// </summary>
    public override string ToString()
    {
      if (description != null)
      {
        return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1})", featureConflict.FID, description);
      }
      else
      {
        return featureConflict.FID.ToString(CultureInfo.CurrentCulture);
      }
    }
  }
}
