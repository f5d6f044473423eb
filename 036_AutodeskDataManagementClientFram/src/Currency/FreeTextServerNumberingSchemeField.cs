/*
 * Wraps a free-text numbering-scheme field so that user input can be checked against its length
 * bounds and previewed as a mask. A null value is rejected with ArgumentNullException rather than
 * being reported through errorString.
 */
using System;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    internal sealed class FreeTextServerNumberingSchemeField : ServerNumberingSchemeField<FreeTxtField>
    {
        public FreeTextServerNumberingSchemeField(FreeTxtField field) : base(field) { }

        public override bool IsValidValue(string value, out string errorString)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            int minLength = Field.MinLen;
            int maxLenth = Field.MaxLen;
            int currentLength = value.Length;

            // This check comes first so that a fixed-length field reports the exact-length message
            // instead of a min or max one; for example, MinLen 4, MaxLen 4 and "abc" gives the
            // exact-length error.
            if (maxLenth == minLength && currentLength != minLength)
            {
                errorString = string.Format(Resource.EditExactLengthError, value, minLength);
                return false;
            }


            // Otherwise a valid length runs from MinLen to MaxLen inclusive; with MinLen 2 and
            // MaxLen 5, "abcdef" fails here and "a" fails below.
            if (currentLength > maxLenth)
            {
                errorString = string.Format(Resource.EditMaxLengthError, value, maxLenth);
                return false;
            }

            if (currentLength < minLength)
            {
                errorString = string.Format(Resource.EditMinLengthError, value, minLength);
                return false;
            }

            errorString = string.Empty;
            return true;
        }

        public override bool IsEditable
        {
            get { return true; }
        }

        public override string DefaultValue
        {
            get { return Field.DfltVal; }
        }

        public override string Preview()
        {
            // The preview shows one '?' for each required character, so MinLen 3 yields "???".
            int len = Field.MinLen;
            return new string('?', len);
        }

    }
}
