/*
 * Describes one feature class inside a local SDF or SHP data source as a leaf resource: it has no
 * children and reports every capability. Its type label comes from the class of its parent.
 * GetResourceAttributes does the main work: it picks a connection type from the local path and
 * works out the schema name. It then fills a dictionary of metadata keys, querying each
 * connection-based key in its own try block so that one failing query drops only that key. The
 * connection is closed once the last query has run.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.Metadata.Common;
using Autodesk.Map.Metadata.Common.Collections;

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// Represents the feature class resource.
    /// </summary>
    class FeatureClassResource : Resource
    {
        /// <summary>
        /// Schema name used for the connection queries, unless the parent is a FeatureSchema
        /// resource, whose display name then takes its place in GetResourceAttributes.
        /// </summary>
        private string _schemaName;
        /// <summary>
        /// Constructs <see cref="FeatureClassResource"/>.
        /// </summary>
        /// <param name="storage">The specified storage.</param>
        /// <param name="resourceURI">The resource identifier.</param>
        public FeatureClassResource(LocalResourceStorage storage, ResourceURI resourceURI)
        : base(storage, resourceURI, ResourceType.FeatureClass)
        {
        }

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
        /// A feature class is a leaf, so callers never expand it.
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                return false; ;
            }
        }

        /// <summary>
        /// A fresh empty collection on each initialization keeps Items empty, which matches
        /// HasChildren returning false.
        /// </summary>
        protected override void OnInitialize()
        {
            this._items = new GenericCollection<IComposite>();
        }

        public override GenericCollection<IComposite> Items
        {
            get
            {
                return this._items;
            }
        }

        /// <summary>
        /// The label depends on the runtime class of the parent. An SDFResource parent gives the
        /// SDF label and an SHPResource parent gives the SHP label. No parent, or any other parent,
        /// falls through to the generic label.
        /// </summary>
        public override string GetCIPType()
        {
            if (this._parent != null)
            {
                if (this._parent is SDFResource)
                {
                    return "SDF feature class in local";
                }
                if (this._parent is SHPResource)
                {
                    return "SHP feature class in local";
                }
            }
            return "Feature class in local";
        }
        internal string SchemaName
        {
            get
            {
                return _schemaName;
            }
            set
            {
                _schemaName = value;
            }
        }
        /// <summary>
        /// Collects metadata values keyed by AUTOSYNC names. File-based keys are always attempted,
        /// while connection-based keys are added only when a connection opened. On an unexpected
        /// failure it returns whatever entries were added before it.
        /// </summary>
        internal IDictionary<string, object> GetResourceAttributes()
        {
            Dictionary<string, object> resourceAttributes = new Dictionary<string, object>();
            try
            {
                IntPtr connection = IntPtr.Zero;
                try
                {
                    // The provider is chosen by a substring match on the lowercased path, not by
                    // its extension, and "sdf" is tested first. For example, "C:\data\roads.sdf"
                    // opens an SDF connection. A path matching neither leaves the connection at
                    // zero, so only the file-based keys are filled.
                    if (this._identifer.LocalPath.ToLower().Contains("sdf"))
                    {
                        connection = Autodesk.Map.Catalog.Resource.Utility.FdoUtil.GetSDFConnection(this._identifer.LocalPath);
                    }
                    else if (this._identifer.LocalPath.ToLower().Contains("shp"))
                    {
                        connection = Autodesk.Map.Catalog.Resource.Utility.FdoUtil.GetSHPConnection(this._identifer.LocalPath);
                    }
                }
                catch (Exception)
                {
                    // A failure to open is swallowed, and the zero handle makes every
                    // connection-based block below skip.
                    connection = IntPtr.Zero;
                }
                string schemaName = this.SchemaName;
                // When the parent is a FeatureSchema resource, its display name overrides the
                // SchemaName property for all the queries below.
                if (this.Parent != null && (this.Parent as Resource).Type == ResourceType.FeatureSchema)
                {
                    schemaName = (this.Parent as Resource).DisplayName;
                }
                //Common attributes
                //Title
                resourceAttributes.Add("AUTOSYNC_TITLE", this._displayName);

                // The description needs a live connection; if the lookup throws, AUTOSYNC_ABSTRACT
                // is left out of the dictionary.
                if (connection != IntPtr.Zero)
                {
                    //Get Description
                    try
                    {
                        string layerDescription = Autodesk.Map.Catalog.Resource.Utility.FdoUtil.GetFeatureClassDescription(connection, schemaName, this._displayName);
                        resourceAttributes.Add("AUTOSYNC_ABSTRACT", layerDescription);
                    }

                    catch (Exception ex)
                    {
                    }
                }
                //Get link to online resource
                resourceAttributes.Add("AUTOSYNC_ONLINE_LINKAGE", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetOnlineLinkFromFile(this._identifer.LocalPath));
                //Get Native environment
                resourceAttributes.Add("AUTOSYNC_NATIVE_DATASET_ENVIRONMENT", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetNativeEnvironment());
                //Get the URL of network resourcename
                resourceAttributes.Add("AUTOSYNC_NETWORK_RESOURCE_NAME", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetOnlineLinkFromFile(this._identifer.LocalPath));
                //Get the metadata time and time convention
                resourceAttributes.Add("AUTOSYNC_METADATA_DATE", DateTime.Now.ToString());
                // The date above is DateTime.Now formatted with the current culture, and this key
                // records that it is local time.
                resourceAttributes.Add("AUTOSYNC_METADATA_TIME_CONVENTION", "local time");

                if (connection != IntPtr.Zero)
                {
                    // The WKT starts empty, so if its lookup throws, the bounding box call below
                    // still runs, with an empty WKT.
                    string wkt = string.Empty;
                    try
                    {
                        // Get the following attributes from connection.
                        //Get the wkt
                        wkt = Autodesk.Map.Catalog.Resource.Utility.FdoUtil.GetWKTFromFeatureClass(connection, schemaName, this._displayName);
                        resourceAttributes.Add("AUTOSYNC_HORIZONTAL_COORDINATE_SYSTEM", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetHorizontalCSFromWkt(wkt));
                    }
                    catch (Exception ex)
                    {
                    }
                    try
                    {
                        // The four values map as [0] west, [1] east, [2] north, [3] south. An
                        // all-zero box is treated as no extent and adds nothing. For example,
                        // {-10, 10, 50, 40} gives west -10, east 10, north 50 and south 40,
                        // formatted with the current culture.
                        double[] bbox = Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetBoundingBoxFromFeatureClassWithWKT(connection, schemaName, this._displayName, wkt);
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
                        resourceAttributes.Add("AUTOSYNC_SPATIAL_DATA_ORGANIZATION", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetSpatialDataOrganizationFromVectorFeatureClass(connection, schemaName, this._displayName));
                    }
                    catch (Exception ex)
                    {
                    }
                    try
                    {
                        resourceAttributes.Add("AUTOSYNC_ENTITY_AND_ATTRIBUTE", Autodesk.Map.Catalog.Resource.Utility.AutoGenUtil.GetEntityFromFeatureClass(connection, schemaName, this._displayName));
                    }
                    catch (Exception ex)
                    {
                    }
                    // Runs only after every query block, so the connection stays open for all of
                    // them; new queries must be placed above this call.
                    Autodesk.Map.Catalog.Resource.Utility.FdoUtil.CloseConnection(connection);
                }
            }
            catch (Exception ex)
            {
                //For error, return an empty dictionary.
            }
            // Callers get a dictionary in every case, possibly with only some of the keys.
            return resourceAttributes;
        }
    }
}
