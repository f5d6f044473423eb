namespace Autodesk.Takeoff.Formula
{
    /// <summary>
    /// How formulas name an object property: the prefix before the property name, and the quote
    /// around the whole reference, e.g. "Object.Wall Type".
    /// </summary>
    public sealed class FormulaCalculator
    {
        private static readonly FormulaCalculator msInstance = new FormulaCalculator();

        private FormulaCalculator()
        {
        }

        public static FormulaCalculator Instance
        {
            get { return msInstance; }
        }

        public string ObjectPropertiesPrefix
        {
            get { return "Object."; }
        }

        public string ObjectPropertiesQuote
        {
            get { return "\""; }
        }
    }
}
