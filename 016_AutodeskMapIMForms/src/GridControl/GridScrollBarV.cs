/*
 * Draws a vertical scroll bar for the grid from an up button, a down button, a draggable roller
 * button and a grey background picture box. It holds a current value and a Max, and maps the value
 * linearly onto the roller's top between the two buttons. Button clicks, held buttons (through two
 * timers), the wheel, background presses and a finished roller drag change the value and raise
 * Scrolled with it. ShowInfo and HideInfo bracket a drag with a "value / count" text. Each control
 * property setter moves its event handlers from the old control to the new one.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.GridControl
{
    using Button = System.Windows.Forms.Button;
    using Control = System.Windows.Forms.Control;
    using PictureBox = System.Windows.Forms.PictureBox;
	internal partial class GridScrollBarV : UserControl
	{
		/// <summary>
		/// Raised with the new value after a click, timer tick, wheel step, background press or
		/// roller release.
		/// </summary>
		public delegate void ScrolledEventHandler(long Value);

		/// <summary>
		/// Raised on roller press and on every drag move, with text such as "51 / 101".
		/// </summary>
		public delegate void ShowInfoEventHandler(long Value, string Info);

		public delegate void HideInfoEventHandler();

		private IContainer components;

		[AccessedThroughProperty("cmb_Down")]
		private Button _cmb_Down;

		[AccessedThroughProperty("cmb_Up")]
		private Button _cmb_Up;

		[AccessedThroughProperty("cmb_Roller")]
		private Button _cmb_Roller;

		[AccessedThroughProperty("ctl_Back")]
		private PictureBox _ctl_Back;

		/// <summary>
		/// Pointer Y inside the roller at press time; MouseMove adds the pointer's offset from it
		/// to the roller's top, so the roller follows the drag.
		/// </summary>
		private double vmdo_LayoutMouseDownY;

		/// <summary>
		/// True only between roller MouseDown and MouseUp; MouseMove does nothing otherwise.
		/// </summary>
		private bool vmbo_LayoutMouseDown;

		private long vmlo_Value;

		/// <summary>
		/// Set through Max and used as the last position on the track.
		/// </summary>
		private long vmlo_Count;

		/// <summary>
		/// Step for background presses; 0 means unset and becomes 10 on the first press.
		/// </summary>
		private int mScrollValue;

		[AccessedThroughProperty("mDownTimer")]
		private Timer _mDownTimer;

		[AccessedThroughProperty("mUpTimer")]
		private Timer _mUpTimer;

		internal virtual Button cmb_Down
		{
			get
			{
				return _cmb_Down;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler clickHandler = cmb_Down_Click;
				MouseEventHandler mouseWheelHandler = cmb_Down_MouseWheel;
				MouseEventHandler mouseDownHandler = cmb_Down_MouseDown;
				MouseEventHandler mouseUpHandler = cmb_Down_MouseUp;
				// Handlers come off the old button before the new one is stored and wired, so
				// swapping buttons never leaves the old one raising events here.
				Button button = _cmb_Down;
				if (button != null)
				{
					((Control)button).Click -= clickHandler;
					((Control)button).MouseWheel -= mouseWheelHandler;
					((Control)button).MouseDown -= mouseDownHandler;
					((Control)button).MouseUp -= mouseUpHandler;
				}
				_cmb_Down = value;
				button = _cmb_Down;
				if (button != null)
				{
					((Control)button).Click += clickHandler;
					((Control)button).MouseWheel += mouseWheelHandler;
					((Control)button).MouseDown += mouseDownHandler;
					((Control)button).MouseUp += mouseUpHandler;
				}
			}
		}

		internal virtual Button cmb_Up
		{
			get
			{
				return _cmb_Up;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler clickHandler = cmb_Up_Click;
				MouseEventHandler mouseWheelHandler = cmb_Up_MouseWheel;
				MouseEventHandler mouseDownHandler = cmb_Up_MouseDown;
				MouseEventHandler mouseUpHandler = cmb_Up_MouseUp;
				Button button = _cmb_Up;
				if (button != null)
				{
					((Control)button).Click -= clickHandler;
					((Control)button).MouseWheel -= mouseWheelHandler;
					((Control)button).MouseDown -= mouseDownHandler;
					((Control)button).MouseUp -= mouseUpHandler;
				}
				_cmb_Up = value;
				button = _cmb_Up;
				if (button != null)
				{
					((Control)button).Click += clickHandler;
					((Control)button).MouseWheel += mouseWheelHandler;
					((Control)button).MouseDown += mouseDownHandler;
					((Control)button).MouseUp += mouseUpHandler;
				}
			}
		}

		internal virtual Button cmb_Roller
		{
			get
			{
				return _cmb_Roller;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				MouseEventHandler mouseMoveHandler = cmb_Roller_MouseMove;
				MouseEventHandler mouseUpHandler = cmb_Roller_MouseUp;
				MouseEventHandler mouseDownHandler = cmb_Roller_MouseDown;
				EventHandler clickHandler = cmb_Roller_Click;
				MouseEventHandler mouseWheelHandler = cmb_Roller_MouseWheel;
				Button button = _cmb_Roller;
				if (button != null)
				{
					((Control)button).MouseMove -= mouseMoveHandler;
					((Control)button).MouseUp -= mouseUpHandler;
					((Control)button).MouseDown -= mouseDownHandler;
					((Control)button).Click -= clickHandler;
					((Control)button).MouseWheel -= mouseWheelHandler;
				}
				_cmb_Roller = value;
				button = _cmb_Roller;
				if (button != null)
				{
					((Control)button).MouseMove += mouseMoveHandler;
					((Control)button).MouseUp += mouseUpHandler;
					((Control)button).MouseDown += mouseDownHandler;
					((Control)button).Click += clickHandler;
					((Control)button).MouseWheel += mouseWheelHandler;
				}
			}
		}

		internal virtual PictureBox ctl_Back
		{
			get
			{
				return _ctl_Back;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler clickHandler = ctl_Back_Click;
				MouseEventHandler mouseDownHandler = ctl_Back_MouseDown;
				PictureBox pictureBox = _ctl_Back;
				if (pictureBox != null)
				{
					((Control)pictureBox).Click -= clickHandler;
					((Control)pictureBox).MouseDown -= mouseDownHandler;
				}
				_ctl_Back = value;
				pictureBox = _ctl_Back;
				if (pictureBox != null)
				{
					((Control)pictureBox).Click += clickHandler;
					((Control)pictureBox).MouseDown += mouseDownHandler;
				}
			}
		}

		private Timer mDownTimer
		{
			get
			{
				return _mDownTimer;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Same swap as the buttons: Tick is unhooked from the old timer before the new one
				// is hooked.
				EventHandler handler = mDownTimer_Tick;
				Timer timer = _mDownTimer;
				if (timer != null)
				{
					timer.Tick -= handler;
				}
				_mDownTimer = value;
				timer = _mDownTimer;
				if (timer != null)
				{
					timer.Tick += handler;
				}
			}
		}

		private Timer mUpTimer
		{
			get
			{
				return _mUpTimer;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = mUpTimer_Tick;
				Timer timer = _mUpTimer;
				if (timer != null)
				{
					timer.Tick -= handler;
				}
				_mUpTimer = value;
				timer = _mUpTimer;
				if (timer != null)
				{
					timer.Tick += handler;
				}
			}
		}

		public int ScrollValue
		{
			get
			{
				int result = mScrollValue;
				return result;
			}
			set
			{
				mScrollValue = value;
			}
		}

		/// <summary>
		/// Setting the value (the grid does when it moves to a row) only moves the roller; it
		/// raises no Scrolled.
		/// </summary>
		public long Value
		{
			get
			{
				long result = vmlo_Value;
				return result;
			}
			set
			{
				vmlo_Value = value;
				PlaceRoller();
			}
		}

		// The roller runs between the up button at the top and the down button at the bottom; row
		// 1 puts it at the top, the last row at the bottom.
		private int TrackStart => cmb_Up.Bottom;

		/// <summary>
		/// Pixels the roller's top can travel; for example, the down button at 360, the up button
		/// ending at 20 and a 40-pixel roller give 300.
		/// </summary>
		private int TrackLength => cmb_Down.Top - cmb_Up.Bottom - cmb_Roller.Height;

		private void PlaceRoller()
		{
			int length = TrackLength;
			// Zero or less when the control is too short; the roller is then left where it is.
			if (length <= 0)
			{
				return;
			}
			// Clamps to 1..Max; with a Max below 1 the position is 1.
			long position = Math.Max(1L, Math.Min(vmlo_Value, vmlo_Count));
			// Example: Max 101, Value 51, length 300 gives 50*300/100 = 150, so the top is 20+150
			// = 170. Integer division truncates, and a Max of 1 or less pins the roller at the
			// track start.
			cmb_Roller.Top = TrackStart + (vmlo_Count > 1 ? checked((int)((position - 1) * length / (vmlo_Count - 1))) : 0);
		}

		private void CtrlScrollBar_SizeChanged(object sender, EventArgs e)
		{
			// Pins the buttons to the top and bottom edges first, because TrackLength reads their
			// positions.
			cmb_Up.Top = 0;
			cmb_Down.Top = Height - cmb_Down.Height;
			PlaceRoller();
		}

		/// <summary>
		/// Dragging the roller turns its position into a value and shows it; Scrolled follows on
		/// release.
		/// </summary>
		private void cmb_Roller_MouseMove(object sender, MouseEventArgs e)
		{
			if (!vmbo_LayoutMouseDown)
			{
				return;
			}
			int length = Math.Max(TrackLength, 0);
			// The new top is clamped to the track, so dragging past either end stops at the first
			// or last value.
			int top = Math.Max(TrackStart, Math.Min(TrackStart + length, cmb_Roller.Top + (int)(e.Y - vmdo_LayoutMouseDownY)));
			cmb_Roller.Top = top;
			// Inverse of PlaceRoller, rounded to nearest: top 170 with start 20, length 300 and
			// Max 101 gives 1 + round(150*100/300) = 51.
			vmlo_Value = (length > 0 && vmlo_Count > 1) ? 1 + (long)Math.Round((double)(top - TrackStart) * (vmlo_Count - 1) / length) : 1;
			ShowInfo?.Invoke(vmlo_Value, Conversions.ToString(vmlo_Value) + " / " + Conversions.ToString(vmlo_Count));
		}

		/// <summary>
		/// Setting Max does not move the roller; the next Value set or resize does.
		/// </summary>
		public long Max
		{
			get
			{
				long result = vmlo_Count;
				return result;
			}
			set
			{
				vmlo_Count = value;
			}
		}

		public event ScrolledEventHandler Scrolled;

		public event ShowInfoEventHandler ShowInfo;

		public event HideInfoEventHandler HideInfo;

		public GridScrollBarV()
		{
			SizeChanged += CtrlScrollBar_SizeChanged;
			Load += CtrlScrollBar_Load;
			// The timers are created through their properties so that Tick is wired.
			mDownTimer = new Timer();
			mUpTimer = new Timer();
			InitializeComponent();
			// Scales the 14-pixel icon size for high-DPI displays.
			int iconSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(14);
			cmb_Down.Image = Icons.GetIcon(IconNames.ArrowBlueS, iconSize).ToBitmap();
			cmb_Up.Image = Icons.GetIcon(IconNames.ArrowBlueN, iconSize).ToBitmap();
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; the SizeChanged handler later moves the buttons to the control's edges.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			cmb_Down = new Button();
			cmb_Up = new Button();
			cmb_Roller = new Button();
			ctl_Back = new PictureBox();
			SuspendLayout();
			cmb_Down.FlatStyle = FlatStyle.Popup;
			cmb_Down.Location = new Point(0, 360);
			cmb_Down.Name = "cmb_Down";
			cmb_Down.Size = new Size(20, 20);
			cmb_Down.TabIndex = 13;
			cmb_Up.FlatStyle = FlatStyle.Popup;
			cmb_Up.Name = "cmb_Up";
			cmb_Up.Size = new Size(20, 20);
			cmb_Up.TabIndex = 12;
			cmb_Roller.FlatStyle = FlatStyle.Popup;
			cmb_Roller.Location = new Point(0, 104);
			cmb_Roller.Name = "cmb_Roller";
			cmb_Roller.Size = new Size(20, 40);
			cmb_Roller.TabIndex = 14;
			ctl_Back.BackColor = Color.Gainsboro;
			ctl_Back.Dock = DockStyle.Left;
			ctl_Back.Name = "ctl_Back";
			ctl_Back.Size = new Size(20, 392);
			ctl_Back.TabIndex = 11;
			ctl_Back.TabStop = false;
			Controls.AddRange(new Control[] { cmb_Down, cmb_Up, cmb_Roller, ctl_Back });
			Name = "GridScrollBarV";
			Size = new Size(440, 392);
			ResumeLayout(false);
		}

		private void cmb_Roller_MouseUp(object sender, MouseEventArgs e)
		{
			// The drag flag is cleared before Scrolled is raised, so a handler that sets Value
			// sees no drag in progress; the value sent is the one from the last MouseMove.
			vmbo_LayoutMouseDown = false;
			HideInfo?.Invoke();
			this.Scrolled?.Invoke(vmlo_Value);
		}

		private void cmb_Roller_MouseDown(object sender, MouseEventArgs e)
		{
			// Only the press offset is recorded; the roller moves once MouseMove arrives.
			vmdo_LayoutMouseDownY = e.Y;
			vmbo_LayoutMouseDown = true;
			ShowInfo?.Invoke(vmlo_Value, Conversions.ToString(vmlo_Value) + " / " + Conversions.ToString(vmlo_Count));
		}

		private void cmb_Roller_Click(object sender, EventArgs e)
		{
		}

		private void CtrlScrollBar_Load(object sender, EventArgs e)
		{
		}

		private void cmb_Up_Click(object sender, EventArgs e)
		{
			OneUp();
		}

		private void cmb_Down_Click(object sender, EventArgs e)
		{
			OneDown();
		}

		private void OneDown()
		{
			// Steps by one up to Max.
			if (vmlo_Value < vmlo_Count)
			{
				vmlo_Value = checked(Value + 1);
			}
			// Scrolled is raised even when the value was already at Max and did not change.
			this.Scrolled?.Invoke(vmlo_Value);
		}

		private void OneUp()
		{
			vmlo_Value = checked(Value - 1);
			this.Scrolled?.Invoke(vmlo_Value);
		}

		private void ctl_Back_Click(object sender, EventArgs e)
		{
		}

		private void ctl_Back_MouseDown(object sender, MouseEventArgs e)
		{
			// The default is written back, so ScrollValue reads 10 after the first press.
			if (mScrollValue == 0)
			{
				mScrollValue = 10;
			}
			// A press below the roller's midpoint pages toward higher values: with the top at 170
			// and height 40, the midpoint is 190, so a press at 250 adds the step.
			if ((double)e.Y > (double)cmb_Roller.Top + (double)cmb_Roller.Height / 2.0)
			{
				vmlo_Value = checked(Value + mScrollValue);
			}
			else
			{
				vmlo_Value = checked(Value - mScrollValue);
			}
			this.Scrolled?.Invoke(vmlo_Value);
		}

		/// <summary>
		/// Disabling hides the three buttons and disables the background instead of greying them.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			cmb_Down.Visible = ((Control)this).Enabled;
			cmb_Roller.Visible = ((Control)this).Enabled;
			cmb_Up.Visible = ((Control)this).Enabled;
			ctl_Back.Enabled = ((Control)this).Enabled;
		}

		private void cmb_Roller_MouseWheel(object sender, MouseEventArgs e)
		{
			DoMouseWheel(e);
		}

		private void cmb_Down_MouseWheel(object sender, MouseEventArgs e)
		{
			DoMouseWheel(e);
		}

		private void cmb_Up_MouseWheel(object sender, MouseEventArgs e)
		{
			DoMouseWheel(e);
		}

		private void DoMouseWheel(MouseEventArgs e)
		{
			// A positive Delta lowers the value: from 10, a Delta of 120 gives round(8.8) = 9, and
			// -240 gives round(12.4) = 12. Math.Round rounds halves to even.
			vmlo_Value = checked((long)Math.Round((double)vmlo_Value - (double)e.Delta / 100.0));
			// The result is clamped to 1..Max; with Max 0 it ends at 1, since the lower bound is
			// applied last.
			if (vmlo_Value > vmlo_Count)
			{
				vmlo_Value = vmlo_Count;
			}
			if (vmlo_Value < 1)
			{
				vmlo_Value = 1L;
			}
			this.Scrolled?.Invoke(vmlo_Value);
		}

		private void cmb_Down_MouseDown(object sender, MouseEventArgs e)
		{
			// While the button is held, OneDown runs every 75 ms until MouseUp stops the timer;
			// the Click that follows release adds one more step.
			mDownTimer.Interval = 75;
			mDownTimer.Enabled = true;
		}

		private void cmb_Down_MouseUp(object sender, MouseEventArgs e)
		{
			mDownTimer.Enabled = false;
		}

		private void mDownTimer_Tick(object sender, EventArgs e)
		{
			OneDown();
		}

		private void cmb_Up_MouseDown(object sender, MouseEventArgs e)
		{
			// Same repeat as the down button, using OneUp.
			mUpTimer.Interval = 75;
			mUpTimer.Enabled = true;
		}

		private void cmb_Up_MouseUp(object sender, MouseEventArgs e)
		{
			mUpTimer.Enabled = false;
		}

		private void mUpTimer_Tick(object sender, EventArgs e)
		{
			OneUp();
		}
	}
}
