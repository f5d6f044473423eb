/*
 * Runs the configured reference-update handlers against one file, in the priority order
 * GetExtensionMetadata returns, until the model has no unprocessed references left.
 * UpdateReferences switches the thread's UI culture to the library culture and lifts the read-only
 * flag on saved files, then restores both afterwards. For each handler, loadAndExecute decides
 * whether to move to the main thread and whether to serialize the call behind a lock shared by all
 * instances.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;

using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces.ExtensionHandlers;
using Autodesk.DataManagement.Client.Framework.Vault.Models.ExtensionHandlers;
using Autodesk.Connectivity.Extensibility.Framework;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionHandlers
{
    internal class FileReferencesProvider : IFileReferencesProvider, IExtensionHandlerProvider
    {
        private ExtensionHandlerManager m_manager = null;
        /// <summary>
        /// Static so that handlers not marked ThreadSafe run one at a time across every provider
        /// instance and every thread.
        /// </summary>
        private static readonly object m_handlerThreadLock = new object();

        public FileReferencesProvider(ExtensionHandlerManager manager)
        {
            m_manager = manager;
       }

        public void UpdateReferences(UpdateFileReferencesModel model)
        {
            // Stays 0 for new unsaved files, whose attributes are never read or restored.
            FileAttributes readOnlyAttribute = 0;

            var currentThread = System.Threading.Thread.CurrentThread;
            var currentUICulture = currentThread.CurrentUICulture;
            var libraryCulture = Library.GetCurrentCulture();
            if (libraryCulture != null)
            {
                currentThread.CurrentUICulture = libraryCulture;
            }

            #region Get_FileExtension
            string extension;
            // An unsaved file may not exist on disk, so its extension comes from the path string
            // alone. Both branches yield the extension with its leading dot.
            if (model.FileNewAndUnsaved)
            {
                extension = System.IO.Path.GetExtension(model.SourceFile.FullPath);
            }
            else
            {
                FileInfo sourceFileInfo = new FileInfo(model.SourceFile.FullPath);

                // Set readonly as write to allow handlers updating the internal
                // references
                readOnlyAttribute = File.GetAttributes(model.SourceFile.FullPath);
                FileSystemUtils.SetFileReadOnlyStatus(model.SourceFile, false);
                extension = sourceFileInfo.Extension;
            }
            #endregion Get_FileExtension

            foreach (var handlerMetadata in m_manager.GetExtensionMetadata(extension)) 
            {
                // Checked before each handler, so once an earlier handler resolves every
                // reference, the remaining ones are neither loaded nor created.
                if (model.GetUnprocessedReferences().Count() == 0)
                {
                    break;
                }

                // With these defaults, a handler that declares neither setting runs on the main
                // thread and under the shared lock.
                bool threadSafe = ExtensionHelpers.GetSetting(handlerMetadata.Settings, "ThreadSafe", false);
                bool mainThreadRequired = ExtensionHelpers.GetSetting(handlerMetadata.Settings, "MainThreadRequired", true);

                loadAndExecute(threadSafe, mainThreadRequired, handlerMetadata, model);
            }

            // Writes back the full attribute set read before the update, so a file that was
            // read-only becomes read-only again and a writable one stays writable.
            if (!model.FileNewAndUnsaved)
            {
                // restore read-only flag if needed
                File.SetAttributes(model.SourceFile.FullPath, readOnlyAttribute);
            }

            currentThread.CurrentUICulture = currentUICulture;
        }

        private void loadAndExecute(bool threadSafe, bool invokeToMain, Extension<IFileReferencesProvider> extensionHandler, UpdateFileReferencesModel model)
        {
            // When a dispatch is needed, the method re-enters itself on the main thread and
            // returns. The lock and the handler call then happen in the dispatched call.
            if (invokeToMain && Autodesk.DataManagement.Client.Framework.Library.MainThreadDispatcherInvokeRequired)
            {
                Autodesk.DataManagement.Client.Framework.Library.RunOnMainUsingAlternativeMainSyncContextOrMainThreadDispatcher(() =>
                {
                    loadAndExecute(threadSafe, invokeToMain, extensionHandler, model);
                });

                return;
            }

            // The lock is taken before the try and released in finally, so a throwing handler
            // cannot leave it held.
            if (!threadSafe)
            {
                Monitor.Enter(m_handlerThreadLock);
            }

            try
            {
                m_manager.ExtensionLoader.LoadExtension(extensionHandler);
                var handler = extensionHandler.NewInstance(null);
                if (handler != null)
                {
                    handler.UpdateReferences(model);
                }
            }
            catch (Exception ex)
            {
                // Handler failures are logged and swallowed, so UpdateReferences moves on to the
                // next handler and still restores the attributes and the culture.
                if (Autodesk.DataManagement.Client.Framework.Library.LoggingProvider != null)
                    Autodesk.DataManagement.Client.Framework.Library.LoggingProvider.LogMessage("UpdateFileReferences", string.Empty, model.GenerateLogResults(ex), System.Diagnostics.TraceEventType.Error);
            }
            finally
            {
                if (!threadSafe)
                {
                    Monitor.Exit(m_handlerThreadLock);
                }
            }
        }
    }
}
