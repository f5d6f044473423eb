using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.iLogic.Core.Security
{
    /// <summary>
    /// Remembers which template each newly created document came from, so its trust can follow the
    /// template until the document is saved.
    /// </summary>
    internal static class NewDocumentManager
    {
        //FullFileName -> TemplateFileInfo
        private static readonly Dictionary<string, TemplateFileInfo> TemplateFileTable
            = new Dictionary<string, TemplateFileInfo>(StringComparer.OrdinalIgnoreCase);

        //DocumentInternalName -> TemplateFileInfo
        private static readonly Dictionary<string, TemplateFileInfo> DocumentInternalNameToTemplateFile 
            = new Dictionary<string, TemplateFileInfo>(StringComparer.OrdinalIgnoreCase);
        

        /// <summary>
        /// Documents from the same template share one TemplateFileInfo, so its internal name is
        /// read only once.
        /// </summary>
        internal static void AddDocument(string newDocumentInternalName, string templateFilePath)
        {
            if(!TemplateFileTable.TryGetValue(templateFilePath, out TemplateFileInfo templateFileInfo))
            {
                templateFileInfo = new TemplateFileInfo(templateFilePath);
                TemplateFileTable[templateFilePath] = templateFileInfo;
            }
            DocumentInternalNameToTemplateFile[newDocumentInternalName] = templateFileInfo;
        }

        internal static void RemoveDocument(string documentInternalName)
        {
            DocumentInternalNameToTemplateFile.Remove(documentInternalName);
        }

        internal static bool TryGetTemplateFileInfo(string documentInternalName, out TemplateFileInfo templateFileInfo)
        {
            return DocumentInternalNameToTemplateFile.TryGetValue(documentInternalName, out templateFileInfo);
        }

        internal static bool TryGetTemplateInternalName(string documentInternalName, out string templateInternalname)
        {
            if(DocumentInternalNameToTemplateFile.TryGetValue(documentInternalName, out TemplateFileInfo templateFileInfo))
            {
                templateFileInfo.EnsureInternalName();
                templateInternalname = templateFileInfo.InternalName;
                // An unreadable template reports false, and the template fallback is then skipped.
                return !string.IsNullOrEmpty(templateInternalname);
            }
            templateInternalname = null;
            return false;
        }

        /// <summary>
        /// Stores acceptance information for a document derived from an accepted template
        /// when the document is saved.
        /// </summary>
        /// <param name="document"></param>
        internal static void EnsureSaveSecurityAcceptance(Inventor.Document document)
        {
            if(!global::iLogic.Utility.DocOfInterest.DocumentHasiLogicInterest(document))
            {
                return;
            }
            // If the document is not already accepted...
            if(TryGetTemplateFileInfo(document.InternalName, out TemplateFileInfo templateFileInfo)
                && !AcceptedRules.CheckAcceptance(document, null, null, AcceptanceReach.All, templateCanBeProxy: false))
            {
                //1) Note the current state of the template file, at the time when the derived 
                //document is being created (thus, during save)
                templateFileInfo.EnsureInternalName();
                //2) Check if the newly saved template file is accepted
                if (!string.IsNullOrEmpty(templateFileInfo.InternalName) &&
                    AcceptedRules.ContainsDocumentByInternalName(templateFileInfo.InternalName))
                {
                    // Writes a persistent document marker so trust survives after the in-memory
                    // template mapping is gone.
                    AcceptedRules.StoreAcceptedScope(AcceptedScope.InventorDocument, document, null, null);
                }
            }
        }
    }

    internal class TemplateFileInfo
    {
        DateTime _timeStamp;

        public string TemplateFilePath { get; }
        public string InternalName { get; private set; }

        internal TemplateFileInfo(string templateFilePath)
        {
            TemplateFilePath = templateFilePath;
            _timeStamp = global::iLogic.LmiRuleInFile.GetLastWriteTime(TemplateFilePath);
        }

        /// <summary>
        /// Checks the time stamp if it has changed
        /// </summary>
        /// <returns></returns>
        private bool TimeStampNeededUpdate()
        {
            DateTime now = global::iLogic.LmiRuleInFile.GetLastWriteTime(TemplateFilePath);
            // Any change to the write time, forward or backward, forces the internal name to be
            // read again.
            bool updateRequired = now != _timeStamp;
            if(updateRequired)
            {
                _timeStamp = now;
            }
            return updateRequired;
        }

        /// <summary>
        /// Updates the internal name of the template file (if the internal name is empty
        /// or the file was changed since last update).
        /// </summary>
        internal void EnsureInternalName()
        {
            // The timestamp check runs only when a name is present, and it also refreshes the
            // stored timestamp as a side effect.
            if(string.IsNullOrEmpty(InternalName) || TimeStampNeededUpdate())
            {
                //Load the document if the file exists
                if(global::System.IO.File.Exists(TemplateFilePath))
                {
                    Inventor.Document doc = null;
                    try
                    {
                        doc = iLogicCentral.Instance.InventorServerObject.Documents.Open(TemplateFilePath, false);
                        // If the open fails, InternalName keeps its earlier value, which may be
                        // stale.
                        InternalName = doc.InternalName;
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError("iLogic NewDocumentManager failed to open template file " 
                            + TemplateFilePath + " to get internal name. Exception: " + e.Message);
                    }
                    finally
                    {
                        doc?.ReleaseReference(); // Release the reference and let Inventor decide what to do with the object
                    }
                }
            }
        }
    }
}
