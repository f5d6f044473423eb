/*
 * Wraps one TB_PROFILE_DETAIL row as a profile detail definition, exposing each column as a typed
 * property that reads from and writes straight into the inherited data row. String columns read
 * back as an empty string when null, and numeric and flag columns read back as null. Most setters
 * raise a change notification named after the property. Up to five name/value attribute pairs are
 * gathered lazily into a cached list, which CopyAllFieldsToRow writes back in order. Sub details
 * are queried on first access by matching this detail's ID, and Interval lives only in memory.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Profile.Properties;

namespace Autodesk.Map.IM.Profile.API
{
    /// <summary>
    /// Represents a detail of a profile definition
    /// </summary>
    public class DefinitionDetail : DefinitionDataPrototype
    {
        /// <summary>
        /// Column names of the row this object wraps. Each property indexes dataRowField.Attributes
        /// with one of these, so every constant must match its database column exactly.
        /// </summary>
        internal const string PKColumnName = "ID";
        internal const string UserIDColumnName = "USER_ID";
        internal const string TitleColumnName = "DETAIL_TITLE";
        internal const string DefinitionFKColumnName = "PROFILE_DEFINITION_ID";
        internal const string ProfileFCColumnName = "F_CLASS_NAME_PROFILE";
        internal const string MainFCColumnName = "F_CLASS_NAME_MAIN";
        internal const string WhereClauseColumnName = "WHERE_CLAUSE_MAIN";
        internal const string SelectStatementColumnName = "SELECT_STATEMENT_GEOM_MAIN";
        /// <summary>
        /// The connection line and the vertical lines each take a feature class name plus one
        /// attribute name/value pair. The _1 suffix is the only such pair this class maps.
        /// </summary>
        internal const string ConnectionLineFCColumnName = "FEAT_CONN_LINE_F_CLASS_NAME";
        internal const string ConnLineAttributeNameColumnName = "FEAT_CONN_LINE_ATTR_1";
        internal const string ConnLineAttributeValueColumnName = "FEAT_CONN_LINE_VALUE_1";
        internal const string VerticalLineFCColumnName = "VERT_CONN_LINE_F_CLASS_NAME";
        internal const string VertLineAttributeNameColumnName = "VERT_CONN_LINE_ATTR_1";
        internal const string VertLineAttributeValueColumnName = "VERT_CONN_LINE_VALUE_1";
        internal const string VertLineOffsetColumnName = "VERT_CONN_LINE_ORIGIN_OFFSET";
        internal const string PolygonFCColumnName = "POLYGON_NEXT_PT_F_CLASS_NAME";
        internal const string PolygonHeightColumnName = "POLYGON_NEXT_PT_HEIGHT";
        internal const string PolygonWhereClauseColumnName = "POLYGON_NEXT_PT_WHERE_CLAUSE";
        internal const string DistanceAttributeColumnName = "DISTANCE_ATTRIBUTE";
        /// <summary>
        /// These are the start (1) and end (2) positions, each with an easting, a northing and one
        /// flag column per axis. The LocalSetting properties and the Start/End properties read
        /// these same eight columns.
        /// </summary>
        internal const string FirstEastingColumnName = "LOCAL_EASTING_1";
        internal const string FirstNorthingColumnName = "LOCAL_NORTHING_1";
        internal const string SecondEastingColumnName = "LOCAL_EASTING_2";
        internal const string SecondNorthingColumnName = "LOCAL_NORTHING_2";
        internal const string FirstEastingAddColumnName = "LOCAL_EASTING_1_ADD_WIDTH";
        internal const string FirstNorthingAddColumnName = "LOCAL_NORTHING_1_ADD_HEIGHT";
        internal const string SecondEastingAddColumnName = "LOCAL_EASTING_2_ADD_WIDTH";
        internal const string SecondNorthingAddColumnName = "LOCAL_NORTHING_2_ADD_HEIGHT";
        internal const string RepeatedDistanceColumnName = "REPEATED_DISTANCE";
        /// <summary>
        /// Five SET_ATTRIBUTE_n/SET_VALUE_n pairs back the Attributes list. The setter maps list
        /// index n-1 to slot n, but the getter skips null slots, so an entry's index can differ
        /// from its slot.
        /// </summary>
        internal const string FirstAttributeNameColumnName = "SET_ATTRIBUTE_1";
        internal const string FirstAttributeValueColumnName = "SET_VALUE_1";
        internal const string SecondAttributeNameColumnName = "SET_ATTRIBUTE_2";
        internal const string SecondAttributeValueColumnName = "SET_VALUE_2";
        internal const string ThirdAttributeNameColumnName = "SET_ATTRIBUTE_3";
        internal const string ThirdAttributeValueColumnName = "SET_VALUE_3";
        internal const string FourthAttributeNameColumnName = "SET_ATTRIBUTE_4";
        internal const string FourthAttributeValueColumnName = "SET_VALUE_4";
        internal const string FifthAttributeNameColumnName = "SET_ATTRIBUTE_5";
        internal const string FifthAttributeValueColumnName = "SET_VALUE_5";
        /// <summary>
        /// Used only by SubDetails, where it names the column in sub detail records that must equal
        /// this detail's ID.
        /// </summary>
        internal const string DetailFKColumnName = "PROFILE_DETAIL_ID";

        /// <summary>
        /// Lazy cache of the extended attributes. Null means not yet built from the row, and
        /// InitializeFields resets it to null so the next read rebuilds it.
        /// </summary>
        private List<Definition.Attribute> attributesField;
        /// <summary>
        /// Lazy cache of loaded sub details. It stays null until the first SubDetails read made
        /// with a connection, and InitializeFields clears it.
        /// </summary>
        private List<DefinitionSubDetail> subDetailsField;
        /// <summary>
        /// Held only in this object with no backing column, so it is never written to the row and
        /// InitializeFields does not reset it.
        /// </summary>
        private double? interval;

        /// <summary>
        /// Gets or sets detail id
        /// </summary>
        public override string ID
        {
            get
            {
                // The column is looked up by name on every access and nothing is cached per
                // property, so each read reflects the row's current value.
                var dataAttributeField = dataRowField.Attributes[PKColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    // A null column reads as an empty string. SubDetails depends on this to build
                    // its condition without a null check.
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[PKColumnName];
                // Null and empty both store string.Empty. Unlike Title, this setter raises no
                // change notification.
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets user id
        /// </summary>
        public string UserID
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[UserIDColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[UserIDColumnName];
                // Like ID and DefinitionID, this setter writes the column without raising a change
                // notification.
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets a profile definition detail title
        /// </summary>
        public string Title
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[TitleColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[TitleColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                // Raised after the column is written. The literal name must stay in step with the
                // property name if the property is renamed.
                OnPropertyChanged("Title");
            }
        }
        /// <summary>
        /// Gets or sets the ID of the related profile definition.
        /// </summary>
        public string DefinitionID
        {
            get
            {
                // Holds the foreign key linking this detail to its parent definition. Nothing here
                // checks that such a definition exists.
                var dataAttributeField = dataRowField.Attributes[DefinitionFKColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[DefinitionFKColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the profile line feature class.
        /// </summary>
        public string ProfileFeatureClassName
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[ProfileFCColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[ProfileFCColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("ProfileFeatureClassName");
            }
        }

        /// <summary>
        /// Gets or sets the name of the feature class from which to pick features.
        /// </summary>
        public string MainFeatureClassName
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[MainFCColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                // Null and empty input give the same stored value, string.Empty. The notification
                // follows the write.
                var dataAttributeField = dataRowField.Attributes[MainFCColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("MainFeatureClassName");
            }
        }

        /// <summary>
        /// Gets or sets the where clause used to select features from the main feature class
        /// </summary>
        public string WhereClause
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[WhereClauseColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                // The clause text is stored and returned exactly as given; this class does not
                // parse or alter it.
                var dataAttributeField = dataRowField.Attributes[WhereClauseColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("WhereClause");
            }
        }

        /// <summary>
        /// Gets or sets the SQL select statement, which will be done using the map feature 
        /// </summary>
        public string SelectStatementGeomMain
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[SelectStatementColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[SelectStatementColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("SelectStatementGeomMain");
            }
        }

        /// <summary>
        /// Gets or sets the name of the feature class of the connection line.
        /// </summary>
        public string ConnectionLineFeatureClassName
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[ConnectionLineFCColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[ConnectionLineFCColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("ConnectionLineFeatureClassName");
            }
        }

        /// <summary>
        /// Gets or sets the field name identifying the connection line.
        /// </summary>
        public string ConnectionLineAttributeName
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[ConnLineAttributeNameColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                // This forms one name/value pair with ConnectionLineAttributeValue. The two
                // columns are written independently, so setting one leaves the other unchanged.
                var dataAttributeField = dataRowField.Attributes[ConnLineAttributeNameColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("ConnectionLineAttributeName");
            }
        }

        /// <summary>
        /// Gets or sets the field value identifying the connection line.
        /// </summary>
        public string ConnectionLineAttributeValue
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[ConnLineAttributeValueColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[ConnLineAttributeValueColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("ConnectionLineAttributeValue");
            }
        }

        /// <summary>
        /// Gets or sets the name of the feature class of the vertical lines.
        /// </summary>
        public string VerticalLineFeatureClassName
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[VerticalLineFCColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[VerticalLineFCColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("VerticalLineFeatureClassName");
            }
        }

        /// <summary>
        /// Gets or sets the field name identifying the vertical line.
        /// </summary>
        public string VerticalLineAttributeName
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[VertLineAttributeNameColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                // Pairs with VerticalLineAttributeValue in the same way as the connection line
                // pair; each half is stored on its own.
                var dataAttributeField = dataRowField.Attributes[VertLineAttributeNameColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("VerticalLineAttributeName");
            }
        }

        /// <summary>
        /// Gets or sets the field value identifying the vertical line.
        /// </summary>
        public string VerticalLineAttributeValue
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[VertLineAttributeValueColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[VertLineAttributeValueColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("VerticalLineAttributeValue");
            }
        }

        /// <summary>
        /// Gets or sets the vertical line origin offset.
        /// </summary>
        public double? VerticalLineOriginOffset
        {
            get
            {
                // Nullable numeric columns read as null when the column is null, and through
                // ValueDouble otherwise.
                var dataAttributeField = dataRowField.Attributes[VertLineOffsetColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueDouble;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[VertLineOffsetColumnName];
                // HasValue separates 0.0 from null. Setting 0 stores 0 and reads back 0, while
                // setting null clears the column by assigning null.
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("VerticalLineOriginOffset");
            }
        }

        /// <summary>
        /// Gets or sets the name of the feature class of polygons.
        /// </summary>
        public string PolygonFeatureClassName
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[PolygonFCColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[PolygonFCColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("PolygonFeatureClassName");
            }
        }

        /// <summary>
        /// Gets or sets the extrution height.
        /// </summary>
        public double? PolygonHeight
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[PolygonHeightColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueDouble;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[PolygonHeightColumnName];
                // Same nullable pattern as VerticalLineOriginOffset: a value is stored as a
                // double, and null clears the column.
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("PolygonHeight");
            }
        }

        /// <summary>
        /// Gets or sets the where clausse to pick up the next point of the polygon.
        /// </summary>
        public string PolygonWhereClause
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[PolygonWhereClauseColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[PolygonWhereClauseColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("PolygonWhereClause");
            }
        }

        /// <summary>
        /// Gets or sets the attribute name that contains the distance between start and end points
        /// </summary>
        public string DistanceAttribute
        {
            get
            {
                // Holds the name of an attribute as text, not a distance value itself.
                var dataAttributeField = dataRowField.Attributes[DistanceAttributeColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return string.Empty;
                }
                return dataAttributeField.ValueString;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[DistanceAttributeColumnName];
                if (!string.IsNullOrEmpty(value))
                {
                    dataAttributeField.Value = value;
                }
                else
                {
                    dataAttributeField.Value = string.Empty;
                }
                OnPropertyChanged("DistanceAttribute");
            }
        }

        /// <summary>
        /// Gets or sets the local setting for the start position
        /// </summary>
        public Definition.LocalSetting FirstLocalSetting
        {
            get
            {
                // A fresh LocalSetting is built from the four start columns on every read.
                // Changing the returned value does not touch the row; assign it back through the
                // setter to persist it.
                Definition.LocalSetting localSetting = default(Definition.LocalSetting);
                // Each member is null when its column is null, so a partly filled row yields a
                // setting with some members null. The cast to double? lets the conditional combine
                // null with ValueDouble.
                localSetting.Easting = dataRowField.Attributes[FirstEastingColumnName].IsDBNull ? null : (double?)dataRowField.Attributes[FirstEastingColumnName].ValueDouble;
                localSetting.Northing = dataRowField.Attributes[FirstNorthingColumnName].IsDBNull ? null : (double?)dataRowField.Attributes[FirstNorthingColumnName].ValueDouble;
                localSetting.AddWidth = dataRowField.Attributes[FirstEastingAddColumnName].IsDBNull ? null : (bool?)dataRowField.Attributes[FirstEastingAddColumnName].ValueBool;
                localSetting.AddHeight = dataRowField.Attributes[FirstNorthingAddColumnName].IsDBNull ? null : (bool?)dataRowField.Attributes[FirstNorthingAddColumnName].ValueBool;

                return localSetting;
            }
            set
            {
                // All four columns are written on every set, so a member left null in value clears
                // its column. The (object) cast gives both branches the common type object, boxing
                // the double or bool.
                dataRowField.Attributes[FirstEastingColumnName].Value = value.Easting.HasValue ? value.Easting.Value : (object)null;
                dataRowField.Attributes[FirstNorthingColumnName].Value = value.Northing.HasValue ? value.Northing.Value : (object)null;
                dataRowField.Attributes[FirstEastingAddColumnName].Value = value.AddWidth.HasValue ? value.AddWidth.Value : (object)null;
                dataRowField.Attributes[FirstNorthingAddColumnName].Value = value.AddHeight.HasValue ? value.AddHeight.Value : (object)null;

                // Only this one notification is raised, even though StartEasting, StartNorthing,
                // AddStartEasting and AddStartNorthing read the same columns.
                OnPropertyChanged("FirstLocalSetting");
            }
        }

        /// <summary>
        /// Gets or sets the local setting for the End position
        /// </summary>
        public Definition.LocalSetting SecondLocalSetting
        {
            get
            {
                // Same mapping as FirstLocalSetting, over the four end-position columns that
                // EndEasting, EndNorthing, AddEndEasting and AddEndNorthing also use.
                Definition.LocalSetting localSetting = default(Definition.LocalSetting);
                localSetting.Easting = dataRowField.Attributes[SecondEastingColumnName].IsDBNull ? null : (double?)dataRowField.Attributes[SecondEastingColumnName].ValueDouble;
                localSetting.Northing = dataRowField.Attributes[SecondNorthingColumnName].IsDBNull ? null : (double?)dataRowField.Attributes[SecondNorthingColumnName].ValueDouble;
                localSetting.AddWidth = dataRowField.Attributes[SecondEastingAddColumnName].IsDBNull ? null : (bool?)dataRowField.Attributes[SecondEastingAddColumnName].ValueBool;
                localSetting.AddHeight = dataRowField.Attributes[SecondNorthingAddColumnName].IsDBNull ? null : (bool?)dataRowField.Attributes[SecondNorthingAddColumnName].ValueBool;

                return localSetting;
            }
            set
            {
                dataRowField.Attributes[SecondEastingColumnName].Value = value.Easting.HasValue ? value.Easting.Value : (object)null;
                dataRowField.Attributes[SecondNorthingColumnName].Value = value.Northing.HasValue ? value.Northing.Value : (object)null;
                dataRowField.Attributes[SecondEastingAddColumnName].Value = value.AddWidth.HasValue ? value.AddWidth.Value : (object)null;
                dataRowField.Attributes[SecondNorthingAddColumnName].Value = value.AddHeight.HasValue ? value.AddHeight.Value : (object)null;

                // Listeners of EndEasting and the other single-column end properties are not
                // notified by this setter, although their values change.
                OnPropertyChanged("SecondLocalSetting");
            }
        }

        /// <summary>
        /// Gets or sets the easting (X-seed) value of the start position 
        /// </summary>
        public double? StartEasting
        {
            get
            {
                // Single-column view of the LOCAL_EASTING_1 column that FirstLocalSetting.Easting
                // also maps, so writing either one changes what the other returns.
                var dataAttributeField = dataRowField.Attributes[FirstEastingColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueDouble;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[FirstEastingColumnName];
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("StartEasting");
            }
        }

        /// <summary>
        /// Gets or sets whether to add the profile width to the easting (X-seed) value of the start position
        /// </summary>
        public bool? AddStartEasting
        {
            get
            {
                // The flag is read through ValueBool, and null when the column is null, giving
                // three states: true, false and unset.
                var dataAttributeField = dataRowField.Attributes[FirstEastingAddColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueBool;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[FirstEastingAddColumnName];
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("AddStartEasting");
            }
        }

        /// <summary>
        /// Gets or sets the northing (Y-seed) value of the start position 
        /// </summary>
        public double? StartNorthing
        {
            get
            {
                // Shares LOCAL_NORTHING_1 with FirstLocalSetting.Northing.
                var dataAttributeField = dataRowField.Attributes[FirstNorthingColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueDouble;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[FirstNorthingColumnName];
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("StartNorthing");
            }
        }

        /// <summary>
        /// Gets or sets whether to add the profile height to the northing (Y-seed) value of the start position
        /// </summary>
        public bool? AddStartNorthing
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[FirstNorthingAddColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueBool;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[FirstNorthingAddColumnName];
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("AddStartNorthing");
            }
        }

        /// <summary>
        /// Gets or sets the easting (X-seed) value of the end position.
        /// </summary>
        public double? EndEasting
        {
            get
            {
                // Mirrors StartEasting over LOCAL_EASTING_2, the column shared with
                // SecondLocalSetting.Easting.
                var dataAttributeField = dataRowField.Attributes[SecondEastingColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueDouble;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[SecondEastingColumnName];
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("EndEasting");
            }
        }

        /// <summary>
        /// Gets or sets whether to add the profile width to the easting (X-seed) value of the end position
        /// </summary>
        public bool? AddEndEasting
        {
            get
            {
                // Shares LOCAL_EASTING_2_ADD_WIDTH with SecondLocalSetting.AddWidth, with the same
                // three-state read as AddStartEasting.
                var dataAttributeField = dataRowField.Attributes[SecondEastingAddColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueBool;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[SecondEastingAddColumnName];
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("AddEndEasting");
            }
        }

        /// <summary>
        /// Gets or sets the northing (Y-seed) value of the End position.
        /// </summary>
        public double? EndNorthing
        {
            get
            {
                // Shares LOCAL_NORTHING_2 with SecondLocalSetting.Northing.
                var dataAttributeField = dataRowField.Attributes[SecondNorthingColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueDouble;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[SecondNorthingColumnName];
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("EndNorthing");
            }
        }

        /// <summary>
        /// Gets or sets whether to add the profile height to the northing (Y-seed) value of the End position
        /// </summary>
        public bool? AddEndNorthing
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[SecondNorthingAddColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueBool;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[SecondNorthingAddColumnName];
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("AddEndNorthing");
            }
        }

        /// <summary>
        /// Gets or sets the distance between vertical lines
        /// </summary>
        public double? RepeatedDistance
        {
            get
            {
                var dataAttributeField = dataRowField.Attributes[RepeatedDistanceColumnName];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueDouble;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes[RepeatedDistanceColumnName];
                // The value is stored as given; nothing here rejects zero or negative distances.
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("RepeatedDistance");
            }
        }

        /// <summary>
        /// Gets or sets the repeated elevation
        /// </summary>
        public double? RepeatedElevation
        {
            get
            {
                // Unlike the other columns, this name is written inline rather than kept in a
                // constant. A rename must change both the getter and the setter.
                var dataAttributeField = dataRowField.Attributes["REPEATED_ELEVATION"];
                if (dataAttributeField.IsDBNull)
                {
                    return null;
                }
                return dataAttributeField.ValueDouble;
            }
            set
            {
                var dataAttributeField = dataRowField.Attributes["REPEATED_ELEVATION"];
                if (value.HasValue)
                {
                    dataAttributeField.Value = value.Value;
                }
                else
                {
                    dataAttributeField.Value = null;
                }
                OnPropertyChanged("RepeatedElevation");
            }
        }

        /// <summary>
        /// Gets or sets the interval. It's used for the by multple scenario to get/set the intervale.
        /// </summary>
        public double? Interval
        {
            get
            {
                // Returns the in-memory field only. A detail created by either constructor starts
                // with null here.
                return interval;
            }
            set
            {
                // No column is written, so the data row is unaffected by this value.
                interval = value;
                OnPropertyChanged("Interval");
            }
        }

        /// <summary>
        /// Gets or sets the extended group attributes for profile detail.
        /// </summary>
        public List<Definition.Attribute> Attributes
        {
            get
            {
                // The list is built once from the row and then cached. Later reads return the same
                // instance, so edits made to it reach CopyAllFieldsToRow without calling the
                // setter.
                if (attributesField == null)
                {
                    attributesField = new List<Definition.Attribute>();
                    // A slot is added only when its name column is not null, and the value column
                    // is then read as well. Example: slot 1 null and slot 2 holding (A, x) gives
                    // the one-entry list [A], at index 0 although it came from slot 2.
                    if (!dataRowField.Attributes[FirstAttributeNameColumnName].IsDBNull)
                    {
                        Definition.Attribute attr = default(Definition.Attribute);
                        attr.Name = dataRowField.Attributes[FirstAttributeNameColumnName].ValueString;
                        attr.Value = dataRowField.Attributes[FirstAttributeValueColumnName].ValueString;
                        attributesField.Add(attr);
                    }
                    if (!dataRowField.Attributes[SecondAttributeNameColumnName].IsDBNull)
                    {
                        Definition.Attribute attr = default(Definition.Attribute);
                        attr.Name = dataRowField.Attributes[SecondAttributeNameColumnName].ValueString;
                        attr.Value = dataRowField.Attributes[SecondAttributeValueColumnName].ValueString;
                        attributesField.Add(attr);
                    }
                    if (!dataRowField.Attributes[ThirdAttributeNameColumnName].IsDBNull)
                    {
                        Definition.Attribute attr = default(Definition.Attribute);
                        attr.Name = dataRowField.Attributes[ThirdAttributeNameColumnName].ValueString;
                        attr.Value = dataRowField.Attributes[ThirdAttributeValueColumnName].ValueString;
                        attributesField.Add(attr);
                    }
                    if (!dataRowField.Attributes[FourthAttributeNameColumnName].IsDBNull)
                    {
                        Definition.Attribute attr = default(Definition.Attribute);
                        attr.Name = dataRowField.Attributes[FourthAttributeNameColumnName].ValueString;
                        attr.Value = dataRowField.Attributes[FourthAttributeValueColumnName].ValueString;
                        attributesField.Add(attr);
                    }
                    // Slots are read in order 1 to 5, so list order follows slot numbers with null
                    // slots dropped, and at most five entries result.
                    if (!dataRowField.Attributes[FifthAttributeNameColumnName].IsDBNull)
                    {
                        Definition.Attribute attr = default(Definition.Attribute);
                        attr.Name = dataRowField.Attributes[FifthAttributeNameColumnName].ValueString;
                        attr.Value = dataRowField.Attributes[FifthAttributeValueColumnName].ValueString;
                        attributesField.Add(attr);
                    }
                }

                return attributesField;
            }
            set
            {
                // The list passed in is kept by reference, and the same list is later written back
                // by CopyAllFieldsToRow. Only the first five entries reach the row. Slots past the
                // list's count keep whatever values they already held here, until
                // CopyAllFieldsToRow clears the higher SET_ATTRIBUTE_n columns.
                attributesField = value;

                // A null value leaves all ten columns as they were and only drops the cache, so
                // the next getter read rebuilds the list from the row.
                if (attributesField != null)
                {
                    // Entries are written by position with no check on the name, so an empty or
                    // null name is written too. Example: [A, "", C] writes slots 1 to 3 here,
                    // unlike CopyAllFieldsToRow.
                    if (attributesField.Count > 0)
                    {
                        dataRowField.Attributes[FirstAttributeNameColumnName].Value = attributesField[0].Name;
                        dataRowField.Attributes[FirstAttributeValueColumnName].Value = attributesField[0].Value;
                    }
                    if (attributesField.Count > 1)
                    {
                        dataRowField.Attributes[SecondAttributeNameColumnName].Value = attributesField[1].Name;
                        dataRowField.Attributes[SecondAttributeValueColumnName].Value = attributesField[1].Value;
                    }
                    if (attributesField.Count > 2)
                    {
                        dataRowField.Attributes[ThirdAttributeNameColumnName].Value = attributesField[2].Name;
                        dataRowField.Attributes[ThirdAttributeValueColumnName].Value = attributesField[2].Value;
                    }
                    if (attributesField.Count > 3)
                    {
                        dataRowField.Attributes[FourthAttributeNameColumnName].Value = attributesField[3].Name;
                        dataRowField.Attributes[FourthAttributeValueColumnName].Value = attributesField[3].Value;
                    }
                    if (attributesField.Count > 4)
                    {
                        dataRowField.Attributes[FifthAttributeNameColumnName].Value = attributesField[4].Name;
                        dataRowField.Attributes[FifthAttributeValueColumnName].Value = attributesField[4].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the list of sub details of this profile detail.
        /// </summary>
        public List<DefinitionSubDetail> SubDetails
        {
            get
            {
                // Loads only when nothing is cached and a connection exists. Without a connection
                // it returns null rather than an empty list, and a loaded list is kept even if ID
                // changes afterwards.
                if (subDetailsField == null && Connection != null)
                {
                    var dao = new DefinitionDao<DefinitionSubDetail>(Connection);
                    // Single quotes in the ID are doubled so the literal stays intact. Example: ID
                    // ab'c gives PROFILE_DETAIL_ID = 'ab''c', and an empty ID gives
                    // PROFILE_DETAIL_ID = ''.
                    var condition = string.Format("{0} = '{1}'", DetailFKColumnName, ID.Replace("'", "''"));
                    // The result is cached as returned. If it is null, the next read queries again
                    // because the cache check tests for null.
                    subDetailsField = dao.LoadByCondition(condition);
                }

                return subDetailsField;
            }
        }

        /// <summary>
        /// Instantiates a new profile detail definition and loads it from database
        /// connection. The definition must exist already.
        /// </summary>
        /// <param name="connection">The connection from which to load the definition</param>
        /// <param name="definitionDetailID">The ID of the profile definition detail</param>
        public DefinitionDetail(TBConnection connection, string definitionDetailID)
            : this()
        {
            // Runs after this() has cleared the caches and set TableName. A null connection is
            // rejected before any load is attempted.
            if (connection == null)
            {
                throw new ArgumentNullException(Resources.ConnectionIsNullExceptionMessage);
            }
            // The field is set first, and the DAO on the next line is then built from the
            // Connection property.
            connectionField = connection;
            var dao = new DefinitionDao<DefinitionDetail>(Connection);
            // LoadByID yields a separate DefinitionDetail instance. Only its data row is taken
            // over below; the rest of that instance is discarded.
            var item = dao.LoadByID(definitionDetailID);
            // Adopts the loaded row through the DataRow property. Reading item.dataRowField
            // through another instance is allowed in C# because the accessing code is in the same
            // class.
            DataRow = item.dataRowField;
        }

        /// <summary>
        /// Instantiates a new profile definition. This object is not linked to a database connection.
        /// </summary>
        public DefinitionDetail()
        {
            // Both constructors pass through here, so every instance starts with empty caches and
            // the same table name, with or without a connection.
            InitializeFields();
            TableName = "TB_PROFILE_DETAIL";
        }

        /// <summary>
        /// Gets the string representation of the profile definition detail.
        /// </summary>
        /// <returns>The profile definition detail title</returns>
        public override string ToString()
        {
            // Returns an empty string when no title is set, because Title maps a null column to
            // string.Empty.
            return Title;
        }

        /// <summary>
        /// Copies all object fields to the data row.
        /// </summary>
        protected override void CopyAllFieldsToRow()
        {
            // Once the attribute list has been read or set, all ten columns are cleared first, so
            // slots beyond the written entries end up null. When the list is null, the columns
            // keep their current values.
            if (attributesField != null)
            {
                foreach (var columnName in new[] { FirstAttributeNameColumnName, FirstAttributeValueColumnName, SecondAttributeNameColumnName, SecondAttributeValueColumnName, ThirdAttributeNameColumnName, ThirdAttributeValueColumnName, FourthAttributeNameColumnName, FourthAttributeValueColumnName, FifthAttributeNameColumnName, FifthAttributeValueColumnName })
                {
                    dataRowField.Attributes[columnName].Value = null;
                }
            }
            // Entries are written as a chain that stops at the first missing or empty name.
            // Example: [A, "", C] writes only A into slot 1, leaves slots 2 to 5 null and drops C,
            // while [A, B] fills slots 1 and 2.
            if (attributesField != null && attributesField.Count > 0 && !string.IsNullOrEmpty(attributesField[0].Name))
            {
                dataRowField.Attributes[FirstAttributeNameColumnName].Value = attributesField[0].Name;
                dataRowField.Attributes[FirstAttributeValueColumnName].Value = attributesField[0].Value;
                if (attributesField.Count > 1 && !string.IsNullOrEmpty(attributesField[1].Name))
                {
                    dataRowField.Attributes[SecondAttributeNameColumnName].Value = attributesField[1].Name;
                    dataRowField.Attributes[SecondAttributeValueColumnName].Value = attributesField[1].Value;
                    if (attributesField.Count > 2 && !string.IsNullOrEmpty(attributesField[2].Name))
                    {
                        dataRowField.Attributes[ThirdAttributeNameColumnName].Value = attributesField[2].Name;
                        dataRowField.Attributes[ThirdAttributeValueColumnName].Value = attributesField[2].Value;
                        if (attributesField.Count > 3 && !string.IsNullOrEmpty(attributesField[3].Name))
                        {
                            dataRowField.Attributes[FourthAttributeNameColumnName].Value = attributesField[3].Name;
                            dataRowField.Attributes[FourthAttributeValueColumnName].Value = attributesField[3].Value;
                            // The chain ends after slot 5, so a sixth or later entry is never
                            // written.
                            if (attributesField.Count > 4 && !string.IsNullOrEmpty(attributesField[4].Name))
                            {
                                dataRowField.Attributes[FifthAttributeNameColumnName].Value = attributesField[4].Name;
                                dataRowField.Attributes[FifthAttributeValueColumnName].Value = attributesField[4].Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores object default field values.
        /// </summary>
        protected override void ResetAllFields()
        {
            // Only the attribute and sub detail caches are reset. Row columns and Interval are
            // untouched, so the next Attributes and SubDetails reads rebuild from the current row
            // and connection.
            InitializeFields();
        }

        /// <summary>
        /// Shared by the default constructor and ResetAllFields. Setting both caches to null is
        /// what makes their getters load again.
        /// </summary>
        private void InitializeFields()
        {
            attributesField = null;
            subDetailsField = null;
        }
    }
}
