/*
 * Represents a shapefile in local storage as a single, childless feature class resource. The
 * constructor opens an SHP connection and reads the schema structure. It names the resource after
 * the first feature class and puts that name into the last path segment. When no structure is
 * found, it turns the resource into an OtherTypeFile. GetResourceAttributes reopens a connection
 * and queries the feature class by its display name with an empty schema name.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.Map.Catalog.Resource;
using Autodesk.Map.Catalog.Resource.Utility;
using Autodesk.Map.Metadata.Common;
using Autodesk.Map.Metadata.Ext;
using Autodesk.Map.Metadata.Common.Collections;   

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// Implement logic for extracting SHP feature class
    /// </summary>
    public class SHPResource : Resource
    {
        internal SHPResource(LocalResourceStorage storage, string fullPath)
            : base(storage, null, ResourceType.SHP)
        {
            // A provisional identifier from the storage and path, used to build the final one
            // below.
            ResourceURI identifer = LocalUtil.FormIdentifier(storage, fullPath);

            IntPtr ptrConnection = FdoUtil.GetSHPConnection(identifer.LocalPath);

            Dictionary<string, List<string>> pStruct = FdoUtil.GetStructure(ptrConnection);
            FdoUtil.CloseConnection(ptrConnection);

            // A null or empty structure means no feature class was found, so the resource falls
            // back to being a plain file.
            if (null != pStruct && pStruct.Count != 0)
            {
                string[] schemaNames = new string[pStruct.Count];
                pStruct.Keys.CopyTo(schemaNames, 0);

                // Only the first schema key in enumeration order and its first feature class are
                // used, and the display name comes from that class rather than the file name.
                List<String> featureClasses = pStruct[schemaNames[0]];
                _displayName = featureClasses[0];

                string path = identifer.Path;
                // With path "folder/roads.shp" and class "roads", the last segment is replaced to
                // give "folder/roads". With "roads.shp", which has no slash, the result is just
                // "roads".
                if (!path.Contains("/"))
                {
                    path = this._displayName;
                }
                else
                {
                    path = path.Substring(0, path.LastIndexOf("/", StringComparison.Ordinal)) + "/" + _displayName;
                }
                _identifer = new ResourceURI(identifer.Protocol, identifer.Host, path, identifer.LocalPath);
            }
            else
            {
                _displayName = identifer.Path;
                // The resource type is switched, and the display name is the unchanged catalog
                // path.
                _type = ResourceType.OtherTypeFile;
                _identifer = new ResourceURI(identifer.Protocol, identifer.Host, identifer.Path, identifer.LocalPath);
            }
        }

        /// <summary>
        /// Capabilities
        /// </summary>
        public override int Capabilities
        {
            get
            {
                ResourceStorageCapability capability = (ResourceStorageCapability.SUPPORT_SEARCH |
                    ResourceStorageCapability.SUPPORT_LIST |
                    ResourceStorageCapability.SUPPORT_STORE |
                    ResourceStorageCapability.SUPPORT_REMOVE);
                return (int)capability;
            }
        }


        /// <summary>
        /// Whether or not has children 
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Implement the abstract method
        /// </summary>
        protected override void OnInitialize()
        {
            _items = new GenericCollection<IComposite>();
        }

        /// <summary>
        /// Items
        /// </summary>
        public override GenericCollection<IComposite> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Implement the CIP type based resource implementation
        /// </summary>
        public override string GetCIPType()
        {
            return "SHP feature class in local";
        }

        #region Metadata related
        /// <summary>
        /// Retrieve the resource related meta data
        /// </summary>
        internal IDictionary<string, Object> GetResourceAttributes()
        {
            Dictionary<string, Object> attributes = new Dictionary<string, Object>();

            try
            {
                IntPtr ptrConnection = System.IntPtr.Zero;

                try
                {
                    // IntPtr.Zero marks "no connection"; the abstract and all spatial attributes
                    // then depend on it and are skipped.
                    ptrConnection = FdoUtil.GetSHPConnection(this._identifer.LocalPath);
                }
                catch (Exception) { ptrConnection = System.IntPtr.Zero; }
                

                attributes.Add("AUTOSYNC_TITLE", this._displayName);

                if (ptrConnection != System.IntPtr.Zero)
                {
                    try
                    {
                        // The abstract comes from the feature class description, looked up by
                        // display name with an empty schema name. If this fails, the key is simply
                        // absent.
                        attributes.Add("AUTOSYNC_ABSTRACT", FdoUtil.GetFeatureClassDescription(ptrConnection, String.Empty, this._displayName));
                    }
                    catch (Exception) { }
                }

                attributes.Add("AUTOSYNC_GEOSPATIAL_DATA_PRESENTATION_FORM", AutoGenUtil.GetPresentationFormFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_ONLINE_LINKAGE", AutoGenUtil.GetOnlineLinkFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_NATIVE_DATASET_ENVIRONMENT", AutoGenUtil.GetNativeEnvironment());
                attributes.Add("AUTOSYNC_FORMAT_NAME", AutoGenUtil.GetFormatNameFromFile(this._identifer.LocalPath));
                // The transfer size and date are converted to strings before being stored.
                attributes.Add("AUTOSYNC_TRANSFER_SIZE", Convert.ToString(AutoGenUtil.GetFileSize(this._identifer.LocalPath)));
                attributes.Add("AUTOSYNC_NETWORK_RESOURCE_NAME", AutoGenUtil.GetOnlineLinkFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_METADATA_DATE", DateTime.Now.ToString());
                attributes.Add("AUTOSYNC_METADATA_TIME_CONVENTION", "local time");
                
                if (ptrConnection != System.IntPtr.Zero)
                {
                    string wkt = String.Empty;

                    try
                    {
                        // The coordinate system is read from the feature class itself, not the
                        // connection. The WKT stays empty if this throws and is still passed to
                        // the bounding box lookup.
                        wkt = FdoUtil.GetWKTFromFeatureClass(ptrConnection, String.Empty, this._displayName);
                        attributes.Add("AUTOSYNC_HORIZONTAL_COORDINATE_SYSTEM", AutoGenUtil.GetHorizontalCSFromWkt(wkt));
                    }
                    catch (Exception) { }

                    try
                    {
                        double[] bbox = AutoGenUtil.GetBoundingBoxFromFeatureClassWithWKT(ptrConnection, String.Empty, this._displayName, wkt);

                        // An all-zero box is treated as no extent. The indices are 0 west, 1 east,
                        // 2 north and 3 south.
                        if (bbox[0] != 0 ||
                            bbox[1] != 0 ||
                            bbox[2] != 0 ||
                            bbox[3] != 0)
                        {
                            attributes.Add("AUTOSYNC_NORTH_BOUNDING_COORDINATE", Convert.ToString(bbox[2]));
                            attributes.Add("AUTOSYNC_SOUTH_BOUNDING_COORDINATE", Convert.ToString(bbox[3]));
                            attributes.Add("AUTOSYNC_EAST_BOUNDING_COORDINATE", Convert.ToString(bbox[1]));
                            attributes.Add("AUTOSYNC_WEST_BOUNDING_COORDINATE", Convert.ToString(bbox[0]));
                        }
                    }
                    catch (Exception) { }

                    // Each spatial lookup is caught on its own, so one failure does not skip the
                    // later ones or the close.
                    try
                    {
                        attributes.Add("AUTOSYNC_SPATIAL_DATA_ORGANIZATION", AutoGenUtil.GetSpatialDataOrganizationFromVectorFeatureClass(ptrConnection, String.Empty, this._displayName));
                    }
                    catch (Exception) { }

                    try
                    {
                        attributes.Add("AUTOSYNC_ENTITY_AND_ATTRIBUTE", AutoGenUtil.GetEntityFromFeatureClass(ptrConnection, String.Empty, this._displayName));
                    }
                    catch (Exception) { }

                    // The connection is closed after every feature class query has run.
                    FdoUtil.CloseConnection(ptrConnection);
                }
            }
            catch (Exception) { }

            // Returns the collected attributes, which may be partial if a file-level call threw.
            return attributes;
        }
        #endregion
    }
}
