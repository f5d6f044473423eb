/*
 * Lets the user pick a project template from a drop-down and passes the chosen file path to the
 * project setup when the step collects its information. The constructor fills the list once from
 * the application-data template folder. The list holds a "<None>" entry, then the template files
 * found there with three named files first, then a block of recently used templates (newest first)
 * set off by dividers, then a Browse entry. Choosing Browse opens a file picker and either selects
 * the matching entry or inserts the file into the recent block. Arrow-key flags recorded in
 * ProcessCmdKey decide which way a selected divider is skipped.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.IO;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.ProjectSetup.UI.Resources;

namespace Autodesk.Takeoff.Core.ProjectSetup
{
    /// <summary>
    /// This is a user control used to collect the template selected from users.
    /// </summary>
    internal class CtrlTemplate : StepControl
    {
        #region Constants
        /// <summary>
        /// Upper bound on the recent-templates list when a newly browsed file is added; at this
        /// size the oldest entry is dropped before the new one goes in.
        /// </summary>
        private const int MaxRecentTemplates = 10;
        #endregion

        #region Member Variables
        private IContainer components;
        private Label lblTemplate;

        private ComboBoxWithTooltip cmbTemplate;
        private ToolTip toolTip1;
        /// <summary>
        /// Index of the last entry that was neither Browse nor a divider. It is restored when the
        /// browse dialog is cancelled, so the combo does not stay on Browse.
        /// </summary>
        private int mlastSelectedItemIndex;
        /// <summary>
        /// Full paths returned by the template folder scan, in scan order. Its Count locates the
        /// recent block: "&lt;None&gt;" is at 0 and these files are at 1..Count, so the first
        /// divider sits at Count+1 and the newest recent entry at Count+2.
        /// </summary>
        private ArrayList mTemplateList = new ArrayList();

        /// <summary>
        /// Direction of the last arrow key, which tells the selection handler which neighbour to
        /// move to when a divider gets selected. Both false means the change came from the mouse or
        /// another key.
        /// </summary>
        private bool bKeyUp = false; 
        private bool bKeyDown = false;
        /// <summary>
        /// Set while the browse branch runs, so the SelectedIndexChanged calls triggered by its own
        /// SelectedIndex assignments do not open a second dialog.
        /// </summary>
        private bool bBrowseDialogShowing = false; 
        #endregion

        #region Component;initialize designer code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtrlTemplate));
            this.lblTemplate = new System.Windows.Forms.Label();
            this.cmbTemplate = new Autodesk.Takeoff.Core.ComboBoxWithTooltip();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblTemplate
            // 
            resources.ApplyResources(this.lblTemplate, "lblTemplate");
            this.lblTemplate.BackColor = System.Drawing.Color.Transparent;
            this.lblTemplate.ForeColor = System.Drawing.SystemColors.Window;
            this.lblTemplate.Name = "lblTemplate";
            // 
            // cmbTemplate
            // 
            this.cmbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTemplate.ExcludeString = null;
            resources.ApplyResources(this.cmbTemplate, "cmbTemplate");
            this.cmbTemplate.FormattingEnabled = true;
            this.cmbTemplate.Name = "cmbTemplate";
            this.cmbTemplate.SelectedIndexChanged += new System.EventHandler(this.cmbTemplate_SelectedIndexChanged);
            // 
            // CtrlTemplate
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.cmbTemplate);
            this.Controls.Add(this.lblTemplate);
            this.Name = "CtrlTemplate";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion 

        #region Class methods

        #region Constructor methods

        /// <summary>
        /// Default constructor
        /// </summary>
        public CtrlTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with step command parameter.
        /// </summary>
        ///<param name="StepCmd">The stepCommand to help you to specify what it will be done in this command</param>
        public CtrlTemplate(StepCommand StepCmd)
            : base(StepCmd)
        {
            InitializeComponent();

            // Applies the application's default font to every child control created by
            // InitializeComponent.
            System.Drawing.Font oFont = StepCommands.TakeoffInstance.TakeoffSettings.DefaultFont;
            foreach (System.Windows.Forms.Control ctrl in this.Controls)
            {
                ctrl.Font = oFont;
            }

            string[] browseSeparator = new string[1] { ProjectSetupRes.STR_TMPLATE_DIVIDER_OPTION };
            cmbTemplate.ExcludeString = browseSeparator;

            ListTemplatesFromPath(TemplateUtils.GetAppDataTemplatePath);
        }
        #endregion

        /// <summary>
        /// Clears the keyboard and browse flags before the base status reset, so a reused step
        /// starts with no remembered arrow direction or open dialog.
        /// </summary>
        public override void Init_Status()
        {
            bKeyUp = false;
            bKeyDown = false;
            bBrowseDialogShowing = false;
            base.Init_Status();
        }
        #region private methods

        /// <summary>
        /// Rebuilds the combo items from the templates found in path plus the recent list from
        /// settings, then selects "&lt;None&gt;". The index arithmetic in the selection handler
        /// depends on the order of entries produced here.
        /// </summary>
        private void ListTemplatesFromPath(string path)
        {
            mlastSelectedItemIndex = 0;

            // Delete all items in the combo box
            cmbTemplate.Items.Clear();

            // Add "<None>" item
            cmbTemplate.Items.Add(ProjectSetupRes.STR_TEMPLATEITEMNONEOPTION);

            // With a null, empty or missing folder no files are scanned, and the list holds only
            // "<None>", any recent block and Browse.
            if ((string.IsNullOrEmpty(path) == false) && Directory.Exists(path))
            {
                string[] templates = StepCommands.TakeoffInstance.TakeoffCore.GetTemplatesInDirectory(path);

                foreach (string tempbuf in templates)
                {
                    mTemplateList.Add(tempbuf);
                }
            }

            if (mTemplateList.Count > 0)
            {
                ArrayList indexlist = new ArrayList();
                string name = string.Empty;

                for (int i = 0; i < mTemplateList.Count; i++)
                {
                    name = Path.GetFileName(mTemplateList[i].ToString());

                    // The three named files are compared case-insensitively and listed first, in
                    // the order they occur in the scan rather than the order of this test.
                    if ((string.Compare(name, "CSI-16.att", true) == 0) ||
                        (string.Compare(name, "CSI-48.att", true) == 0) ||
                        (string.Compare(name, "Uniformat.att", true) == 0))
                    {
                        TemplateItem item = new TemplateItem(mTemplateList[i].ToString(), name);
                        cmbTemplate.Items.Add(item);
                        indexlist.Add(i);
                    }
                }

                ArrayList cloneTemplateList = mTemplateList.Clone() as ArrayList;

                // Removes the already-listed files from a copy, walking indexlist backwards so
                // earlier indices stay valid. For example, indices 1 and 4 of six paths are
                // removed as 4 then 1, leaving four paths in scan order.
                for (int i = indexlist.Count - 1; i > -1; i--)
                {
                    cloneTemplateList.RemoveAt((int)indexlist[i]);
                }

                if (cloneTemplateList.Count > 0)
                {
                    for (int i = 0; i < cloneTemplateList.Count; i++)
                    {
                        name = Path.GetFileName(cloneTemplateList[i].ToString());
                        TemplateItem item = new TemplateItem(cloneTemplateList[i].ToString(), name);
                        cmbTemplate.Items.Add(item);
                    }
                }
                
            }

            ArrayList recentTemplateList = StepCommands.TakeoffInstance.TakeoffSettings.RecentTemplateList;

            // Drops recent entries whose file no longer exists; iterating from the end keeps
            // RemoveAt from skipping the element after each removed one.
            for (int i = recentTemplateList.Count - 1; i > -1; i--)
            {
                if (System.IO.File.Exists(recentTemplateList[i].ToString()) == false)
                {
                    recentTemplateList.RemoveAt(i);
                }
            }

            // The recent list is stored oldest first, so it is added in reverse to show the newest
            // entry right after the first divider. Recent entries display their full path, while
            // scanned templates display only the file name.
            if (recentTemplateList.Count > 0)
            {
                cmbTemplate.Items.Add(ProjectSetupRes.STR_TMPLATE_DIVIDER_OPTION);
                for (int i = recentTemplateList.Count - 1; i > -1; i--)
                {
                    string item = recentTemplateList[i].ToString();
                    TemplateItem newTemplateItem = new TemplateItem(item, item);
                    cmbTemplate.Items.Add(newTemplateItem);
                }
                cmbTemplate.Items.Add(ProjectSetupRes.STR_TMPLATE_DIVIDER_OPTION);
            }

            cmbTemplate.Items.Add(ProjectSetupRes.STR_TEMPLATE_BROWSE_OPTION);
            cmbTemplate.SelectedIndex = 0;
        }

        #endregion

        #endregion

        



        /// <summary>
        /// Records whether the last key moved up (Left or Up) or down (Right or Down); any other
        /// key clears both flags. The key is still passed on to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Left || keyData == Keys.Up)
            {
                bKeyUp = true;
                bKeyDown = false;
            }
            else if (keyData == Keys.Right || keyData == Keys.Down)
            {
                bKeyDown = true;
                bKeyUp = false;
            }
            else
            {
                bKeyDown = false;
                bKeyUp = false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Mouse movement clears the arrow flags, so a divider reached by mouse falls back to
        /// "&lt;None&gt;" instead of being skipped.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
       {
            bKeyDown = false;
            bKeyUp = false;

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Handles every selection change, including the ones this handler causes itself by
        /// assigning SelectedIndex, which re-enter it with the new item.
        /// </summary>
        private void cmbTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedItem = cmbTemplate.SelectedItem.ToString();

            string divider = ProjectSetupRes.STR_TMPLATE_DIVIDER_OPTION;
            // A divider is never left selected. With a remembered arrow direction the neighbour in
            // that direction is selected; otherwise "<None>" is selected and the handler returns.
            // After stepping past, selectedItem still holds the divider text, so neither later
            // branch runs in this call.
            if (selectedItem.CompareTo(divider) == 0)  // seleted is divider, select next or back
            {
                if (bKeyDown)
                {
                    cmbTemplate.SelectedIndex = cmbTemplate.SelectedIndex + 1;
                }
                else if (bKeyUp)
                {
                    cmbTemplate.SelectedIndex = cmbTemplate.SelectedIndex - 1;
                }
                else
                {
                    cmbTemplate.SelectedIndex = 0;
                    return;
                }
            }   

            string browse = ProjectSetupRes.STR_TEMPLATE_BROWSE_OPTION;
            if (selectedItem.CompareTo(browse) == 0 && bBrowseDialogShowing == false)
            {
                bBrowseDialogShowing = true;

                bool recentTemplate = false;
                bool listTemplate = false;

                // The picker starts in the folder of the last browsed template, or in the
                // application-data template folder if none was saved.
                string initialPath = TemplateUtils.GetAppDataTemplatePath;
                if (string.IsNullOrEmpty(StepCommands.TakeoffInstance.TakeoffSettings.RecentBrowseTemplatePath) == false)
                {
                    initialPath = StepCommands.TakeoffInstance.TakeoffSettings.RecentBrowseTemplatePath;
                }

                // An empty result means the dialog was cancelled, and the else branch then
                // restores the last real selection.
                string templatefilepath = StepCommands.TakeoffInstance.TakeoffCore.SelectTemplate(initialPath);
                if (string.IsNullOrEmpty(templatefilepath) == false)
                {
                    StepCommands.TakeoffInstance.TakeoffSettings.RecentBrowseTemplatePath = Path.GetDirectoryName(templatefilepath);
                }

                if (string.IsNullOrEmpty(templatefilepath) == false)
                {
                    // Checks case-insensitively whether the chosen file is one of the scanned
                    // templates.
                    for (int i = 0; i < mTemplateList.Count; i++)
                    {
                        if (string.Compare(mTemplateList[i].ToString(), templatefilepath, true) == 0)
                        {
                            listTemplate = true;
                            break;
                        }
                    }

                    ArrayList recentTemplateList = StepCommands.TakeoffInstance.TakeoffSettings.RecentTemplateList;

                    if (listTemplate)
                    {
                        string FileName = Path.GetFileName(templatefilepath);
                        // Scanned templates show only their file name, so the match is by name
                        // over indices 0 to mTemplateList.Count, which covers "<None>" and the
                        // scanned entries.
                        for (int j = 0; j < mTemplateList.Count + 1; j++)
                        {
                            if (FileName == cmbTemplate.Items[j].ToString())
                            {
                                cmbTemplate.SelectedIndex = j;
                                break;
                            }
                        }
                    }
                    else if (recentTemplateList.Count > 0)
                    {
                        // A file already in the recent list is moved to its end, making it the
                        // newest, instead of being added twice.
                        for (int i = 0; i < recentTemplateList.Count; i++)
                        {
                            if (string.Compare(recentTemplateList[i].ToString(), templatefilepath, true) == 0)
                            {
                                // Find the index, then move to recent first
                                recentTemplate = true;

                                object item = recentTemplateList[i];
                                recentTemplateList.RemoveAt(i);
                                recentTemplateList.Add(item);
                                break;
                            }
                        }
                    }

                    string Name = Path.GetFileName(templatefilepath);
                    string FilePath = Path.GetDirectoryName(templatefilepath);
                    // Rebuilds the path with exactly one backslash before the name so it equals
                    // the text of a recent entry; folder "T" and file "a.att" give "T\a.att".
                    if (FilePath.EndsWith("\\") == false)
                    {
                        FilePath += "\\";
                    }
                    string FullPath = FilePath + Name;
                    if (recentTemplate)
                    {
                        // Searches the recent block, which starts at mTemplateList.Count + 2, for
                        // the entry, then moves it to the top of the block and selects it there.
                        for (int j = mTemplateList.Count + 2; j < mTemplateList.Count + 2 + recentTemplateList.Count + 1; j++)
                        {
                            if (FullPath == cmbTemplate.Items[j].ToString())
                            {
                                TemplateItem item = cmbTemplate.Items[j] as TemplateItem;

                                cmbTemplate.Items.RemoveAt(j);
                                cmbTemplate.Items.Insert(mTemplateList.Count + 2, item);
                                cmbTemplate.SelectedIndex = mTemplateList.Count + 2;
                                break;
                            }
                        }
                    }

                    if ((listTemplate == false) && (recentTemplate == false))
                    {
                        // With no recent block yet, two adjacent dividers are inserted at Count+1
                        // and Count+2, so the new item inserted at Count+2 lands between them.
                        if (recentTemplateList.Count == 0)
                        {
                            cmbTemplate.Items.Insert(mTemplateList.Count + 1, ProjectSetupRes.STR_TMPLATE_DIVIDER_OPTION);
                            cmbTemplate.Items.Insert(mTemplateList.Count + 2, ProjectSetupRes.STR_TMPLATE_DIVIDER_OPTION);
                        }

                        // At the cap, the oldest entry leaves the list and its row, the last of
                        // the recent block, leaves the combo. With 3 scanned templates and 10
                        // recent entries the block spans 5..14, so row 3 + 2 + 10 - 1 = 14 is
                        // removed.
                        if (recentTemplateList.Count == MaxRecentTemplates)
                        {
                            recentTemplateList.RemoveAt(0);
                            recentTemplateList.Add(templatefilepath);

                            cmbTemplate.Items.RemoveAt(mTemplateList.Count + 2 + recentTemplateList.Count - 1);
                        }
                        else
                        {
                            recentTemplateList.Add(templatefilepath);
                        }

                        TemplateItem item = new TemplateItem(templatefilepath, FullPath);
                        cmbTemplate.Items.Insert(mTemplateList.Count + 2, item);
                        cmbTemplate.SelectedIndex = mTemplateList.Count + 2;
                    }
                }
                else
                {
                    cmbTemplate.SelectedIndex = this.mlastSelectedItemIndex;
                }

                bBrowseDialogShowing = false;
            }
            else if (selectedItem.CompareTo(browse) != 0 && selectedItem.CompareTo(divider) != 0)
            {
                // Remembers each real template or "<None>" selection for restoring after a
                // cancelled browse; re-entrant calls from the browse branch also pass here.
                mlastSelectedItemIndex = cmbTemplate.SelectedIndex;
            }
        }


        /// <summary>
        /// Collect the setup information and store it locally for further use.
        /// </summary>
        public override bool CollectSetupinfo()
        {
            // If no templates are browsed
            if (cmbTemplate.SelectedIndex <= -1 || cmbTemplate.Items.Count <= 0)
            {
                // With no selection or an empty list, the template name is cleared.
                StepCommands.TakeoffProjectSetup.TemplateName = string.Empty;
                return true;
            }

            string selectedItem = cmbTemplate.Items[cmbTemplate.SelectedIndex].ToString();

            string none = ProjectSetupRes.STR_TEMPLATEITEMNONEOPTION;
            if (none.CompareTo(selectedItem) == 0)                       // user selects template <None>
            {
                StepCommands.TakeoffProjectSetup.TemplateName = string.Empty;
                return true;
            }

            if (string.IsNullOrEmpty(selectedItem) == false)
            {
                // Only a TemplateItem carries a path; divider and Browse entries are plain strings
                // and give null here. The name is set only if the file still exists, otherwise
                // TemplateName keeps its previous value, and every path returns true.
                TemplateItem item = cmbTemplate.Items[cmbTemplate.SelectedIndex] as TemplateItem;

                if (item != null)
                {
                    string value = item.Value;

                    if (File.Exists(value))
                    {
                        StepCommands.TakeoffProjectSetup.TemplateName = value;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Combo entry pairing a full path (Value) with display text (Name). ToString returns Name,
        /// which the combo shows and the selection handler compares against.
        /// </summary>
        private class TemplateItem
        {
            public string Value;
            public string Name;

            public TemplateItem(string path, string name)
            {
                this.Value = path;
                this.Name = name;
            }


            public override string ToString()
            {
                return Name;
            }
        }

    }
}
