using System.Windows.Forms;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Templates.Properties;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Templates.Forms
{
    /// <summary>
    /// Represents a delegate for a <see cref="TemplateTreeView.NodeSelected"/> <c>event</c> handler. 
    /// </summary>
    public delegate void TemplateTreeNodeSelectedEventHandler(object sender, TemplateTreeNodeSelectedEventArgs eventArgs);

    /// <summary>
    /// Represents a delegate for a <see cref="TemplateTreeView.NodeSelecting"/> <c>event</c> handler. 
    /// </summary>
    public delegate void TemplateTreeNodeSelectingEventHandler(object sender, TemplateTreeNodeSelectingEventArgs cancelEventArgs);
}
