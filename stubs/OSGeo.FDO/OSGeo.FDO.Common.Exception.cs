// Stands in for the feature data access library (OSGeo.FDO): its exception, carrying the native
// error code of the data store (the SQLite result code for the SQLite provider).
namespace OSGeo.FDO.Common
{
    public partial class Exception : System.Exception
    {
        private readonly long nativeErrorCode;

        public Exception(string message) : base(message)
        {
        }

        public Exception(string message, long nativeErrorCode, System.Exception innerException) : base(message, innerException)
        {
            this.nativeErrorCode = nativeErrorCode;
        }

        public long GetNativeErrorCode()
        {
            return nativeErrorCode;
        }
    }
}
