// Stand-in for the host's (Inventor) parameter XML export and import members, as
// Autodesk.iLogic.Core calls them. Plain stand-in: the host implements them.
namespace Inventor
{
    public partial interface Parameters
    {
        void ExportToXMLWithStatus(string FileName, out bool HasError, NameValueMap Options);
        void ImportFromXMLWithStatus(string FileName, ref string[] ParametersWithErrors);
    }
}
