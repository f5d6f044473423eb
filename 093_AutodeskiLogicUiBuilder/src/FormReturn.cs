using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// The form result.
    /// </summary>
    public class FormReturn : FormReturnValue
    {
        /// <summary>
        /// Fixed at construction; there are no setters.
        /// </summary>
        FormResult result;
        /// <summary>
        /// Starts empty rather than null, so RuleName is never null when only the result is given.
        /// </summary>
        string ruleName = string.Empty;

        /// <summary>
        /// Construct the FormReturn for a particular result.
        /// </summary>
        /// <param name="result">Which form result to return when doing the rule.</param>
        public FormReturn(FormResult result)
        {
            this.result = result;
        }

        /// <summary>
        /// Construct the FormReturn for a particular result, specifying the name of the rule, if requested.
        /// </summary>
        /// <param name="result">Which form result to return when doing the rule.</param>
        /// <param name="ruleName">The form and possibly event rule name.</param>
        public FormReturn(FormResult result, string ruleName) : this (result)
        {
            // Whatever is passed here, including null, replaces the empty default.
            this.ruleName = ruleName;
        }

        /// <summary>
        /// The form or predefined button result.
        /// </summary>
        public FormResult Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        /// The name of the event rule being run, if there is one.
        /// </summary>
        public string RuleName
        {
            get
            {
                return ruleName;
            }
        }
    }
}
