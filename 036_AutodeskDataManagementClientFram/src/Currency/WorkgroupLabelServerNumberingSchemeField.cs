/*
 * Previews a workgroup-label numbering field by returning the field's stored value as is, with no
 * masking.
 */
using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    internal sealed class WorkgroupLabelServerNumberingSchemeField : ServerNumberingSchemeField<WkgrpLabelField>
    {
        public WorkgroupLabelServerNumberingSchemeField(WkgrpLabelField field) : base(field) { }

        public override string Preview()
        {
            return Field.Val;
        }
    }
}
