/*
 * Stacks several child controls in the same filled area and shows only one at a time, each paired
 * with a check item for a DevExpress drop-down. AddView registers a hidden control and its check
 * item under a string id. ConnectToDropDownButton places those items on a sub-item in registration
 * order and can switch to an initial view. Either a click on an item or a SwitchView call shows
 * the matching view and updates every item's checked state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    // FOR INTERNAL USE ONLY
    internal class ViewSwitcher : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// View lookup ignores case; the button map uses the default, case-sensitive comparer.
        /// </summary>
        private Dictionary<string, Control> m_idToViewMap = new Dictionary<string, Control>(StringComparer.InvariantCultureIgnoreCase);
        private readonly Dictionary<string, BarCheckItem> m_id2Buttons = new Dictionary<string, BarCheckItem>();
        /// <summary>
        /// Bar item ids start at 1000 and rise by one per AddView; each id also names its child
        /// control, e.g. "childView1000".
        /// </summary>
        private int m_lastId = 1000;
        /// <summary>
        /// Empty until the first successful switch, so CurrentView is null before then.
        /// </summary>
        private string m_currentViewId = "";
        private List<string> m_orderedIds = new List<string>();

        public ViewSwitcher()
        {
            this.InitializeComponent();
        }

        public Control CurrentView
        {
            get { return GetView(m_currentViewId); }
        }

        public Control GetView(string viewId)
        {
            if (m_idToViewMap.ContainsKey(viewId))
                return m_idToViewMap[viewId];
            return null;
        }

        /// <summary>
        /// An unknown id changes nothing. Otherwise the case-insensitive match is shown and all
        /// other views are hidden, so "List" shows a view added as "list".
        /// </summary>
        public void SwitchView(string viewId)
        {
            if (!m_idToViewMap.ContainsKey(viewId)) return;

            foreach (var id in m_orderedIds)
            {
                Control ctl = m_idToViewMap[id];
                ctl.Visible = id.Equals(viewId, StringComparison.InvariantCultureIgnoreCase);

                if (m_id2Buttons.ContainsKey(id))
                {
                    m_id2Buttons[id].Checked = ctl.Visible;
                }
            }

            m_currentViewId = viewId;
        }

        public int ViewCount
        {
            get { return m_idToViewMap.Count; }
        }

        public void AddView(Control c, string caption, string id, Image menuGlyph = null)
        {
            var checkItem = new BarCheckItem { Caption = caption };
            if (menuGlyph != null) checkItem.Glyph = menuGlyph;
            checkItem.Id = m_lastId++;
            checkItem.Tag = id;
            checkItem.ItemClick += checkItem_ItemClick;
            m_id2Buttons[id] = checkItem;
            m_idToViewMap[id] = c;
            m_orderedIds.Add(id);
            // New views stay hidden until SwitchView selects them.
            c.Visible = false;
            c.Dock = DockStyle.Fill;
            c.Name = "childView" + checkItem.Id;
            this.Controls.Add(c);
        }

        internal void ConnectToDropDownButton(BarSubItem subItem, string initialViewId = null)
        {
            foreach (var id in m_orderedIds)
            {
                if (m_id2Buttons.ContainsKey(id))
                {
                    var ctl = m_id2Buttons[id];
                    subItem.AddItem(ctl);
                }
            }

            if (initialViewId != null)
            {
                this.SwitchView(initialViewId);
            }
        }

        private void checkItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            var checkItem = e.Item as BarCheckItem;
            if (checkItem == null) return;
            // Tag holds the view id stored by AddView.
            var viewId = checkItem.Tag as string;
            this.SwitchView(viewId);
        }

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
            this.SuspendLayout();
            // 
            // ViewSwitcher
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ViewSwitcher";
            this.Size = new Size(578, 400);
            this.ResumeLayout(false);
        }
    }
}
