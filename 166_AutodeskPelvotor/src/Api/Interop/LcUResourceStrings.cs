namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUResource
    {
        /// <summary>
        /// Looks a localised string up by its id in the native string tables; an id that is not
        /// found comes back unchanged.
        /// </summary>
        public static unsafe string FindString(string stringId)
        {
            global::System.Char* res = global::LcUResource.impl_FindString(stringId);
            return res == null ? stringId : new string(res);
        }
    }
}
