/*
 * What one CSV read step returns: a token, end of line or end of file.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUCsvReaderEResult {
        eTOKEN,
        eEOL,
        eEOF
    }
}
