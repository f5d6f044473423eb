namespace Autodesk.Map.IM.Data
{
    using Autodesk.Map.IM.Graphic;

    using System;
    using System.ComponentModel;

    using Autodesk.Map.IM.Tools.Localization;

    /// <summary>
    /// Describes a data atype of an attribute.
    /// </summary>
    public enum DataType
    {
        /// <summary>Describes a data type that is similar to a nested table. <note type="caution">This enumeration member is supported by Oracle only. </note>
        /// </summary>
        [Browsable(false)]Array,

        /// <summary>Describes a BinaryFile type. Access to values is provided by a BFileStream, obtained from the attribute.</summary>
        [Browsable(false)]BFile,

        /// <summary>Describes a DataType of a Blob attribute. Access to values is provided by a BlobStream, obtained by BinaryAttribute.</summary>
        Blob,

        /// <summary>Describes a data type that represents a boolean value.</summary>
        [Browsable(false)]Boolean,

        /// <summary>Describes a data type that represents a fixed-width character string.</summary>
        Char,
        /// <summary>Describes a DataType of a Clob attribute. Access to values is provided by a ClobStream, obtained from the attribute.</summary>
        Clob,
        /// <summary>Describes a data type that represents a date and time. The Length of a DateTime attribute is internally 22.</summary>
        Date,

        /// <summary>Describes a DataType that can hold integer and decimal numbers within a big range. The Length of a Number attribute is internally 22.</summary>
        Number,

        /// <summary>Describes a data type that represents an integral number between 2147483647 and -2147483648.</summary>
        Long,

        /// <summary>Describes a data type that represents a fixed-width Unicode (UTF-16) character string with little-endian byte order. 
        /// <note type="tip">SQL Server and Db2 LUW only.</note>
        /// </summary>
        NChar,

        /// <summary>Describes a DataType of a NCLOB attribute. 
        /// Access to values is provided by a ClobStream, obtained from the attribute. 
        /// <note type="caution">SQL Server and Db2 LUW only.</note>
        /// </summary>
        NClob,

        /// <summary>Describes a data type that represents a variable length Unicode (UTF-16) character string with little-endian byte order. 
        /// <note type="tip">SQL Server and Db2 LUW only.</note>
        /// </summary>
        NVarchar2,

        /// <summary>Describes a data type that represents a raw value. <note type="caution">Oracle only.</note></summary>
        Raw,

        /// <summary>Describes a data type that represents a timestamp.</summary>
        TimeStamp,

        /// <summary>Describes a data type that represents a variable length character string.</summary>
        Varchar2,

        /// <summary>Describes a data type that represents a point, a line, or a polygon.</summary>
        [Browsable(false)]Geometry,

        /// <summary>Describes a data type that represents the Rowid of an accessed FeatureClass.</summary>
        [Browsable(false)] RowID,
        /// <summary>Describes a data type that represents a table.</summary>
        [Browsable(false)]
        Table,
        /// <summary>Describes a data type that represents a date with its time of day.</summary>
        DateTime,
        /// <summary>Describes an attribute that has no value type.</summary>
        Null,
        /// <summary>Describes a data type that holds JSON text.</summary>
        Json,
        IntegerSixBytes,
        CaselessChar,
        /// <summary>Describes a data type that holds an object of no fixed type, stored as text.</summary>
        Object,
        /// <summary>Describes a data type that represents a position in a hierarchy, stored as bytes. <note type="tip">SQL Server only.</note></summary>
        Hierarchy,
        /// <summary>Describes a data type that represents a 64-bit integral number.</summary>
        Integer64,
        /// <summary>Describes a data type that represents a time of day.</summary>
        Time,
        /// <summary>Describes a data type that represents a globally unique identifier.</summary>
        Guid,
        /// <summary>Describes a data type that holds XML text.</summary>
        Xml,
        /// <summary>Describes a data type that holds a raster image.</summary>
        Raster,
        /// <summary>Describes a data type that holds a link to a CLOB.</summary>
        CLObLink,
        /// <summary>Describes an attribute whose database type is not known.</summary>
        UnknownAttribute,
        /// <summary>Describes an attribute whose table type is not known.</summary>
        UnknownTable,
        /// <summary>Describes a data type that holds a thumbnail image.</summary>
        Thumbnail,
        /// <summary>Describes a data type that represents a double-precision floating-point number.</summary>
        Double,
        /// <summary>Describes a data type that represents a floating-point number.</summary>
        Float,

        // Types the forms framework (016) names and that no member above holds.
        [Browsable(false)] LongVarChar, [Browsable(false)] Int, [Browsable(false)] Short, [Browsable(false)] UInteger,
        [Browsable(false)] Currency, [Browsable(false)] Image, [Browsable(false)] Link, [Browsable(false)] SubType,
        [Browsable(false)] MULTICHOICE, [Browsable(false)] COORDREF, [Browsable(false)] Byte,
        /// <summary>Not a type: marks a cached type that has not been looked up yet.</summary>
        [Browsable(false)] NotEvaluated,
        // Types the industry model editor (134) names and that no member above holds.
        [Browsable(false)] String, [Browsable(false)] Text, [Browsable(false)] VarText, [Browsable(false)] UID,
        [Browsable(false)] Binary, [Browsable(false)] TinyInt, [Browsable(false)] BigDec, [Browsable(false)] SmallInt,
        [Browsable(false)] Integer,
        // Types the report-engine report (051) names and that no member above holds.
        [Browsable(false)] ActiveX, [Browsable(false)] GUID, [Browsable(false)] VarChar,
        // Types the Oracle data import (113) names and that no member above holds.
        [Browsable(false)] Int16, [Browsable(false)] Int32, [Browsable(false)] Int64, [Browsable(false)] Single,
        // A type the spatial settings control (171) names and that no member above holds: a topology attribute.
        [Browsable(false)] Topology
    }

    /// <summary>
    /// Defines how a data type is decorated when used with a BufferedTable. Only used for the automatic datatype scaling of the BufferedTables.
    /// </summary>
    [Flags]
    public enum DataTypeDecoration
    {
        /// <summary>Specifies that a data type must not be decorated.</summary>
        None = 0x00, //0000 0000

        /// <summary>Specifies that a data type must be decorated as a char/varchar type.</summary>
        Length = 0x01, //0000 0001

        /// <summary>Specifies that a data type must be decorated as a number type with precision only (integer).</summary>
        Precision = 0x02, //0000 0010

        /// <summary>Specifies that a data type must be decorated as a number type with precision and scale (float).</summary>
        Scale = 0x04 //0000 0100
    }

    /// <summary>
    /// Database operation performed on a row.
    /// </summary>
    internal enum DBOperation
    {
        /// <summary>A row is updated.</summary>
        Update = 1,

        /// <summary>A row is inserted.</summary>
        Insert = 2,

        /// <summary>A row is deleted.</summary>
        Delete = 3
    }

    /// <summary>
    /// Type of a database object a dependency refers to.
    /// </summary>
    [Obsolete("No longer supported, not possible for all databases.", true)]
    public enum DependencyType
    {
        /// <summary>The type is unknown.</summary>
        Unknown,

        /// <summary>A view.</summary>
        View,

        /// <summary>A table.</summary>
        Table,

        /// <summary>A trigger.</summary>
        Trigger,

        /// <summary>A standard object.</summary>
        Standard,

        /// <summary>A package.</summary>
        Package
    }

    /// <summary>
    /// Describes the type of a feature class.
    /// </summary>
    public enum FeatureClassType
    {
        ///<summary> A point feature class.</summary>
        [LRKeyDescription("FeatureClassTypePoint")] Point,

        ///<summary> A centroid feature class.</summary>
        [LRKeyDescription("FeatureClassTypeCentroid")] Centroid,

        ///<summary> A line string feature class.</summary>
        [LRKeyDescription("FeatureClassTypeLineString")] LineString,

        ///<summary> A polygon feature class.</summary>
        [LRKeyDescription("FeatureClassTypePolygon")] Polygon,

        ///<summary> A label feature class.</summary>
        [LRKeyDescription("FeatureClassTypeLabel")] Label,

        ///<summary> A collection feature class.</summary>
        [LRKeyDescription("FeatureClassTypeCollection")] Collection,

        ///<summary> An attribute-only feature class.</summary>
        [LRKeyDescription("FeatureClassTypeAttribute")] Attribute,

        ///<summary> A compound polygon feature class.</summary>
        [LRKeyDescription("FeatureClassTypeCompoundPolygon")] CompoundPolygon,

        ///<summary> A compound line string feature class.</summary>
        [LRKeyDescription("FeatureClassTypeCompoundLineString")] CompoundLineString,

        ///<summary> A dimension feature class.</summary>
        [LRKeyDescription("FeatureClassTypeDimension")] Dimension,

        ///<summary> A point cloud feature class.</summary>
        [LRKeyDescription("FeatureClassTypePointCloud")] PointCloud,

        /// <summary>A feature class whose features are kept in a simple file.</summary>
        SimpleFile,

        ///<summary> A polyhedron feature class.</summary>
        Polyhedron,

        ///<summary> A CAD line feature class.</summary>
        CadLine,

        ///<summary> A CAD polygon feature class.</summary>
        CadPolygon,

        ///<summary> A CAD point feature class.</summary>
        CadPoint,

        ///<summary> A CAD polyhedron feature class.</summary>
        CadPolyhedron,

        ///<summary> A CAD feature class.</summary>
        CadFeatureClass,

        ///<summary> A basic (point-like) feature class.</summary>
        Basic,

        ///<summary> A feature class over a database view (016's Record keeps no row lock on it).</summary>
        View,

        ///<summary> A feature class of pictures (016's geometry control offers no edit for it).</summary>
        ImagesCollection,

        ///<summary> A feature class of documents (the industry model editor (134) offers no geometry for it).</summary>
        Document,

        ///<summary> A relationship feature class (173's XML export asks for it).</summary>
        Relationship,

        ///<summary> A text line feature class (the plot feature rules (161) name it).</summary>
        TextLine,

        ///<summary> An electrical point: no site geometry, so the gas acquisition workflows (131) show the geometry choice for it.</summary>
        ElectricalPoint,

        ///<summary> The menu of a feature class whatever its geometry (131's DocumentPlugIn adds its workflow entries there).</summary>
        QuadState,

        ///<summary> A street feature class (the Oracle intersection (096) relates it to its query geometry made two-dimensional).</summary>
        Street
    }

    /// <summary>
    /// Message which describes the result of opening a TBConnection. Each message corresponds to a exception with the string describing the reason.
    /// </summary>
    [Obsolete("This enumeration is not used anymore. TBConnection.Open() throws now exceptions containing the necessary information.", false)]
    public enum TBConnectionState
    {
        /// <summary>
        /// TBConnection could be opened successfully.
        /// </summary>
        Successful,

        /// <summary>
        /// Connection on a tb2 structure.
        /// </summary>
        NoTopobase3Structure,

        /// <summary>
        /// Not connected as owner of the database, SYS version is too old.
        /// </summary>
        OldTBSYSVersion,

        /// <summary>
        /// Not connected as owner of the database, SYS version is too new.
        /// </summary>
        NewTBSYSVersion,

        /// <summary>
        /// Connected as owner of the database, document version is too old.
        /// </summary>
        OldTBUserVersion,

        /// <summary>
        /// Connected as owner of the database, document version is too new.
        /// </summary>
        NewTBUserVersion,

        /// <summary>
        /// Any other error happened during the open process.
        /// </summary>
        UnknownError
    }


    /// <summary>
    /// Defines the appearance of a label - whether it is a <c>line of text</c> or a <c>point</c>. 
    /// Affects the default-appearance of a label.
    /// </summary>
    public enum LabelDefHorizontalAlignment
    {
        ///<summary> Assigns the left horizontal alignment.</summary>
        [LRKeyDescription("HorAlignLeft")]Left = 1,

        ///<summary> Assigns the Center horizontal alignment.</summary>
        [LRKeyDescription("HorAlignCenter")]Center = 2,

        ///<summary> Assigns the Right horizontal alignment.</summary>
        [LRKeyDescription("HorAlignRight")]Right = 3
    }

    /// <summary>
    /// Defines the appearance of a label - whether it is a <c>line of text</c> or a <c>point</c>. 
    /// Affects the default-appearance of a label.
    /// </summary>
    public enum LabelDefVerticalAlignment
    {
        ///<summary> Assigns the Bottom vertical alignment.</summary>
        [LRKeyDescription("VertAlignBottom")]Bottom = 1,

        ///<summary> Assigns the Basline vertical alignment.</summary>
        [LRKeyDescription("VertAlignBaseline")]Baseline = 2,

        ///<summary> Assigns the Halfline vertical alignment.</summary>
        [LRKeyDescription("VertAlignHalfline")]Halfline = 3,

        ///<summary> Assigns the Capline vertical alignment.</summary>
        [LRKeyDescription("VertAlignCapline")]Capline = 4,

        ///<summary> Assigns the Top vertical alignment.</summary>
        [LRKeyDescription("VertAlignTop")]Top = 5
    }

    /// <summary>
    /// Defines on how the relations should handle if features get merged.
    /// </summary>
    public enum RelationMergeMode
    {
        /// <summary>
        /// Merge the relations:
        /// If if there exist relations of the same type from both features to different targets then only the relations of the first feature survive.
        /// If there exist relations of the same type from both features to identical targets then only one of them survives.
        /// In addition, there actually exist three type of handling on parameters of merged relations.
        /// First, when merging a relation of first feature with a relation of second, option (MERGE_IDENTICAL_KEEP_OTHERS) decides which set of parameters gets stored.
        /// The parameters of relations of the second feature that did not exist on first feature get always stored and,
        /// second, but the parameters of relations of the first feature that were not on the second feature only
        /// get stored if option (MERGE_IDENTICAL_KEEP_OTHERS) is unset.
        /// Having option (MERGE_IDENTICAL_KEEP_OTHERS) unset thus means that the resulting relations on merged polygons always get
        /// parameters, first, of the first polygon, second, it that does not have them, of the second polygon, and third, empty ones.</summary>
        [LRKeyDescription("RelationMergeMode_None")]None = 0,

        /// <summary>
        /// Both objects must have the relation already. The relations of the second feature will be deleted.
        /// </summary>
        [LRKeyDescription("RelationMergeMode_FirstWins")] FirstWins = 70, //'F'
        
        /// <summary>
        /// Choose the relation of the first feature. But if the relations are not identical (have different parameters), the relation of the first feature will get deleted. The relation and dependencies of the second feature also gets ddeleted.
        /// </summary>
        [LRKeyDescription("RelationMergeMode_Keep")] Keep = 75, //'K').
        
        /// <summary>
        /// The relations and their dependencies of the second feature are deleted and the relation of the first feature will be the resulting relation. If no relations exist, the new relations are copied from the parameters of the second feature.
        /// </summary>
        [LRKeyDescription("RelationMergeMode_Identical")] Identical = 73, //'I',
        
        /// <summary>
        /// In addition to Keep, relations of the feature with the lower ID will be merged to the feature with the higher ID.
        /// </summary>
        [LRKeyDescription("RelationMergeMode_MergeIdenticalKeepOthers")] MergeIdenticalKeepOthers = 77 //'M'.
    }
    /// <summary>
    /// Defines on how the relations should handle if features get split.
    /// </summary>
    public enum RelationSplitMode
    {
        /// <summary>
        /// No dependencies will be adopted
        /// </summary>
        [LRKeyDescription("RelationSplitMode_None")]None = 0,
        /// <summary>
        /// Dependencies will get assigned to the new feature, none will be removed from the old feature.
        /// </summary>
        [LRKeyDescription("RelationSplitMode_Assign")] Assign = 65, //'A',
        /// <summary>
        /// Dependencies will get assigned to the new feature and removed from the old feature.
        /// </summary>
        [LRKeyDescription("RelationSplitMode_Split")] Split = 83 //'S'
    };

    /// <summary>
    /// Defines the events a rule is triggered on.
    /// </summary>
    [Flags]
    public enum RuleTriggerEvent
    {
        /// <summary>No event.</summary>
        None = 0x00,

        /// <summary>Before a row is inserted.</summary>
        BeforeInsert = 0x01,

        /// <summary>Before a row is updated.</summary>
        BeforeUpdate = 0x02,

        /// <summary>Before a row is deleted.</summary>
        BeforeDelete = 0x04,

        /// <summary>After a row is inserted.</summary>
        AfterInsert = 0x08,

        /// <summary>After a row is updated.</summary>
        AfterUpdate = 0x10,

        /// <summary>After a row is deleted.</summary>
        AfterDelete = 0x20,

        /// <summary>Before and after a row is inserted.</summary>
        Insert = BeforeInsert | AfterInsert,

        /// <summary>Before and after a row is updated.</summary>
        Update = BeforeUpdate | AfterUpdate,

        /// <summary>Before and after a row is inserted or updated.</summary>
        InsertUpdate = Insert | Update,

        /// <summary>Before and after a row is deleted.</summary>
        Delete = BeforeDelete | AfterDelete,

        /// <summary>Before any change of a row.</summary>
        Before = BeforeInsert | BeforeUpdate | BeforeDelete,

        /// <summary>After any change of a row.</summary>
        After = AfterInsert | AfterUpdate | AfterDelete,

        /// <summary>Before a row is inserted or updated.</summary>
        BeforeInsertUpdate = BeforeInsert | BeforeUpdate,

        /// <summary>After a row is inserted or updated.</summary>
        AfterInsertUpdate = AfterInsert | AfterUpdate,

        /// <summary>All events.</summary>
        All = Before | After
    }

    /// <summary>
    /// Describes the type of a topology.
    /// </summary>
    public enum TopologyType
    {
        /// <summary>An area topology.</summary>
        Area,

        /// <summary>A logical topology.</summary>
        Logical,

        /// <summary>The type is unknown.</summary>
        Unknown
    }

    /// <summary>
    /// Describes the scope of a variable.
    /// </summary>
    public enum VariableUserType
    {
        /// <summary>The variable is global.</summary>
        Global,

        /// <summary>The variable belongs to a user.</summary>
        User
    }

    /// <summary>
    /// Represents the length unit of an attribute
    /// </summary>
    public enum AttributeLengthUnit
    {
        /// <summary>
        /// Indicates that the length unit is bytes.
        /// </summary>
        [LRKeyDescription("BytesUnit")] Byte,

        /// <summary>
        /// Indicates that the length unit is characters.
        /// </summary>
        [LRKeyDescription("CharactersUnit")] Character
    }
}
