/*
 * Remembers the last folder used per connection in the copy design forms. A static dictionary
 * holds a settings dictionary per connection, backed by an application preference that stores the
 * folder's full path. GetLastOpenLocation returns the cached folder when present; otherwise it
 * resolves the stored path through the document service, falls back to the root folder when the
 * result is invalid or cloaked, and caches the outcome. SetLastOpenLocation updates both the cache
 * and the preference, so the path outlives the connection's cache entry.
 */
using System;
using System.Collections.Generic;
using Connection = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Folder = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder;
using DocumentServiceBase = Autodesk.Connectivity.WebServices.DocumentServiceBase;
using webFolder = Autodesk.Connectivity.WebServices.Folder;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    internal class SharedState
    {
        static string CopyDesignSettingsGroup = "CopyDesignSettings";
        static string LastLocationKey = "LastLocation";

        /// <summary>
        /// Process-wide cache keyed by Connection; entries are added on demand and never removed
        /// here.
        /// </summary>
        static Dictionary<Connection, Dictionary<string, object>> m_data = new Dictionary<Connection, Dictionary<string, object>>();
        /// <summary>
        /// Creates and stores an empty dictionary on a miss, so it never returns null.
        /// </summary>
        static Dictionary<string, object> getConnectionDictionary(Connection conn)
        {
            Dictionary<string, object> data = null;
            if (!m_data.TryGetValue(conn, out data))
            {
                data = new Dictionary<string, object>();
                m_data[conn] = data;
            }
            return data;

        }
        public static Folder GetLastOpenLocation(Connection conn)
        {
            if (conn == null)
                throw new ArgumentNullException("vdfConn");
            if (conn.WebServiceManager == null)
                throw new ArgumentNullException("WebServiceManager");
            Folder folder = null;
            var data = getConnectionDictionary(conn);

            // A cached entry wins even when it is not a Folder, in which case the cast yields
            // null.
            if (data != null && data.ContainsKey(LastLocationKey))
                return data[LastLocationKey] as Folder;

            try
            {
                string path = ApplicationPreferences.Get(CopyDesignSettingsGroup, LastLocationKey, null);
                // Without a stored path the method returns null rather than the root folder.
                if (!String.IsNullOrEmpty(path))
                {
                    webFolder webFold = (webFolder)conn.WebServiceManager.DocumentService.GetFolderByPath(path);

                    // An id of -1 or a cloaked folder means the path cannot be used, so the root
                    // folder is used instead.
                    if (webFold.Id == -1 || webFold.Cloaked) //some type of invalid index or the folder is cloaked
                    {
                        webFold = (webFolder)conn.FolderManager.RootFolder;
                    }
                    folder = new Folder(conn, webFold);
                    // Only a successful lookup is cached; after a failure or a missing path, later
                    // calls try the preference again.
                    data[LastLocationKey] = folder;
                }
            }
            catch
            {
                //ignore any errors in getting current folder. We don't really care if this fails because we will just
                //default to the root folder;
            }
            return folder;
        }

        public static void SetLastOpenLocation(Connection conn, Folder location)
        {
            var data = getConnectionDictionary(conn);
            if (data != null)
                data[LastLocationKey] = location;
            // The full path is what GetLastOpenLocation later passes to GetFolderByPath.
            ApplicationPreferences.Set(CopyDesignSettingsGroup, LastLocationKey, location.FullName);
        }



    }


}
