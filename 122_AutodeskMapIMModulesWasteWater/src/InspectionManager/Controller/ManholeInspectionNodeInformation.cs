/*
 * Tree node for one manhole inspection. It keeps the ManholeInspection so the displayed text can
 * mark an inspection that has a latest observation.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller
{
    internal class ManholeInspectionNodeInformation : InspectionNodeInformation
    {
        #region Fields
        [NotNull]
        private readonly ManholeInspection manholeInspection;
        #endregion
        #region Properties

        /// <summary>
        /// <para>Gets the text associated to this node. Note that the displayable text is the one provided by the<see cref="P:Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.INodeInformation.Text" /> property and not the <see cref="P:Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.INodeInformation.Name" /> property.</para>
        /// </summary>
        /// <value>The text.</value>
        public override string Text
        {
            get
            {
                // Starts from the base text. If any observation is flagged IsLatest, the text is
                // formatted with InspectionActiveIdentifier and the loop stops at the first match.
                // With no observations, the base text is returned unchanged.
                string text = base.Text;
                foreach (ManholeObservation observation in manholeInspection.ManholeObservations)
                {
                    if (observation.IsLatest)
                    {  
                        text = string.Format(Resources.InspectionActiveIdentifier, base.Text);
                        break;
                    }
                }
                return text;
            }
        }

        #endregion
        #region Constructors
        internal ManholeInspectionNodeInformation([NotNull] ManholeInspection inspectionFeature)
            : base(inspectionFeature.Feature)
        {
            // Kept so that Text reads the inspection's observations each time it is requested.
            manholeInspection = inspectionFeature;
        }

        #endregion
    }
}
