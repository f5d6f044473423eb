/*
 * Topmost tool window that stays out of the taskbar, shows at half opacity without taking focus,
 * and lets the mouse pass through because it answers every non-client hit test as transparent.
 * Callers size and place it by its client area: ChangeSize and UpdateLocation add and remove a
 * fixed 3 px frame and 19 px title bar, and the window region clips those away. What remains is
 * painted blue with a black outline. The cursor offsets and bitmap are only stored for callers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class FloatingWindow : Form
    {
        #region
         private const int WM_NCHITTEST = 0x84;
        private const int HTTRANSPARENT = -1;

        private const int SW_SHOWNOACTIVE = 4;
       
        [DllImport("User32.dll")]
        private static extern IntPtr ShowWindow(IntPtr hwnd, short nCmdShow);
        #endregion

        private int _cursorXDifference;
        private int _cursorYDifference;
        private Size _clientRectangleSize;
        private Bitmap _displayBitmap;


        //control:form 
        internal FloatingWindow()
        {

            ShowInTaskbar = false;
            TopMost = true;

            FormBorderStyle = FormBorderStyle.FixedToolWindow;

            Size = new Size(0, 0);


            // Showing through ShowWindow needs the window handle, so it is created here; hiding at
            // once leaves the window ready but invisible.
            ShowForm();
            Hide();

        }

        internal void ChangeSize(Size newSize)
        {
            _clientRectangleSize = newSize;

            // A 100 by 50 request gives a 106 by 72 window whose region (3, 19, 100, 50) keeps
            // only the client part.
            Size = newSize+new Size(6,22);  //6 is the boundary, 22 is the title bar
            Region = new Region(new Rectangle(new Point(3,19),newSize));

        }

        /// <summary>
        /// Subtracts the same frame and title offsets, so the client area's top-left lands on
        /// newLocation.
        /// </summary>
        internal void UpdateLocation(Point newLocation)
        {
            // boundary = 3 and titel bar = 19
            Location = new Point(newLocation.X-3, newLocation.Y-19);
        }

        internal void ShowForm()
        {
            Opacity = 0.5;


            // SW_SHOWNOACTIVE shows the window without activating it, so focus stays where it was.
            ShowWindow(Handle, SW_SHOWNOACTIVE);
        }


        internal int CursorXDifference
        {
            get
            {
                return _cursorXDifference;
            }
            set
            {
                _cursorXDifference = value;
            }
        }

        internal int CursorYDifference
        {
            get
            {
                return _cursorYDifference;
            }
            set
            {
                _cursorYDifference = value;
            }
        }

        internal Bitmap DisplayBitmap
        {
            get
            {
                return _displayBitmap;
            }
            set
            {
                _displayBitmap = value;
            }
        }

        //draw bitmap
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.Blue, e.ClipRectangle);
            e.Graphics.DrawRectangle(Pens.Black, e.ClipRectangle);
        }


       protected override void WndProc(ref Message m)
        {
            // Answering HTTRANSPARENT sends mouse input to the window underneath, so this window
            // cannot be clicked or dragged.
            if (m.Msg == WM_NCHITTEST)
                m.Result = (IntPtr)HTTRANSPARENT;
            else
                base.WndProc(ref m);

        }

       #region
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FloatingWindow));
            this.SuspendLayout();
            // 
            // FloatingWindow
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "FloatingWindow";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
