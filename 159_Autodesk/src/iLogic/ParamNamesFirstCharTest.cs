using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Keeps track of the first characters of parameter names.
    /// </summary>
    internal class ParamNamesFirstCharTest
    {
        /// <summary>
        /// Stores any char that is the first character of a parameter name.
        /// Any text that doesn't start with one of these chars can be skipped
        /// quickly without comparing it to every parameter name.
        /// </summary>
        private readonly HashSet<char> m_firstChars = new HashSet<char>() ;
        internal bool HasFirstChar(char ch)
        {
            return m_firstChars.Contains(ch);
        }
        /// <summary>
        /// Clears the list of first characters.
        /// </summary>
        internal void Clear()
        {
            m_firstChars.Clear();
        }
        /// <summary>
        /// Insert original names of Cad parameters example d0, d1, that occur in rule.
        /// They are the ones that would be prefixed with "m_parameter".
        /// </summary>
        /// <param name="paramsIdent">List of inventor parameters entered by the user.</param>
        public void AddParameters(List<CadParamWithName> paramsIdent)
        {
            if (paramsIdent != null)
            {
                foreach (CadParamWithName parName in paramsIdent)
                {
                    // Empty names are skipped so that reading the first character cannot throw.
                    if (!string.IsNullOrEmpty(parName.OriginalName))
                    {
                        this.AddChar(parName.OriginalName[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Add a char to the first char list.
        /// </summary>
        /// <param name="ch">First character of a Cad Parameter - or to be used as the
        /// first character of a replacement name.</param>
        public void AddChar(char ch)
        {
            m_firstChars.Add(ch);
        }
    }
}
