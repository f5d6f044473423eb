/*
 * Holds the fixed set of comparers offered in the UI, each a SearchType code with its localized
 * display text, and finds one by code. GetSearchComparisonOptions builds its per-type lists from
 * it, so a code missing here cannot be offered for any property type.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public sealed class SearchComparerList : List<SearchComparer>
    {
        /// <summary>
        /// Only code in this assembly can create the list. It adds eighteen comparers, each code
        /// once and none with a type override. EQUALS is grouped with the string entries but is
        /// also offered for numbers and list-of-values properties.
        /// </summary>
        internal SearchComparerList()
        {
            // string comparisons
            Add(new SearchComparer(SearchType.CONTAINS, Resource.CopyDesignRuleConditionContainsEntry));
            Add(new SearchComparer(SearchType.DOES_NOT_CONTAIN, Resource.CopyDesignRuleConditionDoesNotContainEntry));
            Add(new SearchComparer(SearchType.EQUALS, Resource.CopyDesignRuleConditionIsExactlyEntry));
            Add(new SearchComparer(SearchType.IS_EMPTY, Resource.CopyDesignRuleConditionIsEmptyEntry));
            Add(new SearchComparer(SearchType.IS_NOT_EMPTY, Resource.CopyDesignRuleConditionIsNotEmptyEntry));

            // numeric comparisons
            Add(new SearchComparer(SearchType.LESS_THAN_OR_EQUAL, Resource.CopyDesignRuleConditionLessThanOrEqualEntry));
            Add(new SearchComparer(SearchType.LESS_THAN, Resource.CopyDesignRuleConditionLessThanEntry));
            Add(new SearchComparer(SearchType.GREATER_THAN_OR_EQUAL, Resource.CopyDesignRuleConditionGreaterThanOrEqualEntry));
            Add(new SearchComparer(SearchType.GREATER_THAN, Resource.CopyDesignRuleConditionGreaterThanEntry));
            Add(new SearchComparer(SearchType.NOT_EQUAL, Resource.CopyDesignRuleConditionNotEqualEntry));
            
            // date comparisons
            Add(new SearchComparer(SearchType.YESTERDAY, Resource.CopyDesignRuleConditionYesterdayEntry));
            Add(new SearchComparer(SearchType.TODAY, Resource.CopyDesignRuleConditionTodayEntry));
            Add(new SearchComparer(SearchType.TOMORROW, Resource.CopyDesignRuleConditionTomorrowEntry));
            Add(new SearchComparer(SearchType.LAST_WEEK, Resource.CopyDesignRuleConditionLastWeekEntry));
            Add(new SearchComparer(SearchType.THIS_WEEK, Resource.CopyDesignRuleConditionThisWeekEntry));
            Add(new SearchComparer(SearchType.NEXT_WEEK, Resource.CopyDesignRuleConditionNextWeekEntry));

            //boolean compid.
            Add(new SearchComparer(SearchType.TRUE, Resource.CopyDesignRuleConditionTrue));
            Add(new SearchComparer(SearchType.FALSE, Resource.CopyDesignRuleConditionFalse));
        }

        /// <summary>
        /// Scans in order, stops at the first comparer with the code and returns null when none has
        /// it, as for DATE_EQUALS, BEFORE or LAST_N_DAYS. Since each code appears once, the first
        /// match is the only one.
        /// </summary>
        public SearchComparer Find(SearchType type)
        {
            SearchComparer selectedComparer = null;
            for (int i = 0; i < this.Count && selectedComparer == null; i++)
            {
                SearchComparer comp = this[i];
                if (comp.Code == type)
                {
                    selectedComparer = comp;
                }
            }
            return selectedComparer;
        }
    }
}
