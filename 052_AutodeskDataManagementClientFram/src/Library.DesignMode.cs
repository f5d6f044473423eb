namespace Autodesk.DataManagement.Client.Framework.Vault.Forms
{
    public static partial class Library
    {
        /// <summary>
        /// True while a designer hosts the forms; the image lists then merge and hand out nothing.
        /// </summary>
        public static bool DesignMode
        {
            get { return Framework.Library.DesignMode; }
        }
    }
}
