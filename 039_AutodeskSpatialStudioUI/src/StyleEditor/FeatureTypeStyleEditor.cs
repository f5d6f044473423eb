/*
 * Provides the user control that edits the rules of one feature type style (area, line, point or
 * composite) inside a vector scale range. SetContents binds the control to a layer, a scale range
 * and a style. It subscribes to their change events, sets the typed style field that matches the
 * style's runtime type and clears the other three, so RuleCount, GetRule and Rules can dispatch on
 * whichever one is set. The rules are mirrored into a four-column DataTable shown by ruleGrid.
 * Model changes set rulesChanged and request idle time, and the IdleManager callback later refills
 * the table, restores the selected cell and resizes the columns. User actions (toolbar buttons,
 * legend label cells, the overpost and fixed-label checkboxes, editor dialogs) become commands on
 * the CommandHandler found in OnLoad, and their execution flows back through those same model
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Gis.Map.Utilities;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.Utility;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns;
using Autodesk.Spatial.Studio.UI.StyleEditor.Theming;
using LabelEditor = Autodesk.MisaLor.Studio.UI.StyleEditor.LabelEditor;
using ThemingDialog = Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.ThemingDialog;
using Rule = Autodesk.Gis.ObjectModels.LayerDefinition.Rule;
using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
	public partial class FeatureTypeStyleEditor : UserControl, IdleInterface
	{
		/// <summary>
		/// Column ordinals shared by the DataTable built in InitializeDataTable and the grid
		/// columns added in InitializeDataGridView. Both use the order condition, style, legend
		/// label, feature label, so a cell's ColumnIndex or a DataColumn's Ordinal can be compared
		/// against these directly.
		/// </summary>
		private const int kRulesIndex = 0;
		private const int kStyleIndex = 1;
		private const int kLegendLabelIndex = 2;
		private const int kFeatureLabelIndex = 3;

		/// <summary>
		/// Usable grid width from the previous ResizeRulesTable call. The value -1 makes the next
		/// call split the width evenly instead of keeping each column's previous share.
		/// </summary>
		private int lastUsableWidth = -1;
		/// <summary>
		/// Toolbar icon size, scaled from 16 pixels by the monitor DPI factor; a scale of 1.5 gives
		/// 24. The designer code uses it for both the ToolStrip and its ImageList.
		/// </summary>
		private readonly int perferImageWidth = Convert.ToInt32(HiDpi.GetMonitorDpiXScale(IntPtr.Zero) * 16);
		private readonly int perferImageHeight = Convert.ToInt32(HiDpi.GetMonitorDpiYScale(IntPtr.Zero) * 16);

		private VectorLayerDefinition layer;
		private VectorScaleRange scaleRange;
		private FeatureTypeStyle featureTypeStyle;
		/// <summary>
		/// Typed views of featureTypeStyle. A new style sets the matching one and nulls the other
		/// three. RuleCount, GetRule, Rules and the dispose code test them in area, line, point,
		/// composite order.
		/// </summary>
		private AreaTypeStyle areaTypeStyle;
		private LineTypeStyle lineTypeStyle;
		private PointTypeStyle pointTypeStyle;
		private CompositeTypeStyle compositeTypeStyle;
		/// <summary>
		/// Grid data source, recreated on each style change. Each row holds the same Rule object in
		/// three columns plus that rule's legend label text.
		/// </summary>
		private DataTable ruleTable;
		private int resetPanelHeight;
		private ThemingDialog themingDialog;
		private Theming.CompositeThemingDialog compositeThemingDialog;
		/// <summary>
		/// Set when the rules collection or the bound style changes. The idle callback consumes it
		/// and rebuilds the table, so several changes between two idle passes cause only one
		/// refill.
		/// </summary>
		private bool rulesChanged = false;
		/// <summary>
		/// Row and column of the cell to reselect after FillDataTable. CurrentCellChanged keeps
		/// them current, and RuleCollectionChanged moves the row when rules are added or removed.
		/// </summary>
		private int indexToSelect = 0;
		private int columnIndexToSelect = 0;
		private DataGridViewFilterColumn filterColumn;
		private DataGridViewSymbolizationsColumn symbolizationsColumn;
		private DataGridViewLabelColumn labelColumn;
		private DataGridViewTextBoxColumn legendLabelColumn;
		private AreaEditor areaEditor;
		private LineEditor lineEditor;
		private PointEditor pointEditor;
		private LabelEditor labelEditor;
		private CompositeRuleEditor compositeEditor;
		/// <summary>
		/// True while SetContents copies the point style's flags into the checkboxes, so their
		/// CheckedChanged handlers mirror the value without issuing commands.
		/// </summary>
		private bool ignoreChanges = false;
		/// <summary>
		/// Set when an editor dialog is created under a wait cursor; the next idle pass handles the
		/// cursor and clears it.
		/// </summary>
		private bool waitCursorSet = false;
		/// <summary>
		/// Set when the layer's Filter changes while a theming dialog exists. The next theme click
		/// then calls UpdateFilter on the cached dialog instead of rebuilding it.
		/// </summary>
		private bool layerFilterChanged = false;
		private bool currentCellChanged = false;
		private CommandHandler commandHandler;
		/// <summary>
		/// Makes the idle callback return at once while FillDataTable rebuilds the rows, so the
		/// deferred refresh cannot run in the middle of a rebuild.
		/// </summary>
		private bool ignoreIdle = false;

		/// <summary>
		/// Model property names. They are passed to SetPropertyCommand and compared against
		/// PropertyChangedEventArgs.PropertyName in the change handlers.
		/// </summary>
		private const string PROP_LEGENDLABEL = "LegendLabel";
		private const string PROP_OVERPOST = "AllowOverpost";
		private const string PROP_DISPLAYASTEXT = "DisplayAsText";
		private const string PROP_SYMBOLIZATION = "Symbolization";
		private const string PROP_SYMBOL = "Symbol";
		private const string PROP_FILTER = "Filter";
		private const string METHOD_INSERT = "Insert";

		/// <summary>
		/// Context passed to SetContents. The grid columns, editors and theming dialogs get it, and
		/// its UtilityContext is used for annotation and symbol lookups.
		/// </summary>
		private IStyleEditorContext context;


		#region System.Windows.Forms.UserControl

		/// <summary>
		/// Registers with the IdleManager at priority 1 before building the controls, so that
		/// setting m_bIdleRequested leads to an Application_Idle call. Dispose removes the
		/// registration.
		/// </summary>
		public FeatureTypeStyleEditor()
		{
			IdleManager.Instance().AddIdle(this, 1);

			InitializeComponent();
			resetPanelHeight = resetPanel.Height;
			// Both panels share one position inside the group box and are switched by their
			// Visible flags.
			advancedPanel.Location = basicPanel.Location;
			// Clicking a preview does the same as its Edit button.
			symbolPreview.Click += editSymbolButton_Click;
			labelPreview.Click += editLabelButton_Click;

			// Hooks the grid's own vertical scrollbar, found among the grid's child controls, so
			// that scrolling gives the grid focus.
			foreach (Control c in this.ruleGrid.Controls)
			{
				if (c is VScrollBar)
				{
					((VScrollBar)(c as VScrollBar)).Scroll += new System.Windows.Forms.ScrollEventHandler(this.FeatureTypeStyleEditor_Scroll);
				}
			}
			// Clicks on the control, the advanced panel or the toolbar scroll this editor into
			// view when it sits inside a parent Panel.
			this.MouseClick += FeatureTypeStyleEditor_MouseClick;
			this.advancedPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FeatureTypeStyleEditor_MouseClick);
			this.toolBar.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FeatureTypeStyleEditor_MouseClick);

			// Applies the current UI theme once the control has loaded and all child controls
			// exist.
			Load += delegate
			{
				ThemeHelper.RefreshForTheme(this);
			};
		}

		#endregion

		#region IdleInterface
		/// <summary>
		/// Backing fields for IdleInterface. Setting m_bIdleRequested to true is how this class
		/// asks for an Application_Idle call.
		/// </summary>
		bool m_bIdleRequested = false;
		bool IdleInterface.IdleRequested
		{
			get { return m_bIdleRequested; }
			set { m_bIdleRequested = value; }
		}

		int m_iPriority = 0;
		int IdleInterface.Priority
		{
			get { return m_iPriority; }
			set { m_iPriority = value; }
		}
		#endregion;

		#region PreferredSize

		/// <summary>
		/// Twenty font lines tall; a 13-pixel font gives 260 pixels. PreferredWidth uses 48 lines,
		/// which is 624 pixels for the same font.
		/// </summary>
		public int PreferredHeight
		{
			get
			{
				return this.Font.Height * 20;
			}
		}

		public int PreferredWidth
		{
			get
			{
				return this.Font.Height * 48;
			}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Rebinds the control and must be called again whenever the layer, scale range or style
		/// changes. Each argument is compared by reference, and only a changed one is resubscribed.
		/// Repeating a call with the same objects therefore only refreshes the theme button, the
		/// open dialogs, the caption and the column widths. Passing null for fts collapses the
		/// group box to a 24-pixel caption with both panels hidden.
		/// </summary>
		public void SetContents(IStyleEditorContext context, VectorLayerDefinition layer, VectorScaleRange scaleRange, FeatureTypeStyle fts)
		{
			// Set only for a composite style whose first rule is annotation. It makes the feature
			// label column read-only and keeps the theme button disabled.
			bool feature_is_annotation = false;
			this.context = context;
			if (!ReferenceEquals(layer, this.layer))
			{
				if (this.layer != null)
				{
					this.layer.ModelChanged -= OnLayerChanged;
				}
				this.layer = layer;
				if (this.layer != null)
				{
					this.layer.ModelChanged += OnLayerChanged;
				}

				// The legend checkbox is hidden when the first scale range of the layer holds at
				// most one style.
				if (layer.VectorScaleRanges[0].FeatureTypeStyles.Count <= 1)
				{
					showInLegendCheckBox.Visible = false;
				}
			}
			if (!ReferenceEquals(scaleRange, this.scaleRange))
			{
				if (this.scaleRange != null)
				{
					this.scaleRange.ModelChanged -= OnScaleRangeChanged;
				}
				this.scaleRange = scaleRange;
				if (this.scaleRange != null)
				{
					this.scaleRange.ModelChanged += OnScaleRangeChanged;
				}
			}
			if (fts == null)
            {
				featureTypeStyle = fts;
				advancedPanel.Visible = false;
				basicPanel.Visible = false;
				groupBox.Height = 24;
			}
            else if (!ReferenceEquals(fts, featureTypeStyle))
			{
				// For the first style ever bound, the grid columns are built once; they need the
				// context and the layer, which were assigned above. Otherwise the code detaches
				// from the previous style's collection and rules, so old rules no longer drive
				// OnRuleChanged or RuleCollectionChanged.
				if (featureTypeStyle == null)
				{
					InitializeDataGridView(fts);
				}
				else
				{
					if (areaTypeStyle != null)
					{
						areaTypeStyle.AreaRules.CollectionChanged -= RuleCollectionChanged;
						foreach (Rule rule in areaTypeStyle.AreaRules)
						{
							rule.ModelChanged -= OnRuleChanged;
						}
					}
					else if (lineTypeStyle != null)
					{
						lineTypeStyle.LineRules.CollectionChanged -= RuleCollectionChanged;
						foreach (Rule rule in lineTypeStyle.LineRules)
						{
							rule.ModelChanged -= OnRuleChanged;
						}
					}
					else if (pointTypeStyle != null)
					{
						pointTypeStyle.PointRules.CollectionChanged -= RuleCollectionChanged;
						foreach (Rule rule in pointTypeStyle.PointRules)
						{
							rule.ModelChanged -= OnRuleChanged;
						}
					}
					else if (compositeTypeStyle != null)
					{
						compositeTypeStyle.CompositeRules.CollectionChanged -= RuleCollectionChanged;
						foreach (Rule rule in compositeTypeStyle.CompositeRules)
						{
							rule.ModelChanged -= OnRuleChanged;
						}
					}
				}

				featureTypeStyle = fts;
				// Subscribes to the rules collection and to every existing rule. Rules added later
				// are subscribed in RuleCollectionChanged.
				if (featureTypeStyle != null)
				{
					if (featureTypeStyle is AreaTypeStyle)
					{
						areaTypeStyle = featureTypeStyle as AreaTypeStyle;
						areaTypeStyle.AreaRules.CollectionChanged += RuleCollectionChanged;
						foreach (Rule rule in areaTypeStyle.AreaRules)
						{
							rule.ModelChanged += OnRuleChanged;
						}
						lineTypeStyle = null;
						pointTypeStyle = null;
						compositeTypeStyle = null;
						showInLegendCheckBox.Checked = areaTypeStyle.ShowInLegend;
					}
					else if (featureTypeStyle is LineTypeStyle)
					{
						lineTypeStyle = featureTypeStyle as LineTypeStyle;
						lineTypeStyle.LineRules.CollectionChanged += RuleCollectionChanged;
						foreach (Rule rule in lineTypeStyle.LineRules)
						{
							rule.ModelChanged += OnRuleChanged;
						}
						areaTypeStyle = null;
						pointTypeStyle = null;
						compositeTypeStyle = null;
						showInLegendCheckBox.Checked = lineTypeStyle.ShowInLegend;
					}
					else if (featureTypeStyle is PointTypeStyle)
					{
						pointTypeStyle = featureTypeStyle as PointTypeStyle;
						pointTypeStyle.PointRules.CollectionChanged += RuleCollectionChanged;
						foreach (Rule rule in pointTypeStyle.PointRules)
						{
							rule.ModelChanged += OnRuleChanged;
						}
						areaTypeStyle = null;
						lineTypeStyle = null;
						compositeTypeStyle = null;
						showInLegendCheckBox.Checked = pointTypeStyle.ShowInLegend;
					}
					else if (featureTypeStyle is CompositeTypeStyle)
					{
						compositeTypeStyle = featureTypeStyle as CompositeTypeStyle;
						compositeTypeStyle.CompositeRules.CollectionChanged += RuleCollectionChanged;
						foreach (Rule rule in compositeTypeStyle.CompositeRules)
						{
							rule.ModelChanged += OnRuleChanged;
						}
						areaTypeStyle = null;
						lineTypeStyle = null;
						pointTypeStyle = null;
						showInLegendCheckBox.Checked = compositeTypeStyle.ShowInLegend;

						// Annotation is judged from the first composite rule's symbolization only.
						feature_is_annotation = StandardSymbols.SymbolizationIsAnnotation(this.context.UtilityContext, compositeTypeStyle.CompositeRules[0].CompositeSymbolization);
					}
				}

				// Both previews show the first rule, which is the rule the basic Edit buttons
				// open.
				if (RuleCount() > 0)
				{
					Rule r = GetRule(0);
					symbolPreview.Object = r;
					labelPreview.Object = r;
					labelColumn.ReadOnly = feature_is_annotation;  // Readonly column if composite is annotation
				}

				// The new table starts empty. It is filled on the next idle pass because
				// rulesChanged is set just below.
				InitializeDataTable();

				rulesChanged = true;
				// Turns off AllowNew on the DataView behind the grid, so no blank new-rule row
				// appears. Rules are added only through commands.
				var cm =
					(CurrencyManager)
					ruleGrid.BindingContext[ruleGrid.DataSource, ruleGrid.DataMember];
				((DataView)(cm.List)).AllowNew = false;

				// Point styles show the overpost and fixed-label checkboxes in both panels. In
				// enhanced mode the advanced copies are shown but disabled. Other styles hide the
				// checkboxes and the reset panel.
				if (fts is PointTypeStyle)
				{
					allPointPanel.Visible = true;
					basicPanel.Height = allBasicPanel.Height + allPointPanel.Height;
					checkBoxOverpostAdvanced.Visible = checkBoxFixedLabelAdvanced.Visible = true;

					if (AcMapUtil.IsEnhancedMode())
					{
						checkBoxOverpostAdvanced.Enabled = false;
						checkBoxFixedLabelAdvanced.Enabled = false;
					}

					var pointTypeStyle = fts as PointTypeStyle;
					// ignoreChanges stops the checkbox handlers from recording these loaded values
					// as commands.
					ignoreChanges = true;
					checkBoxOverpost.Checked = pointTypeStyle.AllowOverpost;
					checkBoxFixedLabel.Checked = pointTypeStyle.DisplayAsText;
					ignoreChanges = false;
					resetPanel.Visible = true;
				}
				else
				{
					allPointPanel.Visible = false;
					basicPanel.Height = allBasicPanel.Height;
					checkBoxOverpostAdvanced.Visible = checkBoxFixedLabelAdvanced.Visible = false;
					resetPanel.Visible = false;
				}

				// After a new style is bound, the rules grid panel is always the one shown.
				ShowAdvancedEditor();
			}

			// For composite styles, theming is allowed only when the first rule is not annotation
			// and SymbolizationForSingleGeometry returns Invalid for its symbolization.
			if (null != compositeTypeStyle && 0 < compositeTypeStyle.CompositeRules.Count)
			{
				bool isMultiGeometry = (GeometryContextType.Invalid ==
					SymbolizationHelper.SymbolizationForSingleGeometry(compositeTypeStyle.CompositeRules[0].CompositeSymbolization));
				themeButton.Enabled = !feature_is_annotation && isMultiGeometry;
			}

			// The tooltip takes its text from the control's resources when the button is enabled,
			// and from a separate localized string explaining the disabled state otherwise.
			if (themeButton.Enabled)
				themeButton.ToolTipText =
					new ComponentResourceManager(typeof(FeatureTypeStyleEditor)).GetString("themeButton.ToolTipText")
					;
			else
				themeButton.ToolTipText = LocalizedStringsS.GetString(
							"FeatureTypeStyleEditor.themeButton.ToolTipText.WhenDisabled")
							;

			// A theming dialog that is on screen is fully reloaded with the new layer and style. A
			// hidden one only has its style reference replaced.
			if (this.layer != null && featureTypeStyle != null)
			{
				if (null != themingDialog)
				{
					if (themingDialog.Visible)
					{
						themingDialog.SetContents(this.layer, featureTypeStyle);
					}
					else
					{
						themingDialog.FeatureTypeStyle = this.compositeTypeStyle;
					}
				}

				if (null != compositeThemingDialog)
				{
					if (compositeThemingDialog.Visible)
					{
						compositeThemingDialog.SetContents(this.layer, compositeTypeStyle, this.context);
					}
					else
					{
						compositeThemingDialog.SetFeatureTypeStyle(compositeTypeStyle);
					}
				}
			}

			UpdateGroupBoxLabel();
			m_bIdleRequested = true;

			// Resetting lastUsableWidth to -1 makes ResizeRulesTable give all columns equal shares
			// for the newly bound content.
			this.lastUsableWidth = -1;
			ResizeRulesTable();
		}

		#endregion

		#region DataTable and DataGridView
		/// <summary>
		/// Builds a fresh four-column table and rebinds the grid to it. The handlers are detached
		/// from the old table first, so it no longer sends legend edits. The column names must
		/// match the DataPropertyName values set in InitializeDataGridView, and their order must
		/// match the k...Index constants.
		/// </summary>
		private void InitializeDataTable()
		{
			if (ruleTable != null)
			{
				ruleTable.RowChanged -= CellHasChanged;
				ruleTable.ColumnChanged -= OnCellChanged;
			}

			ruleTable = new DataTable();
			ruleTable.TableName = "Rules";
			DataColumn column;
			column = new DataColumn("Condition", typeof(Rule));
			ruleTable.Columns.Add(column);
			column = new DataColumn("Style", typeof(Rule));
			ruleTable.Columns.Add(column);
			column = new DataColumn("Legend Label", typeof(System.String));
			ruleTable.Columns.Add(column);
			column = new DataColumn("Feature Label", typeof(Rule));
			ruleTable.Columns.Add(column);
			
			ruleTable.RowChanged += CellHasChanged;
			ruleTable.ColumnChanged += OnCellChanged;

			ruleGrid.DataSource = ruleTable;
			ruleGrid.Enabled = true;

			m_bIdleRequested = true;
		}

		/// <summary>
		/// Replaces every row with one row per rule, in model order, and then restores the
		/// remembered current cell. CurrentCellChanged is detached while rows are cleared and
		/// added, so the passing cell moves do not overwrite indexToSelect.
		/// </summary>
		private void FillDataTable()
		{
			try
			{
				ignoreIdle = true;

				ruleGrid.SuspendLayout();
				ruleGrid.CurrentCellChanged -= CurrentCellChanged;
				ruleTable.Rows.Clear();

				for (int i = 0; i < RuleCount(); i++)
				{
					var rule = GetRule(i);
					ruleTable.Rows.Add(new object[]
					{
						rule,
						rule,
						rule.LegendLabel,
						rule
					});
				}
				// AcceptChanges marks the new rows as unchanged, so a later edit of a legend cell
				// raises RowChanged with action Change.
				ruleTable.AcceptChanges();
				ruleGrid.CurrentCellChanged += CurrentCellChanged;
				// If the remembered row no longer exists, for example index 4 after the list
				// shrank to 3 rows, the first cell is selected instead. An empty table leaves no
				// current cell.
				if (ruleGrid.RowCount > 0)
				{
					if (indexToSelect >= ruleGrid.RowCount)
					{
						ruleGrid.CurrentCell = ruleGrid[0, 0];
					}
					else
					{
						ruleGrid.CurrentCell = ruleGrid[columnIndexToSelect, indexToSelect];
					}
				}
				else
				{
					ruleGrid.CurrentCell = null;
				}
				ruleGrid.ResumeLayout();
			}
			finally
			{
				ignoreIdle = false;
			}          
		}

		/// <summary>
		/// Creates the four grid columns, each bound by DataPropertyName to a table column. The
		/// style and label columns receive the context, the layer and the style being bound when
		/// they are constructed. Sorting is disabled so the grid row order always equals the rule
		/// order, which every index-based command relies on.
		/// </summary>
		private void InitializeDataGridView(FeatureTypeStyle fts)
        {
			DataGridViewHelper.ApplyCommonVisualizationForDataGridView(ruleGrid);

			// Create columns
			filterColumn = new DataGridViewFilterColumn();
			symbolizationsColumn = new DataGridViewSymbolizationsColumn(context, this.layer, fts);
			legendLabelColumn = new DataGridViewTextBoxColumn();
			labelColumn = new DataGridViewLabelColumn(context, this.layer, fts);
			var columns = new DataGridViewColumn[] { filterColumn, symbolizationsColumn, legendLabelColumn, labelColumn };

			Array.ForEach(columns, column =>
			{
				column.HeaderCell = new DataGridViewCommonColumnHeaderCell();
				column.MinimumWidth = DataGridViewHelper.DefaultColumnMinimumWidth;
				column.SortMode = DataGridViewColumnSortMode.NotSortable;
			});

			// Set column properties

			filterColumn.DataPropertyName = "Condition";
			filterColumn.HeaderText = LocalizedStringsS.GetString("FeatureTypeStyleEditor.ConditionText");

			symbolizationsColumn.DataPropertyName = "Style";
			symbolizationsColumn.HeaderText = LocalizedStringsS.GetString("FeatureTypeStyleEditor.StyleText");
			// The Apply buttons inside the style and label cells call ApplyStyle on the enclosing
			// StyleEditor.
			var symbolizationsCell = symbolizationsColumn.CellTemplate as DataGridViewSymbolizationsCell;
			if (null != symbolizationsCell)
            {
				symbolizationsCell.ApplyButtonPressed += ApplyStyle;
            }

			legendLabelColumn.DataPropertyName = "Legend Label";
			legendLabelColumn.HeaderText = LocalizedStringsS.GetString("FeatureTypeStyleEditor.LegendLabelText");;

			labelColumn.DataPropertyName = "Feature Label";
			labelColumn.HeaderText = LocalizedStringsS.GetString("FeatureTypeStyleEditor.FeatureLabelText");
			var labelCell = labelColumn.CellTemplate as DataGridViewLabelCell;
			if (null != labelCell)
            {
				labelCell.ApplyButtonPressed += ApplyStyle;
			}
            // The last column fills any leftover width; ResizeRulesTable also gives it the
            // remainder explicitly.
            labelColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; ;
			
			// set data grid
			ruleGrid.CancelEdit();

			ruleGrid.Columns.Clear();
			ruleGrid.Columns.AddRange(columns);

			// Removing each handler before adding it keeps a single subscription when this method
			// runs more than once.
			ruleGrid.CurrentCellChanged -= CurrentCellChanged;
			ruleGrid.CurrentCellChanged += CurrentCellChanged; // prevents double event triggering
			ruleGrid.CellToolTipTextNeeded -= new DataGridViewCellToolTipTextNeededEventHandler(RuleGrid_CellToolTipTextNeeded);
            ruleGrid.CellToolTipTextNeeded += new DataGridViewCellToolTipTextNeededEventHandler(RuleGrid_CellToolTipTextNeeded);
		}

        /// <summary>
        /// Tooltip for the condition column: the rule's filter text, or the localized default text
        /// when the filter is empty.
        /// </summary>
        private void RuleGrid_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.ColumnIndex == kRulesIndex && e.RowIndex > -1)
            {
				var rule = ruleGrid[e.ColumnIndex, e.RowIndex].Value as Rule;
				if (null != rule)                
				{
					if (null == rule || string.IsNullOrEmpty(rule.Filter))
                    {
						e.ToolTipText = LocalizedStringsS.GetString("FilterColumnStyle.Default");
					}
                    else
                    {
						e.ToolTipText = rule.Filter;
					}
				} 
			}
		}

        /// <summary>
        /// Forwards to the StyleEditor found up the parent chain, so the control has to be hosted
        /// inside one.
        /// </summary>
        private void ApplyStyle(object sender, EventArgs args)
		{
			StyleEditor.ApplyStyle();
		}

		/// <summary>
		/// Remembers the selected cell for the next FillDataTable and refreshes which toolbar
		/// buttons are enabled.
		/// </summary>
		private void CurrentCellChanged(object sender, EventArgs e)
		{
			if (ruleGrid.CurrentCell != null)
			{
				indexToSelect = ruleGrid.CurrentCell.RowIndex;
				columnIndexToSelect = ruleGrid.CurrentCell.ColumnIndex;
			}
			EnableButtons();
			currentCellChanged = true;
			m_bIdleRequested = true;
		}

		/// <summary>
		/// Turns an edited legend label in the current row into an undoable SetPropertyCommand on
		/// that row's rule. It is skipped while a command is executing, so table updates made by
		/// OnRuleChanged during command execution are not recorded again. It needs commandHandler,
		/// which OnLoad sets.
		/// </summary>
		private void CellHasChanged(object sender, DataRowChangeEventArgs e)
		{
			// if the current row has changed 
			if (e.Action == DataRowAction.Change && !commandHandler.Executing &&
				ruleGrid.CurrentRow != null)
			{
				int idx = ruleGrid.CurrentRow.Index;
				Rule rule = GetRule(idx);
				// The as-string cast turns DBNull into null, and null is then stored as an empty
				// string.
				string legend = ruleTable.Rows[idx][kLegendLabelIndex] as string;
				if (string.IsNullOrEmpty(legend))
				{
					legend = string.Empty;
				}
				commandHandler.AddCommand(
					new SetPropertyCommand(rule, PROP_LEGENDLABEL, legend,
						LocalizedStringsS.GetString("FeatureTypeStyleEditor.LegendLabelChange")));
			}
		}

		/// <summary>
		/// Raised once per changed column; only a change in the legend label column produces the
		/// legend label command.
		/// </summary>
		private void OnCellChanged(object sender, DataColumnChangeEventArgs e)
		{
			if (!commandHandler.Executing && ruleGrid.CurrentRow != null)
			{
				Rule rule = GetRule(ruleGrid.CurrentRow.Index);
				string legend = e.Row[e.Column.Ordinal] as string;
				if (string.IsNullOrEmpty(legend))
				{
					legend = string.Empty;
				}
				if (kLegendLabelIndex == e.Column.Ordinal)
				{
					commandHandler.AddCommand(
						new SetPropertyCommand(rule, PROP_LEGENDLABEL, legend,
							LocalizedStringsS.GetString("FeatureTypeStyleEditor.LegendLabelChange")));
				}
			}
		}

		/// <summary>
		/// Delete and delete-all need at least two rows, so one rule always remains. Duplicate
		/// needs one row. Move up is off on the first row and move down is off on the last. The
		/// theme button is never re-enabled here, so it keeps the state chosen in SetContents.
		/// </summary>
		private void EnableButtons()
		{
			bool enabled = true;
			addButton.Enabled = enabled;
			if (themeButton.Enabled)
				themeButton.Enabled = enabled;
			deleteButton.Enabled = deleteAllButton.Enabled = enabled && ruleTable.Rows.Count > 1;
			duplicateButton.Enabled = enabled && ruleTable.Rows.Count > 0;
			moveUpButton.Enabled = enabled && ruleTable.Rows.Count > 0 && ruleGrid.CurrentRow != null &&
				ruleGrid.CurrentRow.Index > 0;
			moveDownButton.Enabled = enabled && ruleTable.Rows.Count > 0 && ruleGrid.CurrentRow != null &&
				ruleGrid.CurrentRow.Index < ruleTable.Rows.Count - 1;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// The command handler is looked up in the control hierarchy once the control has loaded.
		/// Every handler that issues commands uses it.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			commandHandler = CommandHandler.FindCommandHandler(this);
		}
		#endregion

		#region Event handling for FeatureTypeStyleEditor control and windows forms controls
		private void FeatureTypeStyleEditor_Scroll(object sender, ScrollEventArgs e)
		{
			this.ruleGrid.Focus();
		}

		private void FeatureTypeStyleEditor_MouseClick(object sender, MouseEventArgs e)
		{
			Panel panel = this.Parent as Panel;
			if (panel != null)
			{
				panel.ScrollControlIntoView(this);
			}
		}
		#endregion

		#region IdleInterface.Application_Idle

		/// <summary>
		/// Deferred refresh. When rulesChanged was set since the last pass, it refills the rows,
		/// shows the grid, resizes the columns and updates the buttons once. It is skipped while
		/// FillDataTable is running.
		/// </summary>
		void IdleInterface.Application_Idle(object sender, System.EventArgs e)
		{
			if (ignoreIdle)
			{
				return;
			}

			if (currentCellChanged && !ruleGrid.ContainsFocus && resetToBasicButton.Focused && ruleGrid.CurrentCell.ColumnIndex == 2)
			{
				currentCellChanged = false;
			}

			if (rulesChanged)
			{
				rulesChanged = false;
				FillDataTable();
				ShowAdvancedEditor();
				ResizeRulesTable();
				EnableButtons();
			}
			// When an editor dialog was created with a wait cursor, the following idle pass passes
			// the cursor to WaitCursorHandler and clears the flag.
			if (waitCursorSet)
			{
				WaitCursorHandler.SetCursor(this, Cursors.WaitCursor);
				waitCursorSet = false;
			}
		}
		#endregion;

		#region UI update and event handling

		/// <summary>
		/// Captions the group box with the scale range and the geometry kind. Each localized format
		/// takes the range text as its only argument.
		/// </summary>
		private void UpdateGroupBoxLabel()
		{
			if (scaleRange == null || featureTypeStyle == null)
			{
				groupBox.Text = LocalizedStringsS.GetString("ScaleRangeGroupTextMissing");
				return;
			}

			// For example, MinScale 0 and MaxScale 1000000 give "0 - " followed by the localized
			// infinity text, because any MaxScale at or above 800000 is shown that way. MaxScale
			// 5000 gives "0 - 5000" in the current culture's number format.
			var scaleRangeText = scaleRange.MinScale.ToString(NumberFormatInfo.CurrentInfo) + " - ";
			if (scaleRange.MaxScale >= 800000d)
			{
				scaleRangeText += LocalizedStringsS.GetString("InfinityText");
			}
			else
			{
				scaleRangeText += scaleRange.MaxScale.ToString(NumberFormatInfo.CurrentInfo);
			}
			if (featureTypeStyle is LineTypeStyle)
			{
				var lineFormat = LocalizedStringsS.GetString("FeatureTypeStyleEditor.LineStyleCategory");
				groupBox.Text = string.Format(lineFormat, scaleRangeText);
			}
			else if (featureTypeStyle is PointTypeStyle)
			{
				var pointFormat = LocalizedStringsS.GetString("FeatureTypeStyleEditor.PointStyleCategory");
				groupBox.Text = string.Format(pointFormat, scaleRangeText);
			}
			else if (featureTypeStyle is AreaTypeStyle)
			{
				var areaFormat = LocalizedStringsS.GetString("FeatureTypeStyleEditor.AreaStyleCategory");
				groupBox.Text = string.Format(areaFormat, scaleRangeText);
			}
			else if (featureTypeStyle is CompositeTypeStyle)
			{
				string groupBoxTextFormat = string.Empty;

				// A composite style takes the first geometry kind found, testing point, then line,
				// then area. When none is found, the composite caption is used.
				if (StandardSymbols.HasGeometryContextType(featureTypeStyle, GeometryContextType.Point))
				{
					groupBoxTextFormat = LocalizedStringsS.GetString("FeatureTypeStyleEditor.PointStyleCategory");
				}
				else if (StandardSymbols.HasGeometryContextType(featureTypeStyle, GeometryContextType.Line))
				{
					groupBoxTextFormat = LocalizedStringsS.GetString("FeatureTypeStyleEditor.LineStyleCategory");
				}
				else if (StandardSymbols.HasGeometryContextType(featureTypeStyle, GeometryContextType.Area))
				{
					groupBoxTextFormat = LocalizedStringsS.GetString("FeatureTypeStyleEditor.AreaStyleCategory");
				}
				else
				{
					groupBoxTextFormat = LocalizedStringsS.GetString("FeatureTypeStyleEditor.CompositeStyleCategory");
				}

				groupBox.Text = string.Format(groupBoxTextFormat, scaleRangeText);
			}
		}

		/// <summary>
		/// Handles change notifications arriving from the scale range. The range's own changes
		/// refresh the caption. Point style property changes keep the overpost checkbox, the label
		/// editor and the theming dialog in step.
		/// </summary>
		private void OnScaleRangeChanged(object sender, EventArgs e)
		{
			
			if (sender is VectorScaleRange)
			{
				UpdateGroupBoxLabel();
			}
			else if (sender is PointTypeStyle)
			{
				var pointTypeStyle = sender as PointTypeStyle;
				var ePropertyChanged = e as System.ComponentModel.PropertyChangedEventArgs;
				if (ePropertyChanged != null && ePropertyChanged.PropertyName == PROP_OVERPOST)
				{
					// Setting the checkbox runs checkBoxOverpost_CheckedChanged, which also
					// updates the advanced copy.
					checkBoxOverpost.Checked = pointTypeStyle.AllowOverpost;
				}
				else if (ePropertyChanged != null && ePropertyChanged.PropertyName == PROP_DISPLAYASTEXT)
				{
					if (labelEditor != null)
					{
						labelEditor.FeatureTypeStyle = pointTypeStyle;
					}
					if (themingDialog != null)
					{
						themingDialog.FeatureTypeStyle = pointTypeStyle;
					}
				}
			}
		}

		/// <summary>
		/// Subscribes added rules and unsubscribes removed ones, looking only at the first item of
		/// each change. It also moves the selection: to the new rule on add, or to the same index
		/// on remove, clamped to the last rule. For example, removing index 2 of three rules leaves
		/// two, so the selection goes to index 1. The grid itself is refilled on the next idle
		/// pass.
		/// </summary>
		private void RuleCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				var r = e.NewItems[0] as Rule;
				if (r != null)
				{
					r.ModelChanged += OnRuleChanged;
				}
				indexToSelect = e.NewStartingIndex;
			}
			else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				var r = e.OldItems[0] as Rule;
				if (r != null)
				{
					r.ModelChanged -= OnRuleChanged;
				}
				if (e.OldStartingIndex >= RuleCount())
				{
					indexToSelect = RuleCount() - 1;
				}
				else
				{
					indexToSelect = e.OldStartingIndex;
				}
			}
			rulesChanged = true;
			m_bIdleRequested = true;
		}

		/// <summary>
		/// A legend label change is copied into the matching row and accepted, so the row stays
		/// unchanged. Any other rule change only repaints, because the other three columns display
		/// the Rule object itself.
		/// </summary>
		private void OnRuleChanged(object sender, EventArgs e)
		{
			var ePropertyChanged = e as System.ComponentModel.PropertyChangedEventArgs;
			if (ePropertyChanged != null && ePropertyChanged.PropertyName == PROP_LEGENDLABEL)
			{
				var rule = sender as Rule;
				// The row position equals the rule's index in the model list, because the table is
				// filled in that order and grid sorting is off.
				var row = ruleTable.Rows[Rules().IndexOf(rule)];
				row[kLegendLabelIndex] = rule.LegendLabel;
				row.AcceptChanges();
			}
			else
			{
				ruleGrid.Invalidate();
			}
		}

		/// <summary>
		/// Only a Filter change matters, and only while a theming dialog exists to be refreshed.
		/// </summary>
		private void OnLayerChanged(object pSource, EventArgs pArgs)
		{
			var ePropertyChanged = pArgs as System.ComponentModel.PropertyChangedEventArgs;
			if (ePropertyChanged != null && ePropertyChanged.PropertyName == PROP_FILTER)
			{
				if (themingDialog != null || compositeThemingDialog != null)
				{
					layerFilterChanged = true;
				}
			}
		}
		#endregion

		#region Form machinery
		/// <summary>
		/// Removes the idle registration and detaches from the model objects, so their events no
		/// longer reach this control. It then unhooks the designer handlers, disposes the cached
		/// dialogs and editors, and finally disposes the grid columns' cell templates, the columns
		/// and the rule table.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IdleManager.Instance().RemoveIdle(this);

				if (components != null)
				{
					components.Dispose();
				}

                #region Event cleanup

				if (scaleRange != null)
				{
					scaleRange.ModelChanged -= OnScaleRangeChanged;
				}
				// Only the typed field that is set is unsubscribed, matching the way SetContents
				// subscribes.
				if (featureTypeStyle != null)
				{
					if (areaTypeStyle != null)
					{
						areaTypeStyle.AreaRules.CollectionChanged -= RuleCollectionChanged;
						foreach (Rule rule in areaTypeStyle.AreaRules)
						{
							rule.ModelChanged -= OnRuleChanged;
						}
					}
					else if (lineTypeStyle != null)
					{
						lineTypeStyle.LineRules.CollectionChanged -= RuleCollectionChanged;
						foreach (Rule rule in lineTypeStyle.LineRules)
						{
							rule.ModelChanged -= OnRuleChanged;
						}
					}
					else if (pointTypeStyle != null)
					{
						pointTypeStyle.PointRules.CollectionChanged -= RuleCollectionChanged;
						foreach (Rule rule in pointTypeStyle.PointRules)
						{
							rule.ModelChanged -= OnRuleChanged;
						}
					}
					else if (compositeTypeStyle != null)
					{
						compositeTypeStyle.CompositeRules.CollectionChanged -= RuleCollectionChanged;
						foreach (Rule rule in compositeTypeStyle.CompositeRules)
						{
							rule.ModelChanged -= OnRuleChanged;
						}
					}
				}
				this.resetToBasicButton.Click -= new System.EventHandler(this.resetToBasicButton_Click);
				this.checkBoxOverpostAdvanced.CheckedChanged -= new System.EventHandler(this.checkBoxOverpostAdvanced_CheckedChanged);
				this.addButton.Click -= new System.EventHandler(this.toolBar_ButtonClick);
				this.themeButton.Click -= new System.EventHandler(this.toolBar_ButtonClick);
				this.duplicateButton.Click -= new System.EventHandler(this.toolBar_ButtonClick);
				this.moveDownButton.Click -= new System.EventHandler(this.toolBar_ButtonClick);
				this.deleteAllButton.Click -= new System.EventHandler(this.toolBar_ButtonClick);
				this.checkBoxOverpost.CheckedChanged -= new System.EventHandler(this.checkBoxOverpost_CheckedChanged);
				this.editSymbolButton.Click -= new System.EventHandler(this.editSymbolButton_Click);
				this.advancedButton.Click -= new System.EventHandler(this.advancedButton_Click);
				this.editLabelButton.Click -= new System.EventHandler(this.editLabelButton_Click);
				this.MouseClick -= new System.Windows.Forms.MouseEventHandler(this.FeatureTypeStyleEditor_MouseClick);
				this.advancedPanel.MouseClick -= new System.Windows.Forms.MouseEventHandler(this.FeatureTypeStyleEditor_MouseClick);
				this.toolBar.MouseClick -= new System.Windows.Forms.MouseEventHandler(this.FeatureTypeStyleEditor_MouseClick);

				if (themingDialog != null)
				{
					themingDialog.Dispose();
				}
				if (compositeThemingDialog != null)
				{
					compositeThemingDialog.Dispose();
				}
				if (areaEditor != null)
				{
					areaEditor.Dispose();
				}
				if (lineEditor != null)
				{
					lineEditor.Dispose();
				}
				if (pointEditor != null)
				{
					pointEditor.Dispose();
				}
				if (labelEditor != null)
				{
					labelEditor.Dispose();
				}
				if (compositeEditor != null)
				{
					compositeEditor.Dispose();
				}
				#endregion

				// ensure disposable items are disposed, remove links to other objects
				for (int i = 0; i < ruleGrid.Columns.Count; i++)
                {
					// Each column's cell template is disposed and cleared before the column itself
					// is disposed.
					var column = ruleGrid.Columns[i];
					if (column != null)
					{
						if(column.CellTemplate != null)
						{
							column.CellTemplate.Dispose();
							column.CellTemplate = null;
						}
						column.Dispose();
						column = null;
					}
                }

				ruleGrid.Columns.Clear();
				ruleTable.Columns.Clear();
				ruleTable.Rows.Clear();
				ruleTable.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		/// <summary>
		/// Hides the basic panel, shows the rules grid and sizes the group box to the grid panel
		/// plus 24 pixels for its caption.
		/// </summary>
		private void ShowAdvancedEditor()
		{
			basicPanel.Visible = false;
			advancedPanel.Visible = true;
			groupBox.Height = advancedPanel.Height + 24;
		}

		private void advancedButton_Click(object sender, EventArgs e)
		{
			ShowAdvancedEditor();
		}

		/// <summary>
		/// Builds a new rule of the bound style's kind with a default symbolization, and returns
		/// null when no style is bound. For point styles it also writes the overpost checkbox state
		/// straight to the style, outside any command.
		/// </summary>
		private Rule CreateDefaultRule()
		{
			if (featureTypeStyle is AreaTypeStyle)
			{
				var areaRule = new AreaRule();
				areaRule.AreaSymbolization2D = DefaultSymbolizations.DefaultAreaSymbolization();
				return areaRule;
			}
			else if (featureTypeStyle is LineTypeStyle)
			{
				var lineRule = new LineRule();
				lineRule.LineSymbolization2Ds.Add(DefaultSymbolizations.DefaultStroke());
				return lineRule;
			}
			else if (featureTypeStyle is PointTypeStyle)
			{

				var pointRule = new PointRule();
				pointRule.PointSymbolization2D = DefaultSymbolizations.DefaultPointSymbolization2D();
				var pts = featureTypeStyle as PointTypeStyle;
				pts.AllowOverpost = checkBoxOverpost.Checked;
				return pointRule;
			}
			else if (featureTypeStyle is CompositeTypeStyle)
			{
				CompositeRule compositeRule = new CompositeRule();

				CompositeTypeStyle compValues = featureTypeStyle as CompositeTypeStyle;

				// When the first composite rule is annotation, the new rule gets a clone of that
				// symbolization, so added rules stay annotation. Otherwise it gets a default
				// symbolization for the style's geometry kind.
				if (compValues.CompositeRules.Count > 0 &&
					StandardSymbols.SymbolizationIsAnnotation(this.context.UtilityContext, compValues.CompositeRules[0].CompositeSymbolization))
				{
					compositeRule.CompositeSymbolization = compValues.CompositeRules[0].CompositeSymbolization.Clone() as CompositeSymbolization;
				}
				else
				{
					GeometryContextType type = FeatureTypeStyleGeometryType(context, featureTypeStyle);
					compositeRule.CompositeSymbolization = DefaultSymbolizations.DefaultCompositeSymbolization(type);
				}

				return compositeRule;
			}
			return null;
		}

		/// <summary>
		/// Shows the same panel as ShowAdvancedEditor.
		/// </summary>
		private void ShowBasicEditor()
		{
			ShowAdvancedEditor();
		}

		/// <summary>
		/// Reduces the rule list to one unfiltered rule. With no rules it inserts a default rule.
		/// With one rule whose filter is empty, the rules are left as they are. Otherwise it asks a
		/// Yes/No question; on Yes it removes every rule and inserts a default one inside a
		/// composite command, then shows that rule in both previews.
		/// </summary>
		private void resetToBasicButton_Click(object sender, EventArgs e)
		{
			if (RuleCount() == 0)
			{
				Rule rule = CreateDefaultRule();
				commandHandler.AddCommand(
					new InsertRuleCommand(Rules(), 0, rule,
						LocalizedStrings.GetString("FeatureTypeStyleEditor.ResetRules")));
				ShowBasicEditor();
			}
			else if (RuleCount() == 1 && GetRule(0).Filter == "")
			{
				ShowBasicEditor();
			}
			else
			{
				FormsUtilities.AssertDialogOwner(this);
				DialogResult result = MessageBox.Show(this,
					LocalizedStrings.GetString("FeatureTypeStyleEditor.ResetToBasicClickText"),
					LocalizedStrings.GetString("FeatureTypeStyleEditor.ResetToBasicClickCaption"),
					MessageBoxButtons.YesNo);
				if (result == DialogResult.Yes)
				{
					commandHandler.AddCommand(new RemoveRuleCommand(Rules(), 0));
					commandHandler.StartCompositeCommand(LocalizedStrings.GetString("FeatureTypeStyleEditor.ResetRules"));
					Rule rule = CreateDefaultRule();
					// Removing index 0 until the list is empty avoids any index shifting.
					while (RuleCount() > 0)
					{
						commandHandler.AddCommand(new RemoveRuleCommand(Rules(), 0));
					}
					commandHandler.AddCommand(new InsertRuleCommand(Rules(), 0, rule));
					commandHandler.EndCompositeCommand();
					ShowBasicEditor();
					symbolPreview.Object = rule;
					labelPreview.Object = rule;
				}
			}
		}

		/// <summary>
		/// Opens the symbol editor for the first rule of the bound style. Each kind's editor is
		/// created once, under a wait cursor, and reused afterwards. The area, line and point
		/// editors receive the command handler. The composite editor returns a symbolization that
		/// is applied as a command only when the dialog ends with OK.
		/// </summary>
		private void editSymbolButton_Click(object sender, EventArgs e)
		{
			if (featureTypeStyle is LineTypeStyle)
			{
				if (lineEditor == null)
				{
					WaitCursorHandler.SetCursor(this, Cursors.WaitCursor);
					waitCursorSet = true;
					lineEditor = new LineEditor(commandHandler);
				}
				lineEditor.Rule = lineTypeStyle.LineRules[0];
				FormsUtilities.SetupDialog(lineEditor);
			}
			else if (featureTypeStyle is AreaTypeStyle)
			{
				if (areaEditor == null)
				{
					WaitCursorHandler.SetCursor(this, Cursors.WaitCursor);
					waitCursorSet = true;
					areaEditor = new AreaEditor(commandHandler);
				}
				areaEditor.Rule = areaTypeStyle.AreaRules[0];
				FormsUtilities.SetupDialog(areaEditor);
			}
			else if (featureTypeStyle is PointTypeStyle)
			{
				if (pointEditor == null)
				{
					WaitCursorHandler.SetCursor(this, Cursors.WaitCursor);
					waitCursorSet = true;
					pointEditor = new PointEditor(commandHandler);
					pointEditor.Layer = layer;
					pointEditor.StyleEditorContext = context;
				}
				pointEditor.Rule = pointTypeStyle.PointRules[0];
				FormsUtilities.SetupDialog(pointEditor);
			}
			else if (featureTypeStyle is CompositeTypeStyle)
			{
				if (compositeEditor == null)
				{
					TopLevelControl.Cursor = Cursors.WaitCursor;
					waitCursorSet = true;
					compositeEditor = new CompositeRuleEditor();
				}

				CompositeRule rule = compositeTypeStyle.CompositeRules[0] as CompositeRule;
				compositeEditor.SetContents(context, this.layer, rule, SymbolizationType.Style);
				if (DialogResult.OK == FormsUtilities.SetupDialog(compositeEditor))
				{
					commandHandler.AddCommand(
						new ApplyCompositeSymbolizationCommand(rule, compositeEditor.GetSymbolization()));
				}
			}

			m_bIdleRequested = true;
		}

		/// <summary>
		/// Edits the first rule's label. Composite styles reuse the composite editor in text-label
		/// mode and apply its result on OK. Other styles use a LabelEditor, created once with the
		/// command handler, the layer and the style.
		/// </summary>
		private void editLabelButton_Click(object sender, EventArgs e)
		{
			if (featureTypeStyle is CompositeTypeStyle)
			{
				if (compositeEditor == null)
				{
					TopLevelControl.Cursor = Cursors.WaitCursor;
					waitCursorSet = true;
					compositeEditor = new CompositeRuleEditor();
				}

				CompositeRule rule = compositeTypeStyle.CompositeRules[0] as CompositeRule;
				compositeEditor.SetContents(context, layer, rule, SymbolizationType.TextLabel);
				if (DialogResult.OK == FormsUtilities.SetupDialog(compositeEditor))
				{
					commandHandler.AddCommand(new ApplyCompositeSymbolizationCommand(rule, compositeEditor.GetSymbolization()));
					return;
				}
			}
			else
			{
				if (labelEditor == null)
				{
					WaitCursorHandler.SetCursor(this, Cursors.WaitCursor);
					waitCursorSet = true;
					labelEditor = new LabelEditor(commandHandler);
					labelEditor.Layer = layer;
					labelEditor.FeatureTypeStyle = featureTypeStyle;
					m_bIdleRequested = true;
				}
				var rule = GetRule(0);
				labelEditor.Rule = rule;
				FormsUtilities.SetupDialog(labelEditor);
			}
		}

		/// <summary>
		/// Mirrors the value into the advanced checkbox and records a DisplayAsText command, unless
		/// the value is being loaded or a command is running. Assigning a CheckBox the value it
		/// already has raises no CheckedChanged, so the two mirrored boxes do not loop.
		/// </summary>
		private void checkBoxFixedLabel_CheckedChanged(object sender, EventArgs e)
		{
			checkBoxFixedLabelAdvanced.Checked = checkBoxFixedLabel.Checked;
			if (!ignoreChanges && commandHandler != null && !commandHandler.Executing)
			{
				var pointTypeStyle = featureTypeStyle as PointTypeStyle;
				commandHandler.AddCommand(
					new SetPropertyCommand(pointTypeStyle, PROP_DISPLAYASTEXT, checkBoxFixedLabel.Checked,
						LocalizedStringsS.GetString("FeatureTypeStyleEditor.FixedLabelsChange")));
			}
		}

		/// <summary>
		/// Setting the basic box runs its handler, and that handler issues the command.
		/// </summary>
		private void checkBoxFixedLabelAdvanced_CheckedChanged(object sender, EventArgs e)
		{
			checkBoxFixedLabel.Checked = checkBoxFixedLabelAdvanced.Checked;
		}

		/// <summary>
		/// Overpost counterpart of checkBoxFixedLabel_CheckedChanged; it issues an AllowOverpost
		/// command.
		/// </summary>
		private void checkBoxOverpost_CheckedChanged(object sender, EventArgs e)
		{
			checkBoxOverpostAdvanced.Checked = checkBoxOverpost.Checked;
			if (!ignoreChanges && commandHandler != null && !commandHandler.Executing)
			{
				var pointTypeStyle = featureTypeStyle as PointTypeStyle;
				commandHandler.AddCommand(
					new SetPropertyCommand(pointTypeStyle, PROP_OVERPOST, checkBoxOverpost.Checked,
						LocalizedStringsS.GetString("FeatureTypeStyleEditor.OverpostChange")));
			}
		}

		private void checkBoxOverpostAdvanced_CheckedChanged(object sender, EventArgs e)
		{
			checkBoxOverpost.Checked = checkBoxOverpostAdvanced.Checked;
		}

		/// <summary>
		/// The nearest StyleEditor ancestor, or null when the control is not inside one.
		/// </summary>
		StyleEditor StyleEditor
		{
			get
			{
				Control parent = Parent;
				while (parent != null)
				{
					if (parent is StyleEditor)
					{
						return parent as StyleEditor;
					}
					parent = parent.Parent;
				}
				return null;
			}
		}

		private void toolBar_MouseEnter(object sender, EventArgs e)
		{
			this.toolBar.Focus();
		}

		/// <summary>
		/// Single handler for every toolbar button and for the legend checkbox, dispatched on the
		/// sender. It first commits any open cell edit, then works on the current row's rule. Rule
		/// changes go through commandHandler, so they are undoable and reach the grid through
		/// RuleCollectionChanged.
		/// </summary>
		private void toolBar_ButtonClick(object sender, EventArgs e)
		{
			try
			{
				// EndEdit pushes typed legend text into the table, which fires the legend label
				// command before the toolbar action runs.
				ruleGrid.EndEdit();
			}
			catch (Exception)
			{
				// ignore any errors
			}
			if (ruleGrid.CurrentRow == null)
			{
				// this can happen if they edited a cell and then clicked on the toolbar without
				// closing the cell editor.
				return;
			}
			int index = ruleGrid.CurrentRow.Index;
			Rule rule = null;
			if (index >= RuleCount())
			{
				// they have clicked with a row still being edited. 
				return;
			}
			if (index > -1)
			{
				rule = GetRule(index);
			}
			else
			{
				// this means no rule was selected.  Typically they hit a button without having selecting a rule.
				index = 0;
			}
            #region toolButtons
            // Add inserts a default rule at the current index, which pushes the current rule down
            // one row.
            if (sender == addButton)
			{
				// they have hit the add button.
				commandHandler.AddCommand(
					new InsertRuleCommand(Rules(), index, CreateDefaultRule()));
			}
            else if (sender == themeButton)
			{
				// The palette set's AutoRollUp is switched off while the modal theming dialog is
				// open. Afterwards it is restored and the palette is left unrolled.
				bool restoreAutoRollUp = false;
				StyleEditor styleEditor = StyleEditor;
				if (styleEditor != null)
				{
					restoreAutoRollUp = styleEditor.PalleteSet.AutoRollUp;
					if(restoreAutoRollUp)
						styleEditor.PalleteSet.AutoRollUp = false;
				}
				DialogResult rslt = DialogResult.None;
				// Non-composite styles use ThemingDialog and composite styles use
				// CompositeThemingDialog. Each dialog is created once; a cached one only refreshes
				// its filter if the layer filter changed in the meantime.
				if (compositeTypeStyle == null)
				{
					if (themingDialog == null)
					{
						themingDialog = new ThemingDialog(commandHandler);
						themingDialog.SetContents(layer, featureTypeStyle);
					}
					else if (layerFilterChanged)
					{
						themingDialog.UpdateFilter();
						layerFilterChanged = false;
					}
					themingDialog.Visible = false;
					rslt = FormsUtilities.SetupDialog(themingDialog);
				}
				else
				{
					if (compositeThemingDialog == null)
					{
						compositeThemingDialog = new CompositeThemingDialog(commandHandler);
						compositeThemingDialog.SetContents(layer, compositeTypeStyle, context);
					}
					else if (layerFilterChanged)
					{
						compositeThemingDialog.UpdateFilter();
						layerFilterChanged = false;
					}
					compositeThemingDialog.Visible = false;
					rslt = FormsUtilities.SetupDialog(compositeThemingDialog);
				}
				if (styleEditor !=null && restoreAutoRollUp)
				{
					styleEditor.PalleteSet.AutoRollUp = true;
					styleEditor.PalleteSet.RolledUp = false;
				}
			}
            else if (sender == duplicateButton)
			{
				// Duplicate inserts a clone directly below the current rule. The table is refilled
				// right away rather than on the next idle pass.
				commandHandler.AddCommand(
					new InsertRuleCommand(Rules(), index + 1, rule.Clone() as Rule,
						LocalizedStrings.GetString("FeatureTypeStyleEditor.DuplicateRule")));
				FillDataTable();
			}
            else if (sender == deleteButton)
			{
				// Delete removes the current rule only while more than one rule remains.
				if (Rules().Count > 1)
				{
					commandHandler.AddCommand(new RemoveRuleCommand(Rules(), index));
				}
			}
            else if (sender == deleteAllButton)
            {

				bool restoreAutoRollUp = false;
				StyleEditor styleEditor = StyleEditor;
				if (styleEditor != null)
				{
					restoreAutoRollUp = styleEditor.PalleteSet.AutoRollUp;
					if (restoreAutoRollUp)
						styleEditor.PalleteSet.AutoRollUp = false;
				}
				if (MessageBox.Show(LocalizedStringsS.GetString("FeaturetypeStyleEditor.DeleteAllRules"),
						LocalizedStringsS.GetString("FeaturetypeStyleEditor.DeleteAllRulesHeader"),
						MessageBoxButtons.YesNo)== DialogResult.Yes)
				{
					// This section is logicaly similar to the resetToBasicButton_Click(..) method
					int rulesCount = Rules().Count;
					// Keeps one rule at the end, which is unfiltered when a default rule is
					// appended. For example, three rules whose last has a filter get a default
					// rule appended at index 3, the count becomes 4, and indices 2, 1 and 0 are
					// removed, leaving the default rule. If the last rule's filter is empty,
					// indices 1 and 0 are removed and that rule stays. Removing from high to low
					// keeps the remaining indices valid.
					Rule lastRule = Rules()[rulesCount - 1] as Rule;
					if (lastRule != null)
					{
						string filterExpression = lastRule.Filter;
						if (!string.IsNullOrEmpty(filterExpression))
						{
							Rule defaultRule = CreateDefaultRule();
							commandHandler.AddCommand(
								new InsertRuleCommand(Rules(), rulesCount, defaultRule,
									LocalizedStrings.GetString("FeatureTypeStyleEditor.ResetRules")));
							rulesCount++;
						}
						for (int i = rulesCount - 2; i >= 0; --i)
						{
							commandHandler.AddCommand(new RemoveRuleCommand(Rules(), i));
						}
					}
				}
				if (styleEditor != null && restoreAutoRollUp)
				{
					styleEditor.PalleteSet.AutoRollUp = true;
					styleEditor.PalleteSet.RolledUp = false;
				}
			}
			else if (sender == moveUpButton)
			{
				// Move up removes the rule and reinserts the same object one row higher.
				// EnableButtons keeps this button off on row 0, so index minus one is not negative
				// there.
				commandHandler.AddCommand(new RemoveRuleCommand(Rules(), index));
				commandHandler.StartCompositeCommand(LocalizedStrings.GetString("FeatureTypeStyleEditor.MoveRuleUp"));
				commandHandler.AddCommand(new InsertRuleCommand(Rules(), index - 1, rule));
				commandHandler.EndCompositeCommand();
			}
			else if (sender == moveDownButton)
			{
				// Move down reinserts the same rule one row lower. The button is off on the last
				// row, so the insert index stays within the list.
				commandHandler.AddCommand(new RemoveRuleCommand(Rules(), index));
				commandHandler.StartCompositeCommand(LocalizedStrings.GetString("FeatureTypeStyleEditor.MoveRuleDown"));
				commandHandler.AddCommand(new InsertRuleCommand(Rules(), index + 1, rule));
				commandHandler.EndCompositeCommand();
			}
			else if (sender == showInLegendCheckBox)
			{
				// Legend visibility is set directly on the style, not through a command.
				if (featureTypeStyle is AreaTypeStyle)
				{
					areaTypeStyle.ShowInLegend = showInLegendCheckBox.Checked;
				}
				else if (featureTypeStyle is LineTypeStyle)
				{
					lineTypeStyle.ShowInLegend = showInLegendCheckBox.Checked;
				}
				else if (featureTypeStyle is PointTypeStyle)
				{
					pointTypeStyle.ShowInLegend = showInLegendCheckBox.Checked;
				}
				else if (featureTypeStyle is CompositeTypeStyle)
				{
					compositeTypeStyle.ShowInLegend = showInLegendCheckBox.Checked;
				}
			}
            #endregion
		}

		#region Stripped ToolStrip CheckBox
		/// <summary>
		/// Hosts a CheckBox in the ToolStrip and re-raises its CheckedChanged with the host as
		/// sender. That is how toolBar_ButtonClick recognizes it by reference.
		/// </summary>
		private class ToolStripCheckBox : ToolStripControlHost
		{
			public ToolStripCheckBox()
				: base(new CheckBox())
			{
			}

			public CheckBox CheckBoxControl
			{
				get
				{
					return Control as CheckBox;
				}
			}

			public bool Checked
			{
				get { return CheckBoxControl.Checked; }
				set { CheckBoxControl.Checked = value; }
			}

			protected override void OnSubscribeControlEvents(Control c)
			{
				// Call the base so the base events are connected.
				base.OnSubscribeControlEvents(c);

				// Cast the control to a CheckBox control.
				CheckBox checkBox = (CheckBox)c;

				// Add the event.
				checkBox.CheckedChanged += OnCheckedChanged;
			}

			protected override void OnUnsubscribeControlEvents(Control c)
			{
				// Call the base method so the basic events are unsubscribed.
				base.OnUnsubscribeControlEvents(c);

				// Cast the control to a CheckBox control.
				CheckBox checkBox = (CheckBox)c;

				// Remove the event.
				checkBox.CheckedChanged -= OnCheckedChanged;
			}

			// Declare the CheckedChanged event.
			public event EventHandler CheckedChanged;

			// Raise the CheckedChanged event.
			private void OnCheckedChanged(object sender, EventArgs e)
			{
				CheckedChanged(this, e);
			}
		}

		#endregion

		#region Rule modifications

		/// <summary>
		/// Fits the columns to the grid width minus a visible vertical scrollbar, the row headers
		/// and 5 pixels. On a fresh binding, every column but the last gets an equal share. After
		/// that, each keeps its previous share of the width, clamped between 10% and 40%. The last
		/// column always takes the remainder.
		/// </summary>
		private void ResizeRulesTable()
		{
			int vscroll_wiB = 0;
			if (ruleGrid.HasChildren)
			{
				foreach (Control c in this.ruleGrid.Controls)
				{
					VScrollBar scroll = c as VScrollBar;
					if (scroll != null)
						if (scroll.Visible)
							vscroll_wiB = scroll.Width;
				}
			}

		    // For example, a 600-pixel grid with a 41-pixel row header and no scrollbar gives 554
		    // usable pixels. The first pass then sets widths of 138, 138, 138 and 140.
		    int usableWidthP = ruleGrid.Width - vscroll_wiB - ruleGrid.RowHeadersWidth - 5;

		    int colWidthP = usableWidthP;
		    if (ruleTable != null && ruleTable.Columns != null && ruleTable.Columns.Count != 0)
		        colWidthP = usableWidthP/ruleTable.Columns.Count;

		    int columnWidthTotalP = 0;
		    int n = ruleGrid.Columns.Count;
		    for (int i = 0; i < n; i++)
		    {
		        if (i == (n - 1))
		        {
		            ruleGrid.Columns[i].Width = usableWidthP - columnWidthTotalP;
		        }
		        else
		        {
		            if (lastUsableWidth < 0)
		            {
		                ruleGrid.Columns[i].Width = colWidthP;
		            }
		            else
		            {
		                // For example, growing from 554 to 754 usable pixels: 138/554 is about
		                // 0.249, inside the clamp, and Ceiling(0.249 * 754 - 0.5) gives 188. The
		                // columns become 188, 188, 188 and 190. Subtracting 0.5 before Ceiling
		                // rounds to the nearest pixel.
		                double colRatio = (double) ruleGrid.Columns[i].Width/(double) lastUsableWidth;
		                colRatio = Math.Max(0.1, colRatio);
		                colRatio = Math.Min(0.4, colRatio);
		                ruleGrid.Columns[i].Width = (int) Math.Ceiling(colRatio*usableWidthP - 0.5);
		            }
		            columnWidthTotalP += ruleGrid.Columns[i].Width;
		        }
		    }
		    lastUsableWidth = usableWidthP;
		}

		private void FeatureTypeStyleEditor_Resize(object sender, EventArgs e)
		{
			ResizeRulesTable();
		}

		/// <summary>
		/// Rule count of whichever typed style is set, or 0 when none is set.
		/// </summary>
		private int RuleCount()
		{
			if (areaTypeStyle != null)
			{
				return areaTypeStyle.AreaRules.Count;
			}
			else if (lineTypeStyle != null)
			{
				return lineTypeStyle.LineRules.Count;
			}
			else if (pointTypeStyle != null)
			{
				return pointTypeStyle.PointRules.Count;
			}
			else if (compositeTypeStyle != null)
			{
				return compositeTypeStyle.CompositeRules.Count;
			}
			return 0;
		}

		/// <summary>
		/// Rule at index i of the bound style's list. It throws when no typed style is set.
		/// </summary>
		private Rule GetRule(int i)
		{
			if (areaTypeStyle != null)
			{
				return areaTypeStyle.AreaRules[i];
			}
			else if (lineTypeStyle != null)
			{
				return lineTypeStyle.LineRules[i];
			}
			else if (pointTypeStyle != null)
			{
				return pointTypeStyle.PointRules[i];
			}
			else if (compositeTypeStyle != null)
			{
				return compositeTypeStyle.CompositeRules[i];
			}
			throw new Exception("can't find rule when there are no feature type styles");
		}

		/// <summary>
		/// The bound style's rule list as an IList, the form the insert and remove commands take.
		/// It returns null when no style is set.
		/// </summary>
		private IList Rules()
		{
			if (areaTypeStyle != null)
			{
				return areaTypeStyle.AreaRules;
			}
			else if (lineTypeStyle != null)
			{
				return lineTypeStyle.LineRules;
			}
			else if (pointTypeStyle != null)
			{
				return pointTypeStyle.PointRules;
			}
			else if (compositeTypeStyle != null)
			{
				return compositeTypeStyle.CompositeRules;
			}
			return null;
		}

		/// <summary>
		/// For composite symbols, the geometry context type of the FeatureTypeStyle may be Undefined.
		/// This function looks at the first SimpleSymbols used by the first SymbolInstance in the
		/// FeatureTypeStyle to determine the geometry type of the first symbol instance.
		/// </summary>
		/// <param name="context">The current IStyleEditorContext, which has the current
		///		FDO connection that is needed to retrieve the current SimpleSymbol.</param>
		/// <param name="featureTypeStyle">The currently selected FeatureTypeStyle of the style editor.</param>
		/// <returns></returns>
		private static GeometryContextType FeatureTypeStyleGeometryType(IStyleEditorContext context, FeatureTypeStyle featureTypeStyle)
		{
			// Simple styles map directly to their geometry kind; only composite styles need the
			// inspection below.
			if (featureTypeStyle is PointTypeStyle)
			{
				return GeometryContextType.Point;
			}
			else if (featureTypeStyle is LineTypeStyle)
			{
				return GeometryContextType.Line;
			}
			else if (featureTypeStyle is AreaTypeStyle)
			{
				return GeometryContextType.Area;
			}
			// Stays Unspecified when there are no rules or no symbol instances, or when the first
			// symbol defines no point, line or area usage.
			GeometryContextType result = GeometryContextType.Unspecified;

			if (0 < (featureTypeStyle as CompositeTypeStyle).CompositeRules.Count)
			{
				CompositeSymbolization compSymbol = (featureTypeStyle as CompositeTypeStyle).CompositeRules[0].CompositeSymbolization;
				if (0 < compSymbol.SymbolInstances.Count)
				{
					result = compSymbol.SymbolInstances[0].GeometryContext;
					if (GeometryContextType.Unspecified == result)
					{
						// An instance with no declared context falls back to the usages of the
						// first simple symbol it uses, checked in the order point, line, area.
						List<Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition> symbols = SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, compSymbol.SymbolInstances[0]);

						if (0 < symbols.Count)
						{
							Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition sym_def = symbols[0];

							if (null != sym_def.PointUsage)
							{
								result = GeometryContextType.Point;
							}
							else if (null != sym_def.LineUsage)
							{
								result = GeometryContextType.Line;
							}
							else if (null != sym_def.AreaUsage)
							{
								result = GeometryContextType.Area;
							}
						}
					}
				}
			}

			return result;
		}

		#endregion
	}
}
