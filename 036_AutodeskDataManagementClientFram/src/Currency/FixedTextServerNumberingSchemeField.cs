/*
 * Previews a fixed-text numbering-scheme field by returning the field's fixed text unchanged, so
 * the preview shows the literal segment.
 */
using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    internal sealed class FixedTextServerNumberingSchemeField : ServerNumberingSchemeField<FixedTxtField>
    {
        public FixedTextServerNumberingSchemeField(FixedTxtField field) : base(field) { }

        public override string Preview()
        {
            return Field.FixedTxtVal;
        }

    }
}
