using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// The Label ClassDefinition
    /// </summary>
    [Field("ID", typeof(Int64), HasIndex=true, IndexIsUnique=true, IsReadOnly = true)]
    [Field("ABSOLUTE_OFFSET_X", typeof(double))]
    [Field("ABSOLUTE_OFFSET_Y", typeof(double))]
    [Field("ACTIVE", typeof(Boolean))]
    [Field("AUTO_LABEL", typeof(Boolean))]
    [Field("DTEXT", typeof(Boolean))]
    [Field("EXAMPLE", typeof(String))]
    [Field("HORIZONTAL_ALIGNMENT", typeof(String))]
    [Field("IS_RELATIVE_ORIENTATION", typeof(Int32))]
    [Field("LABEL_ID", typeof(Int64), HasIndex=true, IndexIsUnique=false)]
    [Field("NAME", typeof(String), HasIndex = true, IndexIsUnique = false)]
    [Field("ORIENTATION", typeof(double))]
    [Field("OVERWRITE_LABEL_TEXT_WITH_NULL", typeof(Boolean))]
    [Field("POSITION_ALONG_OBJECT", typeof(Int32))]
    [Field("PRE", typeof(String))]
    [Field("RELATIVE_OFFSET_X", typeof(double))]
    [Field("RELATIVE_OFFSET_Y", typeof(double))]
    [Field("SCALE", typeof(Boolean))]
    [Field("SCALE_SELECT_STATEMENT", typeof(String))]
    [Field("SELECT_STATEMENT", typeof(String))]
    [Field("SELECT_STATEMENT_GEOMETRY", typeof(String))]
    [Field("SUF", typeof(String))]
    [Field("TEXT_READABLE_ON_LAYOUT", typeof(Boolean))]
    [Field("USER_SELECTS_POSITION", typeof(Boolean))]
    [Field("VERTICAL_ALIGNMENT", typeof(String))]
    public class LabelDef : MetaDataEntry, ICloneable
    {
        #region LabelDefinition Attributes

        /// <summary>
        /// Each ATTR_ constant must equal the name in one of the Field attributes on this class.
        /// These strings are the keys passed to the indexer and to GetValueType/GetObject, so a
        /// mismatch reads the fallback default instead of the stored value.
        /// </summary>
        internal const String ATTR_ID = "ID";
        internal const String ATTR_ABSOLUTE_OFFSET_X = "ABSOLUTE_OFFSET_X";
        internal const String ATTR_ABSOLUTE_OFFSET_Y = "ABSOLUTE_OFFSET_Y";
        internal const String ATTR_ACTIVE = "ACTIVE";
        internal const String ATTR_AUTO_LABEL = "AUTO_LABEL";
        internal const String ATTR_DTEXT = "DTEXT";
        internal const String ATTR_EXAMPLE = "EXAMPLE";
        internal const String ATTR_HORIZONTAL_ALIGNMENT = "HORIZONTAL_ALIGNMENT";
        internal const String ATTR_IS_RELATIVE_ORIENTATION = "IS_RELATIVE_ORIENTATION";
        internal const String ATTR_LABEL_ID = "LABEL_ID";
        internal const String ATTR_NAME = "NAME";
        internal const String ATTR_ORIENTATION = "ORIENTATION";
        internal const String ATTR_OVERWRITE_LABEL_TEXT_WITH_NULL = "OVERWRITE_LABEL_TEXT_WITH_NULL";
        internal const String ATTR_POSITION_ALONG_OBJECT = "POSITION_ALONG_OBJECT";
        internal const String ATTR_PRE = "PRE";
        internal const String ATTR_RELATIVE_OFFSET_X = "RELATIVE_OFFSET_X";
        internal const String ATTR_RELATIVE_OFFSET_Y = "RELATIVE_OFFSET_Y";
        internal const String ATTR_SCALE = "SCALE";
        internal const String ATTR_SCALE_SELECT_STATEMENT = "SCALE_SELECT_STATEMENT";
        internal const String ATTR_SELECT_STATEMENT = "SELECT_STATEMENT";
        internal const String ATTR_SELECT_STATEMENT_GEOMETRY = "SELECT_STATEMENT_GEOMETRY";
        internal const String ATTR_SUF = "SUF";
        internal const String ATTR_TEXT_READABLE_ON_LAYOUT = "TEXT_READABLE_ON_LAYOUT";
        internal const String ATTR_USER_SELECTS_POSITION = "USER_SELECTS_POSITION";
        internal const String ATTR_VERTICAL_ALIGNMENT = "VERTICAL_ALIGNMENT";

        #endregion LabelDefinition Attributes

        #region Fields

        /// <summary>
        /// These defaults equal HORIZONTAL_ALIGN_LEFT and VERTICAL_ALIGN_BOTTOM. The value-only
        /// constructor passes the literals "Left" and "Bottom" itself, so changing these constants
        /// does not change what that constructor stores.
        /// </summary>
        public const String DEFAULT_HORIZONTAL_ALIGNMENT = "Left";
        public const String DEFAULT_VERTICAL_ALIGNMENT = "Bottom";

        /// <summary>
        /// HorizontalAlignmentEnum parses the stored string into LabelDefHorizontalAlignment,
        /// ignoring case. A stored value that names no member of that enum makes the getter throw.
        /// </summary>
        public const String HORIZONTAL_ALIGN_LEFT = "Left";
        public const String HORIZONTAL_ALIGN_CENTER = "Center";
        public const String HORIZONTAL_ALIGN_RIGHT = "Right";

        /// <summary>
        /// The vertical values are parsed the same way, into LabelDefVerticalAlignment.
        /// </summary>
        public const String VERTICAL_ALIGN_BOTTOM = "Bottom";
        public const String VERTICAL_ALIGN_BASELINE = "Baseline";
        public const String VERTICAL_ALIGN_HALFLINE = "Halfline";
        public const String VERTICAL_ALIGN_CAPLINE = "Capline";
        public const String VERTICAL_ALIGN_TOP = "Top";
        public const String IDPlaceHolder = "$id";

        private readonly TBConnection _tbConnection;

        private readonly ILabelDef iLabelDef;

        #endregion Fields

        #region Constructors

        /// <summary>
        ///  Creates an empty LabelDef instance. This is a dummy LabelDef that serves only
        ///  as a placeholder for a LabelDef instance that will be initialized when actually
        ///  used. The dummy LabelDef cannot be used with Create(), Update(),Modified, or Drop()
        ///
        /// </summary>
        /// <param name="tbConnection"></param>
        public LabelDef([NotNull]TBConnection tbConnection)
        {
            // Checked before the factory call, because the factory and every later database
            // operation use the connection.
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            _tbConnection = tbConnection;
            // The provider-specific implementation is built once per instance and given this
            // object. Dropping, scale factors, label text and the default statements all go
            // through it.
            iLabelDef = Factory.GetInstance(_tbConnection).CreateLabelDef(_tbConnection, this);
        }

        /// <summary>
        /// Creates an LabelDef object with all values initialized to default for the corresponding LabelClass.
        /// </summary>
        /// <param name="labelClass">The LabelClass that this LabelDef will define.</param>
        public LabelDef(FeatureClass labelClass)
            : this(labelClass, false)
        {
        }

        /// <summary>
        /// Creates an LabelDef object with all values initialized to default for the corresponding LabelClass.
        /// </summary>
        /// <param name="labelClass">The LabelClass that this LabelDef will define.</param>
        /// <param name="useIDGreaterThan10000"></param>
        public LabelDef(FeatureClass labelClass, bool useIDGreaterThan10000)
            : this(labelClass.Connection, labelClass.LabelID, labelClass.Caption, String.Empty, useIDGreaterThan10000)
        {
            // These run after the whole chain of constructors. They replace the empty select
            // statement and the geometry statement that the chained constructor derived from the
            // label ID.
            SelectStatement = iLabelDef.GetDefaultSelectStatement(labelClass);
            GeomSelectStatement = iLabelDef.GetDefaultGeomStatement(labelClass);
        }

        /// <summary>
        /// Creates an LabelDef object by value.
        /// </summary>
        /// <param name="tbConnection">An open connection to the underyling datasource.</param>
        /// <param name="labelID">The ID of the LabelDef.</param>
        /// <param name="name">The name of the LabelDef.</param>
        /// <param name="selectStatement">The select statement for the labels.</param>
        public LabelDef(TBConnection tbConnection, long labelID, String name, String selectStatement)
            : this(tbConnection, labelID, name, selectStatement, false)
        {
        }

        /// <summary>
        /// Creates an LabelDef object by value.
        /// </summary>
        /// <param name="tbConnection">An open connection to the underyling datasource.</param>
        /// <param name="labelID">The ID of the LabelDef.</param>
        /// <param name="name">The name of the LabelDef.</param>
        /// <param name="selectStatement">The select statement for the labels.</param>
        /// <param name="useIDGreaterThan10000"></param>
        public LabelDef(TBConnection tbConnection, long labelID, String name, String selectStatement, bool useIDGreaterThan10000)
            : this(tbConnection, useIDGreaterThan10000 ? GetUniqueID(tbConnection, "TB_LABELDEF_S") : tbConnection.GetNextID("TB_LABEL_DEF", "ID", Connection.UseIDGreaterThan10000.False), labelID, name, selectStatement)
        {
        }

        /// <summary>
        /// Creates an LabelDef object by value.
        /// </summary>
        /// <param name="tbConnection">An open connection to the underyling datasource.</param>
        /// <param name="id"></param>
        /// <param name="labelID">The ID of the LabelDef.</param>
        /// <param name="name">The name of the LabelDef.</param>
        /// <param name="selectStatement">The select statement for the labels.</param>
        public LabelDef(TBConnection tbConnection, long id, long labelID, String name, String selectStatement)
            : this(tbConnection, id, labelID, name, selectStatement, "", 2, 0.0, 0.0, 0.0, 0.0,
                tbConnection.DefaultOrientation, 0, false, false, false, "", false, "", "", true, true,
                String.Empty, "Left", "Bottom")
        {
            // labelClass stays null when no Label with this labelID is loaded, and that null is
            // what GetDefaultGeomStatement receives.
            FeatureClass labelClass = null;
            var label = tbConnection.Labels[labelID];

            if (label != null)
            {
                labelClass = label.LabelFeatureClass;
            }

            // This overrides the empty geometry statement passed down the chain, so it must stay
            // after the chained constructor.
            GeomSelectStatement = iLabelDef.GetDefaultGeomStatement(labelClass);
        }

        /// <summary>
        /// Creates an instance of LabelDef.
        /// </summary>
        /// <param name="tbConnection">An open TBConnection to the datasource.</param>
        /// <param name="id">The ID of the LabelDef.</param>
        /// <param name="labelID">The ID of the LabelClass for which to define labels.</param>
        /// <param name="name">A name for the LabelDef.</param>
        /// <param name="selectStatement">Select statement for the labels.</param>
        /// <param name="example">An example for the selectStatement.</param>
        /// <param name="positionAlongObject">Position of the labels along a line.</param>
        /// <param name="absoluteOffsetY">The Y Value for all labels.</param>
        /// <param name="absoluteOffsetX">The X Value for all labels.</param>
        /// <param name="relativeOffsetY">The Distance along the line feature to display the point.</param>
        /// <param name="relativeOffsetX">The Distance on at right angle to the line feature to display the point.</param>
        /// <param name="orientation">The orientation of the label.</param>
        /// <param name="isRelativeOrientation">Treat the orientation as relative to the start point of the line feature.</param>
        /// <param name="autoLabel">Automatically label the data.</param>
        /// <param name="userSelectsPosition">If another point on association mode is to be used for the label placement.</param>
        /// <param name="overwriteLabelTextWithNull">Should null values for a data should be overwritten</param>
        /// <param name="scaleSelectStatement">Select statement for the switch off scale factors.</param>
        /// <param name="scale">Label scaling.</param>
        /// <param name="pre">The prefix text for the label.</param>
        /// <param name="suf">The suffix text for the label.</param>
        /// <param name="active">The ActiveFlag of the LabelDef.</param>
        /// <param name="textReadable">Display labels always readable.</param>
        /// <param name="geomSelectStatement">The selectstatement for having a second table with the labels.</param>
        /// <param name="horizontalAlignment">The Horizontal alignment</param>
        /// <param name="verticalAlignment">The Vertical alignment</param>
        public LabelDef(TBConnection tbConnection, long id, long labelID, String name, String selectStatement, String example, int positionAlongObject, double absoluteOffsetY, double absoluteOffsetX, double relativeOffsetY, double relativeOffsetX, double orientation, int isRelativeOrientation, bool autoLabel, bool userSelectsPosition, bool overwriteLabelTextWithNull, String scaleSelectStatement, bool scale, String pre, String suf, bool active, bool textReadable, String geomSelectStatement, String horizontalAlignment, String verticalAlignment)
            : this(tbConnection)
        {
            // ID is a read-only field and the ID property has no setter. This call is the only
            // place it is written.
            SetReadOnlyValue(ATTR_ID, id);
            // The LabelID setter throws for values of zero or less, so this constructor fails for
            // a non-positive labelID.
            LabelID = labelID;
            Name = name;
            SelectStatement = selectStatement;
            Example = example;
            PositionAlongObject = positionAlongObject;
            AbsoluteOffsetY = absoluteOffsetY;
            AbsoluteOffsetX = absoluteOffsetX;
            RelativeOffsetY = relativeOffsetY;
            RelativeOffsetX = relativeOffsetX;
            // Alignments are stored exactly as given. Nothing here checks them against the
            // alignment constants.
            HorizontalAlignment = horizontalAlignment;
            VerticalAlignment = verticalAlignment;
            Orientation = orientation;
            // The column is an Int32. Only 1 counts as relative; any other value is stored back as
            // 0 by the setter.
            IsRelativeOrientation = (isRelativeOrientation == 1);
            AutoLabel = autoLabel;
            UserSelectsPosition = userSelectsPosition;
            OverwriteLabelTextWithNull = overwriteLabelTextWithNull;
            ScaleSelectStatement = scaleSelectStatement;
            Scale = scale;
            Prefix = pre;
            Suffix = suf;
            Active = active;
            TextReadable = textReadable;
            GeomSelectStatement = geomSelectStatement;
        }

        #endregion Constructors

        #region Properties

        public long ID
        {
            // -1 means no ID was set, as on the placeholder created by the one-argument
            // constructor.
            get { return GetValueType(ATTR_ID, -1L); }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_LABEL_ID)]
        public long LabelID
        {
            // long.MinValue means unset. The setter can never store it, because it rejects values
            // of zero or less.
            get { return GetValueType(ATTR_LABEL_ID, long.MinValue); }
            set
            {
                // Zero and negative values are rejected before anything is written.
                if (value <= 0)
                {
                    throw new ArgumentException("The given label id is not valid.");
                }
                this[ATTR_LABEL_ID] = value;
            }
        }

        public Label Label
        {
            // Null when no Label with this LabelID is loaded in the connection.
            get { return _tbConnection.Labels[LabelID]; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_NAME)]
        public String Name
        {
            get { return GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_SELECT_STATEMENT)]
        public String SelectStatement
        {
            get { return GetObject<string>(ATTR_SELECT_STATEMENT); }
            set { this[ATTR_SELECT_STATEMENT] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_EXAMPLE)]
        public String Example
        {
            get { return GetObject(ATTR_EXAMPLE, string.Empty); }
            set { this[ATTR_EXAMPLE] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_POSITION_ALONG_OBJECT)]
        public int PositionAlongObject
        {
            // The fallback 2 is the same value the value-only constructor passes.
            get { return GetValueType(ATTR_POSITION_ALONG_OBJECT, 2); }
            set { this[ATTR_POSITION_ALONG_OBJECT] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_ABSOLUTE_OFFSET_Y)]
        public double AbsoluteOffsetY
        {
            get { return GetValueType(ATTR_ABSOLUTE_OFFSET_Y, 0.0); }
            set { this[ATTR_ABSOLUTE_OFFSET_Y] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_ABSOLUTE_OFFSET_X)]
        public double AbsoluteOffsetX
        {
            get { return GetValueType(ATTR_ABSOLUTE_OFFSET_X, 0.0); }
            set { this[ATTR_ABSOLUTE_OFFSET_X] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_RELATIVE_OFFSET_Y)]
        public double RelativeOffsetY
        {
            get { return GetValueType(ATTR_RELATIVE_OFFSET_Y, 0.0); }
            set { this[ATTR_RELATIVE_OFFSET_Y] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_RELATIVE_OFFSET_X)]
        public double RelativeOffsetX
        {
            get { return GetValueType(ATTR_RELATIVE_OFFSET_X, 0.0); }
            set { this[ATTR_RELATIVE_OFFSET_X] = value; }
        }

        public LabelDefHorizontalAlignment HorizontalAlignmentEnum
        {
            // Enum.Parse throws for a null string or one that names no member. Case is ignored, so
            // a stored "left" reads as Left.
            get { return (LabelDefHorizontalAlignment)Enum.Parse(typeof(LabelDefHorizontalAlignment), HorizontalAlignment, true); }
            // Stores the member name, for example "Center".
            set { HorizontalAlignment = value.ToString(); }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_HORIZONTAL_ALIGNMENT)]
        public String HorizontalAlignment
        {
            get { return GetObject<string>(ATTR_HORIZONTAL_ALIGNMENT); }
            set { this[ATTR_HORIZONTAL_ALIGNMENT] = value; }
        }

        public LabelDefVerticalAlignment VerticalAlignmentEnum
        {
            // Same rules as the horizontal case: null or an unknown name throws, and case is
            // ignored.
            get { return (LabelDefVerticalAlignment)Enum.Parse(typeof(LabelDefVerticalAlignment), VerticalAlignment, true); }
            set { VerticalAlignment = value.ToString(); }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_VERTICAL_ALIGNMENT)]
        public String VerticalAlignment
        {
            get { return GetObject<string>(ATTR_VERTICAL_ALIGNMENT); }
            set { this[ATTR_VERTICAL_ALIGNMENT] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_ORIENTATION)]
        public double Orientation
        {
            // Double.MinValue means unset. Every constructor except the placeholder one sets an
            // orientation.
            get { return GetValueType(ATTR_ORIENTATION, Double.MinValue); }
            set { this[ATTR_ORIENTATION] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_IS_RELATIVE_ORIENTATION)]
        public bool IsRelativeOrientation
        {
            // Example: a stored 1 reads true; a stored 0 or 2 reads false.
            get { return GetValueType(ATTR_IS_RELATIVE_ORIENTATION, 0) == 1; }
            set
            {
                if (value)
                {
                    this[ATTR_IS_RELATIVE_ORIENTATION] = 1;
                }
                else
                {
                    this[ATTR_IS_RELATIVE_ORIENTATION] = 0;
                }
            }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_AUTO_LABEL)]
        public bool AutoLabel
        {
            get { return GetValueType(ATTR_AUTO_LABEL, false); }
            set { this[ATTR_AUTO_LABEL] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_USER_SELECTS_POSITION)]
        public bool UserSelectsPosition
        {
            get { return GetValueType(ATTR_USER_SELECTS_POSITION, false); }
            set { this[ATTR_USER_SELECTS_POSITION] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_OVERWRITE_LABEL_TEXT_WITH_NULL)]
        public bool OverwriteLabelTextWithNull
        {
            get { return GetValueType(ATTR_OVERWRITE_LABEL_TEXT_WITH_NULL, false); }
            set { this[ATTR_OVERWRITE_LABEL_TEXT_WITH_NULL] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_SCALE_SELECT_STATEMENT)]
        public String ScaleSelectStatement
        {
            get { return GetObject(ATTR_SCALE_SELECT_STATEMENT, string.Empty); }
            set { this[ATTR_SCALE_SELECT_STATEMENT] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_SCALE)]
        public bool Scale
        {
            get { return GetValueType(ATTR_SCALE, false); }
            set { this[ATTR_SCALE] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_PRE)]
        public String Prefix
        {
            get { return GetObject(ATTR_PRE, string.Empty); }
            set { this[ATTR_PRE] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_SUF)]
        public String Suffix
        {
            get { return GetObject(ATTR_SUF, string.Empty); }
            set { this[ATTR_SUF] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_ACTIVE)]
        public bool Active
        {
            get { return GetValueType(ATTR_ACTIVE, false); }
            set { this[ATTR_ACTIVE] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_TEXT_READABLE_ON_LAYOUT)]
        public bool TextReadable
        {
            get { return GetValueType(ATTR_TEXT_READABLE_ON_LAYOUT, false); }
            set { this[ATTR_TEXT_READABLE_ON_LAYOUT] = value; }
        }

        [AttributeValidationRule("TB_LABEL_DEF", ATTR_SELECT_STATEMENT_GEOMETRY)]
        public String GeomSelectStatement
        {
            get { return GetObject<string>(ATTR_SELECT_STATEMENT_GEOMETRY); }
            set { this[ATTR_SELECT_STATEMENT_GEOMETRY] = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        ///     Drop this LabelDef from the database.
        /// </summary>
        [Obsolete("Use LabelDefs.Delete(LabelDef) instead.", true)]
        public void Drop()
        {
            // A call to this method does not compile because of Obsolete with error set to true.
            // LabelDefs.Delete reaches DeleteFromDatabase, which drops the row and resets the list
            // in the same way.
            iLabelDef.Drop();
            _tbConnection.LabelDefs.Reset();
        }

        /// <summary>
        /// Gets the scale factor for a specific label feature.
        /// </summary>
        /// <param name="fid"></param>
        /// <returns></returns>
        public double GetScaleFactor(long fid)
        {
            return iLabelDef.GetScaleFactor(fid);
        }

        /// <summary>
        /// Get the labeltext for a feature.
        /// Returns an empty string if no label is found.
        /// </summary>
        /// <param name="fid"></param>
        /// <returns></returns>
        public string GetLabelText(long fid)
        {
            return iLabelDef.GetLabelText(fid);
        }

        /// <summary>
        /// Create a deep copy of this LabelDef, attach it to
        /// the TBConnection.
        /// </summary>
        /// <returns>Deep copy of this LabelDef.</returns>
        public object Clone()
        {
            // The ID range follows the source: a source ID of 10000 or more draws from the
            // TB_LABELDEF_S sequence; a lower ID takes the next value from the table's ID column.
            var _id = ID >= 10000 ? _tbConnection.GetNextID("TB_LABELDEF_S") : _tbConnection.GetNextID("TB_LABEL_DEF", ATTR_ID, Connection.UseIDGreaterThan10000.False);
            // Every stored attribute is copied except ID. The bool orientation mode is turned back
            // into the 1/0 form that the constructor expects.
            return new LabelDef(_tbConnection,
                                _id,
                                LabelID,
                                Name,
                                SelectStatement,
                                Example,
                                PositionAlongObject,
                                AbsoluteOffsetY,
                                AbsoluteOffsetX,
                                RelativeOffsetY,
                                RelativeOffsetX,
                                Orientation,
                                IsRelativeOrientation ? 1 : 0,
                                AutoLabel,
                                UserSelectsPosition,
                                OverwriteLabelTextWithNull,
                                ScaleSelectStatement,
                                Scale,
                                Prefix,
                                Suffix,
                                Active,
                                TextReadable,
                                GeomSelectStatement,
                                HorizontalAlignment,
                                VerticalAlignment);
        }

        #endregion Methods

        #region Miscancelleous

        #region LabelDefByNameComparer

        /// <summary>
        /// Orders by Name using the current culture. A null LabelDef sorts before any instance.
        /// </summary>
        public class LabelDefByNameComparer : IComparer<LabelDef>
        {
            #region Singleton

            private static LabelDefByNameComparer comparer;
            [NotNull]
            public static LabelDefByNameComparer Instance
            {
                get
                {
                    // Created on first access and reused after that.
                    if (comparer == null)
                    {
                        comparer = new LabelDefByNameComparer();
                    }
                    return comparer;
                }
            }

            // Singleton.
            private LabelDefByNameComparer()
            {}

            #endregion Singleton

            public int Compare([CanBeNull]LabelDef x, [CanBeNull]LabelDef y)
            {
                if (x == null)
                {
                    // Two nulls compare equal; a null sorts before a non-null.
                    return y == null ? 0 : -1;
                }
                if (y == null)
                {
                    return 1;
                }
                // The comparison depends on culture, so the order can differ between cultures.
                // string.Compare sorts a null Name before any non-null Name.
                return string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
            }
        }

        #endregion LabelDefByNameComparer

        #region Static Methods

        /// <summary>
        /// Get a unique id
        /// </summary>
        /// <param name="tbConnection"></param>
        /// <param name="sequenceName"></param>
        private static long GetUniqueID(TBConnection tbConnection, string sequenceName)
        {
            // Each pass uses up one sequence value. The loop ends only when the candidate ID is
            // not yet held by any TB_LABEL_DEF row, so IDs that were assigned without the sequence
            // are skipped.
            bool exists = true;
            long costumID;
            do
            {
                costumID = tbConnection.GetNextID(sequenceName);
                // Counts the rows that already hold the candidate ID.
                var sql = String.Format("SELECT COUNT(*) FROM {0} WHERE ID = {1}", "TB_LABEL_DEF", costumID);
                using (var command = new Command(sql, tbConnection))
                {
                    var cnt = command.ExecuteScalar();
                    // Convert.ToInt64 accepts whatever numeric type the provider returns for
                    // COUNT(*).
                    exists = Convert.ToInt64(cnt) != 0;
                }
            } while (exists);

            return costumID;
        }

        #endregion Static Methods

        #endregion Miscancelleous
    }
}
