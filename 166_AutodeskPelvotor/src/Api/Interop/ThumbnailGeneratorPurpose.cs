/*
 * Purposes for thumbnail generation, implicitly numbered 0 to 3.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum ThumbnailGeneratorPurpose {
        ExportViewport,
        Thumbnail,
        IMAGE,
        ENHANCED
    }
}
