/*
 * Drives a PltSavePlotControl for one plot connection: it preselects the destination group and
 * base name, picks the footer button from the current save and plot choices, and reports changes
 * in the embedded definition control to the base controller. When the panel activates, it loads
 * the PlotNow and SavePlotBase defaults from the connection settings. When it deactivates, it
 * first writes the visible checkbox states back into those settings and then resets the UI. The
 * settingUiValues flag stops its own writes from looking like user edits.
 */
using System;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
	public class PltSavePlotController : PltUserControlController<PltSavePlotControl>
	{
		private IPlotConnection plotConnection;
		/// <summary>
		/// True only while OnActiveChanging writes PlotNow and SavePlotBase, so both handlers
		/// return early instead of raising content or resize notifications for those writes.
		/// </summary>
		private bool settingUiValues;

		/// <summary>
		/// Snapshot taken by PersistUiState; cleared to default each time the panel becomes active.
		/// </summary>
		private UiSaveSettings persistedSettings;

		public PltSavePlotController(IPlotConnection plotConnection, PltSavePlotControl uiControl) : base(uiControl)
		{
			if (plotConnection == null)
			{
				throw new ArgumentNullException(nameof(plotConnection));
			}
			if (!plotConnection.Valid)
			{
				throw new ArgumentException("The instance has already been invalidated", nameof(plotConnection));
			}

			this.plotConnection = plotConnection;
		}



		public void PreselectSettings(IPlotLibraryGroup destGroup, string plotBaseName)
		{
			if (destGroup == null)
			{
				throw new ArgumentNullException(nameof(destGroup));
			}

			// The group must come from the same valid connection, otherwise the definition control
			// would get a group it cannot browse consistently.
			if (!destGroup.Connection.Valid || !destGroup.Connection.Equals(plotConnection))
			{
				throw new ArgumentException(
					"The group's IPlotConnection has to be valid and has to be the same as this controller has been initialized with",
					nameof(destGroup));
			}

			UiControl.SavePlotDefinitionControl.LibraryGroup = destGroup;
			UiControl.SavePlotDefinitionControl.PlotBaseName = plotBaseName;
		}



		public void SetFooterButtons(bool savingAllowed, PltFooterButtonCleaner footerButtonCleaner)
		{
			if (footerButtonCleaner == null)
			{
				throw new ArgumentNullException(nameof(footerButtonCleaner));
			}

			SetFooterButtons(savingAllowed, footerButtonCleaner.AddButton);
		}



		public void SetFooterButtons(bool savingAllowed, PltFooterController footerController)
		{
			if (footerController == null)
			{
				throw new ArgumentNullException(nameof(footerController));
			}

			// Wraps the footer controller's AddButton in the private delegate so both public
			// overloads share one button-choosing routine.
			AddButtonDelegate done = delegate(int btnId, string buttonText) { footerController.AddButton(btnId, buttonText); };
			SetFooterButtons(savingAllowed, done);
		}



		public UiSaveSettings CurrentUiSettings
		{
			get => uiComponent.SavePlotDefinitionControl.CurrentUiSettings;
			set => uiComponent.SavePlotDefinitionControl.CurrentUiSettings = value;
		}



		public UiSaveSettings PersistedSettings => persistedSettings;

		public bool ShowTemplateGroups
		{
			get => UiControl.SavePlotDefinitionControl.ShowTemplateGroups;
			set => UiControl.SavePlotDefinitionControl.ShowTemplateGroups = value;
		}



		public override void PersistUiState()
		{
			persistedSettings = uiComponent.SavePlotDefinitionControl.CurrentUiSettings;
		}



		/// <summary>
		/// Detaching checks uiComponent for null, so it is safe to call after the control is gone;
		/// attaching does not.
		/// </summary>
		protected override void AttachEvents(bool attach)
		{
			if (attach)
			{
				uiComponent.CreateIslandMapCheckBox.CheckedChanged += HandleCreateIslandMapCheckedChanged;
				uiComponent.SavePlotDefinitionControl.PropertyChanged += HandleSaveDefPropertyChanged;
			}
			else if (uiComponent != null)
			{
				uiComponent.CreateIslandMapCheckBox.CheckedChanged -= HandleCreateIslandMapCheckedChanged;
				uiComponent.SavePlotDefinitionControl.PropertyChanged -= HandleSaveDefPropertyChanged;
			}

			base.AttachEvents(attach);
		}



		protected override void OnActiveChanging(ActivationEventArgs eventArgs)
		{
			bool toActive = eventArgs.ToActive;

			if (toActive)
			{
				// The write-back below runs before the reset further down, because the reset reads
				// these same settings; each value is saved only when its checkbox is visible.
				persistedSettings = default(UiSaveSettings);
			}
			else
			{
				if (uiComponent.SavePlotDefinitionVisible)
				{
					if (uiComponent.SavePlotCheckBoxVisible)
					{
						plotConnection.Settings.SavePlotByDefault = uiComponent.SavePlotDefinitionControl.SavePlotBase;
					}

					if (uiComponent.PlotNowCheckBoxVisible)
					{
						plotConnection.Settings.ImmediatePlotting = uiComponent.SavePlotDefinitionControl.PlotNow;
					}
				}
			}



			////////////////////
			// reset UI

			uiComponent.CreateIslandPanelVisible = false;
			uiComponent.SavePlotDefinitionVisible = true;
			uiComponent.SavePlotCheckBoxVisible = true;
			uiComponent.HeadingText = string.Empty;



			try
			{
				settingUiValues = true;
				// On activation both values come from the settings; on deactivation PlotNow is
				// forced false and SavePlotBase true. For example, deactivating with
				// ImmediatePlotting true still leaves PlotNow unchecked.
				uiComponent.SavePlotDefinitionControl.PlotNow = toActive && plotConnection.Settings.ImmediatePlotting;
				uiComponent.SavePlotDefinitionControl.SavePlotBase = !toActive || plotConnection.Settings.SavePlotByDefault;
			}
			finally
			{
				settingUiValues = false;
			}

			base.OnActiveChanging(eventArgs);
		}



		public override bool CanSetActive(bool newIsActive) => true;

		public override bool Validate(bool indicateError)
		{
			// if the [UserControl] is not visible we neither can nor need to validate it
			if (!uiComponent.Visible)
			{
				// An invisible panel reports true, so callers are not blocked by it.
				return true;
			}

			// Fails only when the save-definition area is shown and its definition is incomplete,
			// such as saving with an empty name or no library group.
			return !(uiComponent.SavePlotDefinitionVisible && !uiComponent.SavePlotDefinitionControl.SaveDefinitionValid);
		}

		public override void OnPostLayout()
		{
			// Layout calls can arrive after disposal; touching the control then would hit disposed
			// children.
			if (IsDisposed)
			{
				return;
			}

			UiControl.PerformPostLayout();
		}

		// ----------------------------------------------------------




		private void HandleSaveDefPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (!Active || settingUiValues)
			{
				// no need to check event handling if we're not active at the moment
				return;
			}


			// Only the save-definition control is subscribed to this handler, so the cast holds.
			PltSavePlotDefinitionControl control = (PltSavePlotDefinitionControl)sender;

			OnUiContentChanged(new EventArgs());
			// An empty property name (a bulk CurrentUiSettings update) or SavePlotBase changes the
			// panel height; other properties only change content.
			if (control.RequiresResizing(e.PropertyName))
			{
				OnUiResized(new EventArgs());
			}
		}



		private void HandleCreateIslandMapCheckedChanged(object sender, EventArgs e)
		{
			if (!Active || settingUiValues)
			{
				// no need to check event handling if we're not active at the moment
				return;
			}

			// The island-map checkbox directly shows or hides the save-definition area.
			uiComponent.SavePlotDefinitionVisible = uiComponent.CreateIslandMapCheckBox.Checked;
			OnUiContentChanged(new EventArgs());
		}



		private void SetFooterButtons(bool savingAllowed, AddButtonDelegate buttonDelegate)
		{
			// Settings are read before SavingEnabled changes the control. With saving allowed,
			// save plus plot gives button 6, save alone gives 7, and no save gives 5; without
			// saving allowed the result is always 5.
			UiSaveSettings settings = CurrentUiSettings;

			uiComponent.SavingEnabled = savingAllowed;
			uiComponent.SavePlotDefinitionVisible = true;

			if (savingAllowed)
			{
				if (settings.SavingRequired.Value)
				{
					if (settings.PlottingRequired.Value)
					{
						buttonDelegate(6, Resources.txt_btnSaveAndPlot);
					}
					else
					{
						buttonDelegate(7, Resources.txt_SavePlot);
					}
				}
				else
				{
					buttonDelegate(5, Resources.txt_btnPlot);
				}
			}
			else
			{
				buttonDelegate(5, Resources.txt_btnPlot);
			}
		}

		private delegate void AddButtonDelegate(int btnId, string buttonText);
	}
}
