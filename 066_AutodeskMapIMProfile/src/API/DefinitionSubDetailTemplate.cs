/*
 * Maps one row of the sub-detail template table, using the same column names and read and write
 * rules as DefinitionSubDetail, from which it derives. Its parameterless constructor lets the base
 * constructor set the base table name and then replaces it. The connection constructor checks the
 * connection, loads a separate template instance by ID through DefinitionDao and takes over its
 * row. The class declares its own copies of the base properties over the same columns, and none of
 * its setters raises a change notification.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Profile.Properties;
using System;
using DataAttribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Profile.API
{
    /// <summary>
    /// ID overrides the base property, but the other properties here are declared again without
    /// override, so the version that runs depends on the static type. Through a DefinitionSubDetail
    /// reference the base members run and raise notifications; through this type they do not. Both
    /// versions read and write the same row columns.
    /// </summary>
    internal class DefinitionSubDetailTemplate : DefinitionSubDetail
    {
        /// <summary>
        /// Definition sub-detail initializer.
        /// </summary>
        public DefinitionSubDetailTemplate()
        {
            // Runs after the base constructor, which has already set TB_PROFILE_SUB_DETAIL. For
            // example, new DefinitionSubDetailTemplate() ends with TableName
            // TB_PRO_SUB_DETAIL_TPL.
            TableName = "TB_PRO_SUB_DETAIL_TPL";
        }

        /// <summary>
        /// Constructs a definition sub-detail.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="subDetailID">Sub-detail ID</param>
        public DefinitionSubDetailTemplate(TBConnection connection, string subDetailID) : this()
        {
            // A null connection is rejected before the object takes on any state; the ID is passed
            // on unchecked.
            if (connection == null)
            {
                throw new ArgumentNullException(Resources.ConnectionIsNullExceptionMessage);
            }

            // Stored before the DAO is created from Connection on the next line.
            connectionField = connection;

            // The DAO is typed to this class, so LoadByID returns a template instance rather than
            // a plain sub-detail.
            DefinitionDao<DefinitionSubDetailTemplate> subDetailDao = new DefinitionDao<DefinitionSubDetailTemplate>(Connection);
            DefinitionSubDetailTemplate temp = subDetailDao.LoadByID(subDetailID);
            // Only the loaded row is kept; every property below then works on it.
            DataRow = temp.dataRowField;
        }

        /// <summary>
        /// Gets or sets the ID value of this sub-detail.
        /// </summary>
        public override string ID
        {
            get
            {
                // Overrides the base ID with the same behaviour: DB null reads as an empty string.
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
                // Null or empty input is written as an empty string, with no notification, as in
                // the base.
                DataAttribute idField = this.dataRowField.Attributes[PKColumnName];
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
        /// Gets or sets the user ID value of this sub-detail.
        /// </summary>
        public string UserID
        {
            get
            {
                // DB null reads as an empty string.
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
                // Null or empty input is written as an empty string.
                DataAttribute userIdField = this.dataRowField.Attributes[UserIDColumnName];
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
        /// Gets or sets the title value of this sub-detail.
        /// </summary>
        public string Title
        {
            get
            {
                // Reads the same title column as the base Title, so the inherited ToString, which
                // calls the base Title, still returns this row's title.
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
                // Unlike the base Title setter, this one writes without raising a change
                // notification.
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
        /// Gets or sets the definition detail ID of this sub-detail.
        /// </summary>
        public string DefinitionDetailID
        {
            get
            {
                // DB null reads as an empty string.
                DataAttribute detailIdField = this.dataRowField.Attributes[DetailIDColumnName];
                if (detailIdField.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return detailIdField.ValueString;
                }
            }
            set
            {
                // Null or empty input is written as an empty string.
                DataAttribute detailIdField = this.dataRowField.Attributes[DetailIDColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    detailIdField.Value = value;
                }
                else
                {
                    detailIdField.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the class name of the profile feature.
        /// </summary>
        public string ProfileFeatureClassName
        {
            get
            {
                // DB null reads as an empty string.
                DataAttribute featureClassNameField = this.dataRowField.Attributes[ProfileFeatureClassNameColumnName];
                if (featureClassNameField.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return featureClassNameField.ValueString;
                }
            }
            set
            {
                // Writes without a notification, unlike the base property.
                DataAttribute featureClassNameField = this.dataRowField.Attributes[ProfileFeatureClassNameColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    featureClassNameField.Value = value;
                }
                else
                {
                    featureClassNameField.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the label definition ID value of this sub-detail.
        /// </summary>
        public long? LableDefinitionID
        {
            get
            {
                // DB null reads as null; a stored value is returned as its long.
                DataAttribute lableDefinitionIDField = this.dataRowField.Attributes[LableDefinitionIDColumnName];
                if (lableDefinitionIDField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return lableDefinitionIDField.ValueLong;
                }
            }
            set
            {
                DataAttribute lableDefinitionIDField = this.dataRowField.Attributes[LableDefinitionIDColumnName];
                // Null input passes null to the column, and no notification follows.
                if (value.HasValue)
                {
                    lableDefinitionIDField.Value = value.Value;
                }
                else
                {
                    lableDefinitionIDField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the first local setting of this sub-detail.
        /// </summary>
        public Definition.LocalSetting FirstLocalSetting
        {
            get
            {
                // A fresh LocalSetting is built on each read, so changes to it must be assigned
                // back through the setter to reach the row.
                Definition.LocalSetting localSetting = new Definition.LocalSetting();

                // Each column is read on its own, so a DB null column leaves only that component
                // null.
                DataAttribute field = this.dataRowField.Attributes[FirstEastingColumnName];
                if (field.IsDBNull)
                {
                    localSetting.Easting = null;
                }
                else
                {
                    localSetting.Easting = field.ValueDouble;
                }

                field = this.dataRowField.Attributes[FirstNorthingColumnName];
                if (field.IsDBNull)
                {
                    localSetting.Northing = null;
                }
                else
                {
                    localSetting.Northing = field.ValueDouble;
                }

                // The easting add column maps to AddWidth and the northing add column to
                // AddHeight, matching the base class and the setter below.
                field = this.dataRowField.Attributes[FirstEastingAddColumnName];
                if (field.IsDBNull)
                {
                    localSetting.AddWidth = null;
                }
                else
                {
                    localSetting.AddWidth = field.ValueBool;
                }

                field = this.dataRowField.Attributes[FirstNorthingAddColumnName];
                if (field.IsDBNull)
                {
                    localSetting.AddHeight = null;
                }
                else
                {
                    localSetting.AddHeight = field.ValueBool;
                }

                return localSetting;
            }
            set
            {
                // Writes all four _1 columns in order; a null component writes null to its column.
                DataAttribute field = this.dataRowField.Attributes[FirstEastingColumnName];
                if (value.Easting.HasValue)
                {
                    field.Value = value.Easting.Value;
                }
                else
                {
                    field.Value = null;
                }

                field = this.dataRowField.Attributes[FirstNorthingColumnName];
                if (value.Northing.HasValue)
                {
                    field.Value = value.Northing.Value;
                }
                else
                {
                    field.Value = null;
                }

                field = this.dataRowField.Attributes[FirstEastingAddColumnName];
                if (value.AddWidth.HasValue)
                {
                    field.Value = value.AddWidth.Value;
                }
                else
                {
                    field.Value = null;
                }

                // The setter ends after this last write with no notification, unlike the base
                // FirstLocalSetting.
                field = this.dataRowField.Attributes[FirstNorthingAddColumnName];
                if (value.AddHeight.HasValue)
                {
                    field.Value = value.AddHeight.Value;
                }
                else
                {
                    field.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the second local setting of this sub-detail.
        /// </summary>
        public Definition.LocalSetting SecondLocalSetting
        {
            get
            {
                // Same as FirstLocalSetting but over the _2 columns, again building a fresh object
                // on each read.
                Definition.LocalSetting localSetting = new Definition.LocalSetting();

                DataAttribute field = this.dataRowField.Attributes[SecondEastingColumnName];
                if (field.IsDBNull)
                {
                    localSetting.Easting = null;
                }
                else
                {
                    localSetting.Easting = field.ValueDouble;
                }

                field = this.dataRowField.Attributes[SecondNorthingColumnName];
                if (field.IsDBNull)
                {
                    localSetting.Northing = null;
                }
                else
                {
                    localSetting.Northing = field.ValueDouble;
                }

                // The easting add column maps to AddWidth and the northing add column to
                // AddHeight.
                field = this.dataRowField.Attributes[SecondEastingAddColumnName];
                if (field.IsDBNull)
                {
                    localSetting.AddWidth = null;
                }
                else
                {
                    localSetting.AddWidth = field.ValueBool;
                }

                field = this.dataRowField.Attributes[SecondNorthingAddColumnName];
                if (field.IsDBNull)
                {
                    localSetting.AddHeight = null;
                }
                else
                {
                    localSetting.AddHeight = field.ValueBool;
                }

                return localSetting;
            }
            set
            {
                // Uses the same write order and null handling on the _2 columns, with no
                // notification afterwards.
                DataAttribute field = this.dataRowField.Attributes[SecondEastingColumnName];
                if (value.Easting.HasValue)
                {
                    field.Value = value.Easting.Value;
                }
                else
                {
                    field.Value = null;
                }

                field = this.dataRowField.Attributes[SecondNorthingColumnName];
                if (value.Northing.HasValue)
                {
                    field.Value = value.Northing.Value;
                }
                else
                {
                    field.Value = null;
                }

                field = this.dataRowField.Attributes[SecondEastingAddColumnName];
                if (value.AddWidth.HasValue)
                {
                    field.Value = value.AddWidth.Value;
                }
                else
                {
                    field.Value = null;
                }

                field = this.dataRowField.Attributes[SecondNorthingAddColumnName];
                if (value.AddHeight.HasValue)
                {
                    field.Value = value.AddHeight.Value;
                }
                else
                {
                    field.Value = null;
                }
            }

        }

        /// <summary>
        /// Gets or sets the start easting value of this sub-detail.
        /// </summary>
        public double? StartEasting
        {
            get
            {
                // Shares its column with FirstLocalSetting.Easting. Setting StartEasting to 3.5
                // makes FirstLocalSetting return Easting 3.5.
                DataAttribute startEastingField = this.dataRowField.Attributes[FirstEastingColumnName];
                if (startEastingField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return startEastingField.ValueDouble;
                }
            }
            set
            {
                // Null input writes null, and no notification follows.
                DataAttribute startEastingField = this.dataRowField.Attributes[FirstEastingColumnName];
                if (value.HasValue)
                {
                    startEastingField.Value = value.Value;
                }
                else
                {
                    startEastingField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the start easting flag of this sub-detail.
        /// </summary>
        public bool? AddStartEasting
        {
            get
            {
                // Uses the same column as the AddWidth part of FirstLocalSetting.
                DataAttribute addStartEastingField = this.dataRowField.Attributes[FirstEastingAddColumnName];
                if (addStartEastingField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return addStartEastingField.ValueBool;
                }
            }
            set
            {
                DataAttribute addStartEastingField = this.dataRowField.Attributes[FirstEastingAddColumnName];
                if (value.HasValue)
                {
                    addStartEastingField.Value = value.Value;
                }
                else
                {
                    addStartEastingField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the start northing value of this sub-detail.
        /// </summary>
        public double? StartNorthing
        {
            get
            {
                // Uses the same column as the Northing part of FirstLocalSetting.
                DataAttribute startNorthingField = this.dataRowField.Attributes[FirstNorthingColumnName];
                if (startNorthingField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return startNorthingField.ValueDouble;
                }
            }
            set
            {
                DataAttribute startNorthingField = this.dataRowField.Attributes[FirstNorthingColumnName];
                if (value.HasValue)
                {
                    startNorthingField.Value = value.Value;
                }
                else
                {
                    startNorthingField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the start northing flag of this sub-detail.
        /// </summary>
        public bool? AddStartNorthing
        {
            get
            {
                // Uses the same column as the AddHeight part of FirstLocalSetting.
                DataAttribute addStartNorthingField = this.dataRowField.Attributes[FirstNorthingAddColumnName];
                if (addStartNorthingField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return addStartNorthingField.ValueBool;
                }
            }
            set
            {
                DataAttribute addStartNorthingField = this.dataRowField.Attributes[FirstNorthingAddColumnName];
                if (value.HasValue)
                {
                    addStartNorthingField.Value = value.Value;
                }
                else
                {
                    addStartNorthingField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the end easting value of this sub-detail.
        /// </summary>
        public double? EndEasting
        {
            get
            {
                // Uses the same column as the Easting part of SecondLocalSetting.
                DataAttribute endEastingField = this.dataRowField.Attributes[SecondEastingColumnName];
                if (endEastingField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return endEastingField.ValueDouble;
                }
            }
            set
            {
                DataAttribute endEastingField = this.dataRowField.Attributes[SecondEastingColumnName];
                if (value.HasValue)
                {
                    endEastingField.Value = value.Value;
                }
                else
                {
                    endEastingField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the end easting flag for this sub-detail.
        /// </summary>
        public bool? AddEndEasting
        {
            get
            {
                // Uses the same column as the AddWidth part of SecondLocalSetting.
                DataAttribute addEndEastingField = this.dataRowField.Attributes[SecondEastingAddColumnName];
                if (addEndEastingField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return addEndEastingField.ValueBool;
                }
            }
            set
            {
                DataAttribute addEndEastingField = this.dataRowField.Attributes[SecondEastingAddColumnName];
                if (value.HasValue)
                {
                    addEndEastingField.Value = value.Value;
                }
                else
                {
                    addEndEastingField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the end northing value of this sub-detail.
        /// </summary>
        public double? EndNorthing
        {
            get
            {
                // Uses the same column as the Northing part of SecondLocalSetting.
                DataAttribute endNorthingField = this.dataRowField.Attributes[SecondNorthingColumnName];
                if (endNorthingField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return endNorthingField.ValueDouble;
                }
            }
            set
            {
                DataAttribute endNorthingField = this.dataRowField.Attributes[SecondNorthingColumnName];
                if (value.HasValue)
                {
                    endNorthingField.Value = value.Value;
                }
                else
                {
                    endNorthingField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the end northing flag for this sub-detail.
        /// </summary>
        public bool? AddEndNorthing
        {
            get
            {
                // Uses the same column as the AddHeight part of SecondLocalSetting.
                DataAttribute addEndNorthingField = this.dataRowField.Attributes[SecondNorthingAddColumnName];
                if (addEndNorthingField.IsDBNull)
                {
                    return null;
                }
                else
                {
                    return addEndNorthingField.ValueBool;
                }
            }
            set
            {
                DataAttribute addEndNorthingField = this.dataRowField.Attributes[SecondNorthingAddColumnName];
                if (value.HasValue)
                {
                    addEndNorthingField.Value = value.Value;
                }
                else
                {
                    addEndNorthingField.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the attribute of this sub-detail.
        /// </summary>
        public Definition.Attribute Attribute
        {
            get
            {
                // Built fresh on each read. A DB null name or value comes back as an empty string,
                // never null.
                Definition.Attribute attribute = new Definition.Attribute();

                DataAttribute field = this.dataRowField.Attributes[AttributeNameColumnName];
                if (field.IsDBNull)
                {
                    attribute.Name = string.Empty;
                }
                else
                {
                    attribute.Name = field.ValueString;
                }

                field = this.dataRowField.Attributes[AttributeValueColumnName];
                if (field.IsDBNull)
                {
                    attribute.Value = string.Empty;
                }
                else
                {
                    attribute.Value = field.ValueString;
                }

                return attribute;
            }
            set
            {
                // Name and Value are written independently, with null or empty stored as an empty
                // string. For example, an empty Name with Value "A" stores an empty string and
                // "A".
                DataAttribute field = this.dataRowField.Attributes[AttributeNameColumnName];
                if (!string.IsNullOrEmpty(value.Name))
                {
                    field.Value = value.Name;
                }
                else
                {
                    field.Value = string.Empty;
                }

                field = this.dataRowField.Attributes[AttributeValueColumnName];
                if (!string.IsNullOrEmpty(value.Value))
                {
                    field.Value = value.Value;
                }
                else
                {
                    field.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Copies the fields to the row.
        /// </summary>
        protected override void CopyAllFieldsToRow() { }

        /// <summary>
        /// Resets the fields.
        /// </summary>
        protected override void ResetAllFields() { }
    }
}
