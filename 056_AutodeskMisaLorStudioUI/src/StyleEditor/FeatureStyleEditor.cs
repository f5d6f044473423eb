/*
 * User control that stacks a scale range list, a splitter and a panel holding one
 * FeatureTypeStyleEditor per feature type style. Setting Layer builds a fresh editing context and
 * rebuilds the editors from the layer's first scale range. Selecting another range reuses the
 * existing editors by position, adding or removing editors as needed. Any change in an editor's
 * height restacks the editors, resizes the panel and this control, then raises HeightChanged so
 * the host can lay out again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using System.Text;

using Autodesk.Gis.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UIContext;

using Autodesk.MisaLor.Studio;
using Autodesk.MisaLor.Studio.UI;

using Autodesk.Gis.UI.ExpressionEditor;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
	[ToolboxItem(false)]
	public class FeatureStyleEditor : System.Windows.Forms.UserControl
	{
		#region Properties

		/// <summary>
		/// Raised after this control has resized itself to fit the range list, the splitter and the
		/// stacked editors.
		/// </summary>
		public event EventHandler HeightChanged;

		#endregion

        #region Constructors

        public FeatureStyleEditor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The range list starts with no layer until the Layer setter supplies one.
            scaleRangeCollectionEditor.Layer = null;

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        #endregion

		#region Fields

        private string currentFeatureClass = "";
        private string currentGeometry = "";

        #endregion

        #region Methods

        #region Designer Code
		/// <summary>
		/// This method is required for Windows.Forms Designer support.
		/// Do not change the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FeatureStyleEditor));
            this.scaleRangeCollectionEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.ScaleRangeCollectionEditor();
            this.scaleRangeSplitter = new System.Windows.Forms.Splitter();
            this.editorPanel = new System.Windows.Forms.Panel();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // scaleRangeCollectionEditor
            // 
            this.scaleRangeCollectionEditor.AccessibleDescription = resources.GetString("scaleRangeCollectionEditor.AccessibleDescription");
            this.scaleRangeCollectionEditor.AccessibleName = resources.GetString("scaleRangeCollectionEditor.AccessibleName");
            this.scaleRangeCollectionEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("scaleRangeCollectionEditor.Anchor")));
            this.scaleRangeCollectionEditor.AutoScroll = ((bool)(resources.GetObject("scaleRangeCollectionEditor.AutoScroll")));
            this.scaleRangeCollectionEditor.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("scaleRangeCollectionEditor.AutoScrollMargin")));
            this.scaleRangeCollectionEditor.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("scaleRangeCollectionEditor.AutoScrollMinSize")));
            this.scaleRangeCollectionEditor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("scaleRangeCollectionEditor.BackgroundImage")));
            this.scaleRangeCollectionEditor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("scaleRangeCollectionEditor.Dock")));
            this.scaleRangeCollectionEditor.Enabled = ((bool)(resources.GetObject("scaleRangeCollectionEditor.Enabled")));
            this.scaleRangeCollectionEditor.Font = ((System.Drawing.Font)(resources.GetObject("scaleRangeCollectionEditor.Font")));
            this.helpProvider.SetHelpKeyword(this.scaleRangeCollectionEditor, resources.GetString("scaleRangeCollectionEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.scaleRangeCollectionEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("scaleRangeCollectionEditor.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.scaleRangeCollectionEditor, resources.GetString("scaleRangeCollectionEditor.HelpString"));
            this.scaleRangeCollectionEditor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("scaleRangeCollectionEditor.ImeMode")));
            this.scaleRangeCollectionEditor.Location = ((System.Drawing.Point)(resources.GetObject("scaleRangeCollectionEditor.Location")));
            this.scaleRangeCollectionEditor.Name = "scaleRangeCollectionEditor";
            this.scaleRangeCollectionEditor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("scaleRangeCollectionEditor.RightToLeft")));
            this.helpProvider.SetShowHelp(this.scaleRangeCollectionEditor, ((bool)(resources.GetObject("scaleRangeCollectionEditor.ShowHelp"))));
            this.scaleRangeCollectionEditor.Size = ((System.Drawing.Size)(resources.GetObject("scaleRangeCollectionEditor.Size")));
            this.scaleRangeCollectionEditor.TabIndex = ((int)(resources.GetObject("scaleRangeCollectionEditor.TabIndex")));
            this.scaleRangeCollectionEditor.Visible = ((bool)(resources.GetObject("scaleRangeCollectionEditor.Visible")));
            this.scaleRangeCollectionEditor.ScaleRangeSelected += new System.EventHandler(this.OnScaleRangeSelected);
            // 
            // scaleRangeSplitter
            // 
            this.scaleRangeSplitter.AccessibleDescription = resources.GetString("scaleRangeSplitter.AccessibleDescription");
            this.scaleRangeSplitter.AccessibleName = resources.GetString("scaleRangeSplitter.AccessibleName");
            this.scaleRangeSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("scaleRangeSplitter.Anchor")));
            this.scaleRangeSplitter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("scaleRangeSplitter.BackgroundImage")));
            this.scaleRangeSplitter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("scaleRangeSplitter.Dock")));
            this.scaleRangeSplitter.Enabled = ((bool)(resources.GetObject("scaleRangeSplitter.Enabled")));
            this.scaleRangeSplitter.Font = ((System.Drawing.Font)(resources.GetObject("scaleRangeSplitter.Font")));
            this.helpProvider.SetHelpKeyword(this.scaleRangeSplitter, resources.GetString("scaleRangeSplitter.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.scaleRangeSplitter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("scaleRangeSplitter.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.scaleRangeSplitter, resources.GetString("scaleRangeSplitter.HelpString"));
            this.scaleRangeSplitter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("scaleRangeSplitter.ImeMode")));
            this.scaleRangeSplitter.Location = ((System.Drawing.Point)(resources.GetObject("scaleRangeSplitter.Location")));
            this.scaleRangeSplitter.MinExtra = ((int)(resources.GetObject("scaleRangeSplitter.MinExtra")));
            this.scaleRangeSplitter.MinSize = ((int)(resources.GetObject("scaleRangeSplitter.MinSize")));
            this.scaleRangeSplitter.Name = "scaleRangeSplitter";
            this.scaleRangeSplitter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("scaleRangeSplitter.RightToLeft")));
            this.helpProvider.SetShowHelp(this.scaleRangeSplitter, ((bool)(resources.GetObject("scaleRangeSplitter.ShowHelp"))));
            this.scaleRangeSplitter.Size = ((System.Drawing.Size)(resources.GetObject("scaleRangeSplitter.Size")));
            this.scaleRangeSplitter.TabIndex = ((int)(resources.GetObject("scaleRangeSplitter.TabIndex")));
            this.scaleRangeSplitter.TabStop = false;
            this.scaleRangeSplitter.Visible = ((bool)(resources.GetObject("scaleRangeSplitter.Visible")));
            this.scaleRangeSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
            // 
            // editorPanel
            // 
            this.editorPanel.AccessibleDescription = resources.GetString("editorPanel.AccessibleDescription");
            this.editorPanel.AccessibleName = resources.GetString("editorPanel.AccessibleName");
            this.editorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("editorPanel.Anchor")));
            this.editorPanel.AutoScroll = ((bool)(resources.GetObject("editorPanel.AutoScroll")));
            this.editorPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("editorPanel.AutoScrollMargin")));
            this.editorPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("editorPanel.AutoScrollMinSize")));
            this.editorPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("editorPanel.BackgroundImage")));
            this.editorPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("editorPanel.Dock")));
            this.editorPanel.Enabled = ((bool)(resources.GetObject("editorPanel.Enabled")));
            this.editorPanel.Font = ((System.Drawing.Font)(resources.GetObject("editorPanel.Font")));
            this.helpProvider.SetHelpKeyword(this.editorPanel, resources.GetString("editorPanel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.editorPanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("editorPanel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.editorPanel, resources.GetString("editorPanel.HelpString"));
            this.editorPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("editorPanel.ImeMode")));
            this.editorPanel.Location = ((System.Drawing.Point)(resources.GetObject("editorPanel.Location")));
            this.editorPanel.Name = "editorPanel";
            this.editorPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("editorPanel.RightToLeft")));
            this.helpProvider.SetShowHelp(this.editorPanel, ((bool)(resources.GetObject("editorPanel.ShowHelp"))));
            this.editorPanel.Size = ((System.Drawing.Size)(resources.GetObject("editorPanel.Size")));
            this.editorPanel.TabIndex = ((int)(resources.GetObject("editorPanel.TabIndex")));
            this.editorPanel.TabStop = true;
            this.editorPanel.Text = resources.GetString("editorPanel.Text");
            this.editorPanel.Visible = ((bool)(resources.GetObject("editorPanel.Visible")));
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = resources.GetString("helpProvider.HelpNamespace");
            // 
            // FeatureStyleEditor
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.editorPanel);
            this.Controls.Add(this.scaleRangeSplitter);
            this.Controls.Add(this.scaleRangeCollectionEditor);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "FeatureStyleEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

		}
		#endregion

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                // The cast in this loop works because the code adds only FeatureTypeStyleEditor
                // controls to editorPanel; each editor's handler is detached before the base
                // disposes the children.
                foreach (FeatureTypeStyleEditor editor in this.editorPanel.Controls)
                {
                    editor.HeightChanged -= new EventHandler(EditorHeightChanged);
                }
            }

            base.Dispose( disposing );
        }

        #region Public Methods

        /// <summary>
        /// One context is shared by the range list and every style editor; it is replaced on each
        /// Layer assignment and reused by OnScaleRangeSelected.
        /// </summary>
        private StudioStyleEditorContext context;

        public VectorLayerDefinition Layer
        {
            set 
            {             
                // reset our state
                layer = value;
                // The value must not be null, because layer.ResourceId is read below, and the
                // layer needs at least one scale range for the [0] index.
                SiteConnection siteConnection = MisaLorStudio.GetInstance().SiteConnection;

                //HACK: create an Evaluator context for a Studio Style.
                FeatureSourceHelper featSrc = new FeatureSourceHelper(layer.ResourceId, layer.FeatureName);
                EvaluatorContextImp evalContextImp = new EvaluatorContextImp(featSrc, layer.FeatureName);
                
                context = new StudioStyleEditorContext(siteConnection, evalContextImp);
                context.SetDefaultUnits((LengthUnit)Preference.LayerEditor.StylePointDefaultUnits.Value, (LengthUnit)Preference.LayerEditor.StyleLineAreaBorderDefaultUnits.Value);
                editorHeight = 0;
                
                // iterate over the scale ranges for each one in the vector style create a FeatureTypeStyleEditor
                System.Diagnostics.Debug.Assert(scaleRangeCollectionEditor != null);
                // The range list gets the same context as the style editors before it receives the
                // layer.
                this.scaleRangeCollectionEditor.Context = context;
                scaleRangeCollectionEditor.Layer = layer;
                currentFeatureClass = layer.FeatureName;
                currentGeometry = layer.Geometry;

                // get rid of any existing editors
                ArrayList editorArray = new ArrayList();
                // The editors are copied out first because disposing them while enumerating
                // Controls would change the collection being iterated.
                foreach (FeatureTypeStyleEditor item in this.editorPanel.Controls)
                {
                    editorArray.Add(item);
                }

                this.editorPanel.Controls.Clear();

                foreach (FeatureTypeStyleEditor item in editorArray)
                {
                    // The handler is detached so that a discarded editor no longer triggers
                    // restacking.
                    item.HeightChanged -= new EventHandler(EditorHeightChanged);
                    item.Dispose();
                }

                // get the first scale range for now
                VectorScaleRange scaleRange = layer.VectorScaleRanges[0];
                
                // add a FeatureTypeStyleEditor for each type style in the scale range
                foreach (FeatureTypeStyle fts in scaleRange.FeatureTypeStyles)
                {
                    // Only the first range's styles are built here; other ranges are shown through
                    // OnScaleRangeSelected.
                    FeatureTypeStyleEditor editor = new FeatureTypeStyleEditor();

                    editor.Width = editorPanel.Width;
                    // editorHeight is the running sum of heights; editors 120 and 80 high land at
                    // y = 0 and y = 120, leaving editorHeight at 200.
                    editor.Location = new Point(0, editorHeight);
                    editor.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

                    editor.SetContents(context, layer, scaleRange, fts);

                    editorHeight += editor.Height;

                    editor.HeightChanged += new EventHandler(EditorHeightChanged);

                    // add it to the panel
                    editorPanel.Controls.Add(editor);
                }

                // The total height is range list + splitter + all editors, so the host sees no
                // inner scrolling.
                Height = scaleRangeCollectionEditor.Height + scaleRangeSplitter.Height + editorHeight;
                editorPanel.Height = editorHeight;
            }
        }

        public void EndEditing()
        {
            // see if the scale range editor is editing
            scaleRangeCollectionEditor.EndEditing();

            // see if any of the FeatureTypeStyle editors are editing
            foreach (FeatureTypeStyleEditor editor in this.editorPanel.Controls)
            {
                editor.EndEditing();
            }
        }

        public bool IsEditing()
        {
            bool result;

            // see if the scale range editor is editing
            result = scaleRangeCollectionEditor.IsEditing();

            if (!result)
            {
                // see if any of the FeatureTypeStyle editors are editing
                foreach (FeatureTypeStyleEditor editor in this.editorPanel.Controls)
                {
                    // The loop stops at the first editor still editing; the range list is checked
                    // first and short-circuits the loop.
                    result = editor.IsEditing();

                    if (result)
                        break;
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Reuses the existing editors by index, adding or removing editors so there is one per
        /// feature type style in the selected range.
        /// </summary>
        private void OnScaleRangeSelected(object sender, EventArgs e)
        {
            // Note: assumes order of editors corresponds to order of feature type styles in selected
            //       scale range.
            VectorScaleRange range = scaleRangeCollectionEditor.SelectedScaleRange;
            // With no selection, the current editors are left as they are.
            if (range == null)
                return;
            int editorsIdx = 0;
            bool editorsChanged = false;
            foreach (FeatureTypeStyle fts in range.FeatureTypeStyles)
            {
                // Reuse by position: with 3 editors and a range of 2 styles, two are refilled and
                // the while loop removes the third; with 4 styles, one editor is added.
                if (editorsIdx < editorPanel.Controls.Count)
                {
                    FeatureTypeStyleEditor editor = editorPanel.Controls[editorsIdx++] as FeatureTypeStyleEditor;
                    editor.SetContents(context, layer, range, fts);
                }
                else
                {
                    // No Location is set here; the EditorHeightChanged call below positions every
                    // editor.
                    FeatureTypeStyleEditor editor = new FeatureTypeStyleEditor();
                    editor.Width = editorPanel.Width;
                    editor.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                    editor.SetContents(context, layer, range, fts);
                    editor.HeightChanged += new EventHandler(EditorHeightChanged);
                    editorPanel.Controls.Add(editor);
                    editorsIdx++;
                    editorsChanged = true;
                }
            }
            // The editor at editorsIdx is always the one removed, because each removal shifts the
            // later controls down by one.
            while (editorPanel.Controls.Count > editorsIdx)
            {
                FeatureTypeStyleEditor extra = editorPanel.Controls[editorsIdx] as FeatureTypeStyleEditor;
                editorPanel.Controls.Remove(extra);
                extra.HeightChanged -= new EventHandler(EditorHeightChanged);
                extra.Dispose();
                editorsChanged = true;
            }
            // Restacking is forced only when the number of editors changed.
            if (editorsChanged)
            {
                EditorHeightChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Positions are recomputed from zero in control order rather than adjusted by a delta, so
        /// any editor's change moves every editor below it.
        /// </summary>
        private void EditorHeightChanged(object sender, EventArgs e)
        {
            editorHeight = 0;
            foreach (FeatureTypeStyleEditor editor in editorPanel.Controls)
            {
                editor.Location = new Point(0, editorHeight);
                editorHeight += editor.Height;
            }

            Height = scaleRangeCollectionEditor.Height + scaleRangeSplitter.Height + editorHeight;
            editorPanel.Height = editorHeight;
            PerformLayout();

            if (HeightChanged != null)
            {
                HeightChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// After the splitter moves, the total height is recomputed from the range list's current
        /// height, while the editors keep their positions.
        /// </summary>
        private void OnSplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            Height = scaleRangeCollectionEditor.Height + scaleRangeSplitter.Height + editorHeight;
            editorPanel.Height = editorHeight;
            PerformLayout();

            if (HeightChanged != null)
            {
                HeightChanged(this, EventArgs.Empty);
            }
        }

        #region Data Members
        private ScaleRangeCollectionEditor scaleRangeCollectionEditor;
        private System.Windows.Forms.Splitter scaleRangeSplitter;
        private System.Windows.Forms.Panel editorPanel;
        private VectorLayerDefinition layer;
        private int editorHeight;
        private HelpProvider helpProvider;
        #endregion

        #endregion
	}
}
