using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    internal class ViewSwitcher : UserControl
    {
        private System.ComponentModel.IContainer components;
        // a dictionary that maintains the view IDs and the mapping to the actualy view control
        private Dictionary<string, Control> m_idToViewMap = new Dictionary<string, Control>(StringComparer.InvariantCultureIgnoreCase);
        // a dictionary, that maintains the mapping from each view id to a ribbon definition
        private readonly Dictionary<string, BarCheckItem> m_id2Buttons = new Dictionary<string, BarCheckItem>();
        // the current id to generate id's for each ribbon element
        int m_lastId = 1000;
        // the currently visible view
        string m_currentViewId = "";

        // for remembering the order we do our iterations in
        private List<string> m_orderedIds = new List<string>();


        public ViewSwitcher()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The control that is currently visible. 
        /// Will return null, if no views are available
        /// </summary>
        public Control CurrentView
        {
            get { return GetView(m_currentViewId); }
        }

        /// <summary>
        /// Returns the view control with the specified id.
        /// If no controls with the given id is present, null is returned.
        /// </summary>
        public Control GetView(string viewId)
        {
            if (m_idToViewMap.ContainsKey(viewId))
                return m_idToViewMap[viewId];
            return null;
        }

        /// <summary>
        /// Tells the view switcher, that it should activate a view and deactivate
        /// all others.
        /// Calling this method with a viewId, that has not been registered using AddView
        /// will have no effect.
        /// </summary>
        public void SwitchView(string viewId)
        {
            // An unknown id returns before any visibility changes, so the current view and the
            // checked item stay as they were.
            if (!m_idToViewMap.ContainsKey(viewId))
                return;

            // Every registered view is visited, so exactly one view ends up visible and the rest
            // hidden.
            foreach (string id in m_orderedIds)
            {
                Control control = m_idToViewMap[id];
                // The comparison ignores case, as the view map's comparer does, so any casing of a
                // registered id shows that view.
                control.Visible = id.Equals(viewId, StringComparison.InvariantCultureIgnoreCase);
                // Each menu item's check mark follows its view's visibility, so the menu always
                // marks the shown view.
                if (m_id2Buttons.ContainsKey(id)) m_id2Buttons[id].Checked = control.Visible;
            }
            // This is set only after a registered id has been shown, so CurrentView never points
            // at an unknown id.
            m_currentViewId = viewId;
        }

        /// <summary>
        /// returns the number of registered views
        /// </summary>
        /// <value>The view count.</value>
        public int ViewCount
        {
            get
            {
                return m_idToViewMap.Count;
            }
        }
        /// <summary>
        /// Adds a control to the list of views to display.
        /// Views are identified by their id, which is an arbitrary string.  Any string
        /// may be used as the id.  It may be desireable to use the control's class name
        /// or a string that represents the control's functionality. This is necessary
        /// to be able to switch between different views later on.
        /// 
        /// The caption will be the name of the toolbar and/or popup menu item that switches
        /// to this particular view.
        ///
        /// The optional parameter menuGlyph defines an image that may be used as the menu item
        /// icon
        /// 
        /// </summary>
        /// <param name="c">The control to add to the list</param>
        /// <param name="caption">The caption of the menu item that switches to this view</param>
        /// <param name="id">The unique id of the menu item</param>
        /// <param name="menuGlyph">An optional image to use as the menu icon</param>
        public void AddView(Control c, string caption, string id, Image menuGlyph = null)
        {
            //
            // create a bar check item for the switcher.
            //
            BarCheckItem barItem = new BarCheckItem {Caption = caption};
            if (menuGlyph != null) 
                barItem.Glyph = menuGlyph;
            // Item ids count up from 1000, one per view; for example, the third view added gets
            // 1002.
            barItem.Id = m_lastId++;
            // The view id is kept in Tag so the click handler can find which view to show.
            barItem.Tag = id;
            barItem.ItemClick += checkItem_ItemClick;

            m_id2Buttons[id] = barItem;
            // Registering an id that already exists replaces its control and menu item in the
            // maps.
            m_idToViewMap[id] = c;
            m_orderedIds.Add(id);
            
            // New views start hidden, and SwitchView decides which one shows. Every view fills the
            // panel, so two visible views would overlap.
            c.Visible = false;
            c.Dock = DockStyle.Fill;
            // The item id is reused in the control name, for example childView1000 for the first
            // view.
            c.Name = "childView" + barItem.Id;
            Controls.Add(c);
        }

        internal void ConnectToDropDownButton(BarSubItem subItem, string initialViewId = null)
        {
            var manager = subItem.Manager; // DevExpress.XtraBars.BarManager
            // Menu entries are added in the order the views were registered.
            foreach (string id in m_orderedIds)
            {
                if (m_id2Buttons.ContainsKey(id))
                {
                    var b = m_id2Buttons[id];
                    subItem.AddItem(b);
                }
            } 

            // With no initial id, all views stay hidden until one is chosen.
            if (initialViewId != null)
                SwitchView(initialViewId); 
        }

        void checkItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            BarCheckItem bItem = e.Item as BarCheckItem;
            if (bItem == null) return;

            // Tag holds the id string set in AddView.
            string viewId = bItem.Tag as string;
            SwitchView(viewId);
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.SuspendLayout();
            // 
            // ViewSwitcher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ViewSwitcher";
            this.Size = new System.Drawing.Size(578, 400);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
