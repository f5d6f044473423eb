/*
 * XML serialization shapes for a symbol library document: a root holding an optional description
 * and a repeated list of symbols, each with a name and a resource.
 */
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.Load.Xml
{
	[XmlRoot("SymbolLibrary", Namespace="", IsNullable=false)]
	public class SymbolLibraryType {
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Description;

		[XmlElement("Symbol", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public SymbolType[] Symbol;

		/// <summary>
		/// Emitted as xsi:noNamespaceSchemaLocation on the root and defaults to the library schema
		/// file name.
		/// </summary>
		[XmlAttribute(AttributeName="noNamespaceSchemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
		public string noNamespaceSchemaLocation = @"SymbolLibrary-1.0.0.xsd";
	}

	public class SymbolType {
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name;

		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Resource;
	}
}
