// Stands in for the feature data access library (OSGeo.FDO): the schema members that the studio's
// WMS and WFS editors read and set (abstract classes, identity and inherited properties, data
// property length and nullability, raster properties and the spatial context a geometry or raster
// is tied to), and a feature schema written as XML into a configuration document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace OSGeo.FDO.Schema
{
    public partial class ClassDefinition
    {
        private DataPropertyDefinitionCollection identityProperties;

        public bool IsAbstract { get; set; }

        public DataPropertyDefinitionCollection IdentityProperties => identityProperties ?? (identityProperties = new DataPropertyDefinitionCollection());

        /// <summary>The properties the class inherits: its base classes', the farthest first.</summary>
        public ReadOnlyPropertyDefinitionCollection GetBaseProperties()
        {
            List<PropertyDefinition> inherited = new List<PropertyDefinition>();
            for (ClassDefinition cls = BaseClass; cls != null; cls = cls.BaseClass)
            {
                List<PropertyDefinition> own = new List<PropertyDefinition>();
                foreach (PropertyDefinition property in cls.Properties)
                    own.Add(property);
                inherited.InsertRange(0, own);
            }
            return new ReadOnlyPropertyDefinitionCollection(inherited);
        }
    }

    public partial class FeatureClass
    {
        public FeatureClass() : this(string.Empty, string.Empty) { }
    }

    public partial class DataPropertyDefinition
    {
        public int Length { get; set; }

        public bool Nullable { get; set; } = true;
    }

    public partial class GeometricPropertyDefinition
    {
        public string SpatialContextAssociation { get; set; }
    }

    public partial class RasterPropertyDefinition : PropertyDefinition
    {
        public RasterPropertyDefinition(string name, string description) { Name = name; Description = description; }

        public override PropertyType PropertyType => PropertyType.PropertyType_RasterProperty;

        public bool Nullable { get; set; } = true;

        public string SpatialContextAssociation { get; set; }
    }

    public partial class DataPropertyDefinitionCollection : IDisposable, IEnumerable
    {
        private readonly List<DataPropertyDefinition> items = new List<DataPropertyDefinition>();
        public int Count => items.Count;
        public DataPropertyDefinition this[int index] => items[index];
        public int Add(DataPropertyDefinition value) { items.Add(value); return items.Count - 1; }
        public bool Contains(DataPropertyDefinition value) => items.Contains(value);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        /// <summary>
        /// Dispose does nothing in this stub. The library's collections release the native object
        /// they wrap.
        /// </summary>
        public void Dispose() { }
    }

    public partial class ReadOnlyPropertyDefinitionCollection : IDisposable, IEnumerable
    {
        private readonly List<PropertyDefinition> items;
        public ReadOnlyPropertyDefinitionCollection(IEnumerable<PropertyDefinition> items) { this.items = new List<PropertyDefinition>(items); }
        public int Count => items.Count;
        public PropertyDefinition this[int index] => items[index];
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        /// <summary>
        /// Dispose is empty here as well. No native object is released, unlike the library's
        /// wrapper.
        /// </summary>
        public void Dispose() { }
    }

    public partial class ClassCollection
    {
        public int IndexOf(ClassDefinition value) => items.IndexOf(value);
    }

    public partial class FeatureSchema
    {
        private const string Xs = "http://www.w3.org/2001/XMLSchema";
        private const string Fdo = "http://fdo.osgeo.org/schemas";

        /// <summary>
        /// Writes the schema as an XML Schema element: a complex type per class (abstract flag,
        /// base class, its own properties) and an xs:key for its identity properties.
        /// </summary>
        public void WriteXml(Common.Xml.XmlWriter writer)
        {
            System.Xml.XmlWriter w = writer.Native;
            w.WriteStartElement("xs", "schema", Xs);
            w.WriteAttributeString("targetNamespace", Fdo + "/feature/" + Name);
            w.WriteStartElement("xs", "annotation", Xs);
            w.WriteElementString("xs", "documentation", Xs, Description ?? string.Empty);
            w.WriteEndElement();
            foreach (ClassDefinition cls in Classes)
            {
                w.WriteStartElement("xs", "element", Xs);
                w.WriteAttributeString("name", cls.Name);
                w.WriteAttributeString("type", cls.Name + "Type");
                w.WriteAttributeString("abstract", cls.IsAbstract ? "true" : "false");
                if (cls.IdentityProperties.Count > 0)
                {
                    w.WriteStartElement("xs", "key", Xs);
                    w.WriteAttributeString("name", cls.Name + "Key");
                    w.WriteStartElement("xs", "selector", Xs);
                    w.WriteAttributeString("xpath", ".//" + cls.Name);
                    w.WriteEndElement();
                    foreach (DataPropertyDefinition id in cls.IdentityProperties)
                    {
                        w.WriteStartElement("xs", "field", Xs);
                        w.WriteAttributeString("xpath", id.Name);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();

                w.WriteStartElement("xs", "complexType", Xs);
                w.WriteAttributeString("name", cls.Name + "Type");
                w.WriteAttributeString("abstract", cls.IsAbstract ? "true" : "false");
                if (cls.BaseClass != null)
                    w.WriteAttributeString("base", cls.BaseClass.Name + "Type");
                w.WriteAttributeString("classType", Fdo, cls.ClassType == ClassType.ClassType_FeatureClass ? "feature" : "class");
                w.WriteStartElement("xs", "sequence", Xs);
                foreach (PropertyDefinition property in cls.Properties)
                    WriteProperty(w, property);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static void WriteProperty(System.Xml.XmlWriter w, PropertyDefinition property)
        {
            w.WriteStartElement("xs", "element", Xs);
            w.WriteAttributeString("name", property.Name);
            DataPropertyDefinition data = property as DataPropertyDefinition;
            RasterPropertyDefinition raster = property as RasterPropertyDefinition;
            GeometricPropertyDefinition geometry = property as GeometricPropertyDefinition;
            if (data != null)
            {
                w.WriteAttributeString("minOccurs", data.Nullable ? "0" : "1");
                w.WriteAttributeString("dataType", Fdo, data.DataType.ToString());
                if (data.Length > 0)
                    w.WriteAttributeString("length", Fdo, data.Length.ToString(CultureInfo.InvariantCulture));
            }
            else if (raster != null)
            {
                w.WriteAttributeString("type", "fdo:RasterPropertyType");
                w.WriteAttributeString("minOccurs", raster.Nullable ? "0" : "1");
                if (!string.IsNullOrEmpty(raster.SpatialContextAssociation))
                    w.WriteAttributeString("srsName", Fdo, raster.SpatialContextAssociation);
            }
            else if (geometry != null)
            {
                w.WriteAttributeString("type", "gml:AbstractGeometryType");
                w.WriteAttributeString("geometricTypes", Fdo, geometry.GeometryTypes.ToString(CultureInfo.InvariantCulture));
                if (!string.IsNullOrEmpty(geometry.SpatialContextAssociation))
                    w.WriteAttributeString("srsName", Fdo, geometry.SpatialContextAssociation);
            }
            if (!string.IsNullOrEmpty(property.Description))
            {
                w.WriteStartElement("xs", "annotation", Xs);
                w.WriteElementString("xs", "documentation", Xs, property.Description);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
    }
}
