using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Profile.API {
	/// <summary>
	/// Axis of a profile
	/// </summary>
	public class ProfileAxis : LineStringFeatureItem {
		#region Feature Class and Field Names
		/// <summary>
		/// Name of the feature class
		/// </summary>
		public const string FEATURE_CLASS_NAME = "TB_PROFILE_AXIS";

		/// <summary>
		/// Name of the auto_created attribute (boolean)
		/// </summary>
		public const string ATTRIBUTE_AUTO_CREATED = "AUTO_CREATED";

		/// <summary>
		/// Name of the profile fid attribute (long)
		/// </summary>
		public const string ATTRIBUTE_FID_PROFILE = "FID_PROFILE";
		#endregion

		/// <summary>
		/// Creates an instance out of the given base <paramref name="feature"/>
		/// </summary>
		/// <param name="feature">Feature for the profile axis</param>
		/// <exception cref="WrongFeatureClassException">Is thrown when the feature is not from the needed feature class</exception>
		public ProfileAxis(Data.Feature feature)
			: base(feature) {
		}

		/// <summary>
		/// Decides if it is the right kind of feature class for this feature item
		/// </summary>
		protected override bool IsValidFeatureClass(FeatureClass featureClass) {
			// Only features of TB_PROFILE_AXIS are accepted; the comparison is exact and
			// case-sensitive, unlike the case-insensitive name checks in ProfileManager.
			return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, System.StringComparison.InvariantCulture);
		}

		/// <summary>
		/// auto_created attribute
		/// </summary>
		public bool? AutoCreated {
			get {
				Data.Attribute attribute = this.Feature.Attributes[ATTRIBUTE_AUTO_CREATED];
				// A database NULL is returned as null rather than false, so callers can tell
				// "never set" apart from an explicit false.
				return attribute.IsDBNull ? (bool?)null : attribute.ValueBool;
			}
			set {
				Data.Attribute attribute = this.Feature.Attributes[ATTRIBUTE_AUTO_CREATED];
				if (value.HasValue) {
					attribute.Value = value.Value;
				} else {
					// Clearing the value writes a database NULL instead of false, which keeps the
					// getter round-trip symmetric.
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		/// ProfileFID attribute
		/// </summary>
		public long? ProfileFID {
			get {
				Data.Attribute attribute = this.Feature.Attributes[ATTRIBUTE_FID_PROFILE];
				// A database NULL maps to null, so an axis without a profile never reports FID 0.
				return attribute.IsDBNull ? (long?)null : attribute.ValueLong;
			}
			set {
				Data.Attribute attribute = this.Feature.Attributes[ATTRIBUTE_FID_PROFILE];
				if (value.HasValue) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		/// The profile the axis is related to (defined by the ProfileFID)
		/// </summary>
		[ParentRelation("TB_PROFILE", "FID")]
		public Profile Profile {
			get {
				// With no ProfileFID there is no lookup and the result is null; otherwise the
				// profile is fetched by FID from TB_PROFILE on each access.
				return this.ProfileFID.HasValue ? FeatureItem.Get<Profile>(Connection, "TB_PROFILE", this.ProfileFID.Value) : null;
			}
		}
	}
}
