using System;
using System.Diagnostics;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
	/// <summary>
	///   Encapsulation of the calculation planning point values
	/// </summary>
	[DebuggerDisplay("{typeof(SurveyCalculationPoint).FullName}, FID: {FID}, Identifier: {MainPoint.Identifier}")]
	public class SurveyCalculationPoint : LightDataRowWrapper<SurveyCalculationPoint.DataColumnDefinition>
	{
		#region DataColumnDefinition

		/// <summary>
		/// Defines all values of the table
		/// </summary>
		[DataTable("TB_SUR_CALC_POINT", true, true)]
		public enum DataColumnDefinition : int
		{
			/// <summary>
			/// Column E
			/// </summary>
			[DataColumn("E", typeof(DoubleSurveyDBConverter))]
			E,

			/// <summary>
			/// Column N
			/// </summary>
			[DataColumn("N", typeof(DoubleSurveyDBConverter))]
			N,

			/// <summary>
			/// Column H
			/// </summary>
			[DataColumn("H", typeof(DoubleSurveyDBConverter))]
			H,

			/// <summary>
			/// Column EApprox
			/// </summary>
			[DataColumn("E_APPROX", typeof(DoubleSurveyDBConverter))]
			EApprox,

			/// <summary>
			/// Column NApprox
			/// </summary>
			[DataColumn("N_APPROX", typeof(DoubleSurveyDBConverter))]
			NApprox,

			/// <summary>
			/// Column HApprox
			/// </summary>
			[DataColumn("H_APPROX", typeof(DoubleSurveyDBConverter))]
			HApprox,

			/// <summary>
			/// Column EMA
			/// </summary>
			[DataColumn("EMA", typeof(DoubleIncInfSurveyDBConverter))]
			EMA,

			/// <summary>
			/// Column EMB
			/// </summary>
			[DataColumn("EMB", typeof(DoubleIncInfSurveyDBConverter))]
			EMB,

			/// <summary>
			/// Column EMH
			/// </summary>
			[DataColumn("EMH", typeof(DoubleIncInfSurveyDBConverter))]
			EMH,

			/// <summary>
			/// Column EMBearing
			/// </summary>
			[DataColumn("EM_BEARING", typeof(DoubleIncInfSurveyDBConverter))]
			EMBearing,

			/// <summary>
			/// Column NA
			/// </summary>
			[DataColumn("NA", typeof(DoubleIncInfSurveyDBConverter))]
			NA,

			/// <summary>
			/// Column NB
			/// </summary>
			[DataColumn("NB", typeof(DoubleIncInfSurveyDBConverter))]
			NB,

			/// <summary>
			/// Column NH
			/// </summary>
			[DataColumn("NH", typeof(DoubleIncInfSurveyDBConverter))]
			NH,

			/// <summary>
			/// Column NBearing
			/// </summary>
			[DataColumn("N_BEARING", typeof(DoubleIncInfSurveyDBConverter))]
			NBearing,

			/// <summary>
			/// Column IdControlDistanceResultType
			/// </summary>
			[DataColumn("ID_CD_TYPE", typeof(IntSurveyDBConverter))]
			IdControlDistanceResultType,


			/// <summary>
			/// Column FID_NA
			/// </summary>
			[DataColumn("FID_NA", typeof(LongSurveyDBConverter))]
			FidNA,

			/// <summary>
			/// Column FID_NB
			/// </summary>
			[DataColumn("FID_NB", typeof(LongSurveyDBConverter))]
			FidNB,

			/// <summary>
			/// Column FID_NH
			/// </summary>
			[DataColumn("FID_NH", typeof(LongSurveyDBConverter))]
			FidNH,

			/// <summary>
			/// Column FID_MAIN_POINT
			/// </summary>
			[DataColumn("FID_MAIN_POINT", typeof(LongSurveyDBConverter))]
			FidMainPoint,

			/// <summary>
			/// Column FID_PROJECT
			/// </summary>
			[DataColumn("FID_PROJECT", typeof(LongSurveyDBConverter))]
			FidProject,

		}
		#endregion

		/// <summary>
		/// Cached main point, loaded lazily by MainPoint and replaced by its setter.
		/// </summary>
		SurveyFieldPoint mainPoint;
		SurveyCalculationProject surParentCalcProject;
		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyCalculationPoint"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="fidCalculationPoint">The fid calculation point.</param>
		public SurveyCalculationPoint(TBConnection connection, long fidCalculationPoint)
			: base(connection)
		{
			Feature feature = GetFeature(fidCalculationPoint);
			// Both constructors wrap an existing feature as Persistent; Create sets State.New
			// afterwards for new rows.
			CreateStructure(feature, State.Persistent);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyCalculationPoint"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="feature">The feature.</param>
		public SurveyCalculationPoint(TBConnection connection, Feature feature)
			: base(connection)
		{
			CreateStructure(feature, State.Persistent);
		}

		/// <summary>
		/// Gets the E value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.E)]
		public double E
		{
			get { return (double)GetValue(DataColumnDefinition.E); }
			internal set
			{
				SetValue(DataColumnDefinition.E, value);
				NotifyAndValidate("E");
			}
		}

		/// <summary>
		/// Gets the N value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.N)]
		public double N
		{
			get { return (double)GetValue(DataColumnDefinition.N); }
			internal set
			{
				SetValue(DataColumnDefinition.N, value);
				NotifyAndValidate("N");
			}
		}

		/// <summary>
		/// Gets the H value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.H)]
		public double H
		{
			get { return (double)GetValue(DataColumnDefinition.H); }
			internal set
			{
				SetValue(DataColumnDefinition.H, value);
				NotifyAndValidate("H");
			}
		}

		/// <summary>
		/// Gets the geometry of the calculation point
		/// </summary>
		public Geometry Geometry
		{
			get { return FeatureGeometry; }
			internal set
			{
				FeatureGeometry = value;
				SetModified();
			}
		}

		/// <summary>
		/// Gets the E value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.EApprox)]
		public double EApprox
		{
			get { return (double)GetValue(DataColumnDefinition.EApprox); }
			internal set
			{
				SetValue(DataColumnDefinition.EApprox, value);
				NotifyAndValidate("EApprox");
			}
		}

		/// <summary>
		/// Gets the N value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.NApprox)]
		public double NApprox
		{
			get { return (double)GetValue(DataColumnDefinition.NApprox); }
			internal set
			{
				SetValue(DataColumnDefinition.NApprox, value);
				NotifyAndValidate("NApprox");
			}
		}

		/// <summary>
		/// Gets the H value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.HApprox)]
		public double HApprox
		{
			get { return (double)GetValue(DataColumnDefinition.HApprox); }
			internal set
			{
				SetValue(DataColumnDefinition.HApprox, value);
				NotifyAndValidate("HApprox");
			}
		}

		/// <summary>
		/// Gets the Accuracy value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.EMA)]
		public double EMA
		{
			get { return (double)GetValue(DataColumnDefinition.EMA); }
			internal set
			{
				SetValue(DataColumnDefinition.EMA, value);
				NotifyAndValidate("EMA");
			}
		}

		/// <summary>
		/// Gets the Accuracy value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.EMB)]
		public double EMB
		{
			get { return (double)GetValue(DataColumnDefinition.EMB); }
			internal set
			{
				SetValue(DataColumnDefinition.EMB, value);
				NotifyAndValidate("EMB");
			}
		}

		/// <summary>
		/// Gets the Accuracy value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.EMH)]
		public double EMH
		{
			get { return (double)GetValue(DataColumnDefinition.EMH); }
			internal set
			{
				SetValue(DataColumnDefinition.EMH, value);
				NotifyAndValidate("EMH");
			}
		}

		/// <summary>
		/// Gets the Accuracy value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.EMBearing)]
		public double EMBearing
		{
			get { return (double)GetValue(DataColumnDefinition.EMBearing); }
			internal set
			{
				SetValue(DataColumnDefinition.EMBearing, value);
				NotifyAndValidate("EMBearing");
			}
		}

		/// <summary>
		/// Gets the NA value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.NA)]
		public double NA
		{
			get { return (double)GetValue(DataColumnDefinition.NA); }
			internal set
			{
				SetValue(DataColumnDefinition.NA, value);
				NotifyAndValidate("NA");
			}
		}

		/// <summary>
		/// Gets the NB value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.NB)]
		public double NB
		{
			get { return (double)GetValue(DataColumnDefinition.NB); }
			internal set
			{
				SetValue(DataColumnDefinition.NB, value);
				NotifyAndValidate("NB");
			}
		}

		/// <summary>
		/// Gets the NH value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.NH)]
		public double NH
		{
			get { return (double)GetValue(DataColumnDefinition.NH); }
			internal set
			{
				SetValue(DataColumnDefinition.NH, value);
				NotifyAndValidate("NH");
			}
		}

		/// <summary>
		/// Gets the Accuracy value
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.NBearing)]
		public double NBearing
		{
			get { return (double)GetValue(DataColumnDefinition.NBearing); }
			internal set
			{
				SetValue(DataColumnDefinition.NBearing, value);
				NotifyAndValidate("NBearing");
			}
		}

		/// <summary>
		/// Gets the Control Distance Result value
		/// </summary>
		public SurveyControlDistanceResultType ControlDistanceResultType
		{
			get
			{
				int valueAsInt = (int)GetValue(DataColumnDefinition.IdControlDistanceResultType);
				// If nothing set, return not established in common terms
				if (valueAsInt != int.MinValue)
				{
					return (SurveyControlDistanceResultType)valueAsInt;
				}
				return SurveyControlDistanceResultType.None; // default value
			}
			internal set
			{
				if (value != ControlDistanceResultType)
				{
					// Value 0 is stored as the unset sentinel, so the getter returns None for both
					// 0 and unset. Writing is skipped when the value does not change, which avoids
					// a needless change notification.
					SetValue(DataColumnDefinition.IdControlDistanceResultType, (((int)value == 0) ? (int)int.MinValue : (int)value));
					NotifyAndValidate("ControlDistanceResultType");
				}
			}
		}

		/// <summary>
		/// FID of the n_A measurement.
		/// </summary>
		public long NAFid
		{
			get
			{
				return (long)GetValue(DataColumnDefinition.FidNA);
			}
			internal set
			{
				SetValue(DataColumnDefinition.FidNA, value);
				NotifyAndValidate("NAFid");
				// The measure element is built from the FID on every read, so its change event is
				// raised here together with the FID's.
				NotifyPropertyChanged("NAMeasureElement");
			}
		}

		/// <summary>
		/// n_A measurement
		/// </summary>
		public SurveyMeasureElement NAMeasureElement
		{
			get
			{
				// A new SurveyMeasureElement is created on every read, so two reads give two
				// separate objects.
				return new SurveyMeasureElement(Connection, NAFid);
			}
			internal set
			{
				NAFid = value.FID;
			}
		}

		/// <summary>
		/// FID of the n_B measurement.
		/// </summary>
		public long NBFid
		{
			get { return (long)GetValue(DataColumnDefinition.FidNB); }
			internal set
			{
				SetValue(DataColumnDefinition.FidNB, value);
				NotifyAndValidate("NBFid");
				NotifyPropertyChanged("NBMeasureElement");
			}
		}

		/// <summary>
		/// n_B measurement
		/// </summary>
		public SurveyMeasureElement NBMeasureElement
		{
			get { return new SurveyMeasureElement(Connection, NBFid); }
			internal set { NBFid = value.FID; }
		}

		/// <summary>
		/// FID of the n_H measurement.
		/// </summary>
		public long NHFid
		{
			get { return (long)GetValue(DataColumnDefinition.FidNH); }
			internal set
			{
				SetValue(DataColumnDefinition.FidNH, value);
				NotifyAndValidate("NHFid");
				NotifyPropertyChanged("NHMeasureElement");
			}
		}

		/// <summary>
		/// n_H measurement
		/// </summary>
		public SurveyMeasureElement NHMeasureElement
		{
			get { return new SurveyMeasureElement(Connection, NHFid); }
			internal set { NHFid = value.FID; }
		}


		/// <summary>
		/// FID of the corresponding Main-Point.
		/// </summary>
		public long MainPointFID
		{
			get
			{
				return (long)GetValue(DataColumnDefinition.FidMainPoint);
			}
			internal set
			{
				// long.MinValue is the null sentinel. Because of this, setting MainPoint to null
				// throws after the cache has already been cleared.
				if (value == long.MinValue)
				{
					// MainPointFID is not allowed to be null!
					throw new FeatureAttributeNullException(FeatureClass.Name, "FID_MAIN_POINT");
				}

				SetValue(DataColumnDefinition.FidMainPoint, value);
				if (mainPoint != null && mainPoint.FID != value) mainPoint = null;
				NotifyAndValidate("MainPointFID");
				NotifyPropertyChanged("MainPoint");
			}
		}

		/// <summary>
		/// Corresponding Main-Point to this calculation point
		/// </summary>
		public SurveyFieldPoint MainPoint
		{
			get
			{
				// While the FID is set, a cached point is reused. Otherwise the point comes from
				// the parent project's loaded field points, is added to them if it is missing, or
				// is loaded directly when no project points are loaded.
				if (MainPointFID != long.MinValue)
				{
					// The cache is not checked against the FID here. MainPointFID's setter
					// clears it when the FID changes to a different point.
					if (mainPoint != null) return mainPoint;

					if (surParentCalcProject != null && surParentCalcProject.IsFieldPointsLoaded == true)
					{
						if (surParentCalcProject.FieldPoints.Contains(MainPointFID))
						{
							mainPoint = surParentCalcProject.FieldPoints[MainPointFID];
						}
						else
						{
							SurveyFieldPoint fieldPointToAdd = new SurveyFieldPoint(Connection, MainPointFID);
							surParentCalcProject.FieldPoints.Add(fieldPointToAdd);
							mainPoint = fieldPointToAdd;
						}
					}
					else
					{
						mainPoint = new SurveyFieldPoint(Connection, MainPointFID);
					}

					return mainPoint;
				}
				return null;
			}
			internal set
			{
				mainPoint = value;
				if (value == null) { MainPointFID = long.MinValue; return; }
				MainPointFID = value.FID;
			}
		}

		/// <summary>
		/// Gets the id of the corresponding Main-Point. 
		/// </summary>
		public string Identifier
		{
			get
			{
				if (MainPoint != null)
				{
					return MainPoint.Identifier;
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the field code of the corresponding Main-Point.
		/// </summary>
		public string FieldCode
		{
			get
			{
				if (MainPoint != null)
				{
					return MainPoint.FieldCode;
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the project FID column
		/// </summary>
		public long ProjectFID
		{
			get { return (long)GetValue(DataColumnDefinition.FidProject); }
			internal set
			{
				SetValue(DataColumnDefinition.FidProject, value);
				NotifyAndValidate("ProjectFID");
			}
		}

		/// <summary>
		/// Gets the fid of calculation point
		/// </summary>
		public long FID { get { return FeatureFID; } }

		/// <summary>
		///  Reference to the Calculation Project that contains this feature.
		/// </summary>
		public SurveyCalculationProject ParentCalcProject
		{
			get { return surParentCalcProject; }
			internal set { surParentCalcProject = value; }
		}

		/// <summary>
		/// Saves this feature.
		/// </summary>
		public override void Save()
		{
			// The geometry is built from coordinates only for rows not yet deleted that have no
			// geometry. Computed E/N come first, then the approximate values. A 3D point is made
			// only when the height is set and the feature class has more than two dimensions.
			if (Geometry == null && !Deleted)
			{
				if (E != double.MinValue && N != double.MinValue)
				{
					if (H != double.MinValue && FeatureClass.Dimensions > 2)
					{
						Geometry = new Point(E, N, H);
					}
					else
					{
						Geometry = new Point(E, N);
					}
				}
				else if (EApprox != double.MinValue && NApprox != double.MinValue)
				{
					if (HApprox != double.MinValue && FeatureClass.Dimensions > 2)
					{
						Geometry = new Point(EApprox, NApprox, HApprox);
					}
					else
					{
						Geometry = new Point(EApprox, NApprox);
					}
				}
			}
			base.Save();
		}

		/// <summary>
		/// Create double For Survey Manipulator
		/// </summary>
		/// <param name="connection">TBConnection</param>
		/// <returns>SurveyPoint</returns>
		public static SurveyCalculationPoint Create(TBConnection connection)
		{
			Feature feature = CreateFeature(connection);
			// Create is the only path that marks a wrapper as New, which is done after the wrapper
			// is built over the fresh feature.
			SurveyCalculationPoint calculationPoints = new SurveyCalculationPoint(connection, feature);

			calculationPoints.SetInitialState(State.New);

			return calculationPoints;
		}
	}
}
