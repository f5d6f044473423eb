/*
 * Builds the catalogue of search comparers offered for rules: the full SearchComparerList plus,
 * for each ConditionType, the ordered subset offered for that kind of property. Each constructor
 * call builds fresh lists and looks every entry up with Find, so an entry such as EQUALS is one
 * shared object across the Number, String and ListOfValues lists of that instance. ComparerMap and
 * SearchComparer.AvailableComparisons each build their own instance on first use and cache the
 * result in a static field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class GetSearchComparisonOptions
    {
        private SearchComparisonOptionsResults m_result;
        /// <summary>
        /// Cache for ComparerMap; stays null until the first read.
        /// </summary>
        static Dictionary<ConditionType, IList<SearchComparer>> m_comparerMap;

        public GetSearchComparisonOptions()
        {
            m_result = new SearchComparisonOptionsResults();
            SearchComparerList searchCompList = new SearchComparerList();
            m_result.AllOperations = searchCompList;
            // Every code looked up below is present in SearchComparerList, so none of these lists
            // holds null. The order of the adds is the order in which the comparers are offered.
            Dictionary<ConditionType, IList<SearchComparer>> conditionList = new Dictionary<ConditionType, IList<SearchComparer>>();
            conditionList[ConditionType.Number] = new List<SearchComparer>();
            conditionList[ConditionType.Number].Add(searchCompList.Find(SearchType.EQUALS));
            conditionList[ConditionType.Number].Add(searchCompList.Find(SearchType.LESS_THAN_OR_EQUAL));
            conditionList[ConditionType.Number].Add(searchCompList.Find(SearchType.LESS_THAN));
            conditionList[ConditionType.Number].Add(searchCompList.Find(SearchType.GREATER_THAN_OR_EQUAL));
            conditionList[ConditionType.Number].Add(searchCompList.Find(SearchType.GREATER_THAN));
            conditionList[ConditionType.Number].Add(searchCompList.Find(SearchType.NOT_EQUAL));

            // Only the six relative date choices are offered. The exact-day, last/next N days and
            // before/after types that the translators handle have no entry in SearchComparerList.
            conditionList[ConditionType.DateTime] = new List<SearchComparer>();
            conditionList[ConditionType.DateTime].Add(searchCompList.Find(SearchType.YESTERDAY));
            conditionList[ConditionType.DateTime].Add(searchCompList.Find(SearchType.TODAY));
            conditionList[ConditionType.DateTime].Add(searchCompList.Find(SearchType.TOMORROW));
            conditionList[ConditionType.DateTime].Add(searchCompList.Find(SearchType.LAST_WEEK));
            conditionList[ConditionType.DateTime].Add(searchCompList.Find(SearchType.THIS_WEEK));
            conditionList[ConditionType.DateTime].Add(searchCompList.Find(SearchType.NEXT_WEEK));

            conditionList[ConditionType.String] = new List<SearchComparer>();
            conditionList[ConditionType.String].Add(searchCompList.Find(SearchType.CONTAINS));
            conditionList[ConditionType.String].Add(searchCompList.Find(SearchType.DOES_NOT_CONTAIN));
            conditionList[ConditionType.String].Add(searchCompList.Find(SearchType.IS_EMPTY));
            conditionList[ConditionType.String].Add(searchCompList.Find(SearchType.IS_NOT_EMPTY));
            conditionList[ConditionType.String].Add(searchCompList.Find(SearchType.EQUALS));

            // Boolean properties also offer IS_EMPTY and IS_NOT_EMPTY. TRUE and FALSE are the two
            // choices that SearchCondition expands into EQUALS on 1 or 0.
            conditionList[ConditionType.Boolean] = new List<SearchComparer>();
            conditionList[ConditionType.Boolean].Add(searchCompList.Find(SearchType.TRUE));
            conditionList[ConditionType.Boolean].Add(searchCompList.Find(SearchType.FALSE));
            conditionList[ConditionType.Boolean].Add(searchCompList.Find(SearchType.IS_EMPTY));
            conditionList[ConditionType.Boolean].Add(searchCompList.Find(SearchType.IS_NOT_EMPTY));

            conditionList[ConditionType.Image] = new List<SearchComparer>();
            conditionList[ConditionType.Image].Add(searchCompList.Find(SearchType.IS_EMPTY));
            conditionList[ConditionType.Image].Add(searchCompList.Find(SearchType.IS_NOT_EMPTY));

            conditionList[ConditionType.ListOfValues] = new List<SearchComparer>();
            conditionList[ConditionType.ListOfValues].Add(searchCompList.Find(SearchType.EQUALS));
            conditionList[ConditionType.ListOfValues].Add(searchCompList.Find(SearchType.NOT_EQUAL));

            m_result.PerConditionComparisonOperations = conditionList;
        }

        /// <summary>
        /// Built on first read and then reused. Its comparer objects are not the ones in
        /// SearchComparer.AvailableComparisons, because each comes from a separate instance, so
        /// compare them with Equals (code and type override) rather than by reference.
        /// </summary>
        public static Dictionary<ConditionType, IList<SearchComparer>> ComparerMap
        {
            get
            {
                if (m_comparerMap == null)
                {
                    GetSearchComparisonOptions enumOptions = new GetSearchComparisonOptions();
                    m_comparerMap = enumOptions.Result.PerConditionComparisonOperations;
                }
                return m_comparerMap;
            }
        }

        public SearchComparisonOptionsResults Result
        {
            get { return m_result; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public class SearchComparisonOptionsResults
        {
            public SearchComparerList AllOperations { get; internal set; }
            public Dictionary<ConditionType, IList<SearchComparer>> PerConditionComparisonOperations { get; internal set; }
        }
    }
}
