using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms;
using System;

namespace Autodesk.Map.IM.Workflows
{
    public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
    {
        /// <summary>
        /// Fixed ids, one per workflow explorer kind.
        /// </summary>
        internal const long AdminWorkflowsExplorerDefId = 700;
        internal const long ClientWorkflowsExplorerDefId = 710;
        internal const long WebWorkflowsExplorerDefId = 720;


        /// <summary>
        /// A menu item that intended to execute Workflows in the workflows explorer 
        /// </summary>
        public readonly MenuItem DocumentExplorerExecuteWorkflowMenuItem = new MenuItem();
        /// <summary>
        /// Create a new instance.
        /// </summary>
        public DocumentPlugIn()
        {
        }

        /// <summary>
        /// Returns null when the registered plug-in object is not of this type.
        /// </summary>
        internal static DocumentPlugIn GetInstance(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            Autodesk.Map.IM.Forms.PlugIn plugIn = document.PlugIns[typeof(DocumentPlugIn)];
            return plugIn.PlugInObject as DocumentPlugIn;
        }

    }
}
