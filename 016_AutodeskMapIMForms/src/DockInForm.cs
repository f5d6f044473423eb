/*
 * Shows a floating window with its own caption strip in place of the system title bar. Dragging
 * the caption with the left button moves the form, and the caption's context menu offers minimize
 * and always-on-top. The dock button raises DockIn and the close button closes the form. The
 * caption colours follow activation, and a normal-state window is kept at least 100 by 40 pixels.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms
{
	
	internal partial class DockInForm : Form
	{
		public delegate void DockInEventHandler(object sender, EventArgs e);

		public delegate void AlwaysOnTopChangedEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Drag state: set on a left-button press on the caption and cleared on any button release;
		/// the coordinates are the grab point relative to the label.
		/// </summary>
		private bool mMouseDown;

		private int mMouseX;

		private int mMouseY;

		private bool mAllwaysOnTop;

		/// <summary>
		/// Shifts the form by how far the pointer has moved from the grab point; for example,
		/// grabbed at x=10 and now at x=25 gives Left -= -15, moving the form 15 pixels right.
		/// </summary>
		private void LabelCaption_MouseMove(object sender, MouseEventArgs e)
		{
			if (mMouseDown)
			{
				checked
				{
					base.Left -= mMouseX - e.X;
					base.Top -= mMouseY - e.Y;
				}
			}
		}

		private void LabelCaption_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				mMouseX = e.X;
				mMouseY = e.Y;
				mMouseDown = true;
			}
		}

		private void LabelCaption_MouseUp(object sender, MouseEventArgs e)
		{
			mMouseDown = false;
		}

		private void ButtonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void Form1_Load(object sender, EventArgs e)
		{
			// The two menu items already exist from the constructor, and their property setters
			// have wired the click handlers, so only the texts and the menu remain.
			LabelCaption.ContextMenuStrip = new ContextMenuStrip();
			checked
			{
				mnuMinimize.Text = "Minimize";
				mnuAlwaysOnTop.Text = "Always On Top";
				LabelCaption.ContextMenuStrip.Items.Add(mnuMinimize);
				LabelCaption.ContextMenuStrip.Items.Add(mnuAlwaysOnTop);
			}
		}

		private void Form1_Activated(object sender, EventArgs e)
		{
			LabelCaption.BackColor = SystemColors.ActiveCaption;
			LabelCaption.ForeColor = SystemColors.ActiveCaptionText;
		}

		private void Form1_Deactivate(object sender, EventArgs e)
		{
			LabelCaption.BackColor = SystemColors.InactiveCaption;
			LabelCaption.ForeColor = SystemColors.InactiveCaptionText;
		}

		private void mnuMinimize_Click(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// Hides Form.Text: reads give an empty string and writes are dropped, so the visible title
		/// goes through Caption.
		/// </summary>
		public new string Text
		{
			get
			{
				string result = "";
				return result;
			}
			set
			{
			}
		}

		public string Caption
		{
			get
			{
				string result;
				if (LabelCaption != null)
				{
					result = LabelCaption.Text;
				}
				else
				{
					result = "";
				}
				return result;
			}
			set
			{
				LabelCaption.Text = value;
			}
		}

		private void ButtonDockIn_Click(object sender, EventArgs e)
		{
			DockInEventHandler dockInEvent = DockInEvent;
			if (dockInEvent != null)
			{
				dockInEvent(RuntimeHelpers.GetObjectValue(sender), e);
			}
		}

		private void mnuAlwaysOnTop_Click(object sender, EventArgs e)
		{
			AllwaysOnTop = !AllwaysOnTop;
		}

		public bool AllwaysOnTop
		{
			get
			{
				bool result = mAllwaysOnTop;
				return result;
			}
			set
			{
				checked
				{
					mAllwaysOnTop = value;
					if (mAllwaysOnTop)
					{
						mnuAlwaysOnTop.Checked = true;
						// -1 is HWND_TOPMOST and -2 is HWND_NOTOPMOST; flags 3 (SWP_NOSIZE |
						// SWP_NOMOVE) keep the size and position.
						SetWindowPos(((IntPtr)base.Handle).ToInt32(), -1, 0, 0, 0, 0, 3);
					}
					else
					{
						mnuAlwaysOnTop.Checked = false;
						SetWindowPos(((IntPtr)base.Handle).ToInt32(), -2, 0, 0, 0, 0, 3);
					}
					// Raised on every set, even when the value is unchanged, with null event data.
					AlwaysOnTopChangedEventHandler alwaysOnTopChangedEvent = AlwaysOnTopChangedEvent;
					if (alwaysOnTopChangedEvent != null)
					{
						alwaysOnTopChangedEvent(this, null);
					}
				}
			}
		}

		public bool LargeIcons
		{
			set
			{
				checked
				{
					if (value)
					{
						PanelHead.Height = 18;
						ButtonClose.Width = 18;
						ButtonDockIn.Width = 18;
						return;
					}
					PanelHead.Height = 14;
					ButtonClose.Width = 14;
					ButtonDockIn.Width = 14;
				}
			}
		}

		private void DockInForm_SizeChanged(object sender, EventArgs e)
		{
			checked
			{
				// Applies only in the normal state, so minimizing is not undone; 80x30 becomes
				// 100x40.
				if (base.WindowState == FormWindowState.Normal)
				{
					if (base.Width < 100)
					{
						base.Width = 100;
					}
					if (base.Height < 40)
					{
						base.Height = 40;
					}
				}
			}
		}

		private void LabelCaption_DoubleClick(object sender, EventArgs e)
		{
		}
	}
}
