using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Forms
{
    internal partial class ListingView : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel _pnl_Outter;
        private System.Windows.Forms.Splitter _ctl_Splitter;
        private System.Windows.Forms.Panel _ctl_Controls;
        private System.Windows.Forms.Panel _ctl_Labels;
        private System.Windows.Forms.Panel _ctl_Inner;

        #region " Windows Form Designer generated code "

        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal virtual System.Windows.Forms.Panel pnl_Outter
        {
            get
            {
                return _pnl_Outter;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.PaintEventHandler pnlOuterControlPaintHandler = new System.Windows.Forms.PaintEventHandler(pnl_Outter_Paint);
                System.Windows.Forms.Panel pnlOuterControl = _pnl_Outter;
                if (pnlOuterControl != null)
                {
                    pnlOuterControl.Paint -= pnlOuterControlPaintHandler;
                }

                _pnl_Outter = value;
                pnlOuterControl = _pnl_Outter;
                if (pnlOuterControl != null)
                {
                    pnlOuterControl.Paint += pnlOuterControlPaintHandler;
                }
            }
        }

        internal virtual System.Windows.Forms.Splitter ctl_Splitter
        {
            get
            {
                return _ctl_Splitter;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ctl_Splitter = value;
            }
        }

        internal virtual System.Windows.Forms.Panel ctl_Controls
        {
            get
            {
                return _ctl_Controls;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler ctlControlsSizeChanged = new System.EventHandler(ctl_Controls_SizeChanged);
                System.Windows.Forms.PaintEventHandler ctlControlsPaintHandler = new System.Windows.Forms.PaintEventHandler(ctl_Controls_Paint);
                System.Windows.Forms.Panel ctlControlsControl = _ctl_Controls;
                if (ctlControlsControl != null)
                {
                    ctlControlsControl.SizeChanged -= ctlControlsSizeChanged;
                    ctlControlsControl.Paint -= ctlControlsPaintHandler;
                }

                _ctl_Controls = value;
                ctlControlsControl = _ctl_Controls;
                if (ctlControlsControl != null)
                {
                    ctlControlsControl.SizeChanged += ctlControlsSizeChanged;
                    ctlControlsControl.Paint += ctlControlsPaintHandler;
                }
            }
        }

        internal virtual System.Windows.Forms.Panel ctl_Labels
        {
            get
            {
                return _ctl_Labels;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler ctlLabelsSizeChanged = new System.EventHandler(ctl_Labels_SizeChanged);
                System.Windows.Forms.Panel ctlLabelsControl = _ctl_Labels;
                if (ctlLabelsControl != null)
                {
                    ctlLabelsControl.SizeChanged -= ctlLabelsSizeChanged;
                }

                _ctl_Labels = value;
                ctlLabelsControl = _ctl_Labels;
                if (ctlLabelsControl != null)
                {
                    ctlLabelsControl.SizeChanged += ctlLabelsSizeChanged;
                }
            }
        }

        internal virtual System.Windows.Forms.Panel ctl_Inner
        {
            get
            {
                return _ctl_Inner;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ctl_Inner = value;
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            pnl_Outter = new System.Windows.Forms.Panel();
            ctl_Inner = new System.Windows.Forms.Panel();
            ctl_Controls = new System.Windows.Forms.Panel();
            ctl_Splitter = new System.Windows.Forms.Splitter();
            ctl_Labels = new System.Windows.Forms.Panel();
            pnl_Outter.SuspendLayout();
            ctl_Inner.SuspendLayout();
            SuspendLayout();
            // 
            // pnl_Outter
            // 
            pnl_Outter.AutoScroll = true;
            pnl_Outter.BackColor = System.Drawing.Color.White;
            pnl_Outter.Controls.AddRange(new System.Windows.Forms.Control[] { ctl_Inner });
            pnl_Outter.Dock = System.Windows.Forms.DockStyle.Fill;
            pnl_Outter.Name = "pnl_Outter";
            pnl_Outter.Size = new System.Drawing.Size(320, 280);
            pnl_Outter.TabIndex = 0;
            // 
            // ctl_Inner
            // 
            ctl_Inner.Controls.AddRange(new System.Windows.Forms.Control[] { ctl_Controls, ctl_Splitter, ctl_Labels });
            ctl_Inner.Dock = System.Windows.Forms.DockStyle.Top;
            ctl_Inner.Name = "ctl_Inner";
            ctl_Inner.Size = new System.Drawing.Size(320, 248);
            ctl_Inner.TabIndex = 0;
            // 
            // ctl_Controls
            // 
            ctl_Controls.BackColor = System.Drawing.SystemColors.Control;
            ctl_Controls.Dock = System.Windows.Forms.DockStyle.Fill;
            ctl_Controls.Location = new System.Drawing.Point(82, 0);
            ctl_Controls.Name = "ctl_Controls";
            ctl_Controls.Size = new System.Drawing.Size(238, 248);
            ctl_Controls.TabIndex = 2;
            // 
            // ctl_Splitter
            // 
            ctl_Splitter.BackColor = System.Drawing.Color.DimGray;
            ctl_Splitter.Location = new System.Drawing.Point(80, 0);
            ctl_Splitter.Name = "ctl_Splitter";
            ctl_Splitter.Size = new System.Drawing.Size(2, 248);
            ctl_Splitter.TabIndex = 1;
            ctl_Splitter.TabStop = false;
            // 
            // ctl_Labels
            // 
            ctl_Labels.BackColor = System.Drawing.SystemColors.Control;
            ctl_Labels.Dock = System.Windows.Forms.DockStyle.Left;
            ctl_Labels.Name = "ctl_Labels";
            ctl_Labels.Size = new System.Drawing.Size(80, 248);
            ctl_Labels.TabIndex = 0;
            // 
            // ListingView
            // 
            Controls.AddRange(new System.Windows.Forms.Control[] { pnl_Outter });
            Name = "ListingView";
            Size = new System.Drawing.Size(320, 280);
            pnl_Outter.ResumeLayout(false);
            ctl_Inner.ResumeLayout(false);
            ResumeLayout(false);
        }

        internal void Init(Dialog Dialog)
        {
            mDialog = Dialog;
        }

        internal void Activate()
        {
            ctl_Controls.Visible = false;
            ctl_Labels.Visible = false;
            int ControlTop = 0;
            ctl_Controls.Height = ControlTop;
            ctl_Labels.Height = ControlTop;
            ctl_Inner.Height = ControlTop;
            ctl_Controls.Visible = true;
            ctl_Labels.Visible = true;
        }

        #endregion
        private Dialog mDialog;

        ///-------------------------------------------------------------------
        /// <summary>
		///     Constructor.
		/// </summary>
		///-------------------------------------------------------------------
        public ListingView()
        {
            InitializeComponent();
        }

        ///-------------------------------------------------------------------
        /// <summary>
		///     The size of the Labels panel was changed.
		/// </summary>
		///-------------------------------------------------------------------
        private void ctl_Labels_SizeChanged(object sender, System.EventArgs e)
        {
            foreach (System.Windows.Forms.Control Control in ctl_Labels.Controls)
            {
                Control.Width = ctl_Labels.Width;
            }
        }

        ///-------------------------------------------------------------------
        /// <summary>
		///     The size of the Controls panel was changed.
		/// </summary>
		///-------------------------------------------------------------------
        private void ctl_Controls_SizeChanged(object sender, System.EventArgs e)
        {
            foreach (System.Windows.Forms.Control Control in ctl_Controls.Controls)
            {
                Control.Width = ctl_Controls.Width;
            }
        }

        ///-------------------------------------------------------------------
        /// <summary>
		///     The outer panel was repainted.
		/// </summary>
		///-------------------------------------------------------------------
        private void pnl_Outter_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }

        ///-------------------------------------------------------------------
        /// <summary>
		///     The Controls panel was repainted.
		/// </summary>
		///-------------------------------------------------------------------
        private void ctl_Controls_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }
    }
}
