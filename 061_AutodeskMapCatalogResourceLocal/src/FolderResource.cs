/*
 * Models a folder in local storage whose children come from a one-level directory scan. Subfolders
 * become folder resources, and files are sorted by extension into SDF, SHP, layer, DWG, raster,
 * FSD or other-file resources. World files, .mtd files and files sharing a base name with a .shp
 * file are hidden. Refresh reruns the scan, while HasChildren reads the disk directly instead of
 * Items. GetResourceAttributes adds shapefile metadata from a connection on the folder when the
 * folder holds .shp files.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Autodesk.Map.Catalog.Resource.Utility;
using Autodesk.Map.Metadata;
using Autodesk.Map.Metadata.Common;
using Autodesk.Map.Metadata.Common.Collections;

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// Represents folder resource in local storage.
    /// </summary>
    public class FolderResource : Resource
    {
        #region Constructor.
        /// <summary>
        /// Constructs <see cref="FolderResource"/> with specified storage and full path.
        /// </summary>
        /// <param name="storage">The specified storage.</param>
        /// <param name="fullPath">The full path.</param>
        internal FolderResource(LocalResourceStorage storage, string fullPath)
            : base(storage, null, ResourceType.Folder)
        {
            // The identifier is built relative to the storage host path, and the display name is
            // the last path segment, so "C:\data\roads" shows as "roads".
            this._identifer = LocalUtil.FormIdentifier(storage, fullPath);
            this._displayName = new DirectoryInfo(fullPath).Name;
        }
        #endregion

        #region <<Override Properties>>

        /// <summary>
        /// Gets a value which indicates what actions on the resource are supported.
        /// </summary>
        public override int Capabilities
        {
            get
            {
                return (int)ResourceStorageCapability.All;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the resource has sub resources.
        /// </summary>
        public override bool HasChildren
        {
            // Reads the disk on every call instead of using Items. It counts any top-level entry,
            // including files the scan hides, so a folder holding only a .mtd file reports true
            // while its Items stays empty.
            get
            {
                try
                {
                    if (Directory.GetDirectories(this._identifer.LocalPath, "*", SearchOption.TopDirectoryOnly).Length > 0 || Directory.GetFiles(_identifer.LocalPath, "*.*", SearchOption.TopDirectoryOnly).Length > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (UnauthorizedAccessException uae)
                {
                    // A folder that cannot be listed reports no children instead of throwing.
                    return false;
                }
            }
        }
        #endregion

        #region <<Override Methods>>

        #region Internal Methods
        /// <summary>
        /// Refreshs this Item. This method forces the item to reread its state from its underlying datasource.
        /// </summary>
        internal void Refresh()
        {
            // Clears and rescans the folder, replacing every child object with a newly created
            // one.
            this.OnInitialize();
        }
        #endregion
        /// <summary>
        /// Clears _items instead of creating it, so the collection must already exist when this
        /// runs.
        /// </summary>
        protected override void OnInitialize()
        {
            try
            {
                this._items.Clear();
                //Folder type
                string[] dirs = Directory.GetDirectories(this._identifer.LocalPath, "*", SearchOption.TopDirectoryOnly);
                // Subfolders are added before files, so folders come first in Items. Each child
                // folder scans its own contents only when it is initialized itself.
                foreach (string dir in dirs)
                {
                    DirectoryInfo info = new DirectoryInfo(dir);
                    FolderResource r = new FolderResource(this._storage as LocalResourceStorage, dir);
                    this._items.Add(r);
                }
                //Feature class
                string[] files = Directory.GetFiles(this._identifer.LocalPath, "*.*", SearchOption.TopDirectoryOnly);
                // First pass: gathers the base names of all .shp files, so "a.shp" yields "a", for
                // the sidecar check in the second pass.
                List<string> names = new List<string>();
                foreach (string file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    if (string.Compare(fi.Extension, ".shp", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        names.Add(fi.Name.Replace(fi.Extension, string.Empty));
                    }
                }
                // Second pass: classifies each file. Extension tests use the lowercased path, so
                // they ignore case.
                foreach (string file in files)
                {
                    // Files ending in .mtd are never listed as resources.
                    if (file.ToLower().EndsWith(".mtd", StringComparison.Ordinal))
                    {
                        continue;
                    }
                    // The sidecar check runs only when the folder has a .shp file. The base name
                    // here is the text before the first dot, so "roads.dbf" gives "roads".
                    if (names.Count > 0)
                    {
                        FileInfo fi = new FileInfo(file);
                        string name = fi.Name;
                        if (name.IndexOf(".",StringComparison.Ordinal) != -1)
                        {
                            name = name.Substring(0, name.IndexOf(".", StringComparison.Ordinal));
                        }
                        // Any non-.shp file whose base name matches a shapefile is hidden,
                        // whatever its extension. With a.shp present, a.shx, a.dbf and a.prj are
                        // skipped, while a.shp goes on to become an SHPResource.
                        if (string.Compare(fi.Extension, ".shp", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            //shp file name is xxx.yyy and the associated files of shp file have the same name as shp file without extension,
                            //for example files a.shp, a.shx, a.dbf, a.prj are all associated file of xxx.shp file.
                            if (names.Contains(name))
                            {
                                continue;
                            }
                        }
                    }

                    // World and sidecar raster files are skipped here, before the raster test
                    // further down, so these extensions never become raster resources.
                    if (file.ToLower().EndsWith(".bpw", StringComparison.Ordinal) || file.ToLower().EndsWith(".tfw", StringComparison.Ordinal) ||
                        file.ToLower().EndsWith(".j2w", StringComparison.Ordinal) || file.ToLower().EndsWith(".jgw",StringComparison.Ordinal) ||
                        file.ToLower().EndsWith(".jpw",StringComparison.Ordinal)  || file.ToLower().EndsWith(".pgw", StringComparison.Ordinal) ||
                        file.ToLower().EndsWith(".clw", StringComparison.Ordinal) || file.ToLower().EndsWith(".gfw", StringComparison.Ordinal) ||
                        file.ToLower().EndsWith(".taw", StringComparison.Ordinal) || file.ToLower().EndsWith(".pxw", StringComparison.Ordinal) ||
                        file.ToLower().EndsWith(".sdw", StringComparison.Ordinal) || file.ToLower().EndsWith(".bil", StringComparison.Ordinal) ||
                        file.ToLower().EndsWith(".clr", StringComparison.Ordinal))
                    {
                        continue;
                    }
                    else if (file.ToLower().EndsWith(".sdf", StringComparison.Ordinal))
                    {
                        // The branches are tested in order and the first match decides the
                        // resource class for the file.
                        SDFResource firItem = new SDFResource(this._storage as LocalResourceStorage, file);
                        this._items.Add(firItem);
                    }
                    else if (file.ToLower().EndsWith(".shp", StringComparison.Ordinal))
                    {
                        SHPResource firItem = new SHPResource(this._storage as LocalResourceStorage, file);
                        this._items.Add(firItem);
                    }
                    else if (file.ToLower().EndsWith(".layer", StringComparison.Ordinal))
                    {
                        LayerFileResource lriItem = new LayerFileResource(this._storage as LocalResourceStorage, file);
                        this._items.Add(lriItem);
                    }
                    else if (file.ToLower().EndsWith(".dwg", StringComparison.Ordinal))
                    {
                        DWGResource lriItem = new DWGResource(this._storage as LocalResourceStorage, file);
                        this._items.Add(lriItem);
                    }
                    else if (Util.IsRasterFile(file))
                    {
                        // Util.IsRasterFile decides raster files, and it is consulted before the
                        // .fsd test below.
                        RasterResource rr = new RasterResource(this._storage as LocalResourceStorage, file);
                        this._items.Add(rr);
                    }
                    else if (file.ToLower().EndsWith(".fsd", StringComparison.Ordinal))
                    {
                        FSDResource fsdItem = new FSDResource(this._storage as LocalResourceStorage, file);
                        this._items.Add(fsdItem);
                    }
                    else
                    {
                        // Anything that matched no earlier branch still appears, as a generic file
                        // resource.
                        OtherTypeFileResource otItem = new OtherTypeFileResource(this._storage as LocalResourceStorage, file);
                        this._items.Add(otItem);
                    }
                }
            }
            catch (UnauthorizedAccessException uae)
            {
                // When access is denied, Items becomes a new empty collection, discarding any
                // children added before the exception.
                this._items = new GenericCollection<IComposite>();
            }
        }

        /// <summary>
        /// Gets the underlying resources composing this resource.
        /// </summary>
        public override GenericCollection<IComposite> Items
        {
            get
            {
                return this._items;
            }
        }

        /// <summary>
        /// Gets the CIP type.
        /// </summary>
        /// <returns>The CIP type description.</returns>
        public override string GetCIPType()
        {
            return "Folder in local";
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// Always starts with the common keys. It adds coordinate system, extent, spatial
        /// organization and entity keys only when the folder holds .shp files and a shapefile
        /// connection opens. On an unexpected failure it returns the keys gathered so far.
        /// </summary>
        internal IDictionary<string,object> GetResourceAttributes()
        {
            Dictionary<string, object> resourceAttributes = new Dictionary<string, object>();
            try
            {
                //Common attributes
                resourceAttributes.Add("AUTOSYNC_TITLE", this._displayName);
                // The online linkage and the network resource name below are both derived from the
                // folder path by the same call.
                resourceAttributes.Add("AUTOSYNC_ONLINE_LINKAGE", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetOnlineLinkFromFile(this._identifer.LocalPath));
                resourceAttributes.Add("AUTOSYNC_NATIVE_DATASET_ENVIRONMENT", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetNativeEnvironment());
                resourceAttributes.Add("AUTOSYNC_NETWORK_RESOURCE_NAME", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetOnlineLinkFromFile(this._identifer.LocalPath));
                resourceAttributes.Add("AUTOSYNC_METADATA_DATE", System.DateTime.Now.ToString());
                resourceAttributes.Add("AUTOSYNC_METADATA_TIME_CONVENTION", "local time");
                //If the folder is a shp folder.
                //4.	The value of horizontal coordinate system (for shp folder resource)
                //5.	The value of four bounding coordinates (for shp folder resource)
                //7.	Spatial data organization (for shp folder resource)
                //9.	Entity and attribute (for shp folder resource)
                string[] shpfiles = Directory.GetFiles(this._identifer.LocalPath, "*.shp", SearchOption.TopDirectoryOnly);
                // Needs at least one top-level .shp file. The connection is then opened on the
                // folder path itself, not on a single file.
                if (shpfiles.Length > 0)
                {
                    IntPtr connection = IntPtr.Zero;
                    try
                    {
                        connection = Autodesk.Map.Catalog.Resource.Utility.FdoUtil.GetSHPConnection(this._identifer.LocalPath);
                    }
                    catch (Exception ex)
                    {
                        // A failed open leaves the handle at zero, so no shapefile keys are added.
                        connection = IntPtr.Zero;
                    }
                    // Stays empty if the WKT lookup throws, and is passed on like that to the
                    // bounding box call.
                    string wkt = string.Empty;
                    if (connection != IntPtr.Zero)
                    {
                        try
                        {
                            // Get the following attributes from connection.
                            //Get the wkt
                            wkt = Autodesk.Map.Catalog.Resource.Utility.FdoUtil.GetWKTFromConnection(connection);
                            resourceAttributes.Add("AUTOSYNC_HORIZONTAL_COORDINATE_SYSTEM", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetHorizontalCSFromWkt(wkt));
                        }
                        catch (Exception ex)
                        {
                        }
                        try
                        {
                            // Uses the same index order as the feature class version: [0] west,
                            // [1] east, [2] north, [3] south. An all-zero box adds no bounding
                            // keys.
                            double[] bbox = Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetBoundingBoxFromFeatureConnectionWithWKT(connection, wkt);
                            if (bbox[0] != 0 || bbox[1] != 0 || bbox[2] != 0 || bbox[3] != 0)
                            {
                                resourceAttributes.Add("AUTOSYNC_NORTH_BOUNDING_COORDINATE", Convert.ToString(bbox[2]));
                                resourceAttributes.Add("AUTOSYNC_SOUTH_BOUNDING_COORDINATE", Convert.ToString(bbox[3]));
                                resourceAttributes.Add("AUTOSYNC_EAST_BOUNDING_COORDINATE", Convert.ToString(bbox[1]));
                                resourceAttributes.Add("AUTOSYNC_WEST_BOUNDING_COORDINATE", Convert.ToString(bbox[0]));
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                        try
                        {
                            resourceAttributes.Add("AUTOSYNC_SPATIAL_DATA_ORGANIZATION", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetSpatialDataOrganizationFromVectorConnection(connection));
                        }
                        catch (Exception ex)
                        {
                        }
                        try
                        {
                            resourceAttributes.Add("AUTOSYNC_ENTITY_AND_ATTRIBUTE", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetEntityFromConnection(connection));
                        }
                        catch (Exception ex)
                        {
                        }
                        // Closed only after all four queries, so every one of them must stay above
                        // this call.
                        Autodesk.Map.Catalog.Resource.Utility.FdoUtil.CloseConnection(connection);
                    }
                }
            }
            catch (Exception ex)
            {
                //For error, return an empty dictionary.
            }
            // The common keys added before any failure are kept, even if reading the folder's .shp
            // list throws.
            return resourceAttributes;
        }
        #endregion
    }
}
