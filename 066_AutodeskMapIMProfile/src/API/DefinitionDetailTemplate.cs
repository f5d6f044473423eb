/*
 * Exposes one row of the TB_PRO_DETAIL_TPL table as typed properties, and each getter and setter
 * goes straight to a column of the row held in the inherited dataRowField. Apart from the row,
 * only two caches are kept. String columns read DB null as an empty string and write null or empty
 * input as an empty string, while numeric and flag columns map DB null to and from a null nullable
 * value. Up to five name/value column pairs are read lazily into an Attributes list that lives
 * only in memory until CopyAllFieldsToRow writes it back. Sub-detail templates are loaded lazily
 * through DefinitionDao by this row's ID, and ResetAllFields drops both caches so the next read
 * rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Profile.Properties;

namespace Autodesk.Map.IM.Profile.API
{
	/// <summary>
	/// Template form of a definition detail; the column-name members it reads, the row, the
	/// connection and OnPropertyChanged are not declared here and are used as inherited from
	/// DefinitionDetail.
	/// </summary>
	internal class DefinitionDetailTemplate : DefinitionDetail
	{
		/// <summary>
		/// Cache of the attribute pairs; null means not yet built from the row, and the Attributes
		/// getter fills it on first read. Edits to it reach the row only when CopyAllFieldsToRow
		/// runs.
		/// </summary>
		private List<Definition.Attribute> attributesField;

		/// <summary>
		/// Cache of sub-detail templates loaded by ID; it stays null while there is no connection
		/// or the load gave null, so the SubDetails getter tries again on its next read.
		/// </summary>
		private List<DefinitionSubDetailTemplate> subDetailsField;

		/// <summary>
		/// Primary-key value as text. A DB-null key reads as an empty string, and a null or empty
		/// value is stored as an empty string rather than DB null, the same rule the string
		/// properties below follow.
		/// </summary>
		public override string ID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[PKColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[PKColumnName];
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
		/// Text column with the same empty-string rule as ID; its setter raises no change
		/// notification.
		/// </summary>
		public string UserID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[UserIDColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[UserIDColumnName];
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

		public string Title
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[TitleColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[TitleColumnName];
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
		/// Foreign key to the owning definition; because of the empty-string rule, an unset link
		/// reads back as "" whether the column held DB null or an empty string, so the two cannot
		/// be told apart here.
		/// </summary>
		public string DefinitionID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[DefinitionFKColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[DefinitionFKColumnName];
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

		public string ProfileFeatureClassName
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[ProfileFCColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[ProfileFCColumnName];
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

		public string MainFeatureClassName
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[MainFCColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[MainFCColumnName];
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
		/// Stored as given; no checking or quoting of the text happens in this accessor.
		/// </summary>
		public string WhereClause
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[WhereClauseColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[WhereClauseColumnName];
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
		/// Backed by SelectStatementColumnName; the property and the column member carry different
		/// names, which matters when searching for uses.
		/// </summary>
		public string SelectStatementGeomMain
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SelectStatementColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SelectStatementColumnName];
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

		public string ConnectionLineFeatureClassName
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[ConnectionLineFCColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[ConnectionLineFCColumnName];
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

		public string VerticalLineFeatureClassName
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[VerticalLineFCColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[VerticalLineFCColumnName];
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
		/// Unlike the feature-class properties above, this setter raises OnPropertyChanged, and it
		/// does so after the write, so a handler that reads the property back gets the new value.
		/// </summary>
		public string ConnectionLineAttributeName
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[ConnLineAttributeNameColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[ConnLineAttributeNameColumnName];
				if (!string.IsNullOrEmpty(value))
				{
					attribute.Value = value;
				}
				else
				{
					attribute.Value = string.Empty;
				}
				OnPropertyChanged("ConnectionLineAttributeName");
			}
		}

		/// <summary>
		/// Paired with ConnectionLineAttributeName and likewise notifies only after the column has
		/// been written.
		/// </summary>
		public string ConnectionLineAttributeValue
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[ConnLineAttributeValueColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[ConnLineAttributeValueColumnName];
				if (!string.IsNullOrEmpty(value))
				{
					attribute.Value = value;
				}
				else
				{
					attribute.Value = string.Empty;
				}
				OnPropertyChanged("ConnectionLineAttributeValue");
			}
		}

		/// <summary>
		/// Numeric column: DB null reads as null and null writes null, so an unset offset stays
		/// distinct from zero, unlike the string properties where unset and empty merge. No change
		/// notification is raised.
		/// </summary>
		public double? VerticalLineOriginOffset
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[VertLineOffsetColumnName];
				if (attribute.IsDBNull)
				{
					return default(double?);
				}
				return attribute.ValueDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[VertLineOffsetColumnName];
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
		/// Notifies after the write, like the connection-line attribute pair above.
		/// </summary>
		public string VerticalLineAttributeName
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[VertLineAttributeNameColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[VertLineAttributeNameColumnName];
				if (!string.IsNullOrEmpty(value))
				{
					attribute.Value = value;
				}
				else
				{
					attribute.Value = string.Empty;
				}
				OnPropertyChanged("VerticalLineAttributeName");
			}
		}

		/// <summary>
		/// Counterpart of VerticalLineAttributeName with the same write-then-notify order.
		/// </summary>
		public string VerticalLineAttributeValue
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[VertLineAttributeValueColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[VertLineAttributeValueColumnName];
				if (!string.IsNullOrEmpty(value))
				{
					attribute.Value = value;
				}
				else
				{
					attribute.Value = string.Empty;
				}
				OnPropertyChanged("VerticalLineAttributeValue");
			}
		}

		public string PolygonFeatureClassName
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[PolygonFCColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[PolygonFCColumnName];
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

		public double? PolygonHeight
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[PolygonHeightColumnName];
				if (attribute.IsDBNull)
				{
					return default(double?);
				}
				return attribute.ValueDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[PolygonHeightColumnName];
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
		/// Kept in its own column, separate from WhereClause, under the same empty-string rule.
		/// </summary>
		public string PolygonWhereClause
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[PolygonWhereClauseColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[PolygonWhereClauseColumnName];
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

		public string DistanceAttribute
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[DistanceAttributeColumnName];
				if (attribute.IsDBNull)
				{
					return string.Empty;
				}
				return attribute.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[DistanceAttributeColumnName];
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
		/// Packs the four first-point columns into one LocalSetting: easting and northing as
		/// doubles and the two add flags as booleans, each member null where its column is DB null.
		/// StartEasting, StartNorthing, AddStartEasting and AddStartNorthing read and write these
		/// same columns, so both views always agree.
		/// </summary>
		public Definition.LocalSetting FirstLocalSetting
		{
			get
			{
				// Starts from the default struct, so any member not filled from a column stays
				// null.
				Definition.LocalSetting result = default(Definition.LocalSetting);
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[FirstEastingColumnName];
				if (attribute.IsDBNull)
				{
					result.Easting = null;
				}
				else
				{
					result.Easting = attribute.ValueDouble;
				}
				attribute = dataRowField.Attributes[FirstNorthingColumnName];
				if (attribute.IsDBNull)
				{
					result.Northing = null;
				}
				else
				{
					result.Northing = attribute.ValueDouble;
				}
				// The easting add flag fills AddWidth and the northing add flag fills AddHeight;
				// the setter below keeps the same pairing.
				attribute = dataRowField.Attributes[FirstEastingAddColumnName];
				if (attribute.IsDBNull)
				{
					result.AddWidth = null;
				}
				else
				{
					result.AddWidth = attribute.ValueBool;
				}
				attribute = dataRowField.Attributes[FirstNorthingAddColumnName];
				if (attribute.IsDBNull)
				{
					result.AddHeight = null;
				}
				else
				{
					result.AddHeight = attribute.ValueBool;
				}
				return result;
			}
			// Writes all four columns on every set, so a member left null clears its column; to
			// change one member, read the value, edit it and assign it back. No change
			// notification is raised, so listeners on StartEasting and its siblings are not told.
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[FirstEastingColumnName];
				if (value.Easting.HasValue)
				{
					attribute.Value = value.Easting.Value;
				}
				else
				{
					attribute.Value = null;
				}
				attribute = dataRowField.Attributes[FirstNorthingColumnName];
				if (value.Northing.HasValue)
				{
					attribute.Value = value.Northing.Value;
				}
				else
				{
					attribute.Value = null;
				}
				attribute = dataRowField.Attributes[FirstEastingAddColumnName];
				if (value.AddWidth.HasValue)
				{
					attribute.Value = value.AddWidth.Value;
				}
				else
				{
					attribute.Value = null;
				}
				attribute = dataRowField.Attributes[FirstNorthingAddColumnName];
				if (value.AddHeight.HasValue)
				{
					attribute.Value = value.AddHeight.Value;
				}
				else
				{
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		/// Same as FirstLocalSetting over the four second-point columns, which EndEasting,
		/// EndNorthing, AddEndEasting and AddEndNorthing also use.
		/// </summary>
		public Definition.LocalSetting SecondLocalSetting
		{
			get
			{
				Definition.LocalSetting result = default(Definition.LocalSetting);
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SecondEastingColumnName];
				if (attribute.IsDBNull)
				{
					result.Easting = null;
				}
				else
				{
					result.Easting = attribute.ValueDouble;
				}
				attribute = dataRowField.Attributes[SecondNorthingColumnName];
				if (attribute.IsDBNull)
				{
					result.Northing = null;
				}
				else
				{
					result.Northing = attribute.ValueDouble;
				}
				attribute = dataRowField.Attributes[SecondEastingAddColumnName];
				if (attribute.IsDBNull)
				{
					result.AddWidth = null;
				}
				else
				{
					result.AddWidth = attribute.ValueBool;
				}
				attribute = dataRowField.Attributes[SecondNorthingAddColumnName];
				if (attribute.IsDBNull)
				{
					result.AddHeight = null;
				}
				else
				{
					result.AddHeight = attribute.ValueBool;
				}
				return result;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SecondEastingColumnName];
				if (value.Easting.HasValue)
				{
					attribute.Value = value.Easting.Value;
				}
				else
				{
					attribute.Value = null;
				}
				attribute = dataRowField.Attributes[SecondNorthingColumnName];
				if (value.Northing.HasValue)
				{
					attribute.Value = value.Northing.Value;
				}
				else
				{
					attribute.Value = null;
				}
				attribute = dataRowField.Attributes[SecondEastingAddColumnName];
				if (value.AddWidth.HasValue)
				{
					attribute.Value = value.AddWidth.Value;
				}
				else
				{
					attribute.Value = null;
				}
				attribute = dataRowField.Attributes[SecondNorthingAddColumnName];
				if (value.AddHeight.HasValue)
				{
					attribute.Value = value.AddHeight.Value;
				}
				else
				{
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		/// Single-column view of FirstLocalSetting.Easting. Writing here notifies under this name
		/// only, not under FirstLocalSetting. Example: setting 1200.5 and then reading
		/// FirstLocalSetting gives Easting 1200.5 with the other three members unchanged.
		/// </summary>
		public double? StartEasting
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[FirstEastingColumnName];
				if (attribute.IsDBNull)
				{
					return default(double?);
				}
				return attribute.ValueDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[FirstEastingColumnName];
				if (value.HasValue)
				{
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
				OnPropertyChanged("StartEasting");
			}
		}

		/// <summary>
		/// Nullable flag column that FirstLocalSetting exposes as AddWidth; null stands for DB null
		/// and is distinct from false.
		/// </summary>
		public bool? AddStartEasting
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[FirstEastingAddColumnName];
				if (attribute.IsDBNull)
				{
					return default(bool?);
				}
				return attribute.ValueBool;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[FirstEastingAddColumnName];
				if (value.HasValue)
				{
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
				OnPropertyChanged("AddStartEasting");
			}
		}

		public double? StartNorthing
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[FirstNorthingColumnName];
				if (attribute.IsDBNull)
				{
					return default(double?);
				}
				return attribute.ValueDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[FirstNorthingColumnName];
				if (value.HasValue)
				{
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
				OnPropertyChanged("StartNorthing");
			}
		}

		/// <summary>
		/// Shares its column with FirstLocalSetting.AddHeight.
		/// </summary>
		public bool? AddStartNorthing
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[FirstNorthingAddColumnName];
				if (attribute.IsDBNull)
				{
					return default(bool?);
				}
				return attribute.ValueBool;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[FirstNorthingAddColumnName];
				if (value.HasValue)
				{
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
				OnPropertyChanged("AddStartNorthing");
			}
		}

		/// <summary>
		/// Second-point counterpart of StartEasting, sharing its column with
		/// SecondLocalSetting.Easting.
		/// </summary>
		public double? EndEasting
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SecondEastingColumnName];
				if (attribute.IsDBNull)
				{
					return default(double?);
				}
				return attribute.ValueDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SecondEastingColumnName];
				if (value.HasValue)
				{
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
				OnPropertyChanged("EndEasting");
			}
		}

		public bool? AddEndEasting
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SecondEastingAddColumnName];
				if (attribute.IsDBNull)
				{
					return default(bool?);
				}
				return attribute.ValueBool;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SecondEastingAddColumnName];
				if (value.HasValue)
				{
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
				OnPropertyChanged("AddEndEasting");
			}
		}

		public double? EndNorthing
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SecondNorthingColumnName];
				if (attribute.IsDBNull)
				{
					return default(double?);
				}
				return attribute.ValueDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SecondNorthingColumnName];
				if (value.HasValue)
				{
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
				OnPropertyChanged("EndNorthing");
			}
		}

		/// <summary>
		/// Shares its column with SecondLocalSetting.AddHeight.
		/// </summary>
		public bool? AddEndNorthing
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SecondNorthingAddColumnName];
				if (attribute.IsDBNull)
				{
					return default(bool?);
				}
				return attribute.ValueBool;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[SecondNorthingAddColumnName];
				if (value.HasValue)
				{
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
				OnPropertyChanged("AddEndNorthing");
			}
		}

		/// <summary>
		/// Nullable numeric column under the null-for-DB-null rule; no change notification is
		/// raised.
		/// </summary>
		public double? RepeatedDistance
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[RepeatedDistanceColumnName];
				if (attribute.IsDBNull)
				{
					return default(double?);
				}
				return attribute.ValueDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes[RepeatedDistanceColumnName];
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
		/// Addressed by the literal column name REPEATED_ELEVATION rather than by an inherited
		/// column-name member, so a rename of that column means editing both accessors here.
		/// </summary>
		public double? RepeatedElevation
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes["REPEATED_ELEVATION"];
				if (attribute.IsDBNull)
				{
					return default(double?);
				}
				return attribute.ValueDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attribute = dataRowField.Attributes["REPEATED_ELEVATION"];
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
		/// Name/value pairs taken from up to five column pairs in order, first to fifth. A pair is
		/// added only when its name column is not DB null, and its value column is then read as a
		/// string. Gaps close up: with names only in the first and third columns the list has two
		/// entries, which CopyAllFieldsToRow later writes to the first and second pairs.
		/// </summary>
		public List<Definition.Attribute> Attributes
		{
			get
			{
				// Built once; later changes to the row are not seen until ResetAllFields clears
				// the cache.
				if (attributesField == null)
				{
					attributesField = new List<Definition.Attribute>();
					if (!dataRowField.Attributes[FirstAttributeNameColumnName].IsDBNull)
					{
						Definition.Attribute firstAttribute = default(Definition.Attribute);
						firstAttribute.Name = dataRowField.Attributes[FirstAttributeNameColumnName].ValueString;
						firstAttribute.Value = dataRowField.Attributes[FirstAttributeValueColumnName].ValueString;
						attributesField.Add(firstAttribute);
					}
					if (!dataRowField.Attributes[SecondAttributeNameColumnName].IsDBNull)
					{
						Definition.Attribute secondAttribute = default(Definition.Attribute);
						secondAttribute.Name = dataRowField.Attributes[SecondAttributeNameColumnName].ValueString;
						secondAttribute.Value = dataRowField.Attributes[SecondAttributeValueColumnName].ValueString;
						attributesField.Add(secondAttribute);
					}
					if (!dataRowField.Attributes[ThirdAttributeNameColumnName].IsDBNull)
					{
						Definition.Attribute thirdAttribute = default(Definition.Attribute);
						thirdAttribute.Name = dataRowField.Attributes[ThirdAttributeNameColumnName].ValueString;
						thirdAttribute.Value = dataRowField.Attributes[ThirdAttributeValueColumnName].ValueString;
						attributesField.Add(thirdAttribute);
					}
					if (!dataRowField.Attributes[FourthAttributeNameColumnName].IsDBNull)
					{
						Definition.Attribute fourthAttribute = default(Definition.Attribute);
						fourthAttribute.Name = dataRowField.Attributes[FourthAttributeNameColumnName].ValueString;
						fourthAttribute.Value = dataRowField.Attributes[FourthAttributeValueColumnName].ValueString;
						attributesField.Add(fourthAttribute);
					}
					if (!dataRowField.Attributes[FifthAttributeNameColumnName].IsDBNull)
					{
						Definition.Attribute fifthAttribute = default(Definition.Attribute);
						fifthAttribute.Name = dataRowField.Attributes[FifthAttributeNameColumnName].ValueString;
						fifthAttribute.Value = dataRowField.Attributes[FifthAttributeValueColumnName].ValueString;
						attributesField.Add(fifthAttribute);
					}
				}
				// Returns the cached list itself, so adding or removing entries through it changes
				// what CopyAllFieldsToRow writes.
				return attributesField;
			}
			// Replaces the cache without touching the row. Setting null makes the next read
			// rebuild from the row, and a CopyAllFieldsToRow run before that leaves the ten
			// columns alone.
			set
			{
				attributesField = value;
			}
		}

		/// <summary>
		/// Sub-detail templates whose detail foreign key equals this ID, loaded once through
		/// DefinitionDao when a connection exists.
		/// </summary>
		public ReadOnlyCollection<DefinitionSubDetailTemplate> SubDetails
		{
			get
			{
				if (subDetailsField == null && Connection != null)
				{
					DefinitionDao<DefinitionSubDetailTemplate> definitionDao = new DefinitionDao<DefinitionSubDetailTemplate>(Connection);
					// Single quotes in the ID are doubled so the value stays one SQL string
					// literal: an ID of ab'c gives the condition text ending in = 'ab''c'.
					string condition = string.Format("{0} = '{1}'", DetailFKColumnName, ID.Replace("'", "''"));
					subDetailsField = definitionDao.LoadByCondition(condition);
				}
				// With no connection, or when the load gives null, an empty read-only list is
				// returned and nothing is cached, so a later read tries again. Otherwise the
				// wrapper is over the cached list, and callers cannot add or remove entries
				// through it.
				return (subDetailsField ?? new List<DefinitionSubDetailTemplate>()).AsReadOnly();
			}
		}

		/// <summary>
		/// Loads the row with the given ID through DefinitionDao and takes over the loaded
		/// instance's data row, so this object edits that same row.
		/// </summary>
		public DefinitionDetailTemplate(TBConnection connection, string definitionDetailID)
			: this()
		{
			if (connection == null)
			{
				throw new ArgumentNullException(Resources.ConnectionIsNullExceptionMessage);
			}
			// Set before the DAO is created, because the DAO is built from Connection.
			connectionField = connection;
			DefinitionDao<DefinitionDetailTemplate> definitionDao = new DefinitionDao<DefinitionDetailTemplate>(Connection);
			DefinitionDetailTemplate definitionDetailTemplate = definitionDao.LoadByID(definitionDetailID);
			// Goes through the inherited DataRow setter rather than writing dataRowField directly.
			DataRow = definitionDetailTemplate.dataRowField;
		}

		/// <summary>
		/// Starts with both caches empty and records the table this type is stored in; the loading
		/// constructor runs this first.
		/// </summary>
		public DefinitionDetailTemplate()
		{
			InitializeFields();
			TableName = "TB_PRO_DETAIL_TPL";
		}

		/// <summary>
		/// Writes the cached pairs back to the five column pairs in list order, and stops at the
		/// first entry with a null or empty name. With entries named "a", "", "c", only the first
		/// pair is written. Columns past the stopping point are cleared to DB null. When the list
		/// was never built, all columns are left as they are.
		/// </summary>
		protected override void CopyAllFieldsToRow()
		{
			// Example: with three stored pairs and a two-entry list, the third pair is cleared
			// here and is not written again below.
			if (attributesField != null)
			{
				dataRowField.Attributes[FirstAttributeNameColumnName].Value = null;
				dataRowField.Attributes[FirstAttributeValueColumnName].Value = null;
				dataRowField.Attributes[SecondAttributeNameColumnName].Value = null;
				dataRowField.Attributes[SecondAttributeValueColumnName].Value = null;
				dataRowField.Attributes[ThirdAttributeNameColumnName].Value = null;
				dataRowField.Attributes[ThirdAttributeValueColumnName].Value = null;
				dataRowField.Attributes[FourthAttributeNameColumnName].Value = null;
				dataRowField.Attributes[FourthAttributeValueColumnName].Value = null;
				dataRowField.Attributes[FifthAttributeNameColumnName].Value = null;
				dataRowField.Attributes[FifthAttributeValueColumnName].Value = null;
			}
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
							// Only five column pairs exist, so a sixth or later list entry is
							// never written and is lost once the cache is reset.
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
		/// Drops both caches so that Attributes is rebuilt from the row and SubDetails is loaded
		/// again on the next read; unsaved edits to the Attributes list are discarded.
		/// </summary>
		protected override void ResetAllFields()
		{
			InitializeFields();
		}

		/// <summary>
		/// Shared by the default constructor and ResetAllFields so that both start from the same
		/// empty-cache state.
		/// </summary>
		private void InitializeFields()
		{
			attributesField = null;
			subDetailsField = null;
		}
	}
}
