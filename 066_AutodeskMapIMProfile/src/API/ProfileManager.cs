using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Profile.Properties;

namespace Autodesk.Map.IM.Profile.API {
	/// <summary>
	/// Manager for all the Profile operations.
	/// </summary>
	public class ProfileManager {
		#region Field Members
		/// <summary>
		/// The database connection used for all operations in this manager
		/// </summary>
		private readonly TBConnection connectionField;
		/// <summary>
		/// Holds the map that bounding boxes are drawn on and erased from.
		/// </summary>
		private readonly Document documentField;
		/// <summary>
		/// Ids of the native map entities for the last drawn bounding box; each new draw replaces
		/// them, so only the latest box can be erased.
		/// </summary>
		private long[] boundingBoxIds;
		/// <summary>
		/// Color index passed to the map for every bounding box this manager draws.
		/// </summary>
		private const int color = 1;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ProfileManager"/> class.
		/// This constructor is used to initialize all class members.
		/// </summary>
		/// <param name="document">Document that should be profiled</param>
		/// <exception cref="ArgumentNullException">Is thrown when either the document or the connection is null</exception>
		public ProfileManager(Document document) {
			// A document without a connection is rejected as well, because every operation here
			// goes through that connection.
			if (document == null || document.Connection == null) {
				throw new ArgumentNullException(Autodesk.Map.IM.Profile.Properties.Resources.ConnectionIsNullExceptionMessage);
			}
			this.documentField = document;
			this.connectionField = document.Connection;
			this.boundingBoxIds = null;
		}
		#endregion

		#region Create Profile Axis

		/// <summary>
		/// Creates profile axis feature and insert it into the database
		/// </summary>
		public ProfileAxis CreateProfileAxis() {
			ProfileAxis profileAxis = FeatureItem.CreateNew<ProfileAxis>(this.connectionField, ProfileAxis.FEATURE_CLASS_NAME);
			String message = String.Empty;
			//check if user has inserting privileges
			if (profileAxis.FeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Insert, out message)) {
				profileAxis.Insert();
				return profileAxis;
			}
			
			// The server version string is used as the message box caption.
			MessageBox.Show(message, this.connectionField.ServerVersion, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return null;
		}
		#endregion

		#region CreateProfile
		/// <summary>
		/// Creates an in-memory profile by using the parameter values. Call ProfileAxis.Insert() and Profile.Insert() afterwards to store the
		/// new profile in the database.
		/// </summary>
		/// <param name="origin">The origin of the profile.</param>
		/// <param name="definition">The definition that describes the profile</param>
		/// <param name="axis">Represents a line through all the features or the path that was described by the user</param>
		/// <param name="mainFeatures">The features that defined the profile.</param>
		/// <returns>Profile or null</returns>
		public Profile CreateProfile(Feature origin, Definition definition, ProfileAxis axis,  FeatureList mainFeatures) {
			// The bounding box handler is passed in so that a calculated box is drawn on this
			// manager's map.
			return new Profile(origin, axis, definition, mainFeatures, ProfileBoundingBoxCalculatedHandler);
		}

		#endregion

		#region CreateProfileFeature
		/// <summary>
		/// Creates a new feature in the TB_PROFILE feature class with the passed values.
		/// To insert all this values into the database insert method has to be called.
		/// </summary>
		/// <remarks>The parameter <code>originFID</code> has to be known when this function is called. Therefor the profile feature class has to be created and saved before.</remarks>
		/// <returns>Feature of the created profile</returns>
		public Profile CreateProfileFeature(string userID, string title, string definitionID, double heightScaleFactor, double lengthScaleFactor, double originHeight, double originDistance) {
			FeatureClass profileFeatureClass = this.connectionField.FeatureClasses["TB_PROFILE"];
			String message = String.Empty;
			//check if user is allowed to insert new features
			if (profileFeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Insert, out message)) {
				Feature feature = profileFeatureClass.CreateFeature();
				Profile profile = new Profile(feature);
				profile.UserID = userID;
				profile.Title = title;
				profile.ProfileDefinitionID = definitionID;
				profile.HeightScaleFactor = heightScaleFactor;
				profile.LengthScaleFactor = lengthScaleFactor;
				profile.OriginHeight = originHeight;
				// The handler is attached before the remaining fields and the insert, so a box
				// calculated during those steps is drawn.
				profile.BoundingBoxCalculated += new EventHandler<Profile.BoundingBoxCalculatedEventArgs>(ProfileBoundingBoxCalculatedHandler);
				profile.OriginDistance = originDistance;
				profile.Insert();
				return profile;
			}
			
			MessageBox.Show(message, this.connectionField.ServerVersion, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return null;
		}

		#endregion

		#region Load Profile

		/// <summary>
		/// Load the profile information from the server by using the given origin feature
		/// </summary>
		public Profile LoadByOrigin(Feature origin) {
			return new Profile(origin);
		}

		/// <summary>
		/// Load the profile information from the server by using a fid of the origin feature
		/// </summary>
		public Profile LoadByOriginID(long originID) {
			FeatureClass originFC = this.connectionField.FeatureClasses["TB_PROFILE"];
			// Throws when no profile has this FID instead of returning null, so callers always get
			// a profile or an exception.
			Feature origin = originFC.GetFeature(originID, true, false);
			if (origin == null) {
				throw new FeatureClassNotFoundException(Autodesk.Map.IM.Profile.Properties.Resources.SpecifiedProfileDoesnotExistExceptionMessage);
			}
			return new Profile(origin);
		}

		/// <summary>
		/// Load the profile information from the server by using one of the profile features
		/// </summary>
		/// <param name="profileFeature">One of the features from that profile, for example the axis</param>
		public Profile LoadByProfileFeature(Feature profileFeature) {
			return LoadByProfileFeatureID(profileFeature.FeatureClass, profileFeature.FID);
		}

		/// <summary>
		/// Load the profile information from the server by using one of the profile features
		/// </summary>
		/// <param name="profileFeatureClass">Feature class of the profile feature (one of the ones from that profile)</param>
		/// <param name="profileFeatureID">ID of the feature for a profile</param>
		public Profile LoadByProfileFeatureID(FeatureClass profileFeatureClass, long profileFeatureID) {
			Profile profile = null;
			Feature profileFeature = profileFeatureClass.GetFeature(profileFeatureID);
			if (profileFeature != null) {
				// Reads FID_PROFILE directly, so the feature class must have that attribute; a
				// NULL value is not checked here.
				long FIDprofile = profileFeature.Attributes[ProfileAxis.ATTRIBUTE_FID_PROFILE].ValueLong;
				profile = LoadByOriginID(FIDprofile);
			}
			return profile;
		}
		#endregion

		#region Modify Profile
		/// <summary>
		/// Modify a profile
		/// </summary>
		/// <param name="profile">Profile with updated values</param>
		/// <param name="axis">Axis feature client-side object</param>
		/// <param name="mainFeatures">Main features of the profile</param>
		/// <param name="redraw">Determines if the profile has to be drawn again</param>
		/// <param name="withStatusForm">Determines if a status form should be used when saving and deleting features for the profile</param>
		/// <returns>True when the profile was modified, false otherwise (if the user does not have the required privileges)</returns>
		public bool ModifyProfile(Profile profile, ProfileAxis axis, ICollection<Feature> mainFeatures, bool redraw, bool withStatusForm) {
			// Both the profile and its axis must allow updates; otherwise nothing is changed and
			// false is returned.
			if (!((Table)profile.FeatureClass).IsDatabaseOperationAllowed(PrivilegeType.Update) ||
				!((Table)axis.FeatureClass).IsDatabaseOperationAllowed(PrivilegeType.Update)) return false;

			// Only an existing profile with an origin point and main features has generated
			// features to remove before they are rebuilt.
			if (profile.OriginPoint != null && profile.MainFeatures.Count > 0) {	//profile already exist -> delete all profile features
				DeleteAllRelatedByProfile(profile, withStatusForm);
			}

			// The axis is linked to the profile before either is updated, so the stored axis
			// already refers to this profile.
			axis.ProfileFID = profile.FID;
			profile.ProfileAxis = axis;
			// The selection is replaced with the given features rather than added to.
			profile.SelectedMainFeatures.Clear();
			foreach (Feature mainFeature in mainFeatures) {
				profile.SelectedMainFeatures.Add(mainFeature);
			}
			axis.Update();
			profile.Update();
			// The new features are built in memory here and written to the database only when
			// redraw is true.
			profile.CreateProfileFeatures();	//create all the new profile features
			if (redraw) {
				DrawProfile(profile, withStatusForm);	//save all the profile features into the database
			}
			return true;
		}
		#endregion

		#region Draw Profile
		/// <summary>
		/// Saves all the features for a profile into the database.
		/// </summary>
		/// <param name="profile">The profile.</param>
		/// <param name="withStatusForm">Determines if a StatusForm should be used for this operation</param>
		public bool DrawProfile(Profile profile, bool withStatusForm) {
			bool drawProfile = false;
			if (withStatusForm) {
				try {
					using (StatusForm<Profile> statusForm = new StatusForm<Profile>(SaveProfileBackgroundJob)) {
						statusForm.Type = ProgressBarType.ContinuousProgressBar;
						statusForm.Parameters = new Profile[] { profile };
						statusForm.CancelButtonVisible = false;
						int max = 0;
						// The progress maximum is the total feature count, not the number of
						// classes: for example, lists of 3 and 5 features plus 2 sub features give
						// 10 steps.
						foreach (FeatureList featureList in profile.AllFeaturesWithoutSub.Values) {
							max = max + featureList.Count;
						}
						max = max + profile.CalculateSubFeaturesCount();
						statusForm.Maximum = max;
						statusForm.ShowDialog();
						drawProfile = true;
					}
					// The bounding box is erased only after the dialog closes; if the job throws,
					// the box stays on the map.
					EraseBoundingBox();
				} catch (Autodesk.Map.IM.Forms.Desktop.StatusFormException statusFormException) {
					if (statusFormException.InnerException != null) {
						// The job's own exception is rethrown so callers see the real failure
						// instead of the status form wrapper.
						throw statusFormException.InnerException;
					}
					throw;
				}
			} else {
				SaveProfileBackgroundJob(null, new Profile[] { profile });
				EraseBoundingBox();
				drawProfile = true;
			}
			return drawProfile;
		}
		#endregion

		#region Delete Profile
		/// <summary>
		/// Deletes a profile
		/// </summary>
		/// <param name="profile">Profile</param>
		/// <param name="withStatusForm">Should a status forms be used to show the process</param>
		public void DeleteProfile(Profile profile, bool withStatusForm) {
			if (profile.OriginPoint != null && profile.MainFeatures.Count > 0) {	//profile already exist -> delete all profile features
				DeleteAllRelatedByProfile(profile, withStatusForm);
				if (profile.AllFeaturesWithoutSub.Count > 0 || profile.SubFeatures.Count > 0) {
					return;
				}
			}
			// Generated features go first, then the axis, then the profile row. If a lock or role
			// check stops the generated feature deletion, nothing more is deleted; if it stops the
			// axis deletion, the profile row is still deleted.
			DeleteAxisFeatureByProfile(profile);
			profile.Delete();
		}

		/// <summary>
		/// Deletes all profile features and the profile itself.
		/// </summary>
		/// <param name="profileFeature">One of the profile features</param>
		public void DeleteByProfileFeature(Feature profileFeature) {
			Profile profile = LoadByProfileFeature(profileFeature);
			if (profile != null) {
				// Always deletes with a status form shown.
				DeleteProfile(profile, true);
			}
		}

		/// <summary>
		/// Deletes all profile features and the profile itself.
		/// </summary>
		/// <param name="profileFeatureClass">Feature class of the profile feature (one of the ones from that profile)</param>
		/// <param name="profileFeatureID">ID of the feature for a profile</param>
		public void DeleteByProfileFeatureID(FeatureClass profileFeatureClass, long profileFeatureID) {
			Profile profile = LoadByProfileFeatureID(profileFeatureClass, profileFeatureID);
			if (profile != null) {
				DeleteProfile(profile, true);
			}
		}

		/// <summary>
		/// Delete all profile features from the database for a specified profile.
		/// </summary>
		/// <param name="display">Status bar display which shows the current deleting process</param>
		/// <param name="profile">Specified profile</param>
		internal static void DeleteProfileFeaturesByProfile(Profile profile, IStatusDisplay display) {
			// Sub features are found through the profile features, so they are loaded before
			// those are cleared below.
			_ = profile.SubFeatures;
			// Main and sub feature collections are handled separately. Any check that fails shows
			// a message and returns, leaving that class and all later ones undeleted and the
			// collection not cleared.
			if (profile.AllFeaturesWithoutSub.Count > 0) {
				foreach (KeyValuePair<FeatureClass, FeatureList> pair in profile.AllFeaturesWithoutSub) {
					if (display != null) {
						display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.DropingFeaturesStatusMessage, pair.Key.Caption);
						display.PerformStep();
					}
					//check mopa role
					if (!pair.Key.ModifiableInSelectedJob) {
						MessageBox.Show(
							string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Profile.Properties.Resources.FeatureClassNotModifiable, pair.Key.Name),
							Config.ProductInfo.CurrentProductName,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					//check anno lock
					if (!pair.Key.ReadOnly) {
						// In a job-enabled class a single locked feature aborts the class before
						// anything in it is deleted, so a class is either fully deleted or
						// untouched.
						if (pair.Key.IsJobEnabled) {
							FeatureList featureList = new FeatureList();
							foreach (Feature feature in pair.Value) {
								if (feature.Locked) {
									MessageBox.Show(
										string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Profile.Properties.Resources.FeatureClassNotModifiable, pair.Key.Name),
										Config.ProductInfo.CurrentProductName,
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									return;
								}
								featureList.Add(feature);
							}
							if (featureList.Count > 0) {
								pair.Key.DeleteFeatures(featureList.FIDs);
							}	
						} else {
							// Classes that are not job-enabled have no lock check, and all their
							// features are deleted at once.
							pair.Key.DeleteFeatures(pair.Value.FIDs);
						}
					}
				}
				// Cleared only when every class passed, so an aborted run keeps the in-memory
				// lists for a retry.
				profile.AllFeaturesWithoutSub.Clear();
			}

			if (profile.SubFeatures.Count > 0) {
				foreach (KeyValuePair<FeatureClass, FeatureList> pair in profile.SubFeatures) {
					if (display != null) {
						display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.DropingFeaturesStatusMessage, pair.Key.Caption);
						display.PerformStep();
					}
					//check mopa role
					if (!pair.Key.ModifiableInSelectedJob) {
						MessageBox.Show(
							string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Profile.Properties.Resources.FeatureClassNotModifiable, pair.Key.Name),
							Config.ProductInfo.CurrentProductName,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					//check anno lock
					if (!pair.Key.ReadOnly) {
						if (pair.Key.IsJobEnabled) {
							FeatureList featureList = new FeatureList();
							foreach (Feature feature in pair.Value) {
								if (feature.Locked) {
									MessageBox.Show(
										string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Profile.Properties.Resources.FeatureClassNotModifiable, pair.Key.Name),
										Config.ProductInfo.CurrentProductName,
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									return;
								}
								featureList.Add(feature);
							}
							if (featureList.Count > 0) {
								pair.Key.DeleteFeatures(featureList.FIDs);
							}	
						} else {
							pair.Key.DeleteFeatures(pair.Value.FIDs);
						}
					}
				}
				// Cleared only when every sub feature class passed its checks.
				profile.SubFeatures.Clear();
			}
		}

		/// <summary>
		/// Delete the axis feature from the TB_PROFILE_AXIS feature class with delivered FIDProfile.
		/// </summary>
		/// <param name="profile">The afected profile.</param>
		public static void DeleteAxisFeatureByProfile(Profile profile) {
			FeatureClass axisFC = profile.Connection.FeatureClasses["TB_PROFILE_AXIS"];
			//check mopa role
			if (axisFC.ReadOnly || !axisFC.ModifiableInSelectedJob) {
				MessageBox.Show(
					string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Profile.Properties.Resources.FeatureClassNotModifiable, axisFC.Name),
					Config.ProductInfo.CurrentProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			// Every axis whose FID_PROFILE equals this profile's FID is deleted, not just the one
			// held by the profile.
			FeatureItemCollection<ProfileAxis> axisFeatures = FeatureItem.Get<ProfileAxis, FeatureItemCollection<ProfileAxis>>(profile.Connection, ProfileAxis.FEATURE_CLASS_NAME, ProfileAxis.ATTRIBUTE_FID_PROFILE, profile.FID);

			//profile already exist. delete profile axis
			foreach (IFeatureItem axisFeature in axisFeatures) {
				ProfileAxis profileAxisFeature = (ProfileAxis)axisFeature;
				//check annolock
				if (axisFC.IsJobEnabled && profileAxisFeature.Feature.Locked) {
					MessageBox.Show(
						string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.Profile.Properties.Resources.FeatureClassNotModifiable, axisFC.Name),
						Config.ProductInfo.CurrentProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				profileAxisFeature.Delete();
			}
		}

		/// <summary>
		/// Deletes all profile featurs from the database for a specified profile
		/// </summary>
		internal void DeleteAllRelatedByProfile(Profile profile, bool withStatusForm) {
			if (withStatusForm) {
				try {
					using (StatusForm<Profile> statusForm = new StatusForm<Profile>(DeleteProfileBackgroundJob)) {
						statusForm.Type = ProgressBarType.ContinuousProgressBar;
						statusForm.Parameters = new Profile[] { profile };
						statusForm.CancelButtonVisible = false;
						// This counts classes, not features, which matches the one step per class
						// taken by the delete job.
						statusForm.Maximum = profile.AllFeaturesWithoutSub.Values.Count + profile.SubFeatures.Values.Count;
						statusForm.ShowDialog();
					}
				} catch (Autodesk.Map.IM.Forms.Desktop.StatusFormException statusFormException) {
					if (statusFormException.InnerException != null) {
						throw statusFormException.InnerException;
					}
					throw;
				}
			} else {
				DeleteProfileBackgroundJob(null, new Profile[] { profile });
			}
		}
		#endregion

		#region BoundingBox

		/// <summary>
		/// Draw a bounding box around the profile
		/// </summary>
		private void DrawBoundingBox(Polygon boundingBox, System.Int32 boundingColor) {
			boundingBoxIds = documentField.Map.DrawNativeEntityPolygon(boundingBox, boundingColor);
		}

		/// <summary>
		/// Erase the bounding box around the profile
		/// </summary>
		private void EraseBoundingBox() {
			// Erases only the ids of the last drawn box; if none was drawn the ids are still null.
			documentField.Map.EraseNativeEntities(boundingBoxIds);
		}
		#endregion

		#region BelongToSomeProfile
		/// <summary>
		/// Check if a feature belongs to an existing profile. This method checks only the FID_PROFILE field of the feature,
		/// not the profile definition for exact matches of the data.
		/// </summary>
		public bool BelongToSomeProfile(Feature feature) {
			bool belongsToSomeProfile = false;
			// A TB_PROFILE feature always counts as belonging to a profile.
			if (string.Equals(feature.FeatureClass.Name, "TB_PROFILE", System.StringComparison.InvariantCultureIgnoreCase)) {
				belongsToSomeProfile = true;
			} else if (string.Equals(feature.FeatureClass.Name, "TB_PROFILE_AXIS", System.StringComparison.InvariantCultureIgnoreCase)) {
				// For an axis a non-null FID_PROFILE is enough, without checking that the profile
				// exists.
				if (!feature.Attributes.IsDBNull(ProfileAxis.ATTRIBUTE_FID_PROFILE)) {
					belongsToSomeProfile = true;
				}
			} else {
				if (feature.Attributes.Contains(ProfileAxis.ATTRIBUTE_FID_PROFILE)) {
					if (!feature.Attributes[ProfileAxis.ATTRIBUTE_FID_PROFILE].IsDBNull) {
						FeatureClass profileFC = this.connectionField.FeatureClasses["TB_PROFILE"];
						if (profileFC != null) {
							// Other features count only if the referenced profile row actually
							// exists.
							Feature profileFeature = profileFC.GetFeature(feature.Attributes[ProfileAxis.ATTRIBUTE_FID_PROFILE].ValueLong);
							if (profileFeature != null) {
								belongsToSomeProfile = true;
							}
						}
					}
				}
			}
			return belongsToSomeProfile;
		}
		#endregion

		#region GetActivatedProfileDefinitions

		/// <summary>
		/// Retrieves all activated profile definitions from the profile definition table
		/// </summary>
		/// <returns>A list of ProfileDefinitions</returns>
		public List<Definition> GetActivatedProfileDefinitions() {
			DefinitionDao<Definition> definitionDao = new DefinitionDao<Definition>(connectionField);
			// Passing false to LoadAll is how this method limits the result to activated
			// definitions.
			return definitionDao.LoadAll(false);
		}

		/// <summary>
		/// Load profile information for profiled selected feature
		/// </summary>
		public Profile Load(Feature feature) {
			Profile profile = null;
			if (string.Equals(feature.FeatureClass.Name, "TB_PROFILE_AXIS", System.StringComparison.InvariantCultureIgnoreCase)) {
				if (!feature.Attributes.IsDBNull(ProfileAxis.ATTRIBUTE_FID_PROFILE)) {
					profile = LoadByOriginID(feature.Attributes[ProfileAxis.ATTRIBUTE_FID_PROFILE].ValueLong);
				}
			} else if (string.Equals(feature.FeatureClass.Name, "TB_PROFILE", System.StringComparison.InvariantCultureIgnoreCase)) {
				// For a TB_PROFILE feature its own FID is the profile id.
				profile = LoadByOriginID(feature.FID);
			} else {
				// Any other feature is resolved through its FID_PROFILE attribute.
				profile = LoadByProfileFeature(feature);
			}
			return profile;
		}
		#endregion

		#region Private methods
		#region BackgroundJobs
		/// <summary>
		/// Save all the profile features as a background job with the passed <paramref name="display"/> and <paramref name="parameters"/>
		/// </summary>
		/// <param name="display">Status bar display which shows the current saving process</param>
		/// <param name="parameters">Object to save the feature list</param>
		private void SaveProfileBackgroundJob(IStatusDisplay display, Profile[] parameters) {
			// The status form passes the profile as the first element of its parameter array.
			Profile profile = parameters[0];
			SaveAllRelatedFeaturesByProfile(profile, display);
			// Sub features are created only after the main features are saved.
			profile.CreateSubFeatures(display);
		}

		/// <summary>
		/// Delete all the profile features as a background job with the passed <paramref name="display"/> and <paramref name="parameters"/>
		/// </summary>
		/// <param name="display">Status bar display which shows the current deleting process</param>
		/// <param name="parameters">Object to save the feature list</param>
		private void DeleteProfileBackgroundJob(IStatusDisplay display, Profile[] parameters) {
			Profile profile = parameters[0];
			ProfileManager.DeleteProfileFeaturesByProfile(profile, display);
		}
		#endregion

		#region Save
		private void SaveAllRelatedFeaturesByProfile(Profile profile, IStatusDisplay display) {
			SaveProfileFeaturesForProfile(profile, display);
		}

		private void ProfileBoundingBoxCalculatedHandler(object sender, Profile.BoundingBoxCalculatedEventArgs args) {
			DrawBoundingBox(args.BoundingBox, color);
		}

		/// <summary>
		/// Save all the defined profile features for a specified profile.
		/// </summary>
		/// <param name="display">Status bar display which shows the current saving process</param>
		/// <param name="profile">Source profile</param>
		private void SaveProfileFeaturesForProfile(Profile profile, IStatusDisplay display) {
			Feature feature = null;
			int size = 0;

			// This total is overwritten below by each class's own count before it is used.
			foreach (KeyValuePair<FeatureClass, FeatureList> pair in profile.AllFeaturesWithoutSub) {
				size = size + pair.Value.Count;
			}

			if (profile.AllFeaturesWithoutSub.Count > 0) {
				foreach (KeyValuePair<FeatureClass, FeatureList> pair in profile.AllFeaturesWithoutSub) {
					size = pair.Value.Count;
					for (int i = 0; i < size; i++) {
						feature = pair.Value[i];
						if (display != null) {
							display.Status = string.Format(Autodesk.Map.IM.Profile.Properties.Resources.CreatingFeaturesStatusMessage,
								i + 1, size, pair.Key.Caption, pair.Key.Type, feature.FID);
							display.PerformStep();
						}

						// A class without insert privilege is skipped silently; its features are
						// not saved and no message is shown.
						if (pair.Key.IsDatabaseOperationAllowed(PrivilegeType.Insert)) {
							pair.Key.InsertFeature(ref feature);
						}
					}
				}
			}
		}
		#endregion
		#endregion
	}
}
