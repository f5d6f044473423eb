/*
 * Represents an SDF file as a catalog resource whose children are its feature classes, read
 * through FdoUtil. OnInitialize opens a connection and reads a map from schema names to feature
 * class names. It closes the connection, then builds one FeatureClassResource per feature class of
 * each schema. HasChildren runs this lazily while the items are empty, and Refresh forces a
 * rebuild. GetResourceAttributes opens its own connection for spatial metadata and skips those
 * parts when the connection cannot be opened.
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
    /// This class support SDF resource in local file system
    /// </summary>
    public class SDFResource : Resource
    {
        /// <summary>
        /// Constructor within package
        /// </summary>
        /// <param name="storage"></param>
        /// <param name="fullPath"></param>
        internal SDFResource(LocalResourceStorage storage, string fullPath)
            : base(storage, null, ResourceType.SDF)
        {
            // The base constructor receives a null URI, so the identifier is built here from the
            // storage and the full path.
            _identifer = LocalUtil.FormIdentifier(storage, fullPath);
            _displayName = new FileInfo(fullPath).Name;
        }

        /// <summary>
        /// Capabilities
        /// </summary>
        public override int Capabilities
        {
            get
            {
                // The four capability flags are combined into one bit mask returned as an integer.
                ResourceStorageCapability capability = (ResourceStorageCapability.SUPPORT_SEARCH |
                    ResourceStorageCapability.SUPPORT_LIST |
                    ResourceStorageCapability.SUPPORT_STORE |
                    ResourceStorageCapability.SUPPORT_REMOVE);
                return (int)capability;
            }
        }

        /// <summary>
        /// Refresh
        /// </summary>
        internal void Refresh()
        {
            // Rebuilds the children from the file's current structure by rerunning OnInitialize.
            OnInitialize();
        }

        /// <summary>
        /// Implement the abstract method
        /// </summary>
        protected override void OnInitialize()
        {   
            // _items is cleared rather than replaced, so it must already exist. Clearing first
            // keeps repeated calls from adding duplicate children.
            _items.Clear();

            // The connection is opened only to read the structure and is closed right after. The
            // children hold only URIs, not the connection.
            IntPtr ptrConnection = FdoUtil.GetSDFConnection(_identifer.LocalPath);

            Dictionary<string, List<string>> pStruct = FdoUtil.GetStructure(ptrConnection);
            FdoUtil.CloseConnection(ptrConnection);

            // The keys are copied to an array so that index i names the schema whose list is read
            // from pStruct.
            string[] schemaNames = new string[pStruct.Count];
            pStruct.Keys.CopyTo(schemaNames, 0);

            for (int i = 0; i < pStruct.Count; i++)
            {
                List<String> featureClasses = pStruct[schemaNames[i]];

                for (int j = 0; j < featureClasses.Count; j++)
                {
                    string featureClass = featureClasses[j];

                    // The child keeps the file's protocol, host and local path. Its catalog path
                    // combines this resource's path with the feature class name.
                    ResourceURI resourceURI = new ResourceURI(this._identifer.Protocol,
                        this._identifer.Host,
                        Util.GetPathCombineParentAndSelf(this._identifer.Path, featureClass),
                        this._identifer.LocalPath);
                    FeatureClassResource childResource = new FeatureClassResource(_storage as LocalResourceStorage,
                        resourceURI);

                    // Each child is labelled with its class name, linked back to this file
                    // resource, and tagged with the schema it came from.
                    childResource.DisplayName = featureClass;
                    childResource.Parent = this;
                    childResource.SchemaName = schemaNames[i];

                    this._items.Add(childResource);
                }
            }
        }

        /// <summary>
        /// Whether or not has children 
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                // An empty collection triggers a reload on every call, so a file with no feature
                // classes reopens a connection each time HasChildren is read.
                if (_items.Count == 0)
                {
                    OnInitialize();
                }

                return (_items.Count != 0);
            }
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
            return "SDF file in local";
        }

        #region Metadata related
        /// <summary>
        /// Retrieve the resource related meta data
        /// </summary>
        internal IDictionary<string, Object> GetResourceAttributes()
        {
            // Keys are AUTOSYNC attribute names. Here the transfer size and date are stored as
            // strings.
            Dictionary<string, Object> attributes = new Dictionary<string, Object>();

            try
            {
                // IntPtr.Zero marks "no connection". A failed open then only drops the spatial
                // attributes, while the file-level ones are still added.
                IntPtr ptrConnection = System.IntPtr.Zero;

                try
                {
                    ptrConnection = FdoUtil.GetSDFConnection(this._identifer.LocalPath);
                }
                catch (Exception) { ptrConnection = System.IntPtr.Zero; }

                attributes.Add("AUTOSYNC_TITLE", this._displayName);
                attributes.Add("AUTOSYNC_ABSTRACT", AutoGenUtil.GetFileDescription(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_GEOSPATIAL_DATA_PRESENTATION_FORM", AutoGenUtil.GetPresentationFormFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_ONLINE_LINKAGE",AutoGenUtil.GetOnlineLinkFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_NATIVE_DATASET_ENVIRONMENT", AutoGenUtil.GetNativeEnvironment());
                attributes.Add("AUTOSYNC_FORMAT_NAME", AutoGenUtil.GetFormatNameFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_TRANSFER_SIZE", Convert.ToString(AutoGenUtil.GetFileSize(this._identifer.LocalPath)));
                attributes.Add("AUTOSYNC_NETWORK_RESOURCE_NAME", AutoGenUtil.GetOnlineLinkFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_METADATA_DATE", DateTime.Now.ToString());
                attributes.Add("AUTOSYNC_METADATA_TIME_CONVENTION", "local time");

                if (ptrConnection != System.IntPtr.Zero)
                {
                    string wkt = String.Empty;

                    try
                    {
                        wkt = FdoUtil.GetWKTFromConnection(ptrConnection);
                        attributes.Add("AUTOSYNC_HORIZONTAL_COORDINATE_SYSTEM", AutoGenUtil.GetHorizontalCSFromWkt(wkt));
                    }
                    catch (Exception) { }

                    try
                    {
                        double[] bbox = AutoGenUtil.GetBoundingBoxFromFeatureConnectionWithWKT(ptrConnection, wkt);
                            

                        // An all-zero box, for example 0, 0, 0, 0, is treated as having no extent
                        // and adds no bounding attributes. The indices are 0 west, 1 east, 2 north
                        // and 3 south.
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

                    // Each spatial lookup has its own catch, so a failure in one does not skip the
                    // later lookups or the close below.
                    try
                    {
                        attributes.Add("AUTOSYNC_SPATIAL_DATA_ORGANIZATION", AutoGenUtil.GetSpatialDataOrganizationFromVectorConnection(ptrConnection));
                    }
                    catch (Exception) { }

                    try
                    {
                        attributes.Add("AUTOSYNC_ENTITY_AND_ATTRIBUTE", AutoGenUtil.GetEntityFromConnection(ptrConnection));
                    }
                    catch (Exception) { }

                    // The connection is closed only after all the spatial lookups have used it.
                    FdoUtil.CloseConnection(ptrConnection);
                }
            }
            catch (Exception) { }

            // Returns whatever was collected; an exception in the file-level calls ends collection
            // early.
            return attributes;
        }
        #endregion
    }
}
