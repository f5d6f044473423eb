/*
 * Places a button on a form dialog that takes the feature currently selected in the connected map
 * and writes its FID, or a value looked up from that FID, into another control of the same dialog.
 * A desktop click and a web event both end in ButtonFid_Click, which hands ButtonFid_Interaction
 * and ButtonFid_Continue to the application. The interaction step checks the map, tests the
 * feature class against DetailTable and optionally runs DetailFilter, leaving its result in
 * mSelectedValue. The continuation then synchronizes the dialog and copies that value into the
 * control named by DetailFieldName. For web dialogs, OnTBRender emits an HTML button whose click
 * is routed back through the web event.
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
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.My.Resources;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.ImageResources.Desktop;
using Control = Autodesk.Map.IM.Forms.Control;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    [DialogControl("LINK", 43)]
    public sealed class FidButton : Control
    {
        /// <summary>
        /// Desktop button, created only when IsDesktop is true, so it is null in web use; the code
        /// that touches it first checks IsDesktop or calls DesktopCheck.
        /// </summary>
        private System.Windows.Forms.Button _ButtonFid;

        /// <summary>
        /// Web click source: its Guid is written into the rendered onclick so the page can fire it,
        /// and its Execute event is wired to WebButtonFid_Execute.
        /// </summary>
        private Events.WebEvent _WebButtonFid;

        /// <summary>
        /// Name of the dialog control that receives the selected value in ButtonFid_Syncronize.
        /// </summary>
        private string mDetailFieldName;

        /// <summary>
        /// SQL run after a feature is accepted, with each {Fid}, {FID} or {fid} replaced by the
        /// FID; when it is blank, the FID itself is the value written.
        /// </summary>
        private string mDetailFilter;

        /// <summary>
        /// Allowed feature classes: either one class name, or names each wrapped in braces such as
        /// {PIPE}{VALVE}.
        /// </summary>
        private string mDetailTable;

        /// <summary>
        /// Value handed from the interaction step to the synchronize step; empty means there is
        /// nothing to write.
        /// </summary>
        private string mSelectedValue;

        private System.Windows.Forms.Button ButtonFid
        {
            get { return _ButtonFid; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Detaches the click handler from the previous button and attaches it to the new
                // one, so assigning another button moves the subscription instead of leaving both
                // wired; removing with a fresh delegate works because delegates compare by target
                // and method.
                var eh = new EventHandler(this.ButtonFid_Click);
                var button = _ButtonFid;
                if (button != null)
                    button.Click -= eh;
                _ButtonFid = value;
                button = _ButtonFid;
                if (button != null)
                    button.Click += eh;
            }
        }

        private Events.WebEvent WebButtonFid
        {
            get { return _WebButtonFid; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same swap as ButtonFid: replacing the web event moves the Execute subscription
                // to the new instance.
                WebEventHandler eh = WebButtonFid_Execute;
                var ev = _WebButtonFid;
                if (ev != null)
                    ev.Execute -= eh;
                _WebButtonFid = value;
                ev = _WebButtonFid;
                if (ev != null)
                    ev.Execute += eh;
            }
        }

        public FidButton()
        {
            WebButtonFid = new Events.WebEvent();
            mDetailFieldName = "";
            mDetailFilter = "";
            mDetailTable = "";
            mSelectedValue = "";
            // Only desktop dialogs get a real WinForms child; web dialogs get HTML from OnTBRender
            // instead.
            if (IsDesktop)
            {
                ButtonFid = new System.Windows.Forms.Button
                {
                    Dock = DockStyle.Fill,
                    Location = new Point((int)0f, (int)0f),
                    Size = new Size((int)200f, (int)80f),
                    TabIndex = 0
                };
                ButtonFid.Text = "";
                Controls.Add(ButtonFid);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The desktop button exists only when IsDesktop, so only then is it disposed.
            if (IsDesktop)
                this.ButtonFid.Dispose();
            
        }

        [DbSerializable]
        [Category("Specific")]
        [Description("DescriptionDetailFilterFidButton")]
        [ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.SqlEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILFILTER")]
        public string DetailFilter
        {
            get
            {
                var result = mDetailFilter;
                return result;
            }
            set
            {
                mDetailFilter = value;
            }
        }

        [DbSerializable]
        [Category("Specific")]
        [Description("DescriptionDetailTableFidButton")]
        [ReadOnly(false)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.TableNameEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILTABLE")]
        public string DetailTable
        {
            get
            {
                var result = mDetailTable;
                return result;
            }
            set
            {
                mDetailTable = value;
            }
        }

        [DbSerializable]
        [Category("Specific")]
        [Description("DescriptionDetailFieldNameFidButton")]
        [ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ColumnNameEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILFIELDNAME")]
        public string DetailFieldName
        {
            get
            {
                var result = mDetailFieldName;
                return result;
            }
            set
            {
                mDetailFieldName = value;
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

        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);
            // The button has no caption cell of its own but takes part in grid layout and web
            // rendering.
            EnableCaptionSupport = false;
            EnableGridSupport = true;
            EnableWebSupport = true;
        }

        /// <summary>
        /// Designer preview: a disabled placeholder button labelled F that fills the design
        /// surface, so it cannot be clicked while the form is being edited.
        /// </summary>
        protected override void OnTBDesignTimeInit(EventArgs e)
        {
            base.OnTBDesignTimeInit(e);
            var mybutton = new System.Windows.Forms.Button();
            DesignTimeControl.BorderStyle = BorderStyle.None;
            DesignTimeControl.Controls.Add(mybutton);
            mybutton.Dock = DockStyle.Fill;
            mybutton.BackColor = SystemColors.Control;
            mybutton.Text = "F";
            mybutton.Enabled = false;
        }

        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);
            // The icon is set at runtime init, and only the desktop button exists to receive it.
            if (IsDesktop)
                ButtonFid.Image = IconAsImage.ImgFid;
        }

        private void WebButtonFid_Execute(object sender, WebEventArgs e)
        {
            // Web clicks reuse the desktop handler; EventArgs is passed as null, which
            // ButtonFid_Click does not read.
            ButtonFid_Click(RuntimeHelpers.GetObjectValue(sender), null);
        }

        private void ButtonFid_Click(object sender, EventArgs e)
        {
            // The two callbacks share state only through mSelectedValue: the interaction fills it
            // and the continuation writes it into the dialog.
            Application.Interaction(ButtonFid_Interaction);
            Application.Continue(ButtonFid_Continue);
        }

        private void ButtonFid_Continue(object sender, InteractionEventArgs e)
        {
            // The control update runs through Dialog.Synchronize rather than directly from the
            // continuation callback.
            Dialog.Synchronize(ButtonFid_Syncronize);
        }

        private void ButtonFid_Syncronize()
        {
            // Nothing to write: no feature was accepted, or an earlier write succeeded and cleared
            // the field; string.Compare returns <= 0 for both empty and null.
            if (string.Compare(mSelectedValue, "") <= 0)
                return;
            if (Dialog.Controls.Contains(DetailFieldName))
            {
                Control control = Dialog.Controls[DetailFieldName];
                // Only database-bound controls can take the value; any other control is reported
                // with the same message as a missing field.
                if (control.SupportsDatabase)
                    try
                    {
                        control.Value = mSelectedValue;
                        // Cleared only after a successful write, so a failed assignment leaves the
                        // value in place.
                        mSelectedValue = "";
                    }
                    catch (System.Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Dialog.ApplicationObject.MessageBox(Resources.msgError + Information.Err().Description);
                        ProjectData.ClearProjectError();
                    }
                else
                {
                    Dialog.ApplicationObject.MessageBox(Resources.msgDetailFieldNameNotExist);
                    return;
                }
            }
            else
                Dialog.ApplicationObject.MessageBox(Resources.msgDetailFieldNameNotExist);
        }

        private void ButtonFid_Interaction(object sender, InteractionEventArgs e)
        {
            // Reset first, so every early return below leaves nothing for the continuation to
            // write.
            mSelectedValue = "";
            if (!Dialog.Document.Map.IsConnected(false))
            {
                Dialog.ApplicationObject.MessageBox(Resources.msgNoDrawingAccessible);
                return;
            }

            // A dialog with no record is switched to its default mode so that the later write has
            // a record to go to.
            if (Dialog.Mode == DialogMode.NoRecord)
            {
                Dialog.Mode = (DialogMode)Dialog.DefaultMode;
            }

            long[] selectedFids;
            try
            {
                // FIDs of the current map selection; any failure here shows a message and aborts
                // with mSelectedValue still empty.
                selectedFids = Dialog.Document.Map.GetFeatures().FIDs;
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Dialog.ApplicationObject.MessageBox(Resources.msgActionAborted);
                ProjectData.ClearProjectError();
                return;
            }

            Dialog.Activate();
            if (selectedFids.Length > 0)
            {
                // Only the first selected feature is used; any further selected features are
                // ignored.
                var featureList = new FeatureList(Dialog.Connection, selectedFids, true);
                Feature feature = featureList[0];
                string allowedClasses;
                // Builds a comma-delimited list so a class name matches only as a whole token.
                // Example: "{Pipe}{Valve}" becomes ",PIPE,,VALVE,", "Pipe" becomes ",PIPE,", and a
                // feature of class valve is searched as ",VALVE," and found.
                if (string.Compare(Strings.Left(DetailTable, 1), "{") == 0)
                {
                    allowedClasses = DetailTable.Replace("{", ",");
                    allowedClasses = allowedClasses.Replace("}", ",");
                    allowedClasses = allowedClasses.ToUpper();
                }
                else
                {
                    allowedClasses = string.Concat(",", DetailTable.ToUpper(), ",");
                }

                // InStr is 1-based and returns 0 when the text is not found, so <= 0 means the
                // class is not in the list; both sides are upper-cased, so the match ignores case.
                if (Strings.InStr(allowedClasses, string.Concat(",", feature.FeatureClass.Name.ToUpper(), ","), CompareMethod.Binary) <= 0)
                {
                    Dialog.ApplicationObject.MessageBox(Resources.msgFeatureClassNotAllowed);
                    return;
                }
                // From here on the FID string is the result unless a DetailFilter lookup replaces
                // it.
                mSelectedValue = Conversions.ToString(feature.FID);
                if (string.Compare(DetailFilter.Trim(), "") <= 0)
                {
                    return;
                }
                // Only these three spellings of the placeholder are substituted. Example: with FID
                // 57, "select NAME from T where FID={FID}" runs as "... FID=57".
                string lookupSql = DetailFilter.Replace("{Fid}", mSelectedValue);
                lookupSql = lookupSql.Replace("{FID}", mSelectedValue);
                lookupSql = lookupSql.Replace("{fid}", mSelectedValue);
                try
                {
                    // On success the query's string value replaces the FID; if it throws, the
                    // message is shown and mSelectedValue keeps the FID string set above.
                    mSelectedValue = Dialog.ConnectionTools.StrValue(lookupSql);
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Dialog.ApplicationObject.MessageBox(Resources.msgError + Information.Err().Description);
                    ProjectData.ClearProjectError();
                }
            }
        }

        protected override void OnTBRender(RenderEventArgs e)
        {
            base.OnTBRender(e);
            Stream stream = e.Stream;
            // NoRecord emits no HTML, so the button is absent from the web page.
            switch (Dialog.Mode)
            {
                case DialogMode.NoRecord:
                    break;
                default:
                    {
                        if (!Dialog.GridMode)
                        {
                            stream.Append("<p \r\n");
                            // Outside grid mode, the caption is drawn as a right-aligned paragraph
                            // from the left edge to 5px before the button. Example: Left 120 and
                            // e.x 10 give a caption width of 125 and a button left of 130.
                            stream.Append("       style   = 'position:absolute; left:0px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(Left + e.x - 5) + "px; font-family:Verdana,arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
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
                        stream.Append("     style   = '" + style + " Width:" + Conversions.ToString(buttonWidth) + ";font-family:arial; font-size:xx-small;z-index:1000;'\r\n");
                        // name carries the control's Guid, while onclick fires the web event's own
                        // Guid, which leads to WebButtonFid_Execute.
                        stream.Append("       name    = '" + Guid + "'\r\n");
                        stream.Append("       value   = 'F'\r\n");
                        stream.Append("       onclick = \"javascript:Fire('" + WebButtonFid.Guid + "')\"\r\n");
                        stream.Append(">\r\n");
                        break;
                    }
            }
        }

        /// <summary>
        /// The button is skipped in the tab order.
        /// </summary>
        public override bool HasTabStop => false;

        public override string DisplayValue => "";

        internal override void AddDatabaseEntry()
        {
            // Creates the persisted definition for a new control: a FidButtonControl named with a
            // fresh GUID is added to the dialog definition and kept as mDataDocFormsControl, and
            // its ID becomes this control's Id.
            var fidButtonControl = new FidButtonControl(Dialog.DataDocFormsDialog);
            fidButtonControl.Name = System.Guid.NewGuid().ToString();
            Dialog.DataDocFormsDialog.Controls.Add(fidButtonControl);
            mDataDocFormsControl = fidButtonControl;
            Id = fidButtonControl.ID;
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
                return ButtonFid;
            }
        }
    }
}
