namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Where a compile error of a rule comes from: the rule itself, an external rule it names, or
    /// another rule of the document.
    /// </summary>
    public enum RuleSourceType
    {
        Self,
        External,
        Document,
    }

    /// <summary>
    /// The errors and warnings of a rule compile, each stamped with the source it came from.
    /// </summary>
    public interface IErrorList
    {
        void SetSource(RuleSourceType sourceType, string sourceName);
        void AddErrorMessage(int userLineNo, int execColumnNum, bool isWarning, string errorNum, string message);
        void Clear();
        bool IsEmpty();
        bool HasWarnings();
    }
}
