/*
 * Contract to edit a rule by name or an external rule by relative path.
 */
namespace Autodesk.iLogic.UiBuilder
{
    public interface RuleConnector
    {
        void EditRule(string ruleName);

        void EditExternalRule(string relativePath);
    }
}
