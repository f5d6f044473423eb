/*
 * Represents a raster file in local storage as a childless catalog resource and builds its
 * metadata attribute dictionary. The constructor sets the identifier and display name from the
 * full path. OnInitialize gives the resource an empty item collection. GetResourceAttributes first
 * adds file-level attributes. It then tries to read RasterMetaData for the coordinate system,
 * bounding box, grid layout and cell size, and loads the file as a bitmap when the metadata
 * reports no raster object type. Failures are caught and swallowed, so the caller gets whatever
 * attributes were added before the failing step.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.Map.Catalog.Resource;
using Autodesk.Map.Catalog.Resource.Utility;
using Autodesk.Map.Metadata;
using Autodesk.Map.Metadata.Common;
using Autodesk.Map.Metadata.Ext;
using Autodesk.Map.Metadata.Common.Collections;

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// This class support raster resource in local file system
    /// </summary>
    public class RasterResource : Resource
    {
        /// <summary>
        /// Constructor within package
        /// </summary>
        /// <param name="storage"></param>
        /// <param name="fullPath"></param>
        internal RasterResource(LocalResourceStorage storage, string fullPath)
            : base(storage, null, ResourceType.Raster)
        {
            // The base constructor receives a null URI, so the identifier is built here from the
            // storage and the full path.
            _identifer = LocalUtil.FormIdentifier(storage, fullPath);
            // FileInfo.Name keeps the extension, so "C:\data\map.tif" gives the display name
            // "map.tif".
            _displayName = new FileInfo(fullPath).Name;
        }

        /// <summary>
        /// Capabilities
        /// </summary>
        public override int Capabilities
        {
            get
            {
                // The four capability flags are OR-ed into one bit mask and returned as its
                // integer value.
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
                // A raster file never exposes children, so Items stays the empty collection
                // created in OnInitialize.
                return false;
            }
        }


 
        /// <summary>
        /// Implement the abstract method
        /// </summary>
        protected override void OnInitialize()
        {
            // Replaces _items with a fresh empty collection instead of clearing it.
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
            return "Raster file";
        }

        #region Metadata related
        /// <summary>
        /// Retrieve the resource related meta data
        /// </summary>
        internal IDictionary<string, Object> GetResourceAttributes()
        {
            // Keys are AUTOSYNC attribute names and values have mixed types: the date is stored as
            // a DateTime and the transfer size as whatever GetFileSize returns, with no string
            // conversion.
            Dictionary<string, Object> attributes = new Dictionary<string, Object>();
            // If any file-level call below throws, the outer catch ends collection and the
            // dictionary is returned with only the entries added so far.
            try
            {
                attributes.Add("AUTOSYNC_TITLE", this._displayName);
                attributes.Add("AUTOSYNC_GEOSPATIAL_DATA_PRESENTATION_FORM", AutoGenUtil.GetPresentationFormFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_ONLINE_LINKAGE", AutoGenUtil.GetOnlineLinkFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_ABSTRACT", AutoGenUtil.GetFileDescription(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_NATIVE_DATASET_ENVIRONMENT", AutoGenUtil.GetNativeEnvironment());
                attributes.Add("AUTOSYNC_FORMAT_NAME", AutoGenUtil.GetFormatNameFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_TRANSFER_SIZE", AutoGenUtil.GetFileSize(this._identifer.LocalPath));
                // The network resource name reuses the same online-link value as
                // AUTOSYNC_ONLINE_LINKAGE.
                attributes.Add("AUTOSYNC_NETWORK_RESOURCE_NAME", AutoGenUtil.GetOnlineLinkFromFile(this._identifer.LocalPath));
                attributes.Add("AUTOSYNC_METADATA_DATE", DateTime.Now);
                attributes.Add("AUTOSYNC_METADATA_TIME_CONVENTION", "local time");

                //metadata module
                RasterMetaData pMetaData = null;

                // If the metadata reader cannot be constructed, pMetaData stays null and every
                // raster-specific attribute is skipped.
                try
                {
                    pMetaData = new RasterMetaData(this._identifer.LocalPath);
                }
                catch (Exception) { }

                if (pMetaData != null)
                {
                    string strCSCode = String.Empty;

                    // If reading CSCodeName throws, strCSCode stays empty and the bounding box is
                    // skipped. If only the coordinate system lookup throws, strCSCode is already
                    // set and the box is still attempted.
                    try
                    {
                        strCSCode = pMetaData.CSCodeName;
                        attributes.Add("AUTOSYNC_HORIZONTAL_COORDINATE_SYSTEM", AutoGenUtil.GetHorizontalCSFromCodeName(strCSCode));
                    }
                    catch (Exception) { }

                    if (!String.IsNullOrEmpty(strCSCode))
                    {
                        // Coordinates are packed in the order west, east, north, south, and the
                        // converted array is read back in that same order.
                        double[] coords = new double[4];
                        coords[0] = pMetaData.WestBoundingCoordinate;
                        coords[1] = pMetaData.EastBoundingCoordinate;
                        coords[2] = pMetaData.NorthBoundingCoordinate;
                        coords[3] = pMetaData.SouthBoundingCoordinate;

                        try
                        {
                            // If the conversion throws, the catch swallows it and the bounding
                            // attributes not yet added are left out.
                            double[] converted = AutoGenUtil.ConvertBoundingBox(strCSCode, coords);
                            attributes.Add("AUTOSYNC_WEST_BOUNDING_COORDINATE", converted[0]);
                            attributes.Add("AUTOSYNC_EAST_BOUNDING_COORDINATE", converted[1]);
                            attributes.Add("AUTOSYNC_NORTH_BOUNDING_COORDINATE", converted[2]);
                            attributes.Add("AUTOSYNC_SOUTH_BOUNDING_COORDINATE", converted[3]);
                        }
                        catch (Exception) { }
                    }

                    // The spatial organization object wraps the raster info and marks the direct
                    // reference as "Raster".
                    spdoinfoType spatialInfo = new spdoinfoType();
                    spatialInfo.direct = "Raster";
                    rastinfoType rastInfo = new rastinfoType();
                    spatialInfo.Item = rastInfo;
                    
                    // When the metadata reports an object type, the row, column and vertical
                    // counts come from the metadata as strings. Otherwise the file is decoded as
                    // an image.
                    if (!String.IsNullOrEmpty(pMetaData.RasterObjectType))
                    {
                        rastInfo.rasttype = pMetaData.RasterObjectType;
                        rastInfo.rowcount = Convert.ToString(pMetaData.RowCount);
                        rastInfo.colcount = Convert.ToString(pMetaData.ColumnCount);
                        rastInfo.vrtcount = Convert.ToString(pMetaData.VerticalCount);
                    }
                    else
                    {
                        try
                        {
                            // Rows come from the image height and columns from its width. A
                            // 640x480 image gives rowcount "480", colcount "640" and vrtcount "1".
                            System.Drawing.Image img = new System.Drawing.Bitmap(this._identifer.LocalPath);
                            rastInfo.rasttype = "Pixel";
                            rastInfo.rowcount = img.Height.ToString();
                            rastInfo.colcount = img.Width.ToString();
                            rastInfo.vrtcount = "1";
                            img.Dispose();
                        }
                        catch (Exception)
                        {
                            // If the file cannot be decoded, the info still gets an empty type
                            // with zero rows and columns, and it is still added below.
                            rastInfo.rasttype = String.Empty;
                            rastInfo.rowcount = "0";
                            rastInfo.colcount = "0";
                            rastInfo.vrtcount = "1";
                        }
                    }

                    // Added whichever branch filled rastInfo.
                    attributes.Add("AUTOSYNC_SPATIAL_DATA_ORGANIZATION", spatialInfo);
                    // If a cell size property throws, the exception reaches the outer catch and
                    // the dictionary is returned without the resolution entries.
                    attributes.Add("AUTOSYNC_ABSCISSA_RESOLUTION", pMetaData.CellSizeXDirection);
                    attributes.Add("AUTOSYNC_ORDINATE_RESOLUTION", pMetaData.CellSizeYDirection);
                }
            }
            catch (Exception) { }

            // Returns a dictionary that may be partial or empty, but never null.
            return attributes;
        }
        #endregion
    }
}
