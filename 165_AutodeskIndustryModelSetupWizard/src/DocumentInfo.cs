using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.IndustryModelSetup.Wizard
{
    /// <summary>
    /// An industry model (document) of the chosen system user, as the wizard's data object lists it
    /// in <see cref="ServerAdministratorDataObject.SystemDocuments"/>: its data model version now and
    /// the latest one, whether it is chosen for the update, and its modules.
    /// </summary>
    public class DocumentInfo : INotifyPropertyChanged
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(DocumentInfo));

        private readonly List<ModuleInfo> modules = new List<ModuleInfo>();
        private bool selected;

        protected DocumentInfo([NotNull] string name, [NotNull] VersionNumber currentVersion, [NotNull] VersionNumber latestVersion, [CanBeNull] TBConnection tbConnection)
        {
            Name = name;
            CurrentVersion = currentVersion;
            LatestVersion = latestVersion;
            TbConnection = tbConnection;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotNull]
        public string Name { get; private set; }

        [NotNull]
        public VersionNumber CurrentVersion { get; private set; }

        [NotNull]
        public VersionNumber LatestVersion { get; private set; }

        /// <summary>
        /// Up to date when the data model is at its latest version.
        /// </summary>
        public bool IsUpToDate
        {
            get { return CurrentVersion >= LatestVersion; }
        }

        /// <summary>
        /// Whether the industry model is chosen for the update.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected != value)
                {
                    selected = value;
                    var handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("Selected"));
                    }
                }
            }
        }

        /// <summary>
        /// The modules (update plug-ins) of the industry model, each with its own versions.
        /// </summary>
        [NotNull]
        public IList<ModuleInfo> Modules
        {
            get { return modules; }
        }

        /// <summary>
        /// The open connection to the document, or null where none was opened; the data object
        /// disposes it with its system connection when the documents are reset.
        /// </summary>
        [CanBeNull]
        public TBConnection TbConnection { get; set; }

        /// <summary>
        /// Opens the document of the system user and reads its versions and those of its modules.
        /// A document that cannot be opened is logged and left out (false).
        /// </summary>
        public static bool CreateDocumentInfo([NotNull] Document sysDocument, [CanBeNull] Connection adminConnection, [NotNull] SysConnection connection, out DocumentInfo documentInfo)
        {
            if (sysDocument == null)
            {
                throw new ArgumentNullException("sysDocument");
            }
            documentInfo = null;
            TBConnection tbConnection;
            try
            {
                tbConnection = sysDocument.TBConnection;
            }
            catch (IndustryModelException ex)
            {
                logger.Warn(string.Format("The industry model {0} cannot be opened.", sysDocument.Name), ex);
                return false;
            }

            documentInfo = new DocumentInfo(sysDocument.Name, tbConnection.CurrentDataModelVersion, tbConnection.LatestDataModelVersion, tbConnection);
            foreach (var plugIn in UpdatePlugInHandler.GetUpdatePlugIns(tbConnection, Guid.Empty, null, null, null))
            {
                using (plugIn)
                {
                    documentInfo.modules.Add(new ModuleInfo(plugIn.DataModelCodeText, plugIn.GetCurrentVersion(), plugIn.GetLatestVersion(), tbConnection));
                }
            }
            return true;
        }
    }
}
