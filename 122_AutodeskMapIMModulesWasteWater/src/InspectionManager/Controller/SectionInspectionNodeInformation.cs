/*
 * Represents one section inspection in the explorer tree, and marks its title when any of its
 * observations is the latest.
 */
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller
{
    /// <summary>
    /// Node, representing single Section inspection
    /// </summary>
    internal class SectionInspectionNodeInformation : InspectionNodeInformation
    {
        /// <summary>
        /// Kept alongside the feature passed to the base class, so Text can read this inspection's
        /// observations.
        /// </summary>
        [NotNull]
        private readonly SectionInspection sectionInspection;

        internal SectionInspectionNodeInformation([NotNull] SectionInspection inspectionFeature)
            : base(inspectionFeature.Feature)
        {
            sectionInspection = inspectionFeature;
        }

        /// <summary>
        /// Gets a title for this Node
        /// </summary>
        public override string Text
        {
            get
            {
                var title = base.Text;

                // Stops at the first latest observation. With none flagged, or no observations at
                // all, the plain base title is returned; observations flagged false and then true
                // give the formatted title.
                foreach (SectionObservation observation in sectionInspection.SectionObservations)
                {
                    if (observation.IsLatest)
                    {
                        title = string.Format(Resources.InspectionActiveIdentifier, base.Text);
                        break;
                    }
                }
                return title;
            }
        }
    }
}
