/*
 * Declares load result codes, severity levels and the delegate type for handlers of load events
 * that receive DwgLoadEventArgs.
 */
namespace Autodesk.MisaLor.Studio.Load
{
    public enum ErrorCodes
    {
        /// <summary>
        /// Ok is zero, so a code that is never assigned reads as success.
        /// </summary>
        Ok = 0,
        DwgLoadError = 1,
        InitializationFailed = 2,
        OutOfMemory = 3,
        DiskFull = 4,
        ReadDwgFailed = 5,
        FileNotFound = 6,
        FileAccessError = 7,
        FdoConnectionFailed = 8,
        EntityConversionFailed = 9,
        CreateSdfError = 10,
        DwgContentsEmpty = 11,
        DwgInvalidLoadData = 12
    };

    public enum ErrorTypes
    {
        /// <summary>
        /// Values run from Information at 0 to Fatal at 3 by implicit numbering, so severities
        /// compare with &lt; and &gt;.
        /// </summary>
        Information = 0,
        Warning,
        Error,
        Fatal
    };

    public delegate void DwgLoadEventHandler(object sender, DwgLoadEventArgs e);
}
