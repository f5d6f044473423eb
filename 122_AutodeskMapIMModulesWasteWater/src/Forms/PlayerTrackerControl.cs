/*
 * Draws a seek bar for the inspection video player and lets the user drag it to scrub. Setting
 * InspectionEditor takes the editor's media player and subscribes to its position and inspection
 * change events. Position changes run ReDraw on the UI thread, which updates the elapsed-time
 * label, raises VideoTimeOut when the position leaves the window from startTime up to endTime, and
 * repaints. The paint handler places a chevron marker in proportion to position over duration.
 * Mouse down on the ruler pauses playback and starts a drag that moves curPosX; mouse up turns the
 * pointer x into a time and resumes playback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using Autodesk.Map.IM.ImageResources;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    /// <summary>
    /// Playback tracker control
    /// </summary>
    public partial class PlayerTrackerControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the PlayerTrackerControl class
        /// </summary>
        public PlayerTrackerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when the video playback timeout
        /// </summary>
        public event EventHandler VideoTimeOut;

        /// <summary>
        /// Sets the inspection editor
        /// </summary>
        public InspectionEditor InspectionEditor
        {
            set
            {
                // A null value is ignored, leaving any earlier editor in place. Each non-null
                // assignment adds another pair of handlers to the editor given.
                if (value != null)
                {
                    this.inspectionEditor = value;
                    this.player = this.inspectionEditor.axWMP;
                    this.inspectionEditor.PositionChanged += new EventHandler<Modules.WasteWater.Forms.Events.PositionChangedEventArgs>(this.OnPositionChanged);
                    this.inspectionEditor.InspectionChanged += new EventHandler<Modules.WasteWater.Forms.Events.InspectionChangedEventArgs>(this.OnInspectionChanged);
                }
            }
        }

        /// <summary>
        /// Sets the start time
        /// </summary>
        public double StartTime
        {
            // StartTime and EndTime are compared with the player's currentPosition in ReDraw, so
            // they are in seconds like that position.
            set
            {
                this.startTime = value;
            }
        }

        /// <summary>
        /// Set the end time
        /// </summary>
        public double EndTime
        {
            set
            {
                this.endTime = value;
            }
        }

        #region Private Method

        private void OnPositionChanged(object sender, Modules.WasteWater.Forms.Events.PositionChangedEventArgs e)
        {
            // The editor may raise PositionChanged off the UI thread, so the redraw is posted with
            // BeginInvoke instead of touching controls on the calling thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(ReDraw));
            }
            else
            {
                ReDraw();
            }
        }

        private void OnInspectionChanged(object sender, Modules.WasteWater.Forms.Events.InspectionChangedEventArgs e)
        {
            // When a different inspection is loaded, the time label is reset to zero and the bar
            // is repainted, marshalled to the UI thread the same way as position changes.
            Action ac = () =>
                {
                    this.lblTime.Text = "     00:00:00";
                    this.TrackerPanel.Invalidate();
                };
            if (this.InvokeRequired)
            {
                this.BeginInvoke(ac);
            }
            else
            {
                ac();
            }
        }

        internal void ReDraw()
        {
            // With no media, or a duration that is not yet positive, the label and the timeout
            // check are skipped, but the bar is still repainted at the end.
            if (player != null && player.currentMedia != null && player.currentMedia.duration > 0)
            {
                // This is raised on every ReDraw while the position lies outside the window, so
                // listeners can receive it repeatedly until the position changes.
                if (player.Ctlcontrols.currentPosition >= endTime || player.Ctlcontrols.currentPosition < startTime)
                {
                    if (VideoTimeOut != null)
                    {
                        VideoTimeOut(this, EventArgs.Empty);
                    }
                }

                double currentPositon = player.Ctlcontrols.currentPosition;
                // A NaN position is skipped, so the label keeps its last value.
                if (!Double.IsNaN(currentPositon))
                {
                    // Seconds are split into hours, minutes and seconds by truncation. For
                    // example, 3725.8 gives hour 1, minute 2 and second 5, shown as 01:02:05; the
                    // leading spaces match the reset text.
                    int hour = (int)(currentPositon / (60 * 60));
                    int minute = (int)((currentPositon - (hour * 60 * 60)) / 60);
                    int second = (int)(currentPositon - hour * 60 * 60 - minute * 60);
                    this.lblTime.Text = String.Format("     {0:D2}:{1:D2}:{2:D2}", hour, minute, second);
                }
            }
            TrackerPanel.Invalidate();
        }

        private void TrackerPanel_Paint(object sender, PaintEventArgs e)
        {
            // The bar is rendered into an off-screen bitmap first and copied to the panel in one
            // DrawImage, so the background and the marker appear together.
            Pen blackPen = new Pen(Color.Black);
            Bitmap offScreenBmp = new Bitmap(this.TrackerPanel.Width, this.TrackerPanel.Height);
            Graphics offScreenGraphics = Graphics.FromImage(offScreenBmp);

            // The background image is stretched across the track, inset by margin on each side.
            offScreenGraphics.DrawImage(global::Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ArrowHorizontal,
                                new Rectangle(margin, 0, TrackerPanel.Width - margin * 2, TrackerPanel.Height)); // Draw TrackBar Background

            int positionX = margin;
            Pen semiTransPen = new Pen(Color.LightGray, 3);

            // While media plays and no drag is active, the marker follows the player and curPosX
            // is updated. While dragging, the marker stays at the dragged curPosX, drawn 4 px
            // lower. Otherwise it sits at the left end of the track.
            if (player != null && player.currentMedia != null && player.currentMedia.duration > 0 && !bMouseDown)
            {
                // For example, with width 210 and margin 5 the track is 200 px wide. A position of
                // 30 s in a 120 s video gives ratio 0.25, so positionX is 55 and the chevron is
                // drawn from x 51.
                double ratio = player.Ctlcontrols.currentPosition / player.currentMedia.duration;
                positionX = (int)(ratio * (TrackerPanel.Width - 2 * margin)) + margin;
                curPosX = positionX;
                offScreenGraphics.DrawImage(global::Autodesk.Map.IM.ImageResources.Desktop.Images.ChevronDown,
                    new Point(positionX - 4, -4));
            }
            else if (bMouseDown)
            {
                offScreenGraphics.DrawImage(global::Autodesk.Map.IM.ImageResources.Desktop.Images.ChevronDown,
                    new Point(curPosX - 4, 0));
            }
            else
            {
                offScreenGraphics.DrawImage(global::Autodesk.Map.IM.ImageResources.Desktop.Images.ChevronDown,
                    new Point(positionX - 4, -4));
            }

            e.Graphics.DrawImage(offScreenBmp, 0, 0);
            offScreenGraphics.Dispose();
            offScreenBmp.Dispose();
        }

        private void TrackerPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // Mouse hit test
            if (TrackerPanelRulerHitTest(e.X, e.Y) || bMouseDown)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }

            if (bMouseDown)
            {
                // During a drag, curPosX is clamped between margin and Width minus margin, and the
                // panel is repainted so the marker follows the pointer.
                if (e.X < margin)
                {
                    curPosX = margin;
                }
                else if (e.X > TrackerPanel.Width - margin)
                {
                    curPosX = TrackerPanel.Width - margin;
                }
                else
                {
                    curPosX = e.X;
                }

                TrackerPanel.Invalidate();
            }
        }

        private void TrackerPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Mouse hit test
            if (TrackerPanelRulerHitTest(e.X, e.Y))
            {
                // A press inside the ruler strip starts a drag only when media with a positive
                // duration is loaded. Playback is paused so the video holds still while a new
                // position is chosen.
                if (player != null && player.currentMedia != null && player.currentMedia.duration > 0)
                {
                    if (e.X < margin)
                    {
                        curPosX = margin;
                    }
                    else if (e.X > TrackerPanel.Width - margin)
                    {
                        curPosX = TrackerPanel.Width - margin;
                    }
                    else
                    {
                        curPosX = e.X;
                    }

                    bMouseDown = true;

                    if (player != null)
                    {
                        player.Ctlcontrols.pause();
                    }

                    TrackerPanel.Invalidate();
                }
            }
        }

        private void TrackerPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (bMouseDown)
            {
                // The release point, not curPosX, is turned into an offset along the track,
                // clamped from 0 to Width minus 2 times margin; the subtracted 5 equals margin.
                // For example, with width 210 a release at x 105 gives pos 100 and ratio 0.5, so a
                // 120 s video seeks to 60 s and resumes.
                int pos = 0;
                if (e.X < margin)
                {
                    pos = 0;
                }
                else if (e.X > TrackerPanel.Width - margin)
                {
                    pos = TrackerPanel.Width - 2 * margin;
                }
                else
                {
                    pos = e.X - 5;
                }

                if (player != null)
                {
                    if (player.currentMedia != null && player.currentMedia.duration > 0)
                    {
                        double dRatio = (double)pos / (TrackerPanel.Width - 2 * margin);
                        player.Ctlcontrols.currentPosition = dRatio * player.currentMedia.duration;
                        player.Ctlcontrols.play();
                    }
                }
                // The drag ends even when no media is available, so later moves no longer scrub.
                bMouseDown = false;
            }
        }

        private bool TrackerPanelRulerHitTest(int x, int y)
        {
            // The hit area spans the track between the margins and runs from y 2 up to 8; presses
            // outside it do not start a drag.
            Rectangle r = new Rectangle(new Point(margin, 2), new Size(TrackerPanel.Width - margin * 2, 6));
            if (r.Contains(x, y))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Draws end ticks at both margins, joined by a horizontal line at mid-height.
        /// </summary>
        private void DrawRuler(Graphics g)
        {
            Pen pen = new Pen(Color.Black);
            g.DrawLine(pen, new Point(margin, 0), new Point(margin, TrackerPanel.Height));
            g.DrawLine(pen, new Point(margin, TrackerPanel.Height / 2), new Point(TrackerPanel.Width - margin, TrackerPanel.Height / 2));
            g.DrawLine(pen, new Point(TrackerPanel.Width - margin, 0), new Point(TrackerPanel.Width - margin, TrackerPanel.Height));
        }

        /// <summary>
        /// Clamps positionX into the track, using margin + 1 at the left end. It then draws the
        /// played part as a thick gray line from the left end and a red 8 px dot centred on the
        /// position.
        /// </summary>
        private void DrawTracker(Graphics g, int positionX)
        {
            Pen p = new Pen(Color.LightGray, 3);
            if (positionX > TrackerPanel.Width - margin)
            {
                positionX = TrackerPanel.Width - margin;
            }
            else if (positionX < margin)
            {
                positionX = margin + 1;
            }

            g.DrawLine(p, new Point(margin + 1, TrackerPanel.Height / 2), new Point(positionX, TrackerPanel.Height / 2));
            g.FillEllipse(Brushes.Red, positionX - 4, TrackerPanel.Height / 2 - 4, 8, 8);
        }

        #endregion
    }
}
