/*
 * A dialog for picking a symbol's insertion point as X and Y offsets, where 0.5, 0.5 is the centre
 * of the symbol's content and 0 to 1 spans it. Symbol parses the offsets and places an unrotated,
 * device-unit clone in a point rule that StylePreview renders. The panel paints that bitmap with a
 * red marker at the offset. Clicks, text boxes and toolbar buttons all change the offsets through
 * XOffset and YOffset, which refresh the text and repaint. Zoom divides the panel size, so larger
 * values show a smaller image and keep offsets outside 0 to 1 visible. Rendered bitmaps are cached
 * per zoom level.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.Gis.StylePreview;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
	public class InsertionPointEditor : Form
	{
		/// <summary>
		/// Side, in pixels, of the square marker drawn at the insertion point.
		/// </summary>
		private const int PointWidth = 6;
		/// <summary>
		/// Largest Zoom value; the zoom-out button and ZoomOutIfNeeded both stop at it.
		/// </summary>
		private const int maxZoom = 32;

		private Button buttonOK;
		private Button buttonCancel;
		private TextBox textBoxX;
		private TextBox textBoxY;
		private Panel previewPanel;
		private System.ComponentModel.IContainer components;
        private Label labelX;
        private Label labelY;
		private ToolBar toolBar;
		private ImageList imageList1;
		private System.Windows.Forms.ToolBarButton zoom_in_toolBarButton;
		private System.Windows.Forms.ToolBarButton zoom_out_toolBarButton;
		private StudioCaptionBar captionBar;
		private System.Windows.Forms.ToolBarButton separatorButton1;
		private System.Windows.Forms.ToolBarButton outline_toolBarButton;
		private System.Windows.Forms.ToolBarButton center_toolBarButton;
		private System.Windows.Forms.ToolBarButton reset_toolBarButton;
		private System.Windows.Forms.ToolBarButton zoom_extents_toolBarButton;
		private HelpProvider helpProvider;

		private static Pen BorderPen = new Pen( Color.Black, 0 );
		private static Brush PointBrush = new SolidBrush( Color.Red );
		private static string NumberFormat = "{0:0.###}";
		private StylePreview stylePreview;

		private Autodesk.Gis.ObjectModels.LayerDefinition.PointRule rule;
		private Autodesk.Gis.ObjectModels.LayerDefinition.PointSymbolization2D symbolization;
		private Autodesk.Gis.ObjectModels.LayerDefinition.Symbol symbol;
		private Autodesk.Gis.ObjectModels.LayerDefinition.Symbol previewSymbol;
		/// <summary>
		/// Rendered previews, indexed by log2 of Zoom. The array is replaced with empty slots
		/// whenever Symbol is set, so a new symbol is rendered afresh.
		/// </summary>
		private Bitmap[] bitmaps;
		private bool showOutline;
		private bool waitCursorSet;
		private double xOffset;
		private double yOffset;
		private int dpi;
		/// <summary>
		/// Pixel margin passed to StylePreview; contentSize is imageSize minus this margin on both
		/// sides.
		/// </summary>
		private int padding = 3;
		private int zoom;
		private int imageSize;
		private int contentSize;

		public InsertionPointEditor()
		{
			InitializeComponent();

			Graphics g = this.CreateGraphics();
			// The screen DPI from the form's graphics is handed to StylePreview for rendering.
			this.dpi = (int) g.DpiX;

			StudioStylePreviewContext previewContext = new StudioStylePreviewContext(MisaLorStudio.GetInstance().SiteConnection);
			this.stylePreview = new StylePreview( previewContext, "", "", padding, this.dpi );

			this.stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
			this.stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));

			this.rule = new Autodesk.Gis.ObjectModels.LayerDefinition.PointRule();
			this.symbolization = new Autodesk.Gis.ObjectModels.LayerDefinition.PointSymbolization2D();
			this.rule.PointSymbolization2D = this.symbolization;

			this.toolBar.ButtonSize = Size.Empty;

			// xOffset and yOffset start at 0, so these assignments count as changes and fill the
			// text boxes. Setting Zoom to 4 also computes imageSize and contentSize before the
			// first paint.
			this.XOffset = 0.5;
			this.YOffset = 0.5;
			this.Zoom = 4;

			// Removed again in Dispose. A new delegate for the same method and instance compares
			// equal, so that removal matches this one.
			Application.Idle += new EventHandler( Application_Idle );
		}

		public Autodesk.Gis.ObjectModels.LayerDefinition.Symbol Symbol
		{
			set
			{
				this.symbol = value;

				double x;
				// A missing or unparsable value leaves x at 0. The symbol stores invariant-culture
				// text, while the text boxes use the current culture.
				Double.TryParse(
					this.symbol.InsertionPointX, System.Globalization.NumberStyles.Float,
					System.Globalization.NumberFormatInfo.InvariantInfo, out x );
				this.XOffset = x;

				double y;
				Double.TryParse(
					this.symbol.InsertionPointY, System.Globalization.NumberStyles.Float,
					System.Globalization.NumberFormatInfo.InvariantInfo, out y );
				this.YOffset = y;

                // The preview uses a clone with rotation 0 and device units, so the point is
                // placed against the unrotated symbol and the original symbol is not altered.
                this.previewSymbol = this.symbol.Clone() as Symbol;
				this.previewSymbol.Rotation = "0";
				this.previewSymbol.SizeContext = SizeContext.DeviceUnits;
				this.symbolization.Symbol = this.previewSymbol;

				this.bitmaps = new Bitmap[ (int)Math.Log( 32, 2 ) + 1 ];
			}
		}

		public double XOffset
		{
			get { return this.xOffset; }

			set
			{
				// Only a real change reformats the text box (at most three decimals, current
				// culture) and repaints.
				if( this.xOffset != value )
				{
					this.xOffset = value;
                    this.textBoxX.Text = String.Format(InsertionPointEditor.NumberFormat, this.xOffset);
					this.previewPanel.Invalidate();
				}
			}
		}

		public double YOffset
		{
			get { return this.yOffset; }

			set
			{
				if( this.yOffset != value )
				{
					this.yOffset = value;
                    this.textBoxY.Text = String.Format(InsertionPointEditor.NumberFormat, this.yOffset);
					this.previewPanel.Invalidate();
				}
			}
		}

		private int Zoom
		{
			get { return this.zoom; }

			set
			{
				// Zero or negative values become 1.
				if( value > 0 )
				{
					this.zoom = value;
				}
				else
				{
					this.zoom = 1;
				}

				Rectangle r = this.previewPanel.DisplayRectangle;
				// The image side is the shorter panel side divided by Zoom. For example, a 200 by
				// 180 panel at zoom 4 gives imageSize 45 and contentSize 39. These sizes are
				// recomputed only here.
				this.imageSize = ( r.Width > r.Height ? r.Height : r.Width ) / this.Zoom;
                this.contentSize = this.imageSize - 2 * padding;

				this.previewPanel.Invalidate();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				Application.Idle -= new EventHandler( Application_Idle );
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertionPointEditor));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.textBoxX = new System.Windows.Forms.TextBox();
			this.textBoxY = new System.Windows.Forms.TextBox();
			this.previewPanel = new System.Windows.Forms.Panel();
			this.labelX = new System.Windows.Forms.Label();
			this.labelY = new System.Windows.Forms.Label();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.zoom_in_toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.zoom_out_toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.zoom_extents_toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.separatorButton1 = new System.Windows.Forms.ToolBarButton();
			this.outline_toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.center_toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.reset_toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.captionBar = new StudioCaptionBar();
			this.SuspendLayout();
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			resources.ApplyResources(this.textBoxX, "textBoxX");
			this.textBoxX.Name = "textBoxX";
			this.helpProvider.SetShowHelp(this.textBoxX, ((bool)(resources.GetObject("textBoxX.ShowHelp"))));
			this.textBoxX.Validated += new System.EventHandler(this.textBoxX_Validated);
			resources.ApplyResources(this.textBoxY, "textBoxY");
			this.textBoxY.Name = "textBoxY";
			this.helpProvider.SetShowHelp(this.textBoxY, ((bool)(resources.GetObject("textBoxY.ShowHelp"))));
			this.textBoxY.Validated += new System.EventHandler(this.textBoxY_Validated);
			resources.ApplyResources(this.previewPanel, "previewPanel");
			this.previewPanel.BackColor = System.Drawing.Color.Transparent;
			this.previewPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.previewPanel.Cursor = System.Windows.Forms.Cursors.Cross;
			this.previewPanel.Name = "previewPanel";
			this.helpProvider.SetShowHelp(this.previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
			this.previewPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.previewPanel_MouseDown);
			this.previewPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.previewPanel_Paint);
			resources.ApplyResources(this.labelX, "labelX");
			this.labelX.Name = "labelX";
			this.helpProvider.SetShowHelp(this.labelX, ((bool)(resources.GetObject("labelX.ShowHelp"))));
			resources.ApplyResources(this.labelY, "labelY");
			this.labelY.Name = "labelY";
			this.helpProvider.SetShowHelp(this.labelY, ((bool)(resources.GetObject("labelY.ShowHelp"))));
			resources.ApplyResources(this.toolBar, "toolBar");
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.zoom_in_toolBarButton,
            this.zoom_out_toolBarButton,
            this.zoom_extents_toolBarButton,
            this.separatorButton1,
            this.outline_toolBarButton,
            this.center_toolBarButton,
            this.reset_toolBarButton});
			this.toolBar.ImageList = this.imageList1;
			this.toolBar.Name = "toolBar";
			this.helpProvider.SetShowHelp(this.toolBar, ((bool)(resources.GetObject("toolBar.ShowHelp"))));
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			resources.ApplyResources(this.zoom_in_toolBarButton, "zoom_in_toolBarButton");
			resources.ApplyResources(this.zoom_out_toolBarButton, "zoom_out_toolBarButton");
			resources.ApplyResources(this.zoom_extents_toolBarButton, "zoom_extents_toolBarButton");
			resources.ApplyResources(this.separatorButton1, "separatorButton1");
			resources.ApplyResources(this.outline_toolBarButton, "outline_toolBarButton");
			resources.ApplyResources(this.center_toolBarButton, "center_toolBarButton");
			resources.ApplyResources(this.reset_toolBarButton, "reset_toolBarButton");
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "outline.png");
			this.imageList1.Images.SetKeyName(4, "center.png");
			this.imageList1.Images.SetKeyName(5, "");
			resources.ApplyResources(this.captionBar, "captionBar");
			this.captionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.captionBar.HelpButtonVisible = true;
			this.captionBar.HelpKeyword = "HelpID_ResourceIdEditor_InsertionPointEditor.htm";
			this.captionBar.HelpNamespace = MisaLorStudio.HelpNamespace;
			this.captionBar.Name = "captionBar";
			this.helpProvider.SetShowHelp(this.captionBar, ((bool)(resources.GetObject("captionBar.ShowHelp"))));
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.captionBar);
			this.Controls.Add(this.previewPanel);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.textBoxY);
			this.Controls.Add(this.textBoxX);
			this.Controls.Add(this.labelY);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.labelX);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InsertionPointEditor";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.VisibleChanged += new System.EventHandler(this.InsertionPointEditor_VisibleChanged);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void previewPanel_MouseDown( object sender, MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				// Hack to make sure we stay within the image
				double x = Math.Min( e.X, this.previewPanel.DisplayRectangle.Width - 3 );
				// Clicks closer than 3 pixels to an edge are moved 3 pixels in.
				if( x < 3 )
				{
					x = 3;
				}

				double y = Math.Min( e.Y, this.previewPanel.DisplayRectangle.Height - 3 );
				if( y < 3 )
				{
					y = 3;
				}

				// This is the inverse of the mapping in previewPanel_Paint: the pixel distance
				// from the panel centre divided by contentSize, plus 0.5. Y is flipped because
				// screen Y grows downward. With contentSize 44 and a 200-pixel-wide panel, a click
				// at x 122 gives (122 - 100) / 44 + 0.5 = 1.0.
				double imageCenterX = this.previewPanel.DisplayRectangle.Width / 2.0;
				double imageCenterY = this.previewPanel.DisplayRectangle.Height / 2.0;
				this.XOffset = ( x - imageCenterX ) / this.contentSize + 0.5;
				this.YOffset = ( imageCenterY - y ) / this.contentSize + 0.5;
			}
		}

		private void previewPanel_Paint( object sender, PaintEventArgs e )
		{
			double imageCenterX = this.previewPanel.DisplayRectangle.Width / 2.0;
			double imageCenterY = this.previewPanel.DisplayRectangle.Height / 2.0;

			double pointCenterX = imageCenterX + ( this.xOffset - 0.5 ) * this.contentSize;
			double pointCenterY = imageCenterY - ( this.yOffset - 0.5 ) * this.contentSize;

			// The constructor, the toolbar and ZoomOutIfNeeded only pass powers of two to Zoom, so
			// log2 gives a whole index, which is 0 at zoom 1.
			int bitmapIndex = (int)Math.Log( this.zoom, 2 );
			Bitmap bitmap = this.bitmaps[ bitmapIndex ];
			if( bitmap == null )
			{
				// The cursor is switched to a wait cursor while StylePreview renders;
				// Application_Idle restores it once the message queue is idle.
				this.TopLevelControl.Cursor = Cursors.WaitCursor;
				this.waitCursorSet = true;
				bitmap = this.stylePreview.CreateBitmap( this.rule, this.imageSize, this.imageSize, this.previewPanel.BackColor, ShowSymbolsFor.Features );
				this.bitmaps[ bitmapIndex ] = bitmap;
			}

			// The bitmap is centred in the panel at its rendered size; it is not scaled.
			Rectangle imageBounds = new Rectangle( (int)( imageCenterX - this.imageSize / 2 ), (int)( imageCenterY - this.imageSize / 2 ), this.imageSize, this.imageSize );

			e.Graphics.DrawImage( bitmap, imageBounds.X, imageBounds.Y  );

			if( this.showOutline )
			{
				e.Graphics.DrawRectangle( BorderPen, imageBounds );
			}

			// The marker square is centred on the truncated point position.
			Rectangle pointBounds = new Rectangle( (int)pointCenterX - PointWidth / 2, (int)pointCenterY - PointWidth / 2, PointWidth, PointWidth );
			e.Graphics.FillRectangle( PointBrush, pointBounds );
			e.Graphics.DrawRectangle( BorderPen, pointBounds );
		}

		/// <summary>
		/// Only zooms out, never in, to the smallest power of two, at most maxZoom, that keeps the
		/// point inside the panel. An X offset of 2.0 gives |1.5/0.5| = 3, which is rounded up to zoom 4.
		/// </summary>
		private void ZoomOutIfNeeded()
		{
			// Each offset's distance from the centre, measured in half-content units. Offsets from
			// 0 to 1 give at most 1, so zoom 1 is enough for them.
			double x = Math.Ceiling( Math.Abs( ( this.xOffset - 0.5 ) / 0.5 ) );
			double y = Math.Ceiling( Math.Abs( ( this.yOffset - 0.5 ) / 0.5 ) );

			if( x < y )
			{
				x = y;
			}

			if( x < 1 )
			{
				x = 1;
			}

			x = Math.Min( Math.Pow( 2, Math.Ceiling( Math.Log( x, 2 ) ) ), InsertionPointEditor.maxZoom );

			if( this.Zoom < x )
			{
				this.Zoom = (int)x;
			}
		}

		private void textBoxX_Validated( object sender, EventArgs e )
		{
			double x;
			// Parsed with the current culture to match the text the offset setters write. If
			// parsing fails, the offset is kept and only the zoom check runs.
			if( Double.TryParse(
				this.textBoxX.Text, System.Globalization.NumberStyles.Float,
				System.Globalization.NumberFormatInfo.CurrentInfo, out x ) )
			{
				this.XOffset = x;
			}

			ZoomOutIfNeeded();
		}

		private void textBoxY_Validated( object sender, EventArgs e )
		{
			double y;
			if( Double.TryParse(
				this.textBoxY.Text, System.Globalization.NumberStyles.Float,
				System.Globalization.NumberFormatInfo.CurrentInfo, out y ) )
			{
				this.YOffset = y;
			}

			ZoomOutIfNeeded();
		}


		private void InsertionPointEditor_VisibleChanged(object sender, EventArgs e)
		{
			if( this.Visible )
			{
				// The help namespace is refreshed each time the dialog becomes visible.
				this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
			}
		}

		private void toolBar_ButtonClick( object sender, ToolBarButtonClickEventArgs e )
		{
			if( e.Button == this.zoom_in_toolBarButton )
			{
				// Zooming in halves the divisor, which doubles the image, down to a Zoom of 1.
				if( this.Zoom > 1 )
				{
					this.Zoom /= 2;
				}
			}
			else if( e.Button == this.zoom_out_toolBarButton )
			{
				if( this.Zoom < InsertionPointEditor.maxZoom )
				{
					this.Zoom *= 2;
				}
			}
			else if( e.Button == this.zoom_extents_toolBarButton )
			{
				// Starting from 1 lets ZoomOutIfNeeded choose the smallest zoom that still shows
				// the point.
				this.Zoom = 1;
				ZoomOutIfNeeded();
			}
			else if( e.Button == this.outline_toolBarButton )
			{
				this.showOutline = !this.showOutline;
				this.previewPanel.Invalidate();
			}
			else if( e.Button == this.center_toolBarButton )
			{
				this.XOffset = 0.5;
				this.YOffset = 0.5;
				this.previewPanel.Invalidate();
			}
			else if( e.Button == this.reset_toolBarButton )
			{
				// Restores the offsets stored in the symbol, because edits in this dialog change
				// only xOffset and yOffset, not the symbol.
				double x;
				Double.TryParse(
					this.symbol.InsertionPointX, System.Globalization.NumberStyles.Float,
					System.Globalization.NumberFormatInfo.InvariantInfo, out x );
				this.XOffset = x;

				double y;
				Double.TryParse(
					this.symbol.InsertionPointY, System.Globalization.NumberStyles.Float,
					System.Globalization.NumberFormatInfo.InvariantInfo, out y );
				this.YOffset = y;

				ZoomOutIfNeeded();
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Writes nothing to the symbol; the chosen offsets remain readable through XOffset and
			// YOffset.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void Application_Idle( object sender, EventArgs e )
		{
			// Acts only after a render has set the wait cursor, so the cursor is not reset on
			// every idle pass.
			if( this.waitCursorSet )
			{
				this.TopLevelControl.Cursor = Cursors.Arrow;
				this.waitCursorSet = false;
			}
		}
	}
}
