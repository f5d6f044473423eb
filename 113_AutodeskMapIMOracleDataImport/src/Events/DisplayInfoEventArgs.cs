/*
 * Carries one text message to display; Value starts empty, not null.
 */
namespace Autodesk.Map.IM.OracleDataImport.Events
{
    public class DisplayInfoEventArgs
    {
        public string Value = "";
        public DisplayInfoEventArgs()
        { }
    }
}
