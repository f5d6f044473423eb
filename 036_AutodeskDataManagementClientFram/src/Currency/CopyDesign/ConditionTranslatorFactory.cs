/*
 * Chooses how a search condition is expanded for the server, based only on its condition type.
 * Relative and exact-day date types get a date-range translator, before/after types a single-bound
 * translator, and TRUE and FALSE a boolean translator. Every other type gets null, so the
 * condition goes to the server as it is; a new translator is created on each call.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
    internal static class ConditionTranslatorFactory
    {
        public static ConditionTranslator Create(SearchCondition cond)
        {
            switch (cond.ConditionType)
            {
                case SearchType.DATE_EQUALS:
                case SearchType.YESTERDAY:
                case SearchType.TODAY:
                case SearchType.TOMORROW:
                case SearchType.LAST_N_DAYS:
                case SearchType.NEXT_N_DAYS:
                case SearchType.LAST_WEEK:
                case SearchType.THIS_WEEK:
                case SearchType.NEXT_WEEK:
                    return new DateRangeConditionTranslator();
                case SearchType.BEFORE:
                case SearchType.ON_OR_BEFORE:
                case SearchType.AFTER:
                case SearchType.ON_OR_AFTER:
                    return new SingleDateConditionTranslator();
                case SearchType.TRUE:
                case SearchType.FALSE:
                    return new BoolConditionTranslator();
                default:
                    return null;
            }
        }
    }
}
