/*
 * Maps the sldetail fault-detail element in the fault schema namespace onto plain classes and
 * deserializes detail XML text into them through one shared XmlSerializer. Field initializers give
 * empty strings where text elements are absent, while arrays and lists stay null when their
 * elements are missing.
 */
namespace Autodesk.Connectivity.WebServices
{
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.IO;
    using System.Web.Services.Description;

    public static class VaultServiceExceptionSerialization
    {
        internal const string c_ns = "http://streamline.autodesk.com/faultschema";
        /// <summary>
        /// Built once and shared, because constructing an XmlSerializer is expensive.
        /// </summary>
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(sldetail));
        /// <summary>
        /// The text must hold a single sldetail root in the fault namespace; otherwise Deserialize
        /// throws InvalidOperationException.
        /// </summary>
        public static sldetail DeserializeSlDetail(string detailsXml) {
            StringReader reader = new StringReader(detailsXml);
            return (sldetail) s_serializer.Deserialize(reader);
        }
        [XmlRoot(Namespace = c_ns)]
        public class sldetail
        {
            [XmlElement(ElementName = "errorcode")]
            public int errorcode;

            [XmlElement(ElementName = "mesg-id")]
            public string mesgid = string.Empty;

            /// <summary>
            /// Repeated param elements directly under sldetail collect into this array, with no
            /// wrapping element.
            /// </summary>
            [XmlElement(ElementName = "param")]
            public string[] parameters;

            [XmlElement(ElementName = "stack")]
            public string stack = string.Empty;

            [XmlElement(ElementName = "restrictions")]
            public slDetailRestrictions restrictions;
        }

        public class slDetailRestrictions
        {
            [XmlElement(ElementName = "restriction")]
            public List<slDetailRestriction> restrictionList;
        }

        public class slDetailRestriction
        {
            /// <summary>
            /// Both attributes are namespace-qualified, so in the XML they must carry a namespace
            /// prefix rather than appear bare.
            /// </summary>
            [XmlAttribute(AttributeName = "code", Form = XmlSchemaForm.Qualified)]
            public int code;

            [XmlElement(ElementName = "param")]
            public List<slDetailRestrictionParam> paramList;

            [XmlAttribute(AttributeName = "entityid", Form = XmlSchemaForm.Qualified)]
            public long entityid;
        }

        public class slDetailRestrictionParam
        {
            [XmlAttribute(AttributeName = "index", Form = XmlSchemaForm.Qualified)]
            public int index;

            [XmlText]
            public string value = string.Empty;
        }
    }
}
