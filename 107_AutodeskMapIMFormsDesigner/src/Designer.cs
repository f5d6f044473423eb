/*
 * Drives the form designer window for one dialog of the document, and starts with Init. Init sets
 * the dialog into design-time mode and exports a backup copy of the dialog to a temporary XML
 * file. It then fills the toolbar with one button per control type, initialises the layout and
 * toolbox panes, and shows the form modally. Menu and toolbar handlers mostly forward to
 * LayoutWindow, and the property grid filters which properties it shows depending on how many
 * controls are selected. When the form closes, Designer_Closing either saves the dialog (renaming
 * its layout if the new name collides) or re-imports the backup, then reopens the dialog with its
 * previous filter.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Forms.DialogControls;

namespace Autodesk.Map.IM.Forms.Designer
{
    using TextBox = System.Windows.Forms.TextBox;
    using Label = System.Windows.Forms.Label;
    using Control = System.Windows.Forms.Control;
    using ComboBox = System.Windows.Forms.ComboBox;
    using CheckBox = System.Windows.Forms.CheckBox;
    using PictureBox = System.Windows.Forms.PictureBox;
    using Interaction = Microsoft.VisualBasic.Interaction;
    using Exception = System.Exception;
    internal partial class Designer : Form
    {
        /// <summary>
        /// Event wiring and collection setup happen before InitializeComponent, so the hashtables
        /// and lists already exist when the designer-generated property setters attach their
        /// handlers.
        /// </summary>
        public Designer()
        {
            Closing += Designer_Closing;
            SizeChanged += Designer_SizeChanged;
            HelpRequested += Designer_HelpRequested;
            // SaveData defaults to true, so closing the form normally saves; only mnuReset_Click
            // sets it to false before closing.
            SaveData = true;
            mRunReload = false;
            mButtonText = new Hashtable();
            mButtonTip = new Hashtable();
            mDesignerInfo = new DesignerInfo();
            mLayoutNames = new List<string>();
            mFilteredAttributes = new List<string>();
            InitializeComponent();
            // The window icon is looked up by the resource name held in TopobaseAdminIconName
            // rather than loaded from the form's own resources.
            Icon = Icons.GetWindowIcon(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.TopobaseAdminIconName);
        }

        /// <summary>
        /// Dialog being edited; it is assigned in Init, and almost every handler dereferences it,
        /// so Init must run before the form is used.
        /// </summary>
        public Dialog Dialog;
        /// <summary>
        /// CanClose is reset to false in Init and becomes true only at the end of Designer_Closing,
        /// after saving or restoring is finished.
        /// </summary>
        public bool CanClose;
        public bool SaveData;
        private bool mRunReload;
        /// <summary>
        /// Keyed by the built-in toolbar buttons; holds the tooltip title read from the resource
        /// entry Ctrl_&lt;type name&gt;_Title.
        /// </summary>
        private Hashtable mButtonText;
        /// <summary>
        /// Keyed by the same buttons as mButtonText; holds the tooltip body read from Ctrl_&lt;type
        /// name&gt;_Tip.
        /// </summary>
        private Hashtable mButtonTip;
        private DesignerInfo mDesignerInfo;
        /// <summary>
        /// Upper-cased layout names of the other records that share this dialog's name, plus the
        /// default layout name; Designer_Closing uses this list to detect a name clash.
        /// </summary>
        private List<string> mLayoutNames;
        /// <summary>
        /// Property names that are hidden in the grid when several controls are selected and shown
        /// again when only one is selected.
        /// </summary>
        private List<string> mFilteredAttributes;
        /// <summary>
        /// Temporary XML export of the dialog as it was when Init ran; Designer_Closing re-imports
        /// it to undo edits and then deletes the file.
        /// </summary>
        private string mBackupFilename;
        private DialogManager mDialogManager;
        /// <summary>
        /// Built once for the type, before any instance exists, because InitDialogControlButtons
        /// reads it for every built-in control type.
        /// </summary>
        private static Dictionary<string, string> pictureNameTable = InitPictureNameTable();

        private void DisposeAll()
        {
            // Disposes the child controls recursively and then forces a full garbage collection;
            // it is called from Dispose only when disposing is true.
            Tools.DisposeChildControls(this);
            GC.Collect();
        }

        public void Init(Dialog dialogValue)
        {
            Dialog = dialogValue;
            // Design-time mode stays on for the whole modal session; the code after ShowDialog and
            // Designer_Closing both switch it off.
            Dialog.Controls.DesignTimeMode = true;
            Dialog.Document.LocateForm(this);
            InitFilteredAttributes();
            mDesignerInfo.FormType = dialogValue.DialogLayoutName;
            mDesignerInfo.SetConnection(Dialog.Document.Connection);
            // An empty layout name means the dialog has no named layout. In that case the main
            // property grid is disabled, so the layout name cannot be edited, and the default
            // layout name is only displayed.
            if (Operators.CompareString(dialogValue.DialogLayoutName, "", false) == 0)
            {
                PropertyGridMain.Enabled = false;
                mDesignerInfo.FormType = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.DefaultLayout;
            }
            else
            {
                mDesignerInfo.FormType = Dialog.DialogLayoutName;
                // Only a named layout needs the clash list, because renaming is possible only when
                // the main grid is enabled.
                ReadLayoutNames();
            }
            PropertyGridMain.SelectedObject = mDesignerInfo;
            mDialogManager = new DialogManager(Dialog.Document);
            // The random GUID, with its dashes removed, keeps the name unique, so two designer
            // sessions never share a backup file. Example: "Dialog" plus 32 hex digits plus ".XML"
            // in the application's temp directory.
            mBackupFilename = Path.Combine(Dialog.ApplicationObject.TempDirectory, "Dialog" + Guid.NewGuid().ToString().Replace("-", "") + ".XML");
            // The export runs before any edit is possible, so the file holds the untouched dialog
            // for the revert path in Designer_Closing.
            mDialogManager.ExportDialog(mBackupFilename, Dialog.Name);
            CanClose = false;
            mRunReload = false;
            MainToolBar.ImageList = ImageListProvider.Imagelist;
            // Built-in control buttons are added first, then plugin buttons, so plugin buttons
            // always appear at the end of the toolbar.
            InitDialogControlButtons();
            // Init the user defined form controls
            InitUserControls();
            // Init the multi languange strings
            InitLanguage();
            // The form is briefly shown and later hidden so the dialog can update, and the layout
            // and toolbox panes can initialise against a created window, before it is reopened
            // modally with ShowDialog.
            Show();
            mRunReload = Dialog.Update();
            LayoutWindow.Init(this);
            ToolBoxWindow.Init(this);
            TabLeft.SelectedTab = TabProps;
            Hide();
            // A '#' in the dialog name hides the master/detail menu entry. DialogReOpen treats the
            // text before '#' as the base dialog name.
            if (Strings.InStr(dialogValue.Name, "#", Microsoft.VisualBasic.CompareMethod.Binary) > 0)
            {
                mnuMasterDetail.Visible = false;
            }
            // The tab-page items are copied into a separate list first, because adding a
            // ToolStripItem to another menu removes it from its current owner. Doing that inside
            // the first loop would change LayoutWindow.TabMenu.Items while it is being enumerated.
            var mnu = new List<ToolStripMenuItem>();
            foreach (ToolStripMenuItem m in LayoutWindow.TabMenu.Items)
                mnu.Add(m);
            foreach (var m in mnu)
                mnuTabPages.DropDownItems.Add(m);
            // Blocks until the form closes; Designer_Closing runs before this call returns.
            ShowDialog();
            Dialog.Controls.DesignTimeMode = false;
        }

        private void ReadLayoutNames()
        {
            mLayoutNames.Clear();
            var mReader = new RecordReader(Dialog.Connection);
            // Reads the layouts of the other records with the same dialog name, excluding this
            // record's Id. Single quotes in the name are doubled by QuoteSql so the value stays
            // inside the SQL string literal.
            mReader.Open("select upper(dialoglayoutname) from TB_GN_DIALOG where dialogname='" + QuoteSql(Dialog.Name) + "' and id!=" + Conversions.ToString(Dialog.Id));
            while (mReader.Read())
                mLayoutNames.Add(mReader.StrValue(0));
            // The default layout name is always added, so renaming to it counts as a clash and
            // gets a copy suffix.
            mLayoutNames.Add(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.DefaultLayout.ToUpper());
            mReader.Close();
        }

        private static string QuoteSql(string value)
        {
            // Doubles each single quote, for example O'Hara becomes O''Hara; a null input returns
            // null.
            return value?.Replace("'", "''");
        }

        private void InitFilteredAttributes()
        {
            // Cleared first so that calling this again does not add duplicates. The names are
            // matched later with Find(prop, true), which ignores case, so the mixed-case entries
            // still match.
            mFilteredAttributes.Clear();
            mFilteredAttributes.Add("CAPTION");
            mFilteredAttributes.Add("NEXTCONTROL");
            mFilteredAttributes.Add("TOOLTIPTEXT");
            mFilteredAttributes.Add("HELPFILENAME");
            mFilteredAttributes.Add("HELPCONTEXT");
            mFilteredAttributes.Add("HELPURL");
            mFilteredAttributes.Add("VALIDATIONCODE");
            mFilteredAttributes.Add("VALIDATIONMESSAGE");
            mFilteredAttributes.Add("DETAILTABLE");
            mFilteredAttributes.Add("DETAILFILTER");
            mFilteredAttributes.Add("SQL");
            mFilteredAttributes.Add("DETAILDOCUMENT");
            mFilteredAttributes.Add("DETAILFIELDNAME");
            mFilteredAttributes.Add("MASTERFIELDNAME");
            mFilteredAttributes.Add("FILENAME");
            mFilteredAttributes.Add("MASTERORDERBY");
            mFilteredAttributes.Add("MASTERFILTER");
            mFilteredAttributes.Add("MASTERLIST");
            mFilteredAttributes.Add("MASTERTABLE");
            mFilteredAttributes.Add("DETAILCONTROL");
            mFilteredAttributes.Add("FONTNAME");
            mFilteredAttributes.Add("DETAILLIST");
            mFilteredAttributes.Add("DETAILORDERBY");
            mFilteredAttributes.Add("ScriptCode");
            mFilteredAttributes.Add("DetailRelations");
            mFilteredAttributes.Add("Formula");
            mFilteredAttributes.Add("PictureDirectory");
            mFilteredAttributes.Add("ControlProperties");
            mFilteredAttributes.Add("ControlClassName");
        }

        /// <summary>
        /// Make the dictionary for the reverse picture name map.
        /// </summary>
        private static Dictionary<string, string> InitPictureNameTable()
        {
            // Maps a control type name to the image name passed to
            // ImageListProvider.GetImageIndex. The lookup ignores case, and a type that is not
            // listed keeps ImageIndex -1, which gives it a button with no picture.
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "APIControl", "APIProgrammableControl" },
                { "CheckBox", "CheckBox" },
                { "ColorBox", "ColorCombobox" },
                { "ComboBox", "BasicCombobox" },
                { "ComplexReference", "SQLFormLauncher" },
                { "DocumentManager", "DesignerDocumentLinker" },
                { "FidButton", "FIDLinker" },
                { "FidReference", "FIDFormLauncher" },
                { "Formula", "FormulaTextBox" },
                { "Geometry", "CoordinatesEditor" },
                { "HighlightButton", "HighlightFeature" },
                { "Line", "Line" },
                { "MasterBox", "AdvancedComboBox" },
                { "ModelBox", "ModelComboBox" },
                { "MultiReference", "AdvancedFormLauncher" },
                { "PictureBox", "DesignerPictureLinker" },
                { "PictureComboBox", "DialogPictureComboBox" },
                { "Reference", "BasicFormLauncher" },
                { "ScriptButton", "ScriptProgrammableControl" },
                { "SqlLabel", "DialogSql" },
                { "SqlTextBox", "DialogSqlTextBox" },
                { "StaticPicture", "DesignerPicture" },
                { "TextBox", "PropertyTextBox" },
                { "Label", "DesignerLabel" }
            };
        }

        /// <summary>
        /// Replaces the menu captions with localized resource strings after the resource-manager
        /// values set in InitializeComponent. Menu entries that are not listed here keep those
        /// earlier texts.
        /// </summary>
        private void InitLanguage()
    {
      RefreshWindowTitle();
      mnuCloseGaps.Text = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.CloseGaps;
      mnuDesigner.Text = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.Designer;
      mnuLayout.Text = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.Edit;
      mnuRemoveSelected.Text = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.HideSelected;
      mnuStandardTabOrder.Text = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.AutoTabOrder;
      mnuAutoGridOrder.Text = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.GridOrder;
      mnuAddAll.Text = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.ShowAll;
      mnuExit.Text = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.ExitString;
      mnuRemoveAll.Text = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.HideAll;
      // The check mark mirrors Dialog.AutoTabOrder; mnuStandardTabOrder_Click keeps the two in
      // step afterwards.
      mnuStandardTabOrder.Checked = Dialog.AutoTabOrder;
    }

    /// <summary>
    ///  Refresh window title with the caption and tablename of dialog
    /// </summary>
    private void RefreshWindowTitle()
        {
            // The DesignerMainText resource is used as the format string, with the dialog caption
            // as argument {0} and the table name as argument {1}.
            Text = string.Format(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.DesignerMainText, this.Dialog.Caption, this.Dialog.TableName);
        }

        private void mnuRemoveSelected_Click(object sender, EventArgs e)
        {
            // Shares its action with mnuHideControl_Click; both hide the selected controls.
            LayoutWindow.HideSelectedControls();
        }

        private void mnuRemoveAll_Click(object sender, EventArgs e)
        {
            LayoutWindow.HideAllControls();
        }

        private void mnuAddAll_Click(object sender, EventArgs e)
        {
            LayoutWindow.ShowAllControls();
        }

        private void mnuCloseGaps_Click(object sender, EventArgs e)
        {
            LayoutWindow.CloseGaps();
        }

        private void mnuCreateGap_Click(object sender, EventArgs e)
        {
            LayoutWindow.CreateGap();
        }

        private void mnuStandardTabOrder_Click(object sender, EventArgs e)
        {
            // Toggles the flag on the dialog itself and then reads it back for the check mark, so
            // the menu always shows the stored value.
            Dialog.AutoTabOrder = !Dialog.AutoTabOrder;
            mnuStandardTabOrder.Checked = Dialog.AutoTabOrder;
        }

        private void mnuMoveUpwards_Click(object sender, EventArgs e)
        {
            // The argument true moves the control up and false moves it down, as the two handlers
            // show.
            LayoutWindow.ControlMove(true);
        }

        private void mnuMoveDownwards_Click(object sender, EventArgs e)
        {
            LayoutWindow.ControlMove(false);
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Designer_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Switches design-time mode off before saving or restoring, so the dialog is saved and
            // reopened in normal mode.
            var mDoc = Dialog.Document;
            Dialog.Controls.DesignTimeMode = false;
            Cursor.Current = Cursors.WaitCursor;
            Hide();
            if (SaveData)
            {
                // A rename happens only when the dialog has a non-empty layout name that differs
                // from the name typed into the main grid. The CompareString result > 0 is true for
                // any non-empty string compared with "".
                if (Operators.CompareString(Dialog.DialogLayoutName, "", false) > 0 && Operators.CompareString(Dialog.DialogLayoutName, mDesignerInfo.FormType, false) != 0)
                {
                    mDesignerInfo.FormType = mDesignerInfo.FormType.Trim();
                    // A name that is empty after trimming only shows a message. DialogLayoutName
                    // is left as it was, and the dialog is still saved.
                    if (Operators.CompareString(mDesignerInfo.FormType, "", false) == 0)
                    {
                        Dialog.ApplicationObject.MessageBox(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.MsgBoxFormTypeNameMissingText, Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.MsgBoxFormTypeNameMissingTitle);
                    }
                    else
                    {
                        // On a clash, a counter suffix is appended until the database has no
                        // record with that layout name for this dialog. Example: for FormType
                        // Main, the candidates are Main_ + the DialogCopy resource text + 1, then
                        // + 2, and so on.
                        if (mLayoutNames.Contains(mDesignerInfo.FormType.ToUpper()))
                        {
                            string aname;
                            int info = 0;
                            do
                            {
                                // Because of checked arithmetic, the counter would throw
                                // OverflowException rather than wrap around if it ever passed
                                // int.MaxValue.
                                info = checked(info + 1);
                                aname = mDesignerInfo.FormType + "_" + Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.DialogCopy + Conversions.ToString(info);
                            }
                            while (Dialog.ConnectionTools.LngValue("select count(*) from tb_gn_dialog where dialogLayoutName ='" + QuoteSql(aname) + "' and dialogname='" + QuoteSql(Dialog.Name) + "'") != 0L);

                            mDesignerInfo.FormType = aname;
                        }
                        Dialog.DialogLayoutName = mDesignerInfo.FormType;
                    }
                }
                // Saving happens before the reopen, so DialogReOpen loads the stored version,
                // including any new layout name.
                Dialog.Save();
                // choice of layout
                DialogReOpen();
            }
            else
            {
                // The revert path removes the edited dialog from the document and imports the
                // backup made in Init, so every change from this session is discarded.
                Dialog.Document.Dialogs.Remove(Dialog.Name);
                mDialogManager.ImportDialog(mBackupFilename);
                DialogReOpen();
            }
            mDialogManager = null;
            // The backup is deleted on both paths; the existence check prevents an exception when
            // the export did not produce a file.
            if (File.Exists(mBackupFilename))
            {
                File.Delete(mBackupFilename);
            }
            Cursor.Current = Cursors.Default;
            // Setting CanClose last signals that save or restore and the reopen have completed.
            CanClose = true;
        }

        private void DialogReOpen()
        {
            var mDoc = Dialog.Document;
            // The text before the first '#' is used as the dialog name; for example Parcel#2
            // becomes Parcel, and a name without '#' is kept whole.
            string aname = Strings.Split(Dialog.Name, "#", -1, Microsoft.VisualBasic.CompareMethod.Binary)[0];
            string layoutName = Dialog.DialogLayoutName;
            // The current filter is read before Unload, so the reopened dialog shows the same
            // records as before.
            string aFilter = mDoc.Dialogs.Item(aname, layoutName).Filter;
            mDoc.Dialogs.Unload(aname);
            mDoc.Dialogs.Item(aname, layoutName).Show(aFilter);
        }

        public void InitUserControls()
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            try
            {
                foreach (PlugIn tbp in Dialog.ApplicationObject.DialogControlPlugIns)
                {
                    // A plugin with an empty name applies to every dialog; otherwise its name must
                    // equal the dialog name, ignoring case.
                    if (Operators.CompareString(tbp.Name, "", false) == 0 || Operators.CompareString(tbp.Name.ToUpper(), Dialog.Name.ToUpper(), false) == 0)
                    {
                        // Any exception ends the loop, so plugins later in the list are skipped,
                        // and a single error message is shown.
                        InitDialogUserControlButton(tbp.AssemblyName, tbp.ClassNamespace, tbp.ClassName);
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                Interaction.MsgBox(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.ErrorInitUserControls, MsgBoxStyle.ApplicationModal, null);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Init the given User Control to the Toolbar and get it ready to be used.
        /// </summary>
        /// <param name="assemblyName">Name of Assembly</param>
        /// <param name="classNameSpace">Name of Namespace</param>
        /// <param name="className">Name of Class</param>
        private void InitDialogUserControlButton(string assemblyName, string classNameSpace, string className)
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            try
            {
                var asmFile = Assembly.LoadFrom(assemblyName);
                // If the type is not found, t is null and t.BaseType throws. The catch below then
                // reports the class name.
                var t = asmFile.GetType(classNameSpace + "." + className);
                Type b = t.BaseType;
                bool aIsTrue = false;
                // Walks up the base-type chain comparing full names, so indirect subclasses of
                // DialogControls.UserControl are accepted too.
                while (b is not null)
                {
                    if (Operators.CompareString(b.FullName, "Autodesk.Map.IM.Forms.DialogControls.UserControl", false) == 0)
                    {
                        aIsTrue = true;
                        break;
                    }

                    b = b.BaseType;
                }
                if (!aIsTrue)
                {
                    Interaction.MsgBox(string.Format(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.ErrorInTBPFile, classNameSpace + "." + className), MsgBoxStyle.ApplicationModal, null);
                }
                else
                {
                    var btn = new ToolStripButton();
                    int imgIndex = -1;
                    // The image is looked up as <type name>.ico, then as <type name>.bmp when the
                    // first lookup returns 1; otherwise ImageIndex stays -1.
                    if (!string.IsNullOrEmpty(t.Name))
                    {
                        imgIndex = ImageListProvider.GetImageIndex(t.Name + ".ico");
                        if (imgIndex == 1)
                        {
                            imgIndex = ImageListProvider.GetImageIndex(t.Name + ".bmp");
                        }
                    }
                    // The Type stored in Tag is what MainToolBar_ButtonClick passes to
                    // LayoutWindow.CreateNewControl. Plugin buttons get no MouseEnter handler and
                    // no tooltip entries.
                    btn.Tag = t;
                    btn.ImageIndex = imgIndex;
                    btn.Click += MainToolBar_ButtonClick;
                    MainToolBar.Items.Add(btn);
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                Interaction.MsgBox(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.ErrorInitUserControl + " " + classNameSpace + "." + className, MsgBoxStyle.ApplicationModal, null);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Init all controls that are built in statcially into the designer.
        /// </summary>
        private void InitDialogControlButtons()
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            try
            {
                var usrctrlasm = typeof(Autodesk.Map.IM.Forms.DialogControls.Control).Assembly;
                // Control titles and tips come from this resource set in the controls' assembly,
                // and the lookup ignores case.
                var rmA = new System.Resources.ResourceManager("Autodesk.Map.IM.Forms.Resources", usrctrlasm);
                rmA.IgnoreCase = true;

                // Collect DialogControl Objects from the Assembly 
                var ButtonSortList = new SortedList();
                Type t;
                foreach (Type curType in usrctrlasm.GetTypes())    // Loop through all types.
                {
                    t = curType;
                    // Only looking for Objects...
                    if (t.BaseType is not null)
                    {
                        // UserControlObject ?
                        var Objects = t.GetCustomAttributes(typeof(DialogControl), false);
                        // Only types that carry the DialogControl attribute become buttons, and
                        // the PlugInWrapper type is excluded by name.
                        if (Objects.Length > 0 && Operators.CompareString(t.Name, "PlugInWrapper", false) != 0)
                        {
                            var ctrl = (DialogControl)Objects[0];
                            // SortedList orders its keys as strings, so the priority is
                            // zero-padded to ten digits to make string order match numeric order.
                            // Example: priority 5 TextBox gives 0000000005-TextBox, which sorts
                            // before 0000000012-Label. A duplicate key would throw, and the catch
                            // below would report it.
                            ButtonSortList.Add(Strings.Format(ctrl.Priority, "0000000000") + "-" + t.Name, t);
                        }
                    }
                }

                string aGrpName = "";
                foreach (DictionaryEntry kv in ButtonSortList)
                {
                    t = (Type)kv.Value;
                    var ctrl = (DialogControl)t.GetCustomAttributes(typeof(DialogControl), false)[0];
                    var btn = new ToolStripButton();
                    var resValue = string.Empty;
                    int imgIndex = -1;
                    if (pictureNameTable.TryGetValue(t.Name, out resValue))
                    {
                        imgIndex = ImageListProvider.GetImageIndex(resValue);
                    }
                    // create the groups with separators :: first group isn't prepend by a separator
                    if (Operators.CompareString(aGrpName, ctrl.GroupName, false) != 0 & Operators.CompareString(aGrpName, "", false) > 0)
                    {
                        var ret = new ToolStripSeparator();
                        MainToolBar.Items.Add(ret);
                    }
                    aGrpName = ctrl.GroupName;

                    btn.Tag = t;
                    btn.ImageIndex = imgIndex;
                    btn.Click += MainToolBar_ButtonClick;
                    btn.MouseEnter += MainToolBar_MouseEnter;
                    MainToolBar.Items.Add(btn);
                    // A missing resource string is stored as an empty string rather than null, so
                    // MainToolBar_MouseEnter can convert the values without checking for null.
                    mButtonText.Add(btn, rmA.GetString("Ctrl_" + t.Name + "_Title") ?? "");
                    mButtonTip.Add(btn, rmA.GetString("Ctrl_" + t.Name + "_Tip") ?? "");
                }
            }
            catch (Exception err)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(err);
                // The message combines the resource text with the VB Err description set by
                // SetProjectError just above, which must run first.
                Interaction.MsgBox(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.ErrorInInitDialogControlButtons + "\r\n" + Information.Err().Description, MsgBoxStyle.ApplicationModal, null);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        private void MainToolBar_MouseEnter(object sender, EventArgs e)
        {
            var btn = (System.Windows.Forms.ToolStripButton)sender;
            // Only buttons registered by InitDialogControlButtons have entries, so plugin buttons
            // leave the tooltip unchanged. The tooltip is set on the whole toolbar because
            // ToolStripItems cannot be targets of a ToolTip.
            if (mButtonText.ContainsKey(btn))
            {
                this.MainToolTip.ToolTipTitle = Conversions.ToString(mButtonText[btn]);
                this.MainToolTip.SetToolTip(this.MainToolBar, Conversions.ToString(mButtonTip[btn]));
            }
        }

        private void MainToolBar_ButtonClick(object sender, EventArgs e)
        {
            var aButton = (ToolStripButton)sender;
            LayoutWindow.CreateNewControl((Type)aButton.Tag);
        }

        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // First redraws the active control in the layout, then tells each selected control
            // that a design-time property changed.
            LayoutWindow.RefreshActualControl();
            // With several objects selected, each one is notified. Otherwise SelectedObject is
            // used, which assumes exactly one DialogControls.Control is selected.
            if (!Information.IsNothing(PropertyGrid.SelectedObjects) && PropertyGrid.SelectedObjects.Length > 1)
            {
                {
                    int loopTo = checked(PropertyGrid.SelectedObjects.Length - 1);
                    for (int i = 0; i <= loopTo; i = checked(i + 1))
                    {
                        ((DialogControls.Control)PropertyGrid.SelectedObjects[i]).DesignTimePropertyChanged();
                    }
                }
            }
            else
            {
                ((DialogControls.Control)PropertyGrid.SelectedObject).DesignTimePropertyChanged();
            }
        }

        private void SetBrowsableAttribute(PropertyDescriptor pd, bool value)
        {
            // Copies the descriptor's attributes without any BrowsableAttribute and adds one with
            // the requested value. It then writes them back through the non-public AttributeArray
            // property of MemberDescriptor, so the grid reads the new visibility.
            var attributes = pd.Attributes.Cast<System.Attribute>().Where(attr => attr as BrowsableAttribute == null).ToList();
            attributes.Add(new BrowsableAttribute(value));
            typeof(MemberDescriptor).GetProperty("AttributeArray", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pd, attributes.ToArray());
        }

        private void PropertyGrid_SelectedObjectsChanged(object sender, EventArgs e)
        {
            if (!Information.IsNothing(PropertyGrid.SelectedObjects) && PropertyGrid.SelectedObjects.Any())
            {
                // One selected object: the filtered properties are made browsable again. This is
                // needed because hiding them while several objects are selected changes the
                // descriptors, and the change would otherwise stay in effect for later selections.
                if (PropertyGrid.SelectedObjects.Length == 1)
                {
                    // single control case - show only the relevant properties
                    PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(PropertyGrid.SelectedObjects[0]);
                    foreach (var prop in mFilteredAttributes)
                    {
                        var pd = pdc.Find(prop, true);
                        if (!Information.IsNothing(pd))
                        {
                            SetBrowsableAttribute(pd, true);
                        }
                    }
                }
                else
                {
                    // multiple controls selected, show only the intersection of all properties
                    object selectedObject;
                    // Several selected objects: the filtered properties are hidden on each
                    // object's descriptors, and the grid is refreshed so it rebuilds its rows with
                    // the changed attributes.
                    foreach (object curObj in PropertyGrid.SelectedObjects)
                    {
                        selectedObject = curObj;
                        if (!Information.IsNothing(RuntimeHelpers.GetObjectValue(selectedObject)))
                        {
                            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(RuntimeHelpers.GetObjectValue(selectedObject));
                            foreach (var prop in mFilteredAttributes)
                            {
                                var pd = pdc.Find(prop, true);
                                if (!Information.IsNothing(pd))
                                {
                                    SetBrowsableAttribute(pd, false);
                                }
                            }
                        }
                    }
                    PropertyGrid.Refresh();
                }
            }
        }

    

    private void PropertyWindow2_RefreshControl(object sender, EventArgs e)
        {
            // Forwards to the same layout refresh that PropertyGrid_PropertyValueChanged uses.
            LayoutWindow.RefreshActualControl();
        }

        public void ShowItems(DialogControls.Control props)
        {
            // Assigning the selection raises SelectedObjectsChanged, which applies the single- or
            // multi-selection filtering.
            PropertyGrid.SelectedObject = props;
        }

        public void ShowItems(DialogControls.Control[] propObjs)
        {
            PropertyGrid.SelectedObjects = propObjs;
        }

        private void Designer_SizeChanged(object sender, EventArgs e)
        {
            var aWindowState = WindowState;

        }

        private void mnuDeleteControl_Click(object sender, EventArgs e)
        {
            // Deletion depends on focus. When the toolbox is active and its hidden-controls list
            // has focus, the hidden controls selected there are deleted by key. Anywhere else in
            // the toolbox, the current control is deleted. Outside the toolbox, the selected
            // layout controls are deleted.
            if ((object)ActiveControl == ToolBoxWindow)
            {
                if ((object)ToolBoxWindow.ActiveControl == ToolBoxWindow.ListUnVisible)
                {
                    if (ToolBoxWindow.ListUnVisible.SelectedItemCount > 0)
                        LayoutWindow.DeleteUnvisibleControl(ToolBoxWindow.ListUnVisible.SelectedKey);
                }
                else
                    LayoutWindow.DeleteControl();
            }
            else
                LayoutWindow.DeleteSelectedControls();
        }

        private void mnuOptions_Click(object sender, EventArgs e)
        {
            var aForm = new Options();
            // The title is refreshed after the options form, because the caption or table name
            // shown in it may have been changed there.
            aForm.Init(Dialog);
            RefreshWindowTitle();
            // Marks the dialog as needing a reload after the dialog's options are edited;
            // mnuMasterDetail_Click does the same.
            mRunReload = true;
        }

        private void mnuMasterDetail_Click(object sender, EventArgs e)
        {
            var aForm = new MasterDetail();
            aForm.Init(Dialog);
            mRunReload = true;
        }

        private void mnuReset_Click(object sender, EventArgs e)
        {
            // Clearing SaveData before Close sends Designer_Closing down the revert path, which
            // restores the backup instead of saving.
            SaveData = false;
            Close();
        }

        private void ToolBoxWindow_Load(object sender, EventArgs e)
        {
        }

        private void mnuAutoGridOrder_Click(object sender, EventArgs e)
        {
            var aForm = new GridOrderDialog();
            aForm.Init(Dialog);
        }

        private void mnuMoveSelected_Click(object sender, EventArgs e)
        {
            LayoutWindow.MoveSelectedControls();
        }

        private void mnuDeleteSelected_Click(object sender, EventArgs e)
        {
            LayoutWindow.DeleteSelectedControls();
        }

        private void mnuSelectAll_Click(object sender, EventArgs e)
        {
            LayoutWindow.SelectAll();
        }

        private void mnuHideEmpty_Click(object sender, EventArgs e)
        {
            LayoutWindow.HideAllEmptyControls();

        }

        private void PropertyGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // Grid rows without a property descriptor, such as category headers, clear the
            // description box.
            if (Information.IsNothing(e.NewSelection.PropertyDescriptor))
                LabelPropInfo.Text = string.Empty;
            else
                LabelPropInfo.Text = e.NewSelection.PropertyDescriptor.Description;
        }

        private void mnuHighlightRelated_Click(object sender, EventArgs e)
        {
            var aForm = new HighlightRelated();
            // The form is shown modally with the dialog as its owner.
            aForm.ShowDialog(Dialog);
        }

        private void mnuRemoveReferenceControls_Click(object sender, EventArgs e)
        {
            LayoutWindow.HideAllReferenceControls();
        }

        private void mnuHideControl_Click(object sender, EventArgs e)
        {
            LayoutWindow.HideSelectedControls();
        }

        private void Designer_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 and the Help menu both open the same designer help topic.
            ShowHelp();
        }

        private void mnuHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// DE: Show Designer Hilfe
        /// US: Show help on designer
        /// </summary>
        private void ShowHelp()
        {
            Dialog.ApplicationObject.ShowHelp(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.Help_Designer);
        }

        private void mnuCopyControls_Click(object sender, EventArgs e)
        {
            LayoutWindow.CopyControls();
        }

        private void mnuPasteControls_Click(object sender, EventArgs e)
        {
            // Pastes the controls most recently copied with mnuCopyControls_Click; both actions
            // are handled by the layout window.
            LayoutWindow.PasteControls();
        }

        private void MainToolBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void mnuInfoRedirect_Click(object sender, EventArgs e)
        {
            // Shown modally with the dialog as owner, like the highlight-related form.
            var aForm = new InfoRedirectForm();
            aForm.ShowDialog(Dialog);
        }
    }
}
