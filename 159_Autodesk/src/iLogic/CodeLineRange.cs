/*
 * Holds a span of code lines tagged with its role; Init marks it unset and IsValid reports whether
 * a role was assigned.
 */
namespace iLogic
{
    internal struct CodeLineRange
    {
        public enum CodePurpose
        {
            None,
            OptionHeader,
            Header,
            BeforeSubMain,
            SubMain,
            AfterSubMain,
        }

        public CodePurpose purpose;
        public int startIndex;
        public int startLine;
        public int endLine;
        public string codeText;

        public void Init()
        {
            purpose = CodePurpose.None;
            // Minus one marks positions not yet found.
            startIndex = -1;
            startLine = -1;
            endLine = -1;
        }

        public bool IsValid()
        {
            return purpose != CodePurpose.None;
        }
    };
}
