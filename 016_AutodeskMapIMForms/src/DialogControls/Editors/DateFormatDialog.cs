/*
 * Offers a fixed set of .NET date format strings for a text box control, each shown with a preview
 * of the current time, and stores the chosen one in the control's DateFormat. Init must run first.
 * It records the target control that OK and help rely on, fills the list, then shows the form
 * modally, so it returns only after the dialog closes.
 */
using Autodesk.Map.IM.Forms.My.Resources;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

[DesignerGenerated]
internal partial class DateFormatDialog : System.Windows.Forms.Form
{
    private TextBox mCtrlItem;
    public DateFormatDialog()
    {
        // F1 is routed to the same help page as the Help button.
        base.HelpRequested += new HelpEventHandler(DateFormatDialog_HelpRequested);
        InitializeComponent();
    }

    private void ButtonOK_Click(object sender, EventArgs e)
    {
        // Items are KeyValueItem pairs whose key is the format string. Cancelling leaves
        // DateFormat untouched.
        KeyValueItem keyValueItem = (KeyValueItem)ListFormat.SelectedItem;
        mCtrlItem.DateFormat = keyValueItem.Key;
        Close();
    }

    private void ButtonCancel_Click(object sender, EventArgs e)
    { Close(); }

    private void ListFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
        TextValue.Text = ListFormat.Text;
    }

    private void ButtonHelp_Click(object sender, EventArgs e)
    { ShowHelp(); }

    private void DateFormatDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
    { ShowHelp(); }

    private void ShowHelp()
    { mCtrlItem.Dialog.ApplicationObject.ShowHelp(Resources.Help_DateFormatDialog); }

    public void Init(TextBox value)
    {
        mCtrlItem = value;
        mCtrlItem.Dialog.Document.LocateForm(this, false);
        DateTime now = DateTime.Now;
        ListFormat.Items.Clear();
        // All previews are formatted from one captured time, so every entry shows the same moment;
        // "yyyy", for example, shows only the four-digit year.
        ListFormat.Items.Add(new KeyValueItem("g", now.ToString("g")));
        ListFormat.Items.Add(new KeyValueItem("G", now.ToString("G")));
        ListFormat.Items.Add(new KeyValueItem("f", now.ToString("f")));
        ListFormat.Items.Add(new KeyValueItem("F", now.ToString("F")));
        ListFormat.Items.Add(new KeyValueItem("D", now.ToString("D")));
        ListFormat.Items.Add(new KeyValueItem("d", now.ToString("d")));
        ListFormat.Items.Add(new KeyValueItem("t", now.ToString("t")));
        ListFormat.Items.Add(new KeyValueItem("T", now.ToString("T")));
        ListFormat.Items.Add(new KeyValueItem("yyyy", now.ToString("yyyy")));
        ListFormat.SelectedIndex = 0;

        ShowDialog();
    }
}
