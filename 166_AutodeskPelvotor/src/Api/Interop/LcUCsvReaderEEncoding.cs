/*
 * Encoding choices for the CSV reader: multistring (0) or UTF-8 (1).
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUCsvReaderEEncoding {
        eMULTISTRING,
        eUTF8
    }
}
