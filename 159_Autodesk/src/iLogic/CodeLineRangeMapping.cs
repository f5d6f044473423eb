/*
 * Maps an executed-code line number back to the user's line by its offset within one original
 * range.
 */
namespace iLogic
{
    internal struct CodeLineRangeMapping
    {
        public int startExecLine;

        public CodeLineRange origRange;

        public bool GetUserLineNum(int execLineNo, ref int userLineNo)
        {
            if (!origRange.IsValid())
            {
                return false;
            }

            if (execLineNo < startExecLine)
            {
                return false;
            }

            // Example: startExecLine 10, execLineNo 12, startLine 3 gives 5.
            userLineNo = execLineNo - startExecLine;
            userLineNo += origRange.startLine;

            return true;
        }
    };
}
