/*
 * Renders a form text box as HTML for the web front end and reads its posted value back. PreRender
 * runs on each round trip: on a postback it copies the submitted form field, keyed by the owner's
 * Guid, into the owner's Text, then clears the owner's ManagedByServer flag. Render writes either
 * a textarea (multiline owner) or a single input element, placed with the page offsets. It creates
 * WebEvent objects on first use and embeds their Guids in client-side Fire calls for double-click
 * and Enter. When such an event executes, the handlers forward it to the owner's
 * PerformDoubleClick or PerformEnterKeyPressed.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Events.Extensions;

namespace Autodesk.Map.IM.Forms.Ui.Web;
public class TextBox : Control, ITextBox
{
    /// <summary>
    /// Owner form control whose Text, Guid, Enabled, Visible and event-support flags drive both
    /// rendering and postback handling.
    /// </summary>
    private Autodesk.Map.IM.Forms.TextBox mOwner;
    private int mMaxLength = 0;
    private bool mMultiline = false;
    private bool mReadOnly = false;
    private System.Windows.Forms.HorizontalAlignment m_TextAlign = default;
    private string mToolTipText = "";
    private Color mForeColor = Color.Black;
    private Color mBackColor = Color.White;
    private string mOnDoubleClickCode = "";
    private string mOnEnterKeyPressedCode = "";
    private bool mPasswordStyle = false;

    internal TextBox(Autodesk.Map.IM.Forms.TextBox owner) : base(owner)
    {
        mOwner = owner;
    }

    public string OnEnterKeyPressedCode
    {
        get
        {
            var argvalue = mOnEnterKeyPressedCode;
            return argvalue;
        }

        set
        {
            mOnEnterKeyPressedCode = value;
            // Each assignment pushes the new script text to the owner's data source, naming the
            // property through a lambda instead of a string literal.
            Owner.SynchronizeDataSourceMembersWithControlMembers(SynchronizationDirection.ControlToDataSource, ReflectionUtilities.GetPropertyName((TextBox t) => t.OnEnterKeyPressedCode));
        }
    }

    public string OnDoubleClickCode
    {
        get
        {
            var argvalue = mOnDoubleClickCode;
            return argvalue;
        }

        set
        {
            mOnDoubleClickCode = value;
            Owner.SynchronizeDataSourceMembersWithControlMembers(SynchronizationDirection.ControlToDataSource, ReflectionUtilities.GetPropertyName((TextBox t) => t.OnDoubleClickCode));
        }
    }

    internal int MaxLength
    {
        get
        {
            var tempVarblnRet = mMaxLength;
            return tempVarblnRet;
        }
    }

    internal bool MultiLine
    {
        get
        {
            var tempVarblnRet = mMultiline;
            return tempVarblnRet;
        }
    }

    private Autodesk.Map.IM.Forms.Events.WebEvent _WebOnDoubleClick;

    /// <summary>
    /// The setter detaches the handler from the previous event before attaching it to the new one,
    /// so swapping events never leaves a stale or doubled subscription; the Synchronized attribute
    /// makes concurrent sets on one instance run one at a time.
    /// </summary>
    private Autodesk.Map.IM.Forms.Events.WebEvent WebOnDoubleClick
    {
        get
        {
            return _WebOnDoubleClick;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            Autodesk.Map.IM.Forms.Events.WebEventHandler handler = WebOnDoubleClick_Execute;
            if (_WebOnDoubleClick != null)
            {
                _WebOnDoubleClick.Execute -= handler;
            }

            _WebOnDoubleClick = value;
            if (_WebOnDoubleClick != null)
            {
                _WebOnDoubleClick.Execute += handler;
            }
        }
    }

    private Autodesk.Map.IM.Forms.Events.WebEvent _WebOnEnterKeyPressed;

    /// <summary>
    /// Same detach-then-attach pattern as WebOnDoubleClick, routing Enter key events to
    /// WebOnEnterKeyPressed_Execute.
    /// </summary>
    private Autodesk.Map.IM.Forms.Events.WebEvent WebOnEnterKeyPressed
    {
        get
        {
            return _WebOnEnterKeyPressed;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            Autodesk.Map.IM.Forms.Events.WebEventHandler handler = WebOnEnterKeyPressed_Execute;
            if (_WebOnEnterKeyPressed != null)
            {
                _WebOnEnterKeyPressed.Execute -= handler;
            }

            _WebOnEnterKeyPressed = value;
            if (_WebOnEnterKeyPressed != null)
            {
                _WebOnEnterKeyPressed.Execute += handler;
            }
        }
    }

    public override void PreRender(Autodesk.Map.IM.Forms.Web.Page page)
    {
        if (page.IsPostBack)
        {
            // Skipped when the owner is flagged ManagedByServer or is disabled; browsers do not
            // submit disabled form fields, so there would be no client value to take.
            if (!mOwner.ManagedByServer & mOwner.Enabled)
            {
                // Take over the value because it was changed on the user's client
                mOwner.Text = page.get_Form(mOwner.Guid);
            }

            // Finished with this text box in this round trip
            mOwner.ManagedByServer = false;
        }
        else
        {
            // Finished with this text box in this round trip
            mOwner.ManagedByServer = false;
        }
    }

    /// <summary>
    /// The event objects must exist before markup is written, because their Guids are baked into
    /// the ondblclick and onkeydown attributes emitted below.
    /// </summary>
    public override void Render(Page page)
    {
        if (mOwner.SupportsDoubleClickEvent)
        {
            // Assigning through the property, not the field, is what hooks the Execute handler.
            if ((WebOnDoubleClick == null))
                WebOnDoubleClick = new Autodesk.Map.IM.Forms.Events.WebEvent(mOwner);
            // Default script is only filled in when none is set, so custom code is kept; for a
            // WebEvent Guid of abc this yields javascript:Fire('abc').
            if (string.IsNullOrEmpty(OnDoubleClickCode))
                OnDoubleClickCode = "javascript:Fire('" + WebOnDoubleClick.Guid + "')";
        }

        if (mOwner.SupportsEnterKeyPressedEvent)
        {
            if ((WebOnEnterKeyPressed == null))
                WebOnEnterKeyPressed = new Autodesk.Map.IM.Forms.Events.WebEvent(mOwner);
            // No javascript: prefix here because this code is placed inside the if block of the
            // onkeydown attribute.
            if (string.IsNullOrEmpty(OnEnterKeyPressedCode))
                OnEnterKeyPressedCode = "Fire('" + WebOnEnterKeyPressed.Guid + "')";
        }

        if (mOwner.MultiLine)
        {
            // The textarea path enforces a positive limit through the helper's script function and
            // event registration, while the input path below uses the maxlength attribute.
            if (MaxLength > 0)
                page.WriteLine(WebHelper.GetTextAreaMaxLengthJavaScriptFunction(mOwner.Guid));

            page.WriteLine("<textarea");
            if (MaxLength > 0)
                page.Write(WebHelper.GetTextAreaMaxLengthEventRegistrationCode(mOwner.Guid, MaxLength));
            // Position adds the page offsets to the control's own coordinates; for example Left 10
            // with OffsetX 5 gives left:15px.
            page.Write("       style   = 'position:absolute; left:" + Convert.ToString(Left + page.OffsetX) + "px; top:" + Convert.ToString(Top + page.OffsetY) + "px; height:" + Convert.ToString(Height) + "px;width:" + Convert.ToString(Width) + "px;font-family: verdana; font-size: 8pt;");
            if (!mOwner.Visible)
                page.Write("visibility:hidden;");
            // Colors are only written when they differ from the black-on-white defaults, leaving
            // the default case to the browser's styling.
            if (!ForeColor.Equals(Color.Black))
            {
                string colorString = System.Drawing.ColorTranslator.ToHtml(ForeColor);
                page.Write("color:" + colorString + ";");
            }

            // A disabled box with the default white background is shown in the system buttonface
            // color instead.
            if (!BackColor.Equals(Color.White))
            {
                string colorString = System.Drawing.ColorTranslator.ToHtml(BackColor);
                page.Write("background-color:" + colorString + ";");
            }
            else if (!mOwner.Enabled)
                page.Write("background-color:buttonface;");

            // Left alignment writes nothing and relies on the browser default.
            switch (TextAlign)
            {
                case System.Windows.Forms.HorizontalAlignment.Center:
                    {
                        page.Write("text-align:center;");
                        break;
                    }

                case System.Windows.Forms.HorizontalAlignment.Right:
                    {
                        page.Write("text-align:right;");
                        break;
                    }

                case System.Windows.Forms.HorizontalAlignment.Left:
                    {
                        break;
                    }
            }

            // Closes the style attribute opened with a single quote above.
            page.WriteLine("'");
            // Rows and cols take the pixel Height and Width values unchanged.
            page.WriteLine("       rows    = \"" + Convert.ToString(Height) + "\"");
            page.WriteLine("       cols    = \"" + Convert.ToString(Width) + "\"");
            page.WriteLine("       name    = '" + mOwner.Guid + "'");
            if (!mOwner.Enabled)
                page.Write("       disabled =  \"disabled\" ");
            if (ReadOnly)
                page.WriteLine("       readonly=\"readonly\" ");
            // True for any non-empty tooltip; Visual Basic string comparison treats null like an
            // empty string, so a null tooltip adds no title.
            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(ToolTipText, "", false) > 0)
            {
                page.WriteLine("       title='" + Tools.ToHtml(ToolTipText) + "'");
            }

            if (mOwner.SupportsDoubleClickEvent)
            {
                page.Write("       ondblclick = \"" + OnDoubleClickCode + "\"");
            }

            if (mOwner.SupportsEnterKeyPressedEvent)
            {
                // The Enter script only runs when the key code is 13.
                page.Write("       onkeydown = \"if(event.keyCode == 13){" + OnEnterKeyPressedCode + "}\"");
            }

            // tabindex is only written for positive values, leaving zero to the browser's default
            // order.
            if (mOwner.TabIndex > 0)
            {
                page.Write(" tabindex='" + Convert.ToString(mOwner.TabIndex) + "'");
            }

            page.WriteLine(">");
            // The textarea content is the owner's text passed through Tools.ToHtml.
            page.Write(Tools.ToHtml(mOwner.Text));
            page.Write("</textarea>" + Constants.vbCrLf);
        }
        else
        {
            // Password style only changes the input type; the rest of the markup is the same as
            // for a plain text input.
            if (PasswordStyle)
                page.WriteLine("<input type=\"password\" ");
            else
                page.WriteLine("<input type=\"text\" ");
            page.Write("       style   = 'position:absolute; left:" + Convert.ToString(Left + page.OffsetX) + "px; top:" + Convert.ToString(Top + page.OffsetY) + "px; width:" + Convert.ToString(Width) + "px; height:" + Convert.ToString(Height) + "px;font-family: verdana; font-size: 8pt;");
            if (!ForeColor.Equals(Color.Black))
            {
                string colorString = System.Drawing.ColorTranslator.ToHtml(ForeColor);
                page.Write("color:" + colorString + ";");
            }

            if (!BackColor.Equals(Color.White))
            {
                string colorString = System.Drawing.ColorTranslator.ToHtml(BackColor);
                page.Write("background-color:" + colorString + ";");
            }
            else if (!mOwner.Enabled)
                page.Write("background-color:buttonface;");

            switch (TextAlign)
            {
                case System.Windows.Forms.HorizontalAlignment.Center:
                    {
                        page.Write("text-align:center;");
                        break;
                    }

                case System.Windows.Forms.HorizontalAlignment.Right:
                    {
                        page.Write("text-align:right;");
                        break;
                    }

                case System.Windows.Forms.HorizontalAlignment.Left:
                    {
                        break;
                    }
            }

            if (!mOwner.Visible)
                page.WriteLine("       visibility:hidden;");
            page.WriteLine("'");
            if (ReadOnly)
                page.WriteLine("       readonly=\"readonly\" ");
            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(ToolTipText, "", false) > 0)
            {
                page.WriteLine("       title='" + Tools.ToHtml(ToolTipText) + "'");
            }

            page.WriteLine("       name    = '" + mOwner.Guid + "'");
            // WebUtility.HtmlEncode also encodes single quotes, so the text cannot close this
            // single-quoted attribute.
            page.WriteLine("       value   = '" + System.Net.WebUtility.HtmlEncode(mOwner.Text) + "'");
            if (MaxLength > 0)
                page.WriteLine("       maxlength    = '" + Convert.ToString(MaxLength) + "'");
            if (mOwner.SupportsDoubleClickEvent)
            {
                page.Write("       ondblclick = \"" + OnDoubleClickCode + "\"");
            }

            if (mOwner.SupportsEnterKeyPressedEvent)
            {
                page.Write("       onkeydown = \"if(event.keyCode == 13){" + OnEnterKeyPressedCode + "}\"");
            }

            if (!mOwner.Enabled)
                page.Write(" disabled  ");
            if (mOwner.TabIndex > 0)
            {
                page.Write(" tabindex='" + Convert.ToString(mOwner.TabIndex) + "'");
            }

            page.WriteLine("/>");
        }
    }

    public bool ReadOnly
    {
        get
        {
            return mReadOnly;
        }
    }

    public HorizontalAlignment TextAlign
    {
        get
        {
            var argvalue = m_TextAlign;
            {
                var tempVarblnRet = argvalue;
                return tempVarblnRet;
            }
        }
    }

    public string ToolTipText
    {
        get
        {
            var argvalue = mToolTipText;
            {
                var tempVarblnRet = argvalue;
                return tempVarblnRet;
            }
        }
    }

    public Color ForeColor
    {
        get
        {
            var argvalue = mForeColor;
            {
                var tempVarblnRet = argvalue;
                return tempVarblnRet;
            }
        }
    }

    public Color BackColor
    {
        get
        {
            var argvalue = mBackColor;
            {
                var tempVarblnRet = argvalue;
                return tempVarblnRet;
            }
        }
    }

    public bool PasswordStyle
    {
        get
        {
            return mPasswordStyle;
        }
    }

    /// <summary>
    /// Always returns an empty string, and assignments are ignored.
    /// </summary>
    public string AutomationID
    {
        get
        {
            var argvalue = "";
            {
                var tempVarblnRet = argvalue;
                return tempVarblnRet;
            }
        }

        set
        {
        }
    }
    /// <summary>
    /// Runs when the double-click WebEvent executes and forwards it to the owner's own double-click
    /// logic.
    /// </summary>
    private void WebOnDoubleClick_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
    {
        mOwner.PerformDoubleClick();
    }

    private void WebOnEnterKeyPressed_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
    {
        mOwner.PerformEnterKeyPressed();
    }
}
