/*
 * Hosts a feature selection panel stacked in three table rows: the feature-selection container
 * (row 0), the filter group (row 1) and the review group (row 2). Initialize builds a
 * FeatureSelectionEnhancedLayer from the document and restores the user's filtered feature class
 * IDs from settings. It hands that layer to the filter and review controls and to a controller
 * that drives the selection container. Layer events are re-raised as this control's own events.
 * SaveSettings writes the filter state back under the same setting thema, and members that reach
 * the controller need Initialize to have run first.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.UserControls.CollapsibleGroupBox;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.Filter;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.ReviewSelection;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Utilities;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
	public class FeatureSelectionEnhanced : UserControl, IFeatureSelectionEnhanced
	{
		/// <summary>
		/// Key under the setting thema where filtered feature class IDs are stored per user;
		/// Initialize reads it and SaveSettings writes or deletes it.
		/// </summary>
		private const string FilterFeatureClassIDSettingsKey = "FilterFeatureClassID";

		private FeatureSelectionEnhancedLayer featureSelectionLayer;

		private FeatureSelectionEnhancedController featureSelectionEnhancedController;

		/// <summary>
		/// A null value means settings are neither read nor saved; Initialize rejects an empty
		/// string.
		/// </summary>
		private string settingThema;

		/// <summary>
		/// Height of the filter row kept while it is hidden, so FilterVisible = true can restore
		/// it.
		/// </summary>
		private float filterRowHeigth;

		private float reviewRowHeigth;

		private IContainer components;

		private TableLayoutPanel tableLayoutPanel;

		private CollapsibleGroupBoxDesktop groupBoxReview;

		private CollapsibleGroupBoxDesktop groupBoxFilter;

		private CollapsibleGroupBoxDesktop groupBoxSelectFeatures;

		private FeatureSelectionFilterControl featureFilterControl;

		private FeatureSelectionExplorerControl featureReviewExplorerControl;

		private FeatureSelectionContainer featureSelectContainer;

		/// <summary>
		/// Starts true, so setting FilterVisible to true before any hide returns early and does not
		/// touch the row height.
		/// </summary>
		private bool isFilterVisible = true;

		private bool isReviewVisible = true;

		/// <summary>
		/// Backing delegates for the public events; the handlers attached in Initialize invoke them
		/// with this control as sender.
		/// </summary>
		private event SelectedFeatureEventHandler selectedFeatureChanged;

		private event OnSelectedFeatureEventHandler newSelectedFeatures;

		private event OnSelectedFeatureEventHandler newFilteredFeatures;

		private event GetAvailableLoadFeatureClasses getAvailableLoadFeatureClasses;

		/// <summary>
		/// Fixed at construction; it picks themed or desktop group boxes and is passed to the child
		/// controls and the controller.
		/// </summary>
		public bool IsThemeSupportable { get; }

		/// <summary>
		/// Null until Initialize has created the layer.
		/// </summary>
		public ITbDictionary<FeatureClass, ICollection<Feature>> SelectedFeatures
		{
			get
			{
				if (featureSelectionLayer == null)
				{
					return null;
				}
				return featureSelectionLayer.SelectedFeatures;
			}
		}

		public ITbDictionary<Autodesk.Map.IM.Utilities.UtilityFeatureClass, ICollection<UtilityFeature>> SelectedUtilityFeatures
		{
			get
			{
				if (featureSelectionLayer == null)
				{
					return null;
				}
				return featureSelectionLayer.SelectedUtilityFeatures;
			}
		}

		public ITbDictionary<FeatureClass, ICollection<Feature>> SelectedInvalidUtilityFeatures
		{
			get
			{
				if (featureSelectionLayer == null)
				{
					return null;
				}
				return featureSelectionLayer.SelectedInvalidUtilityFeatures;
			}
		}

		public event SelectedFeatureEventHandler SelectedFeatureChanged
		{
			add
			{
				selectedFeatureChanged += value;
			}
			remove
			{
				selectedFeatureChanged -= value;
			}
		}

		public event OnSelectedFeatureEventHandler NewSelectedFeatures
		{
			add
			{
				newSelectedFeatures += value;
			}
			remove
			{
				newSelectedFeatures -= value;
			}
		}

		public event OnSelectedFeatureEventHandler NewFilteredFeatures
		{
			add
			{
				newFilteredFeatures += value;
			}
			remove
			{
				newFilteredFeatures -= value;
			}
		}

		public event GetAvailableLoadFeatureClasses GetAvailableLoadFeatureClasses
		{
			add
			{
				getAvailableLoadFeatureClasses += value;
			}
			remove
			{
				getAvailableLoadFeatureClasses -= value;
			}
		}

		public bool FilterVisible
		{
			get
			{
				return isFilterVisible;
			}
			set
			{
				if (value == isFilterVisible)
				{
					return;
				}
				// The group box and its table row are both adjusted, because a hidden control
				// alone would still leave its row's space in the layout.
				isFilterVisible = value;
				groupBoxFilter.Visible = value;
				// GetRow returns -1 when the group box is not in the panel; the row style is then
				// left alone.
				int row = tableLayoutPanel.GetRow(groupBoxFilter);
				if (row != -1)
				{
					RowStyle rowStyle = tableLayoutPanel.RowStyles[row];
					if (rowStyle != null)
					{
						if (!value)
						{
							// Saves the current height before zeroing it, e.g. a row of 40 becomes
							// 0 and returns to 40 when shown again.
							filterRowHeigth = rowStyle.Height;
							rowStyle.Height = 0f;
						}
						else
						{
							rowStyle.Height = filterRowHeigth;
						}
					}
				}
			}
		}

		public bool ReviewVisible
		{
			get
			{
				return isReviewVisible;
			}
			set
			{
				if (value == isReviewVisible)
				{
					return;
				}
				isReviewVisible = value;
				groupBoxReview.Visible = value;
				int row = tableLayoutPanel.GetRow(groupBoxReview);
				if (row != -1)
				{
					RowStyle rowStyle = tableLayoutPanel.RowStyles[row];
					if (rowStyle != null)
					{
						if (!value)
						{
							// Same save-and-zero scheme as the filter row, using reviewRowHeigth.
							reviewRowHeigth = rowStyle.Height;
							rowStyle.Height = 0f;
						}
						else
						{
							rowStyle.Height = reviewRowHeigth;
						}
					}
				}
			}
		}

		public int FilterHeight
		{
			get
			{
				return groupBoxFilter.Size.Height;
			}
			set
			{
				// Zero or negative heights and unchanged heights are ignored.
				if (groupBoxFilter.Size.Height != value && value > 0)
				{
					groupBoxFilter.Size = new Size(groupBoxFilter.Size.Width, value);
				}
			}
		}

		public int ReviewHeight
		{
			get
			{
				return groupBoxReview.Size.Height;
			}
			set
			{
				if (groupBoxReview.Size.Height != value && value > 0)
				{
					groupBoxReview.Size = new Size(groupBoxReview.Size.Width, value);
				}
			}
		}

		public bool SelectIsCollapsed
		{
			get
			{
				return groupBoxSelectFeatures.IsCollapsed;
			}
			set
			{
				if (groupBoxSelectFeatures.IsCollapsed != value)
				{
					groupBoxSelectFeatures.IsCollapsed = value;
				}
			}
		}

		public bool FilterIsCollapsed
		{
			get
			{
				return groupBoxFilter.IsCollapsed;
			}
			set
			{
				if (groupBoxFilter.IsCollapsed != value)
				{
					groupBoxFilter.IsCollapsed = value;
				}
			}
		}

		public bool ReviewIsCollapsed
		{
			get
			{
				return groupBoxReview.IsCollapsed;
			}
			set
			{
				if (groupBoxReview.IsCollapsed != value)
				{
					groupBoxReview.IsCollapsed = value;
				}
			}
		}

		public bool LoadFeatureGeometrie
		{
			get
			{
				// Reads the controller directly, so Initialize must have been called first.
				return featureSelectionEnhancedController.LoadFeatureGeometrie;
			}
			set
			{
				featureSelectionEnhancedController.LoadFeatureGeometrie = value;
			}
		}

		/// <summary>
		/// IsThemeSupportable is set before InitializeComponent because CreateThemeAwareControls
		/// reads it to choose the child control types.
		/// </summary>
		public FeatureSelectionEnhanced(bool isThemeSupportable)
		{
			IsThemeSupportable = isThemeSupportable;
			InitializeComponent();
		}

		public FeatureSelectionEnhanced()
			: this(isThemeSupportable: false)
		{
		}

		public void Initialize(Document document)
		{
			// Each shorter overload passes null for the parts it omits and ends in the
			// four-argument Initialize.
			Initialize(document, null, null);
		}

		public void Initialize(Document document, string settingThema)
		{
			Initialize(document, null, settingThema);
		}

		public void Initialize(Document document, ICollection<FeatureClass> availableFeatureClasses, string settingThema)
		{
			Initialize(document, availableFeatureClasses, null, settingThema);
		}

		public void Initialize(Document document, ICollection<FeatureClass> availableFeatureClasses, ICollection<FeatureClass> availableFilterFeatureClasses, string settingThema)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}
			// Null is allowed and disables settings persistence; only an empty string is rejected.
			if (string.Empty == settingThema)
			{
				throw new ArgumentException("The setting thema can't be empty", "settingThema");
			}
			this.settingThema = settingThema;
			// With no list given, every feature class of the document's connection is offered.
			if (availableFeatureClasses == null)
			{
				availableFeatureClasses = new List<FeatureClass>();
				foreach (FeatureClass featureClass in document.Connection.FeatureClasses)
				{
					availableFeatureClasses.Add(featureClass);
				}
			}
			// Without a separate filter list, the layer constructor is given only the available
			// classes.
			if (availableFilterFeatureClasses == null)
			{
				featureSelectionLayer = new FeatureSelectionEnhancedLayer(document, availableFeatureClasses);
			}
			else
			{
				featureSelectionLayer = new FeatureSelectionEnhancedLayer(document, availableFeatureClasses, availableFilterFeatureClasses);
			}
			if (!string.IsNullOrEmpty(settingThema))
			{
				// Restores the IDs stored for the current user; a null result leaves the layer's
				// own filter state in place.
				IList<long> list = document.Settings.ReadCollection<long>(settingThema, FilterFeatureClassIDSettingsKey, Dependency.CurrentUser, null);
				if (list != null)
				{
					featureSelectionLayer.FilteredFeatureClassIDs = list;
				}
			}
			// The child controls get the layer before the controller is created and initialized,
			// so all of them share this one layer instance.
			featureFilterControl.Initialize(featureSelectionLayer);
			featureReviewExplorerControl.Initialize(featureSelectionLayer);
			featureSelectionEnhancedController = new FeatureSelectionEnhancedController(featureSelectionLayer, featureSelectContainer, IsThemeSupportable);
			featureSelectionEnhancedController.Initialize();
			// Layer events are forwarded with this control as sender, so subscribers never see the
			// internal layer.
			featureSelectionLayer.SelectedFeatureChanged += delegate (object sender, SelectedFeatureEventArgs e)
			{
				if (this.selectedFeatureChanged != null)
				{
					this.selectedFeatureChanged(this, e);
				}
			};
			featureSelectionLayer.NewSelectedFeatures += delegate (object sender, OnSelectedFeatureEventArgs e)
			{
				if (this.newSelectedFeatures != null)
				{
					this.newSelectedFeatures(this, e);
				}
			};
			featureSelectionLayer.NewFilteredFeatures += delegate (object sender, OnSelectedFeatureEventArgs e)
			{
				if (this.newFilteredFeatures != null)
				{
					this.newFilteredFeatures(this, e);
				}
			};
			// With no subscriber the incoming classes are returned unchanged; with several, the
			// delegate call yields the last subscriber's result.
			featureSelectionLayer.GetAvailableLoadFeatureClasses += delegate (ICollection<FeatureClass> filterFeatureClasses)
			{
				return (this.getAvailableLoadFeatureClasses != null) ? this.getAvailableLoadFeatureClasses(filterFeatureClasses) : filterFeatureClasses;
			};
		}

		/// <summary>
		/// Does nothing before Initialize, without a setting thema, or when the connection is
		/// closed.
		/// </summary>
		public void SaveSettings()
		{
			if (!string.IsNullOrEmpty(settingThema) && featureSelectionLayer != null && featureSelectionLayer.Document.Connection.IsOpen)
			{
				// When at least one class is not filtered, the filtered IDs are written. Otherwise
				// the key is deleted, so the next Initialize reads null and keeps the layer's own
				// filter state.
				if (featureSelectionLayer.NonFilteredFeatureClasses.Count > 0)
				{
					featureSelectionLayer.Document.Settings.Write<long>(settingThema, FilterFeatureClassIDSettingsKey, Dependency.CurrentUser, featureSelectionLayer.FilteredFeatureClassIDs);
				}
				else
				{
					featureSelectionLayer.Document.Settings.Delete(settingThema, FilterFeatureClassIDSettingsKey, Dependency.CurrentUser);
				}
			}
		}

		/// <summary>
		/// With AutoSize the review row sizes to its content and the panel docks to the top.
		/// Otherwise the review row takes a percentage and the panel fills the control.
		/// </summary>
		private void FeatureSelectionEnhanced_AutoSizeChanged(object sender, EventArgs e)
		{
			if (AutoSize)
			{
				groupBoxReview.Dock = DockStyle.Top;
				((TableLayoutStyle)tableLayoutPanel.RowStyles[tableLayoutPanel.GetRow(groupBoxReview)]).SizeType = SizeType.AutoSize;
				tableLayoutPanel.Dock = DockStyle.Top;
				tableLayoutPanel.AutoSize = true;
			}
			else
			{
				groupBoxReview.Dock = DockStyle.Fill;
				((TableLayoutStyle)tableLayoutPanel.RowStyles[tableLayoutPanel.GetRow(groupBoxReview)]).SizeType = SizeType.Percent;
				tableLayoutPanel.Dock = DockStyle.Fill;
				tableLayoutPanel.AutoSize = false;
			}
		}

		/// <summary>
		/// Called from InitializeComponent before any layout code uses these fields; themed group
		/// boxes are used only when IsThemeSupportable is true.
		/// </summary>
		private void CreateThemeAwareControls()
		{
			featureReviewExplorerControl = new FeatureSelectionExplorerControl(IsThemeSupportable);
			featureFilterControl = new FeatureSelectionFilterControl(IsThemeSupportable);
			if (IsThemeSupportable)
			{
				groupBoxReview = new AcMapThemedCollapsibleGroupBox();
				groupBoxSelectFeatures = new AcMapThemedCollapsibleGroupBox();
				groupBoxFilter = new AcMapThemedCollapsibleGroupBox();
			}
			else
			{
				groupBoxReview = new CollapsibleGroupBoxDesktop();
				groupBoxSelectFeatures = new CollapsibleGroupBoxDesktop();
				groupBoxFilter = new CollapsibleGroupBoxDesktop();
			}
		}

		/// <summary>
		/// Returns null before Initialize has created the controller.
		/// </summary>
		public IFeatureSelectionControl GetSelectionControl(string id)
		{
			if (featureSelectionEnhancedController != null)
			{
				return featureSelectionEnhancedController.GetControl(id);
			}
			return null;
		}

		public int RemoveSelectionControl(string id, bool reloadSelectionControls)
		{
			// An empty id is reported as ArgumentNullException, the same as null.
			if (string.IsNullOrEmpty(id))
			{
				throw new ArgumentNullException("id");
			}
			if (featureSelectionEnhancedController != null)
			{
				// Returns the controller's result, or -1 before Initialize. Passing
				// reloadSelectionControls reruns controller Initialize so the container reflects
				// the change.
				int result = featureSelectionEnhancedController.RemoveControl(id);
				if (reloadSelectionControls)
				{
					featureSelectionEnhancedController.Initialize();
				}
				return result;
			}
			return -1;
		}

		public void AddSelectionControl(IFeatureSelectionControl userControl, bool reloadSelectionControls)
		{
			if (userControl == null)
			{
				throw new ArgumentNullException("userControl");
			}
			// Before Initialize the control is silently not added.
			if (featureSelectionEnhancedController != null)
			{
				featureSelectionEnhancedController.AddControl(userControl);
				if (reloadSelectionControls)
				{
					featureSelectionEnhancedController.Initialize();
				}
			}
		}

		public void AddSelectionControl(int index, IFeatureSelectionControl userControl, bool reloadSelectionControls)
		{
			if (userControl == null)
			{
				throw new ArgumentNullException("userControl");
			}
			if (featureSelectionEnhancedController != null)
			{
				// Same as the other overload, but the controller inserts the control at the given
				// index.
				featureSelectionEnhancedController.AddControl(index, userControl);
				if (reloadSelectionControls)
				{
					featureSelectionEnhancedController.Initialize();
				}
			}
		}

		public int AddSelectedFeatures(IList<Feature> featureList, out string statusText, StatusForm<object> form)
		{
			if (featureList == null)
			{
				throw new ArgumentNullException("featureList");
			}
			// statusText is assigned first so the out parameter is set even when the method
			// returns -1 before Initialize.
			statusText = string.Empty;
			if (featureSelectionEnhancedController != null)
			{
				// The callback lets the controller disable the Cancel button on the given status
				// form once it decides to.
				return featureSelectionEnhancedController.AddSelectedFeatures(featureList, out statusText, delegate
				{
					AbstractFeatureSelectionController.DisableCancelOnStatusForm(form);
				});
			}
			return -1;
		}

		public void RemoveSelectItemJob()
		{
			// Removes the built-in control with this fixed id without reloading the container; the
			// controller must already exist.
			featureSelectionEnhancedController.RemoveControl("SELECT_FROM_JOB_CONTROL");
		}

		public void RemoveSelectItemTrace()
		{
			featureSelectionEnhancedController.RemoveControl("SELECT_FROM_TRACE_CONTROL");
		}

		public void RemoveSelectItemMap()
		{
			featureSelectionEnhancedController.RemoveControl("SELECT_IN_MAP_CONTROL");
		}

		public void RemoveSelectItemFeatureClass()
		{
			featureSelectionEnhancedController.RemoveControl("SELECT_FROM_FEATURECLASS");
		}

		public void RemoveSelectItemAreaTopology()
		{
			featureSelectionEnhancedController.RemoveControl("SELECT_FROM_AREA_TOPOLOGY");
		}

		/// <summary>
		/// Disposes the designer component container before the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places the three group boxes in rows 0 to 2 and nests each child control in its group
		/// box. Resources are applied from the control's resource file and scaling is set to DPI.
		/// Layout is suspended while this runs and resumed at the end.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FeatureSelectionEnhanced));
			tableLayoutPanel = new TableLayoutPanel();
			featureSelectContainer = new FeatureSelectionContainer();
			CreateThemeAwareControls();
			tableLayoutPanel.SuspendLayout();
			groupBoxReview.SuspendLayout();
			groupBoxFilter.SuspendLayout();
			groupBoxSelectFeatures.SuspendLayout();
			SuspendLayout();
			resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
			tableLayoutPanel.Controls.Add(groupBoxReview, 0, 2);
			tableLayoutPanel.Controls.Add(groupBoxFilter, 0, 1);
			tableLayoutPanel.Controls.Add(groupBoxSelectFeatures, 0, 0);
			tableLayoutPanel.Name = "tableLayoutPanel";
			resources.ApplyResources(groupBoxReview, "groupBoxReview");
			groupBoxReview.Controls.Add(featureReviewExplorerControl);
			groupBoxReview.Name = "groupBoxReview";
			groupBoxReview.TabStop = false;
			resources.ApplyResources(featureReviewExplorerControl, "featureReviewExplorerControl");
			featureReviewExplorerControl.Name = "featureReviewExplorerControl";
			resources.ApplyResources(groupBoxFilter, "groupBoxFilter");
			groupBoxFilter.Controls.Add(featureFilterControl);
			groupBoxFilter.Name = "groupBoxFilter";
			groupBoxFilter.TabStop = false;
			resources.ApplyResources(featureFilterControl, "featureFilterControl");
			featureFilterControl.MinimumSize = new Size(140, 70);
			featureFilterControl.Name = "featureFilterControl";
			resources.ApplyResources(groupBoxSelectFeatures, "groupBoxSelectFeatures");
			groupBoxSelectFeatures.Controls.Add(featureSelectContainer);
			groupBoxSelectFeatures.Name = "groupBoxSelectFeatures";
			groupBoxSelectFeatures.TabStop = false;
			resources.ApplyResources(featureSelectContainer, "featureSelectContainer");
			featureSelectContainer.Name = "featureSelectContainer";
			AutoScaleMode = AutoScaleMode.Dpi;
			AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			Controls.Add(tableLayoutPanel);
			MinimumSize = new Size(100, 80);
			Name = "FeatureSelectionEnhanced";
			resources.ApplyResources(this, "$this");
			AutoSizeChanged += new EventHandler(FeatureSelectionEnhanced_AutoSizeChanged);
			tableLayoutPanel.ResumeLayout(false);
			tableLayoutPanel.PerformLayout();
			groupBoxReview.ResumeLayout(false);
			groupBoxFilter.ResumeLayout(false);
			groupBoxSelectFeatures.ResumeLayout(false);
			groupBoxSelectFeatures.PerformLayout();
			ResumeLayout(false);
		}
	}
}
