using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules
{
    /// <summary>
    /// This plugin add some additional functionality to the Map
    /// </summary>
    public class DocumentPlugIn : Forms.DocumentPlugIn
    {
        /// <summary>
        /// Create and initialize a new instance for this type of dialog plugin
        /// </summary>
        public DocumentPlugIn()
        {
            Load += DocumentPlugIn_Load;
            Unload += DocumentPlugIn_Unload;
        }

        private void DocumentPlugIn_Load(object sender, EventArgs e)
        {
            // Load and Unload pair Setup with Release. This keeps the shared helper's reference
            // count balanced with the structure update plug-in.
            AreaTopologyPlugInsHelper.Setup(Document.Connection);
        }

        private void DocumentPlugIn_Unload(object sender, EventArgs e)
        {
            AreaTopologyPlugInsHelper.Release(Document.Connection);
        }
    }
}
