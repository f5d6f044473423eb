using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller
{
    /// <summary>
    /// Shared base for inspection nodes; adds nothing to the base feature node.
    /// </summary>
    internal class InspectionNodeInformation : FeatureNodeInformation
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionNodeInformation"/> class.
        /// </summary>
        /// <param name="feature">The feature.</param>
        public InspectionNodeInformation([NotNull] Feature feature)
            : base(feature)
        {
        }
        #endregion
    }
}
