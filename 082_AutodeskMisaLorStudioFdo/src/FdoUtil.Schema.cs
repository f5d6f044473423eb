/*
 * Turns a feature schema XML document into two parallel results: an FDO FeatureSchemaCollection
 * and, optionally, a list of studio FeatureClass objects. ReadSchema loads the whole document and
 * makes one FeatureSchema per xs:schema element. For each top-level xs:element, it looks up the
 * complexType named by that element's type attribute and passes both to ReadClass. ReadClass
 * builds the FDO class and the studio class side by side from the same property elements. It maps
 * types through FdoDataType and then StudioType, so the studio data type always comes from the FDO
 * type that was just chosen.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using OSGeo.FDO.Schema;
using StudioFeatureClass = Autodesk.MisaLor.Studio.Feature.FeatureClass;
using StudioFeatureProperty = Autodesk.MisaLor.Studio.Feature.FeatureProperty;
using StudioDataType = Autodesk.MisaLor.Studio.Feature.FeatureDataType;
using StudioGeometryType = Autodesk.MisaLor.Studio.Feature.FeatureGeometryType;

namespace Autodesk.MisaLor.Studio.Fdo
{
	/// <summary>
	/// Reads a feature schema document (the XML form that DescribeFeatureSchema returns and
	/// GetSdfSchema writes: xs:schema elements whose complex types describe the classes).
	/// </summary>
	public partial class FdoUtil
	{
		/// <summary>
		/// XPath queries reach the XML Schema namespace through the "xs" prefix bound in
		/// ReadSchema.
		/// </summary>
		private const string XsNamespace = "http://www.w3.org/2001/XMLSchema";
		/// <summary>
		/// The fdo:geometryName, fdo:geometricTypes and fdo:srsName attributes are looked up by
		/// this URI, so whatever prefix the document uses for them does not matter.
		/// </summary>
		private const string FdoNamespace = "http://fdo.osgeo.org/schemas";

		/// <summary>
		/// Reads the schemas in the stream from its start. Each class is returned in the FDO schema
		/// collection and, with its properties, added to classList as a studio FeatureClass.
		/// </summary>
		public static FeatureSchemaCollection ReadSchema(Stream stream, ArrayList classList)
		{
			// A seekable stream that was just written to is read again from its start; a
			// non-seekable stream is read from wherever it currently stands.
			if (stream.CanSeek)
				stream.Position = 0;
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
			// XPath needs its own prefix binding; matching is by URI, so the document may use a
			// different prefix for the same namespace.
			ns.AddNamespace("xs", XsNamespace);

			FeatureSchemaCollection schemas = new FeatureSchemaCollection(null);
			// The descendant search also finds schemas nested inside a wrapper, such as the
			// fdo:DataStore root that FeatureStore.WriteSchema writes.
			foreach (XmlElement schemaElement in doc.SelectNodes("//xs:schema", ns))
			{
				FeatureSchema schema = new FeatureSchema(SchemaName(schemaElement.GetAttribute("targetNamespace")), Documentation(schemaElement, ns));
				foreach (XmlElement element in schemaElement.SelectNodes("xs:element", ns))
				{
					// A type such as "Default:ParcelsType" becomes "ParcelsType", the name the
					// complexType carries.
					string typeName = LocalName(element.GetAttribute("type"));
					// Only complexTypes inside the same xs:schema are considered; an element with
					// no matching complexType yields no class at all.
					XmlElement type = schemaElement.SelectSingleNode("xs:complexType[@name='" + typeName + "']", ns) as XmlElement;
					if (type != null)
						ReadClass(schema, element, type, ns, classList);
				}
				// A schema is added even when none of its elements produced a class.
				schemas.Add(schema);
			}
			return schemas;
		}

		private static void ReadClass(FeatureSchema schema, XmlElement element, XmlElement type, XmlNamespaceManager ns, ArrayList classList)
		{
			string name = element.GetAttribute("name");
			// An empty result (the attribute is absent) makes a plain Class; any value makes an
			// FDO FeatureClass.
			string geometryName = type.GetAttribute("geometryName", FdoNamespace);
			ClassDefinition cls = geometryName.Length > 0
				? (ClassDefinition)new OSGeo.FDO.Schema.FeatureClass(name, Documentation(type, ns))
				: new Class(name, Documentation(type, ns));
			cls.Parent = schema;

			ArrayList identities = new ArrayList();
			// Each key field's xpath names an identity property; FeatureStore.WriteSchema writes
			// "FeatId" here.
			foreach (XmlElement field in element.SelectNodes("xs:key/xs:field", ns))
				identities.Add(field.GetAttribute("xpath"));

			StudioFeatureClass studioClass = new StudioFeatureClass();
			studioClass.Name = name;
			studioClass.SchemaName = schema.Name;

			// The descendant search reaches the sequence nested under complexContent/extension as
			// well as a sequence placed directly in the complexType.
			foreach (XmlElement property in type.SelectNodes(".//xs:sequence/xs:element", ns))
			{
				string propertyName = property.GetAttribute("name");
				StudioFeatureProperty studioProperty = new StudioFeatureProperty();
				studioProperty.Name = propertyName;
				studioProperty.IsIdentity = identities.Contains(propertyName);

				string propertyType = property.GetAttribute("type");
				// An element without a type attribute takes the base of its inline restriction,
				// such as xs:string with a maxLength; when there is neither, the empty type falls
				// through to String.
				if (propertyType.Length == 0)
				{
					XmlElement restriction = property.SelectSingleNode("xs:simpleType/xs:restriction", ns) as XmlElement;
					propertyType = restriction == null ? "" : restriction.GetAttribute("base");
				}

				if (LocalName(propertyType) == "AbstractGeometryType")
				{
					GeometricPropertyDefinition geometry = new GeometricPropertyDefinition(propertyName, Documentation(property, ns));
					// For example, "point curve" gives 1 | 2 = 3.
					int geometryTypes = GeometricTypes(property.GetAttribute("geometricTypes", FdoNamespace));
					geometry.GeometryTypes = geometryTypes;
					cls.Properties.Add(geometry);
					// Only the geometric property that the class's geometryName names becomes its
					// main geometry; any other geometric property stays an ordinary property.
					if (propertyName == geometryName && cls is OSGeo.FDO.Schema.FeatureClass)
						((OSGeo.FDO.Schema.FeatureClass)cls).GeometryProperty = geometry;
					// The combined flag bits are cast directly to the studio geometry type.
					studioProperty.GeometryType = (StudioGeometryType)geometryTypes;
					studioProperty.SpatialContextAssociation = property.GetAttribute("srsName", FdoNamespace);
				}
				else
				{
					DataPropertyDefinition data = new DataPropertyDefinition(propertyName, Documentation(property, ns));
					data.DataType = FdoDataType(LocalName(propertyType));
					cls.Properties.Add(data);
					// The studio type is derived from the FDO type chosen on the previous line, so
					// the two lists always agree.
					studioProperty.DataType = StudioType(data.DataType);
				}
				studioClass.FeatureProperties.Add(studioProperty);
			}

			schema.Classes.Add(cls);
			// Passing a null classList skips the studio classes; the FDO collection is still
			// filled.
			if (classList != null)
				classList.Add(studioClass);
		}

		/// <summary>"http://fdo.osgeo.org/schemas/feature/Default" names the schema "Default".</summary>
		private static string SchemaName(string targetNamespace)
		{
			// Without a slash, LastIndexOf gives -1, so the whole namespace is kept; an empty
			// namespace gives an empty name.
			return targetNamespace.Substring(targetNamespace.LastIndexOf('/') + 1);
		}

		private static string LocalName(string qualifiedName)
		{
			// "xs:int" becomes "int"; a name without a colon comes back whole.
			return qualifiedName.Substring(qualifiedName.IndexOf(':') + 1);
		}

		private static string Documentation(XmlElement element, XmlNamespaceManager ns)
		{
			XmlNode documentation = element.SelectSingleNode("xs:annotation/xs:documentation", ns);
			// Missing documentation is an empty string rather than null.
			return documentation == null ? "" : documentation.InnerText;
		}

		private static int GeometricTypes(string text)
		{
			int types = 0;
			// Words are separated by spaces and unknown words are ignored, so an empty or absent
			// attribute gives 0.
			foreach (string name in text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				switch (name)
				{
					case "point": types |= 1; break;
					case "curve": types |= 2; break;
					case "surface": types |= 4; break;
					case "solid": types |= 8; break;
				}
			}
			return types;
		}

		private static DataType FdoDataType(string xsType)
		{
			switch (xsType)
			{
				case "boolean": return DataType.DataType_Boolean;
				case "byte":
				case "unsignedByte": return DataType.DataType_Byte;
				case "dateTime": return DataType.DataType_DateTime;
				case "decimal": return DataType.DataType_Decimal;
				case "double": return DataType.DataType_Double;
				case "short": return DataType.DataType_Int16;
				case "int": return DataType.DataType_Int32;
				case "long": return DataType.DataType_Int64;
				case "float":
				case "single": return DataType.DataType_Single;
				case "base64Binary":
				case "hexBinary": return DataType.DataType_BLOB;
				// "string" and every unlisted XML Schema type become String.
				default: return DataType.DataType_String;
			}
		}

		private static StudioDataType StudioType(DataType type)
		{
			// Any FDO type not listed here, String included, maps to the studio String type.
			switch (type)
			{
				case DataType.DataType_Boolean: return StudioDataType.DataType_Boolean;
				case DataType.DataType_Byte: return StudioDataType.DataType_Byte;
				case DataType.DataType_DateTime: return StudioDataType.DataType_DateTime;
				case DataType.DataType_Decimal: return StudioDataType.DataType_Decimal;
				case DataType.DataType_Double: return StudioDataType.DataType_Double;
				case DataType.DataType_Int16: return StudioDataType.DataType_Int16;
				case DataType.DataType_Int32: return StudioDataType.DataType_Int32;
				case DataType.DataType_Int64: return StudioDataType.DataType_Int64;
				case DataType.DataType_Single: return StudioDataType.DataType_Single;
				case DataType.DataType_BLOB: return StudioDataType.DataType_BLOB;
				case DataType.DataType_CLOB: return StudioDataType.DataType_Clob;
				default: return StudioDataType.DataType_String;
			}
		}
	}
}
