/*
 * Contract for one numbering scheme field, hidden from editor completion and property designers by
 * its attributes.
 */
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public interface NumberingSchemeField
    {
        string Name { get; }

        string DefaultValue { get; }

        bool IsEditable { get; }

        /// <summary>
        /// This overload also returns an error string through its out parameter.
        /// </summary>
        bool IsValidValue(string value, out string errorString);

        bool IsValidValue(string value);

        string Preview(string value);
    }
}
