using System;
using System.Globalization;
using System.IO;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Who holds the lock of a shared file: user, machine and when the lock was taken. A lock
    /// older than the expiry time counts as stale.
    /// </summary>
    public class LockHolder
    {
        public static readonly TimeSpan Expiry = TimeSpan.FromHours(1);

        public LockHolder()
            : this(Environment.UserName, Environment.MachineName, DateTime.UtcNow)
        {
        }

        public LockHolder(string userName, string machineName, DateTime timeUtc)
        {
            UserName = userName;
            MachineName = machineName;
            TimeUtc = timeUtc;
        }

        public string UserName { get; }

        public string MachineName { get; }

        public DateTime TimeUtc { get; }

        /// <summary>
        /// True when the other lock is this user's on this machine and has expired.
        /// </summary>
        public bool OtherIsMineButExpired(LockHolder other)
        {
            return Equals(other) && TimeUtc - other.TimeUtc > Expiry;
        }

        /// <summary>
        /// Same user on the same machine, ignoring case.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as LockHolder;
            return other != null
                && string.Equals(UserName, other.UserName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(MachineName, other.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return (UserName + "\n" + MachineName).ToUpperInvariant().GetHashCode();
        }
    }

    /// <summary>
    /// Lock files beside a shared file: "file.lockName.lock" holding user, machine and time on
    /// three lines.
    /// </summary>
    public static class LockFileManager
    {
        public static string GetLockFilePath(string filePath, string lockName)
        {
            return filePath + "." + lockName + ".lock";
        }

        /// <summary>
        /// Null when the file cannot be read as a lock.
        /// </summary>
        public static LockHolder ReadLockFile(string lockFilePath)
        {
            try
            {
                string[] lines = File.ReadAllLines(lockFilePath);
                if (lines.Length < 3)
                    return null;
                DateTime time = DateTime.Parse(lines[2], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                return new LockHolder(lines[0], lines[1], time);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void WriteLockFile(string lockFilePath, LockHolder holder)
        {
            File.WriteAllLines(lockFilePath, new[] { holder.UserName, holder.MachineName, holder.TimeUtc.ToString("o", CultureInfo.InvariantCulture) });
        }

        public static void DeleteLockFile(string lockFilePath)
        {
            if (File.Exists(lockFilePath))
                File.Delete(lockFilePath);
        }
    }

    public static class FileUtility
    {
        /// <summary>
        /// The name of the file written last of the two; a file that does not exist counts as
        /// older than one that does, and the first name wins a tie.
        /// </summary>
        public static string GetNewerFileName(string fileName1, string fileName2)
        {
            if (!File.Exists(fileName2))
                return fileName1;
            if (!File.Exists(fileName1))
                return fileName2;
            return File.GetLastWriteTimeUtc(fileName2) > File.GetLastWriteTimeUtc(fileName1) ? fileName2 : fileName1;
        }

        /// <summary>
        /// True when the folder exists and a probe file can be written and removed in it.
        /// </summary>
        public static bool HaveWriteAccessToFolder(string dir)
        {
            return !string.IsNullOrEmpty(dir) && Directory.Exists(dir) && HaveWriteAccessToTentativeFolder(dir);
        }

        /// <summary>
        /// True when a file could be made in the folder: the folder exists (or can be made) and a
        /// probe file can be written and removed.
        /// </summary>
        public static bool HaveWriteAccessToTentativeFolder(string dir)
        {
            try
            {
                if (string.IsNullOrEmpty(dir))
                    return false;
                Directory.CreateDirectory(dir);
                string probe = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
