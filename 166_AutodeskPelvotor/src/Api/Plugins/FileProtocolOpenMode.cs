/*
 * Open mode for a file protocol: read is 0 and write is 1.
 */
namespace Autodesk.Pelvotor.Api.Plugins {
    public enum FileProtocolOpenMode {
        Read = 0,
        Write = 1
    }
}
