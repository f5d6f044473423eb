namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
	/// <summary>
	/// Condition data types; values count up from Number = 0 in declaration order, so inserting a
	/// member shifts every later value.
	/// </summary>
	public enum ConditionType
	{
		/// <summary>
		/// A numeric data type
		/// </summary>
		Number = 0,
		/// <summary>
		/// A string data type 
		/// </summary>
		String,
		/// <summary>
		/// A date/time data type
		/// </summary>
		DateTime,
		/// <summary>
		/// An image data type
		/// </summary>
		Image,
		/// <summary>
		/// A boolean data type
		/// </summary>
		Boolean,
		/// <summary>
		/// A list-of-values data type
		/// </summary>
		ListOfValues
	}
	/// <summary>
	/// Kinds of copy-design rule set; UserDefined is 0, so a default-initialized value means a
	/// user-defined set.
	/// </summary>
	public enum RuleSetType
	{
		/// <summary>
		/// User defined rule set
		/// </summary>
		UserDefined = 0,
		/// <summary>
		/// System default rule set
		/// </summary>
		Default,
		/// <summary>
		/// System copy all rule set
		/// </summary>
		CopyAll
	}
	/// <summary>
	/// Text, null and numeric comparisons use 1 to 10, date comparisons start at 1000 and the
	/// boolean tests follow at 1013 and 1014; there is no zero member, so default(SearchType) names
	/// no operator.
	/// </summary>
	public enum SearchType
	{
		/// <summary>
		/// Contains text.
		/// </summary>
		CONTAINS = 1,
		/// <summary>
		/// 'Not contains' text.
		/// </summary>
		DOES_NOT_CONTAIN = 2,
		/// <summary>
		/// Exactly equal to text.
		/// </summary>
		EQUALS = 3,
		/// <summary>
		/// Is null.
		/// </summary>
		IS_EMPTY = 4,
		/// <summary>
		/// Is not null
		/// </summary>
		IS_NOT_EMPTY = 5,
		/// <summary>
		/// Greater than.
		/// </summary>
		GREATER_THAN = 6,
		/// <summary>
		/// Greater than or equal to.
		/// </summary>
		GREATER_THAN_OR_EQUAL = 7,
		/// <summary>
		/// Less than.
		/// </summary>
		LESS_THAN = 8,
		/// <summary>
		/// Less than or equal to.
		/// </summary>
		LESS_THAN_OR_EQUAL = 9,
		/// <summary>
		/// Not equal.
		/// </summary>
		NOT_EQUAL = 10,
		/// <summary>
		/// Date equals.
		/// </summary>
		DATE_EQUALS = 1000,
		/// <summary>
		/// Before.
		/// </summary>
		BEFORE = 1001,
		/// <summary>
		/// On or before.
		/// </summary>
		ON_OR_BEFORE = 1002,
		/// <summary>
		/// After.
		/// </summary>
		AFTER = 1003,
		/// <summary>
		/// On or after.
		/// </summary>
		ON_OR_AFTER = 1004,
		/// <summary>
		/// Yesterday.
		/// </summary>
		YESTERDAY = 1005,
		/// <summary>
		/// Today.
		/// </summary>
		TODAY = 1006,
		/// <summary>
		/// Tomorrow.
		/// </summary>
		TOMORROW = 1007,
		/// <summary>
		/// Last N days.
		/// </summary>
		LAST_N_DAYS = 1008,
		/// <summary>
		/// Next N days.
		/// </summary>
		NEXT_N_DAYS = 1009,
		/// <summary>
		/// Last week.
		/// </summary>
		LAST_WEEK = 1010,
		/// <summary>
		/// This week.
		/// </summary>
		THIS_WEEK = 1011,
		/// <summary>
		/// Next week.
		/// </summary>
		NEXT_WEEK = 1012,
		/// <summary>
		/// Is true.
		/// </summary>
		TRUE = 1013,
		/// <summary>
		/// Is false.
		/// </summary>
		FALSE = 1014,
		WINK_COMPATIBLE = 1015,
		WINK_NOT_COMPATIBLE = 1016,
		WINK_NOT_COMPARED = 1017,
		LIFE_CYCLE_STATE_RELEASED = 1018,
		INVENTOR_COMPATIBLE = 1019,
		INVENTOR_NOT_COMPATIBLE = 1020,
		NOT_BLANK = 1021,
		AVAILABLE = 1022,
		UNAVAILABLE = 1023
	}
}
