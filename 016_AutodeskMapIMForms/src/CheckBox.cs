/*
 * Wraps a check box whose look and behaviour live in a front-end element chosen at construction,
 * desktop or web. Checked and ToolTipText pass straight through to that element, and the element
 * calls PerformClick to raise Click.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical check box: a yes/no choice with a caption.
    /// </summary>
    [ToolboxItem(true)]
    [DefaultEvent("Click")]
    public class CheckBox : Control
    {
        private readonly ICheckBox mGui;

        public event EventHandler Click;

        public CheckBox()
        {
            // The element is chosen once; Desktop and Web later read it back through the base
            // class's Gui.
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.CheckBox(this);
            }
            else
            {
                mGui = new Ui.Web.CheckBox(this);
            }
            Gui = (IControl)mGui;
        }

        [Browsable(false)]
        public new Ui.Desktop.CheckBox Desktop => (Ui.Desktop.CheckBox)base.Desktop;

        [Browsable(false)]
        public new Ui.Web.CheckBox Web => (Ui.Web.CheckBox)base.Web;

        [DefaultValue(false)]
        /// <summary>Whether a click on the web view is sent back as a Click event.</summary>
        [System.ComponentModel.Browsable(false)]
        public bool AllowClickEvent { get; set; }

        public bool Checked
        {
            get { return mGui.Checked; }
            set { mGui.Checked = value; }
        }

        [Localizable(true)]
        [DefaultValue("")]
        public string ToolTipText
        {
            get { return mGui.ToolTipText; }
            set { mGui.ToolTipText = value; }
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as the front-end elements, can raise
        /// Click.
        /// </summary>
        internal void PerformClick()
        {
            RaiseEv(Click, this, EventArgs.Empty);
        }
    }
}
