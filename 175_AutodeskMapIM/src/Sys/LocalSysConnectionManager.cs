/*
 * Keeps one process-wide in-memory SQLite Sys connection and fills it from a TBsys database file
 * stored on disk. The first read of LocalSysConnectionIdentifier builds the in-memory identifier,
 * hooks the static Connection.ConnectionCreated event and makes sure the file exists;
 * LocalSysConnection then creates and opens the SysConnection. Handlers chained off that
 * connection do the rest: on Opened the file is version-aligned, its schema and rows are copied
 * into memory and a second connection to the file is opened; on MetaTablesLoaded a SettingBridge
 * joins the two; on Closed the manager disposes itself. Instance, the identifier and the
 * connection are guarded by the shared instanceLock.
 */
using System;
using System.IO;
using System.IO.Compression;
using JetBrains.Annotations;
using Autodesk.IDM.Embedded;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.DataModel;
using log4net;

namespace Autodesk.Map.IM.Sys
{
    /// <summary>
    /// Manager for the connection to the local in-memory Sys, which is filled from the embedded TBsys file.
    /// </summary>
    public class LocalSysConnectionManager : IDisposable
    {
        private const string TbsysFolder = "Tbsys";
        private const string EmbeddedDatabaseTbsysSource = "EmbeddedTbsys.sqlite";
        
        private static readonly ILog logger = LogManager.GetLogger(typeof(LocalSysConnectionManager));

        private const string IN_MEMORY_SQLITE_FILENAME = ":memory:";
        /// <summary>
        /// Cleared by Dispose, so a later read of Instance builds a fresh manager.
        /// </summary>
        private static volatile LocalSysConnectionManager instance;
        private static readonly object instanceLock = new object();
        private Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.SQLite localSysConnectionIdentifier;
        private string tbsysFilePath;
        private Connection fileConnection;
        private SysConnection tbsysInMemoryConnection;
        /// <summary>
        /// Stays null until the in-memory connection has loaded its meta tables.
        /// </summary>
        private SettingBridge settingBridge;
        private LocalSysConnectionManager()
        { }

        /// <summary>
        /// Gets the instance for <see cref="LocalSysConnectionManager"/>.
        /// </summary>
        [NotNull]
        public static LocalSysConnectionManager Instance
        {
            get
            {

                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        // Checked again inside the lock so two threads racing past the first check
                        // create only one manager; volatile makes the assignment visible to that
                        // unlocked check.
                        if (instance == null)
                        {
                            instance = new LocalSysConnectionManager();
                        }
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// Gets the Connection Identifier reference to the local Sys for this session.
        /// </summary>
        [NotNull]
        public Autodesk.Map.IM.Data.Provider.ConnectionIdentifier LocalSysConnectionIdentifier
        {
            get
            {
                if (localSysConnectionIdentifier == null)
                {
                    lock (instanceLock)
                    {
                        // Besides building the identifier, this block subscribes
                        // OnSysConnectionCreated and places the TBsys file, so both happen before
                        // any connection is created from the identifier.
                        localSysConnectionIdentifier = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();
                        // SQLite treats the name :memory: as a private in-memory database, so the
                        // Sys tables start empty and are filled by OnSysConnectionOpened.
                        localSysConnectionIdentifier.FileName = IN_MEMORY_SQLITE_FILENAME;
                        Connection.ConnectionCreated += OnSysConnectionCreated;
                        tbsysFilePath = LocateOrCreateTbsysFile();
                    }
                }
                return localSysConnectionIdentifier;
            }
        }

        /// <summary>
        /// Gets the Connection to the local Sys.
        /// </summary>
        [NotNull]
        public SysConnection LocalSysConnection
        {
            get
            {
                if (tbsysInMemoryConnection == null)
                {
                    lock (instanceLock)
                    {
                        if (null == tbsysInMemoryConnection)
                        {
                            // Reading Instance.LocalSysConnectionIdentifier here ensures the
                            // ConnectionCreated handler is attached before this constructor runs,
                            // which is what lets the Opened handler be hooked; Open then triggers
                            // the copy from the file.
                            tbsysInMemoryConnection = new SysConnection(Instance.LocalSysConnectionIdentifier);
                            tbsysInMemoryConnection.Open();
                        }
                    }
                }
                return tbsysInMemoryConnection;
            }
        }

        private static string LocateOrCreateTbsysFile()
        {
            var roamableFolder = string.Empty;
            try
            {
                roamableFolder = InstallationInfo.RoamableRootFolder;
            }
            catch (InstallationInfoException ex)
            {
                logger.WarnFormat("Failed to get the roamable root folder from Config API. {0}", ex.Message);
            }
            // Falls back to the temp folder when the Config API throws or returns an empty or
            // nonexistent folder; with no roamable folder the file ends up at the temp path plus
            // Tbsys and EmbeddedTbsys.sqlite.
            if (string.IsNullOrEmpty(roamableFolder) || !Directory.Exists(roamableFolder))
            {
                roamableFolder = Path.GetTempPath();
            }

            var localTBSysPath = Path.Combine(roamableFolder, TbsysFolder);
            if (!Directory.Exists(localTBSysPath))
            {
                Directory.CreateDirectory(localTBSysPath);
            }

            var localTbsysFile = new FileInfo(Path.Combine(localTBSysPath, EmbeddedDatabaseTbsysSource));
            // An existing file is reused as it is; only a missing one is written, by pushing the
            // resource bytes through SqLiteCompressStream in decompress mode.
            if (!localTbsysFile.Exists)
            {
                using (var fs = new FileStream(localTbsysFile.FullName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using (var plainStream = new SqLiteCompressStream(fs, false, CompressionMode.Decompress))
                    {
                        var databaseData = Properties.Resources.EmbeddedTbsys_sqlite_cslt;
                        plainStream.Write(databaseData, 0, databaseData.Length);
                        plainStream.Close();
                    }
                    fs.Close();
                }
            }

            return localTbsysFile.FullName;
        }

        private void OnSysConnectionCreated(object sender, EventArgs e)
        {
            // Any SysConnection created while this handler is attached is taken; the handler then
            // removes itself, so only that first one gets the Opened hook.
            if (sender is SysConnection)
            {
                ((SysConnection)sender).Opened += OnSysConnectionOpened;
                Connection.ConnectionCreated -= OnSysConnectionCreated;
            }
        }

        private void OnSysConnectionOpened(object sender, EventArgs e)
        {
            // Takes the opened instance and unhooks at once, so the copy below runs only once per
            // manager.
            tbsysInMemoryConnection = (SysConnection)sender;
            tbsysInMemoryConnection.Opened -= OnSysConnectionOpened;
            // Runs before the file is read, since the schema copy and the file connection below
            // use its contents.
            UpdateFileTbsys();

            var schemaCopyUtility = new SchemaCopyUtility(tbsysFilePath, tbsysInMemoryConnection);
            schemaCopyUtility.CopySchema();

            var identifierSQLite = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();
            identifierSQLite.FileName = tbsysFilePath;
            fileConnection = new Connection(identifierSQLite);
            fileConnection.Open();

            // Hooked only after the copy, so if the copy throws, no Closed or MetaTablesLoaded
            // handlers are attached.
            tbsysInMemoryConnection.Closed += OnLocalSysConnectionClosed;
            tbsysInMemoryConnection.MetaTablesLoaded += TbsysInMemoryConnection_MetaTablesLoaded;
        }

        private void TbsysInMemoryConnection_MetaTablesLoaded(object sender, EventArgs e)
        {
            tbsysInMemoryConnection.MetaTablesLoaded -= TbsysInMemoryConnection_MetaTablesLoaded;

            settingBridge = new SettingBridge(tbsysInMemoryConnection, fileConnection);
        }

        /// <summary>
        /// Closing the in-memory connection tears down the whole manager, including the file
        /// connection and the singleton field.
        /// </summary>
        private void OnLocalSysConnectionClosed(object sender, EventArgs e)
        {
            Dispose();
        }
        private void UpdateFileTbsys()
        {
            var idFile = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();
            idFile.FileName = tbsysFilePath;

            // A separate SysConnection on the file, disposed by the using block; fileConnection is
            // not yet open at this point.
            using (SysConnection localFileConnection = new SysConnection(idFile))
            {
                localFileConnection.Open();
                var version = localFileConnection.CheckStructureVersion();
                // Files whose structure version comes back as Undefined are left unchanged.
                if (version != (int)StructureVersionNumberError.Undefined)
                {
                    // This aligns the SysVersion number
                    IDataModelHandler dataModelHandler = DataModelFactory.GetInstance(localFileConnection).CreateDataModelHandler();
                    dataModelHandler.UpdateSystemUser(null, localFileConnection, null, null);
                }
                localFileConnection.Close();
            }
        }

        /// <summary>
        /// Disposes the connections held by this manager and unregisters its connection handlers.
        /// </summary>
        public void Dispose()
        {
            lock (instanceLock)
            {
                // Only the current singleton clears the shared field, so disposing an older
                // manager cannot drop a newer one.
                if (this == instance)
                {
                    instance = null;
                }
            }
            if (localSysConnectionIdentifier != null)
            {
                Connection.ConnectionCreated -= OnSysConnectionCreated;
            }
            if (tbsysInMemoryConnection != null)
            {
                // Unhooked before Close so that closing here does not call Dispose again through
                // OnLocalSysConnectionClosed.
                tbsysInMemoryConnection.Closed -= OnLocalSysConnectionClosed;
                if (!tbsysInMemoryConnection.IsDisposed)
                {
                    if (tbsysInMemoryConnection.IsOpen)
                    {
                        tbsysInMemoryConnection.Close();
                    }
                    tbsysInMemoryConnection.Dispose();
                }
            }

            if (fileConnection != null)
            {
                if (!fileConnection.IsDisposed)
                {
                    if (fileConnection.IsOpen)
                    {
                        fileConnection.Close();
                    }
                    fileConnection.Dispose();
                }
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the singleton instance
        /// </summary>
        public static void DisposeSingleton()
        {
            // Reads the field once, so a Dispose on another thread setting it to null cannot turn
            // this into a call on null.
            var lm = instance;
            if (null != lm)
            {
                lm.Dispose();
            }
        }



    }
}
