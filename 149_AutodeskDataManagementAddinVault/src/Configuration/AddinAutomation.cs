/*
 * Connects the add-in to the process-wide AutomationManager for recording and replaying sessions.
 * The class holds no state. Each method builds a new RecordHelper scoped by the given space name
 * and delegates one call to it. The two flags just mirror the manager's current mode.
 */
using Autodesk.DataManagement.Addin.UI.Currency;
using Autodesk.DataManagement.Client.Framework.Internal.Automation;

namespace Autodesk.DataManagement.Addin.Vault.Configuration
{
    public class AddinAutomation : IAutomationProvider
    {
        public bool IsRecording
        {
            get
            {
                return AutomationManager.Instance().IsRecording;
            }
        }

        public bool IsReplaying
        {
            get
            {
                return AutomationManager.Instance().IsReplaying;
            }
        }

        public void AddVersion(string space, string value)
        {
            // Helpers are never cached, so the space string is the only link between values stored
            // here and values read back later. Recording and retrieval must use the same space.
            RecordHelper helper = new RecordHelper(AutomationManager.Instance(), space);
            helper.AddVersion(value);
        }

        public string GetVersion(string space)
        {
            RecordHelper helper = new RecordHelper(AutomationManager.Instance(), space);
            return helper.GetVersion();
        }

        /// <summary>
        /// Inputs and outputs go to separate calls on the helper, keyed within the space.
        /// </summary>
        public void AddInput(string space, string key, object value)
        {
            RecordHelper helper = new RecordHelper(AutomationManager.Instance(), space);
            helper.AddInput(key, value);
        }

        public void AddOutput(string space, string key, object value)
        {
            RecordHelper helper = new RecordHelper(AutomationManager.Instance(), space);
            helper.AddOutput(key, value);
        }

        /// <summary>
        /// The typed getters below differ only in which helper method they call, so any conversion
        /// of the stored value is done by the helper.
        /// </summary>
        public string RetrieveString(string space, string key)
        {
            RecordHelper helper = new RecordHelper(AutomationManager.Instance(), space);
            return helper.RetrieveString(key);
        }

        public int RetrieveInt(string space, string key)
        {
            RecordHelper helper = new RecordHelper(AutomationManager.Instance(), space);
            return helper.RetrieveInt(key);
        }

        public bool RetrieveBool(string space, string key)
        {
            RecordHelper helper = new RecordHelper(AutomationManager.Instance(), space);
            return helper.RetrieveBool(key);
        }
    }
}
