/*
 * Generates iLogic Dim statements that reach a sheet, a drawing view and a geometry intent by
 * name. Each method also returns the variable it declares, so the next statement can chain from
 * it. Variable names come from GetVariableName, capped at 20 characters and prefixed when short.
 */
using Autodesk.iLogic.Core.ManagedDrawing;
using Inventor;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Autodesk.iLogic.Core.Utility;

namespace iLogic.CaptureCurrentState
{
    internal class CaptureStateUtils
    {
        const string SheetAccessor = "ThisDrawing.Sheets.ItemByName";
        const string ViewAccessor = "DrawingViews.ItemByName";
        const string GetIntentName = "GetIntent";
        const int MaxVariableLength = 20;

        /// <summary>
        /// For example, "2nd View-A" starts with a digit and becomes "_2nd View-A"; each non-word
        /// character and each underscore turns into "_", giving "_2nd_View_A"; runs of underscores
        /// then collapse. Trailing underscores are trimmed after truncation, so a cut name can end
        /// up shorter than the limit, and a name made only of symbols such as "--" ends up empty.
        /// </summary>
        internal static string GetVariableName(string name, int maximumVariableLength)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "noName";
            }

            string replaced;
            var regexForReplacement = new Regex(@"\W|_");
            if (char.IsDigit(name[0]))
            {
                replaced = regexForReplacement.Replace("_" + name, "_");
            }
            else
            {
                replaced = regexForReplacement.Replace(name, "_");
            }

            replaced = Regex.Replace(replaced, "_+", "_");

            if (replaced.Length > maximumVariableLength)
            {
                replaced = replaced.Substring(0, maximumVariableLength);
            }

            replaced = replaced.TrimEnd('_');
            return replaced;
        }

        internal static (string, string) GetSheetStatement(string sheetName)
        {
            var sheetVariable = GetVariableName(sheetName, MaxVariableLength);
            // A short name gets a prefix: "A1" gives Dim sheet_A1 =
            // ThisDrawing.Sheets.ItemByName("A1"), and the quoted argument is the original name,
            // not the variable.
            if (sheetVariable.Length < 5)
            {
                sheetVariable = "sheet_" + sheetVariable;
            }

            string sheetStatement = "Dim " + sheetVariable + " = " + SheetAccessor + "(\"" + sheetName + "\")";
            return (sheetStatement, sheetVariable);
        }

        internal static (string, string) GetDrawingViewStatement(string viewName, string sheetVariableName)
        {
            var viewVariable = GetVariableName(viewName, MaxVariableLength);
            if (viewVariable.Length < 5)
            {
                viewVariable = "view_" + viewVariable;
            }

            string viewStatement = "Dim " + viewVariable + " = " + sheetVariableName + "." + ViewAccessor + "(\"" + viewName + "\")";
            return (viewStatement, viewVariable);
        }

        internal static (string, string) GetIntentStatement(ModelEntityFinder item, string viewVariableName)
        {
            var modelEntityVariable = item.ModelEntityName;
            string intentVariable = GetVariableName(modelEntityVariable, MaxVariableLength);
            if (intentVariable.Length < 3)
            {
                intentVariable = "intent_" + intentVariable;
            }

            var compOccPath = item.ModelEntityContext.ComponentOccurrencePath;
            // The occurrence path goes in unquoted, as an expression, ahead of the quoted entity
            // name; with no path, only the entity name is passed.
            string intentStatement = string.IsNullOrEmpty(compOccPath)
                ? "Dim " + intentVariable + " = " + viewVariableName + "." + GetIntentName + "(\"" + modelEntityVariable + "\")"
                : "Dim " + intentVariable + " = " + viewVariableName + "." + GetIntentName + "(" + compOccPath + ", \"" + modelEntityVariable + "\")";
            return (intentStatement, intentVariable);
        }
    }
}
