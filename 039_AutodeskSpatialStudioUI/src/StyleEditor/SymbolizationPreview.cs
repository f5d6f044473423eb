/*
 * Label-based control that paints a preview of a layer definition object: Rule objects are drawn
 * as rule previews, and other objects are passed to the preview as FeatureTypeStyle. The object's
 * ModelChanged events only set a flag. An Application.Idle handler repaints once when that flag is
 * set, so a burst of changes leads to a single redraw. Painting stays plain background until a
 * preview renderer exists, an object is set and the control is enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI.StyleEditor;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// Hidden from the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class SymbolizationPreview : Label
    {
        #region Data members

        LayerDefinitionObject mdfObject;
        bool needsRefresh;


        Autodesk.Gis.StylePreview.StylePreview stylePreview;
        private ShowSymbolsFor showSymbols;
        private bool scaleToFit;
        #endregion

        #region Constructors

        /// <summary>
        /// Uses a temporary Graphics only to read the screen DPI for the renderer. If
        /// StyleEditor.ContextCreator is null, no renderer is made and OnPaint draws only the
        /// background.
        /// </summary>
        public SymbolizationPreview()
        {
           Graphics g = this.CreateGraphics();

            if (StyleEditor.ContextCreator != null)
            {
                IStyleEditorContext context = StyleEditor.ContextCreator.GetNewContext(true);

                this.stylePreview =
                    new Autodesk.Gis.StylePreview.StylePreview(context.StylePreviewContext,
                                        LocalizedStringsS.GetString("StylePreview.NoneText"),
                                        LocalizedStringsS.GetString("StylePreview.ExpressionText"), (int)g.DpiX);
            }

            g.Dispose();

            // Application.Idle is a static event, so this subscription keeps the control reachable
            // until Dispose removes it.
            Application.Idle += new System.EventHandler(Application_Idle);


        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Moves the ModelChanged subscription to the new object and marks the preview for a
        /// repaint on the next idle.
        /// </summary>
        public Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinitionObject Object
        {
            set
            {
                if ( mdfObject != null )
                {
                    mdfObject.ModelChanged -= new System.EventHandler(OnSymbolizationChanged);
                }
                mdfObject = value;
                if ( mdfObject != null )
                {
                    mdfObject.ModelChanged += new System.EventHandler(OnSymbolizationChanged);
                }
                needsRefresh = true;
            }
        }

        /// <summary>
        /// Passed to the renderer on every paint; changing it does not set needsRefresh itself.
        /// </summary>
        [Description("True if labels should be displayed rather than symbolizations."),
        DefaultValue( ShowSymbolsFor.AllSymbols )]
        public ShowSymbolsFor ShowSymbolsFor
        {
            get
            {
                return this.showSymbols;
            }
            set
            {
                this.showSymbols = value;
            }
        }

        [Description("True if point symbolizations should be scaled to fit the preview.")]
        [DefaultValue(false)]
        public bool ScaleToFit
        {
            get
            {
                return this.scaleToFit;
            }
            // The value is stored even without a renderer, but it reaches the renderer only when
            // one exists at the time it is set.
            set
            {
                this.scaleToFit = value;
                if (this.stylePreview != null)
                {
                    this.stylePreview.ScaleToFit(value);
                }
            }
        }

        #endregion

        #region Event Handlers

        private void OnSymbolizationChanged(System.Object source,
                                               System.EventArgs e)
        {
            needsRefresh = true;
        }

        #endregion

        #region Overrides


        protected override void OnPaint(PaintEventArgs e)
        {
            // Paint background first (if transparent, it will paint the parent)
            base.OnPaint(e);

            Brush backgroundBrush;
            // A disabled control takes its parent's background color and shows no preview.
            if ( this.Enabled == true )
            {
                backgroundBrush = new SolidBrush(Color.White);
            }
            else
            {
                backgroundBrush = new SolidBrush(this.Parent.BackColor);
            }

            e.Graphics.FillRectangle(backgroundBrush, this.ClientRectangle);
            backgroundBrush.Dispose();

            if (this.Enabled == true && this.mdfObject != null
                && this.stylePreview != null )
            {

                Bitmap bmp;
                // Rules and other objects go through different CreateBitmap overloads, and the
                // non-rule overload takes an extra argument of 16.
                if ( mdfObject is Rule )
                {
                    bmp = this.stylePreview.CreateBitmap(mdfObject as Rule, ClientRectangle.Width, ClientRectangle.Height, Color.White, this.showSymbols);
                }
                else
                {
                    bmp = this.stylePreview.CreateBitmap(mdfObject as FeatureTypeStyle, ClientRectangle.Width, ClientRectangle.Height, Color.White, 16, this.showSymbols);
                }
                e.Graphics.DrawImage(bmp, ClientRectangle.Left, ClientRectangle.Top);

            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the static Idle handler and the model subscription lets the control be
                // released after disposal.
                Application.Idle -= new System.EventHandler(Application_Idle);
                if (mdfObject != null)
                {
                    mdfObject.ModelChanged -= new System.EventHandler(OnSymbolizationChanged);
                }

                stylePreview = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Update Preview

        /// <summary>
        /// Each idle pass redraws at most once and then clears the flag, so changes between passes
        /// are merged into one redraw.
        /// </summary>
        private void Application_Idle(object sender, System.EventArgs e)
        {
            if (needsRefresh)
            {
                this.Refresh();
                needsRefresh = false;
            }
        }
        #endregion
    }
}
