using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;

namespace Autodesk.Map.IM.JobManager
{
    /// <summary>
    /// Spezielle Implementierung des FeatureContainers für Jobs.
    /// </summary>
    internal class JobContainer : FeatureContainer
    {
        /// <summary>
        /// Holds the conflict wrapper, while the base class receives only its inner feature.
        /// </summary>
        private JobConflictFeature featureConflict;

        /// <summary>
        /// Erzeugt eine Instanz und setzt die geerbten Felder.
        /// </summary>
        /// <param name="featureConflict">Feature, dass im Container angezeigt werden soll.</param>
        internal JobContainer(JobConflictFeature featureConflict)
            : base(featureConflict != null ? featureConflict.Feature : null)
        {
            this.featureConflict = featureConflict;
        }

        internal JobConflictFeature JobConflictFeature
        {
            get { return featureConflict; }
        }
    }
}
