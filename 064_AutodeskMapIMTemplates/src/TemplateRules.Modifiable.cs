using System.Globalization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Templates.Data;

namespace Autodesk.Map.IM.Templates
{
    public partial class TemplateRules
    {
        /// <summary>
        /// Whether the features of a template instance may be changed together: each member's
        /// feature class must exist, allow updates to the current user and be modifiable in the
        /// selected job. The first class that fails is reported as a warning and ends the check.
        /// </summary>
        private bool CheckFeatureGroupModifiable(FeatureGroup featureGroup)
        {
            Collections.Generic.HashSet<long> checkedFcIds = new Collections.Generic.HashSet<long>();
            foreach (FeatureGroupFeature fgFeature in featureGroup.Features)
            {
                // Each class is checked once, however many members it has.
                if (!checkedFcIds.Put(fgFeature.FeatureClassId))
                    continue;

                FeatureClass fc = this.Connection.FeatureClasses[fgFeature.FeatureClassId];
                if (fc == null)
                {
                    this.ShowMessage(string.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.FeatureClassNotFound, fgFeature.FeatureClassId), LogLevel.Warning);
                    return false;
                }

                string message;
                if (!fc.IsDatabaseOperationAllowed(new PrivilegeType[] { PrivilegeType.Update }, out message))
                {
                    this.ShowMessage(message, LogLevel.Warning);
                    return false;
                }

                if (!fc.ModifiableInSelectedJob)
                {
                    this.ShowMessage(string.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.ErrorFeatureClassNotModifiableInJob, fc.Caption), LogLevel.Warning);
                    return false;
                }
            }
            return true;
        }
    }
}
