/*
 * Maps one row of the sub-detail table onto typed properties, reading and writing each value
 * directly through dataRowField.Attributes by column name rather than keeping copies in fields.
 * The parameterless constructor only sets the table name. The connection constructor chains to it,
 * rejects a null connection, loads a second instance by ID through DefinitionDao and takes over
 * that instance's row. String properties read DB null as an empty string and store null or empty
 * input as an empty string; numeric and flag properties map DB null to and from null. The first
 * and second coordinate column groups are exposed twice, as whole LocalSetting values and as
 * single Start and End properties over the same columns.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Profile.Properties;
using System;
using System.Data;
using DataAttribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Profile.API
{
    /// <summary>
    /// Definition sub-detail class.
    /// </summary>
    public class DefinitionSubDetail : DefinitionDataPrototype
    {
        /// <summary>
        /// Column keys used to index dataRowField.Attributes. Every property below reads and writes
        /// only through one or more of these names. The derived template class uses the same names
        /// against its own table, so changing one changes the mapping for both tables.
        /// </summary>
        internal const string PKColumnName = "ID";
        internal const string UserIDColumnName = "USER_ID";
        internal const string TitleColumnName = "SUB_DETAIL_TITLE";
        internal const string DetailIDColumnName = "PROFILE_DETAIL_ID";
        internal const string ProfileFeatureClassNameColumnName = "F_CLASS_NAME_PROFILE";
        internal const string LableDefinitionIDColumnName = "LABEL_DEF_ID";
        /// <summary>
        /// The four _1 columns back two views at once. FirstLocalSetting reads and writes all four
        /// together, while StartEasting, StartNorthing, AddStartEasting and AddStartNorthing each
        /// touch one of them, so a write through either view is seen by the other.
        /// </summary>
        internal const string FirstEastingColumnName = "LOCAL_EASTING_1";
        internal const string FirstNorthingColumnName = "LOCAL_NORTHING_1";
        internal const string FirstEastingAddColumnName = "LOCAL_EASTING_1_ADD_WIDTH";
        internal const string FirstNorthingAddColumnName = "LOCAL_NORTHING_1_ADD_HEIGHT";
        /// <summary>
        /// The _2 columns are shared in the same way by SecondLocalSetting and the EndEasting,
        /// EndNorthing, AddEndEasting and AddEndNorthing properties.
        /// </summary>
        internal const string SecondEastingColumnName = "LOCAL_EASTING_2";
        internal const string SecondNorthingColumnName = "LOCAL_NORTHING_2";
        internal const string SecondEastingAddColumnName = "LOCAL_EASTING_2_ADD_WIDTH";
        internal const string SecondNorthingAddColumnName = "LOCAL_NORTHING_2_ADD_HEIGHT";
        /// <summary>
        /// Only this single name and value column pair is mapped, and only through the Attribute
        /// property.
        /// </summary>
        internal const string AttributeNameColumnName = "SET_ATTRIBUTE_1";
        internal const string AttributeValueColumnName = "SET_VALUE_1";

        /// <summary>
        /// Definition sub-detail initializer.
        /// </summary>
        public DefinitionSubDetail()
        {
            // The table name must be set here because the connection constructor runs this one
            // first, so the name is in place before the load. A derived constructor runs after
            // this one and can replace the name.
            TableName = "TB_PROFILE_SUB_DETAIL";
        }

        /// <summary>
        /// Constructs a definition sub-detail.
        /// </summary>
        /// <param name="connection">The Connection</param>
        /// <param name="subDetailID">Sub-Detail ID</param>
        public DefinitionSubDetail(TBConnection connection, string subDetailID) : this()
        {
            // The connection is checked before any state changes. subDetailID is not checked here
            // and goes to LoadByID unchanged.
            if (connection == null)
            {
                throw new ArgumentNullException(Resources.ConnectionIsNullExceptionMessage);
            }

            // The connection is stored on this object before the DAO is created from Connection on
            // the next line.
            connectionField = connection;
            DefinitionDao<DefinitionSubDetail> subDetailDao = new DefinitionDao<DefinitionSubDetail>(Connection);
            // The load produces a separate instance of this type rather than filling this one.
            DefinitionSubDetail temp = subDetailDao.LoadByID(subDetailID);
            // Only the loaded row is taken over. From here on, every property reads and writes
            // that row, and nothing else from the temporary instance is kept.
            DataRow = temp.dataRowField;
        }

        /// <summary>
        /// Gets or sets the ID value of this Sub-detail.
        /// </summary>
        public override string ID
        {
            get
            {
                // Reads the primary-key column. A DB null comes back as an empty string, so a row
                // without an ID and a row whose ID is empty look the same to callers.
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
                DataAttribute idField = this.dataRowField.Attributes[PKColumnName];
                // Null and empty input are both stored as an empty string, never as null. For
                // example, setting ID to null and reading it back gives an empty string. This
                // setter raises no change notification.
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
                // Follows the same pattern as ID: DB null reads as an empty string.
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
                DataAttribute userIdField = this.dataRowField.Attributes[UserIDColumnName];
                // Null or empty input is stored as an empty string, and no change notification is
                // raised.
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
                // A DB null title reads as an empty string, which is then also what ToString
                // returns.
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
                // Null is turned into an empty string before the write, so this setter never sends
                // null to the column.
                if (!string.IsNullOrEmpty(value))
                {
                    titleField.Value = value;
                }
                else
                {
                    titleField.Value = string.Empty;
                }

                // Raised after the column is written, so a handler that reads Title sees the new
                // value.
                OnPropertyChanged("Title");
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
                // Like UserID, this setter stores null or empty input as an empty string and
                // raises no change notification, unlike Title.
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
                DataAttribute featureClassNameField = this.dataRowField.Attributes[ProfileFeatureClassNameColumnName];
                // Null or empty input is stored as an empty string before the notification below.
                if (!string.IsNullOrEmpty(value))
                {
                    featureClassNameField.Value = value;
                }
                else
                {
                    featureClassNameField.Value = string.Empty;
                }

                // The notification follows the write, as with Title.
                OnPropertyChanged("ProfileFeatureClassName");
            }
        }

        /// <summary>
        /// Gets or sets the label definition ID value of this sub-detail.
        /// </summary>
        public long? LableDefinitionID
        {
            get
            {
                // A DB null is reported as null rather than 0, so callers can tell an unset value
                // from a stored zero.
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
                // A value is written as its long. Null is passed to the column as null, and a
                // later read reports null only if the column then reads as DB null.
                if (value.HasValue)
                {
                    lableDefinitionIDField.Value = value.Value;
                }
                else
                {
                    lableDefinitionIDField.Value = null;
                }

                // Raised on every assignment, including one that writes the value the column
                // already holds.
                OnPropertyChanged("LableDefinitionID");
            }
        }

        /// <summary>
        /// Gets or sets the first local setting of this sub-detail.
        /// </summary>
        public Definition.LocalSetting FirstLocalSetting
        {
            get
            {
                // A new LocalSetting is built on every read, so changing the returned object does
                // not touch the row. After s = FirstLocalSetting; s.Easting = 5, the column keeps
                // its old value until s is assigned back through the setter.
                Definition.LocalSetting localSetting = new Definition.LocalSetting();

                // Each of the four columns is checked on its own, so a partly filled row gives a
                // partly null setting. For example, easting 100.5 with a DB null northing yields
                // Easting 100.5 and Northing null.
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

                // The easting add column feeds AddWidth and the northing add column feeds
                // AddHeight; the setter below uses the same pairing.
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
                // All four columns are written in order, each from its own component. A null
                // component writes null to its column rather than leaving the old value in place.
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

                field = this.dataRowField.Attributes[FirstNorthingAddColumnName];
                if (value.AddHeight.HasValue)
                {
                    field.Value = value.AddHeight.Value;
                }
                else
                {
                    field.Value = null;
                }

                // One notification is raised after all four writes. None is raised for
                // StartEasting or the other Start properties, even though they read the same
                // columns.
                OnPropertyChanged("FirstLocalSetting");
            }
        }

        /// <summary>
        /// Gets or sets the second local setting of this sub-detail.
        /// </summary>
        public Definition.LocalSetting SecondLocalSetting
        {
            get
            {
                // Mirrors FirstLocalSetting over the _2 columns and again builds a fresh object on
                // each read.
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

                // Uses the same pairing as the first setting: the easting add column feeds
                // AddWidth and the northing add column feeds AddHeight.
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
                // Uses the same write order and null handling as the FirstLocalSetting setter, on
                // the _2 columns.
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

                // Only SecondLocalSetting is announced; the End properties that share these
                // columns are not.
                OnPropertyChanged("SecondLocalSetting");
            }
        }

        /// <summary>
        /// Gets or sets the start easting value of this sub-detail.
        /// </summary>
        public double? StartEasting
        {
            get
            {
                // Reads the same column as FirstLocalSetting.Easting. After StartEasting = 12.0,
                // FirstLocalSetting returns Easting 12.0.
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
                DataAttribute startEastingField = this.dataRowField.Attributes[FirstEastingColumnName];
                if (value.HasValue)
                {
                    startEastingField.Value = value.Value;
                }
                else
                {
                    startEastingField.Value = null;
                }

                // Announces only StartEasting, so listeners bound to FirstLocalSetting get no
                // notification for this change.
                OnPropertyChanged("StartEasting");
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

                OnPropertyChanged("AddStartEasting");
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

                OnPropertyChanged("StartNorthing");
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

                OnPropertyChanged("AddStartNorthing");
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

                OnPropertyChanged("EndEasting");
            }
        }

        /// <summary>
        /// Gets or sets the end easting flag of this sub-detail.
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

                OnPropertyChanged("AddEndEasting");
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

                OnPropertyChanged("EndNorthing");
            }
        }

        /// <summary>
        /// Gets or sets the end northing flag of this sub-detail.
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

                OnPropertyChanged("AddEndNorthing");
            }
        }

        /// <summary>
        /// Gets or sets the attribute of this sub-detail.
        /// </summary>
        public Definition.Attribute Attribute
        {
            get
            {
                // Built fresh on every read, so edits to the returned object reach the row only
                // when it is assigned back. Each part comes back as an empty string, never null,
                // when its column is DB null.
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
                // Name and Value are written independently, each with null or empty turned into an
                // empty string. For example, Name "X" with a null Value stores "X" and an empty
                // string. No change notification is raised.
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

        /// <summary>
        /// Returns the title of this sub-detail.
        /// </summary>
        /// <returns>The title.</returns>
        public override string ToString()
        {
            // Returns the Title property, so a sub-detail without a title shows as an empty
            // string.
            return Title;
        }
    }
}
