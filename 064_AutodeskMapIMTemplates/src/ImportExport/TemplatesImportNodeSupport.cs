using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.ImportExport;
using Autodesk.Map.IM.Templates.Data;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Represents a delegate for a <see cref="TemplatesImportNodeSupport.DomainHandled"/> event handler. 
    /// </summary>
    public delegate void DomainHandledEventHandler(object sender, DomainHandledEventArgs eventArgs);

    /// <summary>
    /// Represents a delegate for a <see cref="TemplatesImportNodeSupport.ReferenceRowHandled"/> event handler. 
    /// </summary>
    public delegate void ReferenceRowHandledEventHandler(object sender, ReferenceRowHandledEventArgs eventArgs);

    /// <summary>
    /// Represents a delegate for a <see cref="TemplatesImportNodeSupport.AccessSettingHandled"/> event handler. 
    /// </summary>
    public delegate void AccessSettingHandledEventHandler(object sender, AccessSettingHandledEventArgs eventArgs);
}
