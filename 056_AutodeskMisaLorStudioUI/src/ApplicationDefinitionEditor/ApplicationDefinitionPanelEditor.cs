/*
 * A WinForms user control that shows one tab for each panel id read from the application
 * definition's template. Each tab holds a component editor and a tools strip for the component
 * bound to that id. Setting ApplicationDefinition unhooks handlers from the old definition,
 * rebuilds the tabs, then hooks property and collection change events so that model edits call
 * UpdateControls. While the control is hidden, UpdateControls only sets updatePending, and
 * VisibleChanged replays it with a refresh. Panel ids come from GetPanelIds, which caches them per
 * template URL. Stale tabs are removed, current ones are updated or added and sorted by text, and
 * the previous selection is restored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using System.Collections;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Allows assigning components to remaining template panel areas (other than Map/Task/Status)
    /// </summary>
    public class ApplicationDefinitionPanelEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Orders TabPage objects by their Text using culture-aware string.Compare, so "Menu" sorts
        /// before "Toolbar". Non-TabPage items sort after TabPages, and two non-TabPages compare
        /// equal.
        /// </summary>
        private class TabComparer : IComparer
        {
            public TabComparer()
            {
            }

            #region IComparer Members

            public virtual int Compare(object x, object y)
            {
                int r = 0;
                TabPage tabx = x as TabPage;
                TabPage taby = y as TabPage;
                if (tabx != null && taby != null)
                {
                    r = string.Compare(tabx.Text, taby.Text);
                }
                else if (tabx != null) //NOXLATE
                {
                    // Only x is a tab, so x sorts first.
                    r = -1;
                }
                else if (taby != null) //NOXLATE
                {
                    // Only y is a tab, so y sorts first.
                    r = 1;
                }

                return r;
            }

            #endregion
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControlTemplatePanels;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem refreshPanelsToolStripMenuItem;
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Result of AddReferencedMenuIds for the current definition. It is passed to GetPanelInfo
        /// when tab labels are built, so it must be refreshed before tabs are updated.
        /// </summary>
        private ArrayList referencedMenuInfo;
        /// <summary>
        /// Panel ids from the last successful template read. It starts as an empty list rather than
        /// null.
        /// </summary>
        private ArrayList cachedPanelIds = new ArrayList();
        /// <summary>
        /// Template URL that cachedPanelIds belongs to. GetPanelIds compares it with the requested
        /// URL to decide whether to reload.
        /// </summary>
        private string cachedTemplateUrl;

        private ApplicationDefinition applicationDefinition;
        /// <summary>
        /// Set when an update was requested while the control was hidden. VisibleChanged consumes
        /// it.
        /// </summary>
        private bool updatePending;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionPanelEditor));
            this.tabControlTemplatePanels = new System.Windows.Forms.TabControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.refreshPanelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlTemplatePanels
            // 
            this.tabControlTemplatePanels.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.tabControlTemplatePanels, "tabControlTemplatePanels");
            this.tabControlTemplatePanels.ImageList = this.imageList;
            this.tabControlTemplatePanels.Multiline = true;
            this.tabControlTemplatePanels.Name = "tabControlTemplatePanels";
            this.tabControlTemplatePanels.SelectedIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshPanelsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // refreshPanelsToolStripMenuItem
            // 
            this.refreshPanelsToolStripMenuItem.Name = "refreshPanelsToolStripMenuItem";
            resources.ApplyResources(this.refreshPanelsToolStripMenuItem, "refreshPanelsToolStripMenuItem");
            this.refreshPanelsToolStripMenuItem.Click += new System.EventHandler(this.refreshPanelsToolStripMenuItem_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "validate.png");
            // 
            // ApplicationDefinitionPanelEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlTemplatePanels);
            this.Name = "ApplicationDefinitionPanelEditor";
            this.VisibleChanged += new System.EventHandler(this.ApplicationDefinitionPanelEditor_VisibleChanged);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public ApplicationDefinitionPanelEditor()
        {
            InitializeComponent();
        }

        public ApplicationDefinition ApplicationDefinition
        {
            get { return this.applicationDefinition; }
            set
            {
                // Assigning the same reference again does nothing. Handlers are removed from the
                // old definition before the swap so that it stops driving this control.
                // UpdateControls(true) then forces the template ids to be read again for the new
                // definition.
                if (this.applicationDefinition != value)
                {
                    DeregisterControls();

                    this.applicationDefinition = value;
                    UpdateControls(true);

                    RegisterControls();
                }
            }
        }

        private void RegisterControls()
        {
            if (this.applicationDefinition != null)
            {
                this.applicationDefinition.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
                this.applicationDefinition.ChildCollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(applicationDefinition_ChildCollectionChanged);
            }

            // The image loader is a shared instance. This subscription is paired with the removal
            // in DeregisterControls so handlers don't pile up across definition swaps. A loaded
            // image only needs a repaint of the tabs.
            ApplicationDefinitionComponentImageLoader.GetInstance().ImageLoaded += new EventHandler(ApplicationDefinitionPanelEditor_ImageLoaded);
        }

        private void ApplicationDefinitionPanelEditor_ImageLoaded(object sender, EventArgs e)
        {
            this.tabControlTemplatePanels.Invalidate();
        }

        private void DeregisterControls()
        {
            if (this.applicationDefinition != null)
            {
                this.applicationDefinition.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(applicationDefinition_PropertyChanged);
                this.applicationDefinition.ChildCollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(applicationDefinition_ChildCollectionChanged);
            }

            ApplicationDefinitionComponentImageLoader.GetInstance().ImageLoaded -= new EventHandler(ApplicationDefinitionPanelEditor_ImageLoaded);
        }

        private void applicationDefinition_ChildCollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            // Only container or widget collection changes matter here. These use the cached panel
            // ids rather than rereading the template.
            if (sender is ApplicationDefinitionContainerCollection || sender is ApplicationDefinitionWidgetCollection)
            {
                UpdateControls();
            }
        }

        private void applicationDefinition_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // A rename matters when either the new name or the old name is a panel id, because the
            // component then gains or loses its binding to that tab. For example, renaming a
            // widget from one panel id to another affects both tabs.
            if (sender is ApplicationDefinitionComponent && e.Property == ApplicationDefinitionComponent.PROP_NAME)
            {
                ApplicationDefinitionComponent component = sender as ApplicationDefinitionComponent;
                ArrayList panelIds = GetPanelIds(this.applicationDefinition.TemplateUrl, false);
                if (panelIds.Contains(component.Name) ||
                    panelIds.Contains(e.OldValue as string))
                {
                    UpdateControls();
                }
            }
            else if (sender is ApplicationDefinition && e.Property == ApplicationDefinition.PROP_TEMPLATEURL)
            {
                // This is a non-refresh update, but GetPanelIds still reloads because the new URL
                // differs from cachedTemplateUrl.
                UpdateControls();
            }
            else if (sender is ApplicationDefinitionWidgetSet && e.Property == ApplicationDefinitionWidgetSet.PROP_MAPWIDGET)
            {
                UpdateControls();
            }
            else if (sender is ApplicationDefinitionWidgetCustomContent)
            {
                // Finds the widget parameter whose Name equals the changed property. Only a
                // parameter of type "menu" forces a full refresh, since the ids gathered by
                // AddReferencedMenuIds can change. The loop stops at the first name match either
                // way.
                ApplicationDefinitionWidgetCustomContent s = sender as ApplicationDefinitionWidgetCustomContent;
                if (s.WidgetInfo != null && s.WidgetInfo.Parameter != null)
                {
                    foreach (Site.Comm.ApplicationDefinitionWidgetParameterType param in s.WidgetInfo.Parameter)
                    {
                        if (param.Name == e.Property)
                        {
                            if (param.Type == "menu")
                            {
                                UpdateControls(true);
                            }
                            break;
                        }
                    }
                }
            }
        }

        private void UpdateControls()
        {
            this.UpdateControls(false);
        }

        private void UpdateControls(bool refresh)
        {
            // Deferred while hidden, and replayed with a refresh once the control becomes visible.
            if (!this.Visible)
            {
                this.updatePending = true;
                return;
            }

            this.updatePending = false;

            //Hide panel when no tabs are available
            if (this.tabControlTemplatePanels.TabPages.Count == 0)
            {
                // Hiding here is temporary. The tab control is always made visible again at the
                // end of this method.
                this.tabControlTemplatePanels.Visible = false;
            }

            //Remember last selected tab name
            string lastSelectedTabName = null;
            if (tabControlTemplatePanels.TabPages.Count > 0 &&
                tabControlTemplatePanels.SelectedTab != null)
            {
                // The tab Name is the panel id, so the selection can be restored by id after tabs
                // are removed or re-sorted.
                lastSelectedTabName = tabControlTemplatePanels.SelectedTab.Name;
            }
   
            //Get the unique panel ids from the template(s)
            ArrayList panelIds;
            if (this.applicationDefinition != null)
            {
                panelIds = GetPanelIds(this.applicationDefinition.TemplateUrl, refresh);
                if (panelIds != null)
                {
                    // Recomputed before UpdateTab runs so that new tab labels and tooltips use the
                    // current menu information.
                    this.referencedMenuInfo = ApplicationDefinitionEditor.AddReferencedMenuIds(this.applicationDefinition, panelIds);

                    //Remove any tabs that are no longer part of the template
                    Collection<TabPage> tabsToRemove = new Collection<TabPage>();
                    // Stale tabs are collected first and removed afterwards, so the collection
                    // being iterated isn't changed mid-loop.
                    foreach (TabPage tab in this.tabControlTemplatePanels.TabPages)
                    {
                        if (!panelIds.Contains(tab.Name))
                        {
                            tabsToRemove.Add(tab);
                        }
                    }

                    foreach (TabPage tab in tabsToRemove)
                    {
                        tabControlTemplatePanels.TabPages.Remove(tab);
                    }

                    //Update all the tab pages for the current panel ids
                    bool addedTab = false;
                    foreach (string id in panelIds)
                    {
                        // UpdateTab returns true when a tab was added or its text changed. Either
                        // case can break the alphabetical order, so the tabs are sorted
                        // afterwards.
                        if (UpdateTab(id))
                        {
                            addedTab = true;

                            //We don't want the tab control to display until after 
                            //it has been sorted since sort causes a flicker
                            tabControlTemplatePanels.Visible = false;
                        }
                    }

                    if (addedTab)
                    {
                        //Now sort the tab pages so they are in alphabetical order
                        SortTabs();
                    }
                }
                else
                {
                    this.tabControlTemplatePanels.TabPages.Clear();
                }
            }
            else
            {
                // With no definition, all tabs are dropped. This also keeps the selection loop
                // below from running, since it dereferences applicationDefinition for each tab.
                this.tabControlTemplatePanels.TabPages.Clear();
            }

            //Try to select a tab
            if (lastSelectedTabName != null && tabControlTemplatePanels.TabPages.ContainsKey(lastSelectedTabName))
            {
                tabControlTemplatePanels.SelectTab(lastSelectedTabName);
            }
            else
            {
                // When the previous tab is gone, selection prefers a map widget tab. Failing that,
                // it takes the first tab in display order that has any component assigned. Tabs
                // without a component are never chosen here.
                TabPage firstTab = null;
                //Select first tab with an assigned template
                foreach (TabPage tab in this.tabControlTemplatePanels.TabPages)
                {
                    ApplicationDefinitionComponent c = this.applicationDefinition.GetControlFromId(tab.Name);
                    if (c != null)
                    {
                        if (firstTab == null)
                        {
                            firstTab = tab;
                        }

                        if (c is ApplicationDefinitionMapWidget)
                        {
                            tabControlTemplatePanels.SelectTab(tab);
                            break;
                        }
                    }
                }

                if (tabControlTemplatePanels.SelectedTab == null && firstTab != null)
                {
                    tabControlTemplatePanels.SelectTab(firstTab);
                }
            }

            //Now display the tab control (See comment above)
            tabControlTemplatePanels.Visible = true;
        }

        /// <summary>
        /// Reloads when refresh is requested, when the cache is null or empty, or when the URL
        /// differs from the cached one; otherwise the cached list is returned as is. A null or
        /// empty URL also returns the existing cache, which may come from an earlier template.
        /// ArrayList.Clone gives a shallow copy, so the resource manager's list and this cache are
        /// separate lists.
        /// </summary>
        private ArrayList GetPanelIds(string templateUrl, bool refresh)
        {
            if (templateUrl != null && templateUrl.Length > 0)
            {
                if (refresh ||
                    this.cachedPanelIds == null ||
                    this.cachedPanelIds.Count == 0 ||
                    this.cachedTemplateUrl != templateUrl)
                {
                    try
                    {
                        this.cachedPanelIds = (ArrayList)ApplicationDefinitionEditor.GetResourceManager().GetTemplatePanelIds(templateUrl, refresh).Clone();
                        this.cachedTemplateUrl = templateUrl;
                    }
                    catch (Exception ex)
                    {
                        // On failure, the old ids and cachedTemplateUrl stay in place. For
                        // example, if URL A is cached and URL B fails, A's ids are returned, and
                        // the next call with B tries again because the URLs still differ.
                        MessageBox.Show("Unable to read template (" + templateUrl + "): " + ex.Message);
                    }
                }
            }

            return this.cachedPanelIds;
        }

        /// <summary>
        /// Copies the pages out, sorts them with TabComparer, then clears the control and re-adds
        /// them in sorted order. This can flicker, so callers hide the tab control first.
        /// </summary>
        private void SortTabs()
        {
            //Remember the original sort order
            ArrayList tabs = new ArrayList();
            foreach (TabPage tab in this.tabControlTemplatePanels.TabPages)
            {
                tabs.Add(tab);
            }

            //Sort the tabs
            TabComparer c = new TabComparer();
            tabs.Sort(c);

            //Update the tab orders
            this.tabControlTemplatePanels.TabPages.Clear();
            foreach (TabPage tab in tabs)
            {
                this.tabControlTemplatePanels.TabPages.Add(tab);
            }
        }

        private bool UpdateTab(string id)
        {
            bool added = false;

            // Tabs are looked up by Name, which AddTab sets to the panel id.
            TabPage tab = this.tabControlTemplatePanels.TabPages[id];

            //Is the tab built already?
            bool isTabBuilt = false;
            if (tab != null)
            {
                if (tab.Controls.Count > 0)
                {
                    // AddTab's BringToFront and SendToBack calls leave the editor builder at index
                    // 0, which this check relies on.
                    ApplicationDefinitionComponentEditorBuilder b = tab.Controls[0] as ApplicationDefinitionComponentEditorBuilder;
                    if (b != null)
                    {
                        // An existing editor is rebound to whatever component now owns the id, for
                        // example after a rename.
                        b.PanelId = id;
                        b.Control = this.applicationDefinition.GetControlFromId(id);

                        //See if tab text has changed
                        string oldTabText = tab.Text;
                        SetTabTextAndTooltip(tab, id);
                        isTabBuilt = true;

                        if (tab.Text != oldTabText)
                        {
                            // A changed label counts as an addition so that the caller re-sorts
                            // the tabs.
                            added = true;
                        }
                    }
                }

                //Found the tab but it wasn't built - remove the tab
                if (!isTabBuilt)
                {
                    // A tab without a builder can't be updated in place, so it is dropped and
                    // rebuilt below.
                    tabControlTemplatePanels.TabPages.Remove(tab);
                }
            }

            //If the tab is not built, add it
            if (!isTabBuilt)
            {
                tab = AddTab(id);
                added = true;
            }

            //See if there is an image for the current edit component (if there is an edit component assigned)
            if (tab != null)
            {
                ApplicationDefinitionComponent c = this.applicationDefinition.GetControlFromId(id);
                // Image 0 is the only entry in imageList and marks tabs that have a component
                // assigned; -1 means no image.
                tab.ImageIndex = (c != null) ?  0 : -1;
            }

            return added;
        }

        private void SetTabTextAndTooltip(TabPage tabPage, string panelId)
        {
            Site.Comm.ApplicationDefinitionPanelType p = ApplicationDefinitionEditor.GetPanelInfo(this.applicationDefinition, this.referencedMenuInfo, panelId);

            if (p != null)
            {
                // When GetPanelInfo returns null, the tab keeps its current text, which is the id
                // for a new tab.
                SetTabTextAndTooltip(tabPage, panelId, p.Label, p.Description);
            }
        }


        private void SetTabTextAndTooltip(TabPage tabPage, string panelId, string label, string description)
        {
            // An empty label leaves the existing text, such as the panel id, unchanged.
            if (label != null && label.Length > 0)
            {
                tabPage.Text = label;
            }

            string control;
            ApplicationDefinitionComponent c = this.applicationDefinition.GetControlFromId(panelId);
            if (c != null)
            {
                control = c.Type;
            }
            else 
            {
                // Without an assigned component, the tooltip shows a localized placeholder in
                // place of a component type.
                control = LocalizedStrings.GetString("ApplicationDefinition.NoComponentAssigned");
            }

            string panelAreaText = string.Format(LocalizedStrings.GetString("ApplicationDefinition.PanelIdTemplate"), panelId);
            string assignedControlText = string.Format(LocalizedStrings.GetString("ApplicationDefinition.AttachedComponentTemplate"), control);

            if (description != null)
            {
                // The description is followed by a blank line and then the panel id and component
                // lines. Without a description, those lines are appended to the existing tooltip
                // text.
                tabPage.ToolTipText = description + "\n\n"; //NOXLATE
            }

            tabPage.ToolTipText += panelAreaText + "\n" + assignedControlText; //NOXLATE
        }

        private TabPage AddTab(string id)
        {
            //Add a new tab page
            TabPage tab = new TabPage();
            tab.Name = id;
            // The id is the default text, which SetTabTextAndTooltip may replace with the panel
            // label.
            tab.Text = id;
            SetTabTextAndTooltip(tab, id);

            tab.AutoScroll = true;

            bool inserted = false;
            for (int i = 0; i < this.tabControlTemplatePanels.TabPages.Count; i++)
            {
                // Placement compares existing tab texts with the id, not with the label just set.
                // The position is therefore approximate, and UpdateControls sorts afterwards when
                // a tab was added.
                if (this.tabControlTemplatePanels.TabPages[i].Text.CompareTo(id) > 0)
                {
                    this.tabControlTemplatePanels.TabPages.Insert(i, tab);
                    inserted = true;
                    break;
                }
            }

            if (!inserted) //Add to end
            {
                this.tabControlTemplatePanels.TabPages.Add(tab);
            }

            //Create an editor for the tab page based on the widget
            ApplicationDefinitionComponent w = this.applicationDefinition.GetControlFromId(id);
            // The editor gets the definition and panel id before Control is set, and a null
            // component makes it show the localized assignment prompt.
            ApplicationDefinitionComponentEditorBuilder control = new ApplicationDefinitionComponentEditorBuilder();
            control.EmptyComponentMessage = LocalizedStrings.GetString("ApplicationDefinition.AssignComponentMessage");
            control.AllowNameEdit = false;
            control.Dock = DockStyle.Fill;

            tab.Controls.Add(control);
            // The editor is kept at index 0 in Controls, where UpdateTab looks for it.
            control.BringToFront();
            control.ApplicationDefinition = this.applicationDefinition;
            control.PanelId = id;
            control.Control = w;

            ApplicationDefinitionPanelTools tools = new ApplicationDefinitionPanelTools();
            tools.ApplicationDefinition = this.applicationDefinition;
            tools.ControlId = id;

            tab.Controls.Add(tools);
            tools.Dock = DockStyle.Bottom;
            // Bottom-docked controls placed at the back of the z-order are laid out first. The
            // tools therefore take the bottom strip and the fill-docked editor takes the rest.
            tools.SendToBack();

            return tab;
        }

        private void refreshPanelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Forces a fresh read of the template's panel ids, bypassing the cache.
            this.UpdateControls(true);
        }

        private void ApplicationDefinitionPanelEditor_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible && this.updatePending)
            {
                // Replays an update skipped while hidden. It uses a refresh because the template
                // may have changed in the meantime.
                this.UpdateControls(true);
            }
        }
    }
}
