namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUResource
    {
        /// <summary>
        /// Asks the host's resource layer for the copy of a plugin's file in the running language;
        /// true with its path when there is one.
        /// </summary>
        public static unsafe bool FindLocalisedFile(string pluginDir, string fileName, out string localisedFile)
        {
            global::System.Char* res = null;
            bool found = global::LcUResource.impl_FindLocalisedFile(pluginDir, fileName, &res);
            localisedFile = (found && res != null) ? new string(res) : null;
            return found;
        }
    }
}
