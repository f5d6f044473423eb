namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.Types;
/// <summary>
/// Each W3_ value names an XML Schema date or time lexical form.
/// </summary>
public enum DateTimeFormat
{
    /// <summary>
    /// DateTime
    /// </summary>
    W3_dateTime,
    /// <summary>
    /// Date
    /// </summary>
    W3_date,
    /// <summary>
    /// Time
    /// </summary>
    W3_time,
    /// <summary>
    /// Year
    /// </summary>
    W3_gYear,
    /// <summary>
    /// YearMonth
    /// </summary>
    W3_gYearMonth,
    /// <summary>
    /// Month
    /// </summary>
    W3_gMonth,
    /// <summary>
    /// MonthDay
    /// </summary>
    W3_gMonthDay,
    /// <summary>
    /// Day
    /// </summary>
    W3_gDay,
    /// <summary>
    /// DateTime
    /// </summary>
    S_DateTime,
    /// <summary>
    /// S_Seconds and S_Days are the only values here with no doc comment; their meaning rests with
    /// the code that reads them.
    /// </summary>
    S_Seconds,
    S_Days
}
