namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.Types;
/// <summary>
/// Interface for calendar schema types.
/// </summary>
public interface ISchemaTypeCalendar : ISchemaType
{
    /// <summary>
    /// Returns the calendar type, ECalendarType
    /// </summary>
    /// <returns>Calendar type.</returns>
    ECalendarTypes CalendarType();
    
    /// <summary>
    /// One accessor per calendar kind; CalendarType tells which of them the value represents.
    /// </summary>
    SchemaDuration DurationValue();

    SchemaDateTime DateTimeValue();
    
    SchemaDate DateValue();
    
    SchemaTime TimeValue();
}
