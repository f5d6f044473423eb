/*
 * Code half of the group-suspend dialog, doing for a Control's GroupSuspend what the locked-groups
 * dialog does for GroupLocked. Init ticks the TB_USERGROUP names already listed and shows the form
 * modally. OK stores the ticked names, each trimmed, upper-cased and followed by a semicolon.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.My.Resources;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    partial class GroupSuspendDialog
    {
        /// <summary>
        /// Set by Init and needed by OK and help, so Init must be called before the form is used.
        /// </summary>
        private Control mCtrlItem;

        public void Init(Control value)
        {
            mCtrlItem = value;
            mCtrlItem.Dialog.Document.LocateForm(this, false);

            // Prefixed so the first stored name also matches as ";NAME;": "GIS;" becomes ";GIS;",
            // which contains ";GIS;".
            string s = ";" + mCtrlItem.GroupSuspend;
            string t;
            RecordReader r = new RecordReader((Autodesk.Map.IM.Data.Provider.Connection)mCtrlItem.Dialog.ApplicationObject.Connection);

            ListGroups.Items.Clear();

            r.Open("select name from TB_USERGROUP order by NAME");

            while (r.Read())
            {
                t = r.StrValue("name"); // loosest data type so be sure to get a new string not an object reference
                t = ";" + t.Trim().ToUpper() + ";";
                if (s.Contains(t))
                    ListGroups.Items.Add(r.StrValue("name"), true);
                else
                    ListGroups.Items.Add(r.StrValue("name"), false);
            }

            this.ShowDialog();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            int i;
            string s = "";

            for (i = 0; i <= ListGroups.Items.Count - 1; i++)
            {
                if (ListGroups.GetItemChecked(i))
                    s = s + ListGroups.Items[i].ToString().Trim().ToUpper() + ";";
            }

            // Set before Close so the caller reads the new value once ShowDialog in Init returns;
            // Cancel leaves it untouched.
            mCtrlItem.GroupSuspend = s;
            this.Close();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void GroupSuspendDialog_HelpRequested(Object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }
        private void ShowHelp()
        {
            mCtrlItem.Application.ShowHelp(Autodesk.Map.IM.Forms.My.Resources.Resources.Help_GroupSuspendDialog);
        }
    }
}
