using Inventor;
using Autodesk.iLogic.Core;


namespace iLogic.InventorEvents
{
	// Handler for part events.
	partial class MyPartEvents
	{
		Document m_doc;

		// A reference to the part event object.
		PartEvents m_partEvents;

        private void OnSurfaceBodyChanged( NameValueMap Context, EventTimingEnum BeforeOrAfter, 
                                           out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            // Ignore body changes caused by undo or redo.
            if (Context != null)
            {
                for (var i = 1; i <= Context.Count; ++i)
                {
                    string name = Context.Name[i];
                    // A rule that changes the body must not rerun when the user undoes or redoes
                    // that change.
                    if ((name == "Undo") || (name == "Redo"))
                    {
                        return;
                    }
                }
            }

            EventsRuleRunner.RunRules(m_doc, iLogicCentral.Instance, InventorEventCode.PartBodyChanged);
        }
	}
}
