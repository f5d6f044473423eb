namespace Autodesk.Map.IM.Administrator.Properties {
    internal partial class Resources {
        // The job settings' perimeter buffer cell when no buffer applies.
        internal static string NA => ResourceManager.GetString("NA", resourceCulture);
    }
}
