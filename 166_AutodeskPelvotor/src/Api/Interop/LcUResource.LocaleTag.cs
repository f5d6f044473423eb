namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUResource
    {
        /// <summary>
        /// Asks the host's resource layer for the language tag of the resource it would load for this
        /// name; true when it found one.
        /// </summary>
        public static unsafe bool DeterminePelvotorLocaleTag(string resourceName, out string localeTag)
        {
            global::System.Char* res = null;
            bool found = global::LcUResource.impl_DetermineLocaleTag(resourceName, &res);
            localeTag = res == null ? null : new string(res);
            return found;
        }
    }
}
