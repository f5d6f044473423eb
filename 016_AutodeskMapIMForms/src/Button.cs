/*
 * Wraps a platform-specific button GUI in one designer-facing control. The constructor picks a
 * desktop or a web implementation from IsDesktop and stores it both in its own typed mGui and in
 * base.Gui. PictureFile and ToolTipText pass straight through to that GUI, while ImageAlign only
 * reaches the desktop implementation. A click reaches PerformClick, which can first push bound
 * control values into their data sources and then hands ClickEvent to RaiseEv. The designer
 * surface is a separate WinForms button, created on first request.
 */
using Autodesk.Map.IM.Forms.DesignTime.Controls;
using Autodesk.Map.IM.Forms.Ui;
using Autodesk.Map.IM.Forms.Ui.Desktop;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Ui.Web;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;


namespace Autodesk.Map.IM.Forms
{
    [ToolboxBitmap(typeof(Application), "Button.bmp")]
    [ToolboxItem(true)]
    [DefaultEvent("Click")]
    public class Button : Autodesk.Map.IM.Forms.Control
    {

        private string mPictureFile;

        /// <summary>
        /// Backing delegate for Click. The accessors below replace it atomically, and PerformClick
        /// passes its current value to RaiseEv.
        /// </summary>
        private EventHandler ClickEvent;

        /// <summary>
        /// Hides the base field with the button-specific interface, so PictureFile and ToolTipText
        /// need no casts. The constructor points base.Gui at the same object.
        /// </summary>
        private new Ui.Interfaces.IButton mGui;

        private DesignTime.Controls.Button mDesignerControl;

        public event EventHandler Click
        {
            add
            {
                // Lock-free add: read the delegate, build the combined one, and swap it in only if
                // the field still holds what was read. If another thread changed it in between,
                // CompareExchange returns the newer value and the loop retries with it.
                EventHandler evnt = ClickEvent;
                EventHandler eventHandler;
                do
                {
                    eventHandler = evnt;
                    EventHandler combined = (EventHandler)System.Delegate.Combine(eventHandler, value);
                    evnt = System.Threading.Interlocked.CompareExchange<EventHandler>(ref ClickEvent, combined, eventHandler);
                }
                while (evnt != eventHandler);
            }
            remove
            {
                EventHandler evnt = ClickEvent;
                EventHandler eventHandler;
                do
                {
                    eventHandler = evnt;
                    // Same retry loop as add. Removing a handler that was never added leaves the
                    // delegate unchanged, and removing the last one leaves null.
                    EventHandler remaining = (EventHandler)System.Delegate.Remove(eventHandler, value);
                    evnt = System.Threading.Interlocked.CompareExchange<EventHandler>(ref ClickEvent, remaining, eventHandler);
                }
                while (evnt != eventHandler);
            }
        }

        public Button()
        {
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.Button(this);
            }
            else
            {
                mGui = new Ui.Web.Button(this);
            }
            base.Gui = (Ui.Interfaces.IControl)mGui;
        }

        [Browsable(false)]
        public new Ui.Web.Button Web
        {
            get
            {
                // This is a direct cast, so a non-null base value of another type throws
                // InvalidCastException instead of giving null.
                Ui.Web.Button Web = (Ui.Web.Button)base.Web;
                return Web;
            }
        }
        [Browsable(false)]
        public new Ui.Desktop.Button Desktop
        {
            get
            {
                Ui.Desktop.Button desktop = (Ui.Desktop.Button)base.Desktop;
                return desktop;
            }
        }

        [DefaultValue("")]
        public string PictureFile
        {
            get
            {
                string PictureFile = mGui.PictureFile;
                return PictureFile;
            }
            set
            {
                mGui.PictureFile = value;
            }
        }

        [DefaultValue(System.Drawing.ContentAlignment.MiddleLeft)]
        public ContentAlignment ImageAlign
        {
            get
            {
                // On the web, or when mGui is not the desktop type, the getter returns
                // default(ContentAlignment) and the setter does nothing.
                ContentAlignment ImageAlign = default;
                if (IsDesktop)
                {
                    if (mGui is Autodesk.Map.IM.Forms.Ui.Desktop.Button desktopButton)
                        ImageAlign = desktopButton.ImageAlign;
                }
                return ImageAlign;
            }
            set
            {
                if (IsDesktop)
                {
                    if (mGui is Autodesk.Map.IM.Forms.Ui.Desktop.Button desktopButton)
                        desktopButton.ImageAlign = value;
                }
            }
        }

        /// <summary>
        /// Whether a click first writes the data bindings of the form's controls back to their data
        /// sources (the OK button of 108's web create-job form).
        /// </summary>
        [Browsable(false)]
        public bool IsDataBindingsSubmitControl { get; set; }

        internal void PerformClick()
        {
            // Without a parent there are no sibling controls to synchronise, so only the click is
            // raised.
            if (IsDataBindingsSubmitControl && Parent != null)
            {
                // Only controls that implement IBindable are synchronised, in the order of
                // Parent.Controls. All of them are done before RaiseEv runs, so Click handlers see
                // the data sources already updated.
                foreach (Autodesk.Map.IM.Forms.Control control in Parent.Controls)
                {
                    (control as IBindable)?.SynchronizeDataSourceMembersWithControlMembers(SynchronizationDirection.ControlMemberToDataSourceMember);
                }
            }
            RaiseEv(ClickEvent, this, null);
        }

        [Localizable(true)]
        [DefaultValue("")]
        public string ToolTipText
        {
            get
            {
                string ToolTipText = mGui.ToolTipText;
                return ToolTipText;
            }
            set
            {
                mGui.ToolTipText = value;
            }
        }


        internal override System.Windows.Forms.Control DesignerControl
        {
            get
            {
                // Created once and registered through SetDesignerControl. Later calls return the
                // same instance.
                if (mDesignerControl == null)
                {
                    mDesignerControl = new global::Autodesk.Map.IM.Forms.DesignTime.Controls.Button();
                    this.SetDesignerControl = mDesignerControl;
                }
                return mDesignerControl;
            }
        }
        public void ReLayoutUnderHiPPI()
        {
            mGui.ReLayoutUnderHiPPI();
        }
    }
}
