using Autodesk.iLogic.Interfaces;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Component in rule code. It holds what the rule objects pass to it: whether style names
    /// are given in English (StylesInEnglishHandler sets it when iProperties.StylesInEnglish is
    /// set).
    /// </summary>
    public class ComponentInRule : ICadComponent
    {
        private readonly Document _document;
        private readonly InventorServerObject _server;

        public ComponentInRule(Document document, InventorServerObject server)
        {
            _document = document;
            _server = server;
        }

        public bool StylesInEnglish { get; set; }
    }
}
