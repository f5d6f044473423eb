using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
    /// <summary>
    /// A button that is checked or not and opens a pop-up. A click on its arrow opens the pop-up; a
    /// click on the button asks CheckChanging first, which may let the state change (raising
    /// CheckChanged), keep it, or only open the pop-up. A button shown without an arrow is all
    /// drop-down: unless a handler lets the state change, its click opens the pop-up. Setting
    /// IsChecked in code raises nothing.
    /// </summary>
    internal class DropDownCheckButton : DevExpress.XtraEditors.DropDownButton
    {
        private const int ArrowWidth = 16;
        private readonly ToolTip m_toolTip = new ToolTip();
        private bool m_isChecked;
        private bool m_arrowClicked;

        public class CheckChangingEventArgs : EventArgs
        {
            public enum Action
            {
                /// <summary>The state changes.</summary>
                Change,
                /// <summary>The state stays as it is.</summary>
                Maintain,
                /// <summary>The state stays as it is and the pop-up opens.</summary>
                PopupOnly
            }

            public CheckChangingEventArgs(bool newState)
            {
                NewState = newState;
            }

            public bool NewState { get; private set; }

            public Action Result { get; set; }
        }

        public DropDownCheckButton()
        {
            ShowArrow = true;
        }

        public event EventHandler<CheckChangingEventArgs> CheckChanging;

        public event EventHandler CheckChanged;

        public bool IsChecked
        {
            get { return m_isChecked; }
            set
            {
                m_isChecked = value;
                Invalidate();
            }
        }

        public bool ShowArrow { get; set; }

        public new PopupControlContainer DropDownControl
        {
            get { return base.DropDownControl as PopupControlContainer; }
            set { base.DropDownControl = value; }
        }

        public string ToolTip
        {
            get { return m_toolTip.GetToolTip(this); }
            set { m_toolTip.SetToolTip(this, value); }
        }

        /// <summary>The button's size, with or without its arrow.</summary>
        public Size GetButtonSize(bool includeArrow)
        {
            return includeArrow || !ShowArrow ? Size : new Size(Math.Max(0, Width - ArrowWidth), Height);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_arrowClicked = ShowArrow && e.X >= Width - ArrowWidth;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            bool arrow = m_arrowClicked;
            m_arrowClicked = false;
            if (arrow)
            {
                ShowPopup();
                return;
            }
            var args = new CheckChangingEventArgs(!m_isChecked);
            CheckChanging?.Invoke(this, args);
            if (args.Result == CheckChangingEventArgs.Action.Change)
            {
                IsChecked = args.NewState;
                CheckChanged?.Invoke(this, EventArgs.Empty);
            }
            else if (args.Result == CheckChangingEventArgs.Action.PopupOnly || !ShowArrow)
            {
                ShowPopup();
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (m_isChecked)
            {
                ControlPaint.DrawBorder(pevent.Graphics, ClientRectangle, SystemColors.Highlight, ButtonBorderStyle.Solid);
            }
        }

        private void ShowPopup()
        {
            DropDownControl?.ShowPopup(PointToScreen(new Point(0, Height)));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
