/*
 * Normalizes a candidate name by optional trimming, then checks the trimmed text against length
 * bounds and a set of forbidden characters. It returns the first failing rule as an error code and
 * passes the trimmed name back through adjustedName.
 */
using Autodesk.DataManagement.Client.Framework.Currency;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class NameValidator
    {
        public static ValidateNameErrorCode Validate(string name, int? minLength, int? maxLength, bool trimWhitespace, char[] trimStartChars, char[] trimEndChars, char[] invalidChars, out string adjustedName)
        {
            // adjustedName is assigned before any check, so the caller gets the trimmed text even
            // when validation fails.
            adjustedName = name;

            if (trimWhitespace)
            {
                adjustedName = adjustedName.Trim();
            }

            if (trimStartChars != null)
            {
                adjustedName = adjustedName.TrimStart(trimStartChars);
            }

            if (trimEndChars != null)
            {
                adjustedName = adjustedName.TrimEnd(trimEndChars);
            }

            // Lengths are measured after trimming. For example, "  ab " with trimWhitespace and
            // minLength 3 becomes "ab", which has length 2 and gives LessThanMinLength.
            if (minLength != null && adjustedName.Length < minLength)
            {
                return ValidateNameErrorCode.LessThanMinLength;
            }

            if (maxLength != null && adjustedName.Length > maxLength)
            {
                return ValidateNameErrorCode.GreaterThanMaxLength;
            }

            // Characters are checked only after both length checks pass, so a name that is too
            // long and also has a bad character reports GreaterThanMaxLength.
            if (invalidChars != null
                && adjustedName.IndexOfAny(invalidChars) != -1)
            {
                return ValidateNameErrorCode.InvalidChar;
            }

            return ValidateNameErrorCode.None;
        }
    }
}
