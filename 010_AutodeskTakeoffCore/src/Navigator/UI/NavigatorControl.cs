/*
 * Shows the active sheet's thumbnail in a fitted rectangle, with a movable, resizable marquee
 * panel over it that marks the part of the canvas in view. Data comes in two ways. Processor and
 * section events bring a thumbnail and begin/end fractions of the sheet, which are turned into
 * marquee pixels. Dragging, resizing or the zoom slider turns marquee pixels back into sheet
 * coordinates through SetView, which calls NavigatorProcessor.SetView. CaculateMarqueePanelScale
 * stores the marquee as fractions of the rectangle, so a resize can restore it. Code that moves
 * the slider clears mCanAffectCanvas first, so ValueChanged does not send a view back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.Navigator.UI
{
	public class NavigatorControl : UserControl
	{
		#region Fields

		private IContainer components;
		private Panel mStatusPanel;
		private Panel mZoomPanel;
		private Label mZoomLabel;
		private TakeoffToolStrip mTakeoffToolStrip;
		private MarqueePanel mMarqueePanel;
		private SliderControl mZoomSlider;
        private Panel mResizePanel;
        private SheetThumbnailPanel mBackGroudPanel;
        private NavigatorProcessor mNavigatorProcessor;
		/// <summary>
		/// Point.Empty means no drag is in progress; MouseUp resets both points to it.
		/// </summary>
		private Point mMouseDownMarqueeFramePoint;
		private Point mMouseDownMarqueeResizePoint;
		/// <summary>
		/// Gap between the press point and the marquee's right and bottom edges at the start of a
		/// resize, so the edge keeps that gap from the pointer.
		/// </summary>
		private int mOffsetX;
		private int mOffsetY;
		/// <summary>
		/// Marquee bounds as last placed; these can differ from the panel's actual bounds.
		/// </summary>
		private int mMarqueeWidth;
		private int mMarqueeHeight;
		private int mMarqueeXPos;
		private int mMarqueeYPos;
		/// <summary>
		/// Canvas origin that moves by each drag delta; LocateMarqueePanel resets it to the marquee
		/// position.
		/// </summary>
		private int mCanvasXPos;
		private int mCanvasYPos;
		/// <summary>
		/// Width-to-height ratio the marquee keeps: height is always derived as width divided by
		/// this value.
		/// </summary>
		private double mCanvasScale;
		private Image mThumbnail;
		/// <summary>
		/// Pixel area inside the background panel where the thumbnail is drawn; all marquee
		/// fractions are relative to it.
		/// </summary>
		private Rectangle mNavigatorRectangle;
		private ToolStripMenuItem mViewingOptionsMenuItem;
		/// <summary>
		/// Cleared while code sets the slider, so mZoomSlider_ValueChanged does not move the
		/// marquee or the view.
		/// </summary>
		private bool mCanAffectCanvas;
		/// <summary>
		/// Cleared by DisableNavigator; when false, content and resize events just stretch the
		/// marquee over the whole rectangle.
		/// </summary>
		private bool mIs2DSectionOpened;
		/// <summary>
		/// Marquee size and offset as fractions of mNavigatorRectangle, used to restore it after a
		/// resize.
		/// </summary>
		private double mMarqueeWidthScale;
		private double mMarqueeHeightScale;
		private double mMarqueeLocationXScale;
		private double mMarqueeLocationYScale;
		private double mZoomScale;
		private double mPreZoomScale;
		/// <summary>
		/// Visible range as fractions of the sheet from the processor; y counts up from the bottom,
		/// so the marquee top comes from the end value.
		/// </summary>
		private double mXBeginScale;
		private double mYBeginScale;
		private double mXEndScale;
		private double mYEndScale;
		/// <summary>
		/// A non-zero value makes the update handlers recompute the zoom and move the slider.
		/// </summary>
		private int mMessageType;

		private ITakeoffInstance mTakeoffInstance;
		/// <summary>
		/// Fractions by which TransformViewForImage widens the sheet on each side.
		/// </summary>
		private double mXOffsetScale;
		private double mYOffsetScale;
		private double mRotationAngle;
		
		private const double STANDARD = 0.000009999999747378752;
		private const double LARGEST = 1024;
		

		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The marquee panel sits inside the background panel, so marquee positions are in
		/// background panel pixels. The slider runs from 10 to 3200 as a percentage and starts at
		/// 100.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(NavigatorControl));
			this.mStatusPanel = new Panel();
			this.mZoomPanel = new Panel();
			this.mResizePanel = new Panel();
			this.mZoomLabel = new Label();
			this.mTakeoffToolStrip = new TakeoffToolStrip();
			this.mBackGroudPanel = new SheetThumbnailPanel();
			this.mMarqueePanel = new MarqueePanel();
			this.mZoomSlider = new SliderControl();
			this.mStatusPanel.SuspendLayout();
			this.mZoomPanel.SuspendLayout();
			this.mBackGroudPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mStatusPanel
			// 
			this.mStatusPanel.BackColor = Color.Transparent;
			this.mStatusPanel.Controls.Add(this.mZoomPanel);
			this.mStatusPanel.Controls.Add(this.mZoomLabel);
			resources.ApplyResources(this.mStatusPanel, "mStatusPanel");
			this.mStatusPanel.Name = "mStatusPanel";
			// 
			// mZoomPanel
			// 
			resources.ApplyResources(this.mZoomPanel, "mZoomPanel");
			this.mZoomPanel.BackColor = Color.Transparent;
			this.mZoomPanel.Controls.Add(this.mZoomSlider);
			this.mZoomPanel.Controls.Add(this.mResizePanel);
			this.mZoomPanel.Name = "mZoomPanel";
			// 
			// mResizePanel
			// 
			resources.ApplyResources(this.mResizePanel, "mResizePanel");
			this.mResizePanel.Name = "mResizePanel";
			// 
			// mZoomLabel
			// 
			resources.ApplyResources(this.mZoomLabel, "mZoomLabel");
			this.mZoomLabel.FlatStyle = FlatStyle.Flat;
			this.mZoomLabel.Name = "mZoomLabel";
			// 
			// mTakeoffToolStrip
			// 
			resources.ApplyResources(this.mTakeoffToolStrip, "mTakeoffToolStrip");
			this.mTakeoffToolStrip.BackColor = Color.Transparent;
			this.mTakeoffToolStrip.Name = "mTakeoffToolStrip";
			// 
			// mBackGroudPanel
			// 
			resources.ApplyResources(this.mBackGroudPanel, "mBackGroudPanel");
			this.mBackGroudPanel.BackColor = Color.White;
			this.mBackGroudPanel.Controls.Add(this.mMarqueePanel);
			this.mBackGroudPanel.Name = "mBackGroudPanel";
			this.mBackGroudPanel.Paint += new PaintEventHandler(this.mBackGroudPanel_Paint);
			// 
			// mMarqueePanel
			// 
			this.mMarqueePanel.BackColor = Color.Transparent;
			this.mMarqueePanel.FrameColor = Color.Blue;
			resources.ApplyResources(this.mMarqueePanel, "mMarqueePanel");
			this.mMarqueePanel.MinimumSize = new Size(9, 9);
			this.mMarqueePanel.Name = "mMarqueePanel";
			this.mMarqueePanel.MouseDown += new MouseEventHandler(this.mMarqueePanel_MouseDown);
			this.mMarqueePanel.MouseMove += new MouseEventHandler(this.mMarqueePanel_MouseMove);
			this.mMarqueePanel.MouseUp += new MouseEventHandler(this.mMarqueePanel_MouseUp);
			// 
			// mZoomSlider
			// 
			resources.ApplyResources(this.mZoomSlider, "mZoomSlider");
			this.mZoomSlider.Minimum = 10;
			this.mZoomSlider.Maximum = 3200;
			this.mZoomSlider.Name = "mZoomSlider";
			this.mZoomSlider.Value = 100;
			this.mZoomSlider.ValueChanged += new EventHandler(this.mZoomSlider_ValueChanged);
			// 
			// NavigatorControl
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.mBackGroudPanel);
			this.Controls.Add(this.mTakeoffToolStrip);
			this.Controls.Add(this.mStatusPanel);
			this.Name = "NavigatorControl";
			resources.ApplyResources(this, "$this");
			this.Load += new EventHandler(this.NavigatorControl_Load);
			this.Resize += new EventHandler(this.NavigatorControl_Resize);
			this.mStatusPanel.ResumeLayout(false);
			this.mZoomPanel.ResumeLayout(false);
			this.mBackGroudPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Constructors		

		/// <summary>
		/// Events are hooked up only when a processor is given. The marquee starts covering the
		/// whole rectangle at zoom 1, in the frame color saved in the settings.
		/// </summary>
		public NavigatorControl(NavigatorProcessor navigatorProcessor, ITakeoffInstance takeoffInstance)
		{
			mNavigatorProcessor = navigatorProcessor;
			mTakeoffInstance = takeoffInstance;
		
			InitializeComponent();
			InitializeTakeoffToolStrip();
			if (mNavigatorProcessor != null)
			{
				mNavigatorProcessor.NavigatorContentActivated += new EventHandler<TakeoffNavigatorContentEventArgs>
                  (NavigatorContentActivated);
                mNavigatorProcessor.NavigatorUpdatedActivated += new EventHandler<TakeoffNavigatorUpdatedEventArgs>
                  (NavigatorUpdatedActivated);
				mNavigatorProcessor.NavigatorFileClosed += new EventHandler(NavigatorFileClosed);				
				takeoffInstance.TakeoffCore.DocumentEventManager.SectionActivated += 
					new EventHandler<Autodesk.Takeoff.Common.Events.Documents.SectionEventArgs>
					(DocumentEventManager_SectionActivated);
			}
			mCanAffectCanvas = true;
			mIs2DSectionOpened = true;
			mCanvasScale = 1;
			mPreZoomScale = mZoomScale = 1;
			mMarqueeWidthScale = mMarqueeHeightScale = 1;
			mMarqueeLocationXScale = mMarqueeLocationYScale = 0;
			mMarqueePanel.FrameColor = mTakeoffInstance.TakeoffSettings.NavigatorMarqueeColor;
			mNavigatorRectangle.Size = mBackGroudPanel.Size;
			mXOffsetScale = 0;
			mYOffsetScale = 0;
			mRotationAngle = 0;
		}

		#endregion

		#region Handle update events

		/// <summary>
		/// Hides the thumbnail and marquee and disables the control; NavigatorContentActivated
		/// shows and enables them again.
		/// </summary>
		void NavigatorFileClosed(object sender, EventArgs e)
		{
			mBackGroudPanel.Hide();
			mMarqueePanel.Hide();
			this.Enabled = false;		
		}

		void NavigatorUpdatedActivated(object sender, TakeoffNavigatorUpdatedEventArgs e)
		{
			mCanvasScale = e.CanvasScale;
			mXBeginScale = e.XBeginScale;
			mYBeginScale = e.YBeginScale;
			mXEndScale = e.XEndScale;
			mYEndScale = e.YEndScale;
			mMessageType = e.MesssageType;
			// A zero or near-zero height leaves the frame unchanged. It also keeps the zoom
			// division below from dividing by it. A reversed range is turned round, so its begin
			// scale is the frame's top.
			double height = mYEndScale - mYBeginScale;
			if (System.Math.Abs(height) < 0.000001)
			{
				return;
			}

			double yPos = mYEndScale;
			if (height < 0)
			{
				height = (-height);
				yPos = mYBeginScale;
			}

			// Example: rectangle 400x300 at (10,20), x 0.25..0.75, y 0.2..0.6 gives width 200,
			// height 120, x1 = 100+10 = 110 and y1 = 300*(1-0.6)+20 = 140.
			int width = (int)(mNavigatorRectangle.Width * (mXEndScale - mXBeginScale));
			int heightSquare = (int)(mNavigatorRectangle.Height * height);
			int x1 = (int)(mNavigatorRectangle.Width * mXBeginScale) + mNavigatorRectangle.Location.X;
			int y1 = (int)(mNavigatorRectangle.Height * (1 - yPos)) + mNavigatorRectangle.Location.Y;

			LocateMarqueePanel(x1, y1, width, heightSquare);

			if (e.MesssageType != 0)
			{
				// Zoom is the inverse of the visible area fraction: 1/0.5/0.4 = 5. The slider
				// shows its square root as a percent, so sqrt(5)*100 becomes 223.
				mZoomScale = 1 / (mXEndScale - mXBeginScale) / height;

				mCanAffectCanvas = false;
				mZoomSlider.Value = (int)(System.Math.Sqrt(mZoomScale) * 100);
				mCanAffectCanvas = true;
			}

			CaculateMarqueePanelScale();
		}

		/// <summary>
		/// The thumbnail size sets the aspect ratio, and CalculateNavigator then fits the rectangle
		/// to the control.
		/// </summary>
		void NavigatorContentActivated(object sender, TakeoffNavigatorContentEventArgs e)
		{
            mThumbnail = e.Content;
			mNavigatorRectangle.Size = e.Content.Size;
			mXOffsetScale = e.XOffsetScale;
			mYOffsetScale = e.YOffsetScale;
			mRotationAngle = e.RotationAngle;
			
			CalculateNavigator();	
			mBackGroudPanel.Show();
			mMarqueePanel.Show();
			this.Enabled = true;
			// With the navigator disabled, the marquee covers the whole rectangle, so the zoom is
			// 1 and the slider shows 100%.
			if(!mIs2DSectionOpened)
			{
				mMarqueePanel.Location = new Point(mNavigatorRectangle.Location.X, mNavigatorRectangle.Location.Y);
				mMarqueePanel.Size = mNavigatorRectangle.Size;
				
				mCanAffectCanvas = false;
				mZoomScale = (double)(mNavigatorRectangle.Width * mNavigatorRectangle.Height) / (double)(mMarqueePanel.Width * mMarqueePanel.Height);
				mZoomSlider.Value = (int)(System.Math.Sqrt(mZoomScale) * 100);
				mZoomLabel.Text = mZoomSlider.Value.ToString(CultureInfo.CurrentCulture) + "%";
				mCanAffectCanvas = true;
				
				CaculateMarqueePanelScale();
				mBackGroudPanel.Invalidate();
				return;
			}
						
			// Uses the begin/end fractions stored by the last update event.
			int width = (int)(mNavigatorRectangle.Width * (mXEndScale - mXBeginScale));
			int height = (int)(mNavigatorRectangle.Height * (mYEndScale - mYBeginScale));
			int x1 = (int)(mNavigatorRectangle.Width * mXBeginScale) + mNavigatorRectangle.Location.X;
			int y1 = (int)(mNavigatorRectangle.Height * (1 - mYEndScale)) + mNavigatorRectangle.Location.Y;

			LocateMarqueePanel(x1, y1, width, height);
			mBackGroudPanel.Invalidate();

			if (mMessageType != 0)
			{
				mZoomScale = 1 / (mXEndScale - mXBeginScale) / (mYEndScale - mYBeginScale);

				mCanAffectCanvas = false;
				mZoomSlider.Value = (int)(System.Math.Sqrt(mZoomScale) * 100);
				mCanAffectCanvas = true;
			}
			CaculateMarqueePanelScale();
		}

		#endregion

		#region Handle marquee panel events

		/// <summary>
		/// A press can start a move (inside the frame), a resize (in the resize region) or both;
		/// only the left button counts.
		/// </summary>
		private void mMarqueePanel_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}

			if (mMarqueePanel.IsMouseInFrame)
			{
				this.Cursor = Cursors.Hand;
				mMouseDownMarqueeFramePoint = new Point(e.X, e.Y);
			}

			if (!mMarqueePanel.IsMouseInResizeRegion)
			{
				return;
			}

			this.Cursor = Cursors.SizeNWSE;
			mMouseDownMarqueeResizePoint = new Point(e.X, e.Y);
			// Example: marquee 100 wide, pressed at x 96 gives offset -4, so the new width during
			// the drag is e.X + 4.
			mOffsetX = mMouseDownMarqueeResizePoint.X - mMarqueePanel.Width;
			mOffsetY = mMouseDownMarqueeResizePoint.Y - mMarqueePanel.Height;
		}

		private void mMarqueePanel_MouseMove(object sender, MouseEventArgs e)
		{
			// Mouse coordinates are relative to the marquee panel. Adding the pointer's shift from
			// the press point to the location keeps the press point under the cursor.
			if (mMouseDownMarqueeFramePoint != Point.Empty)
			{
				this.Cursor = Cursors.Hand;
				Point marqueePanelLocation = new Point(e.X - mMouseDownMarqueeFramePoint.X + mMarqueePanel.Location.X,
													   e.Y - mMouseDownMarqueeFramePoint.Y + mMarqueePanel.Location.Y);
				mMarqueePanel.Location = marqueePanelLocation;				
				mMarqueeXPos = marqueePanelLocation.X;
				mMarqueeYPos = marqueePanelLocation.Y;

				CaculateMarqueePanelScale();
				mMarqueePanel.Invalidate();

				mCanvasXPos += e.X - mMouseDownMarqueeFramePoint.X;
				mCanvasYPos += e.Y - mMouseDownMarqueeFramePoint.Y;
				// When the stored size exceeds the panel's actual size, the view is sent from the
				// running canvas origin and the stored size. Otherwise the panel's own bounds are
				// used.
				if (mMarqueeWidth > mMarqueePanel.Width || mMarqueeHeight > mMarqueePanel.Height)
				{
					SetView(mCanvasXPos, mCanvasYPos, mMarqueeWidth, mMarqueeHeight);
				}
				else
				{
					SetView(marqueePanelLocation.X, marqueePanelLocation.Y, mMarqueePanel.Width, mMarqueePanel.Height);
				}
			}

			if (mMouseDownMarqueeResizePoint != Point.Empty)
			{
				this.Cursor = Cursors.SizeNWSE;
				Size marqueePanelSize = Size.Empty;
				// The pointer's x/y ratio is compared with the canvas ratio to pick which axis
				// drives the resize; the other axis follows from mCanvasScale. Example: ratio 1.5,
				// pointer (150,90): 1.67 >= 1.5, so width drives and height = width/1.5.
				if ((double)e.X / (double)e.Y >= mCanvasScale)
				{
					marqueePanelSize = new Size(e.X - mOffsetX, (int)((e.X - mOffsetX) / mCanvasScale));
				}
				else
				{
					marqueePanelSize = new Size((int)((e.Y - mOffsetY) * mCanvasScale), e.Y - mOffsetY);
				}

				mMarqueePanel.Size = marqueePanelSize;
				mMarqueeWidth = mMarqueePanel.Width;
				mMarqueeHeight = mMarqueePanel.Height;
				CaculateMarqueePanelScale();
				mMarqueePanel.Invalidate();
				SetView(mMarqueePanel.Location.X, mMarqueePanel.Location.Y, mMarqueePanel.Width, mMarqueePanel.Height);				

				// Zoom is the ratio of rectangle area to marquee area. Example: 400x300 over
				// 200x150 gives 4, and the slider shows sqrt(4)*100 = 200.
				mZoomScale = (double)(mNavigatorRectangle.Width * mNavigatorRectangle.Height) / (double)(mMarqueePanel.Width * mMarqueePanel.Height);
				mCanAffectCanvas = false;
				mZoomSlider.Value = (int)(System.Math.Sqrt(mZoomScale) * 100);
				mCanAffectCanvas = true;
			}
		}

		/// <summary>
		/// Ends any move or resize so MouseMove stops acting until the next press.
		/// </summary>
		private void mMarqueePanel_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}

			mMouseDownMarqueeFramePoint = Point.Empty;
			mMouseDownMarqueeResizePoint = Point.Empty;
			mOffsetX = 0;
			mOffsetY = 0;

			this.Cursor = Cursors.Default;
		}

		#endregion

		#region Handle UI events

		/// <summary>
		/// Before any thumbnail arrives, the rectangle is the background panel less 60 by 30
		/// pixels, and the marquee fills it.
		/// </summary>
		private void NavigatorControl_Load(object sender, EventArgs e)
		{			
			mZoomLabel.Text = mZoomSlider.Value.ToString(CultureInfo.CurrentCulture) + "%";
			mNavigatorRectangle.Size = new Size(mBackGroudPanel.Width - 60, mBackGroudPanel.Height - 30);
			mMarqueePanel.Location = new Point(mNavigatorRectangle.Location.X, mNavigatorRectangle.Location.Y);
			mMarqueePanel.Size = mNavigatorRectangle.Size;
			mMarqueeWidth = mMarqueePanel.Width;
			mMarqueeHeight = mMarqueePanel.Height;
			mMarqueeXPos = mNavigatorRectangle.Location.X;
			mMarqueeYPos = mNavigatorRectangle.Location.Y;
			// Keeps the resize panel square, with its side equal to the zoom panel's height.
			mResizePanel.Size = new Size(mZoomPanel.Height, mZoomPanel.Height);
		}
		
		/// <summary>
		/// The marquee is resized around its current centre to the slider's zoom, and the new view
		/// is sent to the processor.
		/// </summary>
		private void mZoomSlider_ValueChanged(object sender, EventArgs e)
		{
			mZoomLabel.Text = mZoomSlider.Value.ToString(CultureInfo.CurrentCulture) + "%";
			
			if(mCanAffectCanvas)
			{
				// Pulls the stored position back to the rectangle's top-left if it lies left of or
				// above it, before the centre is taken.
				if(mMarqueeXPos < mNavigatorRectangle.Location.X)
				{
					mMarqueeXPos = mNavigatorRectangle.Location.X;
				}
				if(mMarqueeYPos < mNavigatorRectangle.Location.Y)
				{
					mMarqueeYPos = mNavigatorRectangle.Location.Y;
				}
				
				int xPos = mMarqueeXPos + mMarqueeWidth / 2;
				int yPos = mMarqueeYPos + mMarqueeHeight / 2;
				
				double bottom = mYEndScale - mYBeginScale;
				double scale = 0;
				// A reversed y range is divided the other way round.
				if(bottom < 0)
				{
					scale = (mXEndScale - mXBeginScale) / (mYBeginScale - mYEndScale);
				}
				else 
				{
					scale = (mXEndScale - mXBeginScale) / (mYEndScale - mYBeginScale);
				}
				// Marquee width is the square root of the rectangle area scaled by the visible x/y
				// ratio, divided by the zoom. Example: 400x300 with both ranges 0..1 and slider
				// 200 gives 100*sqrt(120000)/200 = 173.
				double actWidth = 100 * System.Math.Sqrt(scale * mNavigatorRectangle.Width * mNavigatorRectangle.Height) / mZoomSlider.Value;
				Point point = new Point(xPos - (int)(actWidth / 2), yPos - (int)(actWidth / mCanvasScale / 2));
				// At 100%, or when a zero range makes the width infinite or NaN, the current
				// marquee is kept.
				if(mZoomSlider.Value == 100 || double.IsInfinity(actWidth) || double.IsNaN(actWidth))
				{
					actWidth = mMarqueeWidth;
					point = new Point(mMarqueeXPos, mMarqueeYPos);
				}

				LocateMarqueePanel(point.X, point.Y, (int)actWidth, (int)(actWidth / mCanvasScale));
				CaculateMarqueePanelScale();
				SetView(point.X, point.Y, actWidth, (actWidth / mCanvasScale));
			}
		}
		
		#endregion

		#region Set view

		/// <summary>
		/// Cuts width and height down to the background panel when they overflow it. Height is left
		/// as is if the panel has no height. It then records the result as both the marquee and the
		/// canvas origin before moving the panel.
		/// </summary>
		private void LocateMarqueePanel(int xPos, int yPos, int width, int height)
		{			
			if ((xPos < 0) && (width + xPos > mBackGroudPanel.Width))
			{
				xPos = 0;
				width = mBackGroudPanel.Width;				
			}
			if ((yPos < STANDARD) && (height + yPos > mBackGroudPanel.Height))
			{
				yPos = 0;
				if (mBackGroudPanel.Height > 0)
				{
					height = mBackGroudPanel.Height;
				}
			}

			if ((xPos >= STANDARD) && (width > mBackGroudPanel.Width))
			{
				width = mBackGroudPanel.Width;
			}
			if ((yPos >= STANDARD) && (height > mBackGroudPanel.Height) && (mBackGroudPanel.Height > 0))
			{
				height = mBackGroudPanel.Height;
			}
						
			#region Set marquee info

			mMarqueeWidth = width;
			mMarqueeHeight = height;
			mMarqueeXPos = xPos;
			mCanvasXPos = xPos;
			mMarqueeYPos = yPos;
			mCanvasYPos = yPos;
			mMarqueePanel.Location = new Point(xPos, yPos);
			mMarqueePanel.Size = new Size(width, height);
			mMarqueePanel.Invalidate();
			
			#endregion
		}

		/// <summary>
		/// Confirming the dialog also writes the color to the settings, which the constructor reads
		/// for the next control.
		/// </summary>
		private void mViewingOptionsMenuItem_Click(object sender, EventArgs e)
		{
			ViewingOptionsDialog viewingOptionsDialog = new ViewingOptionsDialog();
			viewingOptionsDialog.SelectedColor = mMarqueePanel.FrameColor;
			if (viewingOptionsDialog.ShowDialog() == DialogResult.OK)
			{
				mMarqueePanel.FrameColor = viewingOptionsDialog.SelectedColor;
				mTakeoffInstance.TakeoffSettings.NavigatorMarqueeColor = mMarqueePanel.FrameColor;
			    mMarqueePanel.Invalidate();
			}
		}

		/// <summary>
		/// Only sheet sections are handled: their thumbnail is loaded and the marquee reset to the
		/// whole rectangle. No view is sent to the processor.
		/// </summary>
		void DocumentEventManager_SectionActivated(object sender, SectionEventArgs e)
		{
			if (e.Section.SectionType == Autodesk.Takeoff.Common.Interfaces.Documents.SectionType.Sheet)
			{
				ISection twoDSection = e.Section as ISection;
				if (twoDSection != null)
				{
					mThumbnail = twoDSection.Thumbnail;					
					mNavigatorRectangle.Size = mThumbnail.Size;
					CalculateNavigator();	
					SetHomeView();
				}
			}
		}

		/// <summary>
		/// Turns marquee pixels into sheet coordinates from the rectangle's bottom-left, with y
		/// flipped. Example: rectangle 400x300 at (10,20) and marquee 200x120 at (110,140) give x
		/// 100..300 and y 60..180. That matches 0.25..0.75 and 0.2..0.6 of the sheet.
		/// </summary>
		private void SetView(int xPos, int yPos, double width, double height)
		{
			double left = mNavigatorRectangle.Location.X;
			double top = mNavigatorRectangle.Location.Y;
			double x = xPos - left;
			double y = mNavigatorRectangle.Height - height - yPos + top;
			double x1 = xPos + width - left;
			double y1 = mNavigatorRectangle.Height - yPos + top;
			double sheetWidth = mNavigatorRectangle.Width;
			double sheetHeight = mNavigatorRectangle.Height;		
			
			TransformViewForImage(ref x, ref y, ref x1, ref y1, ref sheetWidth, ref sheetHeight);

			mNavigatorProcessor.SetView(x, y, x1, y1, sheetWidth, sheetHeight);			
		}

		/// <summary>
		/// Marquee covers the whole thumbnail rectangle.
		/// </summary>
		private void SetHomeView()
		{
			LocateMarqueePanel(mNavigatorRectangle.Location.X, mNavigatorRectangle.Location.Y, 
						   mNavigatorRectangle.Width, mNavigatorRectangle.Height);
		}

		#endregion	

		private void InitializeTakeoffToolStrip()
		{
			mViewingOptionsMenuItem = mTakeoffToolStrip.AddMenuItem(Resources.STR_NAVIGATOR_VIEWINGOPTIONS, 
				new EventHandler(mViewingOptionsMenuItem_Click));
		}

		/// <summary>
		/// Refits the rectangle to the new size. When enabled, it rebuilds the marquee from its
		/// stored fractions so it covers the same part of the sheet.
		/// </summary>
		private void NavigatorControl_Resize(object sender, EventArgs e)
		{
			if(!mIs2DSectionOpened)
			{
				CalculateNavigator();	
				mMarqueePanel.Location = new Point(mNavigatorRectangle.Location.X, mNavigatorRectangle.Location.Y);
				mMarqueePanel.Size = mNavigatorRectangle.Size;
				return;
			}
			// A zero-size rectangle would make CalculateNavigator's aspect ratio invalid, so the
			// thumbnail size is restored first when there is one.
			if (mNavigatorRectangle.Width == 0 || mNavigatorRectangle.Height == 0)
			{
				if (mThumbnail != null)
				{
                    mNavigatorRectangle.Size = mThumbnail.Size;
				}
			}
			CalculateNavigator();

			int x1 = (int)(mNavigatorRectangle.Width * mMarqueeLocationXScale) + mNavigatorRectangle.Location.X;
			int y1 = (int)(mNavigatorRectangle.Height * mMarqueeLocationYScale) + mNavigatorRectangle.Location.Y;
			int width = (int)(mNavigatorRectangle.Width * mMarqueeWidthScale);
			int height = (int)(mNavigatorRectangle.Height * mMarqueeHeightScale);

			LocateMarqueePanel(x1, y1, width, height);
			mBackGroudPanel.Invalidate();
		}

		/// <summary>
		/// Keeps the rectangle's aspect ratio and fits it with an 80-pixel margin on the tighter
		/// axis. Example: thumbnail 800x600 in a 500x300 control: 0.6 &lt;= 0.75, so height is 220,
		/// width 293, and location ((492-293)/2, (256-220)/2) = (99,18).
		/// </summary>
		private void CalculateNavigator()
		{
			if (mThumbnail != null)
			{
                mNavigatorRectangle.Size = mThumbnail.Size;
			}
			double imageRetio = (double)mNavigatorRectangle.Height / (double)(mNavigatorRectangle.Width);
			double backGroundRatio = (double)Height / (double)Width;

			if (backGroundRatio > imageRetio)
			{
				// If the control is smaller than the margin, the rectangle keeps the thumbnail's
				// size.
				if (Width - 80 >= 0)
				{
					mNavigatorRectangle.Width = Width - 80;
					mNavigatorRectangle.Height = (int)(mNavigatorRectangle.Width * imageRetio);
				}
			}
			else
			{
				if (Height - 80 >= 0)
				{
					mNavigatorRectangle.Height = Height - 80;
					mNavigatorRectangle.Width = (int)(mNavigatorRectangle.Height / imageRetio);
				}
			}

			if ((Height > mNavigatorRectangle.Height) && (Width > mNavigatorRectangle.Width))
			{
				mNavigatorRectangle.Location = new Point((Width - 8 - mNavigatorRectangle.Width) / 2, 
														(Height - 44 - mNavigatorRectangle.Height) / 2);
			}
			else
			{
				mNavigatorRectangle.Location = new Point(mNavigatorRectangle.Width / 2, mNavigatorRectangle.Height / 2);
			}

			// The background panel follows the control size, less room for the tool strip and zoom
			// panel.
			mBackGroudPanel.Width = Width - 8;
			mBackGroudPanel.Height = Height - 37 - mZoomPanel.Height;
            this.Invalidate();
		}

		/// <summary>
		/// Width and height fractions use the stored marquee size, while the offsets use the
		/// panel's actual location; a zero-size rectangle gives infinite or NaN fractions.
		/// </summary>
		private void CaculateMarqueePanelScale()
		{
			mMarqueeWidthScale = (double)mMarqueeWidth / (double)mNavigatorRectangle.Width;
			mMarqueeHeightScale = (double)mMarqueeHeight / (double)mNavigatorRectangle.Height;

			double left = mMarqueePanel.Location.X - mNavigatorRectangle.Location.X;
			double top = mMarqueePanel.Location.Y - mNavigatorRectangle.Location.Y;
			mMarqueeLocationXScale = left / (double)mNavigatorRectangle.Width;
			mMarqueeLocationYScale = top / (double)mNavigatorRectangle.Height;
		}

		private void mBackGroudPanel_Paint(object sender, PaintEventArgs e)
		{
			// Nothing is painted until a thumbnail is set, and nothing after InvalidatedNavigator
			// clears it.
			if (mThumbnail == null)
			{
				return;
			}

			Pen edgePen = new Pen(Color.Black, 2.0f);
			e.Graphics.DrawRectangle(edgePen, mNavigatorRectangle);
            e.Graphics.DrawImage(mThumbnail, mNavigatorRectangle);
		}

		/// <summary>
		/// Widens the sheet by the offset fraction on each side and shifts the coordinates to
		/// match. Example: width 400 and x offset 0.1 add 40 to left and right, and the width
		/// becomes 480.
		/// </summary>
		private void TransformViewForImage(ref double left, ref double bottom, ref double right, ref double top, 
											ref double dwidth, ref double dheight)
		{
			left = left + dwidth * mXOffsetScale;
			right = right + dwidth * mXOffsetScale; 
			top = top + dheight * mYOffsetScale;
			bottom = bottom + dheight * mYOffsetScale;
			dwidth = dwidth + dwidth * mXOffsetScale * 2;
			dheight = dheight + dheight * mYOffsetScale * 2;
		}

        /// <summary>
        /// Clears the thumbnail so painting stops, and resets the marquee to the whole rectangle at
        /// zoom 1.
        /// </summary>
        public void InvalidatedNavigator()
        {
            mThumbnail = null;
            mMarqueePanel.Location = new Point(mNavigatorRectangle.Location.X, mNavigatorRectangle.Location.Y);
            mMarqueePanel.Size = mNavigatorRectangle.Size;
            mMarqueeWidth = mMarqueePanel.Width;
            mMarqueeHeight = mMarqueePanel.Height;
            mMarqueeXPos = mNavigatorRectangle.Location.X;
            mMarqueeYPos = mNavigatorRectangle.Location.Y;

            mZoomScale = (double)(mNavigatorRectangle.Width * mNavigatorRectangle.Height) / (double)(mMarqueePanel.Width * mMarqueePanel.Height);
            mBackGroudPanel.Invalidate();
        }

		/// <summary>
		/// Height of the tool strip plus the zoom slider.
		/// </summary>
		public int GetContextMenuPanelHeight
		{
			get
			{
				return mTakeoffToolStrip.Height + mZoomSlider.Height;
			}
		}

		/// <summary>
		/// Besides disabling the zoom and marquee controls, this clears mIs2DSectionOpened, so
		/// later content and resize events fill the whole rectangle.
		/// </summary>
		public void DisableNavigator()
		{
			mMarqueePanel.Enabled = false;
			mZoomPanel.Enabled = false;
			mZoomSlider.Enabled = false;
			mZoomLabel.Enabled = false;
			mIs2DSectionOpened = false;
		}

		/// <summary>
		/// Undoes DisableNavigator, so content and resize events place the marquee from the sheet
		/// fractions again.
		/// </summary>
		public void EnableNavigator()
		{
			mMarqueePanel.Enabled = true;
			mZoomPanel.Enabled = true;
			mZoomSlider.Enabled = true;
			mZoomLabel.Enabled = true;
			mIs2DSectionOpened = true;
		}
	}
}
