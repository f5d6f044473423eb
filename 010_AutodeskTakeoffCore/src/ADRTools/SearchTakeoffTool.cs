/*
 * Starts a search auto-takeoff when the composite viewer reports a selection while this tool is
 * the active one. The constructor subscribes a handler to the viewer's AutoTakeoffMediator event.
 * The handler drops events while another tool is active and shows a message when the selection
 * carries neither a section reference nor a node ID. Otherwise it hands both values to the
 * AutoTakeoffProcessor. Because the Factory caches a single instance, the subscription is made
 * once per Factory.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Interop;
using System;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.ADRTools
{
    /// <summary>
    /// this tool is used to do auto calibration function.
    /// </summary>
    internal class SearchTakeoffTool : Tool,ITakeoffTool
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        /// <param name="toolsManager"></param>
        private SearchTakeoffTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "SEARCHTAKEOFFTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;

            // If the viewer control is not a CompositeViewer, nothing is subscribed and this tool
            // never starts a search.
            CompositeViewer cv = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (cv != null)
                cv.AutoTakeoffMediator.OnAutoTakeoffFired += new EventHandler<ObjectPropertiesChangedMessageEventArgs>(AutoTakeoffMediator_OnAutoTakeoffFired);
        }

        void AutoTakeoffMediator_OnAutoTakeoffFired(object sender, ObjectPropertiesChangedMessageEventArgs e)
        {
            // Events that arrive while another tool is active are ignored.
            if (mToolsManager.ActiveTool != this.Identify)
                return;

            // Because && binds tighter than ||, the selection is rejected only when e is null or
            // both strings are empty. For example, an empty SectionHREF with a SelectedNodeID of
            // "n" still goes on to the search.
            if (e == null || string.IsNullOrEmpty(e.SectionHREF) && string.IsNullOrEmpty(e.SelectedNodeID))
            {
                MessageBox.Show(mTakeoffInstance.TakeoffForm.Form, Resources.STR_AUTOTAKEOFF_INVALIDSELECTION, string.Empty);
                return;
            }

            mTakeoffInstance.TakeoffCore.AutoTakeoffProcessor.StartSearchTakeoff(e.SectionHREF, e.SelectedNodeID);
        }

        public override void init()
        {
            base.init();
        }

        /// <summary>
        /// Reports success for any focused entity, including null, without changing the tool.
        /// </summary>
        public bool SynchronizeToSelection(ITakeoffEntity focusedEntity)
        {
            return true;
        }

        public class Factory : Tool.Factory
        {
            static Tool mTool;

            /// <summary>
            /// Return the singleton selected tool();
            /// if failled, returns null.
            /// </summary>
            /// <returns name="IManager">CTool</returns>
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                    mTool = new SearchTakeoffTool(takeoffInstance, toolsManager);
                return mTool;
            }
        }
    }
}
