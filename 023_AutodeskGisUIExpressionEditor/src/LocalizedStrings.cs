namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Reads the editor's texts from its resources; a missing key gives the key itself.
    /// </summary>
    internal static class LocalizedStrings
    {
        public static string GetString(string key)
        {
            string text = Properties.Resources.ResourceManager.GetString(key, Properties.Resources.Culture);
            return text ?? key;
        }
    }
}
