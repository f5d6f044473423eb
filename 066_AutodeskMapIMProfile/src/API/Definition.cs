/*
 * Wraps one row of the TB_PROFILE_DEFINITION table as typed, nullable properties that read and
 * write straight on the underlying row, so there is no separate field state to copy back. String
 * getters turn DBNull into an empty string, and numeric and boolean getters turn it into null.
 * Details are loaded lazily through DefinitionDao using a foreign-key condition and cached until a
 * new row is assigned, because the DataRow setter calls ResetAllFields. Loading by ID goes through
 * DefinitionDao.LoadByID, which throws BadDataStructureException when no row matches.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Profile.Exceptions;
using Autodesk.Map.IM.Profile.Properties;

namespace Autodesk.Map.IM.Profile.API
{
    /// <summary>
    /// Provides access to the definition and its definition details and its attributes.
    /// </summary>
    public class Definition : DefinitionDataPrototype
    {
        #region Definition

        /// <summary>
        /// Primary key column; its value is what detail rows store in DefinitionFKColumnName.
        /// </summary>
        internal const string PKColumnName = "ID";
        internal const string UserIDColumnName = "USER_ID";
        internal const string TitleColumnName = "DEFINITION_TITLE";
        internal const string HeightScaleColumnName = "SCALE_FACTOR_HEIGHT";
        internal const string WidthScaleColumnName = "SCALE_FACTOR_LENGTH";
        internal const string OriginDistanceColumnName = "DISTANCE_ORIGIN";
        internal const string OriginHeightColumnName = "Z_ORIGIN";
        internal const string ActiveColumnName = "ACTIVE";

        /// <summary>
        /// Foreign-key column in the detail table that points back to this definition's ID; Details
        /// filters on it.
        /// </summary>
        internal const string DefinitionFKColumnName = "PROFILE_DEFINITION_ID";

        //struct with attribute name/value for adding attributes to profil lines
        public struct Attribute
        {
            /// <summary>
            /// A plain mutable name/value pair; as a struct it is copied on assignment, so changing
            /// a copy does not change the original.
            /// </summary>
            public string Name;
            public string Value;

            public Attribute(string name, string value)
            {
                this.Name = name;
                this.Value = value;
            }
        }
        #endregion

        /// <summary>
        /// Null means the details have not been loaded yet for the current row; Details fills it on
        /// first access.
        /// </summary>
        private List<DefinitionDetail> detailsField;

        #region Constructors

        /// <summary>
        /// Constructs a new definition based on a given definition detail id.
        /// </summary>
        /// <param name="connection">The DataStructureConnection.</param>
        /// <param name="definitionFeatureID">The 
        /// id of a definition feature.</param>
        public Definition(TBConnection connection, string definitionFeatureID)
            : this()
        {
            // The connection is checked first because the DAO below needs it to resolve the table.
            if (connection == null)
            {
                throw new ArgumentNullException(Resources.ConnectionIsNullExceptionMessage);
            }
            this.connectionField = connection;

            // The DAO constructor creates its own throwaway Definition just to read TableName,
            // which the parameterless constructor sets.
            DefinitionDao<Definition> dao = new DefinitionDao<Definition>(this.Connection);
            // Throws BadDataStructureException when the ID has no row; otherwise the loaded row is
            // adopted, and the DataRow setter clears any cached details.
            Definition loadDefinition = dao.LoadByID(definitionFeatureID);
            //set the current DataRow
            this.DataRow = loadDefinition.dataRowField;

        }

        /// <summary>
        /// Constructs a new definition on where even needed information (mainly the configuration settings) 
        /// have to be filled in.
        /// </summary>
        public Definition()
        {
            // The cache is reset before TableName is set; the table name must match what
            // DefinitionDao reads from a fresh instance.
            this.InitializeFields();
            this.TableName = "TB_PROFILE_DEFINITION";
        } 
        #endregion

        #region Public properties

        /// <summary>
        /// An empty string stands for both DBNull and an empty value, so a row without a key reads
        /// as "".
        /// </summary>
        public override string ID
        {
            get
            {
                Data.Attribute attribute = this.dataRowField.Attributes[PKColumnName];
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set
            {
                Data.Attribute attribute = this.dataRowField.Attributes[PKColumnName];
                // Null and empty input are both stored as an empty string rather than as a
                // database null.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets/sets the userid of the definition's owner.
        /// </summary>
        public string UserID
        {
            get
            {
                Data.Attribute attribute = this.dataRowField.Attributes[UserIDColumnName];
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set
            {
                Data.Attribute attribute = this.dataRowField.Attributes[UserIDColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// The attribute ties Title to the title column of TB_PROFILE_DEFINITION for the data
        /// validation framework.
        /// </summary>
        [AttributeValidationRule("TB_PROFILE_DEFINITION", TitleColumnName)]
        public string Title
        {
            get
            {
                Data.Attribute attribute = this.dataRowField.Attributes[TitleColumnName];
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set 
            {
                Data.Attribute attribute = this.dataRowField.Attributes[TitleColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
                // Raised after the row is written, so listeners that read Title see the new value.
                this.OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Null on read means the column holds DBNull, and setting null writes a null back; the
        /// same pattern is used by the width, origin distance and origin height factors below.
        /// </summary>
        public double? HeightScaleFactor
        {
            get
            {
                Data.Attribute attribute = this.dataRowField.Attributes[HeightScaleColumnName];
                if (attribute.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return attribute.ValueDouble;
                }
            }
            set
            {
                Data.Attribute attribute = this.dataRowField.Attributes[HeightScaleColumnName];
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
                this.OnPropertyChanged("HeightScaleFactor");
            }
        }

        public double? WidthScaleFactor
        {
            get
            {
                Data.Attribute attribute = this.dataRowField.Attributes[WidthScaleColumnName];
                if (attribute.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return attribute.ValueDouble;
                }
            }
            set
            {
                Data.Attribute attribute = this.dataRowField.Attributes[WidthScaleColumnName];
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
                this.OnPropertyChanged("WidthScaleFactor");
            }
        }

        public double? OriginDistance
        {
            get
            {
                Data.Attribute attribute = this.dataRowField.Attributes[OriginDistanceColumnName];
                if (attribute.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return attribute.ValueDouble;
                }
            }
            set
            {
                Data.Attribute attribute = this.dataRowField.Attributes[OriginDistanceColumnName];
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
                this.OnPropertyChanged("OriginDistance");
            }
        }

        public double? OriginHeight
        {
            get
            {
                Data.Attribute attribute = this.dataRowField.Attributes[OriginHeightColumnName];
                if (attribute.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return attribute.ValueDouble;
                }
            }
            set
            {
                Data.Attribute attribute = this.dataRowField.Attributes[OriginHeightColumnName];
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
                this.OnPropertyChanged("OriginHeight");
            }
        }

        /// <summary>
        /// A tri-state flag in which null means DBNull; DefinitionDao.LoadAll(false) keeps only
        /// rows whose ACTIVE equals 1.
        /// </summary>
        public bool? Active
        {
            get
            {
                Data.Attribute attribute = this.dataRowField.Attributes[ActiveColumnName];
                if (attribute.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return attribute.ValueBool;
                }
            }
            set
            {
                Data.Attribute attribute = this.dataRowField.Attributes[ActiveColumnName];
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets the details of a definition.
        /// </summary>
        public List<DefinitionDetail> Details
        {
            get
            {
                // Loads only once, and only when a connection is known; Connection falls back to
                // the row's table connection, and without either this returns null.
                if (this.detailsField == null && this.Connection != null)
                {
                    DefinitionDao<DefinitionDetail> definitionDetailDao = new DefinitionDao<DefinitionDetail>(this.Connection);
                    //define the foreign key condition
                    string fkCondition = string.Format("{0} = '{1}'", DefinitionFKColumnName, this.ID.Replace("'", "''"));
                    //load details with foreign key condition
                    this.detailsField = definitionDetailDao.LoadByCondition(fkCondition);
                }
                // The cached list is returned as is, so rows added to the database later do not
                // appear until a new DataRow is assigned.
                return this.detailsField;
            }
        }
        #endregion

        #region Local settings

        /// <summary>
        /// Groups per-user display options: whether height and width are added, plus easting and
        /// northing values, each nullable to mean unset.
        /// </summary>
        public struct LocalSetting
        {
            public bool? AddHeight;
            public bool? AddWidth;
            public double? Easting;
            public double? Northing;

            /// <summary>
            /// The parameter order (addHeight, northing, addWidth, easting) differs from the field
            /// order, so positional callers must pair height with northing and width with easting.
            /// </summary>
            public LocalSetting(bool? addHeight, double? northing, bool? addWidth, double? easting)
            {
                this.AddHeight = addHeight;
                this.Northing = northing;
                this.AddWidth = addWidth;
                this.Easting = easting;
            }

        }
        #endregion

        #region internal methods
        /// <summary>
        /// Left empty because every property setter writes to dataRowField directly; the DataRow
        /// getter calls this before returning the row.
        /// </summary>
        protected override void CopyAllFieldsToRow()
        {
            //fields are set directly on row
        }

        /// <summary>
        /// Called by the DataRow setter before the new row is stored, so cached details from the
        /// previous row are dropped.
        /// </summary>
        protected override void ResetAllFields()
        {
            this.InitializeFields();
        }
        #endregion

        private void InitializeFields()
        {
            // Clearing to null makes the next Details access query again with the current ID.
            this.detailsField = null;
        }
    }
}
