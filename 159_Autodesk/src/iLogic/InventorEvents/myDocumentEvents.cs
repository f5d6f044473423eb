using Inventor;
using Autodesk.iLogic.Core;


namespace iLogic.InventorEvents
{
	// Handler for  document events.
	partial class myDocumentEvents
	{
		private Document m_doc;

		// A reference to the application event object.
		private DocumentEvents m_documentEvents;

        /// <summary>
        /// Runs iProperty rules after changes that include a file-property edit, unless the change
        /// was made internally by the rule runner.
        /// </summary>
        private void OnChange(CommandTypesEnum ReasonsForChange, EventTimingEnum BeforeOrAfter, 
                              NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            // Only interested in "After" events        
            if (BeforeOrAfter != EventTimingEnum.kAfter)
            {
                return;
            }

            // Changes made by the rule runner itself are ignored so its property writes do not
            // trigger more rules.
            if (EventsRuleRunner.DoingInternalPropertyChange)
            {
                return;
            }

            // Run all OnPropertyChange rules.
            if ((ReasonsForChange & CommandTypesEnum.kFilePropertyEditCmdType) != 0)
            {
                EventsRuleRunner.RunRules(m_doc, iLogicCentral.Instance, InventorEventCode.AfterAnyiPropertyChange);
            }
        }
	}
}
