/*
 * Shows the style editing for a vector layer, with a scale-range list above a panel holding one
 * FeatureTypeStyleEditor for each feature type style. Setting Layer builds a new context, discards
 * the old editors and builds new ones from the layer's first scale range. When the user picks
 * another range, OnScaleRangeSelected reloads those same editors rather than creating new ones.
 * The preferred size properties add up the child editors' sizes, with a minimum based on the font.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using Autodesk.Gis.ObjectModels.LayerDefinition;

using IOUtil = System.IO;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Utils = Autodesk.Spatial.Studio.UI.StyleEditor.StyleUIUtil;
using ScaleRangeCollectionEditor = Autodesk.MisaLor.Studio.UI.StyleEditor.ScaleRangeCollectionEditor;


namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    public class FeatureStyleEditor : UserControl
    {
        private ScaleRangeCollectionEditor scaleRangeCollectionEditor;
        private VectorLayerDefinition layer;
        private HelpProvider helpProvider;
        private Panel editorPanel;
        private Panel scalePanel;
        private Panel featureStyleTypePanel;
        private IStyleEditorContext context;
        private string currentFeatureClass = "";
        private string currentGeometry = "";

        public FeatureStyleEditor()
        {
            InitializeComponent();
            // The layer is cleared before the selection handler is attached, so the list starts
            // out empty.
            scaleRangeCollectionEditor.Layer = null;
            scaleRangeCollectionEditor.ScaleRangeSelected +=
                new System.EventHandler(this.OnScaleRangeSelected);

        }

        /// <summary>
        /// Builds the control tree: editorPanel holds scalePanel, which contains the scale-range
        /// editor, and featureStyleTypePanel, which receives the style editors created later.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureStyleEditor));
            this.scaleRangeCollectionEditor = new ScaleRangeCollectionEditor();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.editorPanel = new System.Windows.Forms.Panel();
            this.scalePanel = new System.Windows.Forms.Panel();
            this.featureStyleTypePanel = new System.Windows.Forms.Panel();
            this.editorPanel.SuspendLayout();
            this.scalePanel.SuspendLayout();
            this.featureStyleTypePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // scaleRangeCollectionEditor
            // 
            resources.ApplyResources(this.scaleRangeCollectionEditor, "scaleRangeCollectionEditor");
            this.scaleRangeCollectionEditor.Name = "scaleRangeCollectionEditor";
            this.helpProvider.SetShowHelp(this.scaleRangeCollectionEditor, ((bool)(resources.GetObject("scaleRangeCollectionEditor.ShowHelp"))));
            // 
            // editorPanel
            // 
            resources.ApplyResources(this.editorPanel, "editorPanel");
            this.editorPanel.Name = "editorPanel";
            this.editorPanel.Controls.Add(this.scalePanel);
            this.editorPanel.Controls.Add(this.featureStyleTypePanel);
            // 
            // scalePanel
            // 
            resources.ApplyResources(this.scalePanel, "scalePanel");
            this.scalePanel.Name = "scalePanel";
            this.scalePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scalePanel.Controls.Add(this.scaleRangeCollectionEditor);
            this.helpProvider.SetShowHelp(this.scalePanel, ((bool)(resources.GetObject("scalePanel.ShowHelp"))));
            // 
            // featureStyleTypePanel
            // 
            resources.ApplyResources(this.featureStyleTypePanel, "featureStyleTypePanel");
            this.featureStyleTypePanel.Name = "featureStyleTypePanel";
            this.featureStyleTypePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetShowHelp(this.featureStyleTypePanel, ((bool)(resources.GetObject("featureStyleTypePanel.ShowHelp"))));
            this.helpProvider.SetShowHelp(this.editorPanel, ((bool)(resources.GetObject("editorPanel.ShowHelp"))));
            // 
            // FeatureStyleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.editorPanel);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "FeatureStyleEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.featureStyleTypePanel.ResumeLayout(false);
            this.scalePanel.ResumeLayout(false);
            this.editorPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Needs a layer with at least one scale range, because it indexes VectorScaleRanges[0].
        /// Each assignment creates a new context and shares it with the scale-range editor and
        /// every style editor.
        /// </summary>
        public VectorLayerDefinition Layer
        {
            set
            {
                this.layer = value;
                this.context = StyleEditor.ContextCreator.GetNewContext(true);
                scaleRangeCollectionEditor.Context = this.context as Autodesk.MisaLor.Studio.UIContext.StudioStyleEditorContext;
                scaleRangeCollectionEditor.Layer = this.layer;
                this.currentFeatureClass = this.layer.FeatureName;
                this.currentGeometry = this.layer.Geometry;
                ArrayList controlList = new ArrayList();
                // The editors are copied out first because disposing a control removes it from its
                // parent, which would change Controls during the loop. This also assumes the panel
                // holds only FeatureTypeStyleEditor controls.
                foreach (FeatureTypeStyleEditor ed in this.featureStyleTypePanel.Controls)
                {
                    controlList.Add(ed);
                }
                this.featureStyleTypePanel.Controls.Clear();
                this.featureStyleTypePanel.AutoScroll = false;
                foreach (FeatureTypeStyleEditor ed in controlList)
                {
                    ed.Dispose();
                }


                //Import FeatureTypeStyles for the first ScaleRange
                int i = 0;
                int totalHeight = 0;
                VectorScaleRange vsr = this.layer.VectorScaleRanges[0];
                for (int j = 0; j < vsr.FeatureTypeStyles.Count; j++)
                {
                    FeatureTypeStyle fts = vsr.FeatureTypeStyles[j];
                    FeatureTypeStyleEditor editor = new FeatureTypeStyleEditor();
                    editor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
                    editor.SetContents(this.context, this.layer, vsr, fts);
                    editor.Dock = DockStyle.Top;
                    // A single style editor fills the panel; when there are several, they stack
                    // from the top.
                    if (vsr.FeatureTypeStyles.Count == 1)
                    {
                        editor.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        editor.Dock = DockStyle.Top;
                    }
                    this.featureStyleTypePanel.Controls.Add(editor);
                    totalHeight += editor.PreferredHeight;
                    // Scrolling turns on when the second editor is added and covers all editors. For
                    // example, two editors of preferred height 200 give a minimum scroll size of 0 x 401.
                    if (1 <= i)
                    {
                        this.featureStyleTypePanel.AutoScroll = true;
                        this.featureStyleTypePanel.AutoScrollMinSize = new System.Drawing.Size(0, totalHeight + 1);
                    }
                    i++;
                }
            }
        }

        public int PreferredHeight
        {
            get
            {
                int height = 0;
                // The total includes hidden editors and is never less than 30 font heights; for
                // example, with a font height of 13, a total of 300 becomes 390.
                if (this.scaleRangeCollectionEditor != null)
                {
                    height += this.scaleRangeCollectionEditor.PreferredHeight;
                }
                foreach (FeatureTypeStyleEditor editor in this.featureStyleTypePanel.Controls)
                {
                    height += editor.PreferredHeight;
                }
                if (height < this.Font.Height * 30)
                {
                    height = this.Font.Height * 30;
                }
                return height;

            }
        }

        public int PreferredWidth
        {
            get
            {
                // The width comes from the scale-range editor when one exists, otherwise from the
                // first style editor, and otherwise it falls back to 50 font heights.
                if (this.scaleRangeCollectionEditor != null)
                {
                    return this.scaleRangeCollectionEditor.PreferredWidth;
                }
                else if (this.featureStyleTypePanel.Controls.Count > 0)
                {
                    FeatureTypeStyleEditor editor = this.featureStyleTypePanel.Controls[0] as FeatureTypeStyleEditor;
                    if (editor != null)
                    {
                        return editor.PreferredWidth;
                    }
                }
                return this.Font.Height * 50;


            }
        }

        /// <summary>
        /// The editors built for the first range are reused in order. If the selected range has
        /// more styles than there are editors, the extra styles get no editor.
        /// </summary>
        private void OnScaleRangeSelected(Object sender, System.EventArgs e)
        {
            System.Collections.ObjectModel.Collection<FeatureTypeStyle> ftsCollection;
            VectorScaleRange vsr = scaleRangeCollectionEditor.SelectedScaleRange;


            //Import FeatureTypeStyles for the selected ScaleRange
            int i = 0;
            ftsCollection = vsr.FeatureTypeStyles;
            foreach (FeatureTypeStyle fts in ftsCollection)
            {
                if (this.featureStyleTypePanel.Controls.Count > i)
                {
                    FeatureTypeStyleEditor editor = this.featureStyleTypePanel.Controls[i++] as FeatureTypeStyleEditor;
                    editor.SetContents(this.context, this.layer, vsr, fts);
                    editor.Visible = true;
                }
                
            }
            // Editors left over after the styles run out are hidden rather than removed, so a
            // later selection can show them again.
            for (int k = i; k < this.featureStyleTypePanel.Controls.Count; k++)
            {
                this.featureStyleTypePanel.Controls[k].Visible = false;
            }


        }
    }
}
