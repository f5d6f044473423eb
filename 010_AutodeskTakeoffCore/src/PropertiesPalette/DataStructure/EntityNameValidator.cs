using System.Collections.Generic;
using System.Text;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.PropertiesPlaette.DataStructure
{
    /// <summary>
    /// The entity-name rule of the properties palette: a new name must pass the input text rules
    /// for its name type; a name that fails is reported in an alert box.
    /// </summary>
    internal static class EntityNameValidator
    {
        /// <summary>
        /// Checks a new name against the input text rules and the other names given (null for none).
        /// A name that only needs trimming passes.
        /// </summary>
        public static bool CheckName(string name, IEnumerable<string> otherNames, NameType nameType)
        {
            InputTextValidateResult result = InputTextValidater.ValidateInputName(name, otherNames, nameType);
            string message;
            switch (result)
            {
                case InputTextValidateResult.IsValid:
                case InputTextValidateResult.IsJustNeedTrimed:
                    return true;
                case InputTextValidateResult.IsEmpty:
                    message = Resources.STR_EMPTYNAME;
                    break;
                case InputTextValidateResult.IsNameConflict:
                    message = new StringBuilder()
                        .AppendFormat(Resources.STR_NAMEALREADYEXIST_DESCRIPTION, name.Trim())
                        .Append("\n")
                        .Append(Resources.STR_NAMEALREADYEXIST_SOLUTION)
                        .ToString();
                    break;
                default:
                    message = Resources.STR_INVALIDNAME;
                    break;
            }
            ErrMsgReporter.ShowExcliamMsgBox(message);
            return false;
        }
    }
}
