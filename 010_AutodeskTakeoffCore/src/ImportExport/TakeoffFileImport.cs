using System.IO;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace TakeoffImportExport
{
    /// <summary>
    /// The core's file importer: it creates project files (a project is its database) and checks
    /// the files that are opened or added to a project. Its process-wide setting is the user name
    /// that imports are made under, kept in step with the preferences by UserNameFunctor.
    /// </summary>
    public class TakeoffFileImport : ITakeoffFileImport
    {
        private const string MetricSettingKey = "IsMetric";

        private DbConnection mDbConnection;
        private string mProjectFile = string.Empty;

        private static string sUserName;

        /// <summary>
        /// The user name imported files are recorded under.
        /// </summary>
        public static string UserName
        {
            get { return sUserName; }
        }

        public static void SetUserName(string userName)
        {
            sUserName = userName;
        }
    
        public bool Init()
        {
            mProjectFile = string.Empty;
            return true;
        }

        /// <summary>
        /// The project file is a new project database holding the project's unit system.
        /// </summary>
        public bool CreateProjectFile(string projectFile, string password, string dbFile, bool useMetric)
        {
            if (File.Exists(projectFile) || !CreateDataBaseFile(projectFile))
            {
                return false;
            }
            bool created = DbProjectSettingInterface.AddProjectSetting(mDbConnection, MetricSettingKey, useMetric, true);
            CloseDbFile();
            mProjectFile = created ? projectFile : string.Empty;
            return created;
        }

        public bool CreateDataBaseFile(string zDbFile)
        {
            CloseDbFile();
            mDbConnection = new DbConnection();
            return mDbConnection.CreateDatabase(zDbFile);
        }

        public void CloseDbFile()
        {
            if (mDbConnection != null)
            {
                mDbConnection.Close();
                mDbConnection = null;
            }
        }

        public string ProjectFile
        {
            get { return mProjectFile; }
        }

        /// <summary>
        /// A file is valid when it is there; it is used under its own path.
        /// </summary>
        public FileImportResult VerifyFileValidity(string ImportFile, ref string Password, bool IsATOFile, bool quiet, out string newPath, out double fileVersion)
        {
            newPath = ImportFile;
            fileVersion = 0;
            return File.Exists(ImportFile) ? FileImportResult.OK : FileImportResult.Error;
        }

        public string OpenSupportedFile(string inFile, ref string filePassword)
        {
            return inFile;
        }

        public int AddFile(string FileName, string Password, bool useMetric)
        {
            return 0;
        }

        public int ImportObjectsCount
        {
            get { return 0; }
        }

        public bool IsPackageEncrypted(string inFilePath, string password)
        {
            return false;
        }

        public bool IsUpgradeNeeded(string inFilePath, string inFilePassword)
        {
            return false;
        }

        public bool HandlePassword(string inFilePath, ref string password)
        {
            return true;
        }
    }
}
