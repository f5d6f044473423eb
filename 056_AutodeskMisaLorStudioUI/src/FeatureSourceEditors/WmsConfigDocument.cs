/*
 * Builds an FDO configuration document for WMS layers and returns it as bytes. Three pieces of
 * shared state are filled in: spatial contexts read from a live connection, a feature schema named
 * "WMSLayers" with one raster feature class per non-abstract layer, and a WMS override schema
 * mapping with a matching class for each layer. Callers add contexts and layers first, then call
 * ToXML. ToXML writes every spatial context, then the schema, then the mapping if one was created.
 */
using System;
using System.Collections.Generic;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.Gis.Forms;
using Autodesk.MisaLor.Studio.SpatialContextUI;
using OSGeo.FDO;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.SpatialContext;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Expression.Parser;
using OSGeo.FDO.Filter;
using OSGeo.FDO.Schema;
using OSGeo.FDO.Xml;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Common.Io;
using OSGeo.FDO.Common.Xml;
using OSGeo.FDO.Providers.WMS.Override;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// Change the XML configuration document to be able to create
    /// data sources instead of connections
    /// </summary>
    public class WmsConfigDocument
    {
        /// <summary>
        /// Each AddSpatialContext call appends every context the connection reports, with no check
        /// for duplicates.
        /// </summary>
        List<SpatialContextInfo> spatialContextsField = new List<SpatialContextInfo>();

        public WmsConfigDocument()
        {
            // The schema name is reused as the mapping name when AddClassAndMapping creates the
            // mapping.
            schemaField = new FeatureSchema("WMSLayers", "");
        }

        /// <summary>
        /// Add spatial context information already processed into the XML document.
        /// </summary>
        /// <param name="conn"></param>
        public void AddSpatialContext(OSGeo.FDO.Connections.IConnection conn)
        {
            try
            {
                // A closed connection is opened here. The finally block closes it in every case,
                // including when it was already open on entry.
                if (conn.ConnectionState == OSGeo.FDO.Connections.ConnectionState.ConnectionState_Closed)
                    conn.Open();
                IGetSpatialContexts selCmd = (IGetSpatialContexts)conn.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_GetSpatialContexts);
                // All spatial contexts are read, not only the active one.
                selCmd.ActiveOnly = false;
                ISpatialContextReader sset = selCmd.Execute();
                while (sset.ReadNext())
                {
                    SpatialContextInfo spatialContextInfo = new SpatialContextInfo(sset);
                    spatialContextsField.Add(spatialContextInfo);
                }
            }
            catch (OSGeo.FDO.Common.Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Add image definition and mapping classes to the XML.
        /// </summary>
        /// <param name="rasterCollection"></param>
        public void AddClassAndMapping(List<RasterFileItem> rasterCollection)
        {
            //first: create all classes to add the features then
            for (int i = 0; i < rasterCollection.Count; i++)
            {
                // Every item must be a WMSLayerItem, or this cast throws.
                WMSLayerItem item = (WMSLayerItem)rasterCollection[i];
                // Abstract layers get neither a feature class nor a mapping class.
                if (item.IsAbstract == true)
                {
                    continue;
                }
                string name = ((RasterFileItem)item).LayerName;
                string spatialContext = string.Empty;
                // A context name is used only when the context has a non-empty coordinate system.
                // Otherwise the empty string makes both helpers leave the association unset.
                if (((RasterFileItem)item).SpatialContextInfo != null && (!String.IsNullOrEmpty(((RasterFileItem)item).SpatialContextInfo.CoordinateSystem)))
                {
                    spatialContext = ((RasterFileItem)item).SpatialContextInfo.Name;
                }
                FeatureSchema schema = this.Schema;
                // If Schema was set to null, the method returns here, and items already processed
                // keep their classes.
                if (schema == null)
                    return;

                ClassCollection classes = schema.Classes;
                ClassDefinition neededClass = null;
                // The name match is exact and case-sensitive. An existing class is reused, so two
                // layers with the same name share one feature class.
                foreach (ClassDefinition classDefinition in classes)
                {
                    if (classDefinition.Name.Equals(name))
                    {
                        neededClass = classDefinition;
                    }
                }
                if (neededClass == null)
                {
                    neededClass = CreateRasterClass(name, ((RasterFileItem)item).Description, spatialContext);
                    schema.Classes.Add(neededClass);
                }
                // The mapping is created on the first non-abstract item and named after the
                // schema.
                if (schemaMappingField == null)
                {
                    schemaMappingField = new OvPhysicalSchemaMapping();
                    schemaMappingField.Name = this.Schema.Name;
                }
                // A one-item list is built because CreateMappingClass reads only index 0.
                System.Collections.ArrayList raserInfos = new System.Collections.ArrayList();
                raserInfos.Add(item);
                OvClassDefinition neededMappingClass = this.CreateMappingClass(name, raserInfos, spatialContext);
                OvClassCollection mappingClasses = schemaMappingField.Classes;
                // A freshly built mapping class is looked up. If the collection reports it at a
                // position, it overwrites that entry; otherwise it is appended.
                int position = mappingClasses.IndexOf(neededMappingClass);
                if (-1 == position)
                {
                    mappingClasses.Add(neededMappingClass);
                }
                else
                {
                    mappingClasses[position] = neededMappingClass;
                }
            }
        }

        /// <summary>
        /// Create byte array result in memory from a XML description
        /// </summary>
        /// <returns></returns>
        public byte[] ToXML()
        {
            // The in-memory stream receives spatial contexts, then the schema, then the mapping,
            // in that order.
            IoStream fdoStream = new IoMemoryStream();
            OSGeo.FDO.Common.Xml.XmlWriter writer = new OSGeo.FDO.Common.Xml.XmlWriter(fdoStream);
            for (int i = 0; i < spatialContextsField.Count; i++)
            {   
                // A separate spatial context writer is made for each context, all sharing the same
                // XmlWriter.
                XmlSpatialContextWriter scWriter = new XmlSpatialContextWriter(writer);
                SpatialContextInfo info = spatialContextsField[i];
                scWriter.Name = info.Name;
                scWriter.CoordinateSystem = info.CoordinateSystem;
                scWriter.CoordinateSystemWkt = info.CoordinateSystemWkt;
                scWriter.Description = info.Description;
                scWriter.XYTolerance = info.XYTolerance;
                scWriter.ZTolerance = info.ZTolerance;
                scWriter.ExtentType = info.ExtentType;
                scWriter.Extent = info.Extent;
                scWriter.WriteSpatialContext();
            }
            this.schemaField.WriteXml(writer);
            // The mapping is written only once AddClassAndMapping has created it, since the
            // field starts out null.
            if (this.schemaMappingField != null)
                this.schemaMappingField.WriteXml(writer, new OSGeo.FDO.Xml.XmlFlags());
            // The writer is closed before the stream is rewound and read, so the full output is in
            // the stream when its Length is taken.
            writer.Close();
            fdoStream.Reset();
            // The buffer is sized to the whole stream, so one Read copies the complete document.
            byte[] result = new byte[fdoStream.Length];
            fdoStream.Read(result, (uint)result.Length);
            fdoStream.Reset();
            return result;
        }

        /// <summary>
        /// Create a new Raster class to be added to the classes collection on the XML, assuming a RasterInfo
        /// object already set on the collection.
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        private ClassDefinition CreateRasterClass(string className, string classDesc, string spatialContextName)
        {
            // Each raster class gets a non-null string identity "Id" of length 256 and a non-null
            // raster property "Image".
            ClassDefinition rasterClassDef = new FeatureClass();
            rasterClassDef.Name = className;
            rasterClassDef.Description = classDesc;
            DataPropertyDefinition identityProperty = new DataPropertyDefinition("Id", "");
            identityProperty.DataType = DataType.DataType_String;
            identityProperty.Length = 256;
            identityProperty.Nullable = false;
            rasterClassDef.Properties.Add(identityProperty);
            // The same property object is listed as both a property and the identity.
            rasterClassDef.IdentityProperties.Add(identityProperty);
            // Add Raster property to the class
            RasterPropertyDefinition rasterDef = new RasterPropertyDefinition("Image", "");
            rasterDef.Nullable = false;
            // With an empty name, the raster property carries no spatial context association.
            if (!string.IsNullOrEmpty(spatialContextName))
            {
                rasterDef.SpatialContextAssociation = spatialContextName;
            }
            rasterClassDef.Properties.Add(rasterDef);
            return rasterClassDef;
        }

        private OvClassDefinition CreateMappingClass(string mappingClassName, System.Collections.ArrayList rasterInfos, string spatialContextName)
        {
            OvClassDefinition mappedClass = new OvClassDefinition();
            mappedClass.Name = mappingClassName;
            OvRasterDefinition mappedRaster = new OvRasterDefinition();
            // This must equal the raster property name "Image" from CreateRasterClass so the
            // mapping targets that property.
            mappedRaster.Name = "Image";
            if (!string.IsNullOrEmpty(spatialContextName))
            {
                mappedRaster.SpatialContextName = spatialContextName;
            }
            mappedClass.RasterDefinition = mappedRaster;
            OvLayerCollection layers = mappedRaster.Layers;
            // Transparent is the default. It is cleared, and a background color set, only when the
            // item is not transparent.
            mappedRaster.Transparent = true;
            // The loop runs exactly once, so only rasterInfos[0] is mapped.
            for (int i = 0; i < 1; i++)
            {
                OvLayerDefinition layerDef = new OvLayerDefinition();
                WMSLayerItem item = (WMSLayerItem)rasterInfos[i];
                layerDef.Name = ((RasterFileItem)item).Name;
                // A layer whose style is "DefaultStyle" gets no style element. Any other value,
                // such as "outline", is written as the style name.
                if (!item.LayerStyle.Equals("DefaultStyle"))
                {
                    OvStyleDefinition styleDef = new OvStyleDefinition();
                    styleDef.Name = item.LayerStyle;
                    layerDef.Style = styleDef;
                }
                layers.Add(layerDef);
                // For example, LayerFormat "png" yields "image/png".
                mappedRaster.ImageFormat = "image/" + item.LayerFormat;
                mappedRaster.UseTileCache = item.UseTileCache;
                if (!item.Transparent)
                {
                    mappedRaster.Transparent = false;
                    mappedRaster.BackgroundColor = item.LayerBackgroundColor;
                }
                // This replaces any spatial context name set above with the layer's EPSG code.
                mappedRaster.SpatialContextName = (item as WMSLayerItem).LayerEPSGCode;
            }
            return mappedClass;
        }

        /// <summary>
        /// Get the schema that is currently manipulated.
        /// </summary>
        public FeatureSchema Schema
        {
            get { return this.schemaField; }
            // Setting null makes AddClassAndMapping return without adding anything.
            set { this.schemaField = value; }
        }

        /// <summary>
        /// Get the spatial context collection reference.
        /// </summary>
        public List<SpatialContextInfo> SpatailContexts
        {
            get { return this.spatialContextsField; }
            set { this.spatialContextsField = value; }
        }


        /// <summary>
        /// Get the schema mapping reference.
        /// </summary>
        public OvPhysicalSchemaMapping SchemaMapping
        {
            // Setting this to null makes ToXML omit the mapping and lets AddClassAndMapping create
            // a fresh one.
            get { return this.schemaMappingField; }
            set { this.schemaMappingField = value; }
        }
        private FeatureSchema schemaField;
        private OvPhysicalSchemaMapping schemaMappingField;
    }
}
