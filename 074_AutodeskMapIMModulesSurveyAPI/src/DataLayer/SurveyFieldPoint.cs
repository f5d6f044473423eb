using System;
using System.Collections.Generic;
using System.Diagnostics;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
	/// <summary>
	/// Represents a field point stored in the database and used for a survey.
	/// </summary>
	[DebuggerDisplay("{typeof(SurveyFieldPoint).FullName}, FID: {FID}, Identifier: {Identifier}")]
	public class SurveyFieldPoint : LightDataRowWrapper<SurveyFieldPoint.DataColumnDefinition>, ICloneable
	{
		/// <summary>
		/// Common survey field point DB columns.
		/// </summary>
		[DataTable("TB_SUR_FIELD_POINT", true, true)]
		public enum DataColumnDefinition
		{
			/// <summary>
			/// Field code (SURVEY, OBJECT)
			/// </summary>
			[DataColumn("FIELD_CODE", typeof(StringSurveyDBConverter))]
			FieldCode,

			/// <summary>
			/// Identifier of the point type 
			/// </summary>
			[DataColumn("ID_TYPE", typeof(IntSurveyDBConverter))]
			IdType,

			/// <summary>
			/// Planimetry point calc type 
			/// </summary>
			[DataColumn("PLANI_TYPE", typeof(IntSurveyDBConverter))]
			PlaniType,

			/// <summary>
			/// Altimetry point calc type 
			/// </summary>
			[DataColumn("ALTI_TYPE", typeof(IntSurveyDBConverter))]
			AltiType,

			/// <summary>
			/// Easting (Rechtswert) - X-Coordinate
			/// </summary>
			[DataColumn("E", typeof(DoubleSurveyDBConverter))]
			E,

			/// <summary>
			/// Northing (Hochwert) - Y-Coordinate
			/// </summary>
			[DataColumn("N", typeof(DoubleSurveyDBConverter))]
			N,

			/// <summary>
			/// Height  - Z-Coordinate
			/// </summary>
			[DataColumn("H", typeof(DoubleSurveyDBConverter))]
			H,

			/// <summary>
			/// Map document name, from where the object is derived 
			/// </summary>
			[DataColumn("DOCUMENT_NAME", typeof(StringSurveyDBConverter))]
			DocumentName,

			/// <summary>
			/// Layer name, from where the object is derived
			/// </summary>
			[DataColumn("FEATURE_CLASS_NAME", typeof(StringSurveyDBConverter))]
			FeatureClassName,

			/// <summary>
			/// Feature ID, from where the object is derived
			/// </summary>
			[DataColumn("FID_SOURCE", typeof(LongSurveyDBConverter))]
			FidSource,

			/// <summary>
			/// Feature ID, the FID of the main point (FID of the point, if the point is the main point)
			/// </summary>
			[DataColumn("FID_MAIN_POINT", typeof(LongSurveyDBConverter))]
			FidMainPoint,

			/// <summary>
			/// The identifier of the point (Which matches the identifier in the
			/// measured data [SurveyMeasure.IdentifierFirst], and may differ from
			/// the original identifier (which is stored in SurveyMeasure.IdentifierSecond)
			/// </summary>
			[DataColumn("IDENTIFIER", typeof(StringSurveyDBConverter))]
			Identifier
		}

		private List<SurveyFieldPoint> childPoints;
		private SurveyMeasure surMeasure;

		private SurveyCalculationProject parentSurveyCalcProject;

		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyFieldPoint"/> class from database
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="fidFieldPoint"></param>
		public SurveyFieldPoint(TBConnection connection, long fidFieldPoint)
			: base(connection)
		{
			Feature feature = GetFeature(fidFieldPoint);
			CreateStructure(feature, State.Persistent);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyFieldPoint"/> class from feature
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="feature"></param>
		public SurveyFieldPoint(TBConnection connection, Feature feature)
			: base(connection)
		{
			CreateStructure(feature, State.Persistent);
		}

		/// <summary>
		/// Field code (SURVEY, OBJECT).
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.FieldCode)]
		public string FieldCode
		{
			get
			{
				return (string)GetValue(DataColumnDefinition.FieldCode);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (!string.Equals(value, FieldCode))
				{
					// Field codes are stored uppercase and trimmed, so comparisons elsewhere can
					// be exact. The unchanged check above compares the raw value, so " survey "
					// still goes through as a change even when the stored value is "SURVEY".
					if (value != null) value = value.ToUpperInvariant().Trim();
					SetValue(DataColumnDefinition.FieldCode, value);
					NotifyAndValidate("FieldCode");
				}
			}
		}

		/// <summary>
		/// Identifier of the point (Which matches the identifier in the measured data 
		/// [SurveyMeasure.IdentifierFirst], and may differ from the original identifier (which 
		/// is stored in SurveyMeasure.IdentifierSecond
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.Identifier)]
		public string Identifier
		{
			get
			{
				return (string)GetValue(DataColumnDefinition.Identifier);
			}

			set
			{
				// Avoid to set modified flag if unchanged.
				if (!string.Equals(value, Identifier))
				{
					if (value != null) value = value.Trim();
					SetValue(DataColumnDefinition.Identifier, value);
					NotifyAndValidate("Identifier");
				}
			}
		}

		/// <summary>
		/// Map document name, from where the object is derived.
		/// </summary>
		/// <remarks>
		/// Needed for field points in TB_SUR_FIELD_DETAIL_POINT.
		/// </remarks>
		[UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "DocumentName")]
		internal string DocumentNameLazy
		{
			get
			{
				return DocumentName;
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (!string.Equals(value, DocumentName))
				{
					// The Lazy setters write the column and notify, but call neither SetModified
					// nor propagation to child points.
					if (value != null) value = value.Trim();
					SetValue(DataColumnDefinition.DocumentName, value);
					NotifyAndValidate("DocumentName");
					NotifyPropertyChanged("DocumentNameLazy");
				}
			}
		}

		/// <summary>
		/// Map document name, from where the object is derived.
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.DocumentName)]
		public string DocumentName
		{
			get
			{
				return (string)GetValue(DataColumnDefinition.DocumentName);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (!string.Equals(value, DocumentName))
				{
					if (value != null) value = value.Trim();
					SetValue(DataColumnDefinition.DocumentName, value);
					// SetModified runs before propagation, so this point is marked changed even if
					// a child setter throws.
					SetModified();

					if (this.IsMainPoint)
					{
						ICollection<SurveyFieldPoint> cacheChildren = this.CacheChildPoints;

						if (cacheChildren != null)
						{
							// A shared collection with one entry holds only the main point itself,
							// so there is nothing to propagate to.
							if (cacheChildren.Count > 1)
							{
								// Propagate to all childpoint collections of the cached project field points list
								foreach (SurveyFieldPoint childPoint in cacheChildren)
								{
									// The cached collection includes this main point; without the
									// reference check the setter would reach this point again.
									// Deleted children are left as they are.
									if (!object.ReferenceEquals(childPoint, this)
										&& !childPoint.Deleted)
									{
										childPoint.DocumentName = this.DocumentName;
									}
								}
							}
						}
						else
						{
							// Propagate to the child points
							if (childPoints == null)
							{
								childPoints = LoadChildPoints();
							}
							foreach (SurveyFieldPoint childPoint in childPoints)
							{
								childPoint.DocumentName = this.DocumentName;
							}
						}
					}

					// Validation and notification for this point come after every child has been
					// updated. Handlers therefore see the children already in step.
					NotifyAndValidate("DocumentName");
				}
			}
		}

		/// <summary>
		/// Layer name, from where the object is derived.
		/// </summary>
		/// <remarks>
		/// Needed for field points in TB_SUR_FIELD_DETAIL_POINT.
		/// </remarks>
		[UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "FeatureClassName")]
		internal string FeatureClassNameLazy
		{
			get
			{
				return FeatureClassName;
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (!string.Equals(value, FeatureClassName))
				{
					if (value != null) value = value.Trim();
					SetValue(DataColumnDefinition.FeatureClassName, value);
					NotifyAndValidate("FeatureClassName");
					NotifyPropertyChanged("FeatureClassNameLazy");
				}
			}
		}

		/// <summary>
		/// Layer name, from where the object is derived.
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.FeatureClassName)]
		public string FeatureClassName
		{
			get
			{
				return (string)GetValue(DataColumnDefinition.FeatureClassName);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (!string.Equals(value, FeatureClassName))
				{
					if (value != null) value = value.Trim();
					SetValue(DataColumnDefinition.FeatureClassName, value);
					SetModified();

					if (this.IsMainPoint)
					{
						ICollection<SurveyFieldPoint> cacheChildren = this.CacheChildPoints;

						if (cacheChildren != null)
						{
							if (cacheChildren.Count > 1)
							{
								// Propagate to all childpoint collections of the cached project field points list
								foreach (SurveyFieldPoint childPoint in cacheChildren)
								{
									if (!object.ReferenceEquals(childPoint, this)
										&& !childPoint.Deleted)
									{
										childPoint.FeatureClassName = this.FeatureClassName;
									}
								}
							}
						}
						else
						{
							// Propagate to the child points
							if (childPoints == null)
							{
								childPoints = LoadChildPoints();
							}
							foreach (SurveyFieldPoint childPoint in childPoints)
							{
								childPoint.FeatureClassName = this.FeatureClassName;
							}
						}
					}

					NotifyAndValidate("FeatureClassName");
				}
			}
		}

		/// <summary>
		/// Identifier of the type of point.
		/// </summary>
		public int TypeID
		{
			get
			{
				return (int)GetValue(DataColumnDefinition.IdType);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != TypeID)
				{
					SetValue(DataColumnDefinition.IdType, value);
					NotifyAndValidate("TypeID");
				}
			}
		}

		/// <summary>
		/// Type of point.
		/// </summary>
		public SurveyPointType Type
		{
			get
			{
				return (SurveyPointType)TypeID;
			}
			set
			{
				TypeID = (int)value;
			}
		}

		/// <summary>
		/// Planimetry point calc type.
		/// </summary>
		/// <remarks>
		/// Needed for field points in TB_SUR_FIELD_DETAIL_POINT.
		/// </remarks>
		internal PointCalcType PlaniTypeLazy
		{
			get
			{
				return PlaniType;
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != PlaniType)
				{
					SetValue(DataColumnDefinition.PlaniType, value);
					NotifyAndValidate("PlaniType");
					NotifyPropertyChanged("PlaniTypeLazy");
				}
			}
		}

		/// <summary>
		/// Planimetry point calc type.
		/// </summary>
		public PointCalcType PlaniType
		{
			get
			{
				// A DB-null integer column comes back as int.MinValue, which is mapped to None
				// here so callers never see an undefined enum value.
				if ((int)GetValue(DataColumnDefinition.PlaniType) == int.MinValue)
				{
					return PointCalcType.None;
				}

				return (PointCalcType)GetValue(DataColumnDefinition.PlaniType);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != PlaniType)
				{
					SetValue(DataColumnDefinition.PlaniType, value);
					SetModified();

					if (this.IsMainPoint)
					{
						ICollection<SurveyFieldPoint> cacheChildren = this.CacheChildPoints;

						if (cacheChildren != null)
						{
							if (cacheChildren.Count > 1)
							{
								// Propagate to all childpoint collections of the cached project field points list.
								foreach (SurveyFieldPoint childPoint in cacheChildren)
								{
									if (!object.ReferenceEquals(childPoint, this)
										&& !childPoint.Deleted)
									{
										// Inhibit setting null type to non-main points.
										if (childPoint.PlaniType != PointCalcType.None)
										{
											childPoint.PlaniType = this.PlaniType;
										}
									}
								}
							}
						}
						else
						{
							// Propagate to the child points.
							if (childPoints == null)
							{
								childPoints = LoadChildPoints();
							}
							foreach (SurveyFieldPoint childPoint in childPoints)
							{
								childPoint.PlaniType = this.PlaniType;
							}
						}
					}

					NotifyAndValidate("PlaniType");
				}
			}
		}

		/// <summary>
		/// Planimetry point calc type: New - Do not use.
		/// </summary>
		public bool IsPlaniNew
		{
			get
			{
				if (PlaniType == PointCalcType.New)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Planimetry point calc type: Fix point - No calculation will be performed.
		/// </summary>
		public bool IsPlaniFixpoint
		{
			get
			{
				if (PlaniType == PointCalcType.Fixpoint)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Planimetry point calc type: Moveable fix point - Will be moved in a 3-D transformation; 
		/// corresponds to least squares adjustment.
		/// </summary>
		public bool IsPlaniMoveable
		{
			get
			{
				if (PlaniType == PointCalcType.MoveableFixpoint)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Altimetry point calc type.
		/// </summary>
		/// <remarks>
		/// Needed for field points in TB_SUR_FIELD_DETAIL_POINT.
		/// </remarks>
		internal PointCalcType AltiTypeLazy
		{
			get
			{
				return AltiType;
			}

			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != AltiType)
				{
					SetValue(DataColumnDefinition.AltiType, value);
					NotifyAndValidate("AltiType");
					NotifyPropertyChanged("AltiTypeLazy");
				}
			}
		}

		/// <summary>
		/// Altimetry point calc type.
		/// </summary>
		public PointCalcType AltiType
		{
			get
			{
				if ((int)GetValue(DataColumnDefinition.AltiType) == int.MinValue)
				{
					return PointCalcType.None;
				}

				return (PointCalcType)GetValue(DataColumnDefinition.AltiType);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != AltiType)
				{
					SetValue(DataColumnDefinition.AltiType, value);
					SetModified();

					if (this.IsMainPoint)
					{
						ICollection<SurveyFieldPoint> cacheChildren = this.CacheChildPoints;

						if (cacheChildren != null)
						{
							if (cacheChildren.Count > 1)
							{
								// Propagate to all childpoint collections of the cached project field points list.
								foreach (SurveyFieldPoint childPoint in cacheChildren)
								{
									if (!object.ReferenceEquals(childPoint, this)
										&& !childPoint.Deleted)
									{
										// Inhibit setting null type to non-main points.
										if (childPoint.AltiType != PointCalcType.None)
										{
											childPoint.AltiType = this.AltiType;
										}
									}
								}
							}
						}
						else
						{
							// Propagate to the child points.
							if (childPoints == null)
							{
								childPoints = LoadChildPoints();
							}
							foreach (SurveyFieldPoint childPoint in childPoints)
							{
								childPoint.AltiType = this.AltiType;
							}
						}
					}

					NotifyAndValidate("AltiType");
				}
			}
		}

		/// <summary>
		/// Altimetry point calc type: New - Do not use.
		/// </summary>
		public bool IsAltiNew
		{
			get
			{
				if (AltiType == PointCalcType.New)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Altimetry point calc type: Fix point - No calculation will be performed.
		/// </summary>
		public bool IsAltiFixpoint
		{
			get
			{
				if (AltiType == PointCalcType.Fixpoint)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Altimetry point calc type: Moveable fix point - Will be moved in a 3-D transformation; 
		/// corresponds to least squares adjustment.
		/// </summary>
		public bool IsAltiMoveable
		{
			get
			{
				if (AltiType == PointCalcType.MoveableFixpoint)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Feature ID, from where the object is derived.
		/// </summary>
		/// <remarks>
		/// Needed for field points in TB_SUR_FIELD_DETAIL_POINT.
		/// </remarks>
		[UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "SourceFID")]
		internal long SourceFIDLazy
		{
			get
			{
				return SourceFID;
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != SourceFID)
				{
					SetValue(DataColumnDefinition.FidSource, value);
					NotifyAndValidate("SourceFID");
					NotifyPropertyChanged("SourceFIDLazy");
				}
			}
		}

		/// <summary>
		/// Feature ID, from where the object is derived.
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.FidSource)]
		public long SourceFID
		{
			get
			{
				return (long)GetValue(DataColumnDefinition.FidSource);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != SourceFID)
				{
					SetValue(DataColumnDefinition.FidSource, value);
					SetModified();

					if (this.IsMainPoint)
					{
						ICollection<SurveyFieldPoint> cacheChildren = this.CacheChildPoints;

						if (cacheChildren != null)
						{
							if (cacheChildren.Count > 1)
							{
								// Propagate to all childpoint collections of the cached project field points list
								foreach (SurveyFieldPoint childPoint in cacheChildren)
								{
									if (!object.ReferenceEquals(childPoint, this)
										&& !childPoint.Deleted)
									{
										childPoint.SourceFID = this.SourceFID;
									}
								}
							}
						}
						else
						{
							// Propagate to the child points
							if (childPoints == null)
							{
								childPoints = LoadChildPoints();
							}
							foreach (SurveyFieldPoint childPoint in childPoints)
							{
								childPoint.SourceFID = this.SourceFID;
							}
						}
					}

					NotifyAndValidate("SourceFID");
				}
			}
		}

		/// <summary>
		/// Feature ID of the main point (FID of the point, if the point is the main point)
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.FidMainPoint)]
		public long MainPointFID
		{
			get
			{
				return (long)GetValue(DataColumnDefinition.FidMainPoint);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != MainPointFID)
				{
					SetValue(DataColumnDefinition.FidMainPoint, value);
					NotifyAndValidate("MainPointFID");
				}
			}
		}

		/// <summary>
		/// Tells if this survey field point is the main field point with respect to sharing 
		/// coordinates with equal identifiers AND item codes.
		/// </summary>
		public bool IsMainPoint
		{
			get
			{
				// long.MinValue in FID_MAIN_POINT (DB-null) marks a main point. Any other value is
				// the FID of the main point this point shares its coordinates with.
				if (MainPointFID == long.MinValue)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Gets/sets the main survey field point from MainPointFID.
		/// </summary>
		public SurveyFieldPoint MainPoint
		{
			get
			{
				if (MainPointFID == long.MinValue)
					return null;

				// When the project has loaded its field points, the cached instance is returned,
				// so changes to it are shared. Otherwise each call builds a new instance from the
				// database, and changes on it are not seen by other holders.
				if (this.ParentCalcProject != null
					&& this.ParentCalcProject.IsFieldPointsLoaded)
				{
					return this.ParentCalcProject.FieldPoints[MainPointFID];
				}
				return new SurveyFieldPoint(Connection, MainPointFID);
			}

			set
			{
				// This object is a main point if value is null.
				if (value != null)
				{
					MainPointFID = value.FID;
				}
				else
				{
					// Passing null makes this point a main point by writing the DB-null marker. No
					// values are copied; for that, use SetMainPoint.
					MainPointFID = long.MinValue;
				}
			}
		}

		/// <summary>
		/// Easting (Rechtswert) - X-Coordinate. 
		/// </summary>
		/// <remarks>
		/// Needed for field points in TB_SUR_FIELD_DETAIL_POINT.
		/// </remarks>
		[UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "E")]
		internal double ELazy
		{
			get
			{
				return E;
			}

			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != E)
				{
					SetValue(DataColumnDefinition.E, value);
					NotifyAndValidate("E");
					NotifyPropertyChanged("ELazy");
				}
			}
		}

		/// <summary>
		/// Easting (Rechtswert) - X-Coordinate. 
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.E)]
		public double E
		{
			get
			{
				return (double)GetValue(DataColumnDefinition.E);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != E)
				{
					SetValue(DataColumnDefinition.E, value);
					SetModified();

					// double.MinValue stands for DB-null. Clearing either coordinate clears the
					// geometry, and a point geometry is built only once both E and N are set.
					if (value == double.MinValue)
					{
						// Lazily ignore N.
						FeatureGeometry = null;
					}
					else if (N != double.MinValue)
					{
						FeatureGeometry = new Autodesk.Map.IM.Graphic.Point(value, N);
					}

					if (this.IsMainPoint)
					{
						ICollection<SurveyFieldPoint> cacheChildren = this.CacheChildPoints;

						if (cacheChildren != null)
						{
							if (cacheChildren.Count > 1)
							{
								// Propagate to all childpoint collections of the cached project field points list
								foreach (SurveyFieldPoint childPoint in cacheChildren)
								{
									if (!object.ReferenceEquals(childPoint, this)
										&& !childPoint.Deleted)
									{
										childPoint.E = this.E;
									}
								}
							}
						}
						else
						{
							// Propagate to the child points
							if (childPoints == null)
							{
								childPoints = LoadChildPoints();
							}
							foreach (SurveyFieldPoint childPoint in childPoints)
							{
								childPoint.E = this.E;
							}
						}
					}

					NotifyAndValidate("E");
				}
			}
		}

		/// <summary>
		/// Northing (Hochwert) - Y-Coordinate.
		/// </summary>
		/// <remarks>
		/// Needed for field points in TB_SUR_FIELD_DETAIL_POINT.
		/// </remarks>
		[UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "N")]
		internal double NLazy
		{
			get
			{
				return N;
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != N)
				{
					SetValue(DataColumnDefinition.N, value);
					NotifyAndValidate("N");
					NotifyPropertyChanged("NLazy");
				}
			}
		}

		/// <summary>
		/// Northing (Hochwert) - Y-Coordinate.
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.N)]
		public double N
		{
			get
			{
				return (double)GetValue(DataColumnDefinition.N);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != N)
				{
					SetValue(DataColumnDefinition.N, value);
					SetModified();

					// Same rule as in E: clearing N drops the geometry, and a point is built only
					// when E is already set.
					if (value == double.MinValue)
					{
						// Lazily ignore E.
						FeatureGeometry = null;
					}
					else if (E != double.MinValue)
					{
						FeatureGeometry = new Autodesk.Map.IM.Graphic.Point(E, value);
					}

					if (this.IsMainPoint)
					{
						ICollection<SurveyFieldPoint> cacheChildren = this.CacheChildPoints;

						if (cacheChildren != null)
						{
							if (cacheChildren.Count > 1)
							{
								// Propagate to all childpoint collections of the cached project field points list
								foreach (SurveyFieldPoint childPoint in cacheChildren)
								{
									if (!object.ReferenceEquals(childPoint, this)
										&& !childPoint.Deleted)
									{
										childPoint.N = this.N;
									}
								}
							}
						}
						else
						{
							// Propagate to the child points
							if (childPoints == null)
							{
								childPoints = LoadChildPoints();
							}
							foreach (SurveyFieldPoint childPoint in childPoints)
							{
								childPoint.N = this.N;
							}
						}
					}

					NotifyAndValidate("N");
				}
			}
		}

		/// <summary>
		/// Height - Z-Coordinate.
		/// </summary>
		/// <remarks>
		/// Needed for field points in TB_SUR_FIELD_DETAIL_POINT.
		/// </remarks>
		[UnderlyingLayerValidationRule(typeof(SurveyFieldPoint), "H")]
		internal double HLazy
		{
			get
			{
				return H;
			}
			set
			{
				if (value != H)
				{
					SetValue(DataColumnDefinition.H, value);
					NotifyAndValidate("H");
					NotifyPropertyChanged("HLazy");
				}
			}
		}

		/// <summary>
		/// Height - Z-Coordinate.
		/// </summary>
		[TableColumnValidationRule(DataColumnDefinition.H)]
		public double H
		{
			get
			{
				return (double)GetValue(DataColumnDefinition.H);
			}
			set
			{
				// Avoid to set modified flag if unchanged.
				if (value != H)
				{
					SetValue(DataColumnDefinition.H, value);
					SetModified();

					if (this.IsMainPoint)
					{
						ICollection<SurveyFieldPoint> cacheChildren = this.CacheChildPoints;

						if (cacheChildren != null)
						{
							if (cacheChildren.Count > 1)
							{
								// Propagate to all childpoint collections of the cached project field points list.
								foreach (SurveyFieldPoint childPoint in cacheChildren)
								{
									if (!object.ReferenceEquals(childPoint, this)
										&& !childPoint.Deleted)
									{
										childPoint.H = this.H;
									}
								}
							}
						}
						else
						{
							// Propagate to the child points.
							if (childPoints == null)
							{
								childPoints = LoadChildPoints();
							}
							foreach (SurveyFieldPoint childPoint in childPoints)
							{
								childPoint.H = this.H;
							}
						}
					}

					NotifyAndValidate("H");
				}
			}
		}

		/// <summary>
		/// Point getter. Same as FeatureGeometry, but correctly typed.
		/// </summary>
		public Point Geometry
		{
			get
			{
				return FeatureGeometry as Point;
			}
		}

		/// <summary>
		/// Feature ID, the FID of this field point.
		/// </summary>
		public long FID
		{
			get
			{
				return FeatureFID;
			}
		}

		/// <summary>
		/// Returns the associated Feature.
		/// </summary>
		public Feature Feature
		{
			get	
			{
				return base.Feature;
			}
		}

		/// <summary>
		/// Returns the matching SurveyMessure object, if available.
		/// </summary>
		public SurveyMeasure Measure
		{
			get
			{
				// The measure is loaded on first use and kept afterwards. A null result is not
				// cached, so each later access queries again.
				if (surMeasure == null)
				{
					loadMeasure();
				}
				return surMeasure;
			}
		}

		/// <summary>
		/// Gets/sets the parent SurveyCalculationProject object.
		/// </summary>
		public SurveyCalculationProject ParentCalcProject
		{
			get
			{
				return parentSurveyCalcProject;
			}

			set
			{
				parentSurveyCalcProject = value;
			}
		}

		/// <summary>
		/// Tells the survey field point has planimetry coordinate attributes.
		/// </summary>
		/// <returns><c>true</c> if the condition is fullfilled; otherwise, <c>false</c></returns>
		public bool IsPlaniCoordinate
		{
			get
			{
				// A plane coordinate needs both E and N; one DB-null axis is enough to make this
				// false.
				return this.E != double.MinValue && this.N != double.MinValue;
			}
		}

		/// <summary>
		/// Tells the survey field point has altimetry coordinate attributes.
		/// </summary>
		/// <returns><c>true</c> if the condition is fullfilled; otherwise, <c>false</c></returns>
		public bool IsAltiCoordinate
		{
			get
			{
				return this.H != double.MinValue;
			}
		}

		/// <summary>
		/// Tells the survey field point is compatible with a reference system, i.e
		/// all properties concerning a reference have none MinValue values.
		/// </summary>
		/// <returns><c>true</c> if the compatibility criterion is given; 
		/// otherwise, <c>false</c></returns>
		public bool IsPlaniReferenceCompatible
		{
			get
			{
				// All three reference parts and both plane coordinates must be present. One null,
				// empty or MinValue part makes the point incompatible.
				return !string.IsNullOrEmpty(this.DocumentName)
					&& !string.IsNullOrEmpty(this.FeatureClassName)
					&& this.SourceFID != long.MinValue
					&& this.IsPlaniCoordinate;
			}
		}

		/// <summary>
		/// Tells the survey field point is compatible with a reference system, i.e
		/// all properties concerning a reference have none MinValue values.
		/// </summary>
		/// <returns><c>true</c> if the compatibility criterion is given; 
		/// otherwise, <c>false</c></returns>
		public bool IsAltiReferenceCompatible
		{
			get
			{
				return !string.IsNullOrEmpty(this.DocumentName)
					&& !string.IsNullOrEmpty(this.FeatureClassName)
					&& this.SourceFID != long.MinValue
					&& this.IsAltiCoordinate;
			}
		}

		#region private methods

		/// <summary>
		/// Creates a new SurveyFieldPoint from the specified survey field point.
		/// This object will have no initial FID. This is used for the Feature Cache.
		/// </summary>
		/// <param name="surFieldPoint">The SurveyFieldPoint to be cloned</param>
		/// <returns>The new created SurveyPoint</returns>
		private SurveyFieldPoint Create(SurveyFieldPoint surFieldPoint)
		{
			// CloneFeature gives the copy its own feature. SetInitialState(New) below makes the
			// copy count as a new row, so saving it inserts a row instead of updating the source
			// row.
			SurveyFieldPoint clonedSurveyFieldPoint = new SurveyFieldPoint(surFieldPoint.Connection, surFieldPoint.CloneFeature());

			// This object is unknown to the (Feature) cache.
			clonedSurveyFieldPoint.SetInitialState(State.New);
			return clonedSurveyFieldPoint;
		}

		/// <summary>
		/// Loads any child points for this field point from the DB.
		/// </summary>
		/// <returns></returns>
		private List<SurveyFieldPoint> LoadChildPoints()
		{
			List<SurveyFieldPoint> childPoints = new List<SurveyFieldPoint>();

			// The children come from the project's point cache only when the project has loaded
			// its field points; otherwise they are read from the database with one query per call,
			// returning new wrapper instances that are not shared with any cache.
			if (this.ParentCalcProject != null
				&& this.ParentCalcProject.IsFieldPointsLoaded)
			{
				// Use project point cache
				if (this.ParentCalcProject.FieldPoints.ContainsMainpoint(this.FID))
				{
					ICollection<SurveyFieldPoint> tmpChildPoints =
						this.ParentCalcProject.FieldPoints.PointCollection(this.FID);

					foreach (SurveyFieldPoint childPoint in tmpChildPoints)
					{
						// PointCollection also returns the main point, which is left out here so
						// that propagation does not loop back to it.
						if (!childPoint.IsMainPoint)
							childPoints.Add(childPoint);
					}
				}
			}
			else
			{
				// Read points directly from database.
				FeatureList features = FeatureClass.GetFeatures(true, "FID_MAIN_POINT=" + this.FID.ToString());
				foreach (Feature f in features)
				{
					SurveyFieldPoint childPoint = new SurveyFieldPoint(Connection, f);
					childPoints.Add(childPoint);
				}
			}

			return childPoints;
		}

		/// <summary>
		/// Loads this object's corresponding SurveyMeasure from the DB.
		/// </summary>
		private void loadMeasure()
		{
			FeatureClass fc = Connection.FeatureClasses["TB_SUR_MEASURE"];
			// A missing TB_SUR_MEASURE table is reported as an exception rather than as a null
			// Measure.
			if (fc == null)
				throw new FeatureClassNotFoundException("TB_SUR_MEASURE");

			// Only the first matching measure row is used. If none is found, surMeasure stays null
			// and the Measure getter queries again on every call.
			FeatureList features = fc.GetFeatures(string.Format("FID_FIELD_POINT = {0}", this.FID));
			foreach (Feature f in features)
			{
				surMeasure = new SurveyMeasure(Connection, f);
				break;
			}
		}

		#endregion

		#region utility methods

		/// <summary>
		/// Provides a cached collection of the category points if the calc project's
		/// field points are loaded and contains this SurveyFieldPoint as main point.
		/// If these preconditions are not fulfielled, <c>null</c> will be returned.
		/// Thus, the caller should use the child point cache only if this property does not provide <c>null</c>.
		/// </summary>
		private ICollection<SurveyFieldPoint> CacheChildPoints
		{
			get
			{
				// Handle the preloaded and "cached" child points
				if (this.ParentCalcProject != null
					&& this.ParentCalcProject.IsFieldPointsLoaded
					&& this.ParentCalcProject.FieldPoints.ContainsMainpoint(this.FID))
				{
					// This collection holds the main point itself as well as its children, so
					// every caller must skip the entry that is reference-equal to this point.
					return this.ParentCalcProject.FieldPoints.PointCollection(this.FID);
				}
				return null;
			}
		}

		/// <summary>
		/// Sets the main point. It also copies type, planimetric and altimetric 
		/// values from the specified main point for easier handling.
		/// </summary>
		/// <param name="surMainFieldPoint"></param>
		public void SetMainPoint(SurveyFieldPoint surMainFieldPoint)
		{
			// The Lazy setters copy the main point's values without SetModified and without
			// propagation, so attaching a child never pushes values back into other points.
			// MainPointFID is set last, after the values have been copied.
			this.PlaniTypeLazy = surMainFieldPoint.PlaniType;
			this.AltiTypeLazy = surMainFieldPoint.AltiType;
			this.ELazy = surMainFieldPoint.E;
			this.NLazy = surMainFieldPoint.N;
			this.HLazy = surMainFieldPoint.H;
			this.DocumentNameLazy = surMainFieldPoint.DocumentName;
			this.FeatureClassNameLazy = surMainFieldPoint.FeatureClassName;
			this.SourceFIDLazy = surMainFieldPoint.SourceFID;
			// Setting MainPointFID here makes IsMainPoint false, so later changes on this point no
			// longer spread to other points.
			this.MainPointFID = surMainFieldPoint.FID;
		}

		/// <summary>
		/// Reset the coordinates of the point to DB-null by setting the coordinate property values to
		/// double.MinValue, using the *Lazy properties instead of coordinate properties, and avoiding 
		/// notification for both dependening objects (handler of PropertieChanged events). Hence, this method
		/// should be used only in situations where the objects are already disposed.
		/// </summary>
		public void ResetPointCoordinatesLazy()
		{
			// A coordinate set to double.MinValue is stored as DB-null. Going through the Lazy
			// setters leaves the geometry and the child points untouched.
			ELazy = double.MinValue;
			NLazy = double.MinValue;
			HLazy = double.MinValue;
		}

		/// <summary>
		/// Reset the main point referencing of this point to DB-null by setting the MainPointFID property value to long.MinValue.
		/// </summary>
		public void ResetPointMainLazy()
		{
			this.MainPointFID = long.MinValue;
		}

		/// <summary>
		/// Reset the source referencing of this point to DB-null by using the *Lazy properties instead 
		/// of basic properties, and avoiding notification for both dependening objects (handler of 
		/// PropertieChanged events). Hence, this method should be used only in situations where the 
		/// objects are already disposed.
		/// </summary>
		public void ResetPointReferencesLazy()
		{
			// An empty string makes IsPlaniReferenceCompatible and IsAltiReferenceCompatible
			// false, just as null would.
			DocumentNameLazy = string.Empty;
			FeatureClassNameLazy = string.Empty;
			SourceFIDLazy = long.MinValue;
		}

		#endregion

		#region factory methods

		/// <summary>
		/// Creates a new <see cref="SurveyFieldPoint"/> with an empty Feature.
		/// </summary>
		/// <returns>A new <see cref="SurveyFieldPoint"/> instance</returns>
		public static SurveyFieldPoint Create(TBConnection connection)
		{
			Feature feature = CreateFeature(connection);
			SurveyFieldPoint surveyFieldPoint = new SurveyFieldPoint(connection, feature);
			// New points default to DetailPoint. The state is set to New after the type
			// assignment, so the caller starts from a new row with its type already filled in.
			surveyFieldPoint.Type = SurveyPointType.DetailPoint;
			surveyFieldPoint.SetInitialState(State.New);
			return surveyFieldPoint;
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Creates a new instance of this survey field point.
		/// </summary>
		/// <returns>The new created object. It will have no FID.</returns>
		public object Clone()
		{
			// The clone is a separate New object with no FID of its own. Its child list and loaded
			// measure are not carried over.
			return Create(this);
		}

		#endregion
	}
}
