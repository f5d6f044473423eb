/*
 * Represents one row of TB_GN_INFO_REDIRECT, which ties a feature class table, and optionally one
 * of its columns, to a dialog given by document, table and column name, together with an info
 * filter text. The feature class table name is fixed when the entry is created and is kept both in
 * a field and as a read-only attribute. Equality and the hash code rest on the stored ID, and
 * every string property except the table name reads as an empty string when unset.
 */
using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using SortOrder = Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
	/// <summary>
	/// Stellt die Daten aus der Tabelle TB_GN_INFO_REDIRECT dar.
	/// </summary>
	[DebuggerDisplay("ID = {ID}")]
    [Field(InfoRedirect.ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(InfoRedirect.ATTR_F_TABLE_NAME, typeof(String), IsReadOnly = true)]
    [Field(InfoRedirect.ATTR_F_COLUMN_NAME, typeof(String))]
    [Field(InfoRedirect.ATTR_DIALOG_DOCUMENT_NAME, typeof(String))]
    [Field(InfoRedirect.ATTR_DIALOG_TABLE_NAME, typeof(String))]
    [Field(InfoRedirect.ATTR_DIALOG_COLUMN_NAME, typeof(String))]
    [Field(InfoRedirect.ATTR_INFO_FILTER, typeof(String))]
	public sealed class InfoRedirect : MetaDataEntry, IEquatable<InfoRedirect>
	{
		#region Attribute constants
        /// <summary>Datenbankattribut <b>ID</b> der Tabelle <b>TB_GN_INFO_REDIRECT</b></summary>
		public const string ATTR_ID = "ID" ;
        /// <summary>Datenbankattribut <b>F_TABLE_NAME</b> der Tabelle <b>TB_GN_INFO_REDIRECT</b></summary>
        public const string ATTR_F_TABLE_NAME = "F_TABLE_NAME";
        /// <summary>Datenbankattribut <b>F_COLUMN_NAME</b> der Tabelle <b>TB_GN_INFO_REDIRECT</b></summary>
        public const string ATTR_F_COLUMN_NAME = "F_COLUMN_NAME";
        /// <summary>Datenbankattribut <b>DIALOG_DOCUMENT_NAME</b> der Tabelle <b>TB_GN_INFO_REDIRECT</b></summary>
        public const string ATTR_DIALOG_DOCUMENT_NAME = "DIALOG_DOCUMENT_NAME";
        /// <summary>Datenbankattribut <b>DIALOG_TABLE_NAME</b> der Tabelle <b>TB_GN_INFO_REDIRECT</b></summary>
        public const string ATTR_DIALOG_TABLE_NAME = "DIALOG_TABLE_NAME";
        /// <summary>Datenbankattribut <b>DIALOG_COLUMN_NAME</b> der Tabelle <b>TB_GN_INFO_REDIRECT</b></summary>
        public const string ATTR_DIALOG_COLUMN_NAME = "DIALOG_COLUMN_NAME";
        /// <summary>Datenbankattribut <b>INFO_FILTER</b> der Tabelle <b>TB_GN_INFO_REDIRECT</b></summary>
        public const string ATTR_INFO_FILTER = "INFO_FILTER";
        #endregion

		/// <summary>
		/// Holds the table name passed to the constructor; FeatureClassTableName returns this field
		/// rather than the attribute.
		/// </summary>
		private readonly string featureClassTableName;

		/// <summary>
		/// Creating an entry without a feature class table name always throws, so the constructor
		/// that takes one must be used.
		/// </summary>
		public InfoRedirect()
		{
			throw new NotSupportedException() ;
		}

		/// <summary>
		/// A null table name is rejected. The name is then written both to the field and to the
		/// read-only F_TABLE_NAME attribute.
		/// </summary>
		public InfoRedirect(string featureClassTableName)
		{
			if (featureClassTableName == null)
				throw new ArgumentNullException("featureClassTableName");

			this.featureClassTableName = featureClassTableName ;
			SetReadOnlyValue(ATTR_F_TABLE_NAME, featureClassTableName) ;
		}

		/// <summary>
		/// Two entries are equal only when both carry an ID and the IDs match. A null argument, or
		/// a missing ID on either side, gives false.
		/// </summary>
		public bool Equals(InfoRedirect other)
		{
			if (other == null)
				return false ;

			long? id = GetNullable<Int64>(ATTR_ID) ;
			long? otherId = other.GetNullable<Int64>(ATTR_ID) ;

			if (id != null && otherId != null)
				return id.Value == otherId.Value ;

			return other == null ;
		}

		/// <summary>
		/// An object that is not an InfoRedirect becomes null through the cast and therefore
		/// compares as unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as InfoRedirect) ;
		}

		/// <summary>
		/// Hashes ID, which reads Int64.MinValue while unset, so all entries without an ID share
		/// one hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return ID.GetHashCode() ;
		}

        #region Properties
        /// <summary>
        /// Validated against the F_TABLE_NAME rule, but read from the field that the constructor
        /// set.
        /// </summary>
        [AttributeValidationRule("TB_GN_INFO_REDIRECT", "F_TABLE_NAME")]
        public String FeatureClassTableName
		{
			get
			{
				return featureClassTableName;
			}
		}

        /// <summary>
        /// Reads Int64.MinValue while the ID attribute holds no value.
        /// </summary>
        public Int64 ID
        {
            get
            {
                return GetValueType<Int64>(ATTR_ID, Int64.MinValue);
            }
        }

        /// <summary>
        /// Reads as an empty string rather than null when unset; the dialog and filter properties
        /// below follow the same rule.
        /// </summary>
        [AttributeValidationRule("TB_GN_INFO_REDIRECT", "F_COLUMN_NAME")]
        public String FeatureClassColumnName
        {
            get
            {
                return GetObject<String>(ATTR_F_COLUMN_NAME, "");
            }
            set
            {
                this[ATTR_F_COLUMN_NAME] = value;
            }
        }

        [AttributeValidationRule("TB_GN_INFO_REDIRECT", "DIALOG_DOCUMENT_NAME")]
        public String DialogDocumentName
        {
            get
            {
                return GetObject<String>(ATTR_DIALOG_DOCUMENT_NAME, "");
            }
            set
            {
                this[ATTR_DIALOG_DOCUMENT_NAME] = value;
            }
        }

        [AttributeValidationRule("TB_GN_INFO_REDIRECT", "DIALOG_TABLE_NAME")]
        public String DialogTableName
        {
            get
            {
                return GetObject<String>(ATTR_DIALOG_TABLE_NAME, "");
            }
            set
            {
                this[ATTR_DIALOG_TABLE_NAME] = value;
            }
        }

        [AttributeValidationRule("TB_GN_INFO_REDIRECT", "DIALOG_COLUMN_NAME")]
        public String DialogColumnName
        {
            get
            {
                return GetObject<String>(ATTR_DIALOG_COLUMN_NAME, "");
            }
            set
            {
                this[ATTR_DIALOG_COLUMN_NAME] = value;
            }
        }

        [AttributeValidationRule("TB_GN_INFO_REDIRECT", "INFO_FILTER")]
        public String InfoFilter
        {
            get
            {
                return GetObject<String>(ATTR_INFO_FILTER, "");
            }
            set
            {
                this[ATTR_INFO_FILTER] = value;
            }
        }
        #endregion
	}
}
