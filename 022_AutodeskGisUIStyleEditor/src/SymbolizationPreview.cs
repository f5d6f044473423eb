using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Autodesk.Gis.StylePreview;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Renders styled geometry in a Windows Forms control.
    /// </summary>
    class SymbolizationPreview : UserControl
    {
        /// <summary>
        /// The style preview context that provides FDO operations to the style preview
        /// control.
        /// </summary>
        IStylePreviewContext context = null;

        /// <summary>
        /// The style definition model element that should be previewed.
        /// </summary>
        Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinitionObject previewObject = null;

        /// <summary>
        /// True when the style definition should be rendered into the Bitmap that is
        /// used to paint the control.
        /// </summary>
        bool needsRefresh = false;

        /// <summary>
        /// The StylePreview control used to render bitmaps containing the style preview.
        /// </summary>
        Autodesk.Gis.StylePreview.StylePreview stylePreview = null;

        /// <summary>
        /// The default background color of the style preview.
        /// </summary>
        Color backgroundColor = Color.White;

        /// <summary>
        /// Determines whether feature symbols, labels, or both should be displayed.
        /// </summary>
        ShowSymbolsFor showSymbols;

        /// <summary>
        /// The showOrigin flag determines whether the preview displays a mark at the
        /// symbol space origin.
        /// </summary>
        bool showOrigin = false;

        /// <summary>
        /// Designer components container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Updates the preview control when the application is idle (this is done to
        /// avoid redundant update operations).
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Coalesces any number of change notifications since the last idle into a single
            // synchronous Refresh.
            if (needsRefresh)
            {
                this.Refresh();
                // Cleared only after Refresh has painted, so a change raised during painting sets
                // the flag again and is picked up on a later idle.
                needsRefresh = false;
            }
        }

        /// <summary>
        /// Constructs a style preview control.
        /// </summary>
        public SymbolizationPreview()
        {
            InitializeComponent();

            Application.Idle += new EventHandler(Application_Idle);
        }

        public IStylePreviewContext StylePreviewContext
        {
            set { context = value; }
        }

        public Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinitionObject Object
        {
            set
            {
                // Unhook the previous object first, so its later edits no longer mark this preview
                // dirty. Removing a new delegate works because delegates for the same method and
                // target compare equal.
                if (previewObject != null)
                {
                    previewObject.ModelChanged -= new EventHandler(OnSymbolizationChanged);
                }

                previewObject = value;

                if (previewObject != null)
                {
                    previewObject.ModelChanged += new EventHandler(OnSymbolizationChanged);
                }

                // Also set when the object becomes null, so the next idle repaints and clears the
                // old preview.
                needsRefresh = true;
            }
        }

        [Description("Determines whether feature symbols, labels, or both should be displayed.")]
        [DefaultValue(false)]
        public ShowSymbolsFor ShowSymbols
        {
            get { return showSymbols; }
            set 
            { 
                showSymbols = value;
                // Changing between symbols, labels or both requires a new bitmap, so this marks
                // the preview dirty.
                needsRefresh = true;
            }
        }

        [Description("Determines the background color of the preview.")]
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        [Description("Determines whether the preview displays a mark at the symbol space origin.")]
        [DefaultValue(false)]
        public bool ShowOrigin
        {
            get { return showOrigin; }
            set 
            {
                showOrigin = value;

                if (stylePreview != null)
                {
                    // Applied immediately only when the renderer exists; otherwise it is applied
                    // when the renderer is created.
                    stylePreview.DisplayOrigin(showOrigin);
                }

                // Forces a repaint on the next idle so the origin mark appears or disappears.
                needsRefresh = true;
            }
        }

        private void OnSymbolizationChanged(object source, EventArgs e)
        {
            // Only marks the preview dirty; the redraw waits for the idle handler, so a burst of
            // model edits renders once.
            needsRefresh = true;
        }


        /// <summary>
        /// Draws a preview based on the current style.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // A disabled preview takes the parent's colour and draws no preview image.
            if (Enabled)
            {
                using (Brush whiteBrush = new SolidBrush(Color.White))
                {
                    // The client area is always cleared to white here; the rendered bitmap, which
                    // uses backgroundColor, is then drawn over the whole area.
                    e.Graphics.FillRectangle(whiteBrush, ClientRectangle);
                }
            }
            else
            {
                using (Brush backgroundBrush = new SolidBrush(Parent.BackColor))
                {
                    e.Graphics.FillRectangle(backgroundBrush, ClientRectangle);
                }
            }

            if (Enabled && previewObject != null)
            {
                // The renderer is built lazily on the first enabled paint with an object, because
                // it needs the DPI of this control's Graphics. It is built only once, so the
                // context and DPI in effect at that moment are the ones it keeps.
                if (stylePreview == null)
                {
                    using (Graphics graphics = CreateGraphics())
                    {
                        stylePreview = new Autodesk.Gis.StylePreview.StylePreview(context,
                                                          LocalizedStrings.GetString("StylePreview.NoneText"),
                                                          LocalizedStrings.GetString("StylePreview.ExpressionText"),
                                                          (int)graphics.DpiX);
                    }
                    // These settings are applied right after creation because the ShowOrigin
                    // setter skips DisplayOrigin while the renderer is still null.
                    stylePreview.DisplayOrigin(showOrigin);
                    stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
                    stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));
                }

                Bitmap bitmap = null;
                // Dispatch is on the runtime type. Rules and feature type styles honour
                // showSymbols, while symbol instances are rendered without it.
                if (previewObject is Autodesk.Gis.ObjectModels.LayerDefinition.Rule)
                {
                    bitmap = stylePreview.CreateBitmap((Autodesk.Gis.ObjectModels.LayerDefinition.Rule)previewObject,
                                                                ClientRectangle.Width,
                                                                ClientRectangle.Height,
                                                                backgroundColor,
                                                                showSymbols);
                }
                else if (previewObject is Autodesk.Gis.ObjectModels.LayerDefinition.FeatureTypeStyle)
                {
                    bitmap = stylePreview.CreateBitmap((Autodesk.Gis.ObjectModels.LayerDefinition.FeatureTypeStyle)previewObject, 
                                                                ClientRectangle.Width, 
                                                                ClientRectangle.Height, 
                                                                backgroundColor, 
                                                                16, 
                                                                showSymbols);
                }
                else if (previewObject is Autodesk.Gis.ObjectModels.LayerDefinition.SymbolInstance)
                {
                    bitmap = stylePreview.CreateBitmap((Autodesk.Gis.ObjectModels.LayerDefinition.SymbolInstance)previewObject,
                                                                ClientRectangle.Width,
                                                                ClientRectangle.Height,
                                                                backgroundColor);
                }
                e.Graphics.DrawImage(bitmap, ClientRectangle.Left, ClientRectangle.Top);
            }
        }

        /// <summary>
        /// Ensures that any referenced objects are disposed.  
        /// Derived types can override this method to free resources and perform additional cleanup.
        /// </summary>
        /// <param name="disposing">True if called from IDisposable.Dispose</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            Application.Idle -= new EventHandler(Application_Idle);

            // Drops the renderer reference, so this control no longer uses it after disposal.
            stylePreview = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the UI components.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolizationPreview));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "SymbolizationPreview"; //$NON-NLS-1$
            this.ResumeLayout(false);
        }

    }
}
