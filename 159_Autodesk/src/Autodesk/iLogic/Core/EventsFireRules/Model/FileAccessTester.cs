using System;
using System.IO;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    /// <summary>
    /// This will test file permissions and even lock files
    /// </summary>
  class FileAccessTester
  {

    /// <summary>
    /// Checks for a foreign lock first, then whether the file or its future folder can be written,
    /// without changing the file contents.
    /// </summary>
    internal static FilePermissionStatus TestWriteAccess(string filePath, string lockName)
    {
      string dir = Path.GetDirectoryName(filePath);
      string lockFilePath = LockFileManager.GetLockFilePath(filePath, lockName);

      if (File.Exists(lockFilePath))
      {
          LockHolder existingLock = LockFileManager.ReadLockFile(lockFilePath);

          // User can specify any lock file name, e.g. "mybeautifulLockFile.txt"
          // The name that has been loaded here might actually be wrong or empty. 
          // Thus, in case of errors, we ignore it here:
          if (existingLock != null)
          {
              LockHolder me = new LockHolder();
              // An expired lock of our own is removed, so a stale lock left by this user does not
              // block writing.
              if (me.OtherIsMineButExpired(existingLock))
              {
                  File.Delete(lockFilePath);
                  // From this point we can continue because the lock is a) me b) expires
              }
              else
              {
            // do not compare the lock names, because this lock might match without need
                  if (! existingLock.Equals(me))
                  {
                      return new FilePermissionStatus(filePath, existingLock);
                  }
              }
          }
      }

      // For a file that does not exist yet, the result depends on whether its folder can be
      // written.
      if (!File.Exists(filePath)) // file not there (YET)
      {
        return new FilePermissionStatus(filePath, FileUtility.HaveWriteAccessToTentativeFolder(dir));
      }

      // File is there. We need to check write access without actually writing to the file:
      try
      {
        var fileInfo = new FileInfo(filePath);
        if (fileInfo.IsReadOnly)
          return new FilePermissionStatus(filePath, false);

        // Opening in Append mode checks write permission and sharing locks without changing the
        // file; any failure counts as no access.
        using (new FileStream(filePath, FileMode.Append))
        {
        }
      }
      catch (Exception)
      {
        return new FilePermissionStatus(filePath, false);
      }
      return new FilePermissionStatus(filePath, true);
    }

  }
}
