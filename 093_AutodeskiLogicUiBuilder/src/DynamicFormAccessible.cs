/*
 * Exposes a dynamic form's tab pages to UI Automation. When the form's accessible object is built,
 * it walks the layout's top-level items and creates one child accessible for each page of each
 * tabbed group it finds. Each child reports the Invoke pattern and selects its page when invoked.
 * It also raises an Invoked event when its page is shown, but only while UIA recording is enabled.
 */
using Autodesk.AdUiaSupport;
using DevExpress.UIAutomation;
using DevExpress.XtraLayout;
using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.UiBuilder
{
    internal class DynamicFormAccessible : FormAccessible
    {
        /// <summary>
        /// Filled once, by the constructor. It holds one entry per tab page across all tabbed
        /// groups at the layout's top level.
        /// </summary>
        List<DynamicFormTabComponentAccessible> tabsAccessibleList;
        public DynamicFormAccessible(DynamicForm owner, UiaAccessibleObjectBase parent)
            : base(owner, parent)
        {
            this.CreateChildTabComponents();
        }
        void CreateChildTabComponents()
        {
            var form = (DynamicForm)this.Owner;
            tabsAccessibleList = new List<DynamicFormTabComponentAccessible>();
            // find first control, should be the tabbed control
            foreach (var item in form.LayoutControl.Items)
            {
                var tabbedControlGroup = item as TabbedControlGroup;
                if (tabbedControlGroup != null)
                {
                    // The foreach cast expects every tab page to be a LayoutControlGroup.
                    foreach (LayoutControlGroup child in tabbedControlGroup.TabPages)
                    {
                        var tabAccessible = new DynamicFormTabComponentAccessible(this, child);
                        tabsAccessibleList.Add(tabAccessible);
                    }
                }
            }
        }
    }
    class DynamicFormTabComponentAccessible : UiaAccessibleObjectBase, IInvokeProvider
    {
        const int InvokePatternId = 10000;
        const int InvokedEventId = 20009;

        LayoutControlGroup m_group;
        public DynamicFormTabComponentAccessible(UiaAccessibleObjectBase parent, LayoutControlGroup group)
            : base(null, parent)
        {
            m_group = group;
            m_group.Shown += Group_Shown;
        }

        void Group_Shown(object sender, EventArgs e)
        {
            // Events are raised only while recording is on, so pages shown during normal use stay
            // silent.
            if (Autodesk.UiaSupport.UIASupport.IsUIARecordingEnabled)
            {
                RaiseAutomationEvent(InvokedEventId);
            }
        }

        public override object GetPattern(int patternId)
        {
            if (patternId == InvokePatternId)
            {
                // Returning this object makes it the IInvokeProvider, so the Invoke method below
                // handles the call. Any other pattern id falls through to the base class.
                return this;
            }
            return base.GetPattern(patternId);
        }

        protected override string GetNameCore()
        {
            return m_group.Name;
        }
        protected override string GetControlId()
        {
            string type = m_group.GetType().Name;
            // The id takes the form type_parentTabbedGroupName_groupName. For example, a
            // LayoutControlGroup page named Page1 under a tabbed group named tabs gives
            // "LayoutControlGroup_tabs_Page1".
            string tabbedGroupId = string.Format("{0}_{1}", type, m_group.TabbedGroupParentName);
            tabbedGroupId = string.Format("{0}_{1}", tabbedGroupId, m_group.Name);
            return tabbedGroupId;
        }

        public virtual void Invoke()
        {
            // A group that is not inside a tabbed group has no page to select, so invoking it does
            // nothing.
            if (m_group.ParentTabbedGroup == null)
                return;
            m_group.ParentTabbedGroup.SelectedTabPage = m_group;
        }
    }
}
