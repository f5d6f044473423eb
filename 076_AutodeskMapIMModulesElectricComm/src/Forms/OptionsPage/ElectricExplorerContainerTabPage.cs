/*
 * An options tab page that lets the user reorder feature containers and pick the visibility and
 * order of each container's attribute columns. LoadSettings drops the cached profile and fills the
 * container list with visible containers in sorted order. Selecting a container fills the checked
 * attribute list from that container's grid column settings. Attribute order and check state are
 * written back into those setting objects when the selection changes, when an attribute is moved,
 * and on save. SaveSettings then turns the container list order into display indexes, saves the
 * profile at user level and applies it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.OptionPages.OptionPageControls;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage
{
    using Exception = System.Exception;
    /// <summary>
    /// Tab page to maintain the order of the feature containers and the visibility and order of their attributes.
    /// </summary>
    public class ElectricExplorerContainerTabPage : ElectricExplorerTabPage
    {
        /// <summary>
        /// Cached profile, built on first use by the Profile getter and reset by LoadSettings, so
        /// list items always tag setting objects of the current profile.
        /// </summary>
        private FeatureContainersProfile profile;
        private GroupBox grpContainerVisibility;
        private GroupBox grpAttributes;
        private ListBox lstContainers;
        private Button btnContainerUp;
        private TabControl tabControl1;
        private Button btnContainerDown;
        private CheckedListBox lstAttributes;
        private Button btnAttributesUp;
        private Button btnAttributesDown;
        private Button btnSelectAll;
        private Button btnClearAll;

        /// <summary>
        /// Initializing a new instance of the <see cref="ElectricExplorerContainerTabPage"/> class.
        /// </summary>
        public ElectricExplorerContainerTabPage(ElectricExplorerDocumentOptionPage optionPage)
            : base(optionPage)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get the <see cref="FeatureContainersProfile"/> 
        /// featurecontainers profile for current container page.
        /// </summary>
        /// <value>
        /// The <see cref="Autodesk.Map.IM.Forms.UserControls.FeatureContainer.FeatureContainersProfile"/>
        /// </value>
        public FeatureContainersProfile Profile
        {
            get
            {
                if (profile == null)
                {//create the feature container profile
                    IList<IFeatureContainer> containers = new List<IFeatureContainer>(ElectricExplorer.Containers.Count);
                    foreach (var v in ElectricExplorer.Containers.Values)
                    {
                        containers.Add(v);
                    }
                    // The 'as' cast gives null if the stored entry for the current profile name is
                    // not a FeatureContainerProfile.
                    FeatureContainerProfile fcp = OptionPage.Document.Connection.FeatureContainerBase.Profiles[ElectricExplorer.CurrentProfileName] as FeatureContainerProfile;

                    profile = new FeatureContainersProfile(fcp, OptionPage.Document.Settings,containers);
                }

                return profile;
            }
        }

        /// <summary>
        /// Load the settings.
        /// </summary>
        protected override void LoadSettings()
        {
            // Forces the getter to rebuild the profile, discarding any unsaved edits held in the
            // previous setting objects.
            profile = null; // Reinitialize
            lstContainers.Items.Clear();
            Profile.ContaineSettings.Sort();
            foreach (var item in Profile.ContaineSettings)
            {
                if (item.Visible)
                {
                    // Hidden containers are not listed, so SaveSettings leaves their DisplayIndex
                    // unchanged; each item's tag carries its setting for write-back.
                    lstContainers.Items.Add(item.Name, item.Container.Title, item);
                }
            }

            updateAttributesList();
        }

        /// <summary>
        /// Save the settings.
        /// </summary>
        protected override void SaveSettings()
        {
            // Only FeatureContainerException is caught and shown to the user; any other exception
            // passes to the caller.
            try
            {
                saveAttributeState();
                // List position becomes the display index, e.g. the third listed container gets
                // DisplayIndex 2.
                for (int i = 0; i < lstContainers.Items.Count; i++)
                {
                    KeyValueItem kvi = (KeyValueItem)lstContainers.Items[i];
                    FeatureContainerSetting s = kvi.Tag as FeatureContainerSetting;
                    if (s != null)
                    {
                        s.DisplayIndex = i;
                    }
                }

                Profile.Save(Dependency.ToUser);// Save first, then apply.
                Profile.Apply();
            }
            catch (FeatureContainerException ex)
            {
                ShowException(ex);
            }
        }

        private void ShowException(Exception ex)
        {
            Application.MessageBox(ex.Message, Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.MessageBox_Title_Error);

        }

        /// <summary>
        /// Writes each listed attribute's position and checked state into its column setting, which
        /// belongs to the cached profile and is persisted only by SaveSettings.
        /// </summary>
        private void saveAttributeState()
        {
            // Save the current state
            for (int i = 0; i < lstAttributes.Items.Count; i++)
            {
                var item = lstAttributes.Items[i];
                var colSetting = item.Tag as TBGridViewColumnSetting;
                if (colSetting != null)
                {
                    colSetting.DisplayIndex = i; // Update
                    colSetting.Visible = item.Checked;
                }
            }
        }

        private void updateAttributesList()
        {
            // Update me for when a new one is selected

            var key = lstContainers.SelectedKey;
            // The list still holds the previously shown container's items, so this save records
            // edits for that container before the new one is loaded.
            if (!string.IsNullOrEmpty(key) && 
                lstAttributes.Items.Count > 0)
            {
                // Save off previous
                saveAttributeState();

            }
            lstAttributes.Items.Clear();
            if (!string.IsNullOrEmpty(key))
            {
                var setting = Profile.ContaineSettings[key];
                var list = setting.TBGridViewSetting.ColumnSettings;
                // Sorting the shared list in place also fixes the order that saveAttributeState
                // later numbers from.
                list.Sort();// sort by display order
                foreach (var v in list)
                {
                    lstAttributes.Items.Add(v.Name, v.Caption, v, v.Visible);
                }
            }
            // Records the key of the container whose attributes are now listed.
            lstAttributes.Tag = key;

        }


        private void btnContainerUp_Click(object sender, EventArgs e)
        {
            lstContainers.Items.MoveUp();
        }

        private void btnContainerDown_Click(object sender, EventArgs e)
        {
            lstContainers.Items.MoveDown();
        }

        private void btnAttributesUp_Click(object sender, EventArgs e)
        {
            lstAttributes.Items.MoveUp();
            // Saved straight away so the new positions reach the column settings even without a
            // later selection change.
            saveAttributeState();

        }

        private void btnAttributesDown_Click(object sender, EventArgs e)
        {
            lstAttributes.Items.MoveDown();
            saveAttributeState();
        }

        private void lstContainers_SelectionChanged(object sender, ListEventArgs e)
        {
            updateAttributesList();
        }

        private void ElectricExplorerContainerTabPage_Load(object sender, EventArgs e)
        {
            // Adjusts the layout for high-DPI displays before the texts are set.
            ReLayoutUnderHiPPI();     

            // The tab caption includes the current profile name through the resource format
            // string.
            this.Text = string.Format(Resources.TabFeatureContainers, ElectricExplorer.CurrentProfileName);
            grpContainerVisibility.Text = Resources.grpContainerVisibilityText;
            grpAttributes.Text = Resources.opt_grpAttributeVisibilityOrder;
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // Only the list's check boxes change here; the column settings pick up the change at
            // the next saveAttributeState call.
            lstAttributes.Items.CheckAll();
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            lstAttributes.Items.UnCheckAll();
        }

        /// <summary>
        /// Builds the controls, nests the attribute group inside the container group, applies
        /// layout and text from the class resources and wires the event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ElectricExplorerContainerTabPage));
            this.grpContainerVisibility = new GroupBox();
            this.lstContainers = new ListBox();
            this.btnContainerUp = new Button();
            this.btnContainerDown = new Button();
            this.grpAttributes = new GroupBox();
            this.lstAttributes = new CheckedListBox();
            this.btnAttributesUp = new Button();
            this.btnAttributesDown = new Button();
            this.btnSelectAll = new Button();
            this.btnClearAll = new Button();
            this.tabControl1 = new TabControl();
            // 
            // grpContainerVisibility
            // 
            this.grpContainerVisibility.Controls.Add(this.lstContainers);
            this.grpContainerVisibility.Controls.Add(this.btnContainerUp);
            this.grpContainerVisibility.Controls.Add(this.btnContainerDown);
            this.grpContainerVisibility.Controls.Add(this.grpAttributes);
            resources.ApplyResources(this.grpContainerVisibility, "grpContainerVisibility");
            this.grpContainerVisibility.TabIndex = 1;
            // 
            // lstContainers
            // 
            this.lstContainers.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.lstContainers, "lstContainers");
            this.lstContainers.TabIndex = 1;
            this.lstContainers.SelectionChanged += new ListEventHandler(this.lstContainers_SelectionChanged);
            // 
            // btnContainerUp
            // 
            resources.ApplyResources(this.btnContainerUp, "btnContainerUp");
            this.btnContainerUp.PictureFile = "Up";
            this.btnContainerUp.TabIndex = 2;
            this.btnContainerUp.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnContainerUp.Click += new EventHandler(this.btnContainerUp_Click);
            // 
            // btnContainerDown
            // 
            resources.ApplyResources(this.btnContainerDown, "btnContainerDown");
            this.btnContainerDown.PictureFile = "Down";
            this.btnContainerDown.TabIndex = 3;
            this.btnContainerDown.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnContainerDown.Click += new EventHandler(this.btnContainerDown_Click);
            // 
            // grpAttributes
            // 
            this.grpAttributes.Controls.Add(this.lstAttributes);
            this.grpAttributes.Controls.Add(this.btnAttributesUp);
            this.grpAttributes.Controls.Add(this.btnAttributesDown);
            this.grpAttributes.Controls.Add(this.btnSelectAll);
            this.grpAttributes.Controls.Add(this.btnClearAll);
            resources.ApplyResources(this.grpAttributes, "grpAttributes");
            this.grpAttributes.TabIndex = 2;
            // 
            // lstAttributes
            // 
            resources.ApplyResources(this.lstAttributes, "lstAttributes");
            this.lstAttributes.TabIndex = 2;
            // 
            // btnAttributesUp
            // 
            resources.ApplyResources(this.btnAttributesUp, "btnAttributesUp");
            this.btnAttributesUp.PictureFile = "Up";
            this.btnAttributesUp.TabIndex = 3;
            this.btnAttributesUp.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnAttributesUp.Click += new EventHandler(this.btnAttributesUp_Click);
            // 
            // btnAttributesDown
            // 
            resources.ApplyResources(this.btnAttributesDown, "btnAttributesDown");
            this.btnAttributesDown.PictureFile = "Down";
            this.btnAttributesDown.TabIndex = 4;
            this.btnAttributesDown.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnAttributesDown.Click += new EventHandler(this.btnAttributesDown_Click);
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.btnSelectAll.PictureFile = "CheckAll";
            this.btnSelectAll.Click += new EventHandler(this.btnSelectAll_Click);
            // 
            // btnClearAll
            // 
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.PictureFile = "UnCheckAll";
            this.btnClearAll.Click += new EventHandler(this.btnClearAll_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            // 
            // ElectricExplorerContainerTabPage
            // 
            this.ContainerName = "btnClearAll";
            this.Controls.Add(this.grpContainerVisibility);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this, "$this");
            this.Load += new EventHandler(this.ElectricExplorerContainerTabPage_Load);
        }
    }
}
