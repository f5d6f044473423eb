using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataModel;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml.Utils;
using Xunit;
using DalFactory = Autodesk.Map.IM.Data.DAL.Factory;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Tests
{
    /// <summary>
    /// A new SQLite document as the administrator's File > New makes one, through the program's own SQLite provider
    /// (175's local system database, 044's CreateTbBackground): the SQLite data-model handler brings the system database
    /// and creates the document database from their data models, the chosen module is registered at 0.0.0
    /// (CreateModules) and its structure update brings it to its latest version.
    /// </summary>
    internal sealed class NewDocument : IDisposable
    {
        private readonly ConnectionIdentifier.SQLite sysFile = NewFile();
        private readonly ConnectionIdentifier.SQLite docFile = NewFile();

        private static ConnectionIdentifier.SQLite NewFile()
        {
            var identifier = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();
            identifier.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".idm");
            return identifier;
        }

        public NewDocument()
        {
            // the local system database: the VERSION table that the administrator's embedded file holds (175), brought
            // to the system model's latest version as LocalSysConnectionManager.UpdateFileTbsys does
            IDataModelHandler handler = DataModelFactory.GetInstance(sysFile).CreateDataModelHandler();
            using (var admin = new Connection(sysFile))
                admin.CreateUser(null, DalFactory.GetInstance(sysFile).CreateDatabaseSettings(admin));
            System = new SysConnection(sysFile);
            System.Open();
            using (var command = new Command("create table VERSION (VERSION_NUMBER varchar(20), CAPTION varchar(255), MIN_VERSION varchar(20), MIN_VERSION_REASON varchar(2000))", System))
                command.ExecuteNonQuery();
            Assert.True(handler.UpdateSystemUser(null, System, null, null));
            Assert.True(handler.CreateDocumentUser(System, docFile, DalFactory.GetInstance(docFile).CreateDocumentSettings(System), null, null));
            // opened as the New dialog opens the new document before it registers the chosen modules
            Connection = new TBConnection(docFile, System);
            Connection.Open(new DummyStatusDisplay());
        }

        public SysConnection System { get; }

        public TBConnection Connection { get; }

        /// <summary>
        /// Installs the module whose update plug-in the tbp files register, created as the New dialog's module list
        /// creates it (044's LoadModules, with a common node helper), and returns that plug-in.
        /// </summary>
        public T Install<T>() where T : DocumentStructureUpdatePlugIn
        {
            var plugIn = (T)UpdatePlugInHandler.GetUpdatePlugIns(Connection, Guid.Empty, new CommonNodeHelper(), p => p is T, e => true).Single();
            plugIn.AddDataModelCodeInformation(new VersionNumber(0, 0, 0), (string)null);
            plugIn.UpdateDocumentStructure(new DummyStatusDisplay());
            return plugIn;
        }

        public void Dispose()
        {
            Connection.Dispose();
            System.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(docFile.FileName);
            File.Delete(sysFile.FileName);
        }
    }
}
