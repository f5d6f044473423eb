/*
 * Shows the workspaces of the application's current connection as a single-select list and lets
 * the user pick one to open. On Load it sets the product-specific title icon and fills the list
 * with one item per workspace, storing the Workspace object in the item's Tag. It also preselects
 * the item whose name matches the per-user LAST_SELECTED_WORKSPACE setting. Selection changes
 * drive the Open button's enabled state, and Open or a double-click writes the chosen name back to
 * that setting and closes the dialog with DialogResult.OK. SelectedWorkspace then returns the
 * chosen Workspace from the item's Tag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Forms.Manager

{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

    public class OpenWorkspaceForm : ApplicationForm
    {
        /// <summary>
        /// Marked as an error, so any call to this parameterless constructor fails to compile; it
        /// would chain to the constructor below with Application.Active.
        /// </summary>
        [Obsolete("Use constructor New(application) instead.", true)]
        public OpenWorkspaceForm() : this(Autodesk.Map.IM.Forms.Application.Active)
        {
        }

        /// <summary>
        /// Load and FormClosing are hooked before InitializeComponent runs; the control properties
        /// assigned inside InitializeComponent wire their own click and selection handlers through
        /// their setters.
        /// </summary>
        public OpenWorkspaceForm(Autodesk.Map.IM.Forms.Application application) : base(application)
        {
            Load += new EventHandler(OpenWorkspaceForm_Load);
            FormClosing += new FormClosingEventHandler(OpenWorkspaceForm_FormClosing);

            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView _ListViewWorkspaces;

        /// <summary>
        /// The setter moves DoubleClick and SelectedIndexChanged from the old list view to the new
        /// one. A freshly built delegate still removes the earlier subscription because delegates
        /// compare equal by target and method. Synchronized makes the setter hold a lock on this
        /// form instance.
        /// </summary>
        internal virtual System.Windows.Forms.ListView ListViewWorkspaces

        {
            get { return _ListViewWorkspaces; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler doubleClickHandler = new EventHandler(ListViewWorkspaces_DoubleClick);
                System.EventHandler selectedIndexChangedHandler = new EventHandler(ListViewWorkspaces_SelectedIndexChanged);
                if (_ListViewWorkspaces is not null)
                {
                    _ListViewWorkspaces.DoubleClick -= doubleClickHandler;
                    _ListViewWorkspaces.SelectedIndexChanged -= selectedIndexChangedHandler;
                }

                _ListViewWorkspaces = value;
                if (_ListViewWorkspaces is not null)
                {
                    _ListViewWorkspaces.DoubleClick += doubleClickHandler;
                    _ListViewWorkspaces.SelectedIndexChanged += selectedIndexChangedHandler;
                }
            }
        }

        private System.Windows.Forms.Panel _PanelButtons;

        internal virtual System.Windows.Forms.Panel PanelButtons

        {
            get { return _PanelButtons; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelButtons = value;
            }
        }

        private System.Windows.Forms.Button _ButtonOpen;

        /// <summary>
        /// This is the same swap as ListViewWorkspaces, for Click only; PanelButtons, ButtonCancel,
        /// PanelTop and LabelWorkspaceInfo have plain setters that attach no handlers.
        /// </summary>
        internal virtual System.Windows.Forms.Button ButtonOpen

        {
            get { return _ButtonOpen; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new System.EventHandler(ButtonOpen_Click);
                if (_ButtonOpen is not null)
                    _ButtonOpen.Click -= handler;
                _ButtonOpen = value;
                if (_ButtonOpen is not null)
                    _ButtonOpen.Click += handler;
            }
        }

        private System.Windows.Forms.Button _ButtonCancel;

        internal virtual System.Windows.Forms.Button ButtonCancel

        {
            get { return _ButtonCancel; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ButtonCancel = value;
            }
        }

        private System.Windows.Forms.Button _ButtonHelp;

        internal virtual System.Windows.Forms.Button ButtonHelp

        {
            get { return _ButtonHelp; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new System.EventHandler(ButtonHelp_Click);
                if (_ButtonHelp is not null)
                    _ButtonHelp.Click -= handler;
                _ButtonHelp = value;
                if (_ButtonHelp is not null)
                    _ButtonHelp.Click += handler;
            }
        }

        private System.Windows.Forms.Panel _PanelTop;

        internal virtual System.Windows.Forms.Panel PanelTop

        {
            get { return _PanelTop; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelTop = value;
            }
        }

        private System.Windows.Forms.Label _LabelWorkspaceInfo;

        internal virtual System.Windows.Forms.Label LabelWorkspaceInfo

        {
            get { return _LabelWorkspaceInfo; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelWorkspaceInfo = value;
            }
        }

        /// <summary>
        /// Creates each control through its property so handlers attach, then applies layout and
        /// text from the form's resources. The list view is single-select with HideSelection off,
        /// so the chosen row stays highlighted without focus. ButtonOpen and ButtonCancel are
        /// AcceptButton and CancelButton, so Enter and Esc reach them.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenWorkspaceForm));
            ListViewWorkspaces = new System.Windows.Forms.ListView();
            PanelButtons = new System.Windows.Forms.Panel();
            ButtonHelp = new System.Windows.Forms.Button();
            ButtonCancel = new System.Windows.Forms.Button();
            ButtonOpen = new System.Windows.Forms.Button();
            PanelTop = new System.Windows.Forms.Panel();
            LabelWorkspaceInfo = new System.Windows.Forms.Label();
            PanelButtons.SuspendLayout();
            PanelTop.SuspendLayout();
            SuspendLayout();
            // 
            // ListViewWorkspaces
            // 
            resources.ApplyResources(ListViewWorkspaces, "ListViewWorkspaces");
            ListViewWorkspaces.HideSelection = false;
            ListViewWorkspaces.MultiSelect = false;
            ListViewWorkspaces.Name = "ListViewWorkspaces";
            ListViewWorkspaces.UseCompatibleStateImageBehavior = false;
            ListViewWorkspaces.View = System.Windows.Forms.View.SmallIcon;
            // 
            // PanelButtons
            // 
            PanelButtons.Controls.Add(ButtonHelp);
            PanelButtons.Controls.Add(ButtonCancel);
            PanelButtons.Controls.Add(ButtonOpen);
            resources.ApplyResources(PanelButtons, "PanelButtons");
            PanelButtons.Name = "PanelButtons";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.Name = "ButtonCancel";
            // 
            // ButtonOpen
            // 
            resources.ApplyResources(ButtonOpen, "ButtonOpen");
            ButtonOpen.DialogResult = System.Windows.Forms.DialogResult.OK;
            ButtonOpen.Name = "ButtonOpen";
            // 
            // PanelTop
            // 
            PanelTop.Controls.Add(LabelWorkspaceInfo);
            resources.ApplyResources(PanelTop, "PanelTop");
            PanelTop.Name = "PanelTop";
            // 
            // LabelWorkspaceInfo
            // 
            resources.ApplyResources(LabelWorkspaceInfo, "LabelWorkspaceInfo");
            LabelWorkspaceInfo.Name = "LabelWorkspaceInfo";
            // 
            // OpenWorkspaceForm
            // 
            this.AcceptButton = ButtonOpen;
            resources.ApplyResources(this, "$this");
            this.CancelButton = ButtonCancel;
            Controls.Add(ListViewWorkspaces);
            Controls.Add(PanelTop);
            Controls.Add(PanelButtons);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OpenWorkspaceForm";
            TopMost = true;
            PanelButtons.ResumeLayout(false);
            PanelTop.ResumeLayout(false);
            PanelTop.PerformLayout();
            ResumeLayout(false);

        }

        /// <summary>
        /// Returns null when no item is selected; otherwise it returns the Workspace stored in the
        /// first selected item's Tag by OpenWorkspaceForm_Load. MultiSelect is false, so at most
        /// one item is selected.
        /// </summary>
        public Autodesk.Map.IM.Data.Sys.Workspace SelectedWorkspace
        {
            get
            {
                Autodesk.Map.IM.Data.Sys.Workspace selectedWorkspace = null;
                System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = ListViewWorkspaces.SelectedItems;

                if (selectedItems.Count > 0)
                {
                    selectedWorkspace = (Autodesk.Map.IM.Data.Sys.Workspace)selectedItems[0].Tag;
                }
                return selectedWorkspace;
            }
        }
        private void OpenWorkspaceForm_Load(object sender, System.EventArgs e)
        {
            IconNames icon;
            // Any product value not listed falls back to the Desktop title icon, the same as
            // Product.Desktop.
            switch (ProductInfo.CurrentlyRunning)
            {
                case Product.Desktop:
                    Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(IconNames.DesktopIconFormTitle);
                    break;
                case Product.IMDC:
                    Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(IconNames.IMDCIconFormTitle);
                    break;
                case Product.Server:
                    Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(IconNames.ServerIconFormTitle);
                    break;
                case Product.ServerDWFViewer:
                    Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(IconNames.DWFViewerIconFormTitle);
                    break;
                default:
                    Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(IconNames.DesktopIconFormTitle);
                    break;
            }
            // Open starts disabled; selecting the remembered workspace below goes through the
            // SelectedIndexChanged handler, which enables it again.
            ButtonOpen.Enabled = false;
            ListViewWorkspaces.SmallImageList = ImageListProvider.Imagelist;

            icon = IconNames.SmallWorkspace;
            // Every item uses the same small workspace image, looked up in the shared image list
            // by the enum member's name.
            int imageIndex = ImageListProvider.GetImageIndex(icon.ToString());
            // The value is read per current user; when the key is absent the default "no
            // selection" is returned, which matches a workspace only if one has exactly that name.
            string lastSelectedWorkspace = Application.Settings.ReadString("MANAGEMENT", "LAST_SELECTED_WORKSPACE", Autodesk.Map.IM.Settings.Dependency.CurrentUser, "no selection");

            foreach (Autodesk.Map.IM.Data.Sys.Workspace ws in Application.Connection.Workspaces)
            {
                ListViewItem item = new ListViewItem(ws.Name, imageIndex);
                item.Tag = ws;
                var lvItem = ListViewWorkspaces.Items.Add(item);
                // string.Equals is ordinal and case-sensitive, so a name that differs only in
                // letter case is not reselected.
                if (string.Equals(ws.Name, lastSelectedWorkspace))
                {
                    lvItem.Selected = true;
                    lvItem.Focused = true;
                    // Gives the list view keyboard focus so navigation starts from the preselected
                    // item.
                    ListViewWorkspaces.Select();
                }
            }
        }

        /// <summary>
        /// Ignores double-clicks that leave nothing selected; otherwise it stores the choice and
        /// closes with OK, as ButtonOpen_Click does.
        /// </summary>
        private void ListViewWorkspaces_DoubleClick(object sender, System.EventArgs e)
        {
            if (ListViewWorkspaces.SelectedItems.Count > 0)
            {
                SaveSelection();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// ButtonOpen is enabled only while an item is selected, and SaveSelection checks the
        /// selection again before writing.
        /// </summary>
        private void ButtonOpen_Click(object sender, System.EventArgs e)
        {
            SaveSelection();
            DialogResult = DialogResult.OK;
        }

        private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
            Application.ShowHelp(Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.help_OpenWorkspaceForm);
        }

        private void ListViewWorkspaces_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ButtonOpen.Enabled = ListViewWorkspaces.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Writes the selected workspace name under the same MANAGEMENT / LAST_SELECTED_WORKSPACE
        /// per-user key that OpenWorkspaceForm_Load reads, so the next opening preselects it. With
        /// nothing selected, the stored value stays unchanged.
        /// </summary>
        private void SaveSelection()
        {
            if (ListViewWorkspaces.SelectedItems.Count > 0)
            {
                Application.Settings.Write("MANAGEMENT", "LAST_SELECTED_WORKSPACE", Autodesk.Map.IM.Settings.Dependency.CurrentUser, SelectedWorkspace.Name);
            }
        }

        /// <summary>
        /// Detaches the shared ImageListProvider list from this list view while the form closes, so
        /// the list view no longer references it.
        /// </summary>
        private void OpenWorkspaceForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            ListViewWorkspaces.SmallImageList = null;
        }
    }
}
