/*
 * Holds a sheet variable name for capturing general dimension state; both CaptureCurrentState
 * overloads return an empty string whatever the dimension and editor text.
 */
using Inventor;

namespace iLogic.CaptureCurrentState
{
    public class CaptureGeneralDimensionState
    {
        readonly string _sheetVariableName;

        public CaptureGeneralDimensionState(string sheetVariableName)
        {
            _sheetVariableName = sheetVariableName;
        }

        public string CaptureCurrentState(GeneralDimension generalDimension, string editorText)
        {
            return string.Empty;
        }

        private string CaptureCurrentState(LinearGeneralDimension linearGeneralDim, string editorText)
        {
            return string.Empty;
        }
    }
}
