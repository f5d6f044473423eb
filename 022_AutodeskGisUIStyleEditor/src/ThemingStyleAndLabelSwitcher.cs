using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Autodesk.Gis.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.Utility;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Presents controls for specifying symbolization for a theme.
    /// </summary>
    /// <remarks>
    /// The theme may have had three CompositeRules in its CompositeTypeStyle:
    /// - One contains style symbolization only
    /// - One contains text label symbolization only
    /// - One contains both symbol and text label symbolization
    /// 
    /// This user control, however, always provides the style symbolization and
    /// provides separate text label and symbol label symbolization.
    /// 
    /// Each of these three categories is, or can be, capable of housing multiple
    /// CompositeRules. This user control routinely clears the collections of rules
    /// in the CompositeTypeStyle. This clearing needs to happen as the user adds
    /// and removes symbols. Rather than recreate the CompositeTypeStyle every time
    /// a symbol is added or removed, this control reuses the rule. The code 
    /// includes comments aimed at defensive programming in case the design
    /// of this control changes to allow multiple text or symbol label rules.
    /// </remarks>
    internal class ThemingStyleAndLabelSwitcher : UserControl
    {
        #region Fields
        private CompositeTypeStyle featureTypeStyle;
        private CompositeRule labelRule;
        private CompositeRule textLabelRule;
        private CompositeRule symbolLabelRule;
        private CompositeSymbolization textLabelSymbolization;
        private CompositeSymbolization symbolLabelSymbolization;
        private GeometryContextType geometry;
        private IStyleEditorContext context;
        private bool ignoreChanges;

        private System.ComponentModel.IContainer components;
        private AutoSizingTabControl tabControl;
        private TabPage tabPageStyle;
        private ThemingCompositeSymbolizationEditor compositeSymbolizationEditorStyle;
        private Panel panelPreview;
        private SymbolizationPreview symbolizationPreview;
        private Panel panelPreviewLabel;
        private Label labelPreview;
        private TabPage tabPageTextLabel;
        private CompositeSymbolizationEditor compositeSymbolizationEditorTextLabel;
        private TabPage tabPageSymbolLabel;
        private CompositeSymbolizationEditor compositeSymbolizationEditorSymbolLabel;
        #endregion Fields

        public ThemingStyleAndLabelSwitcher()
        {
            InitializeComponent();
            this.symbolizationPreview.BackgroundColor = Color.Cyan;
        }

        /// <summary>
        /// We're starting to feel like this should have been named FeatureTypeStyle and CompositeRule
        /// rather than ThemeCompositeTypeStyle and ThemeCompositeRule ...
        /// </summary>
        public void SetContents(IStyleEditorContext context, GeometryContextType geometry, CompositeTypeStyle featureTypeStyle, CompositeRule labelRule, SymbolizationType tab, List<ColorPalette> palettes)
        {
            this.context = context;
            this.geometry = geometry;
            this.featureTypeStyle = featureTypeStyle;
            this.labelRule = labelRule;

            // Suppresses SymbolInstances_CollectionChanged while the sorting collections are
            // cleared and refilled. Without it, the Clear calls would empty labelRule's list in
            // the handler, and the foreach in AssignInstancesToSortingSymbolizations would then be
            // reading a list that is being modified under it.
            this.ignoreChanges = true;

            InitializeSortingSymbolizations();
            AssignInstancesToSortingSymbolizations();

            this.ignoreChanges = false;

            // Runs after ignoreChanges is reset, so a seeded default instance is also written
            // through to labelRule by the collection handler.
            EnsureRequestedSymbolizationHasAnInstance(geometry, tab);
            if (tab == SymbolizationType.Style)
            {
                this.tabControl.SelectedTab = tabPageStyle;
            }
            else
            {
                SymbolizationType labelType;

                // When the requested tab is not Style, the text label tab wins whenever it has
                // instances, unless SymbolLabel was the tab that was asked for.
                if ((this.textLabelSymbolization.SymbolInstances.Count > 0) && (tab != SymbolizationType.SymbolLabel))
                {
                    // A composite symbol of mixed point and text context wouldn't live in just this
                    // category of symbolization as it doesn't meet the criteria. If they previously
                    // had such a symbol and then removed it in their preferred tab, there is an edge
                    // condition whereby they might wind up here - edge because the preferred tab 
                    // would have been one of these two. Even then, this category has first dibs
                    // since the specified tab, unless it's the symbol label tab, is not one of these.
                    labelType = SymbolizationType.TextLabel;
                }
                else if (this.symbolLabelSymbolization.SymbolInstances.Count > 0)
                {
                    labelType = SymbolizationType.SymbolLabel;
                }
                else
                {
                    // With no label instances of either kind, the text label tab is chosen. The
                    // tab variable is reassigned here but is not read again.
                    tab = labelType = SymbolizationType.TextLabel;
                }

                if (labelType == SymbolizationType.TextLabel)
                {
                    this.tabControl.SelectedTab = tabPageTextLabel;
                }
                else
                {
                    this.tabControl.SelectedTab = tabPageSymbolLabel;
                }
            }

            // The preview context is set before syncing the preview so that the object assigned in
            // the sync can be rendered with it.
            this.symbolizationPreview.StylePreviewContext = context.StylePreviewContext;
            // This is called directly because assigning SelectedTab raises SelectedIndexChanged
            // only when the index actually changes. A reused control already on the same tab would
            // otherwise keep showing a stale preview object.
            this.tabControl_SelectedIndexChanged(this, EventArgs.Empty); // synch preview

            // The editors are filled last, after the sorting collections hold their final
            // contents, including any seeded instance.
            this.compositeSymbolizationEditorStyle.SetContents(context, geometry, this.featureTypeStyle, SymbolizationType.Style, palettes);
            this.compositeSymbolizationEditorTextLabel.SetContents(context, geometry, textLabelSymbolization, SymbolizationType.TextLabel);
            this.compositeSymbolizationEditorSymbolLabel.SetContents(context, geometry, symbolLabelSymbolization, SymbolizationType.SymbolLabel);
        }

        /// <summary>
        /// In the on-disk DOM, the labeling symbol instances are placed into
        /// the same, but perhaps multiple, CompositeRules as the style symbols.
        /// In addition, both text labeling and point labeling symbols are
        /// interleaved.
        /// 
        /// In our user-interface, we separate the text from the point labeling
        /// symbols, and allow only one set of each of the two types of
        /// labeling symbols.
        /// 
        /// Immediately upon loading the Dialog, we therefore initialize two
        /// collections, which we'll use when the user makes changes and we
        /// update the on-disk DOM.
        /// </summary>
        private void InitializeSortingSymbolizations()
        {
            // Just create them. It doesn't matter if they were already created, as we're going to clear 
            // their lists in AssignInstancesToSortingSymbolizations(). We're creating them lazily in case
            // the user presses Cancel instead of OK. 
            // Use an if block so that it's never the case that they're null but one of their collections
            // has hooked up an event.
            if (this.textLabelSymbolization == null)
            {
                this.textLabelSymbolization = new CompositeSymbolization();
                // The wrapper rules exist only so the preview has a CompositeRule to show for each
                // label tab. They are never added to featureTypeStyle.
                this.textLabelRule = new CompositeRule();
                this.textLabelRule.CompositeSymbolization = this.textLabelSymbolization;

                this.textLabelSymbolization.SymbolInstances.CollectionChanged += this.SymbolInstances_CollectionChanged;
            }

            if (this.symbolLabelSymbolization == null)
            {
                this.symbolLabelSymbolization = new CompositeSymbolization();
                this.symbolLabelRule = new CompositeRule();
                this.symbolLabelRule.CompositeSymbolization = this.symbolLabelSymbolization;

                this.symbolLabelSymbolization.SymbolInstances.CollectionChanged += this.SymbolInstances_CollectionChanged;
            }
        }

        /// <summary>
        /// Splits labelRule's instances between the two sorting collections. The instances are
        /// shared, not copied, so edits made on either tab change the objects that labelRule holds.
        /// </summary>
        private void AssignInstancesToSortingSymbolizations()
        {
            this.textLabelSymbolization.SymbolInstances.Clear();
            this.symbolLabelSymbolization.SymbolInstances.Clear();

            foreach (SymbolInstance si in labelRule.CompositeSymbolization.SymbolInstances)
            {
                List<SimpleSymbolDefinition> sds = SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, si);

                // An instance counts as a text label only if none of the graphics in any of its
                // symbols is a Path or an Image. One such graphic anywhere sends the whole
                // instance to the symbol label collection. An instance that resolves to no symbols
                // stays a text label.
                bool textLabel = true;
                foreach (SimpleSymbolDefinition sd in sds)
                {
                    foreach (GraphicBase gb in sd.Graphics.GraphicBases)
                    {
                        if (gb is Autodesk.Gis.ObjectModels.SymbolDefinition.Path || gb is Autodesk.Gis.ObjectModels.SymbolDefinition.Image)
                            textLabel = false;
                    }
                }

                if (textLabel)
                {
                    this.textLabelSymbolization.SymbolInstances.Add(si);
                }
                else
                {
                    this.symbolLabelSymbolization.SymbolInstances.Add(si);
                }
            }
        }

        /// <summary>
        /// When a theme layer transitions from None style not having text labels
        /// to having text labels, it's convenient for the user to see one and to
        /// be able to edit it immediately. So we seed such a label if needed.
        /// </summary>
        private void EnsureRequestedSymbolizationHasAnInstance(GeometryContextType geometry, SymbolizationType symbolizationType)
        {
            if ((symbolizationType == SymbolizationType.TextLabel) &&
                (this.textLabelSymbolization.SymbolInstances.Count == 0))
            {
                var ssd = DefaultSymbolizations.CreateTextSymbol();
                DefaultSymbolizations.AddUsageForLabels(ssd, geometry, true);
                var si = DefaultSymbolizations.CreateLabelInstance(ssd, geometry);

                // A seeded label defaults to device units instead of copying the size context from
                // existing symbols.
                si.SizeContext = SizeContext.DeviceUnits; // User may have been using mils for their segment, but this is probably better for a default
                this.textLabelSymbolization.SymbolInstances.Add(si);
            }
            else if ((symbolizationType == SymbolizationType.SymbolLabel) &&
                (this.symbolLabelSymbolization.SymbolInstances.Count == 0))
            {
                var ssd = DefaultSymbolizations.CreatePointSymbol();
                DefaultSymbolizations.AddUsageForLabels(ssd, geometry, false);
                var si = DefaultSymbolizations.CreateLabelInstance(ssd, geometry);

                si.SizeContext = SizeContext.DeviceUnits; // User may have been using mils for their segment, but this is probably better for a default
                this.symbolLabelSymbolization.SymbolInstances.Add(si);
            }
        }

        private void SymbolInstances_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!this.ignoreChanges)
            {
                // Rebuilds the label rule from scratch so that every text label instance comes
                // before every symbol label instance, whatever the order of the original on-disk
                // list. Any add or remove on either sorting collection triggers this, so the label
                // rule stays a concatenation of the two tabs' lists.
                this.labelRule.CompositeSymbolization.SymbolInstances.Clear();

                foreach (SymbolInstance si in this.textLabelSymbolization.SymbolInstances)
                {
                    this.labelRule.CompositeSymbolization.SymbolInstances.Add(si);
                }

                foreach (SymbolInstance si in this.symbolLabelSymbolization.SymbolInstances)
                {
                    this.labelRule.CompositeSymbolization.SymbolInstances.Add(si);
                }
            }
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab indices are 0 for Style, 1 for Text label and 2 for Symbol label, following the
            // order in which the tabs are added in InitializeComponent. Reordering the tabs
            // changes which preview is shown.
            if (this.tabControl.SelectedIndex == 0) // Style
            {
                this.symbolizationPreview.Object = this.featureTypeStyle;
                this.symbolizationPreview.ShowSymbols = ShowSymbolsFor.AllSymbols;
                // The origin is shown only for the style preview of curve geometry.
                this.symbolizationPreview.ShowOrigin = (this.geometry == GeometryContextType.Curve);
            }
            else // Label
            {
                if (this.tabControl.SelectedIndex == 1)
                    this.symbolizationPreview.Object = this.textLabelRule;
                else
                    this.symbolizationPreview.Object = this.symbolLabelRule;

                this.symbolizationPreview.ShowSymbols = ShowSymbolsFor.LabelSymbolsOnly;
                this.symbolizationPreview.ShowOrigin = false;
            }
        }

        #region Dispose and InitializeComponent

        [ExcludeFromCodeCoverage]
        protected override void Dispose(bool disposing)
        {
            // The handlers are detached whether or not disposing is true, because the sorting
            // collections can outlive this control through labelRule's shared instances.
            if (this.textLabelSymbolization != null)
                this.textLabelSymbolization.SymbolInstances.CollectionChanged -= this.SymbolInstances_CollectionChanged;

            if (this.symbolLabelSymbolization != null)
                this.symbolLabelSymbolization.SymbolInstances.CollectionChanged -= this.SymbolInstances_CollectionChanged;

            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemingStyleAndLabelSwitcher));
            this.panelPreview = new System.Windows.Forms.Panel();
            this.symbolizationPreview = new Autodesk.Gis.UI.StyleEditor.SymbolizationPreview();
            this.panelPreviewLabel = new System.Windows.Forms.Panel();
            this.labelPreview = new System.Windows.Forms.Label();
            this.tabControl = new Autodesk.Gis.Forms.AutoSizingTabControl();
            this.tabPageStyle = new System.Windows.Forms.TabPage();
            this.compositeSymbolizationEditorStyle = new Autodesk.Gis.UI.StyleEditor.ThemingCompositeSymbolizationEditor();
            this.tabPageTextLabel = new System.Windows.Forms.TabPage();
            this.compositeSymbolizationEditorTextLabel = new Autodesk.Gis.UI.StyleEditor.CompositeSymbolizationEditor();
            this.tabPageSymbolLabel = new System.Windows.Forms.TabPage();
            this.compositeSymbolizationEditorSymbolLabel = new Autodesk.Gis.UI.StyleEditor.CompositeSymbolizationEditor();
            this.panelPreview.SuspendLayout();
            this.panelPreviewLabel.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageStyle.SuspendLayout();
            this.tabPageTextLabel.SuspendLayout();
            this.tabPageSymbolLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPreview
            // 
            resources.ApplyResources(this.panelPreview, "panelPreview");
            this.panelPreview.Controls.Add(this.symbolizationPreview);
            this.panelPreview.Controls.Add(this.panelPreviewLabel);
            this.panelPreview.Name = "panelPreview";
            // 
            // symbolizationPreview
            // 
            resources.ApplyResources(this.symbolizationPreview, "symbolizationPreview");
            this.symbolizationPreview.BackgroundColor = System.Drawing.Color.White;
            this.symbolizationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.symbolizationPreview.Name = "symbolizationPreview";
            this.symbolizationPreview.ShowOrigin = true;
            this.symbolizationPreview.ShowSymbols = Autodesk.Gis.StylePreview.ShowSymbolsFor.AllSymbols;
            this.symbolizationPreview.TabStop = false;
            // 
            // panelPreviewLabel
            // 
            this.panelPreviewLabel.Controls.Add(this.labelPreview);
            resources.ApplyResources(this.panelPreviewLabel, "panelPreviewLabel");
            this.panelPreviewLabel.Name = "panelPreviewLabel";
            // 
            // labelPreview
            // 
            resources.ApplyResources(this.labelPreview, "labelPreview");
            this.labelPreview.Name = "labelPreview";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageStyle);
            this.tabControl.Controls.Add(this.tabPageTextLabel);
            this.tabControl.Controls.Add(this.tabPageSymbolLabel);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageStyle
            // 
            this.tabPageStyle.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageStyle.Controls.Add(this.compositeSymbolizationEditorStyle);
            resources.ApplyResources(this.tabPageStyle, "tabPageStyle");
            this.tabPageStyle.Name = "tabPageStyle";
            // 
            // compositeSymbolizationEditorStyle
            // 
            resources.ApplyResources(this.compositeSymbolizationEditorStyle, "compositeSymbolizationEditorStyle");
            this.compositeSymbolizationEditorStyle.BackColor = System.Drawing.SystemColors.Control;
            this.compositeSymbolizationEditorStyle.MinimumSize = new System.Drawing.Size(256, 0);
            this.compositeSymbolizationEditorStyle.Name = "compositeSymbolizationEditorStyle";
            // 
            // tabPageTextLabel
            // 
            this.tabPageTextLabel.Controls.Add(this.compositeSymbolizationEditorTextLabel);
            resources.ApplyResources(this.tabPageTextLabel, "tabPageTextLabel");
            this.tabPageTextLabel.Name = "tabPageTextLabel";
            this.tabPageTextLabel.UseVisualStyleBackColor = true;
            // 
            // compositeSymbolizationEditorTextLabel
            // 
            resources.ApplyResources(this.compositeSymbolizationEditorTextLabel, "compositeSymbolizationEditorTextLabel");
            this.compositeSymbolizationEditorTextLabel.BackColor = System.Drawing.SystemColors.Control;
            this.compositeSymbolizationEditorTextLabel.MinimumSize = new System.Drawing.Size(256, 0);
            this.compositeSymbolizationEditorTextLabel.Name = "compositeSymbolizationEditorTextLabel";
            // 
            // tabPageSymbolLabel
            // 
            this.tabPageSymbolLabel.Controls.Add(this.compositeSymbolizationEditorSymbolLabel);
            resources.ApplyResources(this.tabPageSymbolLabel, "tabPageSymbolLabel");
            this.tabPageSymbolLabel.Name = "tabPageSymbolLabel";
            this.tabPageSymbolLabel.UseVisualStyleBackColor = true;
            // 
            // compositeSymbolizationEditorSymbolLabel
            // 
            resources.ApplyResources(this.compositeSymbolizationEditorSymbolLabel, "compositeSymbolizationEditorSymbolLabel");
            this.compositeSymbolizationEditorSymbolLabel.BackColor = System.Drawing.SystemColors.Control;
            this.compositeSymbolizationEditorSymbolLabel.MinimumSize = new System.Drawing.Size(256, 0);
            this.compositeSymbolizationEditorSymbolLabel.Name = "compositeSymbolizationEditorSymbolLabel";
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.tabControl);
            this.MinimumSize = new System.Drawing.Size(500, 0);
            this.Name = "ThemingStyleAndLabelSwitcher";
            this.panelPreview.ResumeLayout(false);
            this.panelPreviewLabel.ResumeLayout(false);
            this.panelPreviewLabel.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPageStyle.ResumeLayout(false);
            this.tabPageStyle.PerformLayout();
            this.tabPageTextLabel.ResumeLayout(false);
            this.tabPageTextLabel.PerformLayout();
            this.tabPageSymbolLabel.ResumeLayout(false);
            this.tabPageSymbolLabel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Dispose and InitializeComponent
    }
}
