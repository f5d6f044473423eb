/*
 * Locale info kinds: language tags is 1 and locale codes is 2.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUResourceLocaleInfoType {
        LOCALE_INFO_TYPE_LOCALE_CODES = 2,
        LOCALE_INFO_TYPE_LANGUAGE_TAGS = 1
    }
}
