namespace Autodesk.iLogic.Common.Resources
{
    /// <summary>Texts the program's parts share.</summary>
    public static class Strings
    {
        /// <summary>Shown in a choice list for "no value chosen".</summary>
        public static string NoneInParentheses => "(None)";
    }

    /// <summary>The display names of the document's property sets.</summary>
    public static class PropertySetNames
    {
        public static string Summary => "Summary";
        public static string Project => "Project";
        public static string Status => "Status";
        public static string Custom => "Custom";
    }
}
