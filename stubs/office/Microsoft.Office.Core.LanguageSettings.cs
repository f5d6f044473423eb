// Stands in for the office programs' shared COM API (Microsoft.Office.Core): the language
// settings that iLogic reads from the spreadsheet program. Plain interfaces.
namespace Microsoft.Office.Core
{
    public enum MsoAppLanguageID
    {
        msoLanguageIDInstall,
        msoLanguageIDUI,
        msoLanguageIDHelp,
        msoLanguageIDExeMode,
        msoLanguageIDUIPrevious,
    }

    public partial interface LanguageSettings
    {
        int get_LanguageID(MsoAppLanguageID Id);
    }
}
