namespace Autodesk.Map.IM.Settings
{
    /// <summary>
    /// Names of common setting themes
    /// </summary>
    public class Themes
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public Themes()
        {
        }

        /// <summary>
        /// DoNotShowAgainForm
        /// </summary>
        public static readonly string DoNotShowAgainForm = "DoNotShowAgainForm";
    }
}
