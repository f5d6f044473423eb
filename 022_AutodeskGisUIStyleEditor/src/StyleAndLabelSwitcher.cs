using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.Utility;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.Forms;
using Image = Autodesk.Gis.ObjectModels.SymbolDefinition.Image;
using Path = Autodesk.Gis.ObjectModels.SymbolDefinition.Path;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// This class implements a user control that allows switching between the style editor and
    /// the text/label editor.  The control is styled to use the same visual design as the style
    /// editors, but the contents of the style editor and the text label editor are switched and
    /// the preview area changes slightly.
    /// </summary>
    internal class StyleAndLabelSwitcher : UserControl
    {
        // holds the symbolization that is being edited
        private CompositeSymbolization originalSymbolization;

        //symbolization that includes all symbol instances that are not used for labels
        private CompositeSymbolization styleSymbolization;

        //symbolization that includes labels that do not look like the symbols in the LSY format
        private CompositeSymbolization textLabelSymbolization;

        //symbolization that includes labels that look like the symbols in the LSY format
        private CompositeSymbolization symbolLabelSymbolization;

        //use to determine if the sorting symbolizations are being iteraded over
        private bool ignoreChanges;

        // keep track of the geometry context
        private GeometryContextType geometry;

        private IContainer components;
        private AutoSizingTabControl tabControl;
        private TabPage tabPageStyle;
        private TabPage tabPageTextLabel;
        private TabPage tabPageSymbolLabel;
        private CompositeSymbolizationEditor compositeSymbolizationEditorStyle;
        private CompositeSymbolizationEditor compositeSymbolizationEditorTextLabel;
        private CompositeSymbolizationEditor compositeSymbolizationEditorSymbolLabel;
        private Panel panelPreview;
        private SymbolizationPreview symbolizationPreview;
        private Panel panelPreviewLabel;
        private Label labelPreview;

        public StyleAndLabelSwitcher()
        {
            InitializeComponent();
            // This overrides the white background that InitializeComponent assigns.
            symbolizationPreview.BackgroundColor =Color.Cyan;
        }

        /// <summary>
        /// This method sets the contents of the switcher.  The argument symbolization contains all
        /// the symbol instances that are edited by the user using any of the controls within the
        /// switcher.
        /// </summary>
        public void SetContents(IStyleEditorContext context, GeometryContextType geometry,
            CompositeSymbolization symbolization,SymbolizationType tab)
        {
            // The geometry is kept so the tab change handler can decide whether to show the
            // origin.
            this.geometry = geometry;

            // save the symbolization passed from the style editor.
            this.originalSymbolization = symbolization;

            // divide the symbolization to three categories:
            // labels that do not use point, line or area styles
            // labels that contain point, line or area styles
            // Everything else
            ignoreChanges = true;
            // ignoreChanges must stay true while sorting, because the sorting step enumerates
            // originalSymbolization. If the change handler ran on each Add, it would clear that
            // collection in the middle of the enumeration.
            this.InitializeSortingSymbolizations();
            this.AssignInstancesToSortingSymbolizations(context);
            ignoreChanges = false;

            //set the selected tab
            if (tab == SymbolizationType.Style)
            {
                tabControl.SelectedTab = tabPageStyle;
            }
            else
            {
                // For any non-style request, the text label tab wins whenever text labels exist,
                // even if symbol labels were requested. When neither kind exists, the text label
                // tab is chosen and a default text label is added below.
                if (textLabelSymbolization.SymbolInstances.Count > 0)
                {
                    tab = SymbolizationType.TextLabel;
                }
                else if (symbolLabelSymbolization.SymbolInstances.Count > 0)
                {
                    tab = SymbolizationType.SymbolLabel;
                }
                else  //this means that there are only style instances
                {
                    tab = SymbolizationType.TextLabel;  //add default text label
                }

                if (tab == SymbolizationType.TextLabel)
                {
                    tabControl.SelectedTab = tabPageTextLabel;
                }
                else
                {
                    tabControl.SelectedTab = tabPageSymbolLabel;
                }
            }


            //add a default text instance if one does not already exist, and add a style if one doesn't exist
            if (Enabled)
            {
                // This runs after ignoreChanges is reset, so any default instance added here also
                // fires the change handler and is merged into the original symbolization. When the
                // control is disabled, no defaults are added and an empty tab stays empty.
                this.EnsureRequestedSymbolizationHasAnInstance(geometry, tab);
            }

            //set the contents of the preview
            CompositeRule r = new CompositeRule();
            r.CompositeSymbolization = symbolization;
            // The preview is given the original symbolization and not a sorting one. It therefore
            // shows styles and labels together, and the ShowSymbols setting decides which of them
            // are drawn.
            this.symbolizationPreview.Object = r;
            this.symbolizationPreview.StylePreviewContext = context.StylePreviewContext;
            symbolizationPreview.ShowOrigin = geometry == GeometryContextType.Point;

            // Index 0 is the style tab because that page is added to the tab control first. The
            // same test is used in tabControl_SelectedIndexChanged.
            if (tabControl.SelectedIndex == 0)
            {
                symbolizationPreview.ShowSymbols = ShowSymbolsFor.Style;
            }
            else
            {
                symbolizationPreview.ShowSymbols = ShowSymbolsFor.LabelsOnly;
            }

            //set the contents of the composite symbolization editors to the proper
            //symbolization that contais styles and labels
            compositeSymbolizationEditorStyle.SetContents(context, geometry, styleSymbolization, SymbolizationType.Style);
            // Each editor works on its own sorting symbolization. Its adds and removes reach the
            // original only through SymbolInstances_CollectionChanged.
            compositeSymbolizationEditorTextLabel.SetContents(context, geometry, textLabelSymbolization, SymbolizationType.TextLabel);
            compositeSymbolizationEditorSymbolLabel.SetContents(context, geometry, symbolLabelSymbolization, SymbolizationType.SymbolLabel);
        }

        /// <summary>
        /// This method initializes the style and label symbolizations that are used to divide the
        /// original symbolization to style and label instances
        /// </summary>
        private void InitializeSortingSymbolizations()
        {
            //initialize the containers that break down the original symbolization
            if (this.styleSymbolization != null)
            {
                // The old collections are unhooked before being replaced, so that later changes to
                // a discarded collection can no longer rewrite the original symbolization.
                // Removing a newly created delegate works because delegates compare equal by
                // target and method.
                styleSymbolization.SymbolInstances.CollectionChanged -=
                    new NotifyCollectionChangedEventHandler(SymbolInstances_CollectionChanged);
            }
            styleSymbolization = new CompositeSymbolization();
            styleSymbolization.SymbolInstances.CollectionChanged +=
                new NotifyCollectionChangedEventHandler(SymbolInstances_CollectionChanged);

            if (textLabelSymbolization != null)
            {
                textLabelSymbolization.SymbolInstances.CollectionChanged -=
                    new NotifyCollectionChangedEventHandler(SymbolInstances_CollectionChanged);
            }
            textLabelSymbolization = new CompositeSymbolization();
            textLabelSymbolization.SymbolInstances.CollectionChanged +=
                new NotifyCollectionChangedEventHandler(SymbolInstances_CollectionChanged);

            if (symbolLabelSymbolization != null)
            {
                symbolLabelSymbolization.SymbolInstances.CollectionChanged -=
                    new NotifyCollectionChangedEventHandler(SymbolInstances_CollectionChanged);
            }
            symbolLabelSymbolization = new CompositeSymbolization();
            symbolLabelSymbolization.SymbolInstances.CollectionChanged +=
                new NotifyCollectionChangedEventHandler(SymbolInstances_CollectionChanged);
        }

        /// <summary>
        /// This method sorts the symbol instances in the original symbolization into the text-label
        /// and symbol-label sorting symbolization instances.  Once the instances are in these
        /// sorting symbolizations, the controls in the switcher can work independently from the style
        /// editor.
        /// The sorting is based on the symbols used by each symbol instance.  The idea is to identify
        /// symbols that mostly have text as their graphics and symbols that use images or footprints
        /// as their graphics.
        /// As a result, a symbol instance that consists of multiple symbols that are a mix of image and
        /// text symbols will get sorted under either style or symbol label symbolization.
        /// </summary>
        private void AssignInstancesToSortingSymbolizations(IStyleEditorContext context)
        {
            //iterate over the original symbolization and seperate based on text/non-text symbol
            foreach (SymbolInstance si in originalSymbolization.SymbolInstances)
            {
                //if symbol instance is not set to draw last, it cannot be a label
                if (!DataConversion.StringToBool(si.DrawLast))
                {
                    // Only instances flagged to draw last are considered labels; every other
                    // instance is a style.
                    styleSymbolization.SymbolInstances.Add(si);
                }
                else
                {
                    //collect all symbols into a list
                    List<SimpleSymbolDefinition> symbols = SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, si);

                    //examine each symbol to determine whether to be included in the label or style tab
                    bool hasOnlyTextGraphics = true;
                    foreach (SimpleSymbolDefinition ssd in symbols)
                    {
                        foreach (GraphicBase gb in ssd.Graphics.GraphicBases)
                        {

                            // A single Path or Image in any symbol of the instance moves it to the
                            // symbol label tab. An instance whose symbol list is empty keeps
                            // hasOnlyTextGraphics true and is sorted as a text label.
                            if (gb is Path || gb is Image)
                            {
                                hasOnlyTextGraphics = false;
                            }
                        }
                    }

                    if (hasOnlyTextGraphics)
                    {
                        this.textLabelSymbolization.SymbolInstances.Add(si);
                    }
                    else
                    {
                        this.symbolLabelSymbolization.SymbolInstances.Add(si);
                    }
                }
            }
        }

        /// <summary>
        /// This method adds style and a default text instance to the given symbolization that represents
        /// the contents of the style and switcher control. If the symbolization already contains either a
        /// style or a text instance, then the method does nothing.
        /// </summary>
        private void EnsureRequestedSymbolizationHasAnInstance(GeometryContextType geometry, SymbolizationType symbolizationType)
        {
            SimpleSymbolDefinition sd;
            SymbolInstance si;
            if (symbolizationType == SymbolizationType.TextLabel
                && textLabelSymbolization.SymbolInstances.Count == 0)
            {
                //Add default text
                sd = DefaultSymbolizations.CreateTextSymbol();
                DefaultSymbolizations.AddUsageForLabels(sd, geometry, true);
                si = DefaultSymbolizations.CreateLabelInstance(sd, geometry);
                // Default label instances are sized in device units, the same as the default style
                // instances.
                si.SizeContext = SizeContext.DeviceUnits;
                textLabelSymbolization.SymbolInstances.Add(si);
            }
            else if (symbolizationType == SymbolizationType.SymbolLabel
                && symbolLabelSymbolization.SymbolInstances.Count == 0)
            {
                //Add default symbol
                sd = DefaultSymbolizations.CreatePointSymbol();
                DefaultSymbolizations.AddUsageForLabels(sd, geometry, false);
                si = DefaultSymbolizations.CreateLabelInstance(sd, geometry);
                si.SizeContext = SizeContext.DeviceUnits;
                symbolLabelSymbolization.SymbolInstances.Add(si);
            }
            else if (symbolizationType == SymbolizationType.Style
                && styleSymbolization.SymbolInstances.Count == 0)
            {
                //Add a default symbol
                if (geometry == GeometryContextType.Point)
                {
                    sd = DefaultSymbolizations.CreatePointSymbol();
                    DefaultSymbolizations.AddPointUsage(sd);
                    si = DefaultSymbolizations.CreateInstance(sd, GeometryContextType.Point);
                }
                else if (geometry == GeometryContextType.Line)
                {
                    sd = DefaultSymbolizations.CreateLineSymbol();
                    DefaultSymbolizations.AddLineUsage(sd);
                    si = DefaultSymbolizations.CreateInstance(sd, GeometryContextType.Line);
                }
                else
                {
                    // Any geometry other than point or line is treated as area. It gets two
                    // instances: an area symbol here and a line symbol built next. Both use the
                    // area context, and the second one is added after the branch.
                    sd = DefaultSymbolizations.CreateAreaSymbol();
                    DefaultSymbolizations.AddAreaUsage(sd);
                    si = DefaultSymbolizations.CreateInstance(sd, GeometryContextType.Area);
                    si.SizeContext = SizeContext.DeviceUnits;
                    styleSymbolization.SymbolInstances.Add(si);
                    sd = DefaultSymbolizations.CreateLineSymbol();
                    DefaultSymbolizations.AddLineUsage(sd);
                    si = DefaultSymbolizations.CreateInstance(sd, GeometryContextType.Area);
                }
                // This applies to whichever instance the branch above left in si. For areas, that
                // is the line symbol.
                si.SizeContext = SizeContext.DeviceUnits;
                styleSymbolization.SymbolInstances.Add(si);
            }
        }

        /// <summary>
        /// This method synchronizes the original symbolization used to store the style instances
        /// created by the style editor with the symbol instances added and removed from the sorted
        /// style and label symbolizations.
        /// </summary>
        private void SymbolInstances_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The flag is true only while SetContents is sorting the original instances.
            if (!ignoreChanges)
            {
                // Every add or remove in any of the three sorting collections rebuilds the
                // original symbolization from scratch. The result is always ordered as styles,
                // then text labels, then symbol labels, whatever the order was before. An area
                // style adds two instances, so the rebuild runs twice.
                this.originalSymbolization.SymbolInstances.Clear();

                foreach (SymbolInstance si in styleSymbolization.SymbolInstances)
                {
                    this.originalSymbolization.SymbolInstances.Add(si);
                }

                foreach (SymbolInstance si in textLabelSymbolization.SymbolInstances)
                {
                    this.originalSymbolization.SymbolInstances.Add(si);
                }

                foreach (SymbolInstance si in symbolLabelSymbolization.SymbolInstances)
                {
                    this.originalSymbolization.SymbolInstances.Add(si);
                }
            }
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The origin is only shown on the style tab for point geometry. Label tabs never show
            // it.
            if (tabControl.SelectedIndex == 0)
            {
                symbolizationPreview.ShowSymbols = ShowSymbolsFor.Style;
                symbolizationPreview.ShowOrigin = geometry == GeometryContextType.Point;
            }
            else
            {
                symbolizationPreview.ShowSymbols = ShowSymbolsFor.LabelsOnly;
                symbolizationPreview.ShowOrigin = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new(typeof(StyleAndLabelSwitcher));
            panelPreview = new Panel();
            panelPreviewLabel = new Panel();
            labelPreview = new Label();
            tabControl = new AutoSizingTabControl();
            tabPageStyle = new TabPage();
            tabPageTextLabel = new TabPage();
            tabPageSymbolLabel = new TabPage();
            symbolizationPreview = new SymbolizationPreview();
            compositeSymbolizationEditorStyle = new CompositeSymbolizationEditor();
            compositeSymbolizationEditorTextLabel = new CompositeSymbolizationEditor();
            compositeSymbolizationEditorSymbolLabel = new CompositeSymbolizationEditor();
            panelPreview.SuspendLayout();
            panelPreviewLabel.SuspendLayout();
            tabControl.SuspendLayout();
            tabPageStyle.SuspendLayout();
            tabPageTextLabel.SuspendLayout();
            tabPageSymbolLabel.SuspendLayout();
            SuspendLayout();
            // 
            // panelPreview
            // 
            resources.ApplyResources(panelPreview, "panelPreview");
            panelPreview.Controls.Add(symbolizationPreview);
            panelPreview.Controls.Add(panelPreviewLabel);
            panelPreview.Name = "panelPreview";
            // 
            // panelPreviewLabel
            // 
            panelPreviewLabel.Controls.Add(labelPreview);
            resources.ApplyResources(panelPreviewLabel, "panelPreviewLabel");
            panelPreviewLabel.Name = "panelPreviewLabel";
            // 
            // labelPreview
            // 
            resources.ApplyResources(labelPreview, "labelPreview");
            labelPreview.Name = "labelPreview";
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabPageStyle);
            tabControl.Controls.Add(tabPageTextLabel);
            tabControl.Controls.Add(tabPageSymbolLabel);
            resources.ApplyResources(tabControl, "tabControl");
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;
            // 
            // tabPageStyle
            // 
            tabPageStyle.BackColor = System.Drawing.SystemColors.Control;
            tabPageStyle.Controls.Add(compositeSymbolizationEditorStyle);
            resources.ApplyResources(tabPageStyle, "tabPageStyle");
            tabPageStyle.Name = "tabPageStyle";
            // 
            // tabPageTextLabel
            // 
            tabPageTextLabel.Controls.Add(compositeSymbolizationEditorTextLabel);
            resources.ApplyResources(tabPageTextLabel, "tabPageTextLabel");
            tabPageTextLabel.Name = "tabPageTextLabel";
            tabPageTextLabel.UseVisualStyleBackColor = true;
            // 
            // tabPageSymbolLabel
            // 
            tabPageSymbolLabel.Controls.Add(compositeSymbolizationEditorSymbolLabel);
            resources.ApplyResources(tabPageSymbolLabel, "tabPageSymbolLabel");
            tabPageSymbolLabel.Name = "tabPageSymbolLabel";
            tabPageSymbolLabel.UseVisualStyleBackColor = true;
            // 
            // symbolizationPreview
            // 
            resources.ApplyResources(symbolizationPreview, "symbolizationPreview");
            symbolizationPreview.BackgroundColor = Color.White;
            symbolizationPreview.BorderStyle = BorderStyle.FixedSingle;
            symbolizationPreview.Name = "symbolizationPreview";
            symbolizationPreview.ShowOrigin = true;
            symbolizationPreview.ShowSymbols = ShowSymbolsFor.Style;
            symbolizationPreview.TabStop = false;
            // 
            // compositeSymbolizationEditorStyle
            // 
            resources.ApplyResources(compositeSymbolizationEditorStyle, "compositeSymbolizationEditorStyle");
            compositeSymbolizationEditorStyle.BackColor = System.Drawing.SystemColors.Control;
            compositeSymbolizationEditorStyle.MinimumSize = new Size(256, 0);
            compositeSymbolizationEditorStyle.Name = "compositeSymbolizationEditorStyle";
            // 
            // compositeSymbolizationEditorTextLabel
            // 
            resources.ApplyResources(compositeSymbolizationEditorTextLabel, "compositeSymbolizationEditorTextLabel");
            compositeSymbolizationEditorTextLabel.BackColor = System.Drawing.SystemColors.Control;
            compositeSymbolizationEditorTextLabel.MinimumSize = new Size(256, 0);
            compositeSymbolizationEditorTextLabel.Name = "compositeSymbolizationEditorTextLabel";
            // 
            // compositeSymbolizationEditorSymbolLabel
            // 
            resources.ApplyResources(compositeSymbolizationEditorSymbolLabel, "compositeSymbolizationEditorSymbolLabel");
            compositeSymbolizationEditorSymbolLabel.BackColor = System.Drawing.SystemColors.Control;
            compositeSymbolizationEditorSymbolLabel.MinimumSize = new Size(256, 0);
            compositeSymbolizationEditorSymbolLabel.Name = "compositeSymbolizationEditorSymbolLabel";
            // 
            // StyleAndLabelSwitcher
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(panelPreview);
            Controls.Add(tabControl);
            MinimumSize = new Size(300, 0);
            Name = "StyleAndLabelSwitcher";
            panelPreview.ResumeLayout(false);
            panelPreviewLabel.ResumeLayout(false);
            panelPreviewLabel.PerformLayout();
            tabControl.ResumeLayout(false);
            tabPageStyle.ResumeLayout(false);
            tabPageStyle.PerformLayout();
            tabPageTextLabel.ResumeLayout(false);
            tabPageTextLabel.PerformLayout();
            tabPageSymbolLabel.ResumeLayout(false);
            tabPageSymbolLabel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
