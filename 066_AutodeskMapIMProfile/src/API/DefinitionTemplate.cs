/*
 * Maps one row of the definition template table onto typed properties, reading and writing through
 * dataRowField.Attributes by column names inherited from Definition. The parameterless constructor
 * clears the cached details and sets the table name. The connection constructor chains to it,
 * checks the connection, loads a separate instance by ID through DefinitionDao and takes over its
 * row. Details loads the detail templates whose foreign key matches this ID on first access and
 * keeps them until ResetAllFields clears the cache.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Profile.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using DataAttribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Profile.API
{
    /// <summary>
    /// None of the setters in this class raises a change notification.
    /// </summary>
    internal class DefinitionTemplate : Definition
    {
        #region Private Fields

        /// <summary>
        /// Cache for Details. Null means not loaded yet, and ResetAllFields sets it back to null so
        /// the next read queries again.
        /// </summary>
        private List<DefinitionDetailTemplate> detailsField;
        
        #endregion

        #region Constructors

        /// <summary>
        /// The constructor for Definition class.
        /// </summary>
        /// <param name="connection">The DB connection.</param>
        /// <param name="definitionFeatureID">The definition feature id.</param>
        public DefinitionTemplate(TBConnection connection, string definitionFeatureID) : this()
        {
            // A null connection is rejected before loading; the ID is passed on unchecked.
            if (connection == null)
            {
                throw new ArgumentNullException(Resources.ConnectionIsNullExceptionMessage);
            }

            // Stored before the DAO is created from Connection.
            connectionField = connection;

            DefinitionDao<DefinitionTemplate> definitionDao = new DefinitionDao<DefinitionTemplate>(Connection);
            // Loads a separate instance; only its row is taken over on the next line.
            DefinitionTemplate temp = definitionDao.LoadByID(definitionFeatureID);
            DataRow = temp.dataRowField;
        }

        /// <summary>
        /// Default constructor of Definition Template.
        /// </summary>
        public DefinitionTemplate()
        {
            // Clears the details cache so a new object starts with nothing loaded.
            InitializeFields();
            TableName = "TB_PRO_DEFINITION_TPL";
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// Gets or sets the ID of the Definition Template.
        /// </summary>
        public override string ID
        {
            get
            {
                // A DB null ID reads as an empty string. Details uses this value to build its
                // query.
                DataAttribute idField = this.dataRowField.Attributes[PKColumnName];
                if (idField.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return idField.ValueString;
                }
            }
            set
            {
                DataAttribute idField= this.dataRowField.Attributes[PKColumnName];
                // Null or empty input is written as an empty string.
                if (!string.IsNullOrEmpty(value))
                {
                    idField.Value = value;
                }
                else
                {
                    idField.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the user ID value.
        /// </summary>
        public string UserID
        {
            get
            {
                DataAttribute userIdField = this.dataRowField.Attributes[UserIDColumnName];
                if (userIdField.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return userIdField.ValueString;
                }
            }
            set
            {
                DataAttribute userIdField= this.dataRowField.Attributes[UserIDColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    userIdField.Value = value;
                }
                else
                {
                    userIdField.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the title value.
        /// </summary>
        [AttributeValidationRule("TB_PRO_DEFINITION_TPL", "DEFINITION_TITLE")]
        public string Title
        {
            get
            {
                // A DB null title reads as an empty string.
                DataAttribute titleField = this.dataRowField.Attributes[TitleColumnName];
                if (titleField.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return titleField.ValueString;
                }
            }
            set
            {
                DataAttribute titleField = this.dataRowField.Attributes[TitleColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    titleField.Value = value;
                }
                else
                {
                    titleField.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the height scale factor value.
        /// </summary>
        public double? HeightScaleFactor
        {
            get
            {
                // The scale factors and origin values all map DB null to null on read and write
                // null for null input.
                DataAttribute heightScaleField = this.dataRowField.Attributes[HeightScaleColumnName];
                if (heightScaleField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return heightScaleField.ValueDouble;
                }
            }
            set
            {
                DataAttribute heightScaleField = this.dataRowField.Attributes[HeightScaleColumnName];
                if (value.HasValue)
                {
                    heightScaleField.Value = value.Value;
                }
                else
                {
                    heightScaleField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the width scale factor value.
        /// </summary>
        public double? WidthScaleFactor
        {
            get
            {
                DataAttribute widthScaleField = this.dataRowField.Attributes[WidthScaleColumnName];
                if (widthScaleField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return widthScaleField.ValueDouble;
                }
            }
            set
            {
                DataAttribute widthScaleField = this.dataRowField.Attributes[WidthScaleColumnName];
                if (value.HasValue)
                {
                    widthScaleField.Value = value.Value;
                }
                else
                {
                    widthScaleField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the origin distance value.
        /// </summary>
        public double? OriginDistance
        {
            get
            {
                DataAttribute originDistanceField = this.dataRowField.Attributes[OriginDistanceColumnName];
                if (originDistanceField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return originDistanceField.ValueDouble;
                }
            }
            set
            {
                DataAttribute originDistanceField = this.dataRowField.Attributes[OriginDistanceColumnName];
                if (value.HasValue)
                {
                    originDistanceField.Value = value.Value;
                }
                else
                {
                    originDistanceField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the origin height value.
        /// </summary>
        public double? OriginHeight
        {
            get
            {
                DataAttribute originHeightField = this.dataRowField.Attributes[OriginHeightColumnName];
                if (originHeightField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return originHeightField.ValueDouble;
                }
            }
            set
            {
                DataAttribute originHeightField = this.dataRowField.Attributes[OriginHeightColumnName];
                if (value.HasValue)
                {
                    originHeightField.Value = value.Value;
                }
                else
                {
                    originHeightField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the active flag value.
        /// </summary>
        public bool? Active
        {
            get
            {
                // DB null reads as null rather than false, so an unset flag is distinct from an
                // inactive one.
                DataAttribute activeField = this.dataRowField.Attributes[ActiveColumnName];
                if (activeField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return activeField.ValueBool;
                }
            }
            set
            {
                DataAttribute activeField = this.dataRowField.Attributes[ActiveColumnName];
                if (value.HasValue)
                {
                    activeField.Value = value.Value;
                }
                else
                {
                    activeField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets the details belonging to this definition lazily.
        /// </summary>
        public ReadOnlyCollection<DefinitionDetailTemplate> Details
        {
            get
            {
                // Loads only once, and only when there is a connection. With no connection the
                // cache stays null and an empty collection is returned, so a later read made with
                // a connection still loads.
                if (detailsField == null && this.Connection != null)
                {
                    DefinitionDao<DefinitionDetailTemplate> definitionDetailDao = new DefinitionDao<DefinitionDetailTemplate>(Connection);
                    // Single quotes in the ID are doubled to keep the literal intact. An ID of
                    // 12'3 gives the condition DefinitionFKColumnName = '12''3'. The ID is read
                    // only at this first load, so a later ID change does not reload until
                    // ResetAllFields runs.
                    string condition = string.Format(DefinitionFKColumnName + " = '{0}'", this.ID.Replace("'", "''"));
                    detailsField = definitionDetailDao.LoadByCondition(condition);
                }

                // Callers get a read-only wrapper over the cached list, so they cannot add or
                // remove details; without a load it wraps a new empty list.
                return (detailsField ?? new List<DefinitionDetailTemplate>()).AsReadOnly();
            }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Copy all the fields to the row.
        /// </summary>
        protected override void CopyAllFieldsToRow() { }

        /// <summary>
        /// Reset field.
        /// </summary>
        protected override void ResetAllFields()
        {
            // Clearing the cache here forces the next Details read to query again.
            InitializeFields();
        }

        #endregion

        #region Private Methods

        private void InitializeFields()
        {
            // Null marks the details as not yet loaded.
            this.detailsField = null;
        }

        #endregion
    }
}
