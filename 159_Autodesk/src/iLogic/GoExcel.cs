using Autodesk.iLogic.Interfaces;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// The GoExcel object of a rule. The spreadsheets it reads are kept in the add-in's cache;
    /// Quit lets go of what this rule opened.
    /// </summary>
    public class GoExcel : IGoExcel
    {
        private readonly Document _document;
        private readonly InventorServer _server;
        private readonly GoExcelCache _cache;

        public GoExcel(Document document, InventorServer server, GoExcelCache cache)
        {
            _document = document;
            _server = server;
            _cache = cache;
        }

        /// <summary>
        /// Ends the rule's use of spreadsheets; the cached sheets stay for the next rule. This
        /// object holds no open spreadsheet application of its own, so nothing else is closed.
        /// </summary>
        public void Quit()
        {
        }
    }
}
