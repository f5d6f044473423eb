using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Class containing data concerning the Utility featureclasses (SQL model).
    /// </summary>
    public class AssembleStopConditionDataUtilityFeatureClass : AssembleStopConditionData
    {
        /// <summary>
        /// Constructor AssembleStopConditionDataUtilityFeatureClass
        /// </summary>
        /// <param name="workflowSupport">Workflowsupport for the dialog.</param>
        /// <param name="key">Key to identify the workflow.</param>
        /// <param name="utility">Utility containing all the data.</param>
        /// <param name="showPointAttrFClasses">Bool to show the pointAttrFclasses in the dialog.</param>
        /// <param name="showLineAttrFClasses">Bool to show the lineAttrFclasses in the dialog.</param>
        /// <param name="settingsThema">Settings theme</param>
        /// <param name="settingsKey">Settings key</param>
        public AssembleStopConditionDataUtilityFeatureClass(WorkflowSupport workflowSupport, string key
            , Utility utility, bool showPointAttrFClasses, bool showLineAttrFClasses, string settingsThema, string settingsKey)
            : base(workflowSupport, key, utility != null ? utility.Topology : null, settingsThema, settingsKey)
        {
            // The base call passes null for the topology when utility is null, so the base
            // constructor's topology check is reached before this one.
            if (utility == null) throw new System.ArgumentNullException("utility");
            // With both flags false, FeatureClassesToShow would have nothing to return, so that
            // combination is refused here.
            if (!showPointAttrFClasses && !showLineAttrFClasses) throw new System.ArgumentException("At least one of the booleans must be true.", "showPointAttrFClasses and showLineAttrFClasses");

            _utility = utility;
            _showPointAttrFClasses = showPointAttrFClasses;
            _showLineAttrFClasses = showLineAttrFClasses;
        }

        private Utility _utility;
        /// <summary>
        /// Gets the utility
        /// </summary>
        public Utility Utility { get { return _utility; } }

        private bool _showPointAttrFClasses;
        /// <summary>
        /// Gets if the pointattrfeatureclasses should be shown.
        /// </summary>
        public bool ShowPointAttrFClasses { get { return _showPointAttrFClasses; } }

        private bool _showLineAttrFClasses;
        /// <summary>
        /// Gets if the lineattrfeatureclasses should be shown.
        /// </summary>
        public bool ShowLineAttrFClasses { get { return _showLineAttrFClasses; } }

        /// <summary>
        /// Gets all the featureclasses to be shown.
        /// </summary>
        public override IList<FeatureClass> FeatureClassesToShow
        {
            get {
                // With both flags set, the attribute feature class of every entry in the utility
                // dictionary is listed, whatever its type.
                if (_showLineAttrFClasses && _showPointAttrFClasses)
                {
                    List<FeatureClass> featureclasses = new List<FeatureClass>();
                    foreach (UtilityEntity utilityEntity in _utility.Dictionary)
                    {
                        featureclasses.Add(utilityEntity.AttrFeatureClass);
                    }
                    return featureclasses;
                }
                // With a single flag, only feature classes of that geometry type are asked from
                // the dictionary.
                if (_showPointAttrFClasses)
                {
                    return _utility.Dictionary.GetFeatureClasses(FeatureClassType.Point);
                }
                if (_showLineAttrFClasses)
                {
                    return _utility.Dictionary.GetFeatureClasses(FeatureClassType.LineString);
                }
                // Not reached while the constructor check holds.
                return null;
            }
        }
    }
}
