using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    /// One user's saved layout for a FlyIn window: dock state, order, size and position, plus the
    /// parent window and the user. The numeric fields read 0 when not set, and ID reads -1.
    /// </summary>
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_ALWAYSONTOP, typeof(bool))]
    [Field(ATTR_DOCKSTATE, typeof(int))]
    [Field(ATTR_FLYHEIGHT, typeof(long))]
    [Field(ATTR_NAME, typeof(string))]
    [Field(ATTR_ORDERINDEX, typeof(long))]
    [Field(ATTR_PARENTFLYIN, typeof(string))]
    [Field(ATTR_USERID, typeof(string))]
    [Field(ATTR_WINHEIGHT, typeof(long))]
    [Field(ATTR_WINWIDTH, typeof(long))]
    [Field(ATTR_WINTOP, typeof(long))]
    [Field(ATTR_WINLEFT, typeof(long))]
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    public class FlyInUser : MetaDataEntry, IEquatable<FlyInUser>
    {
        /// <summary>
        /// Column names. These constant names do not always match the columns, for example
        /// ATTR_FLYHEIGHT maps to "FLY_HEIGHT".
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_ALWAYSONTOP = "ALWAYSONTOP";
        public const string ATTR_DOCKSTATE = "DOCKSTATE";
        public const string ATTR_FLYHEIGHT = "FLY_HEIGHT";
        public const string ATTR_NAME = "NAME";
        public const string ATTR_ORDERINDEX = "ORDER_INDEX";
        public const string ATTR_PARENTFLYIN = "PARENT_FLYIN";
        public const string ATTR_USERID = "USER_ID";
        public const string ATTR_WINHEIGHT = "WIN_HEIGHT";
        public const string ATTR_WINWIDTH = "WIN_WIDTH";
        public const string ATTR_WINLEFT = "WIN_LEFT";
        public const string ATTR_WINTOP = "WIN_TOP";

        /// <summary>
        /// Parameterless, for the list's factory.
        /// </summary>
        public FlyInUser()
        {
        }

        #region IEquatable Members
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// Returns true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param>
        public bool Equals(FlyInUser other)
        {
            if (other == null)
                return false;

            // Equality by ID read as a string; with no ID, only the same reference is equal.
            var id1 = GetObject<string>(ATTR_ID);
            var id2 = other.GetObject<string>(ATTR_ID);
            if (id1 != null && id2 != null)
            {
                return id1.Equals(id2);
            }
            return ReferenceEquals(this, other);
        }
        #endregion

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// Returns true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            return Equals(obj as FlyInUser);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current .
        /// </returns>
        public override int GetHashCode()
        {
            // Unsaved entries share the hash of -1.
            return ID.GetHashCode();
        }

        #region Properties

        ///<summary>
        /// ID of the FlyInUser.
        ///<para>Does not have a setter because this is an Auto-ID</para>
        ///</summary>
        public long ID
        {
            get { return GetValueType<long>(ATTR_ID, -1); }
        }
        /// <summary>
        /// Reads as an empty string when not set.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_NAME)]
        public string Name
        {
            get { return GetObject<string>(ATTR_NAME, ""); }
            set { this[ATTR_NAME] = value; }
        }
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_ALWAYSONTOP)]
        public bool AlwaysOnTop
        {
            get { return GetValueType<bool>(ATTR_ALWAYSONTOP, false); }
            set { this[ATTR_ALWAYSONTOP] = value; }
        }
        /// <summary>
        /// The property is named DocState while the column is DOCKSTATE. The value is an int with
        /// no range check here, and reads 0 when not set.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_DOCKSTATE)]
        public int DocState
        {
            get { return GetValueType<int>(ATTR_DOCKSTATE, 0); }
            set { this[ATTR_DOCKSTATE] = value; }
        }
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_FLYHEIGHT)]
        public long FlyHeight
        {
            get { return GetValueType<long>(ATTR_FLYHEIGHT, 0); }
            set { this[ATTR_FLYHEIGHT] = value; }
        }
        /// <summary>
        /// Position in the ordering; reads 0 when not set, so unset entries tie.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_ORDERINDEX)]
        public long OrderIndex
        {
            get { return GetValueType<long>(ATTR_ORDERINDEX, 0); }
            set { this[ATTR_ORDERINDEX] = value; }
        }
        /// <summary>
        /// Held as a string, not a FlyIn ID of type long; reads as an empty string when not set.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_PARENTFLYIN)]
        public string ParentFlyIn
        {
            get { return GetObject<string>(ATTR_PARENTFLYIN, ""); }
            set { this[ATTR_PARENTFLYIN] = value; }
        }
        /// <summary>
        /// User ID kept as a string; reads as an empty string when not set.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_USERID)]
        public string UserId
        {
            get { return GetObject<string>(ATTR_USERID, ""); }
            set { this[ATTR_USERID] = value; }
        }
        /// <summary>
        /// The window geometry values are long with no range check, and read 0 when not set.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_WINHEIGHT)]
        public long WindowHeight
        {
            get { return GetValueType<long>(ATTR_WINHEIGHT, 0); }
            set { this[ATTR_WINHEIGHT] = value; }
        }
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_WINWIDTH)]
        public long WindowWidth
        {
            get { return GetValueType<long>(ATTR_WINWIDTH, 0); }
            set { this[ATTR_WINWIDTH] = value; }
        }
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_WINTOP)]
        public long WindowTop
        {
            get { return GetValueType<long>(ATTR_WINTOP, 0); }
            set { this[ATTR_WINTOP] = value; }
        }
        [AttributeValidationRule("TB_GN_FLYIN_USER", ATTR_WINLEFT)]
        public long WindowLeft
        {
            get { return GetValueType<long>(ATTR_WINLEFT, 0); }
            set { this[ATTR_WINLEFT] = value; }
        }
        #endregion
    }

    ///<summary>
    /// List of customized user FlyIn window heights and widths.
    ///</summary>
    public class FlyInUserList : MetaDataList<FlyInUser>
    {
        /// <summary>
        /// Table holding per-user window layouts.
        /// </summary>
        public const string TABLE_NAME = "TB_GN_FLYIN_USER";

        /// <summary>
        /// Created once from the connection in the constructor.
        /// </summary>
        [NotNull]
        private readonly DBTable table;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlyInUserList"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c>.</exception>
        public FlyInUserList([NotNull]Provider.Connection connection)
            : base(() => new FlyInUser())
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            table = new DBTable(connection, TABLE_NAME);
        }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        [NotNull]
        protected override Table Table
        {
            get { return table; }
        }
    }
}
