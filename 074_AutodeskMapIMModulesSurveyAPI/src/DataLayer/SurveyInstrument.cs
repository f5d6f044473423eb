/*
 * Wraps one row of the TB_SUR_INSTRUMENT table as a survey instrument with typed, change-notifying
 * properties. Every property reads and writes its column through the DataColumnDefinition enum.
 * Each setter writes only when the value differs, then notifies and revalidates. Changing the
 * instrument type reloads the type-specific defaults from a reference table. A custom validation
 * rule then checks that the accuracy values required for that type are present. Static factories
 * create new rows, including a preset tape, and IsUsed checks whether any survey session refers to
 * the instrument.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Data.UnitSupport;
using log4net;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
	[CustomLayerValidationRule("Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyInstrument, Autodesk.Map.IM.Modules.Survey.API", "CheckRequiredPerType")]
	[DebuggerDisplay("{typeof(SurveyInstrument).FullName}, FID: {FID}, Name: {Name}")]
	public class SurveyInstrument : LightDataRowWrapper<SurveyInstrument.DataColumnDefinition>
	{
		#region Constructors

		/// <summary>
		/// Loads the feature for the given FID and marks the wrapper Persistent, so it is treated
		/// as an existing row rather than a new one.
		/// </summary>
		public SurveyInstrument(TBConnection connection, long fidInstrument) : base(connection)
		{
			var feature = GetFeature(fidInstrument);

			CreateStructure(feature, State.Persistent);
		}

		/// <summary>
		/// Wraps a feature that is already loaded; it is still marked Persistent, and Create
		/// switches it to New afterwards.
		/// </summary>
		public SurveyInstrument(TBConnection connection, Feature feature) : base(connection)
		{
			CreateStructure(feature, State.Persistent);
		}

		#endregion Constructors

		#region Public Properties

		public long TypeID
		{
			get => (long) GetValue(DataColumnDefinition.IdType);
			set
			{
				// The value must be stored before SetDefaultValues runs, because that method reads
				// TypeID to choose the reference table. It then notifies every setting property,
				// since all of them may have been reset.
				if (TypeID != value)
				{
					SetValue(DataColumnDefinition.IdType, value);
					SetDefaultValues();
					NotifyAndValidate("TypeID");
					NotifyPropertyChanged("Type");
					NotifyAllSettingPropertyChanged();
				}
			}
		}

		[RequiredObjectValidationRule(ErrorMessageKey = "ValidationMsgInstrumentTypeIsRequired")]
		public SurveyInstrumentType Type
		{
			// A stored long.MinValue is read as "no type", so an unset row reports Tachymeter. The
			// validation rule therefore applies tachymeter checks to it.
			get { return (TypeID == long.MinValue) ? SurveyInstrumentType.Tachymeter : (SurveyInstrumentType) TypeID; }
			set { TypeID = (long) value; }
		}

		[RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgNameIsRequired")]
		[TableColumnValidationRule(DataColumnDefinition.Name)]
		public string Name
		{
			get => (string) GetValue(DataColumnDefinition.Name);
			set
			{
				// The comparison uses the untrimmed input, so "  T1 " against a stored "T1" still
				// writes, and the stored value becomes "T1" again.
				if (!string.Equals(value, Name))
				{
					if (value != null)
					{
						value = value.Trim();
					}

					SetValue(DataColumnDefinition.Name, value);
					NotifyAndValidate("Name");
				}
			}
		}

		[TableColumnValidationRule(DataColumnDefinition.StdHzAngle)]
		public double StdHzAngle
		{
			get => (double) GetValue(DataColumnDefinition.StdHzAngle);
			set
			{
				if (StdHzAngle != value)
				{
					SetValue(DataColumnDefinition.StdHzAngle, value);
					NotifyAndValidate("StdHzAngle");
				}
			}
		}

		[TableColumnValidationRule(DataColumnDefinition.StdVAngle)]
		public double StdVAngle
		{
			get => (double) GetValue(DataColumnDefinition.StdVAngle);
			set
			{
				if (StdVAngle != value)
				{
					SetValue(DataColumnDefinition.StdVAngle, value);
					NotifyAndValidate("StdVAngle");
				}
			}
		}

		[TableColumnValidationRule(DataColumnDefinition.StdHeightDifference)]
		public double StdHeightDifference
		{
			get => (double) GetValue(DataColumnDefinition.StdHeightDifference);
			set
			{
				if (StdHeightDifference != value)
				{
					SetValue(DataColumnDefinition.StdHeightDifference, value);
					NotifyAndValidate("StdHeightDifference");
				}
			}
		}

		[TableColumnValidationRule(DataColumnDefinition.StdPosition)]
		public double StdPosition
		{
			get => (double) GetValue(DataColumnDefinition.StdPosition);
			set
			{
				if (StdPosition != value)
				{
					SetValue(DataColumnDefinition.StdPosition, value);
					NotifyAndValidate("StdPosition");
				}
			}
		}

		[TableColumnValidationRule(DataColumnDefinition.StdHeight)]
		public double StdHeight
		{
			get => (double) GetValue(DataColumnDefinition.StdHeight);
			set
			{
				if (StdHeight != value)
				{
					SetValue(DataColumnDefinition.StdHeight, value);
					NotifyAndValidate("StdHeight");
				}
			}
		}

		public long DistanceTypeID
		{
			get => (long) GetValue(DataColumnDefinition.IdDistanceType);
			set
			{
				if (DistanceTypeID != value)
				{
					SetValue(DataColumnDefinition.IdDistanceType, value);
					NotifyAndValidate("DistanceTypeID");
					NotifyPropertyChanged("DistanceType");
				}
			}
		}

		public SurveyDistanceType DistanceType
		{
			// Same sentinel handling as Type: a long.MinValue ID falls back to Slope.
			get { return (DistanceTypeID == long.MinValue) ? SurveyDistanceType.Slope : (SurveyDistanceType) DistanceTypeID; }
			set { DistanceTypeID = (long) value; }
		}

		public long DistanceUnitID
		{
			get => (long) GetValue(DataColumnDefinition.IdDistanceUnit);
			set
			{
				if (DistanceUnitID != value)
				{
					SetValue(DataColumnDefinition.IdDistanceUnit, value);
					NotifyAndValidate("DistanceUnitID");
					NotifyPropertyChanged("DistanceUnit");
				}
			}
		}

		public MeasuringUnit DistanceUnit
		{
			// An unset unit ID falls back to Meter; the setter stores the enum value as the ID.
			get { return (DistanceUnitID == long.MinValue) ? MeasuringUnit.Meter : (MeasuringUnit) DistanceUnitID; }
			set { DistanceUnitID = (int) value; }
		}

		public long AngleUnitID
		{
			get => (long) GetValue(DataColumnDefinition.IdAngleUnit);
			set
			{
				if (AngleUnitID != value)
				{
					SetValue(DataColumnDefinition.IdAngleUnit, value);
					NotifyAndValidate("AngleUnitID");
					NotifyPropertyChanged("AngleUnit");
				}
			}
		}

		public MeasuringUnit AngleUnit
		{
			// An unset angle unit ID falls back to GonClockwise.
			get { return (AngleUnitID == long.MinValue) ? MeasuringUnit.GonClockwise : (MeasuringUnit) AngleUnitID; }
			set { AngleUnitID = (int) value; }
		}

		public long HeightTypeID
		{
			get => (long) GetValue(DataColumnDefinition.IdHeightType);
			set
			{
				if (HeightTypeID != value)
				{
					SetValue(DataColumnDefinition.IdHeightType, value);
					NotifyAndValidate("HeightTypeID");
					NotifyPropertyChanged("HeightType");
				}
			}
		}

		public SurveyVerticalAngleType HeightType
		{
			// An unset height type ID falls back to Zenith.
			get { return (HeightTypeID == long.MinValue) ? SurveyVerticalAngleType.Zenith : (SurveyVerticalAngleType) HeightTypeID; }
			set { HeightTypeID = (long) value; }
		}

		[TableColumnValidationRule(DataColumnDefinition.CenteringError)]
		public double CenteringError
		{
			get => (double) GetValue(DataColumnDefinition.CenteringError);
			set
			{
				if (CenteringError != value)
				{
					SetValue(DataColumnDefinition.CenteringError, value);
					NotifyAndValidate("CenteringError");
				}
			}
		}

		[TableColumnValidationRule(DataColumnDefinition.Commentary)]
		public string Commentary
		{
			get => (string) GetValue(DataColumnDefinition.Commentary);
			set
			{
				// Trimmed after the comparison, exactly like Name.
				if (!string.Equals(value, Commentary))
				{
					if (value != null)
					{
						value = value.Trim();
					}

					SetValue(DataColumnDefinition.Commentary, value);
					NotifyAndValidate("Commentary");
				}
			}
		}

		[TableColumnValidationRule(DataColumnDefinition.ParamA)]
		public double ParamA
		{
			get => (double) GetValue(DataColumnDefinition.ParamA);
			set
			{
				if (ParamA != value)
				{
					SetValue(DataColumnDefinition.ParamA, value);
					NotifyAndValidate("ParamA");
				}
			}
		}

		[TableColumnValidationRule(DataColumnDefinition.ParamB)]
		public double ParamB
		{
			get => (double) GetValue(DataColumnDefinition.ParamB);
			set
			{
				if (ParamB != value)
				{
					SetValue(DataColumnDefinition.ParamB, value);
					NotifyAndValidate("ParamB");
				}
			}
		}

		[TableColumnValidationRule(DataColumnDefinition.ParamC)]
		public double ParamC
		{
			get => (double) GetValue(DataColumnDefinition.ParamC);
			set
			{
				if (ParamC != value)
				{
					SetValue(DataColumnDefinition.ParamC, value);
					NotifyAndValidate("ParamC");
				}
			}
		}

		public bool MeteoCorrected
		{
			get => (bool) GetValue(DataColumnDefinition.MeteoCorrected);
			set
			{
				if (MeteoCorrected != value)
				{
					SetValue(DataColumnDefinition.MeteoCorrected, value);
					NotifyAndValidate("MeteoCorrected");
				}
			}
		}

		public long FID => FeatureFID;

		public bool IsUsed
		{
			get
			{
				// Counts the sessions whose FID_INSTRUMENT column equals this instrument's FID.
				// Any count above zero means the instrument is in use.
				var featureClass = Connection.FeatureClasses["TB_SUR_SESSION"];

				if (featureClass.GetFeatureCount($"FID_INSTRUMENT={FID}") > 0)
				{
					return true;
				}

				return false;
			}
		}

		#endregion Public Properties

		#region Public Methods

		#region SetDefaultValues

		/// <summary>
		/// Reapplies the defaults for the current type to this row. The name, commentary and type
		/// are captured first because CreateStructure rebuilds every column from the feature and
		/// would otherwise lose them.
		/// </summary>
		private void SetDefaultValues()
		{
			var name = Name;
			var commentary = Commentary;
			var type = TypeID;

			// Builds a feature for the same FID that the reference row can fill with defaults. A
			// null result throws FeatureNotFoundException.
			var feature = FeatureClass.CreateFeature(FeatureFID);
			if (feature == null)
			{
				throw new FeatureNotFoundException(FeatureFID);
			}

			string refTableName = null;

			var instrumentType = (SurveyInstrumentType) type;

			// GPS instruments take their defaults from the GPS reference table; every other type
			// uses the general instrument reference table.
			if (instrumentType == SurveyInstrumentType.GPS)
			{
				refTableName = "TB_SUR_INSTRUMENT_GPS_REF";
			}
			else
			{
				refTableName = "TB_SUR_INSTRUMENT_REF";
			}

			if (refTableName != null)
			{
				var refRow = Connection.ReferenceRows.GetReferenceRow(FeatureClass, refTableName);

				// A missing reference row for this feature class and table throws, rather than
				// leaving the row without defaults.
				if (refRow == null)
				{
					throw new NoReferenceRowFoundException(refTableName, FeatureClass);
				}

				refRow.SetDefaultValues(feature);
			}

			// The kept values are written back with SetValue, not through the properties, so no
			// extra notifications or revalidation fire. SetModified then flags the row as changed.
			CreateStructure(feature);
			SetValue(DataColumnDefinition.Name, name);
			SetValue(DataColumnDefinition.Commentary, commentary);
			SetValue(DataColumnDefinition.IdType, type);
			SetModified();
		}

		/// <summary>
		/// Raises change events for every setting that SetDefaultValues may have replaced. Name,
		/// Commentary and the type are left out because their values are restored.
		/// </summary>
		private void NotifyAllSettingPropertyChanged()
		{
			NotifyPropertyChanged("StdHzAngle");
			NotifyPropertyChanged("StdVAngle");
			NotifyPropertyChanged("StdHeightDifference");
			NotifyPropertyChanged("StdPosition");
			NotifyPropertyChanged("StdHeight");
			NotifyPropertyChanged("DistanceTypeID");
			NotifyPropertyChanged("DistanceType");
			NotifyPropertyChanged("DistanceUnitID");
			NotifyPropertyChanged("DistanceUnit");
			NotifyPropertyChanged("AngleUnitID");
			NotifyPropertyChanged("AngleUnit");
			NotifyPropertyChanged("HeightTypeID");
			NotifyPropertyChanged("HeightType");
			NotifyPropertyChanged("CenteringError");
			NotifyPropertyChanged("ParamA");
			NotifyPropertyChanged("ParamB");
			NotifyPropertyChanged("ParamC");
			NotifyPropertyChanged("MeteoCorrected");
		}

		#endregion SetDefaultValues

		#endregion Public Methods

		#region Private Methods

		[Obfuscation(Exclude = true)] // Exclude this method from obfuscation. This method is used by the framework and must not get obfuscated.
		private static void CheckRequiredPerType(object sender, CustomValidationEventArgs e)
		{
			var layer = e.TargetValue as SurveyInstrument;
			// A target that is not a SurveyInstrument raises ArgumentNullException.
			if (layer == null)
			{
				throw new ArgumentNullException("e.TargetValue");
			}

			e.IsValid = true;
			var type = layer.Type;

			switch (type)
			{
				case SurveyInstrumentType.Tachymeter:
					// Tachymeter checks stop at the first missing value, in the order StdHzAngle,
					// StdVAngle, ParamA. For example, with StdHzAngle set and StdVAngle missing,
					// only the vertical-angle message is reported.
					if (layer.StdHzAngle == double.MinValue)
					{
						e.IsValid = false;
						e.ErrorMessage = Resources.ValidationMsgStandardDeviationHorizontalAngleIsRequiredForATachymeter;
						break;
					}
					if (layer.StdVAngle == double.MinValue)
					{
						if (!e.IsValid)
						{
							e.ErrorMessage += Environment.NewLine;
						}

						e.IsValid = false;
						e.ErrorMessage = Resources.ValidationMsgStandardDeviationVerticalAngleIsRequiredForATachymeter;
						break;
					}
					if (layer.ParamA == double.MinValue)
					{
						if (!e.IsValid)
						{
							e.ErrorMessage += Environment.NewLine;
						}

						e.IsValid = false;
						e.ErrorMessage = Resources.ValidationMsgStandardDeviationDistanceParameterAIsRequiredForATachymeter;
						break;
					}
					break;

				case SurveyInstrumentType.GPS:
					// GPS requires only StdPosition.
					if (layer.StdPosition == double.MinValue)
					{
						e.IsValid = false;
						e.ErrorMessage = Resources.ValidationMsgStandardDeviationPositionIsRequiredForATransformationGPS;
					}
					break;

				case SurveyInstrumentType.Tape:
					// A tape requires only ParamA, the distance parameter.
					if (layer.ParamA == double.MinValue)
					{
						if (!e.IsValid)
						{
							e.ErrorMessage += Environment.NewLine;
						}

						e.IsValid = false;
						e.ErrorMessage = Resources.ValidationMsgStandardDeviationDistanceParameterAIsRequiredForATape;
					}
					break;

				default:
					// Any type without a case here, including one read from an unknown stored ID,
					// throws rather than passing validation.
					throw new NotImplementedException("Instrument type is not implemented.");
			}
		}

		#endregion Private Methods

		#region Public Static Methods

		/// <summary>
		/// Shorthand for a new Tachymeter instrument.
		/// </summary>
		public static SurveyInstrument Create(TBConnection connection)
		{
			return Create(connection, SurveyInstrumentType.Tachymeter);
		}

		public static SurveyInstrument Create(TBConnection connection, SurveyInstrumentType type)
		{
			// The object initializer runs the TypeID setter, which loads type defaults when the
			// type differs from the stored one. SetInitialState runs afterwards so the row ends up
			// New rather than only Modified.
			var feature = CreateFeature(connection);

			var instrument = new SurveyInstrument(connection, feature)
							 {
								 TypeID = (long) type
							 };
			instrument.SetInitialState(State.New);
			return instrument;
		}

		public static SurveyInstrument CreateDefaultTape(TBConnection connection)
		{
			var instrument = Create(connection, SurveyInstrumentType.Tape);
			instrument.Name = Constant.InstrumentDefaultTape.Name;
			instrument.Commentary = Constant.InstrumentDefaultTape.Commentary;

			// ParamA and the distance unit come from per-connection values. ParamB and ParamC are
			// set to double.MinValue, the value treated as missing.
			instrument.ParamA = Constant.InstrumentDefaultTape.GetParameterA(connection);
			instrument.ParamB = double.MinValue;
			instrument.ParamC = double.MinValue;
			instrument.DistanceUnit = Constant.InstrumentDefaultTape.GetDistanceUnit(connection);

			// Repeated because the property setters above changed the row after Create set its
			// state.
			instrument.SetInitialState(State.New);
			return instrument;
		}

		#endregion Public Static Methods

		#region Public Classes

		/// <summary>
		/// Binds each member to a TB_SUR_INSTRUMENT column and the converter used for it. The
		/// properties read and write their columns only through these members.
		/// </summary>
		[DataTable("TB_SUR_INSTRUMENT", true)]
		public enum DataColumnDefinition
		{
			[DataColumn("ID_TYPE", typeof(LongSurveyDBConverter))]
			IdType,

			[DataColumn("NAME", typeof(StringSurveyDBConverter))]
			Name,

			[DataColumn("STD_HZ_ANGLE", typeof(DoubleSurveyDBConverter))]
			StdHzAngle,

			[DataColumn("STD_V_ANGLE", typeof(DoubleSurveyDBConverter))]
			StdVAngle,

			[DataColumn("STD_HEIGHT_DIFFERENCE", typeof(DoubleSurveyDBConverter))]
			StdHeightDifference,

			[DataColumn("STD_POSITION", typeof(DoubleSurveyDBConverter))]
			StdPosition,

			[DataColumn("STD_HEIGHT", typeof(DoubleSurveyDBConverter))]
			StdHeight,

			[DataColumn("ID_DISTANCE_TYPE", typeof(LongSurveyDBConverter))]
			IdDistanceType,

			[DataColumn("ID_DISTANCE_UNIT", typeof(LongSurveyDBConverter))]
			IdDistanceUnit,

			[DataColumn("ID_ANGLE_UNIT", typeof(LongSurveyDBConverter))]
			IdAngleUnit,

			[DataColumn("ID_HEIGHT_TYPE", typeof(LongSurveyDBConverter))]
			IdHeightType,

			[DataColumn("CENTERING_ERROR", typeof(DoubleSurveyDBConverter))]
			CenteringError,

			[DataColumn("COMMENTARY", typeof(StringSurveyDBConverter))]
			Commentary,

			[DataColumn("PARAM_A", typeof(DoubleSurveyDBConverter))]
			ParamA,

			[DataColumn("PARAM_B", typeof(DoubleSurveyDBConverter))]
			ParamB,

			[DataColumn("PARAM_C", typeof(DoubleSurveyDBConverter))]
			ParamC,

			[DataColumn("METEO_CORRECTED", typeof(BoolSurveyDBConverter))]
			MeteoCorrected
		}

		#endregion Public Classes
	}
}
