using System;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// Tells whether a control shows on screen (it and all its parents visible) and raises
    /// VisibleChanged when that changes, also when a parent is shown or hidden.
    /// </summary>
    public class VisibleNotifier
    {
        private Control mBindedControl;
        private bool mVisible;

        public event EventHandler VisibleChanged;

        public Control BindedControl
        {
            get { return mBindedControl; }
            set
            {
                if (mBindedControl != null)
                {
                    mBindedControl.VisibleChanged -= BindedControl_VisibleChanged;
                }
                mBindedControl = value;
                mVisible = mBindedControl != null && mBindedControl.Visible;
                if (mBindedControl != null)
                {
                    mBindedControl.VisibleChanged += BindedControl_VisibleChanged;
                }
            }
        }

        public bool Visible
        {
            get { return mVisible; }
        }

        private void BindedControl_VisibleChanged(object sender, EventArgs e)
        {
            bool visible = mBindedControl.Visible;
            if (visible == mVisible)
            {
                return;
            }
            mVisible = visible;
            EventHandler handler = VisibleChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
