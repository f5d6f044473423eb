/*
 * Represents one dialog definition row, validated against TB_GN_DIALOG, and builds the controls
 * that make up its generic form. The scalar properties read and write named attributes through the
 * MetaDataEntry accessors. The child lists, such as details, filters and controls, are created on
 * first access and then shared by every later caller. CreateDialog checks the name, adds a new row
 * to the given DialogList, fills in default layout values and a toolbar, and saves the row with
 * Update. It then calls UpdateDialog, which adds one control per suitable column and finishes with
 * UpdateReferenceControls. GetControlsOrdered later returns the controls that carry a priority,
 * grouped and sorted by that priority.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// The Field attributes list each stored column with its CLR type. ID is read-only with a
    /// unique index, DIALOGNAME and DIALOGLAYOUTNAME are indexed, and DEFAULTTAB, AUTOGRIDORDER and
    /// DEFAULTTABSVISIBLE carry declared default values.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly=true)]
    [Field("DIALOGNAME", typeof(string), HasIndex = true)]
    [Field("TABLENAME", typeof(string))]
    [Field("KEYCOLUMNNAME", typeof(string))]
    [Field("CAPTION", typeof(string))]
    [Field("REGISTERNAMES", typeof(string))]
    [Field("TABGROUPSUSPEND", typeof(string))]
    [Field("TOOLBAR_ID", typeof(long))]
    [Field("DEFAULTHEIGHT", typeof(long))]
    [Field("DEFAULTWIDTH", typeof(long))]
    [Field("DEFAULTLEFT", typeof(long))]
    [Field("DEFAULTTOP", typeof(long))]
    [Field("DEFAULTTAB", typeof(long), DefaultValue = 1)]
    [Field("DEFAULTISDOCKED", typeof(bool))]
    [Field("DETAILHEIGHT", typeof(long))]
    [Field("MASTER_FIELDNAME", typeof(string))]
    [Field("DETAIL_FIELDNAME", typeof(string))]
    [Field("AUTOTABORDER", typeof(bool))]
    [Field("AUTOGRIDORDER", typeof(bool), DefaultValue = true)]
    [Field("DEFAULTMODE", typeof(long))]
    [Field("DEFAULTORDERBY", typeof(string))]
    [Field("DEFAULTTABSVISIBLE", typeof(bool), DefaultValue = 1)]
    [Field("STARTMODE", typeof(long))]
    [Field("HELPFILENAME", typeof(string))]
    [Field("HELPCONTEXT", typeof(string))]
    [Field("HELPURL", typeof(string))]
    [Field("LANGUAGE_GROUP", typeof(string))]
    [Field("CAPTION_LID", typeof(string))]
    [Field("DIALOGLAYOUTNAME", typeof(string), HasIndex = true)]
    public sealed class Dialog : MetaDataEntry, IEquatable<Dialog>
    {

        #region ATTR_xxxx constants
        /// <summary>
        /// Returns attribute ID.
        /// </summary>
        public const string ATTR_ID = "ID";
        /// <summary>
        /// Returns attribute DIALOGNAME.
        /// </summary>
        public const string ATTR_DIALOGNAME = "DIALOGNAME";
        /// <summary>
        /// Returns attribute TABLENAME.
        /// </summary>
        public const string ATTR_TABLENAME = "TABLENAME";
        /// <summary>
        /// Returns attribute KEYCOLUMNNAME.
        /// </summary>
        public const string ATTR_KEYCOLUMNNAME = "KEYCOLUMNNAME";
        /// <summary>
        /// Returns attribute CAPTION.
        /// </summary>
        public const string ATTR_CAPTION = "CAPTION";
        /// <summary>
        /// Returns attribute REGISTERNAMES.
        /// </summary>
        public const string ATTR_REGISTERNAMES = "REGISTERNAMES";
        /// <summary>
        /// Returns attribute TABGROUPSUSPEND.
        /// </summary>
        public const string ATTR_TABGROUPSUSPEND = "TABGROUPSUSPEND";
        /// <summary>
        /// Returns attribute TOOLBAR_ID.
        /// </summary>
        public const string ATTR_TOOLBAR_ID = "TOOLBAR_ID";
        /// <summary>
        /// Returns attribute DEFAULTHEIGHT.
        /// </summary>
        public const string ATTR_DEFAULTHEIGHT = "DEFAULTHEIGHT";
        /// <summary>
        /// Returns attribute DEFAULTWIDTH.
        /// </summary>
        public const string ATTR_DEFAULTWIDTH = "DEFAULTWIDTH";
        /// <summary>
        /// Returns attribute DEFAULTLEFT.
        /// </summary>
        public const string ATTR_DEFAULTLEFT = "DEFAULTLEFT";
        /// <summary>
        /// Returns attribute DEFAULTTOP.
        /// </summary>
        public const string ATTR_DEFAULTTOP = "DEFAULTTOP";
        /// <summary>
        /// Returns attribute DEFAULTTAB.
        /// </summary>
        public const string ATTR_DEFAULTTAB = "DEFAULTTAB";
        /// <summary>
        /// Returns attribute DEFAULTISDOCKED.
        /// </summary>
        public const string ATTR_DEFAULTISDOCKED = "DEFAULTISDOCKED";
        /// <summary>
        /// Returns attribute DETAILHEIGHT.
        /// </summary>
        public const string ATTR_DETAILHEIGHT = "DETAILHEIGHT";
        /// <summary>
        /// Returns attribute MASTER_FIELDNAME.
        /// </summary>
        public const string ATTR_MASTER_FIELDNAME = "MASTER_FIELDNAME";
        /// <summary>
        /// Returns attribute DETAIL_FIELDNAME.
        /// </summary>
        public const string ATTR_DETAIL_FIELDNAME = "DETAIL_FIELDNAME";
        /// <summary>
        /// Returns attribute AUTOTABORDER.
        /// </summary>
        public const string ATTR_AUTOTABORDER = "AUTOTABORDER";
        /// <summary>
        /// Returns attribute AUTOGRIDORDER.
        /// </summary>
        public const string ATTR_AUTOGRIDORDER = "AUTOGRIDORDER";
        /// <summary>
        /// Returns attribute DEFAULTMODE.
        /// </summary>
        public const string ATTR_DEFAULTMODE = "DEFAULTMODE";
        /// <summary>
        /// Returns attribute DEFAULTORDERBY.
        /// </summary>
        public const string ATTR_DEFAULTORDERBY = "DEFAULTORDERBY";
        /// <summary>
        /// Returns attribute DEFAULTTABSVISIBLE.
        /// </summary>
        public const string ATTR_DEFAULTTABSVISIBLE = "DEFAULTTABSVISIBLE";
        /// <summary>
        /// Returns attribute STARTMODE.
        /// </summary>
        public const string ATTR_STARTMODE = "STARTMODE";
        /// <summary>
        /// Returns attribute HELPFILENAME.
        /// </summary>
        public const string ATTR_HELPFILENAME = "HELPFILENAME";
        /// <summary>
        /// Returns attribute HELPCONTEXT.
        /// </summary>
        public const string ATTR_HELPCONTEXT = "HELPCONTEXT";
        /// <summary>
        /// Returns attribute HELPURL.
        /// </summary>
        public const string ATTR_HELPURL = "HELPURL";
        /// <summary>
        /// Returns attribute LANGUAGE_GROUP.
        /// </summary>
        public const string ATTR_LANGUAGE_GROUP = "LANGUAGE_GROUP";
        /// <summary>
        /// Returns attribute CAPTION_LID.
        /// </summary>
        public const string ATTR_CAPTION_LID = "CAPTION_LID";
        /// <summary>
        /// Returns attribute DIALOGLAYOUTNAME.
        /// </summary>
        public const string ATTR_DIALOGLAYOUTNAME = "DIALOGLAYOUTNAME";
        #endregion

        #region class members
        /// <summary>
        /// Register Name Separator.
        /// </summary>
        private const string RegisterNameSeparator = ";";
        /// <summary>
        /// The connection.
        /// </summary>
        private readonly TBConnection connection;
        /// <summary>
        /// all DialogDetails for this instance
        /// </summary>
        private DialogDetailList dialogDetails;
        /// <summary>
        /// all DialogFilters for this instance
        /// </summary>
        private DialogFilterList dialogFilters;
        /// <summary>
        /// all DialogHighlights for this instance
        /// </summary>
        private DialogHighlightList dialogHighlights;
        /// <summary>
        /// all DialogScriptcodes for this instance
        /// </summary>
        private DialogScriptcodeList dialogScriptcodes;
        /// <summary>
        /// all DialogMachineUsers for this instance
        /// </summary>
        private DialogMachineUserList dialogMachineUsers;
        /// <summary>
        /// all DialogUsers for this instance
        /// </summary>
        private DialogUserList dialogUsers;
        /// <summary>
        /// all DialogProjections for this instance
        /// </summary>
        private DialogProjectionList dialogProjections;
        /// <summary>
        /// all Controls for this instance
        /// </summary>
        private ControlList controls;
        /// <summary>
        /// all UsergroupDialogs for this instance
        /// </summary>
        private UsergroupDialogList usergroupDialogs;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Dialog"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <exception cref="System.ArgumentNullException">If the specified connection is null.</exception>
        public Dialog(TBConnection connection)
        {
            // A connection is required because FeatureClass, CreateDialog, UpdateDialog and
            // UpdateReferenceControls all look up feature classes, domains, relations and
            // topologies through it, so a null connection is rejected at construction instead of
            // at the first lookup.
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection");
            }
            this.connection = connection;
        }

        #endregion constructor

        #region IEquatable<Dialog> Members

        /// <summary>
        /// Check if two Dialog is equal
        /// </summary>
        /// <param name="other">other Dialog</param>
        /// <returns>true if equal; otherwise false</returns>
        public bool Equals(Dialog other)
        {
            //check if passed object is null
            if (other == null)
            {
                // Null never equals a dialog. This also covers Equals(object) when the argument is
                // not a Dialog, because the as cast there yields null.
                return false;
            }

            // Two dialogs are equal when both have an ID and the IDs match. A dialog without an
            // ID equals only itself.
            long? id1 = GetNullable<long>(ATTR_ID);
            long? id2 = other.GetNullable<long>(ATTR_ID);

            //check whether both instance has same primary key attribute value or not
            if (id1.HasValue && id2.HasValue)
            {
                // Example: two separately loaded instances whose ID attribute is 42 compare equal
                // even though they are distinct objects.
                return id1.Value == id2.Value;

            }

            // This is reached when either side has no ID, for instance a new row not yet saved;
            // only the very same instance then counts as equal.
            return ReferenceEquals(this, other);


        }

        #endregion

        #region Equals/GetHashCode
        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to check</param>
        /// <returns>true is the objects are equal; otherwise false.</returns>
        public override bool Equals(object obj)
        {

            // Routes through the typed Equals, so null and non-Dialog objects both give false.
            return Equals(obj as Dialog);
        }

        /// <summary>
        /// Gets the hash code. Calls the HashCode() method for the primary key column or the base implementation.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // ID reads 0 when the ID attribute is unset, so every dialog without an ID shares hash
            // 0. That stays consistent with Equals, which treats such dialogs as equal only to
            // themselves, while two dialogs with the same ID get the same hash.
            return ID.GetHashCode();
        }

        #endregion Equals/GetHashCode

        #region Properties
        /// <seealso cref="Dialog.ATTR_ID"/>
        public long ID
        {
            get
            {
                // Falls back to 0 when the ID attribute holds no value. There is no setter,
                // matching the IsReadOnly flag on the ID field declaration.
                return GetValueType<long>(ATTR_ID, 0);
            }
        }

        /// <summary>
        /// Get/ sets the DIALOGNAME attribute value.
        /// </summary>
        /// <value>The value for the DIALOGNAME attribute of type string.</value>
        /// <seealso cref="Dialog.ATTR_DIALOGNAME"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DIALOGNAME)]
        public string DialogName
        {
            get
            {
                return GetObject<string>(ATTR_DIALOGNAME);
            }
            set
            {
                // Every setter writes through the base indexer, and the AttributeValidationRule on
                // each property ties it to the TB_GN_DIALOG column of the same name.
                this[ATTR_DIALOGNAME] = value;
            }
        }

        /// <summary>
        /// Get/ sets the TABLENAME attribute value.
        /// </summary>
        /// <value>The value for the TABLENAME attribute of type string.</value>
        /// <seealso cref="Dialog.ATTR_TABLENAME"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_TABLENAME)]
        public string TableName
        {
            get
            {
                return GetObject<string>(ATTR_TABLENAME);
            }

            set
            {
                this[ATTR_TABLENAME] = value;
            }
        }

        /// <summary>
        /// Gets or sets the key column name
        /// </summary>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_KEYCOLUMNNAME)]
        public string KeyColumnName
        {
            get { return GetObject<string>(ATTR_KEYCOLUMNNAME); }
            set { this[ATTR_KEYCOLUMNNAME] = value; }
        }

        /// <seealso cref="Dialog.ATTR_CAPTION"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_CAPTION)]
        public string Caption
        {
            get
            {
                return GetObject<string>(ATTR_CAPTION);
            }
            set
            {
                this[ATTR_CAPTION] = value;
            }
        }

        /// <summary>
        /// Get/ sets the REGISTERNAMES attribute value.
        /// </summary>
        /// <value>The value for the REGISTERNAMES attribute of type string.</value>
        /// <seealso cref="Dialog.ATTR_REGISTERNAMES"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_REGISTERNAMES)]
        public string RegisterNames
        {
            get
            {
                return GetObject<string>(ATTR_REGISTERNAMES);
            }

            set
            {
                this[ATTR_REGISTERNAMES] = value;
            }
        }

        /// <summary>
        /// Get/ sets the TABGROUPSUSPEND attribute value.
        /// </summary>
        /// <value>The value for the TABGROUPSUSPEND attribute of type string.</value>
        /// <seealso cref="Dialog.ATTR_TABGROUPSUSPEND"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_TABGROUPSUSPEND)]
        public string TabgroupSuspend
        {
            get
            {
                return GetObject<string>(ATTR_TABGROUPSUSPEND);
            }

            set
            {
                this[ATTR_TABGROUPSUSPEND] = value;
            }
        }

        /// <summary>
        /// Get/ sets the TOOLBAR_ID foreign key attribute value.
        /// </summary>
        /// <value>The value for the TOOLBAR_ID attribute of type long.</value>
        /// <seealso cref="Dialog.ATTR_TOOLBAR_ID"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_TOOLBAR_ID)]
        public long ToolbarId
        {
            get
            {
                return GetValueType<long>(ATTR_TOOLBAR_ID, 0);
            }

            set
            {
                // Zero is stored as a null attribute, and the getter turns null back into 0, so 0
                // and no toolbar are the same value in both directions. Example: setting 0 writes
                // null and reading then gives 0; setting 7 writes 7.
                this[ATTR_TOOLBAR_ID] = value == 0 ? null : (long?)value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DEFAULTHEIGHT"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DEFAULTHEIGHT)]
        public long? DefaultHeight
        {
            get
            {
                // Unlike ID and ToolbarId, the size and position values are nullable, so an unset
                // attribute reads as null rather than as a default number.
                return GetNullable<long>(ATTR_DEFAULTHEIGHT);
            }
            set
            {
                this[ATTR_DEFAULTHEIGHT] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DEFAULTWIDTH"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DEFAULTWIDTH)]
        public long? DefaultWidth
        {
            get
            {
                return GetNullable<long>(ATTR_DEFAULTWIDTH);
            }
            set
            {
                this[ATTR_DEFAULTWIDTH] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DEFAULTLEFT"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DEFAULTLEFT)]
        public long? DefaultLeft
        {
            get
            {
                return GetNullable<long>(ATTR_DEFAULTLEFT);
            }
            set
            {
                this[ATTR_DEFAULTLEFT] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DEFAULTTOP"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DEFAULTTOP)]
        public long? DefaultTop
        {
            get
            {
                return GetNullable<long>(ATTR_DEFAULTTOP);
            }
            set
            {
                this[ATTR_DEFAULTTOP] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DEFAULTTAB"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DEFAULTTAB)]
        public long DefaultTab
        {
            get
            {
                // Reads 1 when the attribute is unset, matching the DefaultValue = 1 declared for
                // DEFAULTTAB on the class.
                return GetValueType<long>(ATTR_DEFAULTTAB, 1);
            }
            set
            {
                this[ATTR_DEFAULTTAB] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DEFAULTISDOCKED"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DEFAULTISDOCKED)]
        public bool? DefaultIsDocked
        {
            get
            {
                // Returns null when the column has no value, so callers must tell unset apart from
                // false.
                return GetNullable<bool>(ATTR_DEFAULTISDOCKED);
            }
            set
            {
                this[ATTR_DEFAULTISDOCKED] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DETAILHEIGHT"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DETAILHEIGHT)]
        public long? DetailHeight
        {
            get
            {
                return GetNullable<long>(ATTR_DETAILHEIGHT);
            }
            set
            {
                this[ATTR_DETAILHEIGHT] = value;
            }
        }

        /// <summary>
        /// Get/ sets the MASTER_FIELDNAME attribute value.
        /// </summary>
        /// <value>The value for the MASTER_FIELDNAME attribute of type string.</value>
        /// <seealso cref="Dialog.ATTR_MASTER_FIELDNAME"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_MASTER_FIELDNAME)]
        public string MasterFieldname
        {
            get
            {
                return GetObject<string>(ATTR_MASTER_FIELDNAME);
            }

            set
            {
                this[ATTR_MASTER_FIELDNAME] = value;
            }
        }

        /// <summary>
        /// Get/ sets the DETAIL_FIELDNAME attribute value.
        /// </summary>
        /// <value>The value for the DETAIL_FIELDNAME attribute of type string.</value>
        /// <seealso cref="Dialog.ATTR_DETAIL_FIELDNAME"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DETAIL_FIELDNAME)]
        public string DetailFieldname
        {
            get
            {
                return GetObject<string>(ATTR_DETAIL_FIELDNAME);
            }

            set
            {
                this[ATTR_DETAIL_FIELDNAME] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_AUTOTABORDER"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_AUTOTABORDER)]
        public bool? AutoTabOrder
        {
            get
            {
                return GetNullable<bool>(ATTR_AUTOTABORDER);
            }
            set
            {
                this[ATTR_AUTOTABORDER] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_AUTOGRIDORDER"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_AUTOGRIDORDER)]
        public bool? AutoGridOrder
        {
            get
            {
                // CreateDialog sets this flag to true explicitly, as it does AutoTabOrder, so
                // newly created dialogs never read null here.
                return GetNullable<bool>(ATTR_AUTOGRIDORDER);
            }
            set
            {
                this[ATTR_AUTOGRIDORDER] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DEFAULTMODE"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DEFAULTMODE)]
        public long? DefaultMode
        {
            get
            {
                return GetNullable<long>(ATTR_DEFAULTMODE);
            }
            set
            {
                this[ATTR_DEFAULTMODE] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DEFAULTORDERBY"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DEFAULTORDERBY)]
        public string DefaultOrderBy
        {
            get
            {
                return GetObject<string>(ATTR_DEFAULTORDERBY);
            }
            set
            {
                this[ATTR_DEFAULTORDERBY] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DEFAULTTABSVISIBLE"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DEFAULTTABSVISIBLE)]
        public bool? DefaultTabsVisible
        {
            get
            {
                return GetNullable<bool>(ATTR_DEFAULTTABSVISIBLE);
            }
            set
            {
                this[ATTR_DEFAULTTABSVISIBLE] = value;
            }
        }

        /// <summary>
        /// Get/ sets the STARTMODE attribute value.
        /// </summary>
        /// <value>The value for the STARTMODE attribute of type long.</value>
        /// <seealso cref="Dialog.ATTR_STARTMODE"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_STARTMODE)]
        public long? Startmode
        {
            get
            {
                return GetNullable<long>(ATTR_STARTMODE);
            }

            set
            {
                this[ATTR_STARTMODE] = value;
            }
        }

        /// <summary>
        /// Get/ sets the HELPFILENAME attribute value.
        /// </summary>
        /// <value>The value for the HELPFILENAME attribute of type string.</value>
        /// <seealso cref="Dialog.ATTR_HELPFILENAME"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_HELPFILENAME)]
        public string HelpfileName
        {
            get
            {
                return GetObject<string>(ATTR_HELPFILENAME);
            }

            set
            {
                this[ATTR_HELPFILENAME] = value;
            }
        }

        /// <summary>
        /// Get/ sets the HELPCONTEXT attribute value.
        /// </summary>
        /// <value>The value for the HELPCONTEXT attribute of type string.</value>
        /// <seealso cref="Dialog.ATTR_HELPCONTEXT"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_HELPCONTEXT)]
        public string HelpContext
        {
            get
            {
                return GetObject<string>(ATTR_HELPCONTEXT);
            }

            set
            {
                this[ATTR_HELPCONTEXT] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_HELPURL"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_HELPURL)]
        public string HelpUrl
        {
            get
            {
                return GetObject<string>(ATTR_HELPURL);
            }
            set
            {
                this[ATTR_HELPURL] = value;
            }
        }

        /// <summary>
        /// Get/ sets the LANGUAGE_GROUP attribute value.
        /// </summary>
        /// <value>The value for the LANGUAGE_GROUP attribute of type string.</value>
        /// <seealso cref="Dialog.ATTR_LANGUAGE_GROUP"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_LANGUAGE_GROUP)]
        public string LanguageGroup
        {
            get
            {
                return GetObject<string>(ATTR_LANGUAGE_GROUP);
            }

            set
            {
                this[ATTR_LANGUAGE_GROUP] = value;
            }
        }

        /// <summary>
        /// Get/ sets the CAPTION_LID attribute value.
        /// </summary>
        /// <value>The value for the CAPTION_LID attribute of type string.</value>
        /// <seealso cref="Dialog.ATTR_CAPTION_LID"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_CAPTION_LID)]
        public string CaptionLid
        {
            get
            {
                return GetObject<string>(ATTR_CAPTION_LID);
            }

            set
            {
                this[ATTR_CAPTION_LID] = value;
            }
        }

        /// <seealso cref="Dialog.ATTR_DIALOGLAYOUTNAME"/>
        [AttributeValidationRule("TB_GN_DIALOG", ATTR_DIALOGLAYOUTNAME)]
        public string DialogLayoutName
        {
            get
            {
                return GetObject<string>(ATTR_DIALOGLAYOUTNAME);
            }
            set
            {
                this[ATTR_DIALOGLAYOUTNAME] = value;
            }
        }

        /// <summary>
        /// Gets all DialogDetails.
        /// </summary>
        /// <value>The DialogDetails.</value>
        public DialogDetailList DialogDetails
        {
            get
            {
                // The list is created lazily: no list object exists until the first read of this
                // property. CompareExchange stores the new list only if the field is still null.
                // If another thread stored one first, that stored list is returned and the freshly
                // built one is dropped, so every caller sees the same instance.
                DialogDetailList value = this.dialogDetails;
                if (value == null)
                {
                    value = new DialogDetailList(this);
                    // Example: two threads both see null and each build a list. The first
                    // CompareExchange returns null and keeps its own list, and the second gets
                    // that first list back through storedList.
                    DialogDetailList storedList = System.Threading.Interlocked.CompareExchange<DialogDetailList>(ref this.dialogDetails, value, null);
                    if (storedList != null)
                    {
                        value = storedList;
                    }
                }
                return value;
            }
        }
        /// <summary>
        /// Gets all DialogFilters.
        /// </summary>
        /// <value>The DialogFilters.</value>
        public DialogFilterList DialogFilters
        {
            get
            {
                DialogFilterList value = this.dialogFilters;
                if (value == null)
                {
                    // Each child list is constructed with this dialog as its owner, using the same
                    // create-then-CompareExchange pattern as DialogDetails.
                    value = new DialogFilterList(this);
                    DialogFilterList storedList = System.Threading.Interlocked.CompareExchange<DialogFilterList>(ref this.dialogFilters, value, null);
                    if (storedList != null)
                    {
                        value = storedList;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Gets all DialogHighlights.
        /// </summary>
        /// <value>The DialogHighlights.</value>
        public DialogHighlightList DialogHighlights
        {
            get
            {
                DialogHighlightList value = this.dialogHighlights;
                if (value == null)
                {
                    // Highlights, script codes, machine users, users, projections and user-group
                    // links all follow this same lazy pattern, each in its own field.
                    value = new DialogHighlightList(this);
                    DialogHighlightList storedList = System.Threading.Interlocked.CompareExchange<DialogHighlightList>(ref this.dialogHighlights, value, null);
                    if (storedList != null)
                    {
                        value = storedList;
                    }
                }
                return value;
            }
        }
        /// <summary>
        /// Gets all DialogScriptcodes.
        /// </summary>
        /// <value>The DialogScriptcodes.</value>
        public DialogScriptcodeList DialogScriptcodes
        {
            get
            {
                DialogScriptcodeList value = this.dialogScriptcodes;
                if (value == null)
                {
                    value = new DialogScriptcodeList(this);
                    DialogScriptcodeList storedList = System.Threading.Interlocked.CompareExchange<DialogScriptcodeList>(ref this.dialogScriptcodes, value, null);
                    if (storedList != null)
                    {
                        value = storedList;
                    }
                }
                return value;
            }
        }
        /// <summary>
        /// Gets all DialogMachineUsers.
        /// </summary>
        /// <value>The DialogMachineUsers.</value>
        public DialogMachineUserList DialogMachineUsers
        {
            get
            {
                DialogMachineUserList value = this.dialogMachineUsers;
                if (value == null)
                {
                    value = new DialogMachineUserList(this);
                    DialogMachineUserList storedList = System.Threading.Interlocked.CompareExchange<DialogMachineUserList>(ref this.dialogMachineUsers, value, null);
                    if (storedList != null)
                    {
                        value = storedList;
                    }
                }
                return value;
            }
        }
        /// <summary>
        /// Gets all DialogUsers.
        /// </summary>
        /// <value>The DialogUsers.</value>
        public DialogUserList DialogUsers
        {
            get
            {
                DialogUserList value = this.dialogUsers;
                if (value == null)
                {
                    value = new DialogUserList(this);
                    DialogUserList storedList = System.Threading.Interlocked.CompareExchange<DialogUserList>(ref this.dialogUsers, value, null);
                    if (storedList != null)
                    {
                        value = storedList;
                    }
                }
                return value;
            }
        }
        /// <summary>
        /// Gets all DialogProjections.
        /// </summary>
        /// <value>The DialogProjections.</value>
        public DialogProjectionList DialogProjections
        {
            get
            {
                DialogProjectionList value = this.dialogProjections;
                if (value == null)
                {
                    value = new DialogProjectionList(this);
                    DialogProjectionList storedList = System.Threading.Interlocked.CompareExchange<DialogProjectionList>(ref this.dialogProjections, value, null);
                    if (storedList != null)
                    {
                        value = storedList;
                    }
                }
                return value;
            }
        }
        /// <summary>
        /// Gets all Controls.
        /// </summary>
        /// <value>The Controls.</value>
        public ControlList Controls
        {
            get
            {
                // This uses the same lazy creation as DialogDetails. UpdateDialog relies on this
                // getter having run, because it later calls AddControl on the controls field
                // directly, and reading Controls earlier in the same loop iteration is what sets
                // that field.
                ControlList value = this.controls;
                if (value == null)
                {
                    value = new ControlList(this);
                    ControlList storedList = System.Threading.Interlocked.CompareExchange<ControlList>(ref this.controls, value, null);
                    if (storedList != null)
                    {
                        value = storedList;
                    }
                }
                return value;
            }
        }
        /// <summary>
        /// Get the related DialogBar object
        /// </summary>
        public DialogBar ToolBar
        {
            get
            {
                // ToolbarId is a non-nullable long that reads 0 when unset, so id always has a
                // value here. Whether a DialogBar comes back therefore rests on Collection being a
                // DialogList, whose DialogBars are indexed by the stored id; a dialog outside a
                // DialogList gets null.
                long? id = this.ToolbarId;
                //dialogbar found
                if (id.HasValue && this.Collection is DialogList) return ((DialogList)this.Collection).DialogBars[id.Value];
                else return null;
            }
        }
        /// <summary>
        /// Gets all UsergroupDialogs.
        /// </summary>
        /// <value>The UsergroupDialogs.</value>
        public UsergroupDialogList UsergroupDialogs
        {
            get
            {
                UsergroupDialogList value = this.usergroupDialogs;
                if (value == null)
                {
                    value = new UsergroupDialogList(this);
                    UsergroupDialogList storedList = System.Threading.Interlocked.CompareExchange<UsergroupDialogList>(ref this.usergroupDialogs, value, null);
                    if (storedList != null)
                    {
                        value = storedList;
                    }
                }
                return value;
            }
        }

        internal TBConnection Connection
        {
            get
            {
                return this.connection;
            }
        }

        /// <summary>
        /// Returns the featureclass for this dialog.
        /// </summary>
        public FeatureClass FeatureClass
        {
            get
            {
                // Looks up the feature class by TableName. Elsewhere in this class the same
                // indexer is null-checked, so a dialog over a domain or another non-feature table
                // can yield null here.
                return Connection.FeatureClasses[this.TableName];
            }
        }
        #endregion Properties

        #region Internal methods
        /// <summary>
        /// Creates a dialog with the given name.
        /// </summary>
        internal static Dialog CreateDialog(string dialogName, string dialogLayoutName, TBConnection connection, DialogList dialogList)
        {
            // Check if the dialog already exists. If so throw an exception
            if (DialogList.DialogExists(dialogName, connection) == true)
            {
                // The name is checked with DialogList.DialogExists through the connection before
                // anything else happens, so a duplicate name fails before any row is added to
                // dialogList.
                throw new System.ArgumentException("Dialog with this name already exists", "dialogName");
            }
            Dialog dataDialogRow = new Dialog(connection);
            // The empty row is added to dialogList first; every later setter and the Update call
            // act on that row.
            dialogList.AddDialog(dataDialogRow);

            dataDialogRow.DialogName = dialogName;
			
			// The first # is the separator for FeatureClass
			if (dialogName.Contains("#")) {
            	// Only the text after the first '#' becomes the table name. Example:
            	// 'LAYOUT_A#WATER_PIPE' gives TableName 'WATER_PIPE', and 'A#B#C' gives 'B#C',
            	// because IndexOf finds the first '#'.
            	dataDialogRow.TableName = dialogName.Substring(dialogName.IndexOf('#') + 1);
			} else { 
				// Without a '#', the dialog name itself serves as the table name.
				dataDialogRow.TableName = dialogName;
			}
            dataDialogRow.DialogLayoutName = dialogLayoutName;
            // The caption comes from the first source that applies: the feature class caption,
            // then the domain caption, then a title-cased table name.
            if (connection.FeatureClasses[dataDialogRow.TableName] != null)
            {
                dataDialogRow.Caption = connection.FeatureClasses.Get(dataDialogRow.TableName).Caption;
            }
            else if (connection.Domains[dataDialogRow.TableName] != null)
            {
                dataDialogRow.Caption = connection.Domains[dataDialogRow.TableName].Caption;
            }
            else
            {
                // Example: 'WATER_PIPE' becomes 'Water_pipe' and 'x' becomes 'X'. ToUpper and
                // ToLower use the current culture here.
                if (dataDialogRow.TableName.Length == 1)
                    dataDialogRow.Caption = dataDialogRow.TableName.Substring(0, 1).ToUpper();
                else
                    dataDialogRow.Caption = dataDialogRow.TableName.Substring(0, 1).ToUpper()
                        + dataDialogRow.TableName.Substring(1).ToLower();
            }

            // RegisterNames holds register names, each followed by RegisterNameSeparator. A new
            // dialog starts with exactly one entry, the default register name from the resources
            // followed by ';'.
            dataDialogRow.RegisterNames = Resources.GenericFormsDefaultRegisterName + RegisterNameSeparator;
            // The default geometry is 700 wide by 500 high at position 0,0, undocked, with a
            // detail area of height 100. Tabs are visible, and automatic tab and grid order are
            // on.
            dataDialogRow.DefaultHeight = 500;
            dataDialogRow.DefaultWidth = 700;
            dataDialogRow.DefaultTabsVisible = true;
            dataDialogRow.AutoTabOrder = true;
            dataDialogRow.AutoGridOrder = true;
            dataDialogRow.DetailHeight = 100;
            dataDialogRow.TabgroupSuspend = "|";
            dataDialogRow.DefaultTop = 0;
            dataDialogRow.DefaultLeft = 0;
            dataDialogRow.Startmode = 0;
            dataDialogRow.DefaultMode = 1;
            dataDialogRow.DefaultIsDocked = false;
            dataDialogRow.DefaultTab = 1; // first tab

            // The toolbar is chosen as follows. A label feature class gets the label toolbar, any
            // other feature class the feature toolbar, a domain the domain toolbar, and every
            // other table the unknown toolbar. Each is resolved from its resource name through
            // DialogBarList.GetToolBarId.
            long toolbarId;
            if (connection.FeatureClasses[dataDialogRow.TableName] != null)
            {
                FeatureClassType type = connection.FeatureClasses.Get(dataDialogRow.TableName).Type;
                if (type == FeatureClassType.Label)
                    toolbarId = DialogBarList.GetToolBarId(Resources.GenericFormsDialogToolbarLabel, connection);
                else
                    toolbarId = DialogBarList.GetToolBarId(Resources.GenericFormsDialogToolbarFeature, connection);
            }
            else if (connection.Domains.Contains(dataDialogRow.TableName))
                toolbarId = DialogBarList.GetToolBarId(Resources.GenericFormsDialogToolbarDomain, connection);
            else
                toolbarId = DialogBarList.GetToolBarId(Resources.GenericFormsDialogToolbarUnknown, connection);

            // If GetToolBarId returns 0, the ToolbarId setter stores null.
            dataDialogRow.ToolbarId = toolbarId;
            // Master and detail field names are set to empty strings rather than left unset.
            dataDialogRow.MasterFieldname = "";
            dataDialogRow.DetailFieldname = "";

            // The row is saved before UpdateDialog runs, so the dialog row already exists when
            // control rows are created for it, as UpdateDialog's opening comment expects.
            dataDialogRow.Update();

            // Passing true marks a new dialog: every generated control gets BaseVisibility true,
            // and the finished layout is left-aligned automatically.
            dataDialogRow.UpdateDialog(true);

            return dataDialogRow;
        }
        #endregion internal methods

        #region private methods
        #region update dialog controls

        /// <summary>
        /// Updates all controls connected to this dialog.
        /// </summary>
        private void UpdateDialog(bool createdNew)
        {
            // The dialog row in TB_GN_DIALOG and all existing control rows in TB_GN_DIALOG_CONTROL
            // have already been created.

            List<string> pseudoColumns = new List<string>()
                {        
                    "TB_DICTIONARY#DIMENSION",						
                    "TB_NET_RESULT#ELEMENT_TYPE",
                    "TB_NET_TRACE_TPL#DIRECTION",
                    "TB_NET_TRACE_TPL#ACTION",
                    "TB_NET_SCOND_DEF#TOPO_TYPE",
					"TB_LABEL_DEF#POSITION_ALONG_OBJECT",
					"TB_SURFACE_DEF#ISLAND_NR"
                };

            // pseudoColumns lists TABLE#COLUMN keys that never become check boxes even when they
            // are one-digit numbers; they get text boxes instead. The table is looked up as a
            // feature class first and, failing that, opened as a plain DBTable by name.
            Table layerTable = connection.FeatureClasses[TableName];
            if (layerTable == null)
            {
                // Dictionary table or other metaTable
                layerTable = new DBTable(Connection, TableName);
            }
            // When the table does not exist, the method returns before any control is added, so
            // UpdateReferenceControls is skipped as well.
            if (layerTable.Exists() == false)
                return;
            // Create a control for every attribute

            foreach (Attribute attribute in layerTable.Attributes)
            {
                // Only the seven types listed below are considered; any other column type creates
                // no control at all.
                switch (attribute.Type)
                {
                    case DataType.Char:
                    case DataType.Date:
                    case DataType.Number:
                    case DataType.NChar:
                    case DataType.NVarchar2:
                    case DataType.Varchar2:
                    case DataType.Geometry:

                        // A column that already has a control with its name gets no new one, so
                        // only columns without a control are processed further.
                        if (Controls[attribute.Name] == null)
                        {
                            switch (attribute.Type)
                            {
                                case DataType.Char:
                                case DataType.Date:
                                case DataType.Number:
                                case DataType.NChar:
                                case DataType.NVarchar2:
                                case DataType.Varchar2:
                                    // This break leaves only the inner switch, and processing
                                    // continues with the relation lookup.
                                    break;
                                case DataType.Geometry:
                                    // Here continue applies to the foreach loop, so geometry
                                    // columns get no control.
                                    continue;
                                default:
                                    continue;
                            }


                            // Relations have to be checked each time a new dialog is build. 
                            // If we would to it while build by the Genericformsproject we couldnt search 
                            // all relations in 1 time
                            StringBuilder detailTables = new StringBuilder("");
                            string detailFieldName = "";
                            // Collects every active relation whose child is this table and whose
                            // child column matches the upper-cased attribute name. Their parent
                            // tables become the lookup source of the new control.
                            foreach (Relation relation in Connection.Relations)
                            {
                                if (relation.Active && relation.ChildTableName == this.TableName && relation.ChildColumnName == attribute.Name.ToUpper())
                                {
                                    // The first parent table is appended alone, and later ones
                                    // follow after a comma.
                                    if (string.Equals("", detailTables.ToString(), System.StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        detailTables.Append(relation.ParentTableName.ToUpper().Trim());
                                    }
                                    else
                                    {
                                        detailTables.Append(",").Append(relation.ParentTableName.ToUpper().Trim());
                                    }
                                    // Only the parent column of the last matching relation is kept
                                    // as the detail field name.
                                    detailFieldName = relation.ParentColumnName.ToUpper().Trim();
                                }
                            }
                            // Example: parents ROADS and RIVERS give 'ROADS,RIVERS', which is
                            // wrapped to '{ROADS,RIVERS}'; a single parent ROADS stays 'ROADS'.
                            if (detailTables.ToString().Contains(","))
                                detailTables.Insert(0, "{").Append("}");
                            // Fill control border with values
                            if (!string.Equals("", detailTables.ToString()))
                            {
                                // Any matching relation turns the column into a combo box bound to
                                // the parent table or tables. This takes precedence over the check
                                // box and text box choices below.
                                ComboBoxControl control = new ComboBoxControl(this);
                                control.Name = attribute.Name;
                                control.Caption = CreateCaption(attribute);
                                control.ColumnName = attribute.Name;
                                control.DetailTable = detailTables.ToString();
                                control.DetailFieldName = detailFieldName;
                                // DetailList starts as the parent key column and may be replaced
                                // by VALUE below.
                                control.DetailList = control.DetailFieldName;
                                control.BaseVisibility = createdNew;
                                // Non-nullable columns become mandatory controls.
                                control.IsMandatory = !(attribute.Nullable);
                                // The table checks run only for a single parent, because a braced
                                // multi-table string names no single table to open.
                                if (!detailTables.ToString().Contains(","))
                                {
                                    DBTable dbTable = new DBTable(connection, control.DetailTable);
                                    if (dbTable.Exists() && dbTable.Attributes.Contains("VALUE"))
                                    {
                                        // Example: a parent ROADS with a VALUE column gets
                                        // DetailList and DetailOrderBy 'VALUE'; without one, both
                                        // stay the parent key column.
                                        control.DetailList = "VALUE";
                                    }
                                    control.DetailOrderBy = control.DetailList;
                                    if (dbTable.Exists())
                                    {
                                        if (dbTable.Attributes.Contains("ACTIVE"))
                                        {
                                            // An ACTIVE column adds the filter ACTIVE=1. An
                                            // existing table without ACTIVE keeps whatever filter
                                            // the control had, and a missing parent table sets the
                                            // filter to an empty string.
                                            control.DetailFilter = "ACTIVE=1";
                                        }
                                    }
                                    else
                                        control.DetailFilter = "";
                                }
                                Controls.AddControl(control);
                            }
                            else
                            {
                                // When Precision = 1 -> add checkbox
                                if (attribute.Precision == 1 && attribute.Type == DataType.Number && !pseudoColumns.Contains(TableName + "#" + attribute.Name))
                                {
                                    // A check box is used only for Number columns with precision 1
                                    // whose TABLE#COLUMN key is not in pseudoColumns. Example:
                                    // TB_LABEL_DEF#POSITION_ALONG_OBJECT with precision 1 still
                                    // becomes a text box.
                                    CheckBoxControl control = new CheckBoxControl(this);
                                    control.Name = attribute.Name;
                                    control.Caption = CreateCaption(attribute);
                                    control.ColumnName = attribute.Name;
                                    control.BaseVisibility = createdNew;
                                    control.IsMandatory = !(attribute.Nullable);
                                    Controls.AddControl(control);
                                }
                                else
                                {
                                    // Every remaining column, with no relation and no check box
                                    // match, gets a text box.
                                    TextBoxControl control = new TextBoxControl(this);
                                    control.Name = attribute.Name;
                                    control.Caption = CreateCaption(attribute);
                                    control.ColumnName = attribute.Name;
                                    control.BaseVisibility = createdNew;
                                    // job version have to be updated before you can commit..
                                    if (attribute.Name != "JOB_VERSION")
                                        control.IsMandatory = !(attribute.Nullable);
                                    // Number columns are right-aligned. When they have a positive
                                    // scale, that scale becomes the Precision text: for example,
                                    // scale 2 gives Precision '2', while scale 0 leaves Precision
                                    // untouched.
                                    switch (attribute.Type)
                                    {
                                        case DataType.Number:
                                            control.AlignRight = true;
                                            if (attribute.Scale > 0)
                                                control.Precision = attribute.Scale.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case DataType.Clob:
                                        case DataType.NClob:
                                            control.MultiLine = true;
                                            break;
                                    }

                                    // This uses the controls field directly. The field is already
                                    // set because Controls[attribute.Name] was read earlier in
                                    // this iteration.
                                    controls.AddControl(control);
                                }

                            }
                        }
                        break;
                    default:
                        //Columns with other data types were not rendered as Control at all.
                        break;
                }
            }
            if (createdNew)
            {
                // Now that all controls have been created, optimize the layout.
                Controls.AutoLeftAlign();
            }

            // Reference controls are added after all column controls, and only for tables that
            // exist, since the early return above skips this call.
            UpdateReferenceControls(createdNew);
        }

        /// <summary>
        /// Checks for relations and adds referencecontrols for them
        /// </summary>
        /// <param name="createdNew"></param>
        private void UpdateReferenceControls(bool createdNew)
        {
            // Scans every logical topology and, within it, every connectivity definition whose
            // feature class exists. For each one it considers every active relation that has this
            // table as parent and whose child table is not that feature class.
            foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in Connection.Topologies)
            {
                if (topology.Type == TopologyType.Logical)
                {
                    foreach (Autodesk.Map.IM.Data.Doc.Topologies.TopologyDef topologyDef in topology.TopologyDefs)
                    {
                        if (topologyDef.DefType == Autodesk.Map.IM.Data.Doc.Topologies.TopologyDef.DefTypeEnum.Connectivity)
                        {

                            long featureClassId = topologyDef.FeatureClassID;
                            if (Connection.FeatureClasses[featureClassId] != null)
                            {
                                // tabLabel is the name of the connectivity feature class;
                                // relations whose child is that feature class are left out below.
                                string tabLabel = Connection.FeatureClasses.Get(featureClassId).Name;
                                foreach (Relation relation in Connection.Relations)
                                {
                                    // ParentTableName and ChildTableName are upper-cased before
                                    // the comparison, while TableName and tabLabel are compared as
                                    // stored.
                                    if (relation.Active && relation.ParentTableName.ToUpper().Equals(TableName) && !relation.ChildTableName.ToUpper().Equals(tabLabel))
                                    {
                                        string labelKeyName = relation.ParentColumnName;
                                        string labelFieldName = relation.ChildColumnName;
                                        string labelTable = relation.ChildTableName;
                                        // The same relation can be reached once for each
                                        // connectivity definition. An existing reference control
                                        // with the same detail field, detail table and master
                                        // field therefore suppresses another one.
                                        bool alreadyIn = false;

                                        //check whether it is already there
                                        foreach (Control control in this.controls)
                                        {
                                            if (control is ReferenceControl)
                                            {
                                                ReferenceControl testControl = (ReferenceControl)control;
                                                if (testControl.DetailFieldName.Equals(labelFieldName) && testControl.DetailTable.Equals(labelTable) && testControl.MasterFieldName.Equals(labelKeyName))
                                                {
                                                    alreadyIn = true;

                                                }
                                            }
                                        }
                                        if (!alreadyIn)
                                        {
                                            string filter = "";
                                            DBTable labelFeatureClass = new DBTable(Connection, labelTable);
                                            // The child table gets the filter ACTIVE=1 when it
                                            // exists and has an ACTIVE column, matched without
                                            // regard to case by upper-casing; otherwise the filter
                                            // stays empty.
                                            if (labelFeatureClass.Exists())
                                            {
                                                foreach (Attribute attr in labelFeatureClass.Attributes)
                                                {
                                                    if (attr.Name.ToUpper().Equals("ACTIVE"))
                                                    {
                                                        filter = "ACTIVE=1";
                                                    }
                                                }
                                            }

                                            ReferenceControl control = new ReferenceControl(this);
                                            // Names use the prefix '$REF_' plus the child table
                                            // name, for example '$REF_ROADS'.
                                            control.Name = "$REF_" + labelTable;
                                            if (!string.IsNullOrEmpty(labelTable) && labelTable.Length > 1)
                                            {
                                                // Example: 'ROADS' yields the caption 'Roads:' and
                                                // 'R' yields 'R:'. An empty child table name leaves
                                                // Caption unset.
                                                control.Caption = labelTable.Substring(0, 1).ToUpper() + labelTable.Substring(1).ToLower() + ":";
                                            }
                                            else if (labelTable.Length == 1)
                                            {
                                                control.Caption = labelTable.ToUpper() + ":";
                                            }
                                            control.BaseVisibility = createdNew;
                                            control.DetailFieldName = labelFieldName;
                                            control.DetailFilter = filter;
                                            control.DetailTable = labelTable;
                                            // The parent column becomes the master field and the
                                            // child column the detail field, linking this dialog's
                                            // row to the matching child rows.
                                            control.MasterFieldName = labelKeyName;
                                            Controls.AddControl(control);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create a caption, based on attribute values for Name and Caption.
        /// </summary>
        private static string CreateCaption(Attribute attribute)
        {
            // When the caption equals the name, the name is title-cased: 'STREET_NAME' gives
            // 'Street_name:' and 'X' gives 'X:'. Otherwise the stored caption is used as is, so
            // 'Street name' gives 'Street name:'.
            if (attribute.Name == attribute.Caption)
            {
                if (attribute.Name.Length == 1)
                    return attribute.Name.Substring(0, 1).ToUpper() + ":";
                else
                    return attribute.Name.Substring(0, 1).ToUpper() + attribute.Name.Substring(1).ToLower() + ":";
            }
            else
            {
                return attribute.Caption + ":";
            }
        }
        #endregion update dialog controls

        /// <summary>
        /// Fill list in the right order
        /// </summary>
        /// <returns>Empty or filled list(filled by priority/GridOrderIndex)</returns>
        public List<Control> GetControlsOrdered()
        {
            // Builds one bucket per distinct priority, in first-seen order, with priorityIds and
            // middleList kept parallel by index. Controls without a priority are left out of the
            // result entirely.
            List<Control> returnList = new List<Control>();

            List<long> priorityIds = new List<long>();
            List<List<Control>> middleList = new List<List<Control>>();

            foreach (Control control in this.Controls)
            {
                //only controls with a priority
                if(control.Priority.HasValue)
                {
                    //if not already assigned
                    if(!priorityIds.Contains(control.Priority.Value))
                    {
                        priorityIds.Add(control.Priority.Value);
                        middleList.Add(new List<Control>() { control });
                    }

                    //if already assigned
                    else
                    {
                        //found id of prioritylist
                        int? prioListIndex = null;
                        // Finds the bucket index for a priority already seen; the Contains check
                        // above guarantees a match.
                        for (int i=0; i< priorityIds.Count; i++)
                        {
                            if (priorityIds[i] == control.Priority.Value)
                            {
                                prioListIndex = i;
                                break;
                            }
                        }
                        if (prioListIndex.HasValue)
                        {
                            middleList[prioListIndex.Value].Add(control);
                        }
                    }
                }
            }

            // Array.Sort with a keys array and an items array sorts the priorities ascending and
            // moves each bucket along with its key. Example: controls a(3), b(1), c(3) give
            // priorityIds [3,1] and buckets [[a,c],[b]], which become [1,3] and [[b],[a,c]].
            Array priorities = priorityIds.ToArray();
            Array controlBuckets = middleList.ToArray();

            Array.Sort(priorities, controlBuckets);
            // Each bucket is then sorted in place with ControlComparer, so the order within one
            // priority comes from that comparer.
            foreach (List<Control> list in controlBuckets)
            {
                //the list is sorted by priority ASC, with the comparer the controls of each priority are sorted too.
                list.Sort(new ControlComparer() as System.Collections.Generic.IComparer<Control>);
            }

            // now list is sorted and only need by orderindex
            foreach (List<Control> intermediateList in controlBuckets)
            {
                // Buckets are joined in ascending priority. In the example above the result is b,
                // followed by a and c in comparer order.
                foreach (Control control in intermediateList)
                {
                    returnList.Add(control);
                }
            }

            // The list is empty when no control has a priority.
            return returnList;
        }

        #endregion private methods
    }
}
