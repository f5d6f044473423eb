/*
 * Immutable holder that pairs a file name with a temporary file name and a password. Values are
 * set once in the constructor and exposed through read-only properties, with no validation, so
 * nulls pass straight through.
 */
namespace Autodesk.Takeoff.Utilities.Common
{
    public class TakeoffFileInfo
    {
        private string mFileName;
        private string mTempFileName;
        private string mPassword;

        public TakeoffFileInfo(string fileName, string tempFileName, string password)
        {
            this.mFileName = fileName;
            this.mTempFileName = tempFileName;
            this.mPassword = password;
        }

        public string FileName
        {
            get { return mFileName; }
        }

        public string TempFileName
        {
            get { return mTempFileName; }
        }

        public string Password
        {
            get { return mPassword; }
        }
    }
}
