/*
 * Represents one saved window placement from TB_FORM_LOCATION: a form name, the user and client
 * identity it belongs to, and its left, top, width and height. Each property reads or writes the
 * attribute of the same name through the MetaDataEntry accessors. FormLocationList uses the NAME
 * index declared on the class to find placements by form name, and the USER_ID index to drop all
 * of one user's placements.
 */
using System;
using Autodesk.Map.IM.Config.Properties;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;
using SortOrder = Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// Only ID is unique and read-only. NAME, USER_ID and CLIENT_IDENTITY are indexed but not
    /// unique, so several rows may share a form name and differ only by user or client.
    /// </summary>
    [Field(FormLocation.ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(FormLocation.ATTR_CLIENT_IDENTITY, typeof(String), HasIndex = true)]
    [Field(FormLocation.ATTR_USER_ID, typeof(String), HasIndex = true)]
    [Field(FormLocation.ATTR_NAME, typeof(String), HasIndex = true)]
    [Field(FormLocation.ATTR_HEIGHT, typeof(Int32))]
    [Field(FormLocation.ATTR_WIDTH, typeof(Int32))]
    [Field(FormLocation.ATTR_LEFT, typeof(Int32))]
    [Field(FormLocation.ATTR_TOP, typeof(Int32))]
    public class FormLocation : MetaDataEntry
    {
        #region Attribute constants
        /// <summary>Datenbankattribut <b>ID</b> der Tabelle <b>TB_FORM_LOCATION</b></summary>
        public const string ATTR_ID = "ID";
        /// <summary>Datenbankattribut <b>CLIENT_IDENTITY</b> der Tabelle <b>TB_FORM_LOCATION</b></summary>
        public const string ATTR_CLIENT_IDENTITY = "CLIENT_IDENTITY";
        /// <summary>Datenbankattribut <b>USER_ID</b> der Tabelle <b>TB_FORM_LOCATION</b></summary>
        public const string ATTR_USER_ID = "USER_ID";
        /// <summary>Datenbankattribut <b>NAME</b> der Tabelle <b>TB_FORM_LOCATION</b></summary>
        public const string ATTR_NAME = "NAME";
        /// <summary>Datenbankattribut <b>HEIGHT</b> der Tabelle <b>TB_FORM_LOCATION</b></summary>
        public const string ATTR_HEIGHT = "HEIGHT";
        /// <summary>Datenbankattribut <b>WIDTH</b> der Tabelle <b>TB_FORM_LOCATION</b></summary>
        public const string ATTR_WIDTH = "WIDTH";
        /// <summary>Datenbankattribut <b>LEFT</b> der Tabelle <b>TB_FORM_LOCATION</b></summary>
        public const string ATTR_LEFT = "LEFT";
        /// <summary>Datenbankattribut <b>TOP</b> der Tabelle <b>TB_FORM_LOCATION</b></summary>
        public const string ATTR_TOP = "TOP";
        #endregion
        #region Properties
        /// <summary>
        /// Entries start empty, and FormLocationList creates its new entries through this
        /// constructor.
        /// </summary>
        public FormLocation()
        {
        }

        /// <summary>
        /// Reads -1 while the ID attribute holds no value.
        /// </summary>
        public Int64 ID
        {
            get
            {
                return GetValueType<Int64>(ATTR_ID, -1);
            }
        }

        /// <summary>
        /// FormLocationList matches this value together with the user, ignoring case in the
        /// invariant culture.
        /// </summary>
        [AttributeValidationRule("TB_FORM_LOCATION", "CLIENT_IDENTITY")]
        public String ClientIdentity
        {
            get
            {
                return GetObject<String>(ATTR_CLIENT_IDENTITY);
            }
            set
            {
                this[ATTR_CLIENT_IDENTITY] = value;
            }
        }

        /// <summary>
        /// The user is kept as a string, not a numeric key, and is matched ignoring case when
        /// looking up a placement.
        /// </summary>
        [AttributeValidationRule("TB_FORM_LOCATION", "USER_ID")]
        public String UserId
        {
            get
            {
                return GetObject<String>(ATTR_USER_ID);
            }
            set
            {
                this[ATTR_USER_ID] = value;
            }
        }

        [AttributeValidationRule("TB_FORM_LOCATION", "NAME")]
        public String Name
        {
            get
            {
                return GetObject<String>(ATTR_NAME);
            }
            set
            {
                this[ATTR_NAME] = value;
            }
        }

        /// <summary>
        /// Position and size read as 0 when their attribute is unset, so an entry with no stored
        /// geometry yields a 0 by 0 rectangle at the origin.
        /// </summary>
        [AttributeValidationRule("TB_FORM_LOCATION", "LEFT")]
        public int Left
        {
            get
            {
                return GetValueType<Int32>(ATTR_LEFT, 0);
            }
            set
            {
                this[ATTR_LEFT] = value;
            }
        }

        [AttributeValidationRule("TB_FORM_LOCATION", "TOP")]
        public int Top
        {
            get
            {
                return GetValueType<Int32>(ATTR_TOP, 0);
            }
            set
            {
                this[ATTR_TOP] = value;
            }
        }

        [AttributeValidationRule("TB_FORM_LOCATION", "WIDTH")]
        public int Width
        {
            get
            {
                return GetValueType<Int32>(ATTR_WIDTH, 0);
            }
            set
            {
                this[ATTR_WIDTH] = value;
            }
        }

        [AttributeValidationRule("TB_FORM_LOCATION", "HEIGHT")]
        public int Height
        {
            get
            {
                return GetValueType<Int32>(ATTR_HEIGHT, 0);
            }
            set
            {
                this[ATTR_HEIGHT] = value;
            }
        }
        #endregion
    }
}
