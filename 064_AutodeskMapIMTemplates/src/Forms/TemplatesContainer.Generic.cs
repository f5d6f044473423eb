using System.Windows.Forms;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Forms.Design;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.GenuineInterfaces;
using Autodesk.Map.IM.Templates.Properties;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Extensions;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Data.Doc.JobManagement;
using System.Security.AccessControl;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Access;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Templates.Forms
{
    /// <summary>
    /// Represents a delegate for a <see cref="TemplatesContainer{P,T,N,D}.TemplateNodeRenaming"/> <c>event</c> handler. 
    /// </summary>
    public delegate void TemplateNodeRenamingEventHandler(object sender, TemplateNodeRenamingEventArgs eventArgs);

    /// <summary>
    /// Represents a delegate for a <see cref="TemplatesContainer{P, T, N, D}"/> <c>event</c> handler which handles the selection of a feature
    /// of the displayed template in a graphics window. 
    /// </summary>
    public delegate void TemplateFeatureSelectedEventHandler(object sender, TemplateFeaturesSelectedEventArgs eventArgs);
}
