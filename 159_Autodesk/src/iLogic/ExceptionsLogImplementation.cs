using System.Runtime.InteropServices;
using Autodesk.iLogic.Core;

namespace iLogic
{
    /// <summary>
    /// The automation API's view of the rule exceptions log that iLogicCentral keeps.
    /// </summary>
    [ComVisible(true)]
    public class ExceptionsLogImplementation : Autodesk.iLogic.Interfaces.ExceptionsLog
    {
        private readonly RuleExceptionsLog m_log;

        internal ExceptionsLogImplementation(RuleExceptionsLog log)
        {
            m_log = log;
        }

        public int Count => m_log.Count;

        public void Clear()
        {
            m_log.Clear();
        }
    }
}
