namespace Autodesk.Map.IM.ImageResources.Web
{
    /// <summary>
    /// The names of the pictures the web client shows on the COGO matrix buttons
    /// (MatrixForm builds "Pics/&lt;name&gt;.gif" from them).
    /// </summary>
    public static class ImageNames
    {
        public const string GetGeometry = "GetGeometry";
        public const string Switch = "Switch";
        public const string ConstructCalculate = "ConstructCalculate";
        public const string Highlight = "Highlight";
        public const string ConstructRemove = "ConstructRemove";
    }
}
