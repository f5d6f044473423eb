using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Validation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Represents an intersection as stored in Topobase.
	/// </summary>
	/// <remarks>
	/// The following example creates a new intersection:
	/// <code>
	///   using (var connection = TBConnection.Create())
	///   {
	///     Intersection newInsersection = new Intersection(connection,
	///                                                     "BRID_GEBAEUDE",
	///                                                     "Building ID",
	///                                                     "R_GEB_NE",
	///                                                     "HIFLD_Schools_CA_Jun");
	///     // Populate the properties you want to set for your new Intersection...
	/// 
	///     // ...then insert it to the repository.
	///     connection.Intersections.Insert(newInsersection);
	///   }
	/// </code>
	/// </remarks>
	[DebuggerDisplay("ID: {ID}, Name: {Name}, Type: {Type}, PrimaryFC: {PrimaryFeatureClass.Name}, SecondaryFC: {SecondaryFeatureClass.Name}")]
	[Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
	[Field("NAME", typeof(string), HasIndex = true, IndexIsUnique = true, IsReadOnly = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
	[Field("CAPTION", typeof(string))]
	[Field("TYPE", typeof(string), IsReadOnly = true)]
	[Field("F_CLASS_NAME_PRIM", typeof(string), IsReadOnly = true)]
	[Field("F_CLASS_NAME_SEC", typeof(string), IsReadOnly = true)]
	[Field("F_CLASS_NAME_INTER", typeof(string), IsReadOnly = true)]
	[Field("STORE_GEOMETRY", typeof(bool), DefaultValue = false)]
	[Field("ADJUST_SECOND", typeof(bool), DefaultValue = false)]
	[Field("WHERE_CLAUSE_PRIM", typeof(string))]
	[Field("WHERE_CLAUSE_SEC", typeof(string))]
	[Field("ADJUST_EXCLUDE", typeof(string))]
	[Field("PRIM_UPDATE_STATEMENT", typeof(string))]
	[Field("SEC_UPDATE_STATEMENT", typeof(string))]
	[Field("TOL_AREA_NOMINAL", typeof(double), DefaultValue = 0.5)]
	[Field("BUFFER_PRIM_FC", typeof(double), DefaultValue = 0.001)]
	[Field("PRIM_JOBID", typeof(long), DefaultValue = 1)]
	[Field("SEC_JOBID", typeof(long), DefaultValue = 1)]
	[Field("TOLERANCE", typeof(double), IsReadOnly = true)]
	public class Intersection : MetaDataEntry
	{
		#region Constants

		/// <summary>
		/// Represents the name of the field containing the ID.
		/// </summary>
		public const string ATTR_ID = "ID";

		/// <summary>
		/// Represents the name of the field containing ADJUST_EXCLUDE, the where clause of the secondary feature class which should not be modified. See <see cref="WhereClauseExclude"/>.
		/// </summary>
		public const string ATTR_ADJUST_EXCLUDE = "ADJUST_EXCLUDE";

		/// <summary>
		/// Represents the name of the field containing ADJUST_SECOND, a flag that represents whether the intersection should adjust the secondary feature class or not. See <see cref="IsAdjustArea"/>.
		/// </summary>
		public const string ATTR_ADJUST_SECOND = "ADJUST_SECOND";

		/// <summary>
		/// Represents the name of the field containing BUFFER_PRIM_FC, the buffer for the primary feature class. See <see cref="BufferSelectionPrimFC"/>.
		/// </summary>
		public const string ATTR_BUFFER_PRIM_FC = "BUFFER_PRIM_FC";

		/// <summary>
		/// Represents the name of the field containing CAPTION. See <see cref="Caption"/>.
		/// </summary>
		public const string ATTR_CAPTION = "CAPTION";

		/// <summary>
		/// Represents the name of the field containing F_CLASS_NAME_INTER, the name of the intersection feature class, i.e. <see cref="IntersectionFeatureClass"/>, or <see langword="null"/>.
		/// </summary>
		public const string ATTR_F_CLASS_NAME_INTER = "F_CLASS_NAME_INTER";

		/// <summary>
		/// Represents the name of the field containing F_CLASS_NAME_PRIM, the name of the primary feature class, i.e. <see cref="PrimaryFeatureClass"/>.
		/// </summary>
		public const string ATTR_F_CLASS_NAME_PRIM = "F_CLASS_NAME_PRIM";

		/// <summary>
		/// Represents the name of the field containing F_CLASS_NAME_SEC, the name of the secondary feature class, i.e. <see cref="SecondaryFeatureClass"/>.
		/// </summary>
		public const string ATTR_F_CLASS_NAME_SEC = "F_CLASS_NAME_SEC";

		/// <summary>
		/// Represents the name of the field containing NAME. See <see cref="Name"/>.
		/// </summary>
		public const string ATTR_NAME = "NAME";

		/// <summary>
		/// Represents the name of the field containing PRIM_JOBID. See <see cref="PrimJobID"/>.
		/// </summary>
		public const string ATTR_PRIM_JOBID = "PRIM_JOBID";

		/// <summary>
		/// Represents the name of the field containing PRIM_UPDATE_STATEMENT. See <see cref="UpdateStatementPrimFC"/>.
		/// </summary>
		public const string ATTR_PRIM_UPDATE_STATEMENT = "PRIM_UPDATE_STATEMENT";

		/// <summary>
		/// Represents the name of the field containing SEC_JOBID. See <see cref="SecJobID"/>.
		/// </summary>
		public const string ATTR_SEC_JOBID = "SEC_JOBID";

		/// <summary>
		/// Represents the name of the field containing SEC_UPDATE_STATEMENT. See <see cref="UpdateStatementSecFC"/>.
		/// </summary>
		public const string ATTR_SEC_UPDATE_STATEMENT = "SEC_UPDATE_STATEMENT";

		/// <summary>
		/// Represents the name of the field containing STORE_GEOMETRY, a flag that represents whether the intersection should store geometry or not. See <see cref="IsStoreGeometry"/>.
		/// </summary>
		public const string ATTR_STORE_GEOMETRY = "STORE_GEOMETRY";

		/// <summary>
		/// Represents the name of the field containing TOL_AREA_NOMINAL, the tolerance for area nominal value. See <see cref="ToleranceAdjustAreaNominal"/>.
		/// </summary>
		public const string ATTR_TOL_AREA_NOMINAL = "TOL_AREA_NOMINAL";

		/// <summary>
		/// Represents the name of the field containing TOLERANCE. See <see cref="Tolerance"/>.
		/// </summary>
		public const string ATTR_TOLERANCE = "TOLERANCE";

		/// <summary>
		/// Represents the name of the field containing TYPE. See <see cref="Type"/>.
		/// </summary>
		public const string ATTR_TYPE = "TYPE";

		/// <summary>
		/// Represents the name of the field containing WHERE_CLAUSE_PRIM. See <see cref="WhereClausePrimFC"/>.
		/// </summary>
		public const string ATTR_WHERE_CLAUSE_PRIM = "WHERE_CLAUSE_PRIM";

		/// <summary>
		/// Represents the name of the field containing WHERE_CLAUSE_SEC. See <see cref="WhereClauseSecFC"/>.
		/// </summary>
		public const string ATTR_WHERE_CLAUSE_SEC = "WHERE_CLAUSE_SEC";

		/// <summary>
		/// Represents the name of the <see cref="Topic"/> that defines Intersection attributes.
		/// </summary>
		public const string INTERSECTION_TOPIC_NAME = "INTERSECTION";

		/// <summary>
		/// Represents the name of the table used to store intersection jobstates.
		/// </summary>
		public const string STATE_TABLE_NAME = "TB_STATE_INTERSECTION";

		/// <summary>
		/// Represents the suffix of the error Feature Class, when fc name is too long.
		/// </summary>
		public const string ERROR_FC_EXTENSION = "_TSER";

		#endregion

		#region Fields

		private readonly string tmpIntersectionFCCaption;

		[CanBeNull]
		private IntersectionJobStateList oldJobStateList;

		[CanBeNull]
		private IntersectionJobStateList jobStateList;

		private readonly object jobStateListLock = new object();

		#endregion

		#region Constructor

		/// <summary>
		/// The internal constructor sets only the connection. Field values are expected to be
		/// filled in afterwards by the loading code.
		/// </summary>
		internal Intersection([NotNull] TBConnection connection)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}

			TBConnection = connection;
		}

		/// <summary>
		/// Initializes an instance of type <see cref="Intersection"/>.
		/// </summary>
		/// <param name="tbConnection">The Topobase connection to use.</param>
		/// <param name="name">The name of the Intersection or null (uses <see cref="FindIntersectionName"/> to generate name).</param>
		/// <param name="caption">The user-readable caption of the intersection or null (uses <paramref name="name"/>).</param>
		/// <param name="primaryFCName">The primary feature class name.</param>
		/// <param name="secondaryFCName">The secondary feature class name.</param>
		/// <param name="intersectionFCName">The intersection feature class name.</param>
		/// <param name="intersectionFCCaption">The user-readable caption of the feature class or null (uses <paramref name="intersectionFCName"/>).</param>
		/// <param name="whereClausePrimFC">The where clause of the primary feature class used to limit features or null.</param>
		/// <param name="whereClauseSecFC">The where clause of the secondary feature class used to limit features or null.</param>
		/// <param name="adjustSecondFC">True if the secondary feature class should be adjusted, else <see langword="false"/>.</param>
		/// <param name="toleranceAdjustAreaNominal">The area nominal value for the tolerance calculation of the secondary feature class.</param>
		/// <param name="whereClauseExclude">The where clause of the secondary feature class for features which must not be adjusted.</param>
		/// <param name="primJobID">The job id to use for creating or updating features in the primary feature class.</param>
		/// <param name="secJobID">The job id to use for creating or updating features in the secondary feature class.</param>
		/// <param name="storeGeometry">True if the intersected areas of the primary and secondary feature class should be stored in the result table.</param>
		/// <param name="jobStates">The list of job states for which the intersect rule should be applied.</param>
		/// <param name="updateStatementPrimFC">The update statement for the primary feature class or null.</param>
		/// <param name="updateStatementSecFC">The update statement for the secondary feature class or null.</param>
		/// <param name="bufferSelectionPrimFC">The buffer selection for the primary feature class - an additional area around the detected states which is used for a selection of features for the intersection calculation.</param>
		[BlameCallerForException(typeof(ArgumentException))]
		public Intersection([NotNull] TBConnection tbConnection,
												[CanBeNull] string name,
												[CanBeNull] string caption,
												[NotNull] string primaryFCName,
												[NotNull] string secondaryFCName,
												[CanBeNull] string intersectionFCName,
												[CanBeNull] string intersectionFCCaption,
												[CanBeNull] string whereClausePrimFC,
												[CanBeNull] string whereClauseSecFC,
												bool adjustSecondFC,
												double toleranceAdjustAreaNominal,
												[CanBeNull] string whereClauseExclude,
												long primJobID,
												long secJobID,
												bool storeGeometry,
												[CanBeNull] ICollection<long> jobStates,
												[CanBeNull] string updateStatementPrimFC,
												[CanBeNull] string updateStatementSecFC,
												double bufferSelectionPrimFC)
		{
			// Argument checks.
			if (tbConnection == null)
			{
				throw new ArgumentNullException("tbConnection");
			}
			if (primaryFCName == null)
			{
				throw new ArgumentNullException("primaryFCName");
			}
			if (secondaryFCName == null)
			{
				throw new ArgumentNullException("secondaryFCName");
			}
			// Existence is checked here because PrimaryFeatureClass and SecondaryFeatureClass
			// resolve through FeatureClasses.Get during the type check further down.
			if (!tbConnection.FeatureClasses.Contains(primaryFCName))
			{
				throw new ArgumentException("primary feature class does not exists", "primaryFCName");
			}
			if (!tbConnection.FeatureClasses.Contains(secondaryFCName))
			{
				throw new ArgumentException("secondary feature class does not exists", "secondaryFCName");
			}

			TBConnection = tbConnection;

			// Set readonly properties.
			PrimaryFeatureClassName = primaryFCName;
			SecondaryFeatureClassName = secondaryFCName;

			if (string.IsNullOrEmpty(name))
			{
				// Generate automatically.
				name = FindIntersectionName(PrimaryFeatureClassName, SecondaryFeatureClassName);
			}
			Name = name;

			if (string.IsNullOrEmpty(caption))
			{
				// Use the name.
				caption = name;
			}
			Caption = caption;

			// The name chosen above, given or generated, also becomes the result class name and,
			// through it, the result caption. The result caption is used only while the result
			// class does not exist.
			if (string.IsNullOrEmpty(intersectionFCName))
			{
				// Use the name.
				intersectionFCName = name;
			}
			IntersectionFeatureClassName = intersectionFCName;

			if (string.IsNullOrEmpty(intersectionFCCaption))
			{
				// Use the name.
				intersectionFCCaption = intersectionFCName;
			}
			// This caption is kept only in memory, not in a stored field, so an instance loaded
			// from the repository has it null.
			tmpIntersectionFCCaption = intersectionFCCaption;

			// Set other properties.
			WhereClausePrimFC = whereClausePrimFC;
			WhereClauseSecFC = whereClauseSecFC;
			IsAdjustArea = adjustSecondFC;
			ToleranceAdjustAreaNominal = toleranceAdjustAreaNominal;
			WhereClauseExclude = whereClauseExclude;
			PrimJobID = primJobID;
			SecJobID = secJobID;
			IsStoreGeometry = storeGeometry;
			// JobStates goes through the property setter so the previous list is kept for
			// OnUpdated and OnInserted. This line does no database work.
			JobStates = jobStates;
			UpdateStatementPrimFC = updateStatementPrimFC;
			UpdateStatementSecFC = updateStatementSecFC;
			BufferSelectionPrimFC = bufferSelectionPrimFC;

			// Read-only fields (needs additional checks).
			IntersectionType? intersectionType;
			// The type is computed from the actual class types, not passed in, so it always
			// matches the two classes. It must run after the names are set.
			if (!GetType(PrimaryFeatureClass.Type, SecondaryFeatureClass.Type, out intersectionType))
			{
				throw new ArgumentException("Invalid combination of primary and secondary Feature Class type.");
			}
			Type = intersectionType.Value;
			// The stricter tolerance of the two classes wins. For example, 0.01 and 0.005 give
			// 0.005.
			Tolerance = Math.Min(PrimaryFeatureClass.Tolerance, SecondaryFeatureClass.Tolerance);
		}

		/// <summary>
		/// Initializes an instance of type <see cref="Intersection"/>.
		/// </summary>
		/// <param name="tbConnection">The Topobase connection to use.</param>
		/// <param name="id">The record ID.</param>
		/// <param name="name">The name of the Intersection.</param>
		/// <param name="type">The type of the Intersection.</param>
		/// <param name="primaryFCName">The name of the primary Feature Class to use.</param>
		/// <param name="secondaryFCName">The name of the secondary Feature Class to use.</param>
		/// <param name="intersectionFCName">The name of the intersection Feature Class to generate.</param>
		[Obsolete("Please use the other constructor with more parameters instead.", false)]
		public Intersection([NotNull] TBConnection tbConnection,
		                    long id,
		                    [NotNull] string name,
		                    IntersectionType type,
		                    [NotNull] string primaryFCName,
		                    [NotNull] string secondaryFCName,
		                    [NotNull] string intersectionFCName)
		{
			// Argument checks.
			if (tbConnection == null)
			{
				throw new ArgumentNullException("tbConnection");
			}
			// An empty name is reported as ArgumentNullException, just like null.
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			TBConnection = tbConnection;

			ID = id;
			Name = name;
			Type = type;
			PrimaryFeatureClassName = primaryFCName;
			SecondaryFeatureClassName = secondaryFCName;
			IntersectionFeatureClassName = intersectionFCName;
		}

		/// <summary>
		/// Initializes an instance of type <see cref="Intersection"/>.
		/// </summary>
		/// <param name="tbConnection">The Topobase connection to use.</param>
		/// <param name="name">The name of the intersection.</param>
		[Obsolete("Use the TBConnection.Intersections[name] instead.", true)]
		public Intersection([NotNull] TBConnection tbConnection, [NotNull] string name)
		{
			// Argument checks.
			if (tbConnection == null)
			{
				throw new ArgumentNullException("tbConnection");
			}
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			TBConnection = tbConnection;

			Name = name;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the Tobobase connection.
		/// </summary>
		[NotNull]
		public TBConnection TBConnection { get; private set; }

		/// <summary>
		/// Gets or sets the record ID.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_ID"/>.
		/// </remarks>
		public long ID
		{
			get { return GetValueType(ATTR_ID, 0L); }
			// SetReadOnlyValue is used because the ID, NAME, TYPE, class-name and TOLERANCE fields
			// are declared IsReadOnly in the Field attributes on this class.
			private set { SetReadOnlyValue(ATTR_ID, value); }
		}

		/// <summary>
		/// Gets or sets the name of this <see cref="Intersection"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_NAME"/>.
		/// Gets or sets value via RuleBase using ValidationFactory pattern.
		/// </remarks>
		[NotNull]
		[AttributeValidationRule("TB_INTERSECTION", ATTR_NAME)]
		public string Name
		{
			get { return GetObject(ATTR_NAME, string.Empty); }
			private set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				SetReadOnlyValue(ATTR_NAME, value);
			}
		}

		/// <summary>
		/// Gets or sets the user-readable caption of this <see cref="Intersection"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_CAPTION"/>.
		/// Gets or sets value via RuleBase using ValidationFactory pattern.
		/// </remarks>
		[NotNull]
		[AttributeValidationRule("TB_INTERSECTION", ATTR_CAPTION)]
		public string Caption
		{
			get { return GetObject(ATTR_CAPTION, string.Empty); }
			set
			{
				// Unlike Name, an empty caption is rejected as well as null.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value");
				}

				this[ATTR_CAPTION] = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of this <see cref="Intersection"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_TYPE"/>
		/// </remarks>
		public IntersectionType Type
		{
			// A stored TYPE outside the five known codes, including an empty field, throws
			// UnknownIntersectionTypeException on read.
			get { return GetIntersectionType(GetObject(ATTR_TYPE, string.Empty)); }
			private set
			{
				// The enum is stored as its two-letter code, so GetIntersectionType(string) must
				// stay the exact inverse of this mapping.
				string type = GetIntersectionType(value);
				SetReadOnlyValue(ATTR_TYPE, type);
			}
		}

		/// <summary>
		/// Gets or sets the name of the primary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_F_CLASS_NAME_PRIM"/>.
		/// </remarks>
		[NotNull]
		[AttributeValidationRule("TB_INTERSECTION", ATTR_F_CLASS_NAME_PRIM)]
		public string PrimaryFeatureClassName
		{
			get { return GetObject(ATTR_F_CLASS_NAME_PRIM, string.Empty); }
			private set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				SetReadOnlyValue(ATTR_F_CLASS_NAME_PRIM, value);
			}
		}

		/// <summary>
		/// Gets <see cref="PrimaryFeatureClass"/> based on <see cref="PrimaryFeatureClassName"/>.
		/// </summary>
		[NotNull]
		public FeatureClass PrimaryFeatureClass
		{
			// Get is used here, unlike the indexer on the result and error classes, so this
			// property is declared never null. A missing primary class fails at this point.
			get { return TBConnection.FeatureClasses.Get(PrimaryFeatureClassName); }
		}

		/// <summary>
		/// Gets or sets the name of the secondary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_F_CLASS_NAME_SEC"/>.
		/// </remarks>
		[NotNull]
		[AttributeValidationRule("TB_INTERSECTION", ATTR_F_CLASS_NAME_SEC)]
		public string SecondaryFeatureClassName
		{
			get { return GetObject(ATTR_F_CLASS_NAME_SEC, string.Empty); }
			private set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				SetReadOnlyValue(ATTR_F_CLASS_NAME_SEC, value);
			}
		}

		/// <summary>
		/// Gets <see cref="SecondaryFeatureClass"/> based on <see cref="SecondaryFeatureClassName"/>.
		/// </summary>
		[NotNull]
		public FeatureClass SecondaryFeatureClass
		{
			get { return TBConnection.FeatureClasses.Get(SecondaryFeatureClassName); }
		}

		/// <summary>
		/// Gets the intersection <see cref="FeatureClass"/> or null.
		/// </summary>
		[CanBeNull]
		public FeatureClass IntersectionFeatureClass
		{
			get
			{
				// The indexer is used because the result class may not exist yet; null is returned
				// in that case.
				return TBConnection.FeatureClasses[IntersectionFeatureClassName];
			}
		}

		/// <summary>
		/// Gets or sets the name of an <see cref="IntersectionFeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_F_CLASS_NAME_INTER"/>.
		/// </remarks>
		[NotNull]
		[ValidationFactory(ValidationTarget.Attribute)]
		[AttributeValidationRule("TB_INTERSECTION", ATTR_F_CLASS_NAME_INTER)]
		public string IntersectionFeatureClassName
		{
			get { return GetObject(ATTR_F_CLASS_NAME_INTER, string.Empty); }
			private set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				SetReadOnlyValue(ATTR_F_CLASS_NAME_INTER, value);
			}
		}

		/// <summary>
		/// Gets the caption of the intersection <see cref="FeatureClass"/>.
		/// </summary>
		/// <returns>
		/// If the intersection <see cref="FeatureClass"/> exists, Returns the <see cref="FeatureClass"/> caption, else returns the caption from the Object Topic.
		/// </returns>
		[NotNull]
		public string IntersectionFeatureClassCaption
		{
			get
			{
				FeatureClass featureClass = IntersectionFeatureClass;
				// The stored caption of an existing result class takes precedence over the caption
				// passed to the constructor.
				return featureClass == null ? tmpIntersectionFCCaption : featureClass.Caption;
			}
		}

		/// <summary>
		/// Gets the error <see cref="FeatureClass"/>; null if there is no feature class in TB.
		/// </summary>
		[CanBeNull]
		public FeatureClass IntersectionErrorFeatureClass
		{
			get
			{
				return TBConnection.FeatureClasses[GetErrorFCName()];
			}
		}

		/// <summary>
		/// Gets or sets the flag that indicates whether the intersection should store geometry or not.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_STORE_GEOMETRY"/>, use this to set/get field value instead.
		/// </remarks>
		[AttributeValidationRule("TB_INTERSECTION", ATTR_STORE_GEOMETRY)]
		public bool IsStoreGeometry
		{
			get { return GetValueType(ATTR_STORE_GEOMETRY, false); }
			set { this[ATTR_STORE_GEOMETRY] = value; }
		}

		/// <summary>
		/// Gets or sets the flag that indicates whether the intersection should adjust the secondary feature class or not.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_ADJUST_SECOND"/>, use this to set/get field value instead.
		/// </remarks>
		[AttributeValidationRule("TB_INTERSECTION", ATTR_ADJUST_SECOND)]
		public bool IsAdjustArea
		{
			get { return GetValueType(ATTR_ADJUST_SECOND, false); }
			set { this[ATTR_ADJUST_SECOND] = value; }
		}

		/// <summary>
		/// Gets or sets the where clause of the primary feature class used to limit features of the intersection.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_WHERE_CLAUSE_PRIM"/>, use this to set/get field value instead.
		/// Gets or sets value via RuleBase using ValidationFactory pattern.
		/// </remarks>
		[CanBeNull]
		[AttributeValidationRule("TB_INTERSECTION", ATTR_WHERE_CLAUSE_PRIM)]
		public string WhereClausePrimFC
		{
			// The getter returns an empty string when no clause is set, so callers test with
			// IsNullOrEmpty rather than a null check. The same applies to the other string fields.
			get { return GetObject(ATTR_WHERE_CLAUSE_PRIM, string.Empty); }
			set { this[ATTR_WHERE_CLAUSE_PRIM] = value; }
		}

		/// <summary>
		/// Gets or sets the where clause of the secondary feature class used to limit features of the intersection.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_WHERE_CLAUSE_SEC"/>, use this to set/get field value instead.
		/// Gets or sets value via RuleBase using ValidationFactory pattern.
		/// </remarks>
		[CanBeNull]
		[AttributeValidationRule("TB_INTERSECTION", ATTR_WHERE_CLAUSE_SEC)]
		public string WhereClauseSecFC
		{
			get { return GetObject(ATTR_WHERE_CLAUSE_SEC, string.Empty); }
			set { this[ATTR_WHERE_CLAUSE_SEC] = value; }
		}

		/// <summary>
		/// Gets or sets the where clause of the secondary feature class used to exclude features from adjustment.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_ADJUST_EXCLUDE"/>, use this to set/get field value instead.
		/// Gets or sets value via RuleBase using ValidationFactory pattern.
		/// </remarks>
		[CanBeNull]
		[AttributeValidationRule("TB_INTERSECTION", ATTR_ADJUST_EXCLUDE)]
		public string WhereClauseExclude
		{
			get { return GetObject(ATTR_ADJUST_EXCLUDE, string.Empty); }
			set { this[ATTR_ADJUST_EXCLUDE] = value; }
		}

		/// <summary>
		/// Gets or sets the SQL update statement for the primary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_PRIM_UPDATE_STATEMENT"/>, use this to set/get field value instead.
		/// Gets or sets value via RuleBase using ValidationFactory pattern.
		/// </remarks>
		[CanBeNull]
		[AttributeValidationRule("TB_INTERSECTION", ATTR_PRIM_UPDATE_STATEMENT)]
		public string UpdateStatementPrimFC
		{
			get { return GetObject(ATTR_PRIM_UPDATE_STATEMENT, string.Empty); }
			set { this[ATTR_PRIM_UPDATE_STATEMENT] = value; }
		}

		/// <summary>
		/// Gets or sets the SQL update statement for the secondary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_SEC_UPDATE_STATEMENT"/>, use this to set/get field value instead.
		/// </remarks>
		[CanBeNull]
		[AttributeValidationRule("TB_INTERSECTION", ATTR_SEC_UPDATE_STATEMENT)]
		public string UpdateStatementSecFC
		{
			get { return GetObject(ATTR_SEC_UPDATE_STATEMENT, string.Empty); }
			set { this[ATTR_SEC_UPDATE_STATEMENT] = value; }
		}

		/// <summary>
		/// Gets or sets the nominal tolerance for the secondary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_TOL_AREA_NOMINAL"/>, use this to set/get field value instead.
		/// </remarks>
		[AttributeValidationRule("TB_INTERSECTION", ATTR_TOL_AREA_NOMINAL)]
		public double ToleranceAdjustAreaNominal
		{
			get { return GetValueType(ATTR_TOL_AREA_NOMINAL, 0.0d); }
			set { this[ATTR_TOL_AREA_NOMINAL] = value; }
		}

		/// <summary>
		/// Gets or sets the buffer for the primary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_BUFFER_PRIM_FC"/>, use this to set/get field value instead.
		/// </remarks>
		[AttributeValidationRule("TB_INTERSECTION", ATTR_BUFFER_PRIM_FC)]
		public double BufferSelectionPrimFC
		{
			get { return GetValueType(ATTR_BUFFER_PRIM_FC, 0.0d); }
			set { this[ATTR_BUFFER_PRIM_FC] = value; }
		}

		/// <summary>
		/// Gets or sets the JOB ID for the primary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_PRIM_JOBID"/>, use this to set/get field value instead.
		/// </remarks>
		[AttributeValidationRule("TB_INTERSECTION", ATTR_PRIM_JOBID)]
		public long PrimJobID
		{
			get { return GetValueType(ATTR_PRIM_JOBID, 0L); }
			set { this[ATTR_PRIM_JOBID] = value; }
		}

		/// <summary>
		/// Gets or sets the JOB ID for the secondary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_SEC_JOBID"/>, use this to set/get field value instead.
		/// </remarks>
		[AttributeValidationRule("TB_INTERSECTION", ATTR_SEC_JOBID)]
		public long SecJobID
		{
			get { return GetValueType(ATTR_SEC_JOBID, 0L); }
			set { this[ATTR_SEC_JOBID] = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="JobState"/> IDs this <see cref="Intersection"/> should use.
		/// </summary>
		/// <remarks>
		/// May be null. If may be empty which means that it is disabled.
		/// </remarks>
		[CanBeNull]
		public ICollection<long> JobStates
		{
			get
			{
				// A list loaded on first read is cached, so later reads do not query the state
				// table again until a new list is assigned.
				lock (jobStateListLock)
				{
					if (jobStateList == null)
					{
						jobStateList = new IntersectionJobStateList(this, false);
					}
					// An empty list is returned as null, never as an empty array, so callers
					// cannot tell "none" from "not set". Each call returns a new array, and
					// changing it does not change the stored states.
					return jobStateList.Count == 0
							 ? null
							 : jobStateList.Select(tmp => tmp.JobStateId).ToArray();
				}
			}
			set
			{
				if (value == null)
				{
					// A null value clears all job states, the same as assigning an empty
					// collection.
					value = new long[0];
				}

				// The new list is built before the lock is taken, so a failing Add leaves the
				// current state unchanged. The entries carry the current ID, which is 0 before
				// insertion; OnInserted rewrites it.
				IntersectionJobStateList workList = new IntersectionJobStateList(this, true);
				foreach (long jobstate in value)
				{
					// Duplicate IDs in value are added as separate entries; nothing here removes
					// them.
					workList.Add(new IntersectionJobState(ID, jobstate));
				}

				lock (jobStateListLock)
				{
					// Only the first assignment since the last save records the previous list. A
					// later assignment replaces jobStateList but keeps that first baseline, which
					// OnUpdated then clears.
					if (oldJobStateList == null)
					{
						if (jobStateList != null)
						{
							oldJobStateList = jobStateList;
						}
						else
						{
							// When nothing was loaded yet, an empty list bound to this
							// intersection stands in for the stored states so that they can still
							// be cleared on update.
							oldJobStateList = new IntersectionJobStateList(this, false);
						}
					}
					jobStateList = workList;
				}
			}
		}

		/// <summary>
		/// Gets or sets the nominal tolerance.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_TOLERANCE"/>, use this to set/get field value instead.
		/// </remarks>
		[AttributeValidationRule("TB_INTERSECTION", ATTR_TOLERANCE)]
		public double Tolerance
		{
			get { return GetValueType(ATTR_TOLERANCE, 0.0d); }
			private set { SetReadOnlyValue(ATTR_TOLERANCE, value); }
		}

		/// <summary>
		/// Gets or sets the nominal tolerance.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_TOLERANCE"/>.
		/// Use <see cref="Tolerance"/> instead.
		/// </remarks>
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use Tolerance instead", false)]
		public double tolerance
		{
			get { return Tolerance; }
		}

		/// <summary>
		/// Gets or sets the <see cref="HashMap{TK,TV}"/> containing all matching <see cref="FeatureList"/>.
		/// </summary>
		/// <remarks>
		/// May be empry if the intersections has not been Intersected. <see cref="PrimSecFeatureHashMap"/> will not be <see langword="null"/>.
		/// </remarks>
		[NotNull]
		public HashMap<Feature, FeatureList> PrimSecFeatureHashMap
		{
			get
			{
				return primSecFeatureHashMap;
			}
			set
			{
				// Null is rejected so the getter can promise a non-null map; an empty map means
				// nothing has been intersected.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				primSecFeatureHashMap = value;
			}
		}

		private HashMap<Feature, FeatureList> primSecFeatureHashMap = new HashMap<Feature, FeatureList>();

		/// <summary>
		/// Gets or sets the list of primary <see cref="Feature"/> IDs which the intersect rule should be applied for.
		/// </summary>
		/// <remarks>
		/// May not be <see langword="null"/>, but may be empty. In this case the intersect rule should be applied for all the feature of the primary feature class.
		/// </remarks>
		[NotNull]
		public FeatureList PrimFeatures
		{
			get
			{
				return primFeatures;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// The input list is stored first, then replaced by a fresh query when a where
				// clause is set. The getter may therefore return a different list object than the
				// one assigned.
				primFeatures = value;

				if (!string.IsNullOrEmpty(WhereClausePrimFC))
				{
					// filter out features that don't match the where clause
					FeatureList featureList = PrimaryFeatureClass.GetFeatures(true, primFeatures.FIDs, WhereClausePrimFC);
					primFeatures = featureList;
				}
			}
		}

		private FeatureList primFeatures = new FeatureList();

		/// <summary>
		/// Gets or sets the list of secondary <see cref="Feature"/> IDs which the intersect rule should be applied for.
		/// </summary>
		/// <remarks>
		/// May not be <see langword="null"/>, but may be empty. In this case the intersect rule should be applied for all the feature of the secondary feature class.
		/// </remarks>
		[NotNull]
		public FeatureList SecFeatures
		{
			get
			{
				return secFeatures;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				secFeatures = value;

				if (!string.IsNullOrEmpty(WhereClauseSecFC))
				{
					// filter out features that don't match the where clause
					FeatureList featureList = SecondaryFeatureClass.GetFeatures(true, secFeatures.FIDs, WhereClauseSecFC);
					secFeatures = featureList;
				}
			}
		}

		private FeatureList secFeatures = new FeatureList();

		/// <summary>
		/// Gets the Tobobase connection.
		/// </summary>
		[NotNull]
		[CLSCompliant(false)]
		[Obsolete("Use TBConnection instead", false)]
		public TBConnection TbConnection
		{
			get { return TBConnection; }
		}

		/// <summary>
		/// Gets or sets the where clause of the primary feature class used to limit features of the intersection.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_WHERE_CLAUSE_PRIM"/>; use <see cref="WhereClausePrimFC"/> instead.
		/// </remarks>
		[CanBeNull]
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use WhereClausePrimFC instead", false)]
		public string whereClausePrimFC
		{
			get { return WhereClausePrimFC; }
			set { WhereClausePrimFC = value; }
		}

		/// <summary>
		/// Gets or sets the where clause of the secondary feature class used to exclude features from adjustment.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_ADJUST_EXCLUDE"/>; use <see cref="WhereClauseExclude"/> instead.
		/// </remarks>
		[CanBeNull]
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use WhereClauseExclude instead", false)]
		public string whereClauseExclude
		{
			get { return WhereClauseExclude; }
			set { WhereClauseExclude = value; }
		}

		/// <summary>
		/// Gets or sets the where clause of the secondary feature class used to limit features of the intersection.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_WHERE_CLAUSE_SEC"/>; use <see cref="WhereClauseSecFC"/> instead.
		/// </remarks>
		[CanBeNull]
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use WhereClauseSecFC instead", false)]
		public string whereClauseSecFC
		{
			get { return WhereClauseSecFC; }
			set { WhereClauseSecFC = value; }
		}

		/// <summary>
		/// Gets or sets the SQL update statement for the primary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_PRIM_UPDATE_STATEMENT"/>, use <see cref="UpdateStatementPrimFC"/> instead.
		/// </remarks>
		[CanBeNull]
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use UpdateStatementPrimFC instead", false)]
		public string updateStatementPrimFC
		{
			get { return UpdateStatementPrimFC; }
			set { UpdateStatementPrimFC = value; }
		}

		/// <summary>
		/// Gets or sets the SQL update statement for the secondary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_SEC_UPDATE_STATEMENT"/>, use <see cref="UpdateStatementSecFC"/> instead.
		/// </remarks>
		[CanBeNull]
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use UpdateStatementSecFC instead", false)]
		public string updateStatementSecFC
		{
			get { return UpdateStatementSecFC; }
			set { UpdateStatementSecFC = value; }
		}

		/// <summary>
		/// Gets or sets the nominal tolerance for the secondary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_TOL_AREA_NOMINAL"/>, use <see cref="ToleranceAdjustAreaNominal"/> instead.
		/// </remarks>
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use ToleranceAdjustAreaNominal instead", false)]
		public double toleranceAdjustArea
		{
			get { return ToleranceAdjustAreaNominal; }
			set { ToleranceAdjustAreaNominal = value; }
		}

		/// <summary>
		/// Gets or sets the buffer for the primary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_BUFFER_PRIM_FC"/>; use <see cref="BufferSelectionPrimFC"/> instead.
		/// </remarks>
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use BufferSelectionPrimFC instead", false)]
		public double bufferSelectionPrimFC
		{
			get { return BufferSelectionPrimFC; }
			set { BufferSelectionPrimFC = value; }
		}

		/// <summary>
		/// Gets or sets the JOB ID for the primary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_PRIM_JOBID"/>, use <see cref="PrimJobID"/> instead.
		/// </remarks>
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use PrimJobID instead", false)]
		public long primJobID
		{
			get { return PrimJobID; }
			set { PrimJobID = value; }
		}

		/// <summary>
		/// Gets or sets the JOB ID for the secondary <see cref="FeatureClass"/>.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_SEC_JOBID"/>, use <see cref="SecJobID"/> instead.
		/// </remarks>
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use SecJobID instead", false)]
		public long secJobID
		{
			get { return SecJobID; }
			set { SecJobID = value; }
		}

		/// <summary>
		/// Gets or sets the flag that indicates whether the intersection should store geometry or not.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_STORE_GEOMETRY"/>, use <see cref="IsStoreGeometry"/> instead.
		/// </remarks>
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use IsStoreGeometry instead", false)]
		public bool isStoreGeometry
		{
			get { return IsStoreGeometry; }
			set { IsStoreGeometry = value; }
		}

		/// <summary>
		/// Gets or sets the flag that indicates whether the intersection should adjust the secondary feature class or not.
		/// </summary>
		/// <remarks>
		/// Backed by field <see cref="ATTR_ADJUST_SECOND"/>, use <see cref="IsAdjustArea"/> instead.
		/// </remarks>
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use IsAdjustArea instead", false)]
		public bool isAdjustArea
		{
			get { return IsAdjustArea; }
			set { IsAdjustArea = value; }
		}

		#endregion

		#region Public Static Methods

		/// <summary>
		/// Return the code of the <see cref="IntersectionType"/>.
		/// </summary>
		[NotNull]
		public static string GetIntersectionType(IntersectionType type)
		{
			switch (type)
			{
				case IntersectionType.PolygonPolygon:
					return "OO";
				case IntersectionType.PolygonLine:
					return "OL";
				case IntersectionType.LineLine:
					return "LL";
				case IntersectionType.PolygonPoint:
					return "OP";
				case IntersectionType.LinePoint:
					return "LP";
				default:
					// This is reached only for enum values outside the five known members, for
					// example a cast integer.
					throw new UnknownIntersectionTypeException(type.ToString());
			}
		}

		/// <summary>
		/// Parses the <see cref="IntersectionType"/> based on a code.
		/// </summary>
		/// <param name="intersectionType">Single character representing the PrimaryFC, followed by another single character representing the SecondaryFC, such as "OO", "OL", "LO", "LL"</param>
		/// <returns>The parsed <see cref="IntersectionType"/>.</returns>
		public static IntersectionType GetIntersectionType([NotNull] string intersectionType)
		{
			switch (intersectionType)
			{
				case "OO":
					return IntersectionType.PolygonPolygon;
				case "OL":
					return IntersectionType.PolygonLine;
				case "LL":
					return IntersectionType.LineLine;
				case "OP":
					return IntersectionType.PolygonPoint;
				case "LP":
					return IntersectionType.LinePoint;
				default:
					// This mapping is case-sensitive and has no "LO" code; only the five codes
					// written by the setter are accepted.
					throw new UnknownIntersectionTypeException(intersectionType);
			}
		}

		/// <summary>
		/// Calculates an Intersection name based on two Feature Class names by appending the names.
		/// </summary>
		/// <remarks>
		/// The Intersection name is composed as "PrimaryFCName" + "Underscore" + "SecondaryFCName".
		/// If the combination is not a valid name, gradually eliminate one char at a time from the longer of "PrimaryFCName" and "SecondaryFCName" until the name is valid.
		/// </remarks>
		[NotNull]
		public static string FindIntersectionName([NotNull] string primName, [NotNull] string secName)
		{
			//Argument check
			if (primName == null)
			{
				throw new ArgumentNullException("primName");
			}

			if (secName == null)
			{
				throw new ArgumentNullException("secName");
			}

			string primaryFCName = primName;
			string secondaryFCName = secName;
			string intersectionName;
			ValidationExceptions validationExceptions;

			// The candidate name is built before the longer part is shortened. Each pass therefore
			// validates the name from the previous trim, and the returned name is the first one
			// that passed. When the lengths are equal, the secondary name is shortened.
			do
			{
				intersectionName = string.Format("{0}_{1}", primaryFCName, secondaryFCName);
				if (primaryFCName.Length > secondaryFCName.Length)
				{
					primaryFCName = primaryFCName.Substring(0, primaryFCName.Length - 1);
				}
				else
				{
					// If both parts are already empty and "_" alone still fails validation,
					// Substring gets a length of -1 and throws ArgumentOutOfRangeException. The
					// loop does not stop on its own in that case.
					secondaryFCName = secondaryFCName.Substring(0, secondaryFCName.Length - 1);
				}
			} while (!ValidationFactory.Instance.Validate(intersectionName, ValidationTarget.Attribute, out validationExceptions));

			return intersectionName;
		}

		/// <summary>
		/// Returns the list of allowed <see cref="FeatureClassType"/> values for the secondary feature class of an intersection given the typer of the primary feature class.
		/// </summary>
		/// <param name="primaryFeatureClassType">The primary <see cref="FeatureClass"/> of an intersection.</param>
		[NotNull]
		public static ICollection<FeatureClassType> GetAllowedSecondaryClassTypes(FeatureClassType primaryFeatureClassType)
		{
			switch (primaryFeatureClassType)
			{
				case FeatureClassType.LineString:
				case FeatureClassType.CompoundLineString:
					return new[]
						{
							FeatureClassType.Point,
							FeatureClassType.Centroid,
							FeatureClassType.LineString,
							FeatureClassType.CompoundLineString
						};

				case FeatureClassType.Polygon:
				case FeatureClassType.CompoundPolygon:
					// This list allows Centroid with CompoundPolygon, but GetType accepts Centroid
					// only with a plain Polygon primary. The choices offered can therefore be
					// wider than what the constructor accepts.
					return new[]
						{
							FeatureClassType.Point,
							FeatureClassType.Centroid,
							FeatureClassType.LineString,
							FeatureClassType.CompoundLineString,
							FeatureClassType.Polygon,
							FeatureClassType.CompoundPolygon
						};

				default:
					// Point, Centroid and any other primary type allow no secondary type. This
					// matches GetType, which rejects those primaries.
					return new FeatureClassType[0];
			}
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Creates an <see cref="Intersection"/> based on the specified feature class types.
		/// </summary>
		/// <param name="tbConnection">The Topobase connection to use.</param>
		/// <param name="name">The name of the Intersection or null (generates one).</param>
		/// <param name="caption">The user-readable caption of the intersection or null (uses <paramref name="name"/>).</param>
		/// <param name="primaryFCName">The primary feature class.</param>
		/// <param name="secondaryFCName">The secondary feature class.</param>
		/// <param name="intersectionFCName">The intersection feature class.</param>
		/// <param name="intersectionFCCaption">The user-readable caption of the feature class or null (uses <paramref name="intersectionFCName"/>).</param>
		/// <param name="whereClausePrimFC">The where clause of the primary feature class used to limit features or null.</param>
		/// <param name="whereClauseSecFC">The where clause of the secondary feature class used to limit features or null.</param>
		/// <param name="adjustSecondFC">True if the secondary feature class should be adjusted, else <see langword="false"/>.</param>
		/// <param name="toleranceAdjustAreaNominal">The area nominal value for the tolerance calculation of the secondary feature class.</param>
		/// <param name="whereClauseExclude">The where clause of the secondary feature class for features which must not be adjusted.</param>
		/// <param name="primJobID">The job id to use for creating or updating features in the primary feature class.</param>
		/// <param name="secJobID">The job id to use for creating or updating features in the secondary feature class.</param>
		/// <param name="storeGeometry">True if the intersected areas of the primary and secondary feature class should be stored in the result table.</param>
		/// <param name="jobStates">The list of job states for which the intersect rule should be applied.</param>
		/// <param name="updateStatementPrimFC">The update statement for the primary feature class or null.</param>
		/// <param name="updateStatementSecFC">The update statement for the secondary feature class or null.</param>
		/// <param name="bufferSelectionPrimFC">The buffer selection for the primary feature class - an additional area around the detected states which is used for a selection of features for the intersection calculation.</param>
		/// <param name="errMsg">An optional parameter for an <see cref="Autodesk.Map.IM.Data.Properties.Resources.ErrorMessageInvalidIntersectionFcTypes"/> error message.</param>
		/// <returns>The <see cref="Intersection"/> based on the types of the specified feature classes.</returns>
		[CanBeNull]
		public static Intersection Create(
			[NotNull] TBConnection tbConnection,
			[CanBeNull] string name,
			[CanBeNull] string caption,
			[NotNull] string primaryFCName,
			[NotNull] string secondaryFCName,
			[CanBeNull] string intersectionFCName,
			[CanBeNull] string intersectionFCCaption,
			[CanBeNull] string whereClausePrimFC,
			[CanBeNull] string whereClauseSecFC,
			bool adjustSecondFC,
			double toleranceAdjustAreaNominal,
			[CanBeNull] string whereClauseExclude,
			long primJobID,
			long secJobID,
			bool storeGeometry,
			[CanBeNull] ICollection<long> jobStates,
			[CanBeNull] string updateStatementPrimFC,
			[CanBeNull] string updateStatementSecFC,
			double bufferSelectionPrimFC,
			[CanBeNull] out string errMsg)
		{
			// Argument checks.
			if (tbConnection == null)
			{
				throw new ArgumentNullException("tbConnection");
			}
			if (primaryFCName == null)
			{
				throw new ArgumentNullException("primaryFCName");
			}
			if (secondaryFCName == null)
			{
				throw new ArgumentNullException("secondaryFCName");
			}

			IntersectionType? interType;
			// Get is used here, unlike the Contains checks in the constructor, so a missing class
			// fails at this point rather than producing errMsg. Only an invalid type pair returns
			// null with a message.
			if (!GetType(tbConnection.FeatureClasses.Get(primaryFCName).Type,
			             tbConnection.FeatureClasses.Get(secondaryFCName).Type,
			             out interType))
			{
				errMsg = Resources.ErrorMessageInvalidIntersectionFcTypes;
				return null;
			}
			// errMsg is set on every non-throwing path, which the out parameter requires. It is
			// null exactly when an intersection is returned.
			errMsg = null;

			// The constructor repeats the type check and would throw ArgumentException. Checking
			// first here lets callers get a message instead of an exception for a bad type pair.
			return new Intersection(tbConnection,
			                        name,
			                        caption,
			                        primaryFCName,
			                        secondaryFCName,
			                        intersectionFCName,
			                        intersectionFCCaption,
			                        whereClausePrimFC,
			                        whereClauseSecFC,
			                        adjustSecondFC,
			                        toleranceAdjustAreaNominal,
			                        whereClauseExclude,
			                        primJobID,
			                        secJobID,
			                        storeGeometry,
			                        jobStates,
			                        updateStatementPrimFC,
			                        updateStatementSecFC,
			                        bufferSelectionPrimFC);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Deletes this <see cref="Intersection"/> from the repository.
		/// </summary>
		public void Drop()
		{
			// This deletes through the owning collection, so OnDeleting and OnDeleted run and the
			// job state rows are removed.
			Collection.Delete(this);
		}

		/// <summary>
		/// Applies <see cref="Intersection"/> on all selected <see cref="JobState"/>s.
		/// </summary>
		/// <remarks>
		/// This method works with selected <see cref="JobState"/>s.
		/// </remarks>
		public void Intersect()
		{
			// Only the job states selected on the connection are used, not the JobStates stored on
			// this intersection.
			TBConnection.CalculateIntersections(this, TBConnection.Jobs.Selected);
		}

		/// <summary>
		/// Clears the current <see cref="Feature"/> IDs.
		/// </summary>
		/// <remarks>
		/// Removes all items from the <see cref="FeatureList"/> returned by <see cref="PrimFeatures"/>.
		/// </remarks>
		public void EmptyPrimFID()
		{
			// This clears the existing list in place, so any reference a caller got from
			// PrimFeatures becomes empty too.
			primFeatures.Clear();
		}

		/// <summary>
		/// Clears the current <see cref="Feature"/> IDs.
		/// </summary>
		/// <remarks>
		/// Removes all items from the <see cref="FeatureList"/> returned by <see cref="PrimFeatures"/>.
		/// Use <see cref="EmptyPrimFID()"/> instead.
		/// </remarks>
		[DelegationMethod]
		[CLSCompliant(false)]
		[Obsolete("Use EmptyPrimFID instead", false)]
		public void emptyPrimFID()
		{
			EmptyPrimFID();
		}

		#endregion

		#region private methods

		/// <inheritdoc/>
		protected internal override void OnInserted()
		{
			lock (jobStateListLock)
			{
				// After an insert there are no earlier stored rows, so the previous list is
				// dropped without clearing anything.
				oldJobStateList = null;
				if (jobStateList != null)
				{
					// The list is connected to storage before inserting; until then, Add only
					// changes the in-memory list.
					jobStateList.SetWorkDisconnected(false);
					foreach (IntersectionJobState jobState in jobStateList)
					{
						// The ID exists only after the insert, so entries created with ID 0 by the
						// setter are given the real ID here.
						jobState.IntersectionId = ID;
						jobStateList.Insert(jobState);
					}
				}
			}

			base.OnInserted();
		}

		/// <inheritdoc/>
		protected internal override void OnUpdated()
		{
			lock (jobStateListLock)
			{
				// Stored job states are rewritten only when JobStates was assigned since the last
				// save. The old rows are cleared first, then the new list is inserted.
				if (oldJobStateList != null)
				{
					oldJobStateList.Clear();
					oldJobStateList = null;
					// jobStateList is not null here, because the setter that creates
					// oldJobStateList always assigns jobStateList in the same lock.
					jobStateList.SetWorkDisconnected(false);
					foreach (IntersectionJobState jobState in jobStateList)
					{
						jobStateList.Insert(jobState);
					}
				}
			}

			base.OnUpdated();
		}

		/// <inheritdoc/>
		protected internal override void OnDeleting()
		{
			lock (jobStateListLock)
			{
				if (oldJobStateList != null)
				{
					// Both the previous list and the current list are cleared against storage.
					// This removes the stored rows whether or not JobStates was changed and not
					// yet saved.
					oldJobStateList.SetWorkDisconnected(false);
					oldJobStateList.Clear();
				}
				if (jobStateList == null)
				{
					// A list is loaded from storage if none was read, so the stored job state rows
					// are still deleted.
					jobStateList = new IntersectionJobStateList(this, false);
				}
				jobStateList.SetWorkDisconnected(false);
				jobStateList.Clear();
			}

			// Job state rows are removed before the base delete runs, so no state row is left
			// pointing at an intersection that no longer exists.
			base.OnDeleting();
		}

		/// <inheritdoc/>
		protected internal override void OnDeleted()
		{
			// The base delete runs first, then the connection caches are reset so later reads
			// reflect the removed intersection.
			base.OnDeleted();

			TBConnection.Topics.Reset();
			TBConnection.FeatureClasses.Reset();
			TBConnection.Relations.Reset();
			TBConnection.RuleBases.Reset();
		}

		private static bool GetType(FeatureClassType primaryFeatureClassType,
		                            FeatureClassType secondaryFeatureClassType,
		                            out IntersectionType? intersectionType)
		{
			// The two enum names are joined into one string and matched as text, so renaming a
			// FeatureClassType member silently turns its combinations into the default case.
			// Example: Polygon and CompoundLineString give "PolygonCompoundLineString", which maps
			// to PolygonLine.
			switch (primaryFeatureClassType + "" + secondaryFeatureClassType)
			{
				case "PolygonPolygon":
				case "PolygonCompoundPolygon":
				case "CompoundPolygonPolygon":
				case "CompoundPolygonCompoundPolygon":
					intersectionType = IntersectionType.PolygonPolygon;
					break;
				case "PolygonLineString":
				case "PolygonCompoundLineString":
				case "CompoundPolygonLineString":
				case "CompoundPolygonCompoundLineString":
					intersectionType = IntersectionType.PolygonLine;
					break;
				// Only a Polygon primary accepts a Centroid secondary; CompoundPolygon accepts
				// Point but not Centroid.
				case "PolygonPoint":
				case "PolygonCentroid":
				case "CompoundPolygonPoint":
					intersectionType = IntersectionType.PolygonPoint;
					break;
				case "LineStringLineString":
				case "LineStringCompoundLineString":
				case "CompoundLineStringLineString":
				case "CompoundLineStringCompoundLineString":
					intersectionType = IntersectionType.LineLine;
					break;
				// Only a LineString primary accepts a Centroid secondary; CompoundLineString
				// accepts Point but not Centroid.
				case "LineStringPoint":
				case "LineStringCentroid":
				case "CompoundLineStringPoint":
					intersectionType = IntersectionType.LinePoint;
					break;
				// Every unlisted pair ends up here. That includes a line or point primary with a
				// polygon secondary, since the primary must be the higher-dimension class. The out
				// value is null, and callers must test the return value before reading it.
				default: // cannot intersect Point (not with itself, not with Centroid) or Centroid (not with itself)
					intersectionType = null;
					return false;
			}

			// Everything ok.
			return true;
		}

		/// <summary>
		/// Gets the name of the Error-<see cref="FeatureClass"/>. The length of the Error-<see cref="FeatureClass"/>-Name cannot exceed the max. length 25.
		/// </summary>
		/// <returns>Name of the Error-<see cref="FeatureClass"/>.</returns>
		[NotNull]
		private string GetErrorFCName()
		{
			// The error class name is the result class name plus "_TSER". Feature class names are
			// limited to 25 characters, so a longer name is rebuilt from at most 10 characters of
			// the primary name and 9 of the secondary name, each trimmed, plus the suffix. That
			// gives at most 10 + 9 + 5 = 24 characters.
			string errorFCName = IntersectionFeatureClassName + ERROR_FC_EXTENSION;
			// A Feature Class can have 25 chars max.
			if (errorFCName.Length > 25)
			{
				// Trim runs after Substring, so a cut that ends on a space yields a shorter part.
				// Two intersections whose primary and secondary names share the same first 10 and
				// 9 characters map to the same error class name.
				errorFCName = PrimaryFeatureClassName.Substring(0, Math.Min(10, PrimaryFeatureClassName.Length)).Trim() +
							  SecondaryFeatureClassName.Substring(0, Math.Min(9, SecondaryFeatureClassName.Length)).Trim() + ERROR_FC_EXTENSION;
			}
			return errorFCName;
		}
		#endregion
	}
}
