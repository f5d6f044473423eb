/*
 * Declares the handle rule code uses to reach the host application, the running rule's name, file
 * and document, and to run other rules, external rules and macros. The RunRule overloads differ in
 * whether a target component or document and a NameValueMap of arguments are given.
 */
using Inventor;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// What rule code gets as iLogicVb (and InventorVb): the host, the running rule and its
    /// document, running other rules and macros, and the view camera.
    /// </summary>
    public interface ILowLevelSupport
    {
        Application Application { get; }

        InventorServerObject InventorServer { get; }

        Document RuleDocument { get; }

        string RuleName { get; }

        string RuleFullFileName { get; }

        void DocumentUpdate();

        /// <summary>
        /// The bool argument selects whether the view is updated too.
        /// </summary>
        void DocumentUpdate(bool updateView);

        bool UpdateWhenDone { get; set; }

        void CheckParameters(string docName);

        int RunRule(string ruleName);

        int RunRule(string ruleName, NameValueMap ruleArguments);

        int RunRule(object compoOrDocName, string ruleName);

        int RunRule(object compoOrDocName, string ruleName, NameValueMap ruleArguments);

        int RunExternalRule(string ruleName);

        int RunExternalRule(string ruleName, NameValueMap ruleArguments);

        string GetRuleDllAssemblyName(string ruleName);

        object RunMacro(string projectName, string componentName, string macroName, params object[] args);

        IiLogicAutomation Automation { get; }

        object InventorWindow { get; }

        /// <summary>
        /// Points and vectors are double arrays, and the signature does not fix their length.
        /// </summary>
        void SetViewCamera(ViewCameraOption extentsOption, double[] eyePoint, double[] targetPoint, double[] upVector, double[] extents);

        /// <summary>
        /// The returned provider is IDisposable, so the caller that creates it owns disposing it.
        /// </summary>
        IStandardObjectProvider CreateObjectProvider(Document document);
    }
}
