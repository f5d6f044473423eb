/*
 * Classes that XmlSerializer maps to and from a load procedure document. When writing, the
 * XmlElement choice on the root's Item picks the element name from the object's runtime type, so
 * an SdfLoadProcedureType object is written as SdfLoadProcedure; when reading, the element name
 * picks the type. Every kind derives from LoadProcedureType for the shared source, path and
 * generate settings and adds its own fields, and the XmlInclude attributes make the derived types
 * known to the serializer. Elements are unqualified and the root has no namespace, so only the
 * schema location attribute carries a namespace (xsi).
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.Load.Xml
{
    /// <summary>
    /// The load procedure document: one LoadProcedure root holding the procedure of one kind.
    /// </summary>
    [Serializable]
    [XmlRoot("LoadProcedure", Namespace = "", IsNullable = false)]
    public class LoadProcedure
    {
        /// <summary>
        /// The six element names map one to one onto the six derived types; an Item whose type is
        /// not listed here cannot be serialized.
        /// </summary>
        [XmlElement("DwfLoadProcedure", typeof(DwfLoadProcedureType), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("DwgLoadProcedure", typeof(DwgLoadProcedureType), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("RasterLoadProcedure", typeof(RasterLoadProcedureType), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("SdfLoadProcedure", typeof(SdfLoadProcedureType), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("ShpLoadProcedure", typeof(ShpLoadProcedureType), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("SQLiteLoadProcedure", typeof(SQLiteLoadProcedureType), Form = XmlSchemaForm.Unqualified)]
        public LoadProcedureType Item;

        /// <summary>
        /// The schema the document follows; kinds that need a later schema set their own.
        /// </summary>
        [XmlIgnore]
        public string noNamespaceSchemaLocationField = "LoadProcedure-1.0.0.xsd";

        /// <summary>
        /// Written as xsi:noNamespaceSchemaLocation on the root; the property only wraps the public
        /// field, which XmlIgnore keeps out of the output, so setting either changes what is
        /// written.
        /// </summary>
        [XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation
        {
            get { return noNamespaceSchemaLocationField; }
            set { noNamespaceSchemaLocationField = value; }
        }
    }

    /// <summary>
    /// What every kind of load procedure holds.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DwfLoadProcedureType))]
    [XmlInclude(typeof(DwgLoadProcedureType))]
    [XmlInclude(typeof(RasterLoadProcedureType))]
    [XmlInclude(typeof(SdfLoadProcedureType))]
    [XmlInclude(typeof(ShpLoadProcedureType))]
    [XmlInclude(typeof(SQLiteLoadProcedureType))]
    public abstract class LoadProcedureType
    {
        /// <summary>
        /// Each path is written as its own repeated SourceFile element with no wrapper element; a
        /// null array writes none.
        /// </summary>
        [XmlElement("SourceFile", Form = XmlSchemaForm.Unqualified)]
        public string[] SourceFile;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string RootPath;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string CoordinateSystem;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool GenerateSpatialDataSources;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string SpatialDataSourcesPath;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string SpatialDataSourcesFolder;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool GenerateLayers;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string LayersPath;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string LayersFolder;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool GenerateMaps;

        /// <summary>
        /// XmlSerializer's Specified pattern: GenerateMaps is written only while this is true, and
        /// reading a GenerateMaps element sets it to true, so an absent element can be told apart
        /// from false.
        /// </summary>
        [XmlIgnore]
        public bool GenerateMapsSpecified;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string MapsPath;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string MapsFolder;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool GenerateSymbolLibraries;

        /// <summary>
        /// Works for GenerateSymbolLibraries the same way GenerateMapsSpecified does for
        /// GenerateMaps.
        /// </summary>
        [XmlIgnore]
        public bool GenerateSymbolLibrariesSpecified;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string SymbolLibrariesPath;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string SymbolLibrariesFolder;

        /// <summary>
        /// Written as repeated ResourceId elements with no wrapper, as SourceFile is.
        /// </summary>
        [XmlElement("ResourceId", Form = XmlSchemaForm.Unqualified)]
        public string[] ResourceId;
    }

    [Serializable]
    public class DwfLoadProcedureType : LoadProcedureType
    {
    }

    [Serializable]
    public class SdfLoadProcedureType : LoadProcedureType
    {
        /// <summary>
        /// Read and written as a plain number; no range is checked here.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double Generalization;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public SdfKeyTreatmentType SdfKeyTreatment;
    }

    [Serializable]
    public class ShpLoadProcedureType : LoadProcedureType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double Generalization;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool ConvertToSdf;
    }

    [Serializable]
    public class SQLiteLoadProcedureType : LoadProcedureType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double Generalization;
    }

    [Serializable]
    public class DwgLoadProcedureType : LoadProcedureType
    {
        /// <summary>
        /// Written as one FileComponents element that wraps a DwgFileComponent per entry; with
        /// IsNullable false, null entries are left out rather than written as nil elements.
        /// </summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("DwgFileComponent", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public DwgFileComponentType[] FileComponents;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double Generalization;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool ClosedPolylinesToPolygons;
    }

    [Serializable]
    public class DwgFileComponentType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Name;

        /// <summary>
        /// Nests in the same way, as a LayerComponents element wrapping one DwgLayerComponent per
        /// layer.
        /// </summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("DwgLayerComponent", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public DwgLayerComponentType[] LayerComponents;
    }

    [Serializable]
    public class DwgLayerComponentType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string Name;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool Selected;
    }

    [Serializable]
    public class RasterLoadProcedureType : LoadProcedureType
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string FeatureSourceName;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double SubsampleFactor;

        /// <summary>
        /// The element is named OverlapTreatment by the attribute, although the field is named
        /// OverlapTreatmentType.
        /// </summary>
        [XmlElement("OverlapTreatment", Form = XmlSchemaForm.Unqualified)]
        public OverlapTreatmentType OverlapTreatmentType;

        /// <summary>
        /// Written as a GeoReferenceOverrides element that wraps one GeoReferenceOverride element
        /// per file.
        /// </summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("GeoReferenceOverride", Form = XmlSchemaForm.Unqualified)]
        public GeoReferenceOverrideType[] GeoReferenceOverrides;
    }

    /// <summary>
    /// One file's placement: its location and x and y scale, the same four values
    /// RasterLoadProcedure passes to GeoReference with a rotation of 0.
    /// </summary>
    [Serializable]
    public class GeoReferenceOverrideType
    {
        /// <summary>
        /// Unlike the array on LoadProcedureType, this is a single path that ties the override to
        /// one source file.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string SourceFile;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double LocationX;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double LocationY;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double ScaleX;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double ScaleY;
    }
}
