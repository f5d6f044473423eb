/*
 * Configures a file acquire that is driven interactively, and lets callers decide per file whether
 * it may be downloaded or checked out. The constructor installs an
 * `AcquireFileExtensibilityOptions` instance in the base settings, then reads it back through a
 * typed property. It also turns on gathering of children, library contents, related documentation
 * and links. `CanDownload` consults an optional per-file predicate. `FireCanCheckoutfileEvent`
 * raises `CanCheckoutFile` with event args whose `CanCheckoutFile` flag starts true and can be
 * cleared by handlers.
 */
using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
    public class InteractiveAcquireFileSettings : ProgressAcquireFilesSettings
    {
        #region Constructor

        public InteractiveAcquireFileSettings(
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vltConn,
            IntPtr parent,
            string caption,
            bool updateFileReferences = true)
            : base(vltConn, parent, caption, updateFileReferences)
        {
            // Goes through the private setter into the base property, so the base class and the
            // typed getter below see the same instance.
            OptionsExtensibility = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings.AcquireFileExtensibilityOptions();

            // set defaults for the interactive acquire

            HistoricalMode = false;

            base.OptionsRelationshipGathering.FileRelationshipSettings.IncludeChildren = true;
            base.OptionsRelationshipGathering.FileRelationshipSettings.IncludeLibraryContents = true;
            base.OptionsRelationshipGathering.FileRelationshipSettings.IncludeRelatedDocumentation = true;
            base.OptionsRelationshipGathering.IncludeLinksSettings.IncludeLinks = true;
            // Links are only gathered for these two link type codes.
            base.OptionsRelationshipGathering.IncludeLinksSettings.LinkTypesToInclude = new string[] { "FLDR", "FILE" };
        }

        /// <summary>
        /// Forwards to the base class implementation, so code in this assembly can run the check
        /// through this type.
        /// </summary>
        internal bool CheckForIndividualDownloadOptions()
        {
            return base.CheckForIndividualDownloadOptions();
        }
        #endregion Constructor

        #region Properties

        public new Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings.AcquireFileExtensibilityOptions OptionsExtensibility
        {
            // The `as` cast yields null if the base options were replaced by an object of another
            // type.
            get { return base.OptionsExtensibility as Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings.AcquireFileExtensibilityOptions; }
            private set { base.OptionsExtensibility = value; }
        }

        #endregion Properties

        public bool HistoricalMode { get; set; }
    }

    public class AcquireFileExtensibilityOptions : AcquireFilesSettings.AcquireFileExtensibilityOptions
    {
        /// <summary>
        /// This will get called for each file/folder being downloaded to denote whether the
        /// file associated with the file iteration can be downloaded or not.
        /// </summary>
        public Func<FileIteration, bool> OnCanDownload = null;

        /// <summary>
        /// Event that is fired for each file in the acquire operation (before the file is added to the tree)
        /// 
        /// By default it does nothing
        /// </summary>
        public event EventHandler<CanCheckoutFileEventArgs> CanCheckoutFile;

        /// <summary>
        /// Copying the delegate to a local first means a handler removed on another thread between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
        internal void FireCanCheckoutfileEvent(object sender, CanCheckoutFileEventArgs e)
        {
            var handler = CanCheckoutFile;
            if (handler != null)
                handler(sender, e);
        }

        internal bool CanDownload(FileIteration fileIteration)
        {
            // With no predicate assigned, every file iteration is downloadable; otherwise the
            // predicate decides.
            return (OnCanDownload == null) || (OnCanDownload(fileIteration));
        }

        public class CanCheckoutFileEventArgs : EventArgs
        {
            private readonly FileIteration m_fileIt;
            private readonly IEnumerable<Autodesk.Connectivity.WebServices.FileAssocLite> m_fileAssocs;

            #region Properties
            public FileIteration FileIteration { get { return m_fileIt; } }

            public IEnumerable<Autodesk.Connectivity.WebServices.FileAssocLite> FileAssociations { get { return m_fileAssocs; } }

            public string ToolTip { get; set; }
            /// <summary>
            /// Handlers can only write this flag; only code in this assembly can read it back.
            /// </summary>
            public bool CanCheckoutFile { internal get; set; }
            #endregion Properties

            #region Constructor

            internal CanCheckoutFileEventArgs(FileIteration fileIt, IEnumerable<Autodesk.Connectivity.WebServices.FileAssocLite>fileAssocs)
            {
                this.m_fileIt = fileIt;
                this.m_fileAssocs = fileAssocs; 
                // Checkout is allowed unless a handler sets this to false.
                this.CanCheckoutFile = true;
            }
            #endregion Constructor
        }
    }
}
