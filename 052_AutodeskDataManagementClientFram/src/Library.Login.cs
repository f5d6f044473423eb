namespace Autodesk.DataManagement.Client.Framework.Vault.Forms
{
    public static partial class Library
    {
        /// <summary>
        /// A switch the login dialog reads: while set, an Autodesk ID sign-in is neither
        /// preselected nor started by itself. Nothing sets it.
        /// </summary>
        internal static bool IsDarkSkyEnabled { get; set; }
    }
}
