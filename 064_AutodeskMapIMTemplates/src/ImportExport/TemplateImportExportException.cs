using System;
using Autodesk.Map.IM.ImportExport.Exceptions;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Base of the exceptions that the template import and export throw for template content
    /// (duplicate names, missing relations, missing features).
    /// </summary>
    [Serializable]
    public abstract class TemplateImportExportException : ImportExportException
    {
        protected TemplateImportExportException()
        {
        }

        protected TemplateImportExportException(string message)
            : base(message)
        {
        }
    }
}
