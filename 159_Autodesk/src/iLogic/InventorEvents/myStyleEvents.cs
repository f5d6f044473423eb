using Autodesk.iLogic.Core;
using Inventor;

namespace iLogic.InventorEvents
{
	internal partial class MyStyleEvents : DynamicHandler
	{
		InventorServerObject m_server;

		// Reference to the STYLE events object.
		private StyleEvents oStyleEvents;

		// Add contructor
		public MyStyleEvents(InventorServerObject server)
		{
			m_server = server;

			// add a reference to the style Event for this document and add our event
			// handler
			oStyleEvents = m_server.StyleEvents;
		}

        private void oStyleEvents_OnActivateStyle(_Document DocumentObject, object Style, 
            EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            // Only interested in "After" events.
            if (BeforeOrAfter != EventTimingEnum.kAfter)
            {
                return;
            }

            // Only material styles trigger rules; other style types are ignored.
            if(Style is Material)
            {
                EventsRuleRunner.RunRules(DocumentObject, iLogicCentral.Instance, 
                    InventorEventCode.AfterMaterialChange);
            }
        }

        #region Implementation of DynamicHandler

        public void Detach()
		{
			oStyleEvents = null;
		}

        #endregion
	}
}
