using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Collections;

using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Map
{
	internal partial class MapLogicImpl : MapLogic
	{
		#region Label

		#region CreateLabel (single)

		/// <summary>
		/// Create label for the parentFeature by using the given LabelDef.
		/// </summary>
		/// <param name="promptForPosition">Propmt to display when asking the user for a position.</param>
		/// <param name="promptForOrientation">Propmt to display when asking the user for orientation.</param>
		/// <param name="defaultValueForOrientation">The default value for the orientation to be displayed in myprus</param>
		/// <param name="parentFeature">The point feature to which the label is to be added.</param>
		/// <param name="labelDef">LabelDef to be used.</param>
		/// <returns>The new label feature or null if nothing was created.</returns>
		public override Feature CreateLabel (string promptForPosition, string promptForOrientation, MeasuringUnitOptions.MeasuringUnitDoubleOption defaultValueForOrientation, Feature parentFeature, LabelDef labelDef)
		{
			CheckMemberValidity (Members.CreateLabel);
			if (parentFeature == null)
				throw new ArgumentNullException ("parentFeature");
			if (labelDef == null)
				throw new ArgumentNullException ("labelDef");

			Feature labelFeature = null;
			if (IsConnected (false))
			{
        // List to save the point to be highlighted
        FeatureList featuresToBeHighlighted = new FeatureList ();
        try
        {
          FeatureClass parentFeatureClass = parentFeature.FeatureClass;
          // User has to select position in graphic window
          if (labelDef.UserSelectsPosition && IsValid (Members.GetPoint))
          {
            // A worker thread that is not STA and has no open form to marshal to cannot show the
            // position and orientation prompts, so nothing is created and null is returned instead
            // of prompting.
            if (System.Threading.Thread.CurrentThread.GetApartmentState () != ApartmentState.STA && System.Windows.Forms.Application.OpenForms.Count == 0)
            {
              logger.Warn ("No label created! Worker thread and no forms to invoke");
              return null;
            }
            Point position = null;
            double orientation = _deleteTimerInterval;
            bool isCanceled = false;
            // The delegate writes its results into the captured locals because Invoke cannot
            // return them. A cancelled point or orientation sets isCanceled so no label is
            // created.
            System.Action action = delegate
            {
              // highlight features and zoom to it
              if (IsValid (Members.HighlightFeatures))
              {
                // Utility features are highlighted through their first feature that has geometry,
                // because the parent itself may have none to show. If there is no such feature,
                // nothing is added.
                if (parentFeatureClass.Type != FeatureClassType.Attribute)
                {
                  featuresToBeHighlighted.Add (parentFeature);
                }
                else
                {
                  Feature tempFeature = GetFirstUtilityGeomFeature (parentFeature);
                  if (tempFeature != null)
                  {
                    featuresToBeHighlighted.Add (tempFeature);
                  }
                }

                HighlightFeatures (featuresToBeHighlighted, HighlightModes.Highlight, true);
              }

              // get a point from the map
              position = GetPoint (promptForPosition);
              if (position == null)
              {
                isCanceled = true;
                return;
              }
              // get the orientation from the user
              if (!IsValid (Members.GetOrientation))
                return;
              if (!GetOrientation (promptForOrientation, position, defaultValueForOrientation, out orientation))
              {
                isCanceled = true;
                return;
              }
            };
            // Prompting must run on the UI thread. Invoke is synchronous, so position, orientation
            // and isCanceled hold the user's answers by the time it returns. Without a form, or
            // when already on the UI thread, the action runs directly.
            if (System.Windows.Forms.Application.OpenForms.Count > 0 && System.Windows.Forms.Application.OpenForms[0].InvokeRequired)
            {
              System.Windows.Forms.Application.OpenForms[0].Invoke (action);
            }
            else
            {
              action ();
            }

            if (isCanceled)
              return null;

            // create the label feature
            labelFeature = CreateLabel (parentFeature, labelDef, position, orientation);
          }
          else
          // create label feature valid for all labeldefs which do not prompt for a position
          {
            labelFeature = CreateLabel (parentFeature, labelDef, null, 0.0);
          }

          if (labelFeature != null)
          {
            // The newly created feature should be own referenced, so that no highlighting is needed
            if (_mapInterface.IsImplemented (MapInterface.ImplementedMask.HighlightFeatures))
            {
              // A successful label keeps its own highlight on maps that support highlighting, so
              // the list is emptied to stop the finally block from resetting it.
              featuresToBeHighlighted.Clear ();
            }
          }
        }
        finally
        {
          // Needed in case of exception
          if (featuresToBeHighlighted.Count > 0
            && IsValid (Members.HighlightFeatures)
            && System.Threading.Thread.CurrentThread.GetApartmentState () == ApartmentState.STA)
          {
            HighlightFeatures (featuresToBeHighlighted, HighlightModes.Unhighlight, false);
          }
        }
      }

			return labelFeature;
		}

		/// <summary>
		/// Create label for the parentFeature by using the given LabelDef.
		/// Only Topobase Dialog (Create Label Dialog) can determine if user wants to change default values
		/// 
		/// </summary>
		/// <param name="promptForPosition">Propmt to display when asking the user for a position.</param>
		/// <param name="promptForOrientation">Propmt to display when asking the user for orientation</param>
		/// <param name="parentFeature">The point feature to which the label is to be added.</param>
		/// <returns>The new label feature or null if nothing was created</returns>
		public override Feature CreateLabel (string promptForPosition, string promptForOrientation, Feature parentFeature)
		{
			if (parentFeature == null)
				throw new ArgumentNullException ("parentFeature");

			Feature created = null;
			FeatureList labeledFeatures = new FeatureList();

			CheckMemberValidity (Members.CreateLabel);
			if (!IsConnected (false))
				return created;

			FeatureClass parentFeatureClass = parentFeature.FeatureClass;

			try
			{
				System.Collections.Generic.ICollection<LabelDef> labelDefinitions =
					parentFeatureClass.LabelDefinitions;
				int labelCount = labelDefinitions == null ? 0 : labelDefinitions.Count;
				LabelDef labelDef = null;

				// there is only one layer by definition w/o any labels defined
				if (parentFeatureClass.Type == FeatureClassType.Collection)
					labelCount = 0;

				// Collection classes are forced to zero above, so they always raise the no-label
				// exception. With exactly one definition it is used without asking, and with more
				// the user chooses. A closed dialog yields null, which returns nothing.
				switch (labelCount)
				{
					case 0:
						throw new IMException (IMExceptionType.ParentHasNoLabelsDefined, parentFeatureClass.Caption);
					case 1:
						labelDef = labelDefinitions.FirstOrDefault ();
						break;
					default:
						// create information for the dialog dynamically about count & possibly labeldefs
						IDynamicSelectionProvider selectionProvider =
							MapCommon.CreateLabelSelectionProvider (parentFeature, null);
						using (IChooseLabelDefForm chooseLabelDefDialog =
									 formProvider.CreateChooseLabelDefForm (_application, selectionProvider))
						{
							labelDef = chooseLabelDefDialog.LabelDefChosen;
						}
						break;
				}

				if (labelDef == null)
					return created;

				if (labelDef.UserSelectsPosition && IsValid (Members.GetPoint))
				{
					// Highlightning of the parent
					if (parentFeatureClass.Type != FeatureClassType.Attribute &&
						IsValid (Members.HighlightFeatures))
					{
						labeledFeatures.Add (parentFeature);
						HighlightFeatures (labeledFeatures, HighlightModes.Highlight, true);
					}

					Point position = GetPoint (promptForPosition);
					if (position == null)
						return created;

					double orientation = _deleteTimerInterval;
					if (IsValid (Members.GetOrientation) &&
						!GetOrientation (promptForOrientation, position, out
						orientation))
						return created;

					// The user's azimuth is converted with a quarter-turn offset (PI/2) before
					// being stored as the label's orientation.
					orientation = Conversion.FromAzimuth (orientation, MeasuringUnit.RadianCounterClockwise,
																		 Math.PI/2.0);
					created = parentFeatureClass.InsertLabelFeature (
						parentFeature.FID, labelDef, position.X, position.Y, orientation);
				}
				else
				{
					created = parentFeatureClass.InsertLabelFeature (parentFeature.FID, labelDef);
				}

				if (created != null)
				{
					// The newly created feature should be own referenced, so that no highlighting is needed
					if (_mapInterface.IsImplemented (MapInterface.ImplementedMask.HighlightFeatures))
						labeledFeatures.Clear ();
				}
			}
			catch (System.Exception ex)
			{
				// The exception is rethrown only when the generic handler does not take it. The
				// label class and parent FID are passed for its message.
				if (!MapCommon.HandleFeatureClassGeneric (_application, ex,
					(parentFeature != null ? parentFeature.FeatureClass.LabelFeatureClass : null),
										(parentFeature != null ? parentFeature.FID : Int64.MinValue), null))
					throw;
			}
			finally
			{
				// Needed in case of exception
				if (labeledFeatures.Count > 0 && IsValid (Members.HighlightFeatures))
				{
					// The zoom highlight on a non-utility parent is always cleared here, including
					// after an error, unless a created label made the list empty above.
					HighlightFeatures (labeledFeatures, HighlightModes.Unhighlight, false);
				}
			}

			return created;
		}
		#endregion CreateLabel (single)

		#region CreateLabel (list)

		/// <summary>
		/// Create label for the parentFeature by using the given LabelDef.
		/// </summary>
		/// <param name="promptForParent">
		/// Propmt to display when asking the user for the parents for the labels.
		/// </param>
		/// <param name="promptForPosition">
		/// Propmt to display when asking the user for a position.
		/// </param>
		/// <param name="promptForOrientation">
		/// Propmt to display when asking the user for orientation.
		/// </param>
		/// <param name="selectionProvider">
		/// Provides promper selection for the list of parent.
		/// </param>
		/// <returns>
		/// The new label feature or null if nothing was created.
		/// </returns>
		public override FeatureList CreateLabel (string promptForParent, string promptForPosition,
			string promptForOrientation, IDynamicSelectionProvider selectionProvider)
		{
			return CreateLabel (promptForParent, promptForPosition, promptForOrientation, null, selectionProvider);
		}

		/// <summary>
		/// Create label for the parentFeature by using the given LabelDef.
		/// </summary>
		/// <param name="promptForParent">Propmt to display when asking the user for the parents for the labels.</param>
		/// <param name="promptForPosition">Propmt to display when asking the user for a position.</param>
		/// <param name="promptForOrientation">Propmt to display when asking the user for orientation.</param>
		/// <param name="selectionProvider">Provides promper selection for the list of parent.</param>
		/// <param name="defaultValue">The default value for the orientation to be displayed in myprus</param>
		/// <returns>The new label features.</returns>
		public override FeatureList CreateLabel (
			string promptForParent, string promptForPosition, string promptForOrientation,
			MeasuringUnitOptions.MeasuringUnitDoubleOption defaultValue, IDynamicSelectionProvider selectionProvider)
		{
			bool zoomToObject = false;
			FeatureList createdLabels = new FeatureList ();

			CheckMemberValidity (Members.CreateLabel);
			if (!IsConnected (false))
				return createdLabels;

			FeatureClass featureClass = null;

			#region Prompting the user

			if (selectionProvider == null)
			{
				// Select point features if it is possible
				DefaultSelectionProvider[] providers =
					MapCommon.CreateLabelSelectionProviders (
						_application, this, delegate (Feature originalFeature)
					{
						FeatureSelectedEventArgs e = new FeatureSelectedEventArgs (originalFeature);
						OnFeatureSelectedForLabelCreation (this, e);
						return e.NewFeature;
					}, _tbConnection, 1);

				// return is no layer is selected
				if (providers == null || providers.Length == 0)
					return createdLabels;

				selectionProvider = providers[0];
				if (selectionProvider.Count == 0)
					return createdLabels;
			}
			#region Check if it is possible to create label in current job
			// some settings
			bool oldAutoRegenerateSetting = AutoRegenerate;
			featureClass = selectionProvider.FeatureClass;

			FeatureClass labelFeatureClass = featureClass.LabelFeatureClass;

			string message;
			// Both no privilege and create privilege are accepted. Otherwise the user sees the
			// reason and an empty list is returned.
			if (!labelFeatureClass.IsDatabaseOperationAllowed(new PrivilegeType[] { PrivilegeType.Insert }, out message))
			{
				_application.MessageBox(message);
				return createdLabels;
			}

			// Make sure we can edit the label table before going any further...
			if (!(labelFeatureClass.ModifiableInSelectedJob))
			{
				_application.MessageBox (string.Format (Resources.MsgNotEditableInSelectedJob, labelFeatureClass.Caption));
				return createdLabels;
			}
			#endregion,

			// let the user choose the labeldef
			System.Collections.Generic.ICollection<LabelDef> labeldefsToCreate = null;
			using (IChooseLabelDefForm dlgLabelDefID =
				formProvider.CreateChooseLabelDefForm (_application, selectionProvider))
			{
				// Several definitions may be chosen. Each one becomes a separate pass over the
				// same selection provider.
				dlgLabelDefID.MultiSelect = true;
				labeldefsToCreate = dlgLabelDefID.LabelDefsChosen;
				if (labeldefsToCreate == null)
					return createdLabels;

				// get status of autozoom from dialog
				zoomToObject = dlgLabelDefID.IsAutoZoom;
				// The dialog's option narrows which features the provider yields. It must be set
				// before any enumerator is taken.
				selectionProvider.Filter = dlgLabelDefID.SelectedOption;
			}

			#endregion prompting the user

			foreach (LabelDef labelDef in labeldefsToCreate)
			{
				// One enumerator per definition is handed to the settings and shared by every
				// round of the do-loop. After an interruption, the next round resumes with the
				// feature after the interrupted one instead of starting over.
				IEnumerator<Feature> enumerator = selectionProvider.Features.GetEnumerator ();

				// Only fixed-position labels on ten or more features get the progress dialog.
				// Anything that prompts the user stays on the calling thread. The ten-feature
				// minimum also keeps the progress step in CreateLabels at one or more.
				bool handleAsBackGroundTask
					= (false == labelDef.UserSelectsPosition) && (selectionProvider.Count >= 10);
        // The background thread can't be used here because "selectionProvider" can't be
        // transferred to another thread; otherwise duplicated fixed labels would be created
        handleAsBackGroundTask &= !(ProductInfo.CurrentlyRunning == Product.Web);

				long lastCreatedLabel, parentIdInCaseOfException;
				#region create label line/area
				int value = 0;
				// Each prompt is put on a new line and prefixed with the definition name, for
				// example "[Name] Select position", so the user knows which definition is being
				// placed when several were chosen.
				string promptPosition = string.Format ("\r\n[{0}] {1}", labelDef.Name, promptForPosition.TrimStart ());
				string promptOrientation = string.Format ("\r\n[{0}] {1}", labelDef.Name, promptForOrientation.TrimStart ());

				DefaultCreateLabelSettings settings = new DefaultCreateLabelSettings (
					selectionProvider, promptPosition, promptOrientation,
					labelDef, enumerator, createdLabels, defaultValue, zoomToObject);
				// repeat
				do
				{
					// autoregeneration of the views is turned off so dynamic views request will
					// be processed and the data has to be loaded from geodatabase.
					AutoRegenerate = labelDef.UserSelectsPosition;

					// Int64.MinValue marks that no label was left without geometry. Any other
					// value after the attempt means another round is needed.
					lastCreatedLabel = Int64.MinValue;
					parentIdInCaseOfException = Int64.MinValue;
					if (handleAsBackGroundTask)
					{
						#region task is in background
					if (ProductInfo.CurrentlyRunning != Product.Web)
					{
						#region forms task

						StatusForm<ObjectContainer> updateDlg =
							new StatusForm<ObjectContainer> (new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer> (CreateLabels));

						// define all the parameters of a statusform before passing control to it
						updateDlg.Type = ProgressBarType.ContinuousProgressBar;
						updateDlg.Status = string.Format (Resources.sCreatingLabels, labelDef.Name,
						selectionProvider.FeatureClass.Caption);

						// allow the user to cancel - this will leave some features unsnapped
						// but that is okay.
						updateDlg.CancelButtonEnabled = true;
						updateDlg.CancelButtonVisible = true;
						updateDlg.Minimum = 0;
						updateDlg.Value = value;
						// The progress maximum is an int, so counts above Int32.MaxValue are
						// clamped.
						updateDlg.Maximum = selectionProvider.Count > Int32.MaxValue ? Int32.MaxValue : (int)selectionProvider.Count;
						ObjectContainer oc = new ObjectContainer ();
						oc.O = settings;
						updateDlg.SetParameters (oc);
						try
						{
							updateDlg.ShowDialog ();
						}
						catch (Autodesk.Map.IM.Forms.Desktop.StatusFormException ex)
						{
							// Get the Exception for the function call (-> function error).
							if (ex.InnerException is BackgroundTaskInterruptedException<long>)
							{
								BackgroundTaskInterruptedException<long> btiexc =
									(BackgroundTaskInterruptedException<long>)ex.InnerException;
								// The interruption carries the parent FID first and the label FID
								// second, as thrown by CreateLabels.
								parentIdInCaseOfException = btiexc.Parameters[0];
								lastCreatedLabel = btiexc.Parameters[1];
							}
							else if (!MapCommon.HandleFeatureClassGeneric (_application, ex.InnerException,
											selectionProvider.FeatureClass.LabelFeatureClass, Int64.MinValue, null))
								throw;
						} // catch (StatusFormException ex)
						finally
						{
							// The progress reached so far is kept so the dialog of the next round
							// continues from it rather than from zero.
							value = updateDlg.Value;
							updateDlg.Dispose ();
							updateDlg = null;
							// refresh map after operation
							AutoRegenerate = true;
							// Regeneration is forced on to refresh from the modification log, then
							// switched back off if it was off before this call. This runs whether
							// the job finished, was cancelled or failed.
							RegenenerateFromModificationLog ();
							if (!oldAutoRegenerateSetting)
								AutoRegenerate = false;
						}

						#endregion forms task
					}
					#endregion task is in background
					}
					else
					{ // task is in foreground
						try
						{
							ObjectContainer oc = new ObjectContainer ();
							oc.O = settings;
							CreateLabels (null, oc); // do the job!
						}
						// there is a resttask so proceed with it
						catch (System.Exception ex)
						{
							if (ex is BackgroundTaskInterruptedException<long>)
							{
								BackgroundTaskInterruptedException<long> btiexc =
									(BackgroundTaskInterruptedException<long>)ex;
								parentIdInCaseOfException = btiexc.Parameters[0];
								lastCreatedLabel = btiexc.Parameters[1];
							}
							else if (!MapCommon.HandleFeatureClassGeneric (_application, ex, selectionProvider.FeatureClass.LabelFeatureClass, Int64.MinValue, null))
								throw;
						} // catch (System.Exception ex)
						finally
						{
							// refresh map after operation
							AutoRegenerate = true;
							RegenenerateFromModificationLog ();
							if (!oldAutoRegenerateSetting)
								AutoRegenerate = false;
						}
					}

					// A label that was created without geometry stopped the job. The user places
					// it now, and the loop then runs again with the rest of the features.
					if (Int64.MinValue != lastCreatedLabel)
					{
						// We are not finished, there is a rest task to do!
						Feature parentFeature = featureClass.GetFeature (parentIdInCaseOfException);
						Feature labelFeature = labelFeatureClass.GetFeature (lastCreatedLabel);

						// If the user cancels, the label is deleted and the loop for this
						// definition ends. The remaining features of this definition are not
						// labelled.
						if (!HandleMissingLabelGeometry (parentFeature, ref labelFeature))
							break;

						createdLabels.Add (labelFeature);
					}
				} while (Int64.MinValue != lastCreatedLabel);

				#endregion create label line/area
			} //foreach(LabelDef labelDef in labelDefsToCreate)

			return createdLabels;
		}

		/// <summary>
		/// Returns true only when the user gave a position (and orientation, when it can be asked)
		/// and the update succeeded. In every other case the incomplete label is deleted and false
		/// is returned.
		/// </summary>
		private bool HandleMissingLabelGeometry (Feature parentFeature, ref Feature labelFeature)
		{
			if (!IsValid (Members.HighlightFeatures) || !IsValid (Members.ZoomGoTo) ||
				!IsValid (Members.GetPoint))
				return false;

			// Highlight parent geometry and ask user for position
			string promptForPosition;
			if (parentFeature.Geometry == null)
			{
				promptForPosition = string.Format (Resources.sNoParentGeomSelectLabelPos, parentFeature.FID);
			}
			else
			{
				FeatureList labeledFeatures = new FeatureList ();
				labeledFeatures.Add (parentFeature);
				// A parent with no geometry cannot be shown, so the prompt names its FID instead
				// of zooming to it.
				HighlightFeatures (labeledFeatures, HighlightModes.Highlight, true);

				promptForPosition = Resources.msgSelectLabelPosition;
			}

			bool deleted;
			string promptForOrientation = Resources.msgSelectOrientation;
			double orientation = 0.0;
			Point position = GetPoint (promptForPosition);
			MeasuringUnitOptions.MeasuringUnitDoubleOption defaultValue =
				new MeasuringUnitOptions.MeasuringUnitDoubleOption (_tbConnection.GetUnit (MeasuringUnitType.Angle), _tbConnection.DefaultOrientation);
			if (position != null)
			{
				// Ask for orientation
				if (!IsValid (Members.GetOrientation) ||
					GetOrientation (promptForOrientation, position, defaultValue, out orientation))
				{
					// The orientation arrives in radians and is converted to the unit of the
					// label's orientation attribute before it is stored.
					Attribute orientationAttribute = labelFeature.Attributes[NAME_POINT_ORIENTATION];
					MeasuringUnit labelUnit = orientationAttribute.Unit.Unit;
					double orientationInLabelUnit = Conversion.FromUnitToUnit (
						orientation, MeasuringUnit.RadianCounterClockwise, labelUnit);
					labelFeature.Geometry = position;
					orientationAttribute.Value = orientationInLabelUnit;
					try
					{
						WriteMessage (string.Format (Resources.MsgUpdateMissingLabelGeometry, labelFeature.FID));
						labelFeature.FeatureClass.UpdateFeature (ref labelFeature);
						deleted = true;
					}
					catch (System.Exception ex)
					{
						// A failed update that the handler accepts counts as not done, so the
						// caller stops its loop.
						if (!MapCommon.HandleFeatureClassGeneric (_application, ex, labelFeature.FeatureClass, (labelFeature != null ? labelFeature.FID : Int64.MinValue), null))
							throw;
						deleted = false;
					}
					return deleted;
				}
			}

			// Leave loop and delete
			try
			{
				WriteMessage (string.Format (Resources.MsgDeletingLabelRecord, labelFeature.FID));
				labelFeature.FeatureClass.DeleteFeature (labelFeature.FID);
			}
			catch (System.Exception ex)
			{
				if (!MapCommon.HandleFeatureClassGeneric (_application, ex, (labelFeature != null ? labelFeature.FeatureClass : null), (labelFeature != null ? labelFeature.FID : Int64.MinValue), null))
					throw;
			}

			return false;
		}


		/// <summary>
		/// It can be used to snap label for the parentFeature by using the given LabelDef.
		/// </summary>
		/// <param name="statusDisplay">
		/// The background thread needs a progress bar.
		/// </param>
		/// <param name="parameters">
		/// All the staff for this job
		/// </param>
		private void CreateLabels (IStatusDisplay statusDisplay, params ObjectContainer[] parameters)
		{
			if (parameters == null)
				throw new ArgumentNullException ("parameters");

			// Usage of the passed parameter
			DefaultCreateLabelSettings settings = parameters[0].O as DefaultCreateLabelSettings;
			if(settings == null)
				throw new System.ArgumentException (string.Format ("Wrong type for parameter of '{0}'!", typeof (DefaultCreateLabelSettings)));

			#region Prepare the variables
			// determine if we are running in a status display
			bool runsInStatusDisplay = (null != statusDisplay);

			IDynamicSelectionProvider selectionProvider = settings.SelectionProvider;
			string promptForPosition = settings.PromptForPosition;
			string promptForOrientation =	settings.PromptForOrientation;
			LabelDef labelDef = settings.SelectedLabelDef;
			IEnumerator<Feature> enumerator =	settings.FeatureEnumerator;
			FeatureList labeledFeatures = settings.ListOfFeatures;
			MeasuringUnitOptions.MeasuringUnitDoubleOption defaultValue = settings.DefaultValueOrientation;

			bool doStoreFeatures = null != labeledFeatures;
			// Only if it is an user position label and autozooming is desired
			bool autoZoom = IsValid (Members.ZoomGoTo) &&
												labelDef.UserSelectsPosition && settings.AutoZoomToObject;

			#endregion

			// Labeling all the features from the selection provider
			Feature labelFeature;
			Geometry lastCreatedLabelFeature;
			long recordsCount = selectionProvider.Count;
			// The progress advances once per segment of features: a tenth of the records, capped
			// at 20. For example, 150 records give steps of 15 and 500 records give steps of 20.
			long StatusBarSegments = recordsCount / 10;
			int subStateValue = (int)(StatusBarSegments > 20 ? 20 : StatusBarSegments);

			// A null enumerator in the settings starts a fresh pass over the provider.
			if (enumerator == null) {
				enumerator = selectionProvider.Features.GetEnumerator();
			}

			long counter = 0;

			while (enumerator.MoveNext())
			{
				counter++;
				Feature parentFeature = enumerator.Current;

				if (runsInStatusDisplay)
				{
					// some staff about our done job
					if (statusDisplay.CancelRequested)
					{
						break;
					}
				}
				// Zoom to geometry
        Geometry parentGeom = parentFeature.Geometry;
        // When the parent has no geometry attribute, zooming uses the first utility feature that
        // has geometry instead.
        if (null == parentFeature.Attributes.Geometry)
        {
          Feature firstLine = GetFirstUtilityGeomFeature (parentFeature);
          if (firstLine != null)
            parentGeom = firstLine.Geometry;
        }
        if (autoZoom && parentGeom != null)
        {
          BoundingCube boundingBox = parentGeom.Bounds;
          ZoomGoTo (new Point (boundingBox.MinX, boundingBox.MinY, boundingBox.MinZ),
            new Point (boundingBox.MaxX, boundingBox.MaxY, boundingBox.MaxZ));
        }

				// Create a fallback position message if needed
				if ((null == parentFeature.Geometry) && (String.IsNullOrEmpty (promptForPosition)))
					promptForPosition = string.Format (Resources.sNoParentGeomSelectLabelPos, parentFeature.FID);

				#region create single label
				labelFeature = CreateLabel (
					promptForPosition, promptForOrientation, defaultValue, parentFeature, labelDef);
				#endregion create single label

				// A null label means the user cancelled or nothing could be created, and the whole
				// pass stops.
				if (null == labelFeature)
					break;
				// A label without geometry ends the job by throwing its parent and label FIDs, so
				// the caller can ask for a position on the UI thread and resume.
				if (null == (lastCreatedLabelFeature = labelFeature.Geometry))
				{
					if (runsInStatusDisplay)
					{
						// The progress is credited with the part of the current segment done so
						// far. For example, counter 37 with a step of 15 adds 37 % 15 = 7, and a
						// full segment adds 15.
						statusDisplay.Value += (int)((counter % subStateValue) == 0
							? subStateValue : (counter % subStateValue));
					}
					// we are done
					throw new BackgroundTaskInterruptedException<long>(new long[] {
						parentFeature.FID, labelFeature.FID });
				}

				// store the features if wanted
				if (doStoreFeatures)
					labeledFeatures.Add (labelFeature);

				if (runsInStatusDisplay)
				{
					// some staff about our done job
					if ((counter % subStateValue) == 0)
						statusDisplay.Value += subStateValue;
				}
			}
		}

		#endregion CreateLabel (list)

		#endregion Label

		#region Features

		/// <summary>
		/// Gets the features currently linked to the map including
		/// their Topobase geometry.
		/// </summary>
		/// <returns>linked features or null if it was impossible to
		/// get them.</returns>
		public override FeatureList GetFeatures()
		{
			return GetFeatures (true);
		}

		/// <summary>
		/// Gets the user pick set features currently
		/// </summary>
		/// <returns>linked features or null if it was impossible to
		/// get them.</returns>
		public override FeatureList GetUserPickSetFeatures () {
			return GetUserPickSetFeatures (true);
		}
		/// <summary>
		/// Gets the features currently linked to the map.
		/// </summary>
		/// <param name="withGeometry">
		/// true if Topobase geometry has to be returned, too.</param>
		/// <returns>linked features or null if it was impossible
		/// to get them.</returns>
		public override FeatureList GetFeatures (bool withGeometry)
		{
			FeatureList featureList = null;
			CheckMemberValidity (Members.GetLinkInfo);
			if (!IsConnected (false))
				return featureList;

			FidTidArray linkedFeatures = GetLinkInfo();

			// In case there are no linked features, return null.
			if (null == linkedFeatures)
				return featureList;

			int fidTidCount = linkedFeatures.Count;

			if (fidTidCount < 1)
				return featureList;

			// The FIDs are grouped by table id so each feature class is queried once for all its
			// FIDs. The set per key drops duplicate FIDs.
			MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>
				classToFeaturesHashMap = new MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>
					(EqualityComparers.Int64EqualityComparer.Instance,
					 ContainerManipulators.HashSetManipulator<long>.Instance,
					 EqualityComparers.Int64EqualityComparer.Instance);

			FidTidPair[] fidTidPairsArray = linkedFeatures.ToArray();

			// Store in ClassToFeaturesHashMap pairs (tid, fidsOfTableWithThatTid)
			foreach (FidTidPair fidTidPair in fidTidPairsArray)
			{
				classToFeaturesHashMap.PutValue (fidTidPair.TID, fidTidPair.FID);
			}

			featureList = new FeatureList();

			// Retreive the features from every feature class
			foreach (KeyValuePair<long, System.Collections.Generic.ICollection<long>> pair in classToFeaturesHashMap)
			{
				// This version does not skip unknown table ids, unlike GetUserPickSetFeatures.
				FeatureClass featureClass = _tbConnection.FeatureClasses[pair.Key];
				Autodesk.Map.IM.Data.Rows subFeatureList =
					featureClass.GetFeatures (withGeometry, (IEnumerable<long>)pair.Value);
				foreach (Feature tmpFeature in subFeatureList) {
					featureList.Add (tmpFeature);
				}
			}

			return featureList;
		}

		/// <summary>
		/// Gets the features currently linked to the map.
		/// </summary>
		/// <param name="withGeometry">
		/// true if Topobase geometry has to be returned, too.
		/// </param>
		/// <returns>
		/// linked features or null if it was impossible
		/// to get them.
		/// </returns>
		public override FeatureList GetUserPickSetFeatures (bool withGeometry)
		{
			FeatureList featureList = null;
			CheckMemberValidity (Members.GetLinkInfo);
			if (!IsConnected (false))
				return featureList;

			MapCommon.MapPromptConnFidTidArrayResult infoStructure =
				MapCommon.GetLinkInfoSorted (_mapInterface, null, true);
			// No pick result returns null, while a result with no features returns an empty list.
			if (null == infoStructure)
				return null;
			MapCommon.ConnFidTidArray linkedFeatures = infoStructure.Features;
			if (null == linkedFeatures)
				return new FeatureList();

			FidTidArray fidTids = linkedFeatures.GetFidTid4Conn (_graphicsConnection);

			// In case there are no linked features, return null.
			if (null == fidTids)
				return featureList;

			int fidTidCount = fidTids.Count;

			if(fidTidCount < 1)
				return featureList;

			MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>
				classToFeaturesHashMap = new MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>
					(EqualityComparers.Int64EqualityComparer.Instance,
					 ContainerManipulators.HashSetManipulator<long>.Instance,
					 EqualityComparers.Int64EqualityComparer.Instance);
			FidTidPair[] fidTidPairsArray = fidTids.ToArray();

			// Store in ClassToFeaturesHashMap pairs (tid, fidsOfTableWithThatTid)
			foreach (FidTidPair fidTidPair in fidTidPairsArray)
			{
				classToFeaturesHashMap.PutValue (fidTidPair.TID, fidTidPair.FID);
			}

			featureList = new FeatureList();

			// Retreive the features from every feature class
			foreach (KeyValuePair<long, System.Collections.Generic.ICollection<long>> pair in classToFeaturesHashMap)
			{
				FeatureClass featureClass = _tbConnection.FeatureClasses[pair.Key];
				// Table ids unknown to the connection are skipped.
				if (null == featureClass)
					continue;
				Autodesk.Map.IM.Data.Rows subFeatureList
					= featureClass.GetFeatures (withGeometry, (IEnumerable<long>)pair.Value);
				foreach (Feature tmpFeature in subFeatureList) {
					featureList.Add (tmpFeature);
				}
			}

			return featureList;
		}
		#endregion Features

		#region Link Info

		/// <summary>
		/// Opens the Misalor synchronous picker dialog to let the user
		/// select one batch of features and gets their link info.
		/// </summary>
		/// <param name="prompt">Propmt to display when asking the user
		/// to select a feature.</param>
		/// <returns>the selected feature's link info or null.</returns>
		public override FidTidArray GetLinkInfo (string prompt)
		{
			CheckMemberValidity (Members.GetLinkInfo);
			if (!IsConnected (false))
				return null;

			MapCommon.MapPromptConnFidTidArrayResult infoStructure =
				MapCommon.GetLinkInfoSorted (_mapInterface, prompt, false);
			// Null means nothing was picked, and the user is told before null is returned.
			if (null == infoStructure)
			{
				Application.MessageBox (Resources.error_NoTopobaseFeatureSelected);
				return null;
			}

			MapCommon.ConnFidTidArray linkedFeatures = infoStructure.Features;

			if(null == linkedFeatures)
				return null;

			// Only the FIDs belonging to this graphics connection are returned.
			return linkedFeatures.GetFidTid4Conn (_graphicsConnection);
		}

		/// <summary>
		/// Opens the Misalor synchronous picker dialog to let the user
		/// select one batch of features and gets their link info.
		/// </summary>
		/// <returns>the selected feature's link info or null.</returns>
		public override FidTidArray GetLinkInfo ()
		{
			return GetLinkInfo (null);
		}
		#endregion Link Info

		#region Others
		/// <summary>
		/// This function moves the focus to the graphics window.
		/// </summary>
		public override void SetFocus()
		{
			if (_mapInterface.IsImplemented (MapInterface.ImplementedMask.SetFocus) &&
				IsConnected (false))
				_mapInterface.SetFocus();
		}
		#endregion Others

		#region Highlight
		/// <summary>
		/// Attaches these objects to the target applications selection set.
		/// </summary>
		/// <param name="features">Objects to be linked to the target
		/// application.</param>
		/// <param name="highlightMode">See HighlightModes.</param>
		/// <param name="zoomGoTo">Indicate wether map should be zoomed to the feature or not. This only applies to HighlightModes.Hilite and highligh Mode.Zoom</param>
		public override void HighlightFeatures (FeatureList features, HighlightModes highlightMode, bool zoomGoTo)
		{
			MapFeatureClassFIDs featureClassFIDs = new MapFeatureClassFIDs ();
			featureClassFIDs.Add (features);
			HighlightFeatures (featureClassFIDs, highlightMode, zoomGoTo);
		}

		/// <summary>
		/// Attaches these objects to the target applications selection set.
		/// </summary>
		/// <param name="fids">
		/// Pointer to array of FIDs for the featureclass to be linked.
		/// </param>
		/// <param name="highlightMode">See HighlightModes.</param>
		/// <param name="zoomGoTo">
		/// Indicate wether map should be zoomed to the feature or not. This only applies
		/// to HighlightModes.Hilite and highligh Mode.Zoom.
		/// </param>
		public override void HighlightFeatures (
			long[] fids, HighlightModes highlightMode, bool zoomGoTo)
		{
			MapFeatureClassFIDs featureClassFIDs = new MapFeatureClassFIDs ();
			// With null FIDs an empty set is still passed on, so the highlight mode is applied to
			// nothing.
			if (fids != null) {
				FeatureList features = new FeatureList (_tbConnection, fids, true);
				foreach (Feature feature in features) {
					featureClassFIDs.Add (feature);
				}
			}
			HighlightFeatures (featureClassFIDs, highlightMode, zoomGoTo);
		}

		/// <summary>
		/// Attaches these objects to the target applications selection set.
		/// </summary>
		/// <param name="fids">
		/// Pointer to array of FIDs for the featureclass to be linked.
		/// </param>
		/// <param name="highlightMode">See HighlightModes.</param>
		/// <param name="zoomGoTo">
		/// Indicate wether map should be zoomed to the feature or not. This only applies
		/// to HighlightModes.Hilite and highligh Mode.Zoom.
		/// </param>
		public override void HighlightFeatures (
			MapFeatureClassFIDs fids, HighlightModes highlightMode, bool zoomGoTo)
		{
			CheckMemberValidity (Members.HighlightFeatures);
			if (!IsConnected (false))
				return;

			if (null != BeforeHighlighting)
			{
				BeforeHighlightingEventArgs args = new BeforeHighlightingEventArgs (fids);
				BeforeHighlighting (this, args);
				// Handlers may replace the features to highlight. A null or empty replacement
				// keeps the original set.
				if (null != args.OriginalAndLocationFeatures && !args.OriginalAndLocationFeatures.IsEmpty)
					fids = args.OriginalAndLocationFeatures;
			}

			MapInterface.ZoomInformation zoomInformation =
				new MapInterface.ZoomInformation (_documentMapSettings.ZoomRatioForHighlight,
													_documentMapSettings.ZoomPointWidth,
													_documentMapSettings.ZoomPointHeight);
			// Resolved views/ tables
			MapFeatureClassFIDs highlightedFeatureClassFIDs =
				ViewSupport.GetFeatureClassFIDsResolvedViewsAndTable (fids);
			// get the features to Highlight
			_mapInterface.HighlightFeaturesEx (
				_graphicsConnection, highlightedFeatureClassFIDs, (int)highlightMode, zoomGoTo ? zoomInformation : null);

			// The highlighted features also become the selection set when the document settings
			// ask for it and the map supports it.
			if (_documentMapSettings.DefineSelectionOnHighlight &&
				_mapInterface.IsImplemented (MapInterface.ImplementedMask.DefineSelectionSet))
				DefineSelectionSet (highlightedFeatureClassFIDs);
		}

		/// <summary>
		/// Detaches any objects that were attached by HighlightFeatures().
		/// </summary>
		public override void UnhighlightFeatures()
		{
			CheckMemberValidity (Members.UnhighlightFeatures);
			if (IsConnected (false))
				_mapInterface.UnhighlightFeatures(_graphicsConnection);
		}
		#endregion Highlight
	}
}
