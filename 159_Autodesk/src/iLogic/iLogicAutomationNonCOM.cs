using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Automation
{
    /// <summary>
    /// The automation API as rule code gets it (iLogicVb.Automation): it hands each call on to the
    /// API object of the running add-in.
    /// </summary>
    internal class iLogicAutomationNonCOM : IiLogicAutomation
    {
        private readonly IiLogicAutomation m_api;

        internal iLogicAutomationNonCOM(IiLogicAutomation api)
        {
            m_api = api;
        }

        public bool RulesEnabled
        {
            get { return m_api.RulesEnabled; }
            set { m_api.RulesEnabled = value; }
        }

        public bool RulesOnEventsEnabled
        {
            get { return m_api.RulesOnEventsEnabled; }
            set { m_api.RulesOnEventsEnabled = value; }
        }
    }
}
