/*
 * Lists the reports stored in TB_GN_REPORT for one dialog and prints, adds, edits or deletes them
 * through report plug-ins. Init must be called after construction. It stores the Dialog, creates
 * an instance of each ReportPlugIn among the application's plug-ins into mListTypePlugIn keyed by
 * plug-in name, builds the admin menu and calls FillList. FillList reads the report rows and drops
 * three kinds: those filtered for all of the user's groups, those whose type has no loaded plug-in
 * and, for non-admins, those restricted to other groups. It keys each list item by report id.
 * GetPlugIn maps an id back to its plug-in through the row's REPORTTYPE, and Print, edit and
 * remove all depend on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.TbpReader;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Used by Internal only
    /// </summary>
    internal class ReportDialog : ApplicationForm
    {
        /// <summary>
        /// Set only by Init; FillList, GetPlugIn, Print and the menu handlers all read it, so none
        /// of them can run before Init.
        /// </summary>
        private Dialog mDialog;
        /// <summary>
        /// Report plug-ins keyed by PlugIn.Name; FillList lists only rows whose reportType is a key
        /// here, and GetPlugIn looks plug-ins up by the same value.
        /// </summary>
        private Hashtable mListTypePlugIn;
        /// <summary>
        /// Maps each Add drop-down item to its plug-in, so mnuAdd_Click can tell from the sender
        /// which plug-in was chosen.
        /// </summary>
        private Hashtable mListMenuItemPlugIn;
        private ArrayList mListPlugIns;

        private ContextMenuStrip mContextMenu;

        private ToolStripMenuItem _mnuAdd;
        private ToolStripMenuItem _mnuRemove;
        private Button _btnHelp;
        private ToolStripMenuItem _mnuEdit;
        /// <summary>
        /// Names of the report rows that passed the filter and plug-in checks in the last FillList.
        /// </summary>
        private List<string> knownReportTitles;
        private ListBox _ListReports;
        private Panel _PanelButtons;
        private Button _ButtonOK;
        private Button _ButtonCancel;
        private RadioButton _RadioAll;
        private RadioButton _RadioActuellOnly;

        [Obsolete("Use Constructor New(application)! This Constructor is only for Designtime behavior.", true)]
        public ReportDialog() : this(Application.Active)
        {
        }


        /// <summary>
        /// The menu items are created before InitializeComponent. Assigning mnuRemove and mnuEdit
        /// through their properties wires their Click handlers. mnuAdd's setter wires nothing; its
        /// drop-down items get mnuAdd_Click in Init.
        /// </summary>
        public ReportDialog(Application application) : base(application)
        {
            Closing += OptionsDialog_Closing;
            mListTypePlugIn = new Hashtable();
            mListMenuItemPlugIn = new Hashtable();
            mListPlugIns = new ArrayList();
            mContextMenu = new ContextMenuStrip();
            mnuAdd = new ToolStripMenuItem();
            mnuRemove = new ToolStripMenuItem();
            mnuEdit = new ToolStripMenuItem();
            knownReportTitles = new List<string>();
            // Dieser Aufruf ist für den WindowsForm-Designer erforderlich.
            InitializeComponent();
            // Eine beliebige mit "InitializeComponent()" aufgerufene Initialisierung anfügen
            ReLayoutUnderHiPPI();
            // PreInit runs last so that PanelButtons already exists.
            PreInit();
        }

        private ToolStripMenuItem mnuAdd
        {
            get
            {
                return _mnuAdd;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _mnuAdd = value;
            }
        }

        private ToolStripMenuItem mnuRemove
        {
            get
            {
                return _mnuRemove;
            }

            // Detach-then-attach keeps mnuRemove_Click on exactly one menu item whenever the item
            // is replaced.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuRemove_Click;
                ToolStripMenuItem menuItem = _mnuRemove;
                if (menuItem is not null)
                {
                    menuItem.Click -= handler;
                }
                _mnuRemove = value;
                menuItem = _mnuRemove;
                if (menuItem is not null)
                {
                    menuItem.Click += handler;
                }
            }
        }

        internal virtual Button btnHelp
        {
            get
            {
                return _btnHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = btnHelp_Click;
                Button button = _btnHelp;
                if (button is not null)
                {
                    button.Click -= handler;
                }
                _btnHelp = value;
                button = _btnHelp;
                if (button is not null)
                {
                    button.Click += handler;
                }
            }
        }

        private ToolStripMenuItem mnuEdit
        {
            get
            {
                return _mnuEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mnuEdit_Click;
                ToolStripMenuItem menuItem = _mnuEdit;
                if (menuItem is not null)
                {
                    menuItem.Click -= handler;
                }
                _mnuEdit = value;
                menuItem = _mnuEdit;
                if (menuItem is not null)
                {
                    menuItem.Click += handler;
                }
            }
        }

        internal virtual ListBox ListReports
        {
            get
            {
                return _ListReports;
            }

            // Double-clicking a report prints it, the same as OK.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ListReports_DoubleClick;
                ListBox listBox = _ListReports;
                if (listBox is not null)
                {
                    listBox.DoubleClick -= handler;
                }
                _ListReports = value;
                listBox = _ListReports;
                if (listBox is not null)
                {
                    listBox.DoubleClick += handler;
                }
            }
        }

        internal virtual Panel PanelButtons
        {
            get
            {
                return _PanelButtons;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelButtons = value;
            }
        }

        internal virtual Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            // Same detach-then-attach pattern; OK prints the selected report and then closes.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonOK_Click;
                Button button = _ButtonOK;
                if (button is not null)
                {
                    button.Click -= handler;
                }
                _ButtonOK = value;
                button = _ButtonOK;
                if (button is not null)
                {
                    button.Click += handler;
                }
            }
        }

        internal virtual Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonCancel_Click;
                Button button = _ButtonCancel;
                if (button is not null)
                {
                    button.Click -= handler;
                }
                _ButtonCancel = value;
                button = _ButtonCancel;
                if (button is not null)
                {
                    button.Click += handler;
                }
            }
        }

        internal virtual RadioButton RadioAll
        {
            get
            {
                return _RadioAll;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RadioAll = value;
            }
        }

        internal virtual RadioButton RadioActuellOnly
        {
            get
            {
                return _RadioActuellOnly;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _RadioActuellOnly = value;
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ReportDialog));
            ListReports = new ListBox();
            PanelButtons = new Panel();
            ButtonOK = new Button();
            ButtonCancel = new Button();
            RadioActuellOnly = new RadioButton();
            RadioAll = new RadioButton();
            btnHelp = new Button();
            ListReports.AllowDoubleClickEvent = true;
            ListReports.Dock = DockStyle.Fill;
            resources.ApplyResources(ListReports, "ListReports");
            PanelButtons.Controls.Add(ButtonOK);
            PanelButtons.Controls.Add(ButtonCancel);
            PanelButtons.Controls.Add(RadioActuellOnly);
            PanelButtons.Controls.Add(RadioAll);
            PanelButtons.Controls.Add(btnHelp);
            PanelButtons.Dock = DockStyle.Bottom;
            resources.ApplyResources(PanelButtons, "PanelButtons");
            PanelButtons.TabIndex = 1;
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.TabIndex = 1;
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.TabIndex = 2;
            RadioActuellOnly.Checked = true;
            resources.ApplyResources(RadioActuellOnly, "RadioActuellOnly");
            RadioActuellOnly.TabStop = true;
            resources.ApplyResources(RadioAll, "RadioAll");
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.TabIndex = 3;
            ClientSize = new Size(292, 268);
            ContainerName = "btnHelp";
            Controls.Add(ListReports);
            Controls.Add(PanelButtons);
            resources.ApplyResources(this, "$this");
        }



        /// <summary>
        /// Initialisiert den Dialog bevor alle Komponenten geladen wurden
        /// </summary>
        private void PreInit()
        {
            if (IsDesktop)
            {
                // On desktop, the button panel's desktop control gets the system control color.
                PanelButtons.Desktop.BackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// Initialisiert den Dialog bevor alle Komponenten geladen wurden
        /// </summary>
        public void Init(Dialog dialog, bool configMode)
        {
            mDialog = dialog;
            // GridMode switches the default scope from the current record, which
            // InitializeComponent checks, to all records.
            if (mDialog.GridMode)
            {
                RadioAll.Checked = true;
            }

            Text = My.Resources.Resources.sReport;
            // The context menu is built only for admins and attached only when the running product
            // is not the client, so admins on the client get the list without the add, edit and
            // remove menu.
            if (mDialog.ApplicationObject.User.IsAdmin)
            {
                mContextMenu.Items.Add(mnuAdd);
                mContextMenu.Items.Add(mnuEdit);
                mContextMenu.Items.Add(mnuRemove);
                mnuAdd.Text = My.Resources.Resources.sAdd;
                mnuRemove.Text = My.Resources.Resources.sRemove;
                mnuEdit.Text = My.Resources.Resources.sEdit;
                if (Product.Client!=ProductInfo.CurrentlyRunning)
                    Desktop.ContextMenuStrip = mContextMenu;
            }

            mListPlugIns.Clear();
            mListMenuItemPlugIn.Clear();
            foreach (PlugIn p in mDialog.ApplicationObject.AllPlugIns)
            {
                if (p.PlugInType == PlugInType.ReportPlugIn)
                {
                    // typeName is declared outside the try so the error message can include it
                    // when a later step fails.
                    string typeName = "";
                    try
                    {
                        typeName = p.ClassNamespace + "." + p.ClassName;
                        // The cast throws if the created instance is not a ReportPlugIn; the catch
                        // below handles that like any other load failure.
                        var rp = (ReportPlugIn)p.CreateInstance();
                        rp.PlugInInit(mDialog, typeName, p);
                        mListPlugIns.Add(rp);
                        // Hashtable.Add throws on a duplicate key. A second plug-in with the same
                        // name therefore ends in the catch without a menu entry, though it has
                        // already been added to mListPlugIns.
                        mListTypePlugIn.Add(rp.PlugIn.Name, rp);
                        // A CompareString result greater than 0 against "" holds for any non-empty
                        // name, so only named plug-ins get an Add entry.
                        if (mDialog.ApplicationObject.User.IsAdmin &&
                            Operators.CompareString(p.Name, "", false) > 0)
                        {
                            var mnuItem = new ToolStripMenuItem();
                            mnuItem.Text = rp.Text();
                            mnuItem.Click += mnuAdd_Click;
                            mnuAdd.DropDownItems.Add(mnuItem);
                            mListMenuItemPlugIn.Add(mnuItem, rp);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failing plug-in is logged and shown to the user, but the loop
                        // continues and the remaining plug-ins still load.
                        string msg = "PlugIn:" + p.AssemblyName + "\r\n" + "Class:" + p.ClassName + "\r\n" + "TypeName:" +
                              typeName + "\r\n";
                        msg += "\r\n\r\nPlease check your *.tbp File !!\r\n";
                        mDialog.ApplicationObject.LogFile.WriteLine(msg + "\r\n" + ex.Message);
                        mDialog.ApplicationObject.MessageBox(ex.Message);
                    }
                }
            }

            // The first report is selected only when at least one passed the filters, so OK on an
            // empty list prints nothing.
            FillList();
            if (ListReports.Items.Count > 0)
                ListReports.Items.SelectedIndex = 0;
        }


        private void FillList()
        {
            ListReports.Items.Clear();
            knownReportTitles.Clear();
            var rr = new RecordReader(mDialog.Connection);
            var filteredAwayReportTitles = new ArrayList();

            // Vorkonfiguriert einen StandardReport hinzufügen
            if (mDialog.ConnectionTools.LngValue("select count(*) from tb_gn_report where dialog_id=:p1", 0L,
                                                 mDialog.Id) == 0)
            {
                var rw = new RecordWriter(mDialog.Connection, "TB_GN_REPORT");
                rw.Clear();
                rw.WriteNext("id");
                rw.Write("dialog_id", mDialog.Id);
                rw.Write("name", My.Resources.Resources.sDefault);
                rw.Write("filename", "");
                rw.Write("reportType", "Default");
                rw.Write("Desktop", true);
                rw.Write("Web", false);
                rw.Insert();
            }

            string readingReportTitle;
            int groupIdsCount = mDialog.ApplicationObject.User.UserGroups.Count;
            // A title is hidden when every group of the user has a filter row for it. The query
            // counts the matching filter rows per name and compares the count with the number of
            // groups. Example: a user in 3 groups with filter rows for 2 of them gets a count of
            // 2, so the report stays; rows for all 3 give 3, so it is hidden.
            rr.Open("select count(*), name from tb_gn_report_filter where dialog_id="
                    + Conversions.ToString(mDialog.Id) + " and USERGROUP_ID in (" +
                    mDialog.ApplicationObject.User.UserGroups.GetIds() + ") group by name");
            while (rr.Read())
            {
                if (rr.IntValue(0) == groupIdsCount)
                {
                    readingReportTitle = rr.StrValue("name");
                    if (!filteredAwayReportTitles.Contains(readingReportTitle))
                        filteredAwayReportTitles.Add(readingReportTitle);
                }
            }

            rr.Close();
            string sqlFilter;
            // Admins outside the client see every report. Everyone else sees only reports flagged
            // for the current surface: Desktop=1 on the desktop, Web=1 otherwise.
            if (this.Application.User.IsAdmin & (Product.Client != ProductInfo.CurrentlyRunning))
                sqlFilter = "";
            else if (IsDesktop)
                sqlFilter = "and Desktop=1";
            else
                sqlFilter = "and Web=1";
            rr.Open("select * from tb_gn_report where dialog_id=" + Conversions.ToString(mDialog.Id) + " " + sqlFilter +
                    " order by name");
            while (rr.Read())
            {
                // A row is listed only if no group filter removed it and its reportType names a
                // loaded plug-in, so GetPlugIn can later resolve it.
                if (!filteredAwayReportTitles.Contains(rr.StrValue("name")) &&
                    mListTypePlugIn.ContainsKey(rr.StrValue("reportType")))
                {
                    if (this.Application.User.IsAdmin)
                    {
                        // The suffix shows where the report is enabled. The both-flags check runs
                        // last and overwrites the single-flag text; a row with neither flag gets
                        // empty parentheses.
                        string details = "";
                        if (rr.BoolValue("Desktop"))
                            details = My.Resources.Resources.sDesktopOnly;
                        if (rr.BoolValue("Web"))
                            details = My.Resources.Resources.sWebOnly;
                        if (rr.BoolValue("Desktop") & rr.BoolValue("Web"))
                            details = My.Resources.Resources.sWebAndDesktop;
                        // The item key is the report id as a string; Print, edit and remove parse
                        // it back into a number.
                        ListReports.Items.Add(rr.StrValue("id"), rr.StrValue("name") + " (" + details + ")");
                    }
                    else
                    {
                        // Non-admins see a report when its usergroups column is empty or shares at
                        // least one group with the user.
                        string owners = rr.StrValue("usergroups");
                        if (Operators.CompareString(owners, "", false) == 0)
                            ListReports.Items.Add(rr.StrValue("id"), rr.StrValue("name"));
                        else if (this.Application.User.UserGroups.ContainsAny(owners))
                            ListReports.Items.Add(rr.StrValue("id"), rr.StrValue("name"));
                    }

                    // Added for every row that passed the filter and plug-in check, whether or not
                    // the group check above listed it.
                    knownReportTitles.Add(rr.StrValue("name"));
                }
            }

            rr.Close();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            Print();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }


        private void btnHelp_Click(object sender, EventArgs e)
        {
            this.Application.ShowHelp(My.Resources.Resources.Help_ReportDialog);
        }

        // Neuen Report hinzufügen
        private void mnuAdd_Click(object sender, EventArgs e)
        {
            ((ReportPlugIn) mListMenuItemPlugIn[RuntimeHelpers.GetObjectValue(sender)]).Add();
            // The plug-in is found from the clicked drop-down item. After its Add, the list is
            // reloaded so the new row appears.
            FillList();
        }

        // Report bearbeiten
        private void mnuEdit_Click(object sender, EventArgs e)
        {
            if (ListReports.Items.Count > 0)
            {
                // Val parses the selected key, which is the report id, and Round makes it a whole
                // number. GetPlugIn then finds the plug-in for that row, and the plug-in edits the
                // same id.
                GetPlugIn(Conversions.ToLong(Math.Round(Conversion.Val(ListReports.Items.SelectedKey)))).Edit(
                    Conversions.ToLong(ListReports.Items.SelectedKey));
                FillList();
            }
        }

        // Report loeschen
        private void mnuRemove_Click(object sender, EventArgs e)
        {
            if (ListReports.Items.Count > 0)
            {
                // The key is kept because removing the list item needs it after the database row
                // is gone.
                string key = ListReports.Items.SelectedKey;
                // The plug-in's Removing hook runs before the delete because GetPlugIn reads
                // REPORTTYPE from the row that is about to be deleted.
                GetPlugIn(Conversions.ToLong(Math.Round(Conversion.Val(key)))).Removing(Conversions.ToLong(Math.Round(Conversion.Val(key))));
                long id = Conversions.ToLong(Math.Round(Conversion.Val(ListReports.Items.SelectedKey)));
                mDialog.ConnectionTools.ExecuteNonQuery("delete from TB_GN_REPORT where id=:p1", id);
                // The item is dropped from the list directly instead of reloading, and selection
                // falls back to the first remaining report.
                ListReports.Items.Remove(key);
                if (ListReports.Items.Count > 0)
                    ListReports.Items.SelectedIndex = 0;
            }
        }


        // Gibt den Reporttyp des entsprechenden Report anhand der kennung an
        private ReportPlugIn GetPlugIn(long id)
        {
            ReportPlugIn rp;
            // The report's type string is the key into mListTypePlugIn.
            string type = mDialog.ConnectionTools.StrValue("select REPORTTYPE from TB_GN_REPORT where id=:p1", "", id);
            // A Hashtable indexer returns null for a missing key, so a type with no loaded plug-in
            // yields null.
            rp = (ReportPlugIn) mListTypePlugIn[type];
            return rp;
        }

        private void ListReports_DoubleClick(object sender, EventArgs e)
        {
            Print();
        }

        private void Print()
        {
            if (ListReports.Items.Count > 0)
            {
                ReportPlugIn rp = GetPlugIn(Conversions.ToLong(Math.Round(Conversion.Val(ListReports.Items.SelectedKey))));
                string filter;
                if (RadioAll.Checked)
                {
                    // An empty dialog filter becomes (1=1), a condition that holds for every row,
                    // so all records are printed.
                    if (Operators.CompareString(mDialog.Filter, "", false) == 0)
                        filter = "(1=1)";
                    else
                        filter = mDialog.Filter;
                }
                else if (mDialog.Record.NumericKeyColumn)
                {
                    // Example: key column ID with key 42 gives ID=42.
                    filter = mDialog.Record.KeyColumnName + "=" + mDialog.Record.Key();
                }
                else
                {
                    // Text keys are quoted with inner single quotes doubled, so a key a'b becomes
                    // KEY='a''b'.
                    filter = mDialog.Record.KeyColumnName + "='" + Convert.ToString(mDialog.Record.Key()).Replace("'", "''") + "'";
                }

                rp.Print(Conversions.ToLong(ListReports.Items.SelectedKey), filter);
            }

            // The dialog closes whether or not a report was printed.
            Close();
        }

        // Memory-Leak beseitigen
        private void OptionsDialog_Closing(object sender, EventArgs e)
        {
            // The guard matches Init, which creates the Add drop-down items only for admins. Each
            // item is detached from mnuAdd_Click before the drop-down list is cleared.
            if (mDialog != null && mDialog.ApplicationObject != null && mDialog.ApplicationObject.User != null
                && mDialog.ApplicationObject.User.IsAdmin && mnuAdd != null && mnuAdd.DropDownItems != null
                && mnuAdd.DropDownItems.Count > 0)
            {
                foreach (ToolStripMenuItem ts in mnuAdd.DropDownItems)
                {
                    ts.Click -= mnuAdd_Click;
                }

                mnuAdd.DropDownItems.Clear();
            }
        }
    }
}
