/*
 * A WinForms label that paints a preview bitmap of a layer-definition object, either a Rule or a
 * FeatureTypeStyle, using a StylePreview that is built on first paint and then reused. Setting
 * Object moves the ModelChanged subscription to the new object and marks the control dirty. Change
 * events only set that flag. The Application.Idle handler then repaints once and clears it, so a
 * burst of model changes costs a single refresh. Dispose removes both event subscriptions.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.MisaLor.Studio.Site;
using System.ComponentModel;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    [ToolboxItem(false)]
    public class SymbolizationPreview : Label
    {
        /// <summary>
        /// The previewed object; the ModelChanged handler stays attached only while the object is
        /// held here, and is moved or removed by the Object setter and Dispose.
        /// </summary>
        private LayerDefinitionObject mdfObject;
        private StylePreview stylePreview;
        private ShowSymbolsFor showSymbols;
        /// <summary>
        /// Dirty flag set by the Object setter and by model changes, and cleared by
        /// Application_Idle after a repaint.
        /// </summary>
        private bool needsRefresh;

        public SymbolizationPreview()
        {
            // Application.Idle is a static event, so without the matching removal in Dispose the
            // application would keep this control reachable and keep calling it.
            Application.Idle += new EventHandler(Application_Idle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // draw background white
            SolidBrush whiteBrush;
            if (this.Enabled)
            {
                whiteBrush = new SolidBrush(Color.White);
            }
            else
            {
                // A disabled control takes its parent's colour and draws no preview, so Parent
                // must be set whenever a disabled control paints.
                whiteBrush = new SolidBrush(this.Parent.BackColor);
            }
            e.Graphics.FillRectangle(whiteBrush, ClientRectangle);
            whiteBrush.Dispose();

            if (this.Enabled && mdfObject != null)
            {
                Bitmap b;

                // Anything that is not a Rule goes through the FeatureTypeStyle cast below, which
                // throws InvalidCastException for any other type.
                if (mdfObject is Rule)
                {
                    b = GetStylePreview().CreateBitmap((Rule)(object)mdfObject, ClientRectangle.Width, ClientRectangle.Height, Color.White, showSymbols);
                }
                else
                {
                    b = GetStylePreview().CreateBitmap((FeatureTypeStyle)(object)mdfObject, ClientRectangle.Width, ClientRectangle.Height, Color.White, 16, showSymbols);
                }
                e.Graphics.DrawImage(b, ClientRectangle.Left, ClientRectangle.Top);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Application.Idle -= Application_Idle;
                if (mdfObject != null)
                {
                    mdfObject.ModelChanged -= OnSymbolizationChanged;
                }
                stylePreview = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the styles that need to be previewed.
        /// </summary>
        public LayerDefinitionObject Object
        {
            set
            {
                if (mdfObject != null)
                {
                    mdfObject.ModelChanged -= OnSymbolizationChanged;
                }
                mdfObject = value;

                if (mdfObject != null)
                {
                    mdfObject.ModelChanged += OnSymbolizationChanged;
                }

                // The repaint is deferred to the next idle pass rather than done here, so several
                // property sets in a row paint only once.
                needsRefresh = true;
            }
        }

        [Description("True if labels should be displayed rather than symbolizations.")]
        [DefaultValue(Autodesk.Gis.StylePreview.ShowSymbolsFor.Features)]
        public ShowSymbolsFor ShowSymbolsFor
        {
            get
            {
                return showSymbols;
            }
            set
            {
                showSymbols = value;
            }
        }

        private void OnSymbolizationChanged(object source, EventArgs e)
        {
            // Only flags the change; painting inside a model event is left to the idle handler.
            needsRefresh = true;
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            if (needsRefresh)
            {
                this.Refresh();
                // Refresh paints synchronously, so the flag is cleared only once the new preview
                // is on screen.
                needsRefresh = false;
            }
        }

        /// <summary>
        /// Creates the StylePreview once, using the horizontal DPI of a temporary Graphics for this
        /// control and localized texts and font, then caches it until Dispose clears the field.
        /// </summary>
        private StylePreview GetStylePreview()
        {
            if (stylePreview == null)
            {
                Graphics graphics = CreateGraphics();

                StudioStylePreviewContext context = new StudioStylePreviewContext(MisaLorStudio.GetInstance().SiteConnection);
                stylePreview = new StylePreview(context, LocalizedStrings.GetString("StylePreview.NoneText"),
                    LocalizedStrings.GetString("StylePreview.ExpressionText"), (int)graphics.DpiX);
                stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
                stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));

                graphics.Dispose();
            }

            return stylePreview;
        }
    }
}
