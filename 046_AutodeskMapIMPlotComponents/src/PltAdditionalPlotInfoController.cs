using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Plot.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components
{
	/// <summary>
	/// A controller object for PltAdditionalPlotInfoContainerControl
	/// </summary>
	public class PltAdditionalPlotInfoController : PltUserControlController<PltAdditionalPlotInfoContainerControl>
	{
		/// <summary>
		/// Dictionary mapping of field group name to (field keys to values) 
		/// </summary>
		private IDictionary<string, IDictionary<object, object>> lastFieldValues;

		/// <summary>
		/// Track whether we want the additional info control group to be visible
		/// </summary>
		private bool contentVisible = false;

		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="additionalInfoControl">The associated control</param>
		public PltAdditionalPlotInfoController([NotNull] PltAdditionalPlotInfoContainerControl additionalInfoControl)
			: base(additionalInfoControl)
		{
		}

		#region PltUserControlController<PltAdditionalPlotInfoContainerControl> Members
		/// <summary>
		/// Detach all client events
		/// </summary>
		protected override void DetachClientEvents()
		{
			// Dropping every subscriber means a detached controller never calls back into client
			// code through GroupAdding or ValueUpdating.
			base.DetachClientEvents();
			GroupAdding = null;
			ValueUpdating = null;
		}

		/// <summary>
		/// Determine whether we can become the new active host information component.
		/// We always accept such requests, as the currently active control can get reset.
		/// </summary>
		/// <param name="newIsActive">The new active state flag</param>
		/// <returns>always true</returns>
		public override bool CanSetActive(bool newIsActive)
		{
			// Activation is never refused. Becoming active clears the control and its stored
			// values in OnActiveChanging.
			return true;
		}

		/// <summary>
		/// Extend the standard implementation by making sure the control is collapsed
		/// if we go in the inactive state, and clearing control content on transition
		/// from inactive to active.
		/// </summary>
		/// <param name="eventArgs"></param>
		protected override void OnActiveChanging(ActivationEventArgs eventArgs)
		{
			// We want to have the control collapsed if we are not active
			UiControl.Expanded = false;
			// The following code is required to make sure the Add Plot Info control
			// doesn't contain old values when active after doing plot settings management
			if (eventArgs.ToActive)
			{
				// Clear the UI and the stored snapshot together. Otherwise GetFieldValue and
				// UpdateValues could return values entered before the plot settings were managed.
				// Both stay empty until the next PersistUiState.
				Clear();
				lastFieldValues = null;
			}
			// Requesting true only shows the panel when the control has content; the setter keeps
			// it hidden while IsEmpty is true.
			ContentVisible = true;
			base.OnActiveChanging(eventArgs);
		}

		/// <summary>
		/// Read and store all text that's currently entered into the text fields
		/// controlled by us.
		/// </summary>
		public override void PersistUiState()
		{
			// Each call replaces the whole snapshot. Later edits in the control are invisible to
			// GetFieldValue, GetFieldValues and UpdateValues until this runs again.
			PltAdditionalPlotInfoControl additionalPlotInfoControl = uiComponent.AdditionalPlotInfoControl;

			// Store all current field values
			lastFieldValues = new Dictionary<string, IDictionary<object, object>>();
			// Pairs with the same group name are merged into one dictionary. If a key repeats
			// within a group, the last value wins.
			foreach (KeyValuePair<string, KeyValuePair<object, object>> entry in additionalPlotInfoControl.GetFieldValues())
			{
				KeyValuePair<object, object> valuePair = entry.Value;
				string groupName = entry.Key;
				object fieldKey = valuePair.Key;
				object fieldValue = valuePair.Value;
				// Find or create the value dictionary for a given group name
				IDictionary<object, object> fieldValues;
				if (!lastFieldValues.TryGetValue(groupName, out fieldValues))
				{
					fieldValues = new Dictionary<object, object>();
					lastFieldValues.Add(groupName, fieldValues);
				}

				// Update the field value
				if (fieldValues.ContainsKey(fieldKey))
				{
					fieldValues[fieldKey] = fieldValue;
				}
				else
				{
					fieldValues.Add(fieldKey, fieldValue);
				}
			}
		}
		#endregion

		/// <summary>
		/// Read text fields from the existing template and create one group per map
		/// 
		/// This is the default way of configuring the additional plot information control
		/// and doesn't have to be called, when the client code wishes to set up the control on its own.
		/// </summary>
		/// <param name="plotTemplate">The template</param>
		public void Initialize([NotNull] IPlotTemplate plotTemplate)
		{
			if (plotTemplate == null)
				throw new ArgumentNullException("plotTemplate");

			// Clear first so fields from an earlier template do not remain beside the new group.
			Clear();
			PltAdditonalPlotInfoGroup group = CreateGroup(plotTemplate);
			AddGroup(group);
			// The panel stays hidden when nothing was added, for example when a GroupAdding
			// handler cancelled the group.
			ContentVisible = !UiControl.AdditionalPlotInfoControl.IsEmpty;
		}

		/// <summary>
		/// Create a new group and initialize with values from the model 
		/// <param name="plotTemplate">The template</param>
		/// This method creates a new group, initializes it with the given plot data, but doesn't add that 
		/// group to the control itself.<br/>.
		/// Use this variant in conjunction with <c>PltAdditionalPlotInfoController.AddGroup</c> to get 
		/// complete control over groups and fields.
		/// </summary>
		public PltAdditonalPlotInfoGroup CreateGroup([NotNull] IPlotTemplate plotTemplate)
		{
			if (plotTemplate == null)
				throw new ArgumentNullException("plotTemplate");

			// Every group built here has the same name. Groups compare by name only, so all of
			// them are equal to one another, and ReadValuesIntoGroup matches them by that name.
			PltAdditonalPlotInfoGroup newGroup = new PltAdditonalPlotInfoGroup("group1");

			// always add an input field for the plot number, even if there is no such attribute
			newGroup.AddField("PLOT_NUMBER", Properties.Resources.txt_PlotNumberLabel, Properties.Resources.msg_AddPlotNumberInfoTooltip, plotTemplate.GetPlotAttribute("PLOT_NUMBER").ValueString);
			// Only editable texts without a field name consume a number. Three untitled texts with
			// one titled text between them are labelled 1, 2 and 3.
			int decorativeTextNumber = 1;
			foreach (IPlotText text in plotTemplate.GetAllText())
			{
				if (!text.IsFixedByTemplate)
				{
					string fieldTitle = text.FieldName;
					if (string.IsNullOrEmpty(fieldTitle))
						fieldTitle = string.Format(Properties.Resources.txt_DecorationTextLabel, decorativeTextNumber++);
					else
						fieldTitle = string.Format(Properties.Resources.txt_DecoTextFieldTitleFormatter, fieldTitle);

					string toolTip = text.Comment;
					if (string.IsNullOrEmpty(toolTip))
						toolTip = Properties.Resources.msg_DecorativeTextFieldTooltip;

					// The key is the template text object itself. UpdateValues later maps it to a
					// plot text through Position and ComparePlotTexts. If AddField receives a key
					// it already holds, it keeps the first field.
					newGroup.AddField(text, fieldTitle, toolTip, text.Text);
				}
			}
			return newGroup;
		}

		/// <summary>
		/// Update the data of the given plot with the information currently entered into the user interface.
		/// </summary>
		/// <param name="instantiatedPlot">The plot to be updated</param>
		public void UpdateValues([NotNull] IPlot instantiatedPlot)
		{
			if (instantiatedPlot == null)
				throw new ArgumentNullException("instantiatedPlot");

			IPlotTemplate plotTemplate = instantiatedPlot.PlotTemplate;
			if (null == plotTemplate)
				throw new ArgumentException(string.Format("The plot '{0}' hasn't been created from a template", instantiatedPlot), "instantiatedPlot");

			// Several editable texts may share a position, so each position maps to a list of
			// texts.
			MultiHashMap<Point, IPlotText, List<IPlotText>> texts = new MultiHashMap<Point, IPlotText, List<IPlotText>>(ContainerManipulators.ListManipulator<IPlotText>.Instance);
			foreach (IPlotText templateText in instantiatedPlot.GetAllText())
			{
				if (!templateText.IsFixedByTemplate)
				{
					texts.AddValue(templateText.Position, templateText);
				}
			}

			Feature plotFeature = instantiatedPlot.Feature;

			Dictionary<long, Feature> updatedFeatures = new Dictionary<long, Feature>();
			// Values come from the last PersistUiState snapshot, not from the live control. With
			// no snapshot, no field is written, but DATE_CREATED is still set.
			foreach (KeyValuePair<string, KeyValuePair<object, object>> fieldValues in GetFieldValues())
			{
				Autodesk.Map.IM.Data.Attribute attribute = null;
				Feature feature = null;

				string groupName = fieldValues.Key;
				object fieldKey = fieldValues.Value.Key;
				object newValue = fieldValues.Value.Value;

				// If client events use the group name and/or key, they need to handle the specific class instances
				ValueUpdatingEventArgs evtArgs = new ValueUpdatingEventArgs(groupName, fieldKey, newValue);
				// Handlers see every field before the default write and can replace it.
				OnValueUpdating(evtArgs);

				// If they want to cancel the update, they may add modified features to the update list
				if (evtArgs.Cancel)
				{
					// A cancelled field is not written by default. Features the handler registered
					// are still saved, once per FID.
					foreach (Feature toUpdate in evtArgs.FeaturesToUpdate)
					{
						long fid = toUpdate.FID;
						if (!updatedFeatures.ContainsKey(fid))
						{
							updatedFeatures.Add(fid, toUpdate);
						}
					}
					continue;
				}

				// Otherwise, the key must be a string or a decorative text instance
				if (fieldKey is string)
				{
					string templateItemName = (string)fieldKey;

					// A string key names an attribute of the plot feature. If the feature has no
					// such attribute, the field is skipped.
					attribute = plotFeature.Attributes[templateItemName];
					if (null == attribute)
					{
						continue;
					}
					
					feature = plotFeature;
				}
				else if (fieldKey is IPlotText)
				{
					IPlotText templateText = (IPlotText)fieldKey;

					// fixed texts can't be changed
					if (templateText.IsFixedByTemplate)
					{
						continue;
					}

					Point position = templateText.Position;
					ICollection<IPlotText> plotTextCol = null;

					// The position is unknown or all its texts were already taken by earlier
					// fields.
					if ((null == position) || (!texts.TryGetValue(position, out plotTextCol)))
					{
						continue;
					}

					// A lone text at a position is taken without comparison. When several share
					// it, only one that ComparePlotTexts accepts is used.
					bool isOnlyEntryForPosition = (1 == plotTextCol.Count);
					foreach (IPlotText curPlotText in plotTextCol)
					{
						if (!isOnlyEntryForPosition)
						{
							if (!ComparePlotTexts(templateText, curPlotText))
							{
								continue;
							}
							// Matched texts are removed so that no later field writes to the same
							// plot text. The break right after the removal keeps the loop from
							// continuing over the changed collection.
							texts.RemoveValue(position, curPlotText);
						}
						else
						{
							texts.Delete(position);
						}
						// The new value goes into the plot text's LABEL_TEXT attribute.
						attribute = curPlotText.GetPlotAttribute("LABEL_TEXT");
						feature = ((IPlotEntity)curPlotText).Feature;
						break;
					}
				}

				// Replace the attribute value with the new value
				if ((null != attribute) && (null != feature))
				{
					attribute.Value = newValue;
					// Dedupe by FID so a feature touched by several fields is updated only once.
					long fid = feature.FID;
					if (!updatedFeatures.ContainsKey(fid))
					{
						updatedFeatures.Add(fid, feature);
					}
				}
			}

			// Features are written only after all fields have been processed.
			foreach (Feature modifiedFeature in updatedFeatures.Values)
			{
				Feature featureToUpdate = modifiedFeature;
				// The feature is passed by ref, and what the local holds afterwards is not used.
				modifiedFeature.FeatureClass.UpdateFeature(ref featureToUpdate);
			}

			//if the user modifies the plot, we consider this as beeing "created" once again
            IPlotEntity pltbase = instantiatedPlot;
			// This runs on every call, even when no field was written, and uses local time.
			pltbase.GetPlotAttribute("DATE_CREATED").Value = DateTime.Now;
		}

		/// <summary>
		/// Add a new group to the control
		/// 
		/// This method allows the client to add a previously created and initialized group to the control.
		/// A group can be created and initialized from a plot template by using CreateGroup.<br/>
		/// Use this variant in conjunction with <c>PltAdditionalPlotInfoController.CreateGroup</c>.
		/// </summary>
		public void AddGroup([NotNull] PltAdditonalPlotInfoGroup plotInfoGroup)
		{
			if (plotInfoGroup == null)
				throw new ArgumentNullException("plotInfoGroup");

			GroupAddingEventArgs evtArgs = new GroupAddingEventArgs(plotInfoGroup);
			// A handler can veto the group. A vetoed group adds no column.
			OnGroupAdding(evtArgs);
			if (evtArgs.Cancel)
				return;

			PltAdditionalPlotInfoControl additionalInfoCtrl = uiComponent.AdditionalPlotInfoControl;

            // Each added group gets its own column.
            int colNumber = additionalInfoCtrl.AddNamedColumn(plotInfoGroup.Name);
			foreach (PltAdditionalPlotInfoField field in plotInfoGroup.GetFields())
			{
				Type targetType = field.TargetType;

				// This must be changed if we ever support more than strings
				if (typeof(string) != targetType)
					continue;

				// We just stored the initial value as a string too
				string initialValue = field.InitialValue as string;

				// InitialValue is passed as null when it is not a string.
				additionalInfoCtrl.AddTextEntryField(field.Key, colNumber, field.Title, field.Tooltip, initialValue);
			}
		}

		/// <summary>
		/// Get the value for a field with given key in a given group name
		/// </summary>
		/// <param name="groupName">The name of the group to query</param>
		/// <param name="key">The key of the field to query</param>
		/// <returns>
		/// null when no field value is available, no matching group exists in the control
		/// or no field with the given key exists
		/// </returns>
		public object GetFieldValue([NotNull] string groupName, [NotNull] object key)
		{
			if (string.IsNullOrEmpty(groupName))
				throw new ArgumentException("Parameter must neither be null nor an empty string", "groupName");
			if (key == null)
				throw new ArgumentNullException("key");

			// There is no snapshot before the first PersistUiState or after the controller becomes
			// active.
			if (null == lastFieldValues)
				return null;

			IDictionary<object, object> values;
			if (!lastFieldValues.TryGetValue(groupName, out values))
				return null;

			object value;
			if (!values.TryGetValue(key, out value))
				return null;

			return value;
		}

		/// <summary>
		/// Read current values of the fields contained within the plot group
		/// </summary>
		/// <param name="plotInfoGroup">The plot group</param>
		/// <returns>
		/// false when one of the fields in the plot group was not found in the control
		/// when values are requested
		/// </returns>
		public bool ReadValuesIntoGroup(PltAdditonalPlotInfoGroup plotInfoGroup)
		{
			bool allFieldsFound = true;
			foreach (KeyValuePair<string, KeyValuePair<object, object>> groupPair in GetFieldValues())
			{
				string groupName = groupPair.Key;
				// Only values stored under this group's name are copied.
				if (!String.Equals(plotInfoGroup.Name, groupName))
					continue;

				object fieldKey = groupPair.Value.Key;
				object fieldValue = groupPair.Value.Value;

				PltAdditionalPlotInfoField field = plotInfoGroup.GetField(fieldKey);
				if (null == field)
				{
					// The result turns false when the snapshot holds a key the group does not
					// know. Group fields without a stored value keep their InitialValue.
					allFieldsFound = false;
					continue;
				}

				field.InitialValue = fieldValue;
			}
			return allFieldsFound;
		}

		/// <summary>
		/// Retrieve all field values as a sequence
		/// </summary>
		/// <remarks>
		/// This does the same as 'GetFieldValue', but performs an enumeration instead
		/// of a direct lookup
		/// </remarks>
		public IEnumerable<KeyValuePair<string, KeyValuePair<object, object>>> GetFieldValues()
		{
			// Enumeration is deferred, so it reads whatever snapshot exists when iteration starts.
			if (null == lastFieldValues)
				yield break;

			foreach (KeyValuePair<string, IDictionary<object, object>> groupList in lastFieldValues)
			{
				string groupName = groupList.Key;
				IDictionary<object, object> valueList = groupList.Value;
				foreach (KeyValuePair<object, object> entry in valueList)
				{
					yield return new KeyValuePair<string, KeyValuePair<object, object>>(groupName, entry);
				}
			}
		}

		/// <summary>
		/// Read the settings from a control on a different page
		/// </summary>
		/// <param name="controlToReadFrom">The additional info control, whose values are to be added to this component</param>
		/// <param name="template">The plot template this control is associated with</param>
		public void ReadFromControl([JetBrains.Annotations.NotNull] PltAdditionalPlotInfoContainerControl controlToReadFrom, [JetBrains.Annotations.NotNull] IPlotTemplate template)
		{
			if (controlToReadFrom == null)
				throw new ArgumentNullException("controlToReadFrom");
			if (null == template)
				throw new ArgumentNullException("template");
			
			// A temporary controller reads the other control without touching this controller's
			// state. It is disposed when the using block ends.
			using (PltAdditionalPlotInfoController tempController = new PltAdditionalPlotInfoController(controlToReadFrom))
			{
				// Order matters. First build the group from the template, then snapshot the other
				// control, then copy matching values into the group. Values carry over only for
				// keys that compare equal to the template's keys.
				PltAdditonalPlotInfoGroup tempGroup = tempController.CreateGroup(template);
				tempController.PersistUiState();
				tempController.ReadValuesIntoGroup(tempGroup);

				// This control is rebuilt, but this controller's snapshot keeps its old contents
				// until PersistUiState runs.
				Clear();
				AddGroup(tempGroup);
			}
		}


		/// <summary>
		/// Clear out all field contents of the user interface
		/// </summary>
		public void Clear()
		{
			PltAdditionalPlotInfoControl additionalInfoControl = uiComponent.AdditionalPlotInfoControl;
			additionalInfoControl.ClearContent();
		}

		/// <summary>
		/// Control the visible state of the additional info control
		/// </summary>
		public bool ContentVisible
		{
			get
			{
				return contentVisible;
			}
			set
			{
				// The stored flag is the effective state. A request for true is stored as false
				// while the control is empty.
				contentVisible = (value == true) && (!uiComponent.AdditionalPlotInfoControl.IsEmpty);
				UiControl.expandablePanel.Visible = contentVisible;
			}
		}

		/// <summary>
		/// Raised when a group is added to the control.
		/// </summary>
		public event EventHandler<GroupAddingEventArgs> GroupAdding;

		/// <summary>
		/// Raise the event denoting group adding
		/// </summary>
		/// <param name="eventArgs">The event arguments</param>
		private void OnGroupAdding([NotNull] GroupAddingEventArgs eventArgs)
		{
			if (GroupAdding != null)
				GroupAdding(this, eventArgs);
		}

		/// <summary>
		/// Raised when a field is being updated
		/// </summary>
		public event EventHandler<ValueUpdatingEventArgs> ValueUpdating;

		/// <summary>
		/// Raise event denoting field value updating
		/// </summary>
		/// <param name="eventArgs">The event arguments</param>
		private void OnValueUpdating([NotNull] ValueUpdatingEventArgs eventArgs)
		{
			if (ValueUpdating != null)
				ValueUpdating(this, eventArgs);
		}

		/// <summary>
		/// Compare two text objects from the point of view if their visual representation
		/// is the same. This means, no attribute values are taken into account, but only
		/// the graphical representation.
		/// </summary>
		/// <param name="templateText">template text object</param>
		/// <param name="plotText">plot text object</param>
		/// <returns>
		/// true if visual representation is about the same, but the
		/// text content may or may not be the same
		/// </returns>
		private bool ComparePlotTexts([NotNull] IPlotText templateText, [NotNull] IPlotText plotText)
		{
			// The test is not complete for all properties of a text field, but should suffice for our purposes
			if (templateText.Orientation != plotText.Orientation)
				return false;
			// Text is compared as well, so a plot text whose content differs from the template
			// text's does not match when several texts share a position.
			if (templateText.Text != plotText.Text)
				return false;
			if (templateText.Comment != plotText.Comment)
				return false;
			if (templateText.HorizontalAlignment != plotText.HorizontalAlignment)
				return false;
			if (templateText.VerticalAlignment != plotText.VerticalAlignment)
				return false;

			// Only the presence of a valid fixed paper position is compared, not the positions
			// themselves.
			bool templateHasPosition = templateText.FixedPaperPosition != null && templateText.FixedPaperPosition.IsValid;
			bool plotHasPosition = plotText.FixedPaperPosition != null && plotText.FixedPaperPosition.IsValid;
			if (templateHasPosition != plotHasPosition)
				return false;

			return true;
		}
	}
}
