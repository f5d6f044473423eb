using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.Forms
{
	internal partial class DockInForm : Form
	{
		private IContainer components;

		private System.Windows.Forms.Panel _PanelTopInInside;

		private System.Windows.Forms.Panel _PanelHead;

		private System.Windows.Forms.Label _LabelCaption;

		private System.Windows.Forms.Button _ButtonDockIn;

		private System.Windows.Forms.Button _ButtonClose;

		private System.Windows.Forms.Panel _PanelInner;

		private System.Windows.Forms.Panel _PanelControlParent;

		private ToolStripMenuItem _mnuMinimize;

		private ToolStripMenuItem _mnuAlwaysOnTop;

		private DockInEventHandler DockInEvent;

		private AlwaysOnTopChangedEventHandler AlwaysOnTopChangedEvent;

		internal virtual System.Windows.Forms.Panel PanelTopInInside
		{
			get
			{
				return _PanelTopInInside;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PanelTopInInside = value;
			}
		}

		internal virtual System.Windows.Forms.Panel PanelHead
		{
			get
			{
				return _PanelHead;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PanelHead = value;
			}
		}

		internal virtual System.Windows.Forms.Label LabelCaption
		{
			get
			{
				return _LabelCaption;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				MouseEventHandler value2 = LabelCaption_MouseMove;
				MouseEventHandler value3 = LabelCaption_MouseDown;
				MouseEventHandler value4 = LabelCaption_MouseUp;
				EventHandler value5 = LabelCaption_DoubleClick;
				System.Windows.Forms.Label labelCaption = _LabelCaption;
				if (labelCaption != null)
				{
					labelCaption.MouseMove -= value2;
					labelCaption.MouseDown -= value3;
					labelCaption.MouseUp -= value4;
					labelCaption.DoubleClick -= value5;
				}
				_LabelCaption = value;
				labelCaption = _LabelCaption;
				if (labelCaption != null)
				{
					labelCaption.MouseMove += value2;
					labelCaption.MouseDown += value3;
					labelCaption.MouseUp += value4;
					labelCaption.DoubleClick += value5;
				}
			}
		}

		internal virtual System.Windows.Forms.Button ButtonDockIn
		{
			get
			{
				return _ButtonDockIn;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = ButtonDockIn_Click;
				System.Windows.Forms.Button buttonDockIn = _ButtonDockIn;
				if (buttonDockIn != null)
				{
					buttonDockIn.Click -= value2;
				}
				_ButtonDockIn = value;
				buttonDockIn = _ButtonDockIn;
				if (buttonDockIn != null)
				{
					buttonDockIn.Click += value2;
				}
			}
		}

		internal virtual System.Windows.Forms.Button ButtonClose
		{
			get
			{
				return _ButtonClose;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = ButtonClose_Click;
				System.Windows.Forms.Button buttonClose = _ButtonClose;
				if (buttonClose != null)
				{
					buttonClose.Click -= value2;
				}
				_ButtonClose = value;
				buttonClose = _ButtonClose;
				if (buttonClose != null)
				{
					buttonClose.Click += value2;
				}
			}
		}

		internal virtual System.Windows.Forms.Panel PanelInner
		{
			get
			{
				return _PanelInner;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PanelInner = value;
			}
		}

		internal virtual System.Windows.Forms.Panel PanelControlParent
		{
			get
			{
				return _PanelControlParent;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PanelControlParent = value;
			}
		}

		private ToolStripMenuItem mnuMinimize
		{
			get
			{
				return _mnuMinimize;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = mnuMinimize_Click;
				ToolStripMenuItem mnuMinimize = _mnuMinimize;
				if (mnuMinimize != null)
				{
					mnuMinimize.Click -= value2;
				}
				_mnuMinimize = value;
				mnuMinimize = _mnuMinimize;
				if (mnuMinimize != null)
				{
					mnuMinimize.Click += value2;
				}
			}
		}

		private ToolStripMenuItem mnuAlwaysOnTop
		{
			get
			{
				return _mnuAlwaysOnTop;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = mnuAlwaysOnTop_Click;
				ToolStripMenuItem mnuAlwaysOnTop = _mnuAlwaysOnTop;
				if (mnuAlwaysOnTop != null)
				{
					mnuAlwaysOnTop.Click -= value2;
				}
				_mnuAlwaysOnTop = value;
				mnuAlwaysOnTop = _mnuAlwaysOnTop;
				if (mnuAlwaysOnTop != null)
				{
					mnuAlwaysOnTop.Click += value2;
				}
			}
		}

		public event DockInEventHandler DockIn
		{
			add
			{
				DockInEventHandler dockInEventHandler = this.DockInEvent;
				DockInEventHandler dockInEventHandler2;
				do
				{
					dockInEventHandler2 = dockInEventHandler;
					DockInEventHandler value2 = (DockInEventHandler)Delegate.Combine(dockInEventHandler2, value);
					dockInEventHandler = Interlocked.CompareExchange(ref DockInEvent, value2, dockInEventHandler2);
				}
				while ((object)dockInEventHandler != dockInEventHandler2);
			}
			remove
			{
				DockInEventHandler dockInEventHandler = this.DockInEvent;
				DockInEventHandler dockInEventHandler2;
				do
				{
					dockInEventHandler2 = dockInEventHandler;
					DockInEventHandler value2 = (DockInEventHandler)Delegate.Remove(dockInEventHandler2, value);
					dockInEventHandler = Interlocked.CompareExchange(ref DockInEvent, value2, dockInEventHandler2);
				}
				while ((object)dockInEventHandler != dockInEventHandler2);
			}
		}

		public event AlwaysOnTopChangedEventHandler AlwaysOnTopChanged
		{
			add
			{
				AlwaysOnTopChangedEventHandler alwaysOnTopChangedEventHandler = this.AlwaysOnTopChangedEvent;
				AlwaysOnTopChangedEventHandler alwaysOnTopChangedEventHandler2;
				do
				{
					alwaysOnTopChangedEventHandler2 = alwaysOnTopChangedEventHandler;
					AlwaysOnTopChangedEventHandler value2 = (AlwaysOnTopChangedEventHandler)Delegate.Combine(alwaysOnTopChangedEventHandler2, value);
					alwaysOnTopChangedEventHandler = Interlocked.CompareExchange(ref AlwaysOnTopChangedEvent, value2, alwaysOnTopChangedEventHandler2);
				}
				while ((object)alwaysOnTopChangedEventHandler != alwaysOnTopChangedEventHandler2);
			}
			remove
			{
				AlwaysOnTopChangedEventHandler alwaysOnTopChangedEventHandler = this.AlwaysOnTopChangedEvent;
				AlwaysOnTopChangedEventHandler alwaysOnTopChangedEventHandler2;
				do
				{
					alwaysOnTopChangedEventHandler2 = alwaysOnTopChangedEventHandler;
					AlwaysOnTopChangedEventHandler value2 = (AlwaysOnTopChangedEventHandler)Delegate.Remove(alwaysOnTopChangedEventHandler2, value);
					alwaysOnTopChangedEventHandler = Interlocked.CompareExchange(ref AlwaysOnTopChangedEvent, value2, alwaysOnTopChangedEventHandler2);
				}
				while ((object)alwaysOnTopChangedEventHandler != alwaysOnTopChangedEventHandler2);
			}
		}

		[DllImport("user32", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
		private static extern int SetWindowPos(int hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, int wFlags);

		public DockInForm()
		{
			base.Load += Form1_Load;
			base.Activated += Form1_Activated;
			base.Deactivate += Form1_Deactivate;
			base.SizeChanged += DockInForm_SizeChanged;
			mnuMinimize = new ToolStripMenuItem();
			mnuAlwaysOnTop = new ToolStripMenuItem();
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockInForm));
			PanelTopInInside = new System.Windows.Forms.Panel();
			PanelHead = new System.Windows.Forms.Panel();
			LabelCaption = new System.Windows.Forms.Label();
			ButtonDockIn = new System.Windows.Forms.Button();
			ButtonClose = new System.Windows.Forms.Button();
			PanelInner = new System.Windows.Forms.Panel();
			PanelControlParent = new System.Windows.Forms.Panel();
			PanelHead.SuspendLayout();
			PanelInner.SuspendLayout();
			SuspendLayout();
			resources.ApplyResources(PanelTopInInside, "PanelTopInInside");
			PanelTopInInside.Name = "PanelTopInInside";
			PanelHead.Controls.Add(LabelCaption);
			PanelHead.Controls.Add(ButtonDockIn);
			PanelHead.Controls.Add(ButtonClose);
			resources.ApplyResources(PanelHead, "PanelHead");
			PanelHead.Name = "PanelHead";
			LabelCaption.BackColor = SystemColors.ActiveCaption;
			resources.ApplyResources(LabelCaption, "LabelCaption");
			LabelCaption.ForeColor = SystemColors.ActiveCaptionText;
			LabelCaption.Name = "LabelCaption";
			ButtonDockIn.BackColor = SystemColors.Control;
			resources.ApplyResources(ButtonDockIn, "ButtonDockIn");
			ButtonDockIn.Name = "ButtonDockIn";
			ButtonDockIn.TabStop = false;
			ButtonDockIn.UseVisualStyleBackColor = false;
			ButtonDockIn.Image = IconAsImage.ButtonDock;
			resources.ApplyResources(ButtonClose, "ButtonClose");
			ButtonClose.Name = "ButtonClose";
			ButtonClose.TabStop = false;
			ButtonClose.Image = IconAsImage.ButtonClose;
			PanelInner.BackColor = SystemColors.Control;
			PanelInner.Controls.Add(PanelControlParent);
			PanelInner.Controls.Add(PanelTopInInside);
			PanelInner.Controls.Add(PanelHead);
			resources.ApplyResources(PanelInner, "PanelInner");
			PanelInner.Name = "PanelInner";
			resources.ApplyResources(PanelControlParent, "PanelControlParent");
			PanelControlParent.Name = "PanelControlParent";
			resources.ApplyResources(this, "$this");
			BackColor = Color.White;
			ControlBox = false;
			base.Controls.Add(PanelInner);
			base.Name = "DockInForm";
			ShowInTaskbar = false;
			PanelHead.ResumeLayout(false);
			PanelInner.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
