/*
 * Defines data holders shaped for XML serialization in SOAP web service messages. Each class keeps
 * private backing fields behind public get/set properties with no logic, and XmlSerializer maps
 * most of those properties to XML attributes on the type's element. The classes share no state and
 * call nothing. The serializer builds each one through its public parameterless constructor, then
 * assigns properties from the parsed XML. PkgAttmt is the only type that nests a complex value,
 * and it carries that value as a child element.
 */
namespace Autodesk.Connectivity.WebServices
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Security.Permissions;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Serializable allows runtime serialization of the private fields. XmlType with no arguments
    /// keeps the class name as the XML type name. DebuggerStepThrough makes the debugger step over
    /// these accessors instead of into them.
    /// </summary>
    [Serializable, DebuggerStepThrough, GeneratedCode("WebServiceProxyUpdater", "1.0.0.0"), DesignerCategory("code"), XmlType]
    public class ItemBOMFileAssoc
    {
        /// <summary>
        /// As an enum attribute, this value is written as the enum member's XML name. Reading a
        /// name the enum does not define makes deserialization throw.
        /// </summary>
        private ItemBOMFileAssocTyp assocTypeField;
        private long fileIdField;

        /// <summary>
        /// Value-type attributes have no matching Specified property here, so they are always
        /// written, even at their default; a FileId of 0 goes out as FileId="0".
        /// </summary>
        [XmlAttribute]
        public ItemBOMFileAssocTyp AssocType
        {
            get
            {
                return this.assocTypeField;
            }
            set
            {
                this.assocTypeField = value;
            }
        }

        [XmlAttribute]
        public long FileId
        {
            get
            {
                return this.fileIdField;
            }
            set
            {
                this.fileIdField = value;
            }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances. The two
        /// attributes only hide it from IntelliSense and designer property grids, so deleting it
        /// would break deserialization.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public ItemBOMFileAssoc()
        {
        }
    }

    /// <summary>
    /// Every property here is an attribute, so an occurrence serializes as one empty element whose
    /// data sits entirely in its attributes.
    /// </summary>
    [Serializable, XmlType, DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("WebServiceProxyUpdater", "1.0.0.0")]
    public class ItemBOMOcc
    {
        private long assocMasterIdField;
        private long idField;
        /// <summary>
        /// String attributes left null are omitted on write. On read, a missing attribute leaves
        /// the field null rather than empty, so callers should expect null from Path and Val.
        /// </summary>
        private string pathField;
        /// <summary>
        /// The attribute text must parse as a 32-bit int; a value such as "3000000000" exceeds int
        /// range and fails deserialization.
        /// </summary>
        private int posField;
        private long parOccIdField;
        private long rootItemIdField;
        private string valField;

        [XmlAttribute]
        public long AssocMasterId
        {
            get
            {
                return this.assocMasterIdField;
            }
            set
            {
                this.assocMasterIdField = value;
            }
        }

        [XmlAttribute]
        public long Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [XmlAttribute]
        public string Path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                this.pathField = value;
            }
        }

        [XmlAttribute]
        public int Pos
        {
            get
            {
                return this.posField;
            }
            set
            {
                this.posField = value;
            }
        }

        [XmlAttribute]
        public long ParOccId
        {
            get
            {
                return this.parOccIdField;
            }
            set
            {
                this.parOccIdField = value;
            }
        }

        [XmlAttribute]
        public long RootItemId
        {
            get
            {
                return this.rootItemIdField;
            }
            set
            {
                this.rootItemIdField = value;
            }
        }

        [XmlAttribute]
        public string Val
        {
            get
            {
                return this.valField;
            }
            set
            {
                this.valField = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public ItemBOMOcc()
        {
        }
    }

    [Serializable, DesignerCategory("code"), XmlType, GeneratedCode("WebServiceProxyUpdater", "1.0.0.0"), DebuggerStepThrough]
    public class ItemNum
    {
        private long itemMasterIdField;
        private string itemNum1Field;

        [XmlAttribute]
        public long ItemMasterId
        {
            get
            {
                return this.itemMasterIdField;
            }
            set
            {
                this.itemMasterIdField = value;
            }
        }

        /// <summary>
        /// C# forbids a member named like its enclosing class, so the property is ItemNum1 while
        /// the explicit attribute name keeps the XML name as ItemNum. Renaming the property is
        /// safe, but changing this string changes the wire format.
        /// </summary>
        [XmlAttribute("ItemNum")]
        public string ItemNum1
        {
            get
            {
                return this.itemNum1Field;
            }
            set
            {
                this.itemNum1Field = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public ItemNum()
        {
        }
    }

    [Serializable, XmlType, DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("WebServiceProxyUpdater", "1.0.0.0")]
    public class UnitOfMeasure
    {
        private string abbrField;
        private long baseUofMIDField;
        /// <summary>
        /// Doubles go through invariant-culture XML conversion, so 0.0254 is written as "0.0254"
        /// whatever the machine locale is, and infinity is written as "INF".
        /// </summary>
        private double conversionField;
        private long idField;
        private string sysNameField;
        /// <summary>
        /// Written as "true" or "false"; on read, XML boolean rules also accept "1" and "0".
        /// </summary>
        private bool sysUofMField;
        private string unitNameField;

        [XmlAttribute]
        public string Abbr
        {
            get
            {
                return this.abbrField;
            }
            set
            {
                this.abbrField = value;
            }
        }

        [XmlAttribute]
        public long BaseUofMID
        {
            get
            {
                return this.baseUofMIDField;
            }
            set
            {
                this.baseUofMIDField = value;
            }
        }

        [XmlAttribute]
        public double Conversion
        {
            get
            {
                return this.conversionField;
            }
            set
            {
                this.conversionField = value;
            }
        }

        [XmlAttribute]
        public long Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [XmlAttribute]
        public string SysName
        {
            get
            {
                return this.sysNameField;
            }
            set
            {
                this.sysNameField = value;
            }
        }

        [XmlAttribute]
        public bool SysUofM
        {
            get
            {
                return this.sysUofMField;
            }
            set
            {
                this.sysUofMField = value;
            }
        }

        [XmlAttribute]
        public string UnitName
        {
            get
            {
                return this.unitNameField;
            }
            set
            {
                this.unitNameField = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public UnitOfMeasure()
        {
        }
    }

    [Serializable, DesignerCategory("code"), GeneratedCode("WebServiceProxyUpdater", "1.0.0.0"), DebuggerStepThrough, XmlType]
    public class FileNameAndURL
    {
        /// <summary>
        /// Stored as a 64-bit long, so sizes past 2 GB fit without overflow.
        /// </summary>
        private long fileSizeField;
        private string nameField;
        /// <summary>
        /// Kept as a plain string; nothing here checks that the text is a well-formed address.
        /// </summary>
        private string uRLField;

        [XmlAttribute]
        public long FileSize
        {
            get
            {
                return this.fileSizeField;
            }
            set
            {
                this.fileSizeField = value;
            }
        }

        [XmlAttribute]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttribute]
        public string URL
        {
            get
            {
                return this.uRLField;
            }
            set
            {
                this.uRLField = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public FileNameAndURL()
        {
        }
    }

    /// <summary>
    /// Unlike the other types, this one mixes a child element with attributes. Attributes appear on
    /// the PkgAttmt element itself, and Conflict is nested inside it.
    /// </summary>
    [DebuggerStepThrough, XmlType, DesignerCategory("code"), Serializable, GeneratedCode("WebServiceProxyUpdater", "1.0.0.0")]
    public class PkgAttmt
    {
        private AttmtConflict conflictField;
        /// <summary>
        /// The checksum is a signed int, so values with the high bit set appear as negatives in the
        /// XML, for example -1 rather than 4294967295.
        /// </summary>
        private int checkSumField;
        private bool cloakedField;
        private long fileIdField;
        private long fileSizeField;
        /// <summary>
        /// Like the other strings, ImportFolder and OriginalName stay null when their attributes
        /// are absent.
        /// </summary>
        private string importFolderField;
        private string nameField;
        private string originalNameField;
        private ResolutionMethod resolutionField;

        /// <summary>
        /// A complex type cannot be an XML attribute, so Conflict is a child element. Once any
        /// member sets Order, XmlSerializer requires every element member of the type to set one.
        /// Any new element property added here must therefore also get an Order value, or building
        /// the serializer fails. A null Conflict is simply left out of the output.
        /// </summary>
        [XmlElement(Order=0)]
        public AttmtConflict Conflict
        {
            get
            {
                return this.conflictField;
            }
            set
            {
                this.conflictField = value;
            }
        }

        [XmlAttribute]
        public int CheckSum
        {
            get
            {
                return this.checkSumField;
            }
            set
            {
                this.checkSumField = value;
            }
        }

        [XmlAttribute]
        public bool Cloaked
        {
            get
            {
                return this.cloakedField;
            }
            set
            {
                this.cloakedField = value;
            }
        }

        [XmlAttribute]
        public long FileId
        {
            get
            {
                return this.fileIdField;
            }
            set
            {
                this.fileIdField = value;
            }
        }

        [XmlAttribute]
        public long FileSize
        {
            get
            {
                return this.fileSizeField;
            }
            set
            {
                this.fileSizeField = value;
            }
        }

        [XmlAttribute]
        public string ImportFolder
        {
            get
            {
                return this.importFolderField;
            }
            set
            {
                this.importFolderField = value;
            }
        }

        [XmlAttribute]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttribute]
        public string OriginalName
        {
            get
            {
                return this.originalNameField;
            }
            set
            {
                this.originalNameField = value;
            }
        }

        /// <summary>
        /// Resolution follows the same enum rule as Conflict's attributes. It is an attribute, not
        /// an element, so it needs no Order.
        /// </summary>
        [XmlAttribute]
        public ResolutionMethod Resolution
        {
            get
            {
                return this.resolutionField;
            }
            set
            {
                this.resolutionField = value;
            }
        }

        /// <summary>
        /// Required by XmlSerializer for the same reason as the other constructors. Conflict starts
        /// null here until it is set or read from XML.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public PkgAttmt()
        {
        }
    }
}
