/*
 * Models a user-defined search condition on a property and turns it into the simpler conditions
 * sent to the server. SearchCondition holds the property (through its base class), the chosen
 * comparer, a condition type and a value. Whenever the condition type is set, in a constructor or
 * through ConditionType, ConditionTranslatorFactory picks a translator for it.
 * ServerSearchConditions then asks that translator to expand the condition: boolean choices become
 * one EQUALS on 1 or 0, relative dates become a start/end pair and single dates become one bound,
 * with all dates written in UTC with the invariant culture. The translators emit EQUALS,
 * GREATER_THAN_OR_EQUAL or LESS_THAN conditions, which get no translator, so expansion stops after
 * one step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public sealed class SearchCondition : PropertySerializationBase
    {
        /// <summary>
        /// Unique per instance.
        /// </summary>
        private readonly string m_systemName;
        private readonly string m_systemNamePrefix = "Condition";

        private SearchComparer m_comparer;
        private SearchType m_conditionType;
        private string m_value;

        /// <summary>
        /// Null when the condition type has no translator, in which case ServerSearchConditions
        /// returns the condition itself.
        /// </summary>
        internal ConditionTranslator m_translator;

        /// <summary>
        /// Leaves comparer, value, Name and translator unset, so until ConditionType is assigned
        /// the condition expands to itself. XmlSerializer needs this public parameterless
        /// constructor, and it assigns ConditionType like any public read/write property, which
        /// rebuilds the translator.
        /// </summary>
        public SearchCondition()
        {
            m_systemName = String.Format("{0}-{1}", m_systemNamePrefix, Guid.NewGuid().ToString("D"));
        }

        public SearchCondition(PropertyDefinition propDef, SearchComparer comparer, string value)
            : base(propDef)
        {
            m_systemName = String.Format("{0}-{1}", m_systemNamePrefix, Guid.NewGuid().ToString("D"));
            m_comparer = comparer;
            // The type must be copied from the comparer before IsFixed runs, because IsFixed reads
            // m_conditionType.
            m_conditionType = m_comparer.Code;
            string uiVal = string.Empty;
            m_value = uiVal;

            // Fixed types such as TRUE or IS_EMPTY take no user value, so the passed value is
            // dropped, Value stays empty and the name gets no trailing value. For a property shown
            // as Title, a comparer named contains and the value abc, Name becomes "Title contains
            // abc".
            if (!(IsFixed()))
            {
                m_value = value;
                uiVal = " " + m_value;
            }

            m_translator = ConditionTranslatorFactory.Create(this);
            Name = propDef.DisplayName + " " + comparer.UserInterfaceName + uiVal;
        }

        /// <summary>
        /// Builds the server-side conditions that the translators emit. No comparer and no Name are
        /// set, and the value is kept even for fixed types; EQUALS, GREATER_THAN_OR_EQUAL and
        /// LESS_THAN get a null translator here.
        /// </summary>
        public SearchCondition(PropertyDefinition propDef, SearchType comparer, string val)
            : base(propDef)
        {
            m_value = val;
            m_conditionType = comparer;
            m_translator = ConditionTranslatorFactory.Create(this);
        }

        /// <summary>
        /// Only the comparer-based constructor or a caller sets it; the SearchType constructor
        /// leaves it null.
        /// </summary>
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Setting the type replaces the translator, so a condition changed from TODAY to TRUE
        /// stops expanding into a date range and yields one EQUALS condition instead. The comparer
        /// is not updated to match.
        /// </summary>
        public SearchType ConditionType
        {
            get
            {
                return m_conditionType;
            }
            set
            {
                m_conditionType = value;
                m_translator = ConditionTranslatorFactory.Create(this);
            }
        }

        /// <summary>
        /// Returns a new list on each read: the condition alone when there is no translator,
        /// otherwise only the translator's output without the original condition.
        /// </summary>
        [XmlIgnore]
        internal List<SearchCondition> ServerSearchConditions
        {
            get
            {
                List<SearchCondition> conditions = new List<SearchCondition>();
                if (m_translator == null)
                {
                    conditions.Add(this);
                }
                else
                {
                    List<SearchCondition> converted = m_translator.GetServerSearchConditions(this);
                    conditions.AddRange(converted);
                }

                return conditions;
            }
        }

        /// <summary>
        /// Setting the comparer changes neither ConditionType nor the translator.
        /// </summary>
        [XmlElement("Comparer")]
        public SearchComparer Comparer
        {
            get { return m_comparer; }
            set { m_comparer = value; }
        }

        [XmlElement("Value")]
        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Hashes only the value, ignoring case with the current culture, which stays consistent
        /// with Equals because equal conditions must have values that compare equal ignoring case.
        /// </summary>
        public override int GetHashCode()
        {
            return m_value == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(m_value);
        }

        public override bool Equals(object obj)
        {
            SearchCondition comp = obj as SearchCondition;
            if (comp == null)
            {
                return false;
            }

            //cond are same if the property are same and the search tyep are same and search value are the same
            if(base.Equals(comp) == false)
            {
                return false;
            }
            
            // Comparers are matched by their UI name. When both are null, as for conditions built
            // from a SearchType, the condition types are compared instead; when only one is null,
            // String.Compare of null against a name is non-zero and the conditions differ.
            string compName = comp.m_comparer == null ? null : comp.m_comparer.UserInterfaceName;
            string name = m_comparer == null ? null : m_comparer.UserInterfaceName;
            bool sameComparer = (comp.m_comparer == null && m_comparer == null) ? comp.m_conditionType == m_conditionType : String.Compare(compName, name) == 0;
            // The value comparison ignores case, so "ABC" and "abc" match, and two null values
            // also match.
            if (sameComparer && (String.Compare(comp.m_value, m_value, true) == 0))
            {
                return true;
            }

            return false;    
        }

        /// <summary>
        /// Lists the condition types whose meaning needs no user value; the comparer-based
        /// constructor uses it to discard the value.
        /// </summary>
        public bool IsFixed()
        {
            switch (m_conditionType)
            {
                case SearchType.TRUE:
                case SearchType.FALSE:
                case SearchType.IS_EMPTY:
                case SearchType.IS_NOT_EMPTY:
                case SearchType.WINK_COMPATIBLE:
                case SearchType.WINK_NOT_COMPATIBLE:
                case SearchType.WINK_NOT_COMPARED:
                case SearchType.LIFE_CYCLE_STATE_RELEASED:
                case SearchType.INVENTOR_COMPATIBLE:
                case SearchType.NOT_BLANK:
                case SearchType.AVAILABLE:
                case SearchType.UNAVAILABLE:
                case SearchType.INVENTOR_NOT_COMPATIBLE:
                    return true;
                default:
                    return false;
            }
        }
    }

    //convert a condition to one or more server search conditions and a post filter search condition
    internal class BoolConditionTranslator : ConditionTranslator
    {
        /// <summary>
        /// Emits one EQUALS condition on the same property: TRUE becomes "1" and FALSE becomes "0",
        /// since Convert.ToInt16 maps true to 1 and false to 0. Any other type would give an EQUALS
        /// on an empty string, but the factory routes only TRUE and FALSE here.
        /// </summary>
        public List<SearchCondition> GetServerSearchConditions(SearchCondition cond)
        {
            List<SearchCondition> serverConditions = new List<SearchCondition>();
            
            string localValue = string.Empty;
            switch (cond.ConditionType)
            {
                case SearchType.TRUE:
                    localValue = Convert.ToInt16(true).ToString();
                    break;
                case SearchType.FALSE:
                    localValue = Convert.ToInt16(false).ToString();
                    break;
                default:
                    break;
            }
            SearchCondition conv = new SearchCondition(cond.PropertyDef, SearchType.EQUALS, localValue);
            serverConditions.Add(conv);

            return serverConditions;
        }
    }

    //converts into a lower/upper search from*/-> value condition pair(GRT_EQ and LESS_THAN or GRT_EQ and LESS_EQ combination)
    internal class DateRangeConditionTranslator : ConditionTranslator
    {
        /// <summary>
        /// Returns two conditions forming a half-open range, at least the start and less than the
        /// end. Both bounds are local midnights converted to UTC and written in the invariant
        /// culture's general format (month/day/year with 24-hour time).
        /// </summary>
        public List<SearchCondition> GetServerSearchConditions(SearchCondition cond)
        {
            List<SearchCondition> serverConditions = new List<SearchCondition>();
            serverConditions.Add(new SearchCondition(cond.PropertyDef, SearchType.GREATER_THAN_OR_EQUAL, StartDate(cond).ToUniversalTime().ToString(CultureInfo.InvariantCulture.DateTimeFormat)));
            serverConditions.Add(new SearchCondition(cond.PropertyDef, SearchType.LESS_THAN, EndDate(cond).ToUniversalTime().ToString(CultureInfo.InvariantCulture.DateTimeFormat)));

            return serverConditions;
        }

        /// <summary>
        /// For types not handled here, StartDate and EndDate both return today's midnight, so the
        /// pair matches nothing.
        /// </summary>
        protected static DateTime StartDate(SearchCondition cond)
        {
            switch (cond.ConditionType)
            {
                case SearchType.TODAY:
                    {
                        return DateTime.Today;
                    }
                case SearchType.YESTERDAY:
                    {
                        return DateTime.Today.AddDays(-1d);
                    }
                case SearchType.TOMORROW:
                    {
                        return DateTime.Today.AddDays(1d);
                    }
                case SearchType.LAST_WEEK:
                    {
                        return GetWeekStart(DateTime.Today).AddDays(-7d);
                    }
                case SearchType.THIS_WEEK:
                    {
                        return GetWeekStart(DateTime.Today);
                    }
                case SearchType.NEXT_WEEK:
                    {
                        return GetWeekStart(DateTime.Today).AddDays(7d);
                    }
                case SearchType.LAST_N_DAYS:
                    {
                        // Value holds the day count, parsed with the current culture; a missing or
                        // non-numeric value throws. With Value "3" the range runs from three days
                        // ago up to tomorrow's midnight, covering four calendar days including
                        // today.
                        return DateTime.Today.AddDays(-double.Parse(cond.Value));
                    }
                case SearchType.NEXT_N_DAYS:
                    {
                        // The range starts today; with Value "3", EndDate gives today plus four
                        // days, covering today and the next three days.
                        return DateTime.Today;
                    }
                case SearchType.DATE_EQUALS:
                    {
                        // The value is parsed with the invariant culture. When it carries no
                        // offset its kind is Unspecified and ToLocalTime treats it as UTC, so it
                        // is shifted to local time before the day is taken. EndDate repeats this
                        // and adds one day, giving that single local day.
                        DateTime localTime = DateTime.Parse(cond.Value, CultureInfo.InvariantCulture.DateTimeFormat);
                        localTime = localTime.ToLocalTime();
                        return localTime.Date;
                    }
            }
            return DateTime.Today;
        }

        protected static DateTime EndDate(SearchCondition cond)
        {
            switch (cond.ConditionType)
            {
                case SearchType.TODAY:
                    {
                        return DateTime.Today.AddDays(1d);
                    }
                case SearchType.YESTERDAY:
                    {
                        return DateTime.Today;
                    }
                case SearchType.TOMORROW:
                    {
                        return DateTime.Today.AddDays(2d);
                    }
                case SearchType.LAST_WEEK:
                    {
                        return GetWeekStart(DateTime.Today);
                    }
                case SearchType.THIS_WEEK:
                    {
                        return GetWeekStart(DateTime.Today).AddDays(7d);
                    }
                case SearchType.NEXT_WEEK:
                    {
                        return GetWeekStart(DateTime.Today).AddDays(14d);
                    }
                case SearchType.LAST_N_DAYS:
                    {
                        return DateTime.Today.AddDays(1d);
                    }
                case SearchType.NEXT_N_DAYS:
                    {
                        return DateTime.Today.AddDays(double.Parse(cond.Value) + 1d);
                    }
                case SearchType.DATE_EQUALS:
                    {
                        DateTime localTime = DateTime.Parse(cond.Value, CultureInfo.InvariantCulture.DateTimeFormat);
                        localTime = localTime.ToLocalTime();
                        return localTime.Date.AddDays(1d);
                    }
            }
            return DateTime.Today;
        }

        /// <summary>
        /// Weeks start on Sunday: a Wednesday steps back three days and a Sunday is returned as is.
        /// THIS_WEEK therefore runs from that Sunday up to the next one, LAST_WEEK covers the seven
        /// days before it and NEXT_WEEK the seven after.
        /// </summary>
        private static DateTime GetWeekStart(DateTime date)
        {
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return date;
                case DayOfWeek.Monday:
                    return date.AddDays(-1);
                case DayOfWeek.Tuesday:
                    return date.AddDays(-2);
                case DayOfWeek.Wednesday:
                    return date.AddDays(-3);
                case DayOfWeek.Thursday:
                    return date.AddDays(-4);
                case DayOfWeek.Friday:
                    return date.AddDays(-5);
                case DayOfWeek.Saturday:
                    return date.AddDays(-6);
                // Not reached for any DayOfWeek value, since all seven are listed above.
                default:
                    return DateTime.Today;
            }
        }
    }

    internal class SingleDateConditionTranslator : ConditionTranslator
    {
        /// <summary>
        /// Converts a single date into one bound. The value is parsed with the invariant culture,
        /// shifted to local time (ToLocalTime treats an offset-less value as UTC), cut to local
        /// midnight and converted back to UTC, so dbKey is the instant the chosen local day begins.
        /// </summary>
        public List<SearchCondition> GetServerSearchConditions(SearchCondition cond)
        {
            List<SearchCondition> serverConditions = new List<SearchCondition>();

            System.DateTime srcDateKey = DateTime.Parse(cond.Value, CultureInfo.InvariantCulture.DateTimeFormat);
            System.DateTime clientInput = srcDateKey.ToLocalTime().Date;
            System.DateTime dbKey = clientInput.ToUniversalTime();

            // AFTER and ON_OR_BEFORE both bound at the next local midnight, so AFTER excludes the
            // chosen day and ON_OR_BEFORE includes it; ON_OR_AFTER and BEFORE bound at the day's
            // own midnight. Any other type yields an empty list.
            switch (cond.ConditionType)
            {
                case SearchType.AFTER:
                    serverConditions.Add(new SearchCondition(cond.PropertyDef, SearchType.GREATER_THAN_OR_EQUAL, dbKey.AddDays(1d).ToString(CultureInfo.InvariantCulture.DateTimeFormat))); 
                    break;
                case SearchType.ON_OR_AFTER:
                    serverConditions.Add(new SearchCondition(cond.PropertyDef, SearchType.GREATER_THAN_OR_EQUAL, dbKey.ToString(CultureInfo.InvariantCulture.DateTimeFormat)));
                    break;
                case SearchType.BEFORE:
                    serverConditions.Add(new SearchCondition(cond.PropertyDef, SearchType.LESS_THAN, dbKey.ToString(CultureInfo.InvariantCulture.DateTimeFormat)));
                    break;
                case SearchType.ON_OR_BEFORE:
                    serverConditions.Add(new SearchCondition(cond.PropertyDef, SearchType.LESS_THAN, dbKey.AddDays(1d).ToString(CultureInfo.InvariantCulture.DateTimeFormat))); 
                    break;
            }

            return serverConditions;
        }
    }
}
