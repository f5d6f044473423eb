/*
 * Renders a radio button as an absolutely placed HTML radio input and keeps its checked state in
 * step with posts. Every button of a group takes its parent's guid as name and its own guid as
 * value. The browser therefore posts only the checked button's guid under the parent's key. On
 * postback PreRender compares that value with its own guid, writes a change to the data binding
 * and defers CheckedChanged to PreRenderEvents. A click calls Fire with the WebClick guid, and
 * when the server runs that event the owner's click is performed. Setting Checked from code raises
 * CheckedChanged at once instead.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.Ui.Web 
{
    public class RadioButton : Control, IRadioButton
    {
        private Autodesk.Map.IM.Forms.RadioButton mOwner;
        /// <summary>
        /// The checked state shown and posted. It is changed only by a postback in PreRender or by
        /// the Checked setter.
        /// </summary>
        private bool mWebChecked = false;
        private WebEvent WithEventsField_WebClick;
        /// <summary>
        /// Setting this detaches WebClick_Execute from the previous event and attaches it to the
        /// new one. The removal works with a fresh delegate because delegates of the same target
        /// and method compare equal.
        /// </summary>
        private WebEvent WebClick
        {
            get { return WithEventsField_WebClick; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                WebEventHandler handler = new WebEventHandler(WebClick_Execute);
                WebEvent withEventsField_WebClick = WithEventsField_WebClick;
                if (withEventsField_WebClick != null)
                {
                    withEventsField_WebClick.Execute -= handler;
                }
                WithEventsField_WebClick = value;
                withEventsField_WebClick = WithEventsField_WebClick;
                if (withEventsField_WebClick != null)
                {
                    withEventsField_WebClick.Execute += handler;
                }
            }
        }
        /// <summary>
        /// Set by PreRender when a posted change is seen and cleared by PreRenderEvents, so
        /// CheckedChanged is raised once, in the events phase.
        /// </summary>
        private bool mFireCheckedChanged = false;

        internal RadioButton(Autodesk.Map.IM.Forms.RadioButton owner)
            : base(owner)
        {
            mOwner = owner;
            WebClick = new WebEvent(mOwner);
        }

        public override void PreRender(Page page)
        {
            if (page.IsPostBack)
            {
                // A disabled input is not posted by browsers, so skipping the read keeps a
                // disabled button's state.
                if (Owner.Enabled)
                {
                    // This holds the guid of the checked button in this parent's group, or null
                    // when none is checked.
                    string evtControl = page.get_Form(Owner.Parent.Guid);
                    // While ManagedByServer is set, the posted value is ignored for one postback
                    // and the flag is cleared, so the next postback is read normally.
                    if (!mOwner.ManagedByServer)
                    {
                        bool oldChecked = Checked;
                        // For example, with this button's guid A and a posted value B, mWebChecked
                        // becomes false. If it was true before, the binding is updated and a
                        // change is flagged.
                        mWebChecked = Operators.CompareString(evtControl, Owner.Guid, false) == 0;
                        if (oldChecked != Checked)
                        {
                            UpdateCheckedDataBinding(mWebChecked);
                            mFireCheckedChanged = true;
                        }
                    }
                    else
                    {
                        mOwner.ManagedByServer = false;
                    }
                }
            }
            else
            {
                // A fresh, non-postback request always clears ManagedByServer.
                mOwner.ManagedByServer = false;
            }
        }

        //Inherits IControl
        public override void PreRenderEvents(Page page)
        {
            if (mFireCheckedChanged == true)
            {
                mFireCheckedChanged = false;
                mOwner.PerformCheckedChanged();
            }
        }


        //Inherits IControl
        public override void Render(Page page)
        {
            page.Write("<div  \r\n");
            // The position adds the page offsets to the owner's Left and Top.
            page.Write("     style   = 'position:absolute; font-family:Arial; font-size:xx-small;" +
                "Left:" + Conversions.ToString(mOwner.Left + page.OffsetX) +
                "px; Top:" + Conversions.ToString(mOwner.Top + page.OffsetY) +
                "px; Width:" + Conversions.ToString(mOwner.Width) +
                "px; height:" + Conversions.ToString(mOwner.Height) + "px;");
            if (!mOwner.Visible) { page.Write("visibility:hidden; "); }
            page.Write("'>\r\n");
            page.Write("<input type='Radio' \r\n");
            page.Write(" value ='" + Owner.Guid + "'\r\n");
            page.Write(" name  ='" + Owner.Parent.Guid + "'\r\n");
            if (Checked) { page.Write(" checked ='checked' "); }
            if (!Owner.Enabled) { page.Write(" disabled ='disabled' "); }
            // Without a click or CheckedChanged handler the input has no onclick, so a change is
            // only seen on the next post from another control.
            if ((mOwner.SupportsClickEvent | mOwner.SupportsCheckedChangedEvent))
            {
                page.Write(" onclick = \"javascript:Fire('" + WebClick.Guid + "')\"\r\n");
            }
            page.Write(" />\r\n");
            page.Write(Owner.Text + "\r\n");
            page.Write("</div>\r\n");
        }

        /// <summary>
        /// Unlike the postback path, the setter updates the binding and raises CheckedChanged at
        /// once. Setting the same value does neither.
        /// </summary>
        public bool Checked
        {
            get
            {
                bool tmpVal = mWebChecked;
                return tmpVal;
            }
            set
            {
                bool oldChecked = mWebChecked;
                mWebChecked = value;
                if (oldChecked != mWebChecked)
                {
                    UpdateCheckedDataBinding(mWebChecked);
                    mOwner.PerformCheckedChanged();
                }
            }
        }

        /// <summary>
        /// A bound radio button writes its new checked state back to its data source.
        /// </summary>
        private void UpdateCheckedDataBinding(bool isChecked)
        {
            // Only IBindable owners are synced, and only their Checked member, from the control to
            // the data source.
            if (mOwner is IBindable bindable)
            {
                bindable.SynchronizeDataSourceMembersWithControlMembers(SynchronizationDirection.ControlMemberToDataSourceMember, nameof(Checked));
            }
        }

        private void WebClick_Execute(object sender, WebEventArgs e)
        {
            mOwner.PerformClick();
        }
    }
}
