/*
 * Provides helpers shared by the local resources. FormIdentifier turns an absolute file system
 * path into a ResourceURI relative to the storage host path, using forward slashes.
 * GetResourceAttributes builds file-based metadata without opening any data connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.Catalog.Resource.Utility;
using Autodesk.Map.Metadata.Common;
using System.Xml.Schema;

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// Local helper methods.
    /// </summary>
    public class LocalUtil
    {
        /// <summary>
        /// For example, with HostPath "C:\data" and fullPath "C:\data\roads\a.shp", removing the
        /// host gives "\roads\a.shp". The leading separator is then dropped, and the rest becomes
        /// "roads/a.shp". Replace removes every occurrence of the host path, not only the prefix.
        /// An empty host path keeps the full path.
        /// </summary>
        public static ResourceURI FormIdentifier(LocalResourceStorage storage, string fullPath)
        {
            string localpath = fullPath;
            if (!String.IsNullOrEmpty(storage.HostPath))
            {
                localpath = fullPath.Replace(storage.HostPath, String.Empty);
            }
            if (localpath.StartsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                localpath = localpath.Substring(1);
            }
            localpath = localpath.Replace(Path.DirectorySeparatorChar.ToString(), "/");
            // The URI keeps the storage type, the host path, the relative path and the original
            // full path.
            return new ResourceURI(storage.Type, storage.HostPath, localpath,fullPath);
        }
        /// <summary>
        /// Each value comes from the resource's local path. The first call that throws stops the
        /// filling, and the keys added before it are returned.
        /// </summary>
        internal static IDictionary<string, object> GetResourceAttributes(Resource resource)
        {
            Dictionary<string, object> resourceAttributes = new Dictionary<string, object>();
            try
            {
                //Common attributes
                resourceAttributes.Add("AUTOSYNC_TITLE", resource.DisplayName);
                resourceAttributes.Add("AUTOSYNC_ABSTRACT", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetFileDescription(resource.Identifer.LocalPath));
                resourceAttributes.Add("AUTOSYNC_GEOSPATIAL_DATA_PRESENTATION_FORM", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetPresentationFormFromFile(resource.Identifer.LocalPath));
                resourceAttributes.Add("AUTOSYNC_ONLINE_LINKAGE", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetOnlineLinkFromFile(resource.Identifer.LocalPath));
                resourceAttributes.Add("AUTOSYNC_NATIVE_DATASET_ENVIRONMENT", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetNativeEnvironment());
                resourceAttributes.Add("AUTOSYNC_FORMAT_NAME", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetFormatNameFromFile(resource.Identifer.LocalPath));
                // The file size is converted to a string, like the other values in the dictionary.
                resourceAttributes.Add("AUTOSYNC_TRANSFER_SIZE", Convert.ToString(Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetFileSize(resource.Identifer.LocalPath)));
                resourceAttributes.Add("AUTOSYNC_NETWORK_RESOURCE_NAME", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetOnlineLinkFromFile(resource.Identifer.LocalPath));
                resourceAttributes.Add("AUTOSYNC_METADATA_DATE", System.DateTime.Now.ToString());
                resourceAttributes.Add("AUTOSYNC_METADATA_TIME_CONVENTION", "local time");
            }
            catch (Exception ex)
            {

            }
            return resourceAttributes;
        }
    }
}
