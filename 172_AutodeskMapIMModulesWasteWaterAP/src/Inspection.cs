using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	/// <summary>
	/// This class provides the behaviors of "WW_INSPECTION"
	/// </summary>
	[FeatureItem("WW_INSPECTION")]
	public class Inspection : FeatureItem
	{
		#region Private members

		/// <summary>
		/// The marked collection caches are tied to the feature cache and are reset on clear, so
		/// stale child lists are not served after reload.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;
		[ClearFeatureCacheField]
		private FeatureItemCollection<LeakageTest> collectionLeakageTests;
		[ClearFeatureCacheField]
		private FeatureItemCollection<ManholeClassification> collectionManholeClassifications;
		[ClearFeatureCacheField]
		private FeatureItemCollection<ManholeObservation> collectionManholeObservations;
		[ClearFeatureCacheField]
		private FeatureItemCollection<SectionClassification> collectionSectionClassifications;
		[ClearFeatureCacheField]
		private FeatureItemCollection<SectionObservation> collectionSectionObservations;
		[ClearFeatureCacheField]
		private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;

		/// <summary>
		/// One static logger serves all instances and subclasses created through Get.
		/// </summary>
		private static readonly ILog logger = LogManager.GetLogger(typeof(Inspection));

		#endregion

		#region Constructor

		/// <summary>
		/// Standard constructor for FeatureItem classes.  Required for FeatureItemFactory.
		/// </summary>
		/// <param name="feature">The underlying DataAccess feature</param>
		public Inspection([NotNull] Feature feature)
			: base(feature)
		{
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the inspection direction.
		/// </summary>
		/// <value>
		/// The inspection direction.
		/// </value>
		public InspecitonDirection? InspectionDirection
		{
			get
			{
				// A missing attribute and a database null both read as no direction.
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[Inspection.ATTRIBUTE_ID_INSPECTION_DIRECTION];
				if (null == att || att.IsDBNull)
				{
					return null;
				}

				// The stored number is cast without checking the enum, so an undeclared value is
				// passed through unchanged.
				return (InspecitonDirection)att.ValueLong;
			}

			set
			{
				if (!value.HasValue)
				{
					this.Feature.Attributes.Get(Inspection.ATTRIBUTE_ID_INSPECTION_DIRECTION).Value = DBNull.Value;
				}
				else
				{
					// Only declared enum members may be written. Anything else throws before the
					// attribute changes.
					if (!Enum.IsDefined(typeof(InspecitonDirection), value.Value))
					{
						throw new InvalidEnumArgumentException("value", (int)value.Value, typeof(InspecitonDirection));
					}

					this.Feature.Attributes.Get(Inspection.ATTRIBUTE_ID_INSPECTION_DIRECTION).Value = (int)value.Value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the video reference.
		/// </summary>
		/// <value>
		/// The video reference.
		/// </value>
		public VideoReference? VideoReference
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[Inspection.ATTRIBUTE_ID_VIDEO_REFERENCE];
				if (null == att || att.IsDBNull)
				{
					return null;
				}

				// As with the direction, undeclared stored numbers come back as raw enum values.
				return (VideoReference)att.ValueLong;
			}

			set
			{
				if (!value.HasValue)
				{
					this.Feature.Attributes.Get(Inspection.ATTRIBUTE_ID_VIDEO_REFERENCE).Value = DBNull.Value;
				}
				else
				{
					// Undeclared values are rejected before the attribute is written.
					if (!Enum.IsDefined(typeof(VideoReference), value.Value))
					{
						throw new InvalidEnumArgumentException("value", (int)value.Value, typeof(VideoReference));
					}

					this.Feature.Attributes.Get(Inspection.ATTRIBUTE_ID_VIDEO_REFERENCE).Value = (int)value.Value;
				}
			}
		}

		/// <summary>
		/// The reference point position.
		/// </summary>
		/// <value>The position of the inspection.</value>
		public InspectionReferencePointType RefPointPosition
		{
			get
			{
				// A null or undeclared stored id reads as Unknown instead of throwing. The reader
				// therefore cannot tell an empty attribute from an unrecognised code.
				if (!this.RefPointPositionID.HasValue ||
				    !Enum.IsDefined(typeof(InspectionReferencePointType), RefPointPositionID.Value))
				{
					return InspectionReferencePointType.Unknown;
				}

				return (InspectionReferencePointType) RefPointPositionID.Value;
			}

			set
			{
				// Writing requires a declared member, Unknown included, and the value is stored as
				// its numeric id.
				if (!Enum.IsDefined(typeof (InspectionReferencePointType), value))
				{
					throw new ArgumentOutOfRangeException("value", value, "Invalid inspection reference point.");
				}

				this.RefPointPositionID = (long) value;
			}
		}

		/// <summary>
		/// Deprecated property to get or set length of inspection, instead use <see cref="Inspection.LengthOfInspection"/>.
		/// </summary>
		/// <value>
		/// The length of inspection.
		/// </value>
		[Obsolete("Use 'LengthOfInspection' instead", true)]
		[CLSCompliant(false)]
		public double? LengthofInspection
		{
			// Because the Obsolete error flag is set, any source use of this property fails to
			// compile. It only forwards to LengthOfInspection.
			get { return LengthOfInspection; }
			set { LengthOfInspection = value; }
		}

		#endregion

		#region Public override methods

		/// <summary>
		/// Gets the inspection object by <paramref name="feature"/>.
		/// </summary>
		/// <param name="feature">The feature.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">feature</exception>
		/// <exception cref="System.ArgumentException">The feature must with feature class 'WW_INSPECTION'.</exception>
		[NotNull]
		public static Inspection Get([NotNull] Feature feature)
		{
			if (feature == null)
			{
				throw new ArgumentNullException("feature");
			}

			// The class name must match exactly. Any other class is rejected before the query
			// runs, so the subclasses are only ever built over WW_INSPECTION features.
			if (!string.Equals(feature.FeatureClass.Name, FEATURE_CLASS_NAME))
			{
				throw new ArgumentException("Invalid feature class to get an inspection instance.", "feature");
			}

			// The inspection's FID is passed as a bound parameter. ExecuteScalar returns only the
			// first column of the first row, so if several imported features point at this
			// inspection, only one of their class ids decides the subclass.
			TBConnection connection = feature.FeatureClass.Connection;
			using (var cmd = new Command(
			            @"SELECT f_class_id
FROM ww_imported_feature
WHERE fid_inspection = :FidInspection", (Connection)connection))
			{
				cmd.Parameters.Add(new DataParameter("FidInspection", DbDataType.Int64,
													   feature.FID, System.Data.ParameterDirection.Input));
				object scalar = cmd.ExecuteScalar();

				// No matching row gives null, and a row whose f_class_id is empty gives DBNull.
				// Both count as "no inspected feature" and fall through to the plain Inspection.
				if (scalar != null && scalar != DBNull.Value)
				{
					var fIdClass = Convert.ToInt64(scalar);
					// An id unknown to the connection gives a null class here, and that case also
					// ends in the plain Inspection without a log entry.
					var featureClass = connection.FeatureClasses[fIdClass];
					if (featureClass != null)
					{
						// The inspected feature's class name picks the subclass. For example, an
						// imported feature in WW_MANHOLE yields a ManholeInspection, and IsLatest
						// and GetObservations then follow the manhole branch.
						switch (featureClass.Name)
						{
							case "WW_SECTION":
								return new SectionInspection(feature);
							case "WW_MANHOLE":
								return new ManholeInspection(feature);
							case "WW_SITE":
								return new WWSiteInspection(feature);
							default:
								// An unsupported class is only logged. Execution leaves the switch
								// and returns a plain Inspection rather than failing.
								logger.WarnFormat(CultureInfo.InvariantCulture,
													"Unsupported feature class (Name = {0}) found for inspection (FID = {1}). Only {2}, {3} and {4} are supporting inspections.",
													featureClass.Name, feature.FID, "WW_SECTION",
													"WW_MANHOLE", "WW_SITE");
								break;
						}
					}
				}
				else
				{
					logger.InfoFormat(CultureInfo.InvariantCulture,
										"No inspected feature assiged to current inspection (FID = {0}).", feature.FID);
				}

				// This is the fallback for every case that did not return a subclass. The command
				// is still disposed by the using block.
				return new Inspection(feature);
			}
		}

		/// <summary>
		/// Tries to update active observations.
		/// </summary>
		/// <param name="utilityFeature">The utility feature item.</param>
		/// <param name="oldActiveObservations">The active observations.</param>
		/// <param name="lockedFidsToJobIds">The dictionary of fids and jobids if the featureclass' feature is locked.</param>
		public bool TryUpdateActiveObservations (
			[NotNull] FeatureItem utilityFeature,
			[NotNull] List<Observation> oldActiveObservations,
			out IDictionary<long,long> lockedFidsToJobIds
		)
		{
			// The out dictionary is created before any early return, so callers always get a
			// non-null map. It only holds entries when the lock check below reports locked
			// features.
			lockedFidsToJobIds = new Dictionary<long, long>();
			List<Feature> observationsToUpdate = new List<Feature>();

			TBConnection connection = utilityFeature.Connection;

			List<Observation> observations = GetObservations(utilityFeature);
			// With no observations for this feature there is nothing to mark. It returns true
			// without touching the old active observations.
			if (observations.Count == 0)
			{
				return true;
			}

			// The first observation's feature class serves for the lock check and for both update
			// batches. The old and new observations are therefore written through that same class.
			FeatureClass featureClass = observations[0].FeatureClass;
			// An empty old list skips the lock check entirely and goes straight to marking the new
			// observations.
			if (oldActiveObservations.Count > 0)
			{
				// A true result from CheckFeaturesLocked means some of the old observations are
				// locked under another job. The locked FIDs and their job ids come back through
				// the ref dictionary.
				if (!featureClass.CheckFeaturesLocked(connection.Jobs.Selected.ID, oldActiveObservations.Select(activeObservation => activeObservation.FID).ToList(), out lockedFidsToJobIds))
				{
					// The old observations are unset and saved in their own batch before the new
					// ones are set. If an observation is in both lists, the second batch runs
					// last, so it ends up latest.
					foreach (Observation observation in oldActiveObservations)
					{
						observation.IsLatest = false;
						observationsToUpdate.Add(observation.Feature);
					}

					featureClass.UpdateFeatures(observationsToUpdate, false);
					// The list is emptied so the same buffer can carry the second batch without
					// resaving the old observations.
					observationsToUpdate.Clear();
				}
				else
				{
					// Nothing has been written at this point. A false result leaves every
					// observation as it was and reports the locks through lockedFidsToJobIds.
					return false;
				}
			}

			// Every observation returned for the utility feature is marked latest, not just one of
			// them.
			foreach (Observation observation in observations)
			{
				observation.IsLatest = true;
				observationsToUpdate.Add(observation.Feature);
			}

			// The second argument is passed as false, just as in the first batch.
			featureClass.UpdateFeatures(observationsToUpdate, false);
			return true;
		}

		/// <summary>
		/// Determines whether current feature item is in the newest inspection group.
		/// </summary>
		/// <returns>
		///   <c>true</c> if inspection is with the greatest inspection group; otherwise, <c>false</c>.
		/// </returns>
		public bool IsLatest()
		{
			// The branch is chosen by the runtime subclass that Get produced. A plain Inspection
			// matches no branch and is never latest.
			if (this is SectionInspection)
			{
				// One observation flagged latest is enough to treat the whole inspection as
				// latest.
				foreach (SectionObservation sectionObservation in SectionObservations)
				{
					if (sectionObservation.IsLatest)
					{
						return true;
					}
				}
			}
			if (this is ManholeInspection)
			{
				foreach (ManholeObservation manholeObservation in ManholeObservations)
				{
					if (manholeObservation.IsLatest)
					{
						return true;
					}
				}
			}
			if (this is WWSiteInspection)
			{
				foreach (WWSiteObservation wwSiteObservation in SiteObservations)
				{
					if (wwSiteObservation.IsLatest)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <inheritdoc />
		public override void ClearFeatureCache()
		{
			// The cached section observations are dropped before the base clear runs, so the next
			// SectionObservations read reloads them from the database.
			collectionSectionObservations = null;
			base.ClearFeatureCache();
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Gets the features of specified feature class imported with this inspection.
		/// </summary>
		/// <param name="fc">The feature class.</param>
		/// <returns>A set of FIDs of specified features imported with this inspection.</returns>
		[NotNull]
		protected ICollection<long> GetMainFeatureFids([NotNull] FeatureClass fc)
		{
			// The set keeps each FID once, even if several imported feature rows name the same
			// feature.
			Autodesk.Map.IM.Collections.Generic.HashSet<long> fids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
			foreach (ImportedFeature importedFeature in ImportedFeatures)
			{
				// Rows with no class id or no feature FID are skipped. Only rows of the requested
				// class contribute.
				if (importedFeature.FClassId != null
				    && importedFeature.FeatureFID != null
				    && (fc.ID == importedFeature.FClassId.GetValueOrDefault()))
				{
					fids.Put(importedFeature.FeatureFID.Value);
				}
			}
			return fids;
		}

		#endregion

		#region Private method

		/// <summary>
		/// Gets the observations.
		/// </summary>
		/// <param name="utilityFeature">The utility feature item.</param>
		/// <returns>A list of observations.</returns>
		/// <exception cref="System.ArgumentNullException">utilityFeature</exception>
		[NotNull]
		private List<Observation> GetObservations([NotNull] FeatureItem utilityFeature)
		{
			if (utilityFeature == null)
			{
				throw new ArgumentNullException("utilityFeature");
			}

			List<Observation> observations = new List<Observation>();

			// For a Section the work is delegated to the section itself. This needs the current
			// object to be a SectionInspection, otherwise the cast raises InvalidCastException.
			if (utilityFeature is Section)
			{
				Section section = (Section)utilityFeature;
				SectionInspection sectionInspection = (SectionInspection) this;
				return section.GetObservations(sectionInspection);
			}
			if (utilityFeature is Manhole)
			{
				// Manhole observations are filtered by ManholeFID, so observations of other
				// manholes in the same inspection are left out.
				foreach (ManholeObservation manholeObservation in ManholeObservations)
				{
					if (manholeObservation.ManholeFID == utilityFeature.FID)
					{
						observations.Add(manholeObservation);
					}
				}
				return observations;
			}
			if (utilityFeature is WWSite)
			{
				foreach (WWSiteObservation siteObservation in SiteObservations)
				{
					// Site observations match on FeatureFID instead of a class-specific FID.
					if (siteObservation.FeatureFID == utilityFeature.FID)
					{
						observations.Add(siteObservation);
					}
				}
				return observations;
			}
			// Any other feature type yields an empty list. TryUpdateActiveObservations then
			// returns true without changes.
			return observations;
		}

		#endregion

		#region Public attributes

		/// <summary>
		/// Gets or sets the value of INSPECTION DATE.
		/// Type of ww_inspection(date_inspection) is <c>DateTime</c>.
		/// </summary>
		/// <value>The value of InspectionDate.</value>
		[FeatureAttribute(ATTRIBUTE_DATE_INSPECTION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_INSPECTION)]
		public DateTime? DateInspection
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_DATE_INSPECTION);
				return att.ValueNullableDateTime;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_DATE_INSPECTION);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of INSPECTION COLLECTION FID.
		/// Type of ww_inspection(fid_inspection_collection) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of InspectionCollectionFID.</value>
		[FeatureAttribute(ATTRIBUTE_FID_INSPECTION_COLLECTION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSPECTION_COLLECTION)]
		public Int64? InspectionCollectionFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION_COLLECTION);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION_COLLECTION);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of LOCATION FID.
		/// Type of ww_inspection(fid_location) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of LocationFID.</value>
		[FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
		public Int64? LocationFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of AMBIENT AIR ID.
		/// Type of ww_inspection(id_ambient_air) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of AmbientAirID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_AMBIENT_AIR)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_AMBIENT_AIR)]
		public Int64? AmbientAirID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_AMBIENT_AIR);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_AMBIENT_AIR);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of HOR REF POINT ID.
		/// Type of ww_inspection(id_hor_ref_point) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of HorRefPointID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_HOR_REF_POINT)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HOR_REF_POINT)]
		public Int64? HorRefPointID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_HOR_REF_POINT);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_HOR_REF_POINT);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of INSPECTION DIRECTION ID.
		/// Type of ww_inspection(id_inspection_direction) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of InspectionDirectionID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_INSPECTION_DIRECTION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSPECTION_DIRECTION)]
		public Int64? InspectionDirectionID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_INSPECTION_DIRECTION);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_INSPECTION_DIRECTION);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of INSPECTION PROCEDURE ID.
		/// Type of ww_inspection(id_inspection_procedure) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of InspectionProcedureID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_INSPECTION_PROCEDURE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSPECTION_PROCEDURE)]
		public Int64? InspectionProcedureID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_INSPECTION_PROCEDURE);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_INSPECTION_PROCEDURE);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of INSPECTION TYPE ID.
		/// Type of ww_inspection(id_inspection_type) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of InspectionTypeID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_INSPECTION_TYPE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSPECTION_TYPE)]
		public Int64? InspectionTypeID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_INSPECTION_TYPE);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_INSPECTION_TYPE);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of PHOTOSTORAGEMEDIUM ID.
		/// Type of ww_inspection(id_photostoragemedium) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of PhotostoragemediumID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_PHOTOSTORAGEMEDIUM)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PHOTOSTORAGEMEDIUM)]
		public Int64? PhotostoragemediumID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_PHOTOSTORAGEMEDIUM);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_PHOTOSTORAGEMEDIUM);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of PIPING TYPE ID.
		/// Type of ww_inspection(id_piping_type) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of PipingTypeID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_PIPING_TYPE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PIPING_TYPE)]
		public Int64? PipingTypeID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_PIPING_TYPE);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_PIPING_TYPE);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the position of reference point.
		/// Type of ww_inspection(id_ref_point_position) is <c>Int64</c>.
		/// </summary>
		/// <value>The position of reference point.</value>
		[FeatureAttribute(ATTRIBUTE_ID_REF_POINT_POSITION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_REF_POINT_POSITION)]
		public Int64? RefPointPositionID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_REF_POINT_POSITION);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_REF_POINT_POSITION);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of VER REF POINT ID.
		/// Type of ww_inspection(id_ver_ref_point) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of VerRefPointID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_VER_REF_POINT)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_VER_REF_POINT)]
		public Int64? VerRefPointID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_VER_REF_POINT);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_VER_REF_POINT);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of VIDEO REFERENCE ID.
		/// Type of ww_inspection(id_video_reference) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of VideoReferenceID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_VIDEO_REFERENCE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_VIDEO_REFERENCE)]
		public Int64? VideoReferenceID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_VIDEO_REFERENCE);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_VIDEO_REFERENCE);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of VIDEOSTORAGEMEDIUM ID.
		/// Type of ww_inspection(id_videostoragemedium) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of VideoStorageMediumID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_VIDEOSTORAGEMEDIUM)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_VIDEOSTORAGEMEDIUM)]
		public Int64? VideoStorageMediumID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_VIDEOSTORAGEMEDIUM);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_VIDEOSTORAGEMEDIUM);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of WATERDRAINAGE ID.
		/// Type of ww_inspection(id_waterdrainage) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of WaterDrainageID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_WATERDRAINAGE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_WATERDRAINAGE)]
		public Int64? WaterDrainageID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_WATERDRAINAGE);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_WATERDRAINAGE);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of WEATHER TYPE ID.
		/// Type of ww_inspection(id_weather_type) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of WeatherTypeID.</value>
		[FeatureAttribute(ATTRIBUTE_ID_WEATHER_TYPE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_WEATHER_TYPE)]
		public Int64? WeatherTypeID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_WEATHER_TYPE);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_ID_WEATHER_TYPE);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of IDCONTRACT.
		/// Type of ww_inspection(idcontract) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of IDContract.</value>
		[FeatureAttribute(ATTRIBUTE_IDCONTRACT)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IDCONTRACT)]
		public Int64? IDContract
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_IDCONTRACT);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_IDCONTRACT);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of INSPECTION GROUP.
		/// Type of ww_inspection(inspection_group) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of InspectionGroup.</value>
		[FeatureAttribute(ATTRIBUTE_INSPECTION_GROUP)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INSPECTION_GROUP)]
		public Int64? InspectionGroup
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_INSPECTION_GROUP);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_INSPECTION_GROUP);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of INSPECTORNAME.
		/// Type of ww_inspection(inspectorname) is <c>String</c>.
		/// </summary>
		/// <value>The value of InspectorName.</value>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_INSPECTORNAME)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INSPECTORNAME)]
		public string InspectorName
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_INSPECTORNAME);
				// A database null reads as an empty string, so this getter does not return null.
				if (att.IsDBNull)
				{
					return string.Empty;
				}
				return att.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_INSPECTORNAME);
				// Null and empty input are both stored as an empty string, never as a database
				// null.
				if (!string.IsNullOrEmpty(value))
				{
					att.Value = value;
				}
				else
				{
					att.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of IS CLEANED.
		/// Type of ww_inspection(is_cleaned) is <c>Boolean</c>.
		/// </summary>
		/// <value>The value of IsCleaned.</value>
		[FeatureAttribute(ATTRIBUTE_IS_CLEANED)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_CLEANED)]
		public Boolean? IsCleaned
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_IS_CLEANED);
				return att.ValueNullableBool;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_IS_CLEANED);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of IS RUN OFF CAP ON.
		/// Type of ww_inspection(is_run_off_cap_on) is <c>Boolean</c>.
		/// </summary>
		/// <value>The value of IsRunOffCapOn.</value>
		[FeatureAttribute(ATTRIBUTE_IS_RUN_OFF_CAP_ON)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_RUN_OFF_CAP_ON)]
		public Boolean? IsRunOffCapOn
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_IS_RUN_OFF_CAP_ON);
				return att.ValueNullableBool;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_IS_RUN_OFF_CAP_ON);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of LENGTHOFINSPECTION.
		/// Type of ww_inspection(lengthofinspection) is <c>Double</c>.
		/// </summary>
		/// <value>The value of LengthOfInspection.</value>
		[FeatureAttribute(ATTRIBUTE_LENGTHOFINSPECTION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LENGTHOFINSPECTION)]
		public Double? LengthOfInspection
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_LENGTHOFINSPECTION);
				return att.ValueNullableDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_LENGTHOFINSPECTION);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of NAME NUMBER.
		/// Type of ww_inspection(name_number) is <c>String</c>.
		/// </summary>
		/// <value>The value of NameNumber.</value>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
		public string NameNumber
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				// As with InspectorName, a database null reads as an empty string.
				if (att.IsDBNull)
				{
					return string.Empty;
				}
				return att.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				// Null or empty input is stored as an empty string.
				if (!string.IsNullOrEmpty(value))
				{
					att.Value = value;
				}
				else
				{
					att.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of NARRATIVE.
		/// Type of ww_inspection(narrative) is <c>String</c>.
		/// </summary>
		/// <value>The value of Narrative.</value>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NARRATIVE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
		public string Narrative
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				// A database null reads as an empty string.
				if (att.IsDBNull)
				{
					return string.Empty;
				}
				return att.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				// Null or empty input is stored as an empty string.
				if (!string.IsNullOrEmpty(value))
				{
					att.Value = value;
				}
				else
				{
					att.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of REMARKS.
		/// Type of ww_inspection(remarks) is <c>String</c>.
		/// </summary>
		/// <value>The value of Remarks.</value>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_REMARKS)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REMARKS)]
		public string Remarks
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_REMARKS);
				// A database null reads as an empty string.
				if (att.IsDBNull)
				{
					return string.Empty;
				}
				return att.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_REMARKS);
				// Null or empty input is stored as an empty string.
				if (!string.IsNullOrEmpty(value))
				{
					att.Value = value;
				}
				else
				{
					att.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of TEMPERATURE.
		/// Type of ww_inspection(temperature) is <c>Int64</c>.
		/// </summary>
		/// <value>The value of Temperature.</value>
		[FeatureAttribute(ATTRIBUTE_TEMPERATURE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_TEMPERATURE)]
		public Int64? Temperature
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_TEMPERATURE);
				return att.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_TEMPERATURE);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of TIME.
		/// Type of ww_inspection(time) is <c>DateTime</c>.
		/// </summary>
		/// <value>The value of Time.</value>
		[FeatureAttribute(ATTRIBUTE_TIME)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_TIME)]
		public DateTime? Time
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_TIME);
				return att.ValueNullableDateTime;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_TIME);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of VIDEOARCHIVEREFERENCE.
		/// Type of ww_inspection(videoarchivereference) is <c>String</c>.
		/// </summary>
		/// <value>The value of VideoArchiveReference.</value>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_VIDEOARCHIVEREFERENCE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VIDEOARCHIVEREFERENCE)]
		public string VideoArchiveReference
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_VIDEOARCHIVEREFERENCE);
				// A database null reads as an empty string.
				if (att.IsDBNull)
				{
					return string.Empty;
				}
				return att.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_VIDEOARCHIVEREFERENCE);
				// Null or empty input is stored as an empty string.
				if (!string.IsNullOrEmpty(value))
				{
					att.Value = value;
				}
				else
				{
					att.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of WATER LEVEL.
		/// Type of ww_inspection(water_level) is <c>Double</c>.
		/// </summary>
		/// <value>The value of WaterLevel.</value>
		[FeatureAttribute(ATTRIBUTE_WATER_LEVEL)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WATER_LEVEL)]
		public Double? WaterLevel
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_WATER_LEVEL);
				return att.ValueNullableDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute att = Feature.Attributes.Get(ATTRIBUTE_WATER_LEVEL);
				if (value != null)
				{
					att.Value = value.Value;
				}
				else
				{
					att.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of IMPORTED FEATURE (1:M).
		/// Type of ww_imported_feature(fid) is <c>Int64</c>.
		/// ww_inspection(fid) is parent and ww_imported_feature(fid_inspection) is child in the realtion.
		/// </summary>
		/// <value>The value of ImportedFeature.</value>
		/// <exception cref="Exception">'ImportedFeature' class is related with an object in a memory mode, can not get this related objects.</exception>
		[NotNull]
		[ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<ImportedFeature> ImportedFeatures
		{
			get
			{
				// The collection is loaded once and cached until ClearFeatureCache resets it. In
				// memory mode it starts empty and is not read from the database.
				if (collectionImportedFeatures == null)
				{
					if (IsMemoryMode)
					{
						collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
					}
					else
					{
						// The children are the WW_IMPORTED_FEATURE rows whose FID_INSPECTION
						// equals this inspection's FID.
						collectionImportedFeatures = Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(
						    Connection, "WW_IMPORTED_FEATURE",
						    "FID_INSPECTION", this.FID);
					}
				}
				return collectionImportedFeatures;
			}
		}

		/// <summary>
		/// Gets or sets the value of INSPECTION COLLECTION (M:1).
		/// Type of ww_inspection_collection(fid) is <c>Int64</c>.
		/// ww_inspection(fid_inspection_collection) is child and ww_inspection_collection(fid) is parent in the realtion.
		/// </summary>
		/// <value>The value of InspectionCollection.</value>
		/// <exception cref="Exception">'InspectionCollection' class is related with an object in a memory mode, can not get this related objects.</exception>
		[CanBeNull]
		[ParentRelation("WW_INSPECTION_COLLECTION", "FID", "FID_INSPECTION_COLLECTION")]
		public InspectionData InspectionCollection
		{
			get
			{
				// Without a collection FID no lookup is made and null is returned.
				if (this.InspectionCollectionFID == null)
				{
					return null;
				}

				return Get<InspectionData>(
				    Connection, "WW_INSPECTION_COLLECTION",
				    this.InspectionCollectionFID.Value);
			}
		}

		/// <summary>
		/// Gets or sets the value of LOCATION (M:1).
		/// Type of ww_location(fid) is <c>Int64</c>.
		/// ww_inspection(fid_location) is child and ww_location(fid) is parent in the realtion.
		/// </summary>
		/// <value>The value of Location.</value>
		/// <exception cref="Exception">'Location' class is related with an object in a memory mode, can not get this related objects.</exception>
		[CanBeNull]
		[ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
		public Location Location
		{
			get
			{
				// Without a location FID no lookup is made and null is returned.
				if (this.LocationFID == null)
				{
					return null;
				}

				return Get<Location>(
				    Connection, "WW_LOCATION",
				    this.LocationFID.Value);
			}
		}

		/// <summary>
		/// Gets or sets the value of LEAKAGE TEST (1:M).
		/// Type of ww_leakage_test(fid) is <c>Int64</c>.
		/// ww_inspection(fid) is parent and ww_leakage_test(fid_inspection) is child in the realtion.
		/// </summary>
		/// <value>The value of LeakageTest.</value>
		/// <exception cref="Exception">'LeakageTest' class is related with an object in a memory mode, can not get this related objects.</exception>
		[NotNull]
		[ChildRelation("WW_LEAKAGE_TEST", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<LeakageTest> LeakageTests
		{
			get
			{
				// The collection is lazily loaded and cached. In memory mode it is an empty
				// collection not backed by the database.
				if (collectionLeakageTests == null)
				{
					if (IsMemoryMode)
					{
						collectionLeakageTests = new FeatureItemCollection<LeakageTest>(Connection);
					}
					else
					{
						collectionLeakageTests = Get<LeakageTest, FeatureItemCollection<LeakageTest>>(
						    Connection, "WW_LEAKAGE_TEST",
						    "FID_INSPECTION", this.FID);
					}
				}
				return collectionLeakageTests;
			}
		}

		/// <summary>
		/// Gets or sets the value of MANHOLE CLASSIFICATION (1:M).
		/// Type of ww_manhole_classification(fid) is <c>Int64</c>.
		/// ww_inspection(fid) is parent and ww_manhole_classification(fid_inspection) is child in the realtion.
		/// </summary>
		/// <value>The value of ManholeClassification.</value>
		/// <exception cref="Exception">'ManholeClassification' class is related with an object in a memory mode, can not get this related objects.</exception>
		[NotNull]
		[ChildRelation("WW_MANHOLE_CLASSIFICATION", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<ManholeClassification> ManholeClassifications
		{
			get
			{
				// The collection is lazily loaded and cached. In memory mode it is an empty
				// collection not backed by the database.
				if (collectionManholeClassifications == null)
				{
					if (IsMemoryMode)
					{
						collectionManholeClassifications = new FeatureItemCollection<ManholeClassification>(Connection);
					}
					else
					{
						collectionManholeClassifications = Get<ManholeClassification, FeatureItemCollection<ManholeClassification>>(
						    Connection, "WW_MANHOLE_CLASSIFICATION",
						    "FID_INSPECTION", this.FID);
					}
				}
				return collectionManholeClassifications;
			}
		}

		/// <summary>
		/// Gets or sets the value of MANHOLE OBSERVE (1:M).
		/// Type of ww_manhole_observation(fid) is <c>Int64</c>.
		/// ww_inspection(fid) is parent and ww_manhole_observation(fid_inspection) is child in the realtion.
		/// </summary>
		/// <value>The value of ManholeObservation.</value>
		/// <exception cref="Exception">'ManholeObservation' class is related with an object in a memory mode, can not get this related objects.</exception>
		[NotNull]
		[ChildRelation("WW_MANHOLE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<ManholeObservation> ManholeObservations
		{
			get
			{
				// The collection is cached after the first read. GetObservations and IsLatest
				// reuse this cached list, so they see the rows loaded at that point.
				if (collectionManholeObservations == null)
				{
					if (IsMemoryMode)
					{
						collectionManholeObservations = new FeatureItemCollection<ManholeObservation>(Connection);
					}
					else
					{
						collectionManholeObservations = Get<ManholeObservation, FeatureItemCollection<ManholeObservation>>(
						    Connection, "WW_MANHOLE_OBSERVE",
						    "FID_INSPECTION", this.FID);
					}
				}
				return collectionManholeObservations;
			}
		}

		/// <summary>
		/// Gets or sets the value of SECTION CLASSIFICATION (1:M).
		/// Type of ww_section_classification(fid) is <c>Int64</c>.
		/// ww_inspection(fid) is parent and ww_section_classification(fid_inspection) is child in the realtion.
		/// </summary>
		/// <value>The value of SectionClassification.</value>
		/// <exception cref="Exception">'SectionClassification' class is related with an object in a memory mode, can not get this related objects.</exception>
		[NotNull]
		[ChildRelation("WW_SECTION_CLASSIFICATION", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<SectionClassification> SectionClassifications
		{
			get
			{
				if (collectionSectionClassifications == null)
				{
					if (IsMemoryMode)
					{
						collectionSectionClassifications = new FeatureItemCollection<SectionClassification>(Connection);
					}
					else
					{
						collectionSectionClassifications = Get<SectionClassification, FeatureItemCollection<SectionClassification>>(
						    Connection, "WW_SECTION_CLASSIFICATION",
						    "FID_INSPECTION", this.FID);
					}
				}
				return collectionSectionClassifications;
			}
		}

		/// <summary>
		/// Gets or sets the value of SECTION OBSERVE (1:M).
		/// Type of ww_section_observation(fid) is <c>Int64</c>.
		/// ww_inspection(fid) is parent and ww_section_observation(fid_inspection) is child in the realtion.
		/// </summary>
		/// <value>The value of SectionObservation.</value>
		/// <exception cref="Exception">'SectionObservation' class is related with an object in a memory mode, can not get this related objects.</exception>
		[NotNull]
		[ChildRelation("WW_SECTION_OBSERVE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<SectionObservation> SectionObservations
		{
			get
			{
				// The collection is lazily loaded and cached. ClearFeatureCache in this class
				// resets it explicitly.
				if (collectionSectionObservations == null)
				{
					if (IsMemoryMode)
					{
						collectionSectionObservations = new FeatureItemCollection<SectionObservation>(Connection);
					}
					else
					{
						collectionSectionObservations = Get<SectionObservation, FeatureItemCollection<SectionObservation>>(
						    Connection, "WW_SECTION_OBSERVE",
						    "FID_INSPECTION", this.FID);
					}
				}
				return collectionSectionObservations;
			}
		}

		/// <summary>
		/// Gets or sets the value of SITE OBSERVE (1:M).
		/// Type of ww_site_observation(fid) is <c>Int64</c>.
		/// ww_inspection(fid) is parent and ww_site_observation(fid_inspection) is child in the realtion.
		/// </summary>
		/// <value>The value of WWSiteObservation.</value>
		/// <exception cref="Exception">'WWSiteObservation' class is related with an object in a memory mode, can not get this related objects.</exception>
		[NotNull]
				[ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<WWSiteObservation> SiteObservations
		{
			get
			{
				// The collection is cached after the first read. GetObservations filters it by
				// FeatureFID.
				if (collectionSiteObservations == null)
				{
					if (IsMemoryMode)
					{
						collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
					}
					else
					{
						collectionSiteObservations = Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(
						    Connection, "WW_SITE_OBSERVE",
						    "FID_INSPECTION", this.FID);
					}
				}
				return collectionSiteObservations;
			}
		}

		#endregion

		#region Public const definition
		/// <summary>
		/// The Feature Class name, "WW_INSPECTION".
		/// </summary>
		public const string FEATURE_CLASS_NAME = "WW_INSPECTION";

		#region attribute name definition
		/// <summary>
		/// Attribute name: "DATE_INSPECTION".
		/// Type of DATE_INSPECTION is <c>DateTime</c>.
		/// </summary>
		public const string ATTRIBUTE_DATE_INSPECTION = "DATE_INSPECTION";

		/// <summary>
		/// Attribute name: "FID_INSPECTION_COLLECTION".
		/// Type of FID_INSPECTION_COLLECTION is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_FID_INSPECTION_COLLECTION = "FID_INSPECTION_COLLECTION";

		/// <summary>
		/// Attribute name: "FID_LOCATION".
		/// Type of FID_LOCATION is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";

		/// <summary>
		/// Attribute name: "ID_AMBIENT_AIR".
		/// Type of ID_AMBIENT_AIR is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_AMBIENT_AIR = "ID_AMBIENT_AIR";

		/// <summary>
		/// Attribute name: "ID_HOR_REF_POINT".
		/// Type of ID_HOR_REF_POINT is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_HOR_REF_POINT = "ID_HOR_REF_POINT";

		/// <summary>
		/// Attribute name: "ID_INSPECTION_DIRECTION".
		/// Type of ID_INSPECTION_DIRECTION is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_INSPECTION_DIRECTION = "ID_INSPECTION_DIRECTION";

		/// <summary>
		/// Attribute name: "ID_INSPECTION_PROCEDURE".
		/// Type of ID_INSPECTION_PROCEDURE is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_INSPECTION_PROCEDURE = "ID_INSPECTION_PROCEDURE";

		/// <summary>
		/// Attribute name: "ID_INSPECTION_TYPE".
		/// Type of ID_INSPECTION_TYPE is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_INSPECTION_TYPE = "ID_INSPECTION_TYPE";

		/// <summary>
		/// Attribute name: "ID_PHOTOSTORAGEMEDIUM".
		/// Type of ID_PHOTOSTORAGEMEDIUM is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_PHOTOSTORAGEMEDIUM = "ID_PHOTOSTORAGEMEDIUM";

		/// <summary>
		/// Attribute name: "ID_PIPING_TYPE".
		/// Type of ID_PIPING_TYPE is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_PIPING_TYPE = "ID_PIPING_TYPE";

		/// <summary>
		/// Attribute name: "ID_REF_POINT_POSITION".
		/// Type of ID_REF_POINT_POSITION is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_REF_POINT_POSITION = "ID_REF_POINT_POSITION";

		/// <summary>
		/// Attribute name: "ID_VER_REF_POINT".
		/// Type of ID_VER_REF_POINT is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_VER_REF_POINT = "ID_VER_REF_POINT";

		/// <summary>
		/// Attribute name: "ID_VIDEO_REFERENCE".
		/// Type of ID_VIDEO_REFERENCE is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_VIDEO_REFERENCE = "ID_VIDEO_REFERENCE";

		/// <summary>
		/// Attribute name: "ID_VIDEOSTORAGEMEDIUM".
		/// Type of ID_VIDEOSTORAGEMEDIUM is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_VIDEOSTORAGEMEDIUM = "ID_VIDEOSTORAGEMEDIUM";

		/// <summary>
		/// Attribute name: "ID_WATERDRAINAGE".
		/// Type of ID_WATERDRAINAGE is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_WATERDRAINAGE = "ID_WATERDRAINAGE";

		/// <summary>
		/// Attribute name: "ID_WEATHER_TYPE".
		/// Type of ID_WEATHER_TYPE is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_ID_WEATHER_TYPE = "ID_WEATHER_TYPE";

		/// <summary>
		/// Attribute name: "IDCONTRACT".
		/// Type of IDCONTRACT is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_IDCONTRACT = "IDCONTRACT";

		/// <summary>
		/// Attribute name: "INSPECTION_GROUP".
		/// Type of INSPECTION_GROUP is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_INSPECTION_GROUP = "INSPECTION_GROUP";

		/// <summary>
		/// Attribute name: "INSPECTORNAME".
		/// Type of INSPECTORNAME is <c>String</c>.
		/// </summary>
		public const string ATTRIBUTE_INSPECTORNAME = "INSPECTORNAME";

		/// <summary>
		/// Attribute name: "IS_CLEANED".
		/// Type of IS_CLEANED is <c>Boolean</c>.
		/// </summary>
		public const string ATTRIBUTE_IS_CLEANED = "IS_CLEANED";

		/// <summary>
		/// Attribute name: "IS_RUN_OFF_CAP_ON".
		/// Type of IS_RUN_OFF_CAP_ON is <c>Boolean</c>.
		/// </summary>
		public const string ATTRIBUTE_IS_RUN_OFF_CAP_ON = "IS_RUN_OFF_CAP_ON";

		/// <summary>
		/// Attribute name: "LENGTHOFINSPECTION".
		/// Type of LENGTHOFINSPECTION is <c>Double</c>.
		/// </summary>
		public const string ATTRIBUTE_LENGTHOFINSPECTION = "LENGTHOFINSPECTION";

		/// <summary>
		/// Attribute name: "NAME_NUMBER".
		/// Type of NAME_NUMBER is <c>String</c>.
		/// </summary>
		public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

		/// <summary>
		/// Attribute name: "NARRATIVE".
		/// Type of NARRATIVE is <c>String</c>.
		/// </summary>
		public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

		/// <summary>
		/// Attribute name: "REMARKS".
		/// Type of REMARKS is <c>String</c>.
		/// </summary>
		public const string ATTRIBUTE_REMARKS = "REMARKS";

		/// <summary>
		/// Attribute name: "TEMPERATURE".
		/// Type of TEMPERATURE is <c>Int64</c>.
		/// </summary>
		public const string ATTRIBUTE_TEMPERATURE = "TEMPERATURE";

		/// <summary>
		/// Attribute name: "TIME".
		/// Type of TIME is <c>DateTime</c>.
		/// </summary>
		public const string ATTRIBUTE_TIME = "TIME";

		/// <summary>
		/// Attribute name: "VIDEOARCHIVEREFERENCE".
		/// Type of VIDEOARCHIVEREFERENCE is <c>String</c>.
		/// </summary>
		public const string ATTRIBUTE_VIDEOARCHIVEREFERENCE = "VIDEOARCHIVEREFERENCE";

		/// <summary>
		/// Attribute name: "WATER_LEVEL".
		/// Type of WATER_LEVEL is <c>Double</c>.
		/// </summary>
		public const string ATTRIBUTE_WATER_LEVEL = "WATER_LEVEL";

		#endregion
		#endregion

		#region Check the type
		/// <summary>
		/// Check whether the feature class of argumented feature is "WW_INSPECTION".
		/// </summary>
		/// <param name="featureClass">the feature class.</param>
		/// <returns>If the feature class' name is "WW_INSPECTION", it returns true; otherwise, it returns false.</returns>
		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{
			// The comparison is ordinal and case-sensitive, so a name differing only in case is
			// not accepted.
			return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}

		/// <summary>
		/// Check whether the feature's feature class is "WW_INSPECTION".
		/// </summary>
		/// <param name="feature">the checked feature.</param>
		/// <returns>If the feature's feature class is "WW_INSPECTION", it returns true; otherwise, it returns false.</returns>
		public static bool IsValidFeature(Feature feature)
		{
			// A null feature gives false rather than an exception, so this can be used as a plain
			// filter.
			if (feature == null)
			{
				logger.Debug("argument is null");
				return false;
			}
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			// The check uses the same exact ordinal name match as IsValidFeatureClass.
			return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}
		#endregion
	}
}
