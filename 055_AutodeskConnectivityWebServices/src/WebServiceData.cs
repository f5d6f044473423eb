/*
 * Declares the serializable data types and enums that the services exchange, each marked
 * [Serializable] and [XmlType] so that both runtime serialization and XmlSerializer accept them.
 * Most type bodies here are empty. Every declared property except Job.ParamArray carries
 * [XmlAttribute], so its scalar value is written as an attribute of the type's element, while
 * ParamArray is written as a child element. Six field types derive from NumSchmField and can be
 * used wherever a NumSchmField is expected. The command event arguments deep-copy File, Folder,
 * Item, CustEnt, BOM and FileAssocParam values, and SharePointServiceBase passes SharePointFolder
 * arrays through unchanged.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    // The values the document server's services exchange, as their clients serialize them.

    [Serializable, XmlType]
    public partial class ACE
    {
    }

    [Serializable, XmlType]
    public partial class ACL
    {
    }

    [Serializable, XmlType]
    public partial class ActivityHist
    {
    }

    [Serializable, XmlType]
    public partial class AssocPropDef
    {
    }

    [Serializable, XmlType]
    public partial class AssocPropDefInfo
    {
    }

    [Serializable, XmlType]
    public partial class AssocPropItem
    {
    }

    [Serializable, XmlType]
    public partial class Attmt
    {
    }

    [Serializable, XmlType]
    public partial class AttmtConflict
    {
    }

    [Serializable, XmlType]
    public partial class BOM
    {
    }

    [Serializable, XmlType]
    public partial class BOMComp
    {
    }

    [Serializable, XmlType]
    public partial class BOMCompareOccDiff
    {
    }

    [Serializable, XmlType]
    public partial class BhvCfg
    {
    }

    [Serializable, XmlType]
    public partial class BhvDelRestric
    {
    }

    [Serializable, XmlType]
    public partial class BlkThres
    {
    }

    [Serializable, XmlType]
    public partial class BreakDesignVisualizationLinkCommandList
    {
    }

    [Serializable, XmlType]
    public partial class ByteArray
    {
    }

    [Serializable, XmlType]
    public partial class Cat
    {
    }

    [Serializable, XmlType]
    public partial class CatCfg
    {
    }

    [Serializable, XmlType]
    public partial class CatParamVal
    {
    }

    [Serializable, XmlType]
    public partial class CatRuleSetCfg
    {
    }

    [Serializable, XmlType]
    public partial class Category
    {
    }

    [Serializable, XmlType]
    public partial class CategoryAttribute
    {
    }

    [Serializable, XmlType]
    public partial class CategoryIcon
    {
    }

    [Serializable, XmlType]
    public partial class CategoryParameter
    {
    }

    [Serializable, XmlType]
    public partial class ChangeOrder
    {
    }

    [Serializable, XmlType]
    public partial class ChangeOrderEmailTemplate
    {
    }

    [Serializable, XmlType]
    public partial class ChangeOrderEntAssoc
    {
    }

    [Serializable, XmlType]
    public partial class ChangeOrderFile
    {
    }

    [Serializable, XmlType]
    public partial class ChangeOrderGrp
    {
    }

    [Serializable, XmlType]
    public partial class ChangeOrderItem
    {
    }

    [Serializable, XmlType]
    public partial class ChangeOrderLite
    {
    }

    [Serializable, XmlType]
    public partial class ChangeOrderParticipant
    {
    }

    [Serializable, XmlType]
    public partial class CompProp
    {
    }

    [Serializable, XmlType]
    public partial class CompPropArray
    {
    }

    [Serializable, XmlType]
    public partial class ContentQuery
    {
    }

    [Serializable, XmlType]
    public partial class CtntSrcPropDef
    {
    }

    [Serializable, XmlType]
    public partial class CtntSrcProps
    {
    }

    [Serializable, XmlType]
    public partial class CustEnt
    {
    }

    [Serializable, XmlType]
    public partial class CustEntDef
    {
    }

    [Serializable, XmlType]
    public partial class DBFilter
    {
    }

    [Serializable, XmlType]
    public partial class DataSys
    {
    }

    [Serializable, XmlType]
    public partial class DerivedFamilyLink
    {
    }

    [Serializable, XmlType]
    public partial class DesignFileList
    {
    }

    [Serializable, XmlType]
    public partial class DocRestric
    {
    }

    [Serializable, XmlType]
    public partial class DocRestricArray
    {
    }

    [Serializable, XmlType]
    public partial class Domain
    {
    }

    [Serializable, XmlType]
    public partial class Email
    {
    }

    [Serializable, XmlType]
    public partial class EmailMsg
    {
    }

    [Serializable, XmlType]
    public partial class EnablementConfig
    {
    }

    [Serializable, XmlType]
    public partial class Ent
    {
    }

    [Serializable, XmlType]
    public partial class EntAttr
    {
    }

    [Serializable, XmlType]
    public partial class EntClassCtntSrcPropCfg
    {
    }

    [Serializable, XmlType]
    public partial class EntsAndACLs
    {
    }

    [Serializable, XmlType]
    public partial class FacetSet
    {
    }

    [Serializable, XmlType]
    public partial class FacetSetFilter
    {
    }

    [Serializable, XmlType]
    public partial class Facility
    {
    }

    [Serializable, XmlType]
    public partial class Family
    {
    }

    [Serializable, XmlType]
    public partial class FamilyAspect
    {
    }

    [Serializable, XmlType]
    public partial class File
    {
    }

    [Serializable, XmlType]
    public partial class FileArray
    {
    }

    [Serializable, XmlType]
    public partial class FileAssocArray
    {
    }

    [Serializable, XmlType]
    public partial class FileAssocLite
    {
    }

    [Serializable, XmlType]
    public partial class FileAssocParam
    {
    }

    [Serializable, XmlType]
    public partial class FileAssocParamArray
    {
    }

    [Serializable, XmlType]
    public partial class FileAssocRestric
    {
    }

    [Serializable, XmlType]
    public partial class FileCompAssoc
    {
    }

    [Serializable, XmlType]
    public partial class FileDelRestric
    {
    }

    [Serializable, XmlType]
    public partial class FileDelRestricArray
    {
    }

    [Serializable, XmlType]
    public partial class FileDelRestricEx
    {
    }

    [Serializable, XmlType]
    public partial class FileDelStatus
    {
    }

    [Serializable, XmlType]
    public partial class FileElement
    {
    }

    [Serializable, XmlType]
    public partial class FileElementSrchClause
    {
    }

    [Serializable, XmlType]
    public partial class FileFolder
    {
    }

    [Serializable, XmlType]
    public partial class FileNmngDescr
    {
    }

    [Serializable, XmlType]
    public partial class FileNmngSchm
    {
    }

    [Serializable, XmlType]
    public partial class FilePath
    {
    }

    [Serializable, XmlType]
    public partial class FilePathArray
    {
    }

    [Serializable, XmlType]
    public partial class FileRenameRestric
    {
    }

    [Serializable, XmlType]
    public partial class FileRenameRestricArray
    {
    }

    [Serializable, XmlType]
    public partial class FileRollbackStatus
    {
    }

    [Serializable, XmlType]
    public partial class Folder
    {
    }

    [Serializable, XmlType]
    public partial class FolderArray
    {
    }

    [Serializable, XmlType]
    public partial class FolderDelRestric
    {
    }

    [Serializable, XmlType]
    public partial class FolderDelRestricArray
    {
    }

    [Serializable, XmlType]
    public partial class Group
    {
    }

    [Serializable, XmlType]
    public partial class GroupInfo
    {
    }

    [Serializable, XmlType]
    public partial class Item
    {
        /// <summary>
        /// Written as a RevId attribute on the Item element rather than as a child element; a long
        /// that is never set holds 0.
        /// </summary>
        [XmlAttribute]
        public long RevId { get; set; }
    }

    [Serializable, XmlType]
    public partial class ItemAssoc
    {
    }

    [Serializable, XmlType]
    public partial class ItemAttmt
    {
    }

    [Serializable, XmlType]
    public partial class ItemBOM
    {
    }

    [Serializable, XmlType]
    public partial class ItemBOMCompareDiff
    {
    }

    [Serializable, XmlType]
    public partial class ItemDelStatus
    {
    }

    [Serializable, XmlType]
    public partial class ItemFileAssoc
    {
    }

    [Serializable, XmlType]
    public partial class ItemsAndFiles
    {
    }

    [Serializable, XmlType]
    public partial class Job
    {
        /// <summary>
        /// No explicit name is given to any [XmlAttribute] here, so the property name is also the
        /// attribute name, and renaming a property changes the XML.
        /// </summary>
        [XmlAttribute]
        public long Id { get; set; }

        /// <summary>
        /// Typ is the exact attribute text on the wire, so changing its spelling changes the
        /// serialized form that readers must match.
        /// </summary>
        [XmlAttribute]
        public string Typ { get; set; }

        /// <summary>
        /// XmlSerializer writes no attribute for a null string, so a null Descr is left out
        /// entirely and reads back as null.
        /// </summary>
        [XmlAttribute]
        public string Descr { get; set; }

        /// <summary>
        /// The attribute text is parsed with XML number rules, so a value outside the Int32 range,
        /// such as 2147483648, makes deserialization fail rather than wrap around.
        /// </summary>
        [XmlAttribute]
        public int Priority { get; set; }

        /// <summary>
        /// An enum attribute is written as its member's name, not its number, so only values that
        /// have a named member can be written.
        /// </summary>
        [XmlAttribute]
        public JobStatus StatusCode { get; set; }

        /// <summary>
        /// The writer escapes characters such as &amp; and &lt; in this attribute text, and the
        /// reader restores them.
        /// </summary>
        [XmlAttribute]
        public string StatusMsg { get; set; }

        /// <summary>
        /// Without [XmlAttribute] this array becomes a child element named ParamArray holding one
        /// JobParam element per entry; a null array omits that element, while an empty array writes
        /// it with no children.
        /// </summary>
        public JobParam[] ParamArray { get; set; }
    }

    [Serializable, XmlType]
    public partial class JobParam
    {
        /// <summary>
        /// Name and Val together form one job parameter, written as two attributes on a JobParam
        /// element.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Val is always a string, so the sender must format a number or flag parameter as text and
        /// the reader must parse it.
        /// </summary>
        [XmlAttribute]
        public string Val { get; set; }
    }

    [Serializable, XmlType]
    public partial class KnowledgeLibrary
    {
    }

    [Serializable, XmlType]
    public partial class KnowledgeLibraryHeader
    {
    }

    [Serializable, XmlType]
    public partial class KnowledgeVault
    {
    }

    [Serializable, XmlType]
    public partial class Label
    {
    }

    [Serializable, XmlType]
    public partial class LfCycDef
    {
    }

    [Serializable, XmlType]
    public partial class LfCycState
    {
    }

    [Serializable, XmlType]
    public partial class LfCycTrans
    {
    }

    [Serializable, XmlType]
    public partial class LfCycTransNotification
    {
    }

    [Serializable, XmlType]
    public partial class LibraryInfo
    {
    }

    [Serializable, XmlType]
    public partial class LibraryPartition
    {
    }

    [Serializable, XmlType]
    public partial class Lnk
    {
    }

    [Serializable, XmlType]
    public partial class LongArray
    {
    }

    [Serializable, XmlType]
    public partial class Map
    {
    }

    [Serializable, XmlType]
    public partial class MapPair
    {
    }

    [Serializable, XmlType]
    public partial class Markup
    {
    }

    [Serializable, XmlType]
    public partial class MarkupRow
    {
    }

    [Serializable, XmlType]
    public partial class NameValuePair
    {
    }

    [Serializable, XmlType]
    public partial class NotifyRecipientCriteria
    {
    }

    [Serializable, XmlType]
    public partial class NumProv
    {
    }

    [Serializable, XmlType]
    public partial class NumSchm
    {
    }

    [Serializable, XmlType]
    public partial class NumSchmField
    {
    }

    [Serializable, XmlType]
    public partial class Permis
    {
    }

    [Serializable, XmlType]
    public partial class PkgItem
    {
    }

    [Serializable, XmlType]
    public partial class PkgItemsAndBOM
    {
    }

    [Serializable, XmlType]
    public partial class Preview
    {
    }

    [Serializable, XmlType]
    public partial class Product
    {
    }

    [Serializable, XmlType]
    public partial class ProductRestric
    {
    }

    [Serializable, XmlType]
    public partial class PropCompFail
    {
    }

    [Serializable, XmlType]
    public partial class PropConstr
    {
    }

    [Serializable, XmlType]
    public partial class PropConstrFailure
    {
    }

    [Serializable, XmlType]
    public partial class PropDef
    {
    }

    [Serializable, XmlType]
    public partial class PropDefCond
    {
    }

    [Serializable, XmlType]
    public partial class PropDefInfo
    {
    }

    [Serializable, XmlType]
    public partial class PropInst
    {
    }

    [Serializable, XmlType]
    public partial class PropInstParamArray
    {
    }

    [Serializable, XmlType]
    public partial class PropRestric
    {
    }

    [Serializable, XmlType]
    public partial class PropWriteRequests
    {
    }

    [Serializable, XmlType]
    public partial class PropWriteResults
    {
    }

    [Serializable, XmlType]
    public partial class RevDef
    {
    }

    [Serializable, XmlType]
    public partial class RevDefInfo
    {
    }

    [Serializable, XmlType]
    public partial class RevSeq
    {
    }

    [Serializable, XmlType]
    public partial class Role
    {
    }

    [Serializable, XmlType]
    public partial class Routing
    {
    }

    [Serializable, XmlType]
    public partial class RoutingMembAndRoles
    {
    }

    [Serializable, XmlType]
    public partial class RoutingRoleDef
    {
    }

    [Serializable, XmlType]
    public partial class RoutingUserRoles
    {
    }

    [Serializable, XmlType]
    public partial class RuleSet
    {
    }

    [Serializable, XmlType]
    public partial class SchedJob
    {
    }

    [Serializable, XmlType]
    public partial class SecurityHeader
    {
    }

    [Serializable, XmlType]
    public partial class ServerCfg
    {
    }

    [Serializable, XmlType]
    public partial class ServerIdentities
    {
        /// <summary>
        /// DataServer and FileServer are independent strings; if either is null, that attribute is
        /// left out of the element.
        /// </summary>
        [XmlAttribute]
        public string DataServer { get; set; }

        [XmlAttribute]
        public string FileServer { get; set; }
    }

    [Serializable, XmlType]
    public partial class SharePointFolder
    {
    }

    [Serializable, XmlType]
    public partial class SiteCompat
    {
    }

    [Serializable, XmlType]
    public partial class SrchCond
    {
    }

    [Serializable, XmlType]
    public partial class SrchSort
    {
    }

    [Serializable, XmlType]
    public partial class SrchStatus
    {
    }

    [Serializable, XmlType]
    public partial class StrLongTuple
    {
    }

    [Serializable, XmlType]
    public partial class StringArray
    {
    }

    [Serializable, XmlType]
    public partial class TableOfContents
    {
    }

    [Serializable, XmlType]
    public partial class TransACE
    {
    }

    [Serializable, XmlType]
    public partial class TripleSysNamePair
    {
    }

    [Serializable, XmlType]
    public partial class User
    {
    }

    [Serializable, XmlType]
    public partial class UserInfo
    {
    }

    [Serializable, XmlType]
    public partial class Value
    {
    }

    [Serializable, XmlType]
    public partial class Wkgrp
    {
    }

    [Serializable, XmlType]
    public partial class WmParam
    {
    }

    [Serializable, XmlType]
    public partial class Wmark
    {
    }

    [Serializable, XmlType]
    public partial class Workflow
    {
    }

    [Serializable, XmlType]
    public partial class WorkflowInfo
    {
    }

    [Serializable, XmlType]
    public partial class AutogenField : NumSchmField
    {
    }

    [Serializable, XmlType]
    public partial class DelimField : NumSchmField
    {
    }

    [Serializable, XmlType]
    public partial class FixedTxtField : NumSchmField
    {
    }

    [Serializable, XmlType]
    public partial class FreeTxtField : NumSchmField
    {
    }

    [Serializable, XmlType]
    public partial class PredefListField : NumSchmField
    {
    }

    [Serializable, XmlType]
    public partial class WkgrpLabelField : NumSchmField
    {
    }

    [Serializable, XmlType]
    public partial class BOMInst
    {
    }

    [Serializable, XmlType]
    public partial class BOMProp
    {
    }

    [Serializable, XmlType]
    public partial class EntClassCfg
    {
    }

    [Serializable, XmlType]
    public partial class PropWriteReq
    {
    }

    [Serializable, XmlType]
    public partial class PropEquivFail
    {
    }

    [Serializable, XmlType]
    public partial class PropConstrFail
    {
    }

    [Serializable, XmlType]
    public partial class Library
    {
    }

    [Serializable, XmlType]
    public partial class FileTransferHeader
    {
        /// <summary>
        /// Written as the Guid's standard hyphenated text, for example
        /// 00112233-4455-6677-8899-aabbccddeeff, and parsed back from that form.
        /// </summary>
        [XmlAttribute]
        public Guid Identity { get; set; }

        /// <summary>
        /// A plain string attribute; nothing in this type constrains its format, such as whether it
        /// starts with a dot.
        /// </summary>
        [XmlAttribute]
        public string Extension { get; set; }

        /// <summary>
        /// Appears as an attribute on the same header element as Identity and Extension, so all
        /// three travel together.
        /// </summary>
        [XmlAttribute]
        public string Vault { get; set; }
    }

    /// <summary>
    /// XmlSerializer writes these enums by member name, while runtime serialization keeps their
    /// underlying int values. Renaming a member therefore changes the XML, and reordering members
    /// changes the stored numbers.
    /// </summary>
    [Serializable, XmlType]
    public enum AuthTyp
    {
    }

    /// <summary>
    /// The members take implicit values in order, so Latest is 0 and ALL is 1.
    /// </summary>
    [Serializable, XmlType]
    public enum BOMTyp
    {
        /// <summary>
        /// Because Latest is 0, a BOMTyp field that is never assigned reads as Latest.
        /// </summary>
        Latest,
        /// <summary>
        /// The XML text is ALL in capitals, exactly the member name; XmlSerializer matches enum
        /// names case-sensitively, so "All" would not read back.
        /// </summary>
        ALL
    }

    /// <summary>
    /// DefaultCanBeNone is the only member, has the implicit value 0 and is also the default of an
    /// unassigned field.
    /// </summary>
    [Serializable, XmlType]
    public enum AllowNoBehavior
    {
        DefaultCanBeNone
    }

    [Serializable, XmlType]
    public enum ResolutionMethod
    {
    }

    [Serializable, XmlType]
    public enum RestrictPurgeOption
    {
    }

    [Serializable, XmlType]
    public enum EnforceContentStateEnum
    {
    }

    /// <summary>
    /// With [Flags], XmlSerializer writes a combined value as the member names separated by spaces.
    /// For example, AllLatest | ExcludeSuppressed, which is 1 + 4 = 5, becomes "AllLatest
    /// ExcludeSuppressed".
    /// </summary>
    [Serializable, XmlType, Flags]
    public enum BOMViewEditOptions
    {
        /// <summary>
        /// Each member is a distinct power of two, so any combination is a unique sum from 0 to 7,
        /// and a new member would take the next power, 8.
        /// </summary>
        AllLatest = 1,
        /// <summary>
        /// Test each option on its own with a bitwise AND, for example (options &amp;
        /// BOMViewEditOptions.ExcludePurchased) != 0.
        /// </summary>
        ExcludePurchased = 2,
        ExcludeSuppressed = 4
    }
}
