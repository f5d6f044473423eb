/*
 * Lets an administrator maintain the feature search definitions held in
 * Document.Connection.PositionFinder. The administrator picks a definition from a drop-down list,
 * sees its type and priority, edits it in a tab control, and can create, rename or delete
 * definitions. Load sets the captions and the create privilege, the first activation fills the
 * list through RefreshList, and each selection change runs RefreshTab, which shows either four
 * sequential editors or a single flat or plug-in editor, depending on the entry's GuiType. The
 * editors are built once and then rebound to whichever entry is selected, and
 * mCurrentPositionFinderType records which kind currently owns the tab pages. Priority edits
 * change the entry in memory on every keystroke and are written with Update when the box loses
 * focus, while closing the page saves the active editors of the selected entry.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using static Autodesk.Map.IM.GroupAdmin.My.Resources.Resources;

namespace Autodesk.Map.IM.GroupAdmin
{
    using Interaction = Microsoft.VisualBasic.Interaction;

    public class DocPagePositionFinder : DocumentAdminPage
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the four SequentialSearchEditor controls, one per statement. RefreshTab creates
        /// them the first time a sequential entry is shown and reuses them for every later
        /// sequential entry. Any_Closing casts each element back to SequentialSearchEditor, so only
        /// that type may be stored here.
        /// </summary>
        private ArrayList mControlList;
        /// <summary>
        /// Created once in the constructor and reused for every flat entry. RefreshTab rebinds its
        /// connection and entry on each selection instead of building a new editor.
        /// </summary>
        private FlatSearchEditor mFlatSearchEditor;
        /// <summary>
        /// Same reuse rule as the flat editor: one instance, rebound by RefreshTab to each selected
        /// plug-in entry.
        /// </summary>
        private PlugInSearchEditor mPlugInSearchEditor;
        /// <summary>
        /// The GUI type whose editors are currently placed in TabControlMain. RefreshTab rebuilds
        /// the tab pages only when the selected entry's type differs from this value, and otherwise
        /// just rebinds the existing editors.
        /// </summary>
        private PositionFinderEntry.GUITypeEnum mCurrentPositionFinderType;
        /// <summary>
        /// Set when the priority text parses as an integer and has been copied into the entry. It
        /// is cleared on a parse failure and at the end of Save. TextBoxPriority_Leave writes to
        /// the database only while it is set.
        /// </summary>
        private bool mChanged = false;
        /// <summary>
        /// The editor fields and the list are created before InitializeComponent, and the property
        /// setters run inside it attach the click, selection and text handlers.
        /// </summary>
        public DocPagePositionFinder()
        {
            Load += new EventHandler(DocPagePositionFinder_Load);
            ActivatedFirstTime += new EventHandler(DocPagePositionFinder_ActivatedFirstTime);
            mControlList = new ArrayList();
            mFlatSearchEditor = new FlatSearchEditor();
            mPlugInSearchEditor = new PlugInSearchEditor();
            InitializeComponent();
        }
        /// <summary>
        /// Disposes the designer container only on an explicit Dispose call, then lets the base
        /// class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.Windows.Forms.GroupBox _GroupBox1;

        internal virtual System.Windows.Forms.GroupBox GroupBox1
        {
            get
            {
                return _GroupBox1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _GroupBox1 = value;
            }
        }

        private System.Windows.Forms.Panel _Panel3;

        internal virtual System.Windows.Forms.Panel Panel3
        {
            get
            {
                return _Panel3;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel3 = value;
            }
        }

        private System.Windows.Forms.TabControl _TabControlMain;

        internal virtual System.Windows.Forms.TabControl TabControlMain
        {
            get
            {
                return _TabControlMain;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _TabControlMain = value;
            }
        }

        private System.Windows.Forms.Panel _Panel2;

        internal virtual System.Windows.Forms.Panel Panel2
        {
            get
            {
                return _Panel2;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel2 = value;
            }
        }

        private System.Windows.Forms.Panel _Panel1;

        internal virtual System.Windows.Forms.Panel Panel1
        {
            get
            {
                return _Panel1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        private System.Windows.Forms.Button _ButtonHelp;

        internal virtual System.Windows.Forms.Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // The setter detaches the handler from the old button before storing the new one
                // and attaching it there, so replacing the control moves the handler rather than
                // leaving it on both. Removing works with a fresh delegate because delegates
                // compare equal when target and method match. The other handler-bearing setters
                // follow the same pattern.
                EventHandler handler = new EventHandler(ButtonHelp_Click);
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click -= handler;
                }

                _ButtonHelp = value;
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click += handler;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonDelete;

        internal virtual System.Windows.Forms.Button ButtonDelete
        {
            get
            {
                return _ButtonDelete;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(ButtonDelete_Click);
                if (_ButtonDelete != null)
                {
                    _ButtonDelete.Click -= handler;
                }

                _ButtonDelete = value;
                if (_ButtonDelete != null)
                {
                    _ButtonDelete.Click += handler;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonCreate;

        internal virtual System.Windows.Forms.Button ButtonCreate
        {
            get
            {
                return _ButtonCreate;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(ButtonCreate_Click);
                if (_ButtonCreate != null)
                {
                    _ButtonCreate.Click -= handler;
                }

                _ButtonCreate = value;
                if (_ButtonCreate != null)
                {
                    _ButtonCreate.Click += handler;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonRename;

        internal virtual System.Windows.Forms.Button ButtonRename
        {
            get
            {
                return _ButtonRename;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(ButtonRename_Click);
                if (_ButtonRename != null)
                {
                    _ButtonRename.Click -= handler;
                }

                _ButtonRename = value;
                if (_ButtonRename != null)
                {
                    _ButtonRename.Click += handler;
                }
            }
        }

        private System.Windows.Forms.ComboBox _ListDefinitions;

        internal virtual System.Windows.Forms.ComboBox ListDefinitions
        {
            get
            {
                return _ListDefinitions;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Because SelectedIndexChanged is wired here, every assignment to SelectedIndex or
                // SelectedItem in RefreshList, ButtonCreate_Click and ButtonRename_Click also runs
                // RefreshTab.
                EventHandler handler = new EventHandler(ListDefinitions_SelectedIndexChanged);
                if (_ListDefinitions != null)
                {
                    _ListDefinitions.SelectedIndexChanged -= handler;
                }

                _ListDefinitions = value;
                if (_ListDefinitions != null)
                {
                    _ListDefinitions.SelectedIndexChanged += handler;
                }
            }
        }

        private System.Windows.Forms.Label _Label1;

        internal virtual System.Windows.Forms.Label Label1
        {
            get
            {
                return _Label1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        private System.Windows.Forms.Label _Label3;

        internal virtual System.Windows.Forms.Label Label3
        {
            get
            {
                return _Label3;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label3 = value;
            }
        }

        private System.Windows.Forms.TextBox _TextBoxType;

        internal virtual System.Windows.Forms.TextBox TextBoxType
        {
            get
            {
                return _TextBoxType;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _TextBoxType = value;
            }
        }

        private System.Windows.Forms.Label _Label2;

        internal virtual System.Windows.Forms.Label Label2
        {
            get
            {
                return _Label2;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }

        private System.Windows.Forms.TextBox _TextBoxPriority;

        internal virtual System.Windows.Forms.TextBox TextBoxPriority
        {
            get
            {
                return _TextBoxPriority;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Two handlers cooperate: TextChanged copies each parsable value into the entry
                // and marks it changed, and Leave persists it. TextChanged also fires when code
                // assigns Text, for example in RefreshTab.
                EventHandler textChangedHandler = new EventHandler(TextBoxPriority_TextChanged);
                EventHandler leaveHandler = new EventHandler(TextBoxPriority_Leave);
                if (_TextBoxPriority != null)
                {
                    _TextBoxPriority.TextChanged -= textChangedHandler;
                    _TextBoxPriority.Leave -= leaveHandler;
                }

                _TextBoxPriority = value;
                if (_TextBoxPriority != null)
                {
                    _TextBoxPriority.TextChanged += textChangedHandler;
                    _TextBoxPriority.Leave += leaveHandler;
                }
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DocPagePositionFinder));
            GroupBox1 = new System.Windows.Forms.GroupBox();
            Panel3 = new System.Windows.Forms.Panel();
            TabControlMain = new System.Windows.Forms.TabControl();
            Panel2 = new System.Windows.Forms.Panel();
            Panel1 = new System.Windows.Forms.Panel();
            TextBoxPriority = new System.Windows.Forms.TextBox();
            TextBoxType = new System.Windows.Forms.TextBox();
            ListDefinitions = new System.Windows.Forms.ComboBox();
            Label3 = new System.Windows.Forms.Label();
            Label2 = new System.Windows.Forms.Label();
            Label1 = new System.Windows.Forms.Label();
            ButtonRename = new System.Windows.Forms.Button();
            ButtonHelp = new System.Windows.Forms.Button();
            ButtonDelete = new System.Windows.Forms.Button();
            ButtonCreate = new System.Windows.Forms.Button();
            GroupBox1.SuspendLayout();
            Panel3.SuspendLayout();
            Panel1.SuspendLayout();
            SuspendLayout();
            // GroupBox1
            GroupBox1.Controls.Add(Panel3);
            GroupBox1.Controls.Add(Panel2);
            GroupBox1.Controls.Add(Panel1);
            resources.ApplyResources(GroupBox1, "GroupBox1");
            GroupBox1.Name = "GroupBox1";
            GroupBox1.TabStop = false;
            // Panel3
            Panel3.Controls.Add(TabControlMain);
            resources.ApplyResources(Panel3, "Panel3");
            Panel3.Name = "Panel3";
            // TabControlMain
            resources.ApplyResources(TabControlMain, "TabControlMain");
            TabControlMain.Name = "TabControlMain";
            TabControlMain.SelectedIndex = 0;
            // Panel2
            resources.ApplyResources(Panel2, "Panel2");
            Panel2.Name = "Panel2";
            // Panel1
            Panel1.Controls.Add(TextBoxPriority);
            Panel1.Controls.Add(TextBoxType);
            Panel1.Controls.Add(ListDefinitions);
            Panel1.Controls.Add(Label3);
            Panel1.Controls.Add(Label2);
            Panel1.Controls.Add(Label1);
            Panel1.Controls.Add(ButtonRename);
            Panel1.Controls.Add(ButtonHelp);
            Panel1.Controls.Add(ButtonDelete);
            Panel1.Controls.Add(ButtonCreate);
            resources.ApplyResources(Panel1, "Panel1");
            Panel1.Name = "Panel1";
            // TextBoxPriority
            resources.ApplyResources(TextBoxPriority, "TextBoxPriority");
            TextBoxPriority.Name = "TextBoxPriority";
            // TextBoxType
            resources.ApplyResources(TextBoxType, "TextBoxType");
            TextBoxType.Name = "TextBoxType";
            TextBoxType.ReadOnly = true;
            // ListDefinitions
            ListDefinitions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ListDefinitions.FormattingEnabled = true;
            resources.ApplyResources(ListDefinitions, "ListDefinitions");
            ListDefinitions.Name = "ListDefinitions";
            // Label3
            resources.ApplyResources(Label3, "Label3");
            Label3.Name = "Label3";
            // Label2
            resources.ApplyResources(Label2, "Label2");
            Label2.Name = "Label2";
            // Label1
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            // ButtonRename
            resources.ApplyResources(ButtonRename, "ButtonRename");
            ButtonRename.Name = "ButtonRename";
            ButtonRename.UseVisualStyleBackColor = true;
            // ButtonHelp
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // ButtonDelete
            resources.ApplyResources(ButtonDelete, "ButtonDelete");
            ButtonDelete.Name = "ButtonDelete";
            ButtonDelete.UseVisualStyleBackColor = true;
            // ButtonCreate
            resources.ApplyResources(ButtonCreate, "ButtonCreate");
            ButtonCreate.Name = "ButtonCreate";
            ButtonCreate.UseVisualStyleBackColor = true;
            // DocPagePositionFinder
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(GroupBox1);
            Name = "DocPagePositionFinder";
            GroupBox1.ResumeLayout(false);
            Panel3.ResumeLayout(false);
            Panel1.ResumeLayout(false);
            Panel1.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Default first statement given to a new sequential definition. Both CAPTION and the
        /// pattern are passed through lower(), so the match ignores case. The {0} slot is a format
        /// placeholder, and this class only stores the string.
        /// </summary>
        private const string defaultSequentialTextboxStmt = @"select F_CLASS_NAME, CAPTION from TB_DICTIONARY where lower(CAPTION) like lower('{0}') order by CAPTION";

        private void DocPagePositionFinder_Load(object sender, EventArgs e)
        {
            Text = FeatureSearch;
            MenuItemText = MenuItemFeatureSearch;
            // The Insert privilege is checked only here. Delete and Update are rechecked on every
            // list refresh.
            ButtonCreate.Enabled = Document.Connection.PositionFinder.IsDatabaseOperationAllowed(PrivilegeType.Insert);
            // Any_Closing is attached here, on Load, rather than in the constructor.
            Closing += new Autodesk.Map.IM.Forms.Events.CancelEventHandler(Any_Closing);
        }
        /// <summary>
        /// Flushes the editors that belong to the selected entry's type and marks them closed. It
        /// does nothing when no entry is selected or the connection is not open. Priority edits are
        /// not saved here; they go through TextBoxPriority_Leave.
        /// </summary>
        private void Any_Closing(object sender, CancelEventArgs e)
        {
            PositionFinderEntry tPositionFinderEntry = (PositionFinderEntry)ListDefinitions.SelectedItem;
            if (tPositionFinderEntry != null)
            {
                // The connection is cast to Connection to read IsOpen. A connection of another
                // type would make the cast throw InvalidCastException.
                if (Document.Connection is object && ((Connection)Document.Connection).IsOpen)
                {
                    switch (tPositionFinderEntry.GuiType)
                    {
                        case PositionFinderEntry.GUITypeEnum.Sequential:
                            {
                                // All four sequential editors are saved, since each one edits a
                                // separate statement of the same entry. If the list is still
                                // empty, the loop does nothing.
                                var loopTo = mControlList.GetEnumerator();
                                while (loopTo.MoveNext())
                                {
                                    SequentialSearchEditor tControl = (SequentialSearchEditor)loopTo.Current;
                                    if (tControl != null)
                                    {
                                        tControl.Save();
                                        tControl.IsClosed = true;
                                    }
                                }

                                break;
                            }

                        case PositionFinderEntry.GUITypeEnum.Flat:
                            {
                                if (mFlatSearchEditor is object)
                                {
                                    mFlatSearchEditor.Save();
                                    mFlatSearchEditor.IsClosed = true;
                                }

                                break;
                            }

                        case PositionFinderEntry.GUITypeEnum.PlugIn:
                            {
                                if (mPlugInSearchEditor is object)
                                {
                                    mPlugInSearchEditor.Save();
                                    mPlugInSearchEditor.IsClosed = true;
                                }

                                break;
                            }
                    }
                }
            }
        }
        /// <summary>
        /// Loading is deferred until the page is first activated, so the position finder collection
        /// is not read while the page is only being constructed.
        /// </summary>
        private void DocPagePositionFinder_ActivatedFirstTime(object sender, EventArgs e)
        {
            RefreshList();
        }

        /// <summary>
        /// Rebuilds the drop-down from the connection's collection, then sets the controls' enabled
        /// and visible state from the current privileges. It runs after first activation, create,
        /// rename and delete.
        /// </summary>
        private void RefreshList()
        {
            ListDefinitions.Items.Clear();
            foreach (PositionFinderEntry t in Document.Connection.PositionFinder)
                ListDefinitions.Items.Add(t);
            if (ListDefinitions.Items.Count > 0)
            {
                // After Items.Clear the index is -1, so setting it to 0 always raises
                // SelectedIndexChanged and RefreshTab shows the first entry.
                ListDefinitions.SelectedIndex = 0;
                TabControlMain.Visible = true;
                // The Update privilege governs tab editing, renaming and priority, and Delete
                // governs only the delete button. For example, a user with Update but without
                // Delete can rename and edit while ButtonDelete stays disabled.
                TabControlMain.Enabled = Document.Connection.PositionFinder.IsDatabaseOperationAllowed(PrivilegeType.Update);
                ButtonDelete.Enabled = Document.Connection.PositionFinder.IsDatabaseOperationAllowed(PrivilegeType.Delete);
                ButtonRename.Enabled = Document.Connection.PositionFinder.IsDatabaseOperationAllowed(PrivilegeType.Update);
                TextBoxPriority.Enabled = Document.Connection.PositionFinder.IsDatabaseOperationAllowed(PrivilegeType.Update);
            }
            else
            {
                // With no definitions there is nothing to edit, so the editors are hidden and the
                // per-entry controls are cleared and disabled.
                TabControlMain.Visible = false;
                ButtonDelete.Enabled = false;
                ButtonRename.Enabled = false;
                // Clearing the text raises TextChanged, but the list is empty and SelectedItem is
                // null at this point, so that handler changes nothing.
                TextBoxPriority.Text = "";
                TextBoxPriority.Enabled = false;
                TextBoxType.Text = "";
            }
        }
        private void ListDefinitions_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshTab();
        }
        /// <summary>
        /// Reads Priority and GuiType from the selected entry, so a selection must exist when it
        /// runs. A GuiType outside the three cases leaves the tabs and the type box as they were.
        /// </summary>
        private void RefreshTab()
        {
            PositionFinderEntry tPositionFinderEntry = (PositionFinderEntry)ListDefinitions.SelectedItem;
            TextBoxPriority.Text = tPositionFinderEntry.Priority.ToString();
            // The assignment above raises TextChanged when the text differs, which turns the box
            // red; this restores black for the freshly loaded value.
            TextBoxPriority.ForeColor = System.Drawing.Color.Black;
            switch (tPositionFinderEntry.GuiType)
            {
                case PositionFinderEntry.GUITypeEnum.Sequential:
                    {
                        TextBoxType.Text = SequentialSearch;
                        // The four sequential editors are created only once; later calls reuse
                        // them.
                        if (mControlList.Count == 0)
                        {
                            // The count of four is fixed. Tab number n (1 to 4) edits Item(n - 1),
                            // so the tab labelled Statement 3 edits Item(2).
                            for (int tCount = 1, loopTo = 4; tCount <= loopTo; tCount++)
                            {
                                var tControl = new SequentialSearchEditor();
                                tControl.Dock = DockStyle.Fill;
                                mControlList.Add(tControl);
                            }
                        }

                        // Switching in from another type clears the pages and rebuilds four tabs
                        // around the reused controls. When the previous entry was also sequential,
                        // the tabs stay in place and only the bindings and data are refreshed.
                        if (mCurrentPositionFinderType != PositionFinderEntry.GUITypeEnum.Sequential)
                        {
                            TabControlMain.TabPages.Clear();
                            for (int tCount = 1, loopTo1 = 4; tCount <= loopTo1; tCount++)
                            {
                                var tControl = (SequentialSearchEditor)mControlList[tCount - 1];
                                tControl.Document = Document;
                                tControl.PositionFinderEntry = tPositionFinderEntry;
                                tControl.PositionFinderItem = tPositionFinderEntry.Item(tCount - 1);
                                tControl.RefreshData();
                                var tTabPage = new TabPage();
                                TabControlMain.TabPages.Add(tTabPage);
                                // The caption is the Statement resource text followed by a space
                                // and the tab's 1-based number.
                                tTabPage.Text = Statement + " " + Conversions.ToString(tCount);
                                tTabPage.Controls.Add(tControl);
                            }

                            // Recorded after the tabs are built, so the next sequential selection
                            // takes the cheaper rebind-only branch.
                            mCurrentPositionFinderType = PositionFinderEntry.GUITypeEnum.Sequential;
                        }
                        else
                        {
                            for (int tCount = 1, loopTo2 = 4; tCount <= loopTo2; tCount++)
                            {
                                var tControl = (SequentialSearchEditor)mControlList[tCount - 1];
                                tControl.Document = Document;
                                tControl.PositionFinderEntry = tPositionFinderEntry;
                                tControl.PositionFinderItem = tPositionFinderEntry.Item(tCount - 1);
                                tControl.RefreshData();
                            }
                        }

                        break;
                    }

                // The type text is set on every flat selection. The single Settings tab is built
                // only when switching in from another type, while the connection, entry and data
                // are rebound on every call.
                case PositionFinderEntry.GUITypeEnum.Flat:
                    {
                        TextBoxType.Text = FlatSearch;
                        if (mCurrentPositionFinderType != PositionFinderEntry.GUITypeEnum.Flat)
                        {
                            TabControlMain.TabPages.Clear();
                            var tTabPage = new TabPage();
                            TabControlMain.TabPages.Add(tTabPage);
                            tTabPage.Text = Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.Settings;
                            mFlatSearchEditor.Dock = DockStyle.Fill;
                            tTabPage.Controls.Add(mFlatSearchEditor);
                            mCurrentPositionFinderType = PositionFinderEntry.GUITypeEnum.Flat;
                        }

                        mFlatSearchEditor.TBConnection = Document.Connection;
                        mFlatSearchEditor.PositionFinderEntry = tPositionFinderEntry;
                        mFlatSearchEditor.RefreshData();
                        break;
                    }

                case PositionFinderEntry.GUITypeEnum.PlugIn:
                    {
                        // Here the type text is set only when switching in. It stays correct for
                        // consecutive plug-in entries because nothing else changes it while this
                        // type is active.
                        if (mCurrentPositionFinderType != PositionFinderEntry.GUITypeEnum.PlugIn)
                        {
                            TabControlMain.TabPages.Clear();
                            TextBoxType.Text = PlugInSearch;
                            var tTabPage = new TabPage();
                            TabControlMain.TabPages.Add(tTabPage);
                            tTabPage.Text = Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.Settings;
                            mPlugInSearchEditor.Dock = DockStyle.Fill;
                            tTabPage.Controls.Add(mPlugInSearchEditor);
                            mCurrentPositionFinderType = PositionFinderEntry.GUITypeEnum.PlugIn;
                        }

                        mPlugInSearchEditor.TBConnection = Document.Connection;
                        mPlugInSearchEditor.PositionFinderEntry = tPositionFinderEntry;
                        mPlugInSearchEditor.RefreshData();
                        break;
                    }
            }
        }
        /// <summary>
        /// Builds the forbidden-name list from every existing definition, upper-cased and trimmed,
        /// before showing the create dialog.
        /// </summary>
        private void ButtonCreate_Click(object sender, EventArgs e)
        {
            var tDialog = new CreatePositionFinderDialog();
            tDialog.Application = Application;
            foreach (PositionFinderEntry t in Document.Connection.PositionFinder)
                tDialog.ForbiddenNames.Add(t.Name.ToUpper().Trim());
            Autodesk.Map.IM.Data.Attribute tNameAttribute = AttributeCache.GetAttribute(Document.Connection, typeof(PositionFinderEntry), "Name");
            int? tMaxLength = tNameAttribute.GetMaxLength();
            // IIf evaluates both branches and returns an object, hence the ToInteger. A maximum of
            // 50 gives MaxLength 50. An unknown maximum gives 0, which a WinForms TextBox treats
            // as no explicit limit.
            tDialog.TextBoxName.MaxLength = Conversions.ToInteger(Interaction.IIf(tMaxLength != null, tMaxLength.GetValueOrDefault(), 0));
            if (tDialog.ShowDialog() == DialogResult.OK)
            {
                // The name is validated against the Name attribute's rules only after the dialog
                // closes with OK. A failure shows the validation message and returns without
                // creating anything.
                var tResult = tNameAttribute.IsValid(tDialog.TextBoxName.Text);
                if (!tResult.Equals(AttributeValidationResult.Succeed))
                {
                    TaskDialog.Show(this, InputValidationError, CreateNewFeatureSearchDefinition, tNameAttribute.GetValidationErrorMessage(tResult, true, true), TaskDialogButtons.OK, TaskDialogIcons.Information, null);
                    return;
                }

                // Each type gets its own defaults. Flat entries get FID and GEOM as their key and
                // geometry columns, sequential entries get a text-box input and the default
                // statement for their first step, and plug-in entries get none.
                var tPositionFinderEntry = new PositionFinderEntry(Document.Connection, tDialog.TextBoxName.Text);
                tPositionFinderEntry.GuiType = tDialog.PositionFinderGUIType;
                if (tPositionFinderEntry.GuiType == PositionFinderEntry.GUITypeEnum.Flat)
                {
                    tPositionFinderEntry.PrimaryKeyColumn = "FID";
                    tPositionFinderEntry.GeometryColumn = "GEOM";
                }
                else if (tPositionFinderEntry.GuiType == PositionFinderEntry.GUITypeEnum.Sequential)
                {
                    tPositionFinderEntry.InputType1 = PositionFinderEntry.InputType.TextBox;
                    tPositionFinderEntry.SelectStatement1 = defaultSequentialTextboxStmt;
                }

                // RefreshList selects the first entry, then the new entry is selected explicitly,
                // so RefreshTab runs twice. Only a duplicate-name violation is caught; any other
                // exception propagates to the caller.
                try
                {
                    Document.Connection.PositionFinder.Add(tPositionFinderEntry);
                    RefreshList();
                    ListDefinitions.SelectedItem = tPositionFinderEntry;
                }
                catch (UniqueConstraintViolatedException)
                {
                    MessageBox.Show(ErrorMessageFeatureSearchDefinitionName, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// The entry's name is formatted into both the prompt and the title. After a Yes,
        /// RefreshList reselects the first remaining entry or empties the page. The button is
        /// disabled when the list is empty, so a selection exists here.
        /// </summary>
        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            var tPositionFinderEntry = (PositionFinderEntry)ListDefinitions.SelectedItem;
            if (MessageBox.Show(string.Format(DeleteFeatureSearch, tPositionFinderEntry.Name), string.Format(DeleteFeatureSearchTitle, tPositionFinderEntry.Name), MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
            {
                Document.Connection.PositionFinder.Remove(tPositionFinderEntry);
                RefreshList();
            }
        }
        private void ButtonRename_Click(object sender, EventArgs e)
        {
            var tCreateDialog = new CreateNameDialog();
            var tPositionFinder = (PositionFinderEntry)ListDefinitions.SelectedItem;
            // The entry being renamed is left out of the forbidden names by reference comparison,
            // so confirming its current name is allowed.
            foreach (PositionFinderEntry t in Document.Connection.PositionFinder)
                if ((object)t != tPositionFinder)
                    tCreateDialog.ForbiddenNames.Add(t.Name.ToUpper().Trim());
            tCreateDialog.HelpContext = Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.help_RenamePositionFinderDialog;
            tCreateDialog.Text = Rename;
            tCreateDialog.TextBoxName.Text = tPositionFinder.Name;
            // Same length rule as in ButtonCreate_Click: the Name attribute's maximum, or 0 when
            // it has none.
            int? tMaxLength = AttributeCache.GetAttribute(Document.Connection, typeof(PositionFinderEntry), "Name").GetMaxLength();
            tCreateDialog.TextBoxName.MaxLength = Conversions.ToInteger(Interaction.IIf(tMaxLength != null, tMaxLength.GetValueOrDefault(), 0));
            if (tCreateDialog.ShowDialog() == DialogResult.OK)
            {
                // The old name is kept so the in-memory entry can be rolled back if Update fails.
                string tCurrentName = tPositionFinder.Name;
                try
                {
                    tPositionFinder.Name = tCreateDialog.TextBoxName.Text;
                    tPositionFinder.Update();
                    RefreshList();
                    ListDefinitions.SelectedItem = tPositionFinder;
                }
                catch (System.Exception ex)
                {
                    if (ex is UniqueConstraintViolatedException)
                    {
                        MessageBox.Show(ErrorMessageFeatureSearchDefinitionName, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(ex.Message, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // Rolls the entry back to its previous name after any failure, including a
                    // duplicate-name violation.
                    tPositionFinder.Name = tCurrentName;
                }
            }
        }
        /// <summary>
        /// Runs on every keystroke and on every programmatic Text change. For example, typing 12
        /// sets Priority to 1 and then to 12 in memory, showing red until saved. int.TryParse
        /// accepts surrounding spaces and a sign, so " -3" becomes -3, while an empty box or a
        /// value beyond the Int32 range fails.
        /// </summary>
        private void TextBoxPriority_TextChanged(object sender, EventArgs e)
        {
            var tPositionFinderEntry = (PositionFinderEntry)ListDefinitions.SelectedItem;
            if (tPositionFinderEntry is object)
            {
                int tValue;
                if (int.TryParse(TextBoxPriority.Text, out tValue))
                {
                    tPositionFinderEntry.Priority = tValue;
                    TextBoxPriority.ForeColor = System.Drawing.Color.Red;
                    mChanged = true;
                }
                else
                {
                    // Restoring the text re-enters this handler, where the old value parses and
                    // briefly turns the box red; the two lines after it then set black and clear
                    // mChanged. Erasing the whole box therefore triggers the warning and brings
                    // back the stored priority.
                    MessageBox.Show(InvalidFormat, Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    TextBoxPriority.Text = tPositionFinderEntry.Priority.ToString();
                    TextBoxPriority.ForeColor = System.Drawing.Color.Black;
                    mChanged = false;
                }
            }
        }
        /// <summary>
        /// Persists only a priority that TextChanged has accepted since the last save, so tabbing
        /// through the box without typing writes nothing.
        /// </summary>
        private void TextBoxPriority_Leave(object sender, EventArgs e)
        {
            if (mChanged)
            {
                Save();
                TextBoxPriority.ForeColor = System.Drawing.Color.Black;
            }
        }
        /// <summary>
        /// Writes the selected entry with Update and shows any error instead of rethrowing it.
        /// mChanged is cleared even when Update fails, so the next Leave will not retry unless the
        /// text changes again.
        /// </summary>
        private void Save()
        {
            PositionFinderEntry tPositionFinderEntry = (PositionFinderEntry)ListDefinitions.SelectedItem;
            if (tPositionFinderEntry != null)
            {
                try
                {
                    tPositionFinderEntry.Update();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            mChanged = false;
        }
        /// <summary>
        /// Opens the help topic for this page through the hosting application.
        /// </summary>
        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.help_DocPagePositionFinder);
        }
    }
}
