/*
 * Places a button on a form dialog that opens the record referenced by a FID held in another
 * control of the same dialog. A click, made directly on the desktop or through WebJumpTo on the
 * web, runs ButtonJumpTo_Click. That handler reads the value of the control named by
 * MasterFieldName and looks up the feature class of that FID in TB_UFID and TB_DICTIONARY. It then
 * asks the document to open that class's dialog filtered to the FID. OnTBRender produces the
 * matching HTML button for web dialogs, and AddDatabaseEntry creates the persisted definition
 * record.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    [DialogControl("REF", 22)]
    public sealed class FidReference : Control
    {
        /// <summary>
        /// Desktop button, created only when IsDesktop is true, so it is null in web use.
        /// </summary>
        private System.Windows.Forms.Button _ButtonJumpTo;

        /// <summary>
        /// Name of the dialog control holding the FID to jump to; when empty, a click does nothing.
        /// </summary>
        private string mMasterFieldName;

        /// <summary>
        /// Web click source whose Guid goes into the rendered onclick and whose Execute event leads
        /// to WebJumpTo_Execute.
        /// </summary>
        private Events.WebEvent _WebJumpTo;

        private System.Windows.Forms.Button ButtonJumpTo
        {
            get { return _ButtonJumpTo; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Moves the click subscription from the old button to the new one, so a replaced
                // button is no longer wired.
                var eh = new EventHandler(this.ButtonJumpTo_Click);
                var button = _ButtonJumpTo;
                if (button != null)
                    button.Click -= eh;
                _ButtonJumpTo = value;
                button = _ButtonJumpTo;
                if (button != null)
                    button.Click += eh;
            }
        }

        public FidReference()
        {
            mMasterFieldName = "";
            WebJumpTo = new Events.WebEvent();
            // Only desktop dialogs get a WinForms child; web dialogs render HTML instead.
            if (IsDesktop)
            {
                ButtonJumpTo = new System.Windows.Forms.Button
                {
                    Dock = DockStyle.Fill,
                    Location = new Point((int)0f, (int)0f),
                    Size = new Size((int)200f, (int)80f),
                    TabIndex = 0
                };
                ButtonJumpTo.Text = "...";
                Controls.Add(ButtonJumpTo);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (IsDesktop)
                this.ButtonJumpTo.Dispose();
            
        }

        [DbSerializable]
        [Category("Specific")]
        [Description("DescriptionMasterFieldName")]
        [ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ColumnNameEditor", typeof(UITypeEditor))]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "MASTERFIELDNAME")]
        public string MasterFieldName
        {
            get
            {
                var result = mMasterFieldName;
                return result;
            }
            set
            {
                mMasterFieldName = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid for this control; the value still passes through to the
        /// base.
        /// </summary>
        [Browsable(false)]
        public new string ToolTipText
        {
            get { return base.ToolTipText; }
            set { base.ToolTipText = value; }
        }

        [Browsable(false)]
        public new string NextControl
        {
            get { return base.NextControl; }
            set { base.NextControl = value; }
        }

        [Browsable(false)]
        public new string GroupLocked
        {
            get { return base.GroupLocked; }
            set { base.GroupLocked = value; }
        }

        private Events.WebEvent WebJumpTo
        {
            get { return _WebJumpTo; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same swap as ButtonJumpTo: replacing the web event moves the Execute
                // subscription to the new instance.
                WebEventHandler eh = WebJumpTo_Execute;
                var ev = _WebJumpTo;
                if (ev != null)
                    ev.Execute -= eh;
                _WebJumpTo = value;
                ev = _WebJumpTo;
                if (ev != null)
                    ev.Execute += eh;
            }
        }

        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);
            // Caption support is on here, along with grid and web support.
            EnableCaptionSupport = true;
            EnableGridSupport = true;
            EnableWebSupport = true;
        }

        /// <summary>
        /// Designer preview: a disabled "..." button filling the design surface, so it cannot be
        /// clicked while editing.
        /// </summary>
        protected override void OnTBDesignTimeInit(EventArgs e)
        {
            base.OnTBDesignTimeInit(e);
            var mybutton = new System.Windows.Forms.Button();
            DesignTimeControl.BorderStyle = BorderStyle.None;
            DesignTimeControl.Controls.Add(mybutton);
            mybutton.Dock = DockStyle.Fill;
            mybutton.BackColor = SystemColors.Control;
            mybutton.Text = "...";
            mybutton.Enabled = false;
        }

        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);
        }

        private void WebJumpTo_Execute(object sender, WebEventArgs e)
        {
            // Web clicks reuse the desktop handler with null EventArgs, which ButtonJumpTo_Click
            // does not read.
            ButtonJumpTo_Click(RuntimeHelpers.GetObjectValue(sender), null);
        }

        private void ButtonJumpTo_Click(object sender, EventArgs e)
        {
            // The jump is made only for an existing record. In AddNew, GlobalUpdate and NoRecord modes
            // a click does nothing.
            switch (Dialog.Mode)
            {
                case DialogMode.AddNew:
                case DialogMode.GlobalUpdate:
                case DialogMode.NoRecord:
                    break;
                default:
                    {
                        // Both a non-empty MasterFieldName and a matching control are needed;
                        // otherwise the click ends without a jump.
                        if (string.Compare(MasterFieldName, "") != 0 && Dialog.Controls.Contains(MasterFieldName))
                        {
                            string fidText;
                            // Every branch except Image builds the same text, ColumnValue
                            // concatenated with "", which gives "" for a null value; an Image
                            // column always yields "" and so never jumps.
                            switch (Dialog.Controls[MasterFieldName].ColumnDefinition.Type)
                            {
                                case DataType.Number:
                                    fidText = Conversions.ToString(Operators.ConcatenateObject(Dialog.Controls[MasterFieldName].ColumnValue, ""));
                                    break;
                                case DataType.Image:
                                    fidText = "";
                                    break;
                                case DataType.Int:
                                case DataType.Long:
                                case DataType.Short:
                                    fidText = Conversions.ToString(Operators.ConcatenateObject(Dialog.Controls[MasterFieldName].ColumnValue, ""));
                                    break;
                                default:
                                    fidText = Conversions.ToString(Operators.ConcatenateObject(Dialog.Controls[MasterFieldName].ColumnValue, ""));
                                    break;
                            }

                            // An empty value ends the click before any query runs.
                            if (string.Compare(fidText, "") <= 0)
                            {
                                break;
                            }
                            // Non-numeric text is blanked, and Val("") is 0, so the lookup then
                            // runs for FID 0.
                            if (!Information.IsNumeric(fidText))
                            {
                                fidText = "";
                            }
                            // Val parses the text and Math.Round makes it whole; checked throws
                            // OverflowException outside the long range. Example: "1234" gives fid
                            // 1234.
                            long fid = checked((long)Math.Round(Conversion.Val(fidText)));
                            // The FID is bound as parameter :p1, and the result is the
                            // F_CLASS_NAME whose class id matches that FID's row in TB_UFID.
                            string featureClassName = Dialog.Document.ConnectionTools.StrValue("Select TB_DICTIONARY.F_CLASS_NAME from TB_UFID, TB_DICTIONARY where  TB_UFID.f_class_id=TB_DICTIONARY.f_class_id and TB_UFID.fid=:p1", "", new object[]
                            {
                                fid
                            });
                            // The filter uses the text form, for example FID=1234, not the rounded
                            // number.
                            Dialog.Document.OpenDialog(featureClassName, "FID=" + fidText);
                        }

                        break;
                    }
            }
        }

        protected override void OnTBRender(RenderEventArgs e)
        {
            base.OnTBRender(e);
            Stream stream = e.Stream;
            switch (Dialog.Mode)
            {
                // NoRecord emits no HTML, so the button is absent from the web page.
                case DialogMode.NoRecord:
                    break;
                default:
                    {
                        if (!Dialog.GridMode)
                        {
                            stream.Append("<p \r\n");
                            // Outside grid mode, the caption is a right-aligned paragraph ending
                            // 5px before the button. Example: Left 120 and e.x 10 give a width of
                            // 125 and a button left of 130.
                            stream.Append("       style   = 'position:absolute; left:0px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(Left + e.x - 5) + "px; font-family:verdana,arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
                            stream.Append(Autodesk.Map.IM.Forms.Tools.ToHtml(Caption) + "\r\n");
                            stream.Append("</p>\r\n");
                        }

                        int buttonWidth = Width;
                        // Position is offset by e.x and e.y; in grid mode the style is cleared so
                        // the grid cell places the button.
                        string style = "position:absolute; left:" + Conversions.ToString(Left + e.x) + "px; top:" + Conversions.ToString(Top + e.y) + "px; height:" + Conversions.ToString(Height) + "px;";
                        if (Dialog.GridMode)
                        {
                            style = "";
                        }
                        stream.Append("<input type    = 'button' \r\n");
                        stream.Append("     style   = '" + style + " width:" + Conversions.ToString(buttonWidth) + "px;font-family:arial; font-size:xx-small;z-index:1000;'\r\n");
                        // name carries the control's Guid, while onclick fires WebJumpTo's Guid,
                        // which leads back to ButtonJumpTo_Click.
                        stream.Append("       name    = '" + Guid + "'\r\n");
                        stream.Append("       value   = '...'\r\n");
                        stream.Append("       onclick = \"javascript:Fire('" + WebJumpTo.Guid + "')\"\r\n");
                        stream.Append(">\r\n");
                        break;
                    }
            }
        }

        public override string DisplayValue => "";

        internal override void AddDatabaseEntry()
        {
            // Creates the persisted definition for a new control: a FidReferenceControl named with
            // a fresh GUID is added to the dialog definition and kept as mDataDocFormsControl, and
            // its ID becomes this control's Id.
            var FidReferenceControl = new FidReferenceControl(Dialog.DataDocFormsDialog);
            FidReferenceControl.Name = System.Guid.NewGuid().ToString();
            Dialog.DataDocFormsDialog.Controls.Add(FidReferenceControl);
            mDataDocFormsControl = FidReferenceControl;
            Id = FidReferenceControl.ID;
        }

        /// <exclude />
        /// <summary>
        /// Access to the execution reference of a GUI element.
        /// </summary>
        public System.Windows.Forms.Button DesktopControl
        {
            get
            {
                DesktopCheck();
                return ButtonJumpTo;
            }
        }
    }
}
