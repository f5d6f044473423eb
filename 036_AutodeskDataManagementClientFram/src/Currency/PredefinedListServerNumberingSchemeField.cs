/*
 * Wraps a predefined-list numbering field: input is valid only if it equals one of the list's
 * codes, and the preview masks the length of the default value.
 */
using System;
using System.Linq;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    internal sealed class PredefinedListServerNumberingSchemeField : ServerNumberingSchemeField<PredefListField>
    {
        public PredefinedListServerNumberingSchemeField(PredefListField field) : base(field) { }

        public override string DefaultValue
        {
            get { return Field.DfltVal; }
        }

        public override bool IsValidValue(string value, out string errorString)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // This is an exact, case-sensitive string match against each code, so "ab" does not
            // match a code "AB".
            bool result = Field.CodeArray.Select(c => c.Code).Contains(value);
            errorString = result ? string.Empty : string.Format(Resource.EditNotInPredefinedList, value);
            return result;
        }

        public override bool IsEditable
        {
            get { return true; }
        }

        public override string Preview()
        {
            // An empty list previews as an empty string; otherwise a null default counts as length
            // 0, and a default of "A01" previews as "???".
            if (Field.CodeArray.Length <= 0)
            {
                return string.Empty;
            }

            int len = (DefaultValue ?? string.Empty).Length;
            return new string('?', len);
        }

    }
}
