/*
 * Creates an empty SQLite data store file at a given path, choosing between two routes by the
 * current feature service. One route runs an FDO create-data-store command directly. The other
 * creates a file feature source with a default schema through the feature service and then removes
 * its resource entry. SetStandaloneExecutingPath extends the process PATH with the Fdo and
 * GisPlatform folders of the installation's bin directory.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    using System.IO;
    using OSGeo.MisaLor;
    using OSGeo.FDO.ClientServices;
    using OSGeo.FDO.Connections;
    using OSGeo.FDO.Commands.DataStore;
    using Autodesk.Map.IM.Config;

    /// <summary>
    /// Create an empty data store
    /// </summary>
    /// <remarks>only support sqlite</remarks>
    public static class DbCreateDataStore
    {
        /// <summary>
        /// Create a data store...
        /// </summary>
        /// <param name="fileName"></param>
        public static void Create(string fileName)
        {            
            if (FeatureServiceManagerFactory.Instance.CurrentFeatureService.UseFdoConnection)
            {
                // PATH is extended before any FDO connection is created from the connection
                // manager.
                SetStandaloneExecutingPath();
                var connMgr = FeatureAccessManager.GetConnectionManager();
                // Uses the versioned provider name, which is the SQLite name plus ".4.2".
                var conn = connMgr.CreateConnection(DbConstants.SqliteProviderNameWithVersion);
                ICreateDataStore cmd = (ICreateDataStore)conn.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_CreateDataStore);
                cmd.DataStoreProperties.SetProperty("File", fileName);
                cmd.Execute();
            }
            else
            {
                MgFeatureSchema schema = null;
                MgResourceIdentifier resId = null;
                MgFileFeatureSourceParams fileFeatureSourceParams = null;
                try
                {
                    // The schema is named "Default" with the same description.
                    schema = new MgFeatureSchema("Default", "Default");

                    resId = FeatureServiceManagerFactory.Instance.GetUniqueIdentifier();
                    fileFeatureSourceParams = new MgFileFeatureSourceParams(DbConstants.SqliteProviderName)
                    {
                        FeatureSchema = schema,
                        FileName = fileName
                    };

                    FeatureServiceManagerFactory.Instance.FeatureService.CreateFeatureSource(resId, fileFeatureSourceParams);
                    // Once the source has been created, its resource entry under the temporary
                    // identifier is deleted if it exists.
                    if (FeatureServiceManagerFactory.Instance.ResourceService.ResourceExists(resId))
                    {
                        FeatureServiceManagerFactory.Instance.ResourceService.DeleteResource(resId);
                    }
                }
                finally
                {
                    // Each object is disposed only if it was created, so a failure partway through
                    // still releases whatever exists.
                    if (fileFeatureSourceParams != null)
                        fileFeatureSourceParams.Dispose();
                    if(null != resId)
                        resId.Dispose();
                    if (schema != null)
                        schema.Dispose();
                }
            }
        }

        /// <summary>
        /// Set standalone executing path, only need in standalone version for no server installer
        /// </summary>
        internal static void SetStandaloneExecutingPath()
        {
           //Directory information
            var path = Environment.GetEnvironmentVariable("PATH");
            string appDirectory = InstallationInfo.BinDirectory.FullName;
            // Only the Fdo folder is checked, with a case-sensitive substring test; once it is
            // present nothing is appended, so repeated calls do not keep growing PATH. A null PATH
            // is left unchanged.
            if (path!= null && !path.Contains(Path.Combine(appDirectory, "Fdo")))
            {
                path = path + ";" + Path.Combine(appDirectory, "Fdo");
                path = path + ";" + Path.Combine(appDirectory, "GisPlatform");
               
                // This changes only the current process's environment.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
        
    }
}
