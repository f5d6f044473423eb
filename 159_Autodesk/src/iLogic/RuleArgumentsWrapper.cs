/*
 * Exposes a rule's Inventor NameValueMap of arguments to rule code. The indexer, get_Value and
 * Exists all go through GetValue, which treats any exception from the map as an absent name. The
 * indexer returns null for absent names. VaultCheckIn hands out the current check-in arguments and
 * creates them on first access.
 */
using System;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core.ForRuleCode;

namespace iLogic
{
    internal class RuleArgumentsWrapper: IRuleArguments
    {
        internal RuleArgumentsWrapper(Inventor.NameValueMap ruleArguments, bool promptForMissingValue)
        {
            m_ruleArguments = ruleArguments;
            m_promptForMissingValue = promptForMissingValue;
        }

        public object this[string name]
        {
            get {
                object val;
                if (GetValue(name, out val))
                    return val;

                return null;
            }
        }

        public Inventor.NameValueMap Arguments
        {
            get { return m_ruleArguments; }
        }

        public IVaultCheckinArguments VaultCheckIn
        {
            get
            {
                var ret = VaultCheckInContext.CurrentArguments;
                if (ret == null)
                {
                    // When no arguments are current, SetCurrentArguments creates them, so this
                    // property does not return null from that path.
                    ret = VaultCheckInContext.SetCurrentArguments();
                }
                return ret;
            }
        }

        object IRuleArguments.get_Value(string name)
        {
            return this[name];
        }

        public bool Exists(string name)
        {
            object val;
            return GetValue(name, out val);
        }

        /// <summary>
        /// A null map makes every name absent. A name stored with a null value still counts as
        /// present, because only an exception signals absence.
        /// </summary>
        private bool GetValue(string name, out object value)
        {
            value = null;
            if (m_ruleArguments == null)
                return false;
            try
            {
                value = m_ruleArguments.get_Value(name);
                return true;
            }
            catch (Exception)
            {
                // name does not exist
                return false;
            }
        }

        bool m_promptForMissingValue;
        Inventor.NameValueMap m_ruleArguments;
    }
}
