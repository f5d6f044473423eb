/*
 * Keeps named values in a private dictionary. Writes add or overwrite, reads of an absent name
 * throw an ArgumentException naming the variable, and Remove ignores absent names. Keys use the
 * dictionary's default comparer, so names are case-sensitive.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core.Resources;

namespace iLogic
{
    internal class SharedVariableInRule: ISharedVariable
    {
        public object this[string name]
        {
            get {
                try {
                    // The dictionary's KeyNotFoundException is turned into an ArgumentException
                    // whose message carries "SharedVariable" and the requested name.
                    return m_ruleTempStorage[name];
                }
                catch (KeyNotFoundException) {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.SharedVariableDoesNotExist, CallingObjectName, name));
                }
            }

            set {
                m_ruleTempStorage[name] = value;
            }
        }

        object ISharedVariable.get_Value(string name)
        {
            return this[name];
        }

        void ISharedVariable.set_Value(string name, object Value)
        {
            this[name] = Value;
        }

        public bool Exists(string name)
        {
            return m_ruleTempStorage.ContainsKey(name);
        }

        /// <summary>
        /// The ContainsKey check means removing an absent name does nothing and raises no error.
        /// </summary>
        public void Remove(string name)
        {
            if (m_ruleTempStorage.ContainsKey(name))
                m_ruleTempStorage.Remove(name);
        }

        public void RemoveAll()
        {
            m_ruleTempStorage.Clear();
        }

        private Dictionary<string,object> m_ruleTempStorage = new Dictionary<string,object>();
        private const string CallingObjectName = "SharedVariable";
    }
}
