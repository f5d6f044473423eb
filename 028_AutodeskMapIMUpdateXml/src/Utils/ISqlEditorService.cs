/*
 * Declares a registrable, disposable service that supplies a UITypeEditor, which ExternalSqlEditor
 * looks up in the global registry.
 */
using System;
using System.Drawing.Design;
using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public interface ISqlEditorService : IService, IDisposable
    {
        /// <summary>
        /// ExternalSqlEditor reads this at most once per instance and uses a plain UITypeEditor
        /// instead when it is null.
        /// </summary>
        UITypeEditor Editor { get; }
    }
}
