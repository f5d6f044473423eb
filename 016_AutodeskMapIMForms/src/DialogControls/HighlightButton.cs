/*
 * Adds a dialog button that highlights one map feature, chosen by an id that is read at click
 * time. On the desktop it wraps a WinForms button. On the web it writes an HTML input whose
 * onclick fires a WebEvent. Both paths end in ButtonHighlight_Click. That handler takes the
 * feature id from the dialog control named by DetailFieldName. When DetailFilter is not blank, it
 * takes the id from the result of that SQL instead. Failures are shown to the user in message
 * boxes and are not passed on to the caller.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImageResources.Desktop;
using System;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using Button = System.Windows.Forms.Button;
using BorderStyle = System.Windows.Forms.BorderStyle;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Autodesk.Map.IM.Forms.DialogControls.Editors;
using Autodesk.Map.IM.Forms.My.Resources;
using DockStyle = System.Windows.Forms.DockStyle;

namespace Autodesk.Map.IM.Forms.DialogControls;

[DialogControl("OTHER", 73)]
public sealed class HighlightButton : DialogControls.Control
{
    [AccessedThroughProperty("ButtonHighlight")]
    private System.Windows.Forms.Button _ButtonHighlight;

    [AccessedThroughProperty("WebButtonHighlight")]
    private WebEvent _WebButtonHighlight;
    private string mDetailFieldName;
    private string mDetailFilter;

    /// <summary>
    /// The setter moves the Click subscription from the old button to the new one, so
    /// ButtonHighlight_Click stays attached to whichever button is assigned and never fires twice.
    /// </summary>
    private System.Windows.Forms.Button ButtonHighlight
    {
        get { return _ButtonHighlight; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler buttonHighlightClickEventHandler = ButtonHighlight_Click;
            var prev = _ButtonHighlight;
            if (prev != null)
            {
                prev.Click -= buttonHighlightClickEventHandler;
            }

            _ButtonHighlight = value;
            var next = _ButtonHighlight;
            if (next != null)
            {
                next.Click += buttonHighlightClickEventHandler;
            }
        }
    }

    /// <summary>
    /// This works the same way as ButtonHighlight, but for the web event's Execute subscription.
    /// </summary>
    private WebEvent WebButtonHighlight
    {
        get { return _WebButtonHighlight; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            WebEventHandler webButtonHighlightExecuteEventHandler = WebButtonHighlight_Execute;
            var prev = _WebButtonHighlight;
            if (prev != null)
            {
                prev.Execute -= webButtonHighlightExecuteEventHandler;
            }

            _WebButtonHighlight = value;
            var next = _WebButtonHighlight;
            if (next != null)
            {
                next.Execute += webButtonHighlightExecuteEventHandler;
            }
        }
    }

    /// <summary>
    /// The WebEvent is created on every platform because OnTBRender needs its Guid for the onclick
    /// call. The WinForms button exists only on the desktop, so ButtonHighlight is null elsewhere.
    /// </summary>
    public HighlightButton()
    {
        WebButtonHighlight = new WebEvent();
        mDetailFieldName = "";
        mDetailFilter = "";
        if (IsDesktop)
        {
            ButtonHighlight = new System.Windows.Forms.Button();
            ButtonHighlight.Dock = DockStyle.Fill;
            ButtonHighlight.Location = new System.Drawing.Point(0, 0);
            ButtonHighlight.Size = new System.Drawing.Size(200, 80);
            ButtonHighlight.TabIndex = 0;
            ButtonHighlight.Text = "";
            Controls.Add(ButtonHighlight);
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The guard matters because ButtonHighlight is never created outside the desktop.
        if (IsDesktop)
        {
            ButtonHighlight.Dispose();
        }
    }

    /// <summary>
    /// When this SQL is not blank after trimming, it runs at click time with the record's
    /// parameters filled in. Its string result becomes the feature id and replaces the value of the
    /// detail field.
    /// </summary>
    [DbSerializable]
    [System.ComponentModel.Category("Specific")]
    [System.ComponentModel.Description("DescriptionDetailFilterHighlightButton")]
    [ReadOnly(true)]
    [Editor(typeof(SqlEditor), typeof(UITypeEditor))]
    [AttributeValidationRule("TB_GN_CONTROL", "DETAILFILTER")]
    public string DetailFilter
    {
        get
        {
            string result;
            result = mDetailFilter;
            return result;
        }

        set
        {
            mDetailFilter = value;
        }
    }


    /// <summary>
    /// This names another control in the same dialog. The click handler reads that control's Value
    /// as the feature id.
    /// </summary>
    [DbSerializable]
    [System.ComponentModel.Category("Specific")]
    [System.ComponentModel.Description("DescriptionDetailFieldNameHighlightButton")]
    [ReadOnly(true)]
    [Editor(typeof(ColumnNameEditor), typeof(UITypeEditor))]
    [AttributeValidationRule("TB_GN_CONTROL", "DETAILFIELDNAME")]
    public string DetailFieldName
    {
        get
        {
            string result;
            result = mDetailFieldName;
            return result;
        }

        set
        {
            mDetailFieldName = value;
        }
    }


    /// <summary>
    /// This only passes through to the base property and hides it from the property browser.
    /// </summary>
    [Browsable(false)]
    public string NextControl
    {
        get
        {
            string result;
            result = base.NextControl;
            return result;
        }

        set
        {
            base.NextControl = value;
        }
    }

    [Browsable(false)]
    public string GroupLocked
    {
        get
        {
            string result;
            result = base.GroupLocked;
            return result;
        }

        set
        {
            base.GroupLocked = value;
        }
    }

    protected override void OnTBInitSupport(EventArgs e)
    {
        base.OnTBInitSupport(e);
        // Captions are turned off, which is why OnTBRender writes its own caption paragraph.
        EnableCaptionSupport = false;
        EnableGridSupport = true;
        EnableWebSupport = true;
    }

    protected override void OnTBDesignTimeInit(EventArgs e)
    {
        base.OnTBDesignTimeInit(e);
        // At design time a disabled placeholder button with the highlight icon stands in for the
        // real control.
        System.Windows.Forms.Button dummyButton = new System.Windows.Forms.Button();
        DesignTimeControl.BorderStyle = BorderStyle.None;
        DesignTimeControl.Controls.Add(dummyButton);
        dummyButton.Dock = DockStyle.Fill;
        dummyButton.BackColor = System.Drawing.SystemColors.Control;
        dummyButton.Image = IconAsImage.ImgHighlight;
        dummyButton.Text = "";
        dummyButton.Enabled = false;
    }

    protected override void OnTBInit(EventArgs e)
    {
        base.OnTBInit(e);
        if (IsDesktop)
        {
            ButtonHighlight.Image = IconAsImage.ImgHighlight;
        }
    }

    private void WebButtonHighlight_Execute(object sender, WebEventArgs e)
    {
        // Web clicks reuse the desktop handler. It is passed null EventArgs, which the handler
        // never reads.
        ButtonHighlight_Click(RuntimeHelpers.GetObjectValue(sender), null);
    }

    private void ButtonHighlight_Click(object sender, EventArgs e)
    {
        try
        {
            if (Dialog.Controls.Contains(DetailFieldName))
            {
                // Only one feature is ever highlighted per click.
                long[] fids = new long[1];
                string fid = Dialog.Controls[DetailFieldName].Value;
                // A result greater than 0 when compared with "" means the trimmed filter has any
                // text at all.
                if (Operators.CompareString(DetailFilter.Trim(), "", TextCompare: false) > 0)
                {
                    string sql = DetailFilter;
                    sql = Forms.Tools.ReplaceSqlParameter(sql, Dialog.Record.Row);
                    try
                    {
                        // If the query fails, the error is shown and the value from the detail
                        // field is kept as the id.
                        fid = Dialog.ConnectionTools.StrValue(sql);
                    }
                    catch (System.Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Dialog.ApplicationObject.MessageBox(My.Resources.Resources.msgError + Information.Err().Description);
                        ProjectData.ClearProjectError();
                    }
                }

                if (Operators.CompareString(fid, "", TextCompare: false) == 0)
                {
                    // An empty id becomes "0", so the conversion below always has a number to
                    // read.
                    fid = "0";
                }

                try
                {
                    // Val reads the leading number and Round rounds it to a whole id. For example,
                    // "12.6" gives 13 and "abc" gives 0. The checked cast throws on values too
                    // large for a long, and that error lands in the catch below as "no feature
                    // found".
                    fids[0] = checked((long)Math.Round(Conversion.Val(fid)));
                    FeatureList fl = new FeatureList(Dialog.Connection, fids, true);
                    Dialog.Document.Map.HighlightFeatures(fl, Map.MapLogic.HighlightModes.Highlight, true);
                }
                catch (System.Exception projectError)
                {
                    // Any failure to build the list or to highlight is reported as no feature for
                    // this id.
                    ProjectData.SetProjectError(projectError);
                    Dialog.ApplicationObject.MessageBox(string.Format(My.Resources.Resources.NoFeatureFoundForFid, fid));
                    ProjectData.ClearProjectError();
                }
            }
            else
            {
                Dialog.ApplicationObject.MessageBox(My.Resources.Resources.msgDetailFieldNameNotExist);
            }
        }
        catch (System.Exception ex)
        {
            ProjectData.SetProjectError(ex);
            Dialog.ApplicationObject.MessageBox(My.Resources.Resources.msgError + Information.Err().Description);
            ProjectData.ClearProjectError();
        }
    }

    /// <summary>
    /// Writes HTML only in View mode; other modes add nothing. In grid mode the caption is left out
    /// and the button is not positioned.
    /// </summary>
    protected override void OnTBRender(RenderEventArgs e)
    {
        base.OnTBRender(e);
        Stream s = e.Stream;
        string style;
        switch (Dialog.Mode)
        {
            case DialogMode.View:
                if (!Dialog.GridMode)
                {
                    s.Append("<p \r\n");
                    // The caption paragraph starts at the page's left edge and is right-aligned.
                    // Its width is Left + e.x - 5, so the text ends 5px before the button. For
                    // example, Left 100 and e.x 20 give a width of 115px.
                    s.Append("       style   = 'position:absolute; left:0px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(Left + e.x - 5) + "px; font-family:verdana,arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
                    s.Append(Forms.Tools.ToHtml(Caption) + "\r\n");
                    s.Append("</p>\r\n");
                }

                int width = Width;
                style = "position:absolute; left:" + Conversions.ToString(Left + e.x) + "px; top:" + Conversions.ToString(Top + e.y) + "px; height:" + Conversions.ToString(Height) + "px;";
                // In grid mode the position is dropped so that the input flows inside its grid
                // cell. Only the width remains.
                if (Dialog.GridMode)
                {
                    style = "";
                }

                s.Append("<input type    = 'button' \r\n");
                s.Append("     style   = '" + style + " width:" + Conversions.ToString(width) + "px;font-family:arial; font-size:xx-small;z-index:1000;'\r\n");
                s.Append("       name    = '" + Guid + "'\r\n");
                s.Append("       value   = 'H'\r\n");
                // Fire is given the WebEvent's Guid, which brings the click back to
                // WebButtonHighlight_Execute.
                s.Append("       onclick = \"javascript:Fire('" + WebButtonHighlight.Guid + "')\"\r\n");
                s.Append(">\r\n");
                break;
        }
    }

    public override bool HasTabStop
    {
        get
        {
            bool result;
            result = false;
            return result;
        }
    }

    /// <summary>
    /// The button carries no value of its own, so it always shows as empty.
    /// </summary>
    public override string DisplayValue
    {
        get
        {
            string result;
            result = "";
            return result;
        }
    }

    /// <summary>
    /// This creates the stored control record with a fresh GUID as its name and adds it to the
    /// dialog's data document. The control then takes over that record's ID.
    /// </summary>
    internal override void AddDatabaseEntry()
    {
        HighlightButtonControl dd = new HighlightButtonControl(Dialog.DataDocFormsDialog);
        dd.Name = System.Guid.NewGuid().ToString();
        Dialog.DataDocFormsDialog.Controls.Add(dd);
        mDataDocFormsControl = dd;
        Id = dd.ID;
    }

    public System.Windows.Forms.Button DesktopControl
    {
        get
        {
            // DesktopCheck runs first because ButtonHighlight is null outside the desktop.
            DesktopCheck();
            return ButtonHighlight;
        }
    }
}
