/*
 * Watches every drawing view on every sheet of one drawing and runs the document's
 * after-drawing-views-update rules once a batch of view updates has finished. Each ViewWithEvents
 * forwards its view's update notification, together with the view's sheet, to OnViewUpdate. A
 * counter pairs before and after notifications, and the touched sheets are collected until the
 * counter returns to zero. RefreshEventHandlers clears the existing handlers before adding new
 * ones.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Inventor;


namespace iLogic.InventorEvents
{
    internal partial class DrawingViewEventsManager : IViewEventsManager
    {
        Inventor.DrawingDocument m_drawingDoc;

        partial class ViewWithEvents
        {
            public readonly Inventor.DrawingView View;
            public readonly Inventor.DrawingViewEvents ViewEvents;

            IViewEventsManager m_viewMan;

            private void viewEvents_OnViewUpdate(EventTimingEnum BeforeOrAfter, NameValueMap Context, Inventor.CommandTypesEnum ReasonsForChange, out HandlingCodeEnum HandlingCode)
            {
                HandlingCode = HandlingCodeEnum.kEventNotHandled;
                // View.Parent is passed as the sheet so that the manager can tell whether the
                // update touched the active sheet.
                m_viewMan.OnViewUpdate(BeforeOrAfter, View.Parent);
            }
        }

        /// <summary>
        /// Number of before notifications not yet matched by an after notification. Zero means no
        /// update is in progress.
        /// </summary>
        private int viewUpdateCounter = 0;

        private readonly List<ViewWithEvents> viewEventList = new List<ViewWithEvents>();
        private List<Sheet> m_sheetsChanged = new List<Sheet>();

        public DrawingViewEventsManager(Inventor.DrawingDocument drawingDoc)
        {
            m_drawingDoc = drawingDoc;
            // The list is still empty at this point, so this call only resets the counter.
            ClearEventHandlers();
            AddEventHandlers();
        }

        private void AddEventHandlers()
        {
            foreach (Sheet sheet in m_drawingDoc.Sheets)
            {
                foreach (Inventor.DrawingView drawingView in sheet.DrawingViews)
                {
                    ViewWithEvents vf = new ViewWithEvents(drawingView, this);
                    viewEventList.Add(vf);
                }
            }
        }

        public void ClearEventHandlers()
        {
            foreach (ViewWithEvents vf in viewEventList)
            {
                vf.RemoveHandler();
            }
            viewEventList.Clear();
            viewUpdateCounter = 0;
        }

        /// <summary>
        /// Clear existing and create a new set of event handlers for the given drawing document.
        /// </summary>
        public void RefreshEventHandlers()
        {
            ClearEventHandlers();
            AddEventHandlers();
        }

        #region IViewEventsManager Members

        public void OnViewUpdate(EventTimingEnum BeforeOrAfter, Sheet sheet) 
        {
            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                viewUpdateCounter++;
                return;
            }

            if (BeforeOrAfter != EventTimingEnum.kAfter)
                return;

            viewUpdateCounter--;
            if (!m_sheetsChanged.Contains(sheet))
                m_sheetsChanged.Add(sheet);
            // Example: two views update together. The sequence is before, before (counter 2), then
            // after (counter 1, sheet kept), then after (counter 0), and only the last step runs
            // the rules. m_sheetsChanged holds each sheet once, so the rules run at most once per
            // batch, and only when a changed sheet is the active one.
            if (viewUpdateCounter <= 0)
            {
                viewUpdateCounter = 0; // Let's make sure we don't go negative
                foreach (Sheet changedSheet in m_sheetsChanged)
                {
                    Sheet activeSheet = m_drawingDoc.ActiveSheet;
                    if (changedSheet == activeSheet)
                    {
                        EventsRuleRunner.RunRules(m_drawingDoc as Document, iLogicCentral.Instance, InventorEventCode.AfterDrawingViewsUpdate);
                    }
                }
                m_sheetsChanged.Clear();
            }
        }

        #endregion
    }
}
