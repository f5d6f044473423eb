/*
 * Holds the result of validating an expression: a ValidateReturnType state, a message and an error
 * position. A new instance reads as NoError with an empty message and position -1, so a caller
 * only has to set fields when validation fails.
 */
namespace Autodesk.Gis.UI.ExpressionEditor
{
    public class ValidateDetails
    {
        private ValidateReturnType state;
        private string message;
        private int errorPosition;
        public ValidateDetails()
        {
            state = ValidateReturnType.NoError;
            message = "";
            // -1 goes with NoError and lies outside every valid index into a string.
            errorPosition = -1;
        }

        public ValidateReturnType State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }


        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        public int ErrorPosition
        {
            get
            {
                return errorPosition;
            }
            set
            {
                errorPosition = value;
            }
        }
    }
}
