namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.Types;
/// <summary>
/// A calendar value that ISchemaTypeCalendar hands back; no code of the program reads its members.
/// </summary>
public class SchemaDuration
{
}
