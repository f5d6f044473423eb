/*
 * Internal hook that shows an SQL dialog from a starting value and returns a string.
 */
namespace Autodesk.Map.IM.Forms.Interfaces;

internal interface ISqlControl
{
    string ShowSqlDialog(string value);
}
