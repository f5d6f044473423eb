using Autodesk.iLogic.Core;
using Inventor;

namespace iLogic.InventorEvents
{
	// Class encapsulates all of the Inventor's document level event handling code.
	class MyRepresentationEvents : DynamicHandler
	{
		/// <summary>
		/// Keep a reference to Inventor representation events.  The RepresentationEvents object provides
		/// notification when representations change in the active document or subassemblies.
		/// </summary>
		RepresentationEvents m_repEvents = null;

		InventorServerObject m_server;
		public void AddHandlers()
		{
		}

		public void RemoveHandlers()
		{

		}

        private void m_repEvents_OnActivateLevelOfDetailRepresentation(_Document DocumentObject,
            LevelOfDetailRepresentation Representation, EventTimingEnum BeforeOrAfter, 
            NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            // Check to make sure that we are not in the act of closing the
            // document before calling this
            try
            {
                // Reading Dirty throws while the document is closing, which is used here to detect
                // a close.
                bool bCheckValue = DocumentObject.Dirty;
            }
            catch
            {
                return; //we are closing the document
            }

            var core = iLogicCentral.Instance;
            #region Update iLogicRuleBrowser dropdowns
            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                core.Addin.UpdateCommandStates();
            }
            #endregion
        }

        private void OnActivatePositionalRepresentation(_AssemblyDocument DocumentObject, 
            Inventor.PositionalRepresentation PosRep, EventTimingEnum BeforeOrAfter, 
            NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;
            
            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                iLogicCentral.Instance.Addin.UpdateCommandStates();
            }
        }
	}
}
