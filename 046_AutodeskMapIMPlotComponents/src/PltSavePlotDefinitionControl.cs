using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Filter;

namespace Autodesk.Map.IM.Plot.Components
{
	public partial class PltSavePlotDefinitionControl : UserControl, INotifyPropertyChanged
	{
		private IPlotConnection connection;
		private bool showTemplateGroups;
		private bool updatingUi;
		private Size logicalTextBoxSize;
		private Size logicalButtonSize;

		private const string LibraryGroupProp = "LibraryGroup";
		private const string PlotBaseNameProp = "PlotBaseName";
		private const string PlotNowProp = "PlotNow";
		private const string SavePlotBaseProp = "SavePlotBase";



		private SizeF currentScaleFactor = new SizeF(1, 1);

		public PltSavePlotDefinitionControl()
		{
            InitializeComponent();
		}



		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			// do not raise the [PropertyChanged] event when we're in the process of updating the UI 
			// according to the 'externally' setting the UI state
			if (updatingUi)
			{
				return;
			}

			PropertyChanged?.Invoke(this, eventArgs);
		}



		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IPlotConnection Connection
		{
			get => connection;

			set
			{
				connection = value;

				bool enable = connection != null;
				btnBrowse.Enabled = enable;
				txtName.Enabled = enable;

				// the user may have been playing around with it...
				// so reset it each time we set a new connection
				CurrentUiSettings = default(UiSaveSettings);

				if (enable)
				{
					// The name length follows the PLOT_NAME attribute; when no length is reported,
					// 0 is assigned.
					txtName.MaxLength =
						connection.GetPlotFeatureClassAttribute("PLT_PLOT", "PLOT_NAME").GetMaxLength()
							.GetValueOrDefault();
				}
			}
		}

		/// <summary>
		/// Needs a connection; with saving on it also needs a non-empty name and a library group.
		/// </summary>
		public bool SaveDefinitionValid => (connection != null) && (!SavePlotBase || (!string.IsNullOrEmpty(PlotBaseName) && (LibraryGroup != null)));

		public UiSaveSettings CurrentUiSettings
		{
			get => new UiSaveSettings(this);

			set
			{
				try
				{
					updatingUi = true;

					// SavingEnabled goes first, since disabling it collapses the panel before
					// SavePlotBase is applied. Null flags mean saving enabled, no saving and no
					// immediate plot.
					SavingEnabled = value.SavingEnabled ?? true;
					SavePlotBase = value.SavingRequired ?? false;
					PlotBaseName = string.IsNullOrEmpty(value.Name) ? string.Empty : value.Name;
					LibraryGroup = value.LibraryGroup;
					PlotNow = value.PlottingRequired ?? false;
				}
				finally
				{
					// the UpdatingUi flag prohibits the '[PropertyChanged]' event being raised while updating the UI state
					// however: after the update has been completed we have to raise the event in order to signal
					// all those who subscribed for [PropertyChanged] to check the UI state
					// because it changed 'externally'
					updatingUi = false;
					// The empty property name signals that all properties changed, and
					// RequiresResizing treats it as needing a resize.
					OnPropertyChanged(new PropertyChangedEventArgs(string.Empty));
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IPlotLibraryGroup LibraryGroup
		{
			get => txtLibraryLocation.Tag as IPlotLibraryGroup;

			set
			{
				bool isNull = value == null;
				if (!isNull)
				{
					if (connection == null)
					{
						throw new InvalidOperationException("Cannot pre-select a non-null / empty setting if no IPlotConnection has been set for this PltSavePlotDefinitionControl instance");
					}

					if (!connection.Equals(value.Connection))
					{
						throw new ArgumentException("The group's IPlotConnection has to be the same as passed to this instance's [Connection] property");
					}
				}

				// Restores the caller's flag instead of clearing it, so a call from the
				// CurrentUiSettings setter stays suppressed until that setter finishes.
				bool alreadyUpdatingUi = updatingUi;
				try
				{
					updatingUi = true;

					if (value == null)
					{
						txtLibraryLocation.Text = string.Empty;
					}
					else
					{
						string path = value.FullPath;
						// A leading double backslash is dropped from the displayed path only, so
						// \\Lib\Plots shows as Lib\Plots.
						if (path.StartsWith("\\\\", StringComparison.Ordinal))
						{
							path = path.Remove(0, 2);
						}

						txtLibraryLocation.Text = path;
					}

					// The Tag holds the group itself and is what the getter returns; the text is
					// only for display.
					txtLibraryLocation.Tag = value;
				}
				finally
				{
					updatingUi = alreadyUpdatingUi;
					// Raised only when no outer update is running; nested calls leave the event to
					// the outer setter.
					OnPropertyChanged(new PropertyChangedEventArgs(LibraryGroupProp));
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string PlotBaseName
		{
			get => txtName.Text;

			set
			{
				// A null or empty name is always accepted and stored as an empty string; any other
				// name needs a connection.
				bool isNull = string.IsNullOrEmpty(value);
				if (!isNull)
				{
					if (connection == null)
					{
						throw new InvalidOperationException("Cannot pre-select a non-null / empty setting if no IPlotConnection has been set for this PltSavePlotDefinitionControl instance");
					}
				}


				// This setter raises PropertyChanged itself once the flag is restored; the TextChanged
				// handler is suppressed while the flag is set.
				bool alreadyUpdatingUi = updatingUi;
				try
				{
					updatingUi = true;

					if (string.IsNullOrEmpty(value))
					{
						txtName.Text = string.Empty;
					}
					else
					{
						txtName.Text = value;
					}
				}
				finally
				{
					updatingUi = alreadyUpdatingUi;
					OnPropertyChanged(new PropertyChangedEventArgs(PlotBaseNameProp));
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool PlotNow
		{
			get => chkPlotNow.Checked;
			set => chkPlotNow.Checked = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SavePlotBase
		{
			get => pnlSavePlot.Expanded;
			set => pnlSavePlot.Expanded = value;
		}

		// --------------------------------------------



		/// <summary>
		/// Returns the ExpandablePanel instance that represents the "Save Plot" as expanded / collapsed
		/// The panel itself is not visible, it's just the border
		/// </summary>
		public Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel SavePlotPanel => pnlSavePlot;

		/// <summary>
		/// Returns the panel that is responsible for displaying / editing the Plot base name
		/// </summary>
		public Panel PlotBaseNamePanel => pnlName;

		public Button BrowseButton => btnBrowse;


		[DefaultValue(false)]
		public bool ShowTemplateGroups
		{
			get => showTemplateGroups;
			set => showTemplateGroups = value;
		}

		public Size ButtonSizes
		{
			get => logicalButtonSize;

			set
			{
				logicalButtonSize = value;
				SetButtonSize();
			}
		}

		/// <summary>
		/// sets or returns the logical size of the inner-most [TextBox]
		/// the other [TextBox] (aka Location) will then grow to it's full width, depending on whether
		/// the Save PlotDefinition is visible or not
		/// </summary>
		public Size TextBoxSizes
		{
			get => logicalTextBoxSize;

			set
			{
				logicalTextBoxSize = value;
				UpdateTextBoxSizes();
			}
		}

		[DefaultValue(true)]
		public bool SavePlotCheckBoxVisible
		{
			// This getter and SavingEnabled both read Expandable, so each reflects whichever of
			// the two setters ran last.
			get => pnlSavePlot.Expandable;

			set
			{
				pnlSavePlot.HideExpanderOnNotExpandable = true;
				lblSavePlotDefinition.Visible = value;
				pnlSavePlot.PanelTitle.Visible = value;

				if (!value)
				{
					// if the checkbox gets hidden we need to have the panel opened
					// so the [CheckBox] gets removed (see SetLocation sub in ExpandablePanel)
					pnlSavePlot.ExpanderPosition = LeftRightAlignment.Right;
					pnlSavePlot.Expanded = true;
				}
				else
				{
					pnlSavePlot.ExpanderPosition = LeftRightAlignment.Left;
				}

				pnlSavePlot.Expandable = value;

				UpdateTextBoxSizes();
				OnResize(new EventArgs());
			}
		}

		[DefaultValue(true)]
		public bool SavingEnabled
		{
			get => pnlSavePlot.Expandable;

			set
			{
				pnlSavePlot.HideExpanderOnNotExpandable = true;
				if (!value)
				{
					// Disabling saving collapses the panel, which turns SavePlotBase off.
					pnlSavePlot.Expanded = value;
				}

				pnlSavePlot.Expandable = value;
				pnlSavePlot.PanelTitle.Visible = value;
			}
		}



		public bool RequiresResizing(string propertyName)
		{
			// A null name never requires resizing.
			return propertyName != null &&
				   (propertyName.Length == 0 || propertyName.Equals(SavePlotBaseProp));
		}



		public void CopyValues(PltSavePlotDefinitionControl toCopyValuesTo)
		{
			if (toCopyValuesTo == null) throw new ArgumentNullException();

			bool thisNull = connection == null;
			bool toCopyToNull = toCopyValuesTo.connection == null;
			// Both connections must be null together, or both set and equal.
			if ((thisNull && !toCopyToNull) || (!thisNull && toCopyToNull))
			{
				throw new ArgumentException(
					"Both controls need to have their 'Connection' properties set to null or need to refer to the same IPlotConnection instance",
					"toCopyValuesTo");
			}

			if (!thisNull && !connection.Equals(toCopyValuesTo.connection))
			{
				throw new ArgumentException(
					"Both controls need to have their 'Connection' properties set to null or need to refer to the same IPlotConnection instance",
					"toCopyValuesTo");
			}

			toCopyValuesTo.pnlSavePlot.Expanded = pnlSavePlot.Expanded;
			// The Tag is copied before the displayed location text, so the target's
			// LibraryGroup matches the copied path.
			toCopyValuesTo.txtLibraryLocation.Tag = txtLibraryLocation.Tag;
			toCopyValuesTo.txtLibraryLocation.Text = txtLibraryLocation.Text;
			toCopyValuesTo.txtName.Text = txtName.Text;
			toCopyValuesTo.chkPlotNow.Checked = chkPlotNow.Checked;
		}



		public void PerformPostLayout()
		{
			SetButtonSize();
		}



		protected override void OnVisibleChanged(EventArgs e)
		{
			pnlSavePlot.Expanded = pnlSavePlot.Expanded; // reposition the buttons...

			base.OnVisibleChanged(e);
		}



		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			// A factor of 1,1 keeps the earlier factor. After scaling by 1.5, a later identity
			// call still leaves 1.5 for SetControlSizeScaled.
			if ((1 == factor.Height) && (1 == factor.Width))
			{
				return;
			}

			currentScaleFactor = factor;
		}   // ----------------------------------------------------------




		private void HandleBrowseLocation(object sender, EventArgs e)
		{
			// Without a connection the browse button does nothing.
			if(connection == null)
			{
				return;
			}

			IPltFilter filter;

			// Template mode browses library groups and allows a single IPlotTemplateGroup;
			// otherwise plot groups are listed.
			if (ShowTemplateGroups)
			{
                filter = new PltDefaultFilter(PltDefaultFilter.LibraryGroups);
            }
			else
			{
                filter = new PltDefaultFilter(PltDefaultFilter.PlotGroups);
            }
			
			PltBrowseLocationForm browseLocationForm = new PltBrowseLocationForm(this.connection, filter);

			if (ShowTemplateGroups)
			{
				browseLocationForm.MultiSelect = false;
				browseLocationForm.Selectable = typeof(IPlotTemplateGroup);
			}

			browseLocationForm.OkButtonText = Properties.Resources.btn_Select;
			DialogResult result = browseLocationForm.ShowDialog();

			if (result == DialogResult.OK)
			{
				// A selection that is not a library group yields null, which clears the location.
				IPlotLibraryGroup group = browseLocationForm.LibraryLocation as IPlotLibraryGroup;

				LibraryGroup = group;
			}
		}   



		// -------------------------------------
		// ---  SavePlotInfos
		// -------------------------------------

		private void HandlePlotNowChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(PlotNowProp));
		}



		private void HandleSavePanelExpandChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(SavePlotBaseProp));
		}



		private void HandleLibraryLocationTextChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(LibraryGroupProp));
		}



		private void HandlePlotBaseNameChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(PlotBaseNameProp));
		}



		private void UpdateTextBoxSizes()
		{
			// An empty logical size keeps the designer sizes.
			if (!logicalTextBoxSize.IsEmpty)
			{
				txtName.SetControlSizeScaled(logicalTextBoxSize, currentScaleFactor);
				txtLibraryLocation.SetControlSizeScaled(logicalTextBoxSize, currentScaleFactor);

				if (SavePlotCheckBoxVisible)
				{
					// SavePlotDefinition CheckBox is visible
					// adjust the width, so its right border matches the right border of [txtName] 
					// -> essentially it just extends 'to the right'
					// Caution: this code is sensitive to UI changes in the 
					// [PltSavePlotDefinitionControl.Designer.cs] file
					int leftMargin = pnlSavePlot.PanelContent.Location.X;
					int relativeLeftOffset = txtName.Location.X;
					int newWidth = txtLibraryLocation.Width;
					// Example: a width of 300 with a content margin of 20 and txtName at x 12
					// becomes 268.
					newWidth = newWidth - leftMargin - relativeLeftOffset;
					txtLibraryLocation.Width = newWidth;
				}
			}
		}



		private void SetButtonSize()
		{
			if (!logicalButtonSize.IsEmpty)
			{
				btnBrowse.SetControlSizeScaled(logicalButtonSize, true, currentScaleFactor);
			}
		}
	}
}
