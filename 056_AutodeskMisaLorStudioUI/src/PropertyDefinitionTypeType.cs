/*
 * Property data types; C# keywords among them are escaped with @.
 */
namespace Autodesk.MisaLor.Studio.UI
{
    public enum PropertyDefinitionTypeType
    {
        boolean, @byte, datetime, @decimal, @double, int16, int32, int64, single, @string, blob, clob, geometry
    }
}
