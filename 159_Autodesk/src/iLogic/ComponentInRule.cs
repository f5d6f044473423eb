namespace iLogic
{
    /// <summary>
    /// Component in rule code. It holds what the rule objects pass to it: whether style names
    /// are given in English (StylesInEnglishHandler sets it when iProperties.StylesInEnglish is
    /// set).
    /// </summary>
    public class ComponentInRule
    {
        public bool StylesInEnglish { get; set; }
    }
}
