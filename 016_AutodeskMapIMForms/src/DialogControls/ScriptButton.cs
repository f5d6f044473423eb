/*
 * Provides a dialog push button that runs a script when clicked, both as a WinForms button on the
 * desktop and as an HTML input in rendered web pages. On the desktop, Click reaches
 * DesktopButton_Click directly. On the web, the rendered onclick fires the WebEvent, whose Execute
 * handler forwards to the same method, so both paths end in ScriptClass.Button_Click. Script text
 * up to 4000 characters stays in the control record. During saving, any longer text is split into
 * ordered rows of TB_GN_DIALOG_SCRIPTCODE keyed by ScriptId, and the full text is put back after
 * the save.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Autodesk.Map.IM.Forms.DialogControls.Scripting;
using Autodesk.Map.IM.Forms.Events;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    [DialogControl("API", 51)]
    public sealed class ScriptButton : Control
    {
        private System.Windows.Forms.Button _DesktopButton;

        private WebEvent _WebButton;

        private string mScriptCode;

        private string mScriptId;

        private string mButtonCaption;

        private FormulaScripting mScriptClass;

        private System.Windows.Forms.Button newButton;

        private string mScriptCodeBuffer;

        /// <summary>
        /// The setter unhooks DesktopButton_Click from the old button before hooking it to the new
        /// one, so only the current button runs the script and a replaced button cannot fire it
        /// twice.
        /// </summary>
        private System.Windows.Forms.Button DesktopButton
        {
            get => _DesktopButton;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = DesktopButton_Click;
                System.Windows.Forms.Button button = _DesktopButton;
                if (button != null)
                {
                    button.Click -= handler;
                }

                _DesktopButton = value;
                button = _DesktopButton;
                if (button != null)
                {
                    button.Click += handler;
                }
            }
        }

        /// <summary>
        /// Same handler swap as DesktopButton, for the web event's Execute, which routes web clicks
        /// into the shared click path.
        /// </summary>
        private WebEvent WebButton
        {
            get => _WebButton;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                WebEventHandler handler = WebButton_Execute;
                WebEvent webEvent = _WebButton;
                if (webEvent != null)
                {
                    webEvent.Execute -= handler;
                }

                _WebButton = value;
                webEvent = _WebButton;
                if (webEvent != null)
                {
                    webEvent.Execute += handler;
                }
            }
        }

        public ScriptButton()
        {
            // Created on every platform because OnTBRender writes its Guid into the button's
            // onclick.
            WebButton = new WebEvent();
            mScriptCode = "";
            mScriptId = "";
            mButtonCaption = "";
            mScriptCodeBuffer = "";
            // Off the desktop DesktopButton stays null, so Dispose and the ButtonCaption setter
            // check IsDesktop before touching it.
            if (IsDesktop)
            {
                DesktopButton = new System.Windows.Forms.Button();
                DesktopButton.Dock = System.Windows.Forms.DockStyle.Fill;
                DesktopButton.Location = new System.Drawing.Point(0, 0);
                DesktopButton.Size = new System.Drawing.Size(200, 80);
                DesktopButton.TabIndex = 0;
                // The caption is still empty here; the ButtonCaption setter updates the text once
                // the stored value is loaded.
                DesktopButton.Text = ButtonCaption;
                Controls.Add(DesktopButton);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (IsDesktop)
            {
                DesktopButton.Dispose();
            }
        }

        [Autodesk.Map.IM.Data.Tools.DbSerializable("TrueValue")]
        [Description("DescriptionButtonCaption")]
        [Category("Specific")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "TRUEVALUE")]
        public string ButtonCaption
        {
            get => mButtonCaption;
            set
            {
                mButtonCaption = value;
                if (IsDesktop)
                {
                    // Keeps the live desktop button in step with the caption; off the desktop only
                    // the field changes and OnTBRender reads it.
                    DesktopButton.Text = value;
                }
            }
        }

        [Autodesk.Map.IM.Data.Tools.DbSerializable("Formula")]
        [Category("Specific")]
        [Description("DescriptionScriptCode")]
        [ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ScriptButtonEditor", typeof(UITypeEditor))]
        public string ScriptCode
        {
            get => mScriptCode;
            set => mScriptCode = value;
        }

        [Autodesk.Map.IM.Data.Tools.DbSerializable("Script_Id")]
        [Browsable(false)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "SCRIPT_ID")]
        public string ScriptId
        {
            get => mScriptId;
            set => mScriptId = value;
        }

        /// <summary>
        /// ToolTipText, NextControl and GroupLocked are redeclared only to hide them from the
        /// property grid; each still reads and writes the base value.
        /// </summary>
        [Browsable(false)]
        public new string ToolTipText
        {
            get => base.ToolTipText;
            set => base.ToolTipText = value;
        }

        [Browsable(false)]
        public new string NextControl
        {
            get => base.NextControl;
            set => base.NextControl = value;
        }

        [Browsable(false)]
        public new string GroupLocked
        {
            get => base.GroupLocked;
            set => base.GroupLocked = value;
        }

        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);
            EnableCaptionSupport = false;
            EnableGridSupport = true;
            EnableWebSupport = true;
        }

        protected override void OnTBDesignTimeInit(EventArgs e)
        {
            base.OnTBDesignTimeInit(e);
            // A separate, disabled button is used in the designer so clicks there cannot run the
            // script; OnTBDesignTimePropertyChanged refreshes its caption.
            newButton = new System.Windows.Forms.Button();
            base.DesignTimeControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            base.DesignTimeControl.Controls.Add(newButton);
            newButton.Dock = System.Windows.Forms.DockStyle.Fill;
            newButton.BackColor = System.Drawing.SystemColors.Control;
            newButton.Text = ButtonCaption;
            newButton.Enabled = false;
        }

        protected override void OnTBDesignTimePropertyChanged(EventArgs e)
        {
            base.OnTBDesignTimePropertyChanged(e);
            newButton.Text = ButtonCaption;
        }

        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);
            // ScriptClass may still be null after this call, hence the check; when present, the
            // script is given this control as its Control.
            Tools.CreateButtonScriptingClass(this, false);
            if (ScriptClass != null)
            {
                ScriptClass.Control = this;
            }
        }

        private void WebButton_Execute(object sender, WebEventArgs e)
        {
            // Web clicks reuse the desktop handler with null EventArgs, which is harmless because
            // the handler never reads e.
            DesktopButton_Click(System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(sender), null);
        }

        private void DesktopButton_Click(object sender, EventArgs e)
        {
            // With no script class a click does nothing.
            if (ScriptClass != null)
            {
                try
                {
                    ScriptClass.Button_Click();
                }
                catch (System.Exception ex)
                {
                    // The exception is swallowed: its message, read through the Visual Basic error
                    // object, is shown in a message box, and the error state is then cleared.
                    ProjectData.SetProjectError(ex);
                    this.Application.MessageBox(Information.Err().Description);
                    ProjectData.ClearProjectError();
                }
            }
        }

        protected override void OnTBRender(RenderEventArgs e)
        {
            checked
            {
                base.OnTBRender(e);
                Autodesk.Map.IM.Forms.Web.Stream stream = e.Stream;
                // Absolute position is the control's offset plus the render origin; for example,
                // Left 10 with e.x 5 gives left:15px.
                string positionStyle = "position:absolute; left:" + Conversions.ToString(Left + e.x) + "px; top:" + Conversions.ToString(Top + e.y) + "px; height:" + Conversions.ToString(Height) + "px;";
                int width = Width;
                // In grid mode the position and height are dropped so the grid lays the button
                // out, but the width is still emitted.
                if (Dialog.GridMode)
                {
                    positionStyle = "";
                }
                stream.Append("<input type    = 'button' \r\n");
                stream.Append("     style   = '" + positionStyle + " Width:" + Conversions.ToString(width) + "px;font-family:arial; font-size:xx-small;z-index:1000;'\r\n");
                stream.Append("       name    = '" + base.Guid + "'\r\n");
                // The caption is HTML-encoded because it sits inside a single-quoted attribute.
                stream.Append("       value   = '" + Autodesk.Map.IM.Forms.Tools.ToHtml(ButtonCaption) + "'\r\n");
                // Fire receives the web event's Guid, which is how a browser click reaches
                // WebButton_Execute.
                stream.Append("       onclick = \"javascript:Fire('" + WebButton.Guid + "')\"\r\n");
                stream.Append(">\r\n");
            }
        }

        public override bool HasTabStop => false;

        public override string DisplayValue => "";

        internal FormulaScripting ScriptClass
        {
            get => mScriptClass;
            set => mScriptClass = value;
        }

        protected override void OnTBPropertiesLoaded(EventArgs e)
        {
            base.OnTBPropertiesLoaded(e);
            // The stored id and the inline text go to Tools.LoadScriptCode, which supplies the
            // ScriptCode used from then on.
            ScriptCode = Tools.LoadScriptCode(Dialog.Connection, ScriptId, ScriptCode);
        }

        protected override void OnTBPropertiesSaving(EventArgs e)
        {
            checked
            {
                base.OnTBPropertiesSaving(e);
                // Keeps the full text so OnTBPropertiesSaved can restore it after ScriptCode is
                // cut to 4000 characters for the record.
                mScriptCodeBuffer = ScriptCode;
                if (ScriptCode.Length > 4000)
                {
                    mScriptCodeBuffer = ScriptCode;
                    // A new script gets a fresh id; an existing one has its old chunk rows deleted
                    // so stale or surplus rows do not remain.
                    if (Operators.CompareString(ScriptId, "", TextCompare: false) == 0)
                    {
                        ScriptId = System.Guid.NewGuid().ToString();
                    }
                    else
                    {
                        Dialog.ConnectionTools.ExecuteNonQuery("delete from TB_GN_DIALOG_SCRIPTCODE where SCRIPT_ID=:p1", ScriptId);
                    }
                    string text = "";
                    string sValue = "";
                    int orderIndex = 0;
                    Autodesk.Map.IM.Data.Tools.RecordWriter recordWriter = new Autodesk.Map.IM.Data.Tools.RecordWriter(Dialog.Connection, "TB_GN_DIALOG_SCRIPTCODE");
                    // Mid is 1-based, so position 4001 starts the remainder after the first 4000
                    // characters that stay inline.
                    text = Strings.Mid(ScriptCode, 4001);
                    ScriptCode = Strings.Left(ScriptCode, 4000);
                    // Each pass writes at most 4000 characters with an increasing ORDER_INDEX. For
                    // example, 9500 characters leave 4000 inline, then rows 1 and 2 hold 4000 and
                    // 1500.
                    while (Operators.CompareString(text, "", TextCompare: false) != 0)
                    {
                        sValue = "";
                        if (text.Length > 4000)
                        {
                            sValue = Strings.Mid(text, 4001);
                            text = Strings.Left(text, 4000);
                        }
                        orderIndex++;
                        recordWriter.Clear();
                        recordWriter.Write("ID", System.Guid.NewGuid().ToString());
                        recordWriter.Write("DIALOG_ID", Dialog.Id);
                        recordWriter.Write("SCRIPT_ID", ScriptId);
                        recordWriter.Write("ScriptCode", text);
                        recordWriter.Write("ORDER_INDEX", orderIndex);
                        recordWriter.Insert();
                        text = sValue;
                    }
                }
                else
                {
                    // A non-empty id means earlier saves wrote chunk rows; short code no longer
                    // needs them, so they are deleted and the id is cleared.
                    if (Operators.CompareString(ScriptId, "", TextCompare: false) > 0)
                    {
                        Dialog.ConnectionTools.ExecuteNonQuery("delete from TB_GN_DIALOG_SCRIPTCODE where SCRIPT_ID=:p1", ScriptId);
                    }
                    ScriptId = "";
                }
            }
        }

        protected override void OnTBPropertiesSaved(EventArgs e)
        {
            base.OnTBPropertiesSaved(e);
            // Restores the untruncated script so the control keeps working with the full code
            // after the record is written.
            ScriptCode = mScriptCodeBuffer;
        }

        internal override void AddDatabaseEntry()
        {
            // Creates the backing control under a random Guid name, attaches it to the dialog and
            // adopts its ID as this control's Id.
            Autodesk.Map.IM.Data.Doc.Forms.ScriptButtonControl dataDocFormsControl = new Autodesk.Map.IM.Data.Doc.Forms.ScriptButtonControl(Dialog.DataDocFormsDialog)
            {
                Name = System.Guid.NewGuid().ToString()
            };
            Dialog.DataDocFormsDialog.Controls.Add(dataDocFormsControl);
            mDataDocFormsControl = dataDocFormsControl;
            base.Id = dataDocFormsControl.ID;
        }

        public System.Windows.Forms.Button DesktopControl
        {
            get
            {
                // DesktopCheck runs before the button is returned; off the desktop the field is
                // null.
                DesktopCheck();
                return DesktopButton;
            }
        }
    }
}
