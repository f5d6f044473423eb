using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Construct.DataStructureDimension
{
    /// <summary>
    /// Version updater for the Dimensions
    /// Add a feature rule for the Dimension Clean Up
    /// </summary>
    public class Version10001 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Specify the version for this 
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 1);
            }
        }

        /// <summary>
        /// The commentary for the dimension version updater
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Properties.Resources.VersionDim10001Description;
            }
        }

        /// <summary>
        /// The update condition to use
        /// Always
        /// </summary>
        public override bool UpdateCondition
        {
            // Runs on every update with no precondition check.
            get { return true; }
        }

        /// <summary>
        /// Update the structure
        /// </summary>
        public override void UpdateStructure()
        {
            // Every dimension feature class is assumed to have at least two child feature classes;
            // fewer makes the index access throw.
            foreach (FeatureClass fc in TBConnection.FeatureClasses)
            {
                if (fc.Type == FeatureClassType.Dimension)
                {
                    // Each of the first two child classes gets both the BD and AD cleanup rules,
                    // four rules per dimension class; the rule class is found by assembly file
                    // name and type name.
                    AddFeatureRule("DimensionCleanup_BD", "Autodesk.Map.IM.Construct.dll",
                        "Autodesk.Map.IM.Construct.DimensioningCleanupRules", fc.ChildFeatureClasses[0]);
                    AddFeatureRule("DimensionCleanup_AD", "Autodesk.Map.IM.Construct.dll",
                        "Autodesk.Map.IM.Construct.DimensioningCleanupRules", fc.ChildFeatureClasses[0]);
                    AddFeatureRule("DimensionCleanup_BD", "Autodesk.Map.IM.Construct.dll",
                        "Autodesk.Map.IM.Construct.DimensioningCleanupRules", fc.ChildFeatureClasses[1]);
                    AddFeatureRule("DimensionCleanup_AD", "Autodesk.Map.IM.Construct.dll",
                        "Autodesk.Map.IM.Construct.DimensioningCleanupRules", fc.ChildFeatureClasses[1]);
                }
            }
        }
    }
}
