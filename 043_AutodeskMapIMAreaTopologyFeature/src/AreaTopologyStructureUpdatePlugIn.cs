using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules
{
    /// <summary>
    /// PlugIn for Area Topology Structure Upgrade mechanisme.
    /// </summary>
    public class AreaTopologyStructureUpdatePlugIn : DocumentStructureUpdatePlugIn
    {
        #region Public Methods

        /// <summary>
        /// To make up PlugIn initializing work.
        /// </summary>
        public override void Init()
        {
            // This shares the per-connection helper with DocumentPlugIn. Each Setup must be
            // matched by one Release, which here happens in Dispose, so the reference count can
            // reach zero.
            AreaTopologyPlugInsHelper.Setup(TBConnection);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Release resources.
        /// </summary>
        /// <param name="disposing">Is releasing.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Release runs only on an explicit Dispose, not from a finalizer.
            if (disposing) {
                AreaTopologyPlugInsHelper.Release(TBConnection);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The data model code to which this update PlugIn applies.
        /// </summary>
        /// <remarks>The value is null because of reusing code of AreaTopology version 16.2</remarks>
        public override DMCodeNumber DataModelCode
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The data model code as text to which this update PlugIn applies.
        /// </summary>
        /// <remarks>The value is null because of reusing code of AreaTopology version 16.2</remarks>
        public override string DataModelCodeText
        {
            get
            {
                return null;
            }
        }

        #endregion
    }
}
