/*
 * Default SQL helper that wraps a non-empty field expression in an upper() call.
 */
using System;

namespace Autodesk.Map.IM.Forms
{
    public class CommonFormSqlHelper : DbSpecificFormSqlHelper
    {
        public CommonFormSqlHelper()
        {
        }

        public override string SqlHelperUpper(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                throw new ArgumentNullException("field");
            }

            // The field text goes in verbatim, so "NAME" yields "upper(NAME)".
            return "upper(" + field + ")";
        }
    }
}
