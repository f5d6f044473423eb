namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Whether a settings file may be written now, and if not, why: no path set, locked by
    /// someone (LockHolder), or no write access.
    /// </summary>
    public class FilePermissionStatus
    {
        public FilePermissionStatus(string filePath, bool haveWritePermission)
        {
            FilePath = filePath;
            HaveWritePermission = haveWritePermission;
        }

        public FilePermissionStatus(string filePath, LockHolder lockHolder)
        {
            FilePath = filePath;
            LockHolder = lockHolder;
        }

        public static FilePermissionStatus Undefined()
        {
            return new FilePermissionStatus(null, false) { PathIsUndefined = true };
        }

        public string FilePath { get; }

        public bool HaveWritePermission { get; }

        public LockHolder LockHolder { get; }

        public bool PathIsUndefined { get; private set; }
    }
}
