using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Properties;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Tools.Extensions
{
    /// <summary>
    /// Extensions for System.IO. Mostly file and directory related extensions.
    /// </summary>
    public static class SystemIOExtensions
    {
        /// <summary>
        /// Provides access to rights of file access.
        /// </summary>
        private enum AccessCheck
        {
            Denied,

            Allowed,

            NotApplicable
        }

        /// <summary>
        /// Used only to log permission reads that fail before the method falls back to probing.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Gets the relative path of the @path2 in the context of the @path1
        /// </summary>
        /// <param name="path1">context of the @path2</param>
        /// <param name="path2">path related to the @path1</param>
        /// <returns>relative path of the @path2</returns>
        [NotNull]
        public static string GetRelativePath([NotNull] this FileSystemInfo path1, [NotNull] FileSystemInfo path2)
        {
            if (path1 == null) throw new ArgumentNullException(nameof(path1));
            if (path2 == null) throw new ArgumentNullException(nameof(path2));

            // Directories get a trailing separator so that Uri treats them as containers. Without
            // it, MakeRelativeUri resolves against the parent and the last folder name is lost.
            var fullName1 = path1.GetFullName();
            var fullName2 = path2.GetFullName();

            if (path1 is DirectoryInfo && string.Equals(fullName1, fullName2, StringComparison.OrdinalIgnoreCase))
            {
                // We cannot create the relative path to itself, we return an empty string. This has the benefit 
                // that the combination of .../dir1 and the relative path to itself is .../dir1 
                // Otherwise the result is like .../dir1/dir1 because dir1 is never interpreted as a fields of a directory (like filters) but as a directory itself.
                return string.Empty;
            }

            Uri p1 = new Uri(fullName1, UriKind.Absolute);
            Uri p2 = new Uri(fullName2, UriKind.Absolute);
            
            // Reached only for equal file paths, because equal directories returned earlier. The
            // file's own name is its path relative to itself.
            if (p1.Equals(p2))
            {
                return path2.Name;
            }

            Uri retunUri = p1.MakeRelativeUri(p2);
            // Uri escapes characters such as spaces as %20, and both the escaping and the forward
            // slashes are undone here to give a plain file system path.
            return Uri.UnescapeDataString(retunUri.OriginalString.Replace("/", Path.DirectorySeparatorChar.ToString()));
        }


        #region Private methods for getting directory info and file info

        [NotNull]
        private static string GetFullName([NotNull] this FileSystemInfo path)
        {
            string fullName = path.FullName;

            // Assumes a non-empty FullName, which a FileSystemInfo provides.
            if (path is DirectoryInfo && fullName[fullName.Length - 1] != Path.DirectorySeparatorChar)
            {
                fullName = fullName + Path.DirectorySeparatorChar;
            }

            return fullName;
        }

        /// <summary>
        /// Check if the logged in user has read access to the file. If the user is not logged in a security exception
        /// will be taken to return false. Comparing to the <see cref="FileInfo.IsReadOnly"/> method this method has the same
        /// behavior when the logged user is the file owner.
        /// </summary>
        /// <param name="fileInfo">The file info which is checked</param>
        /// <returns>Returns true if the user has read access to the file otherwise is the return value false.</returns>
        [DelegationMethod]
        public static bool IsReadable([NotNull] this FileInfo fileInfo)
        {
            try
            {
                // GetCurrent can throw SecurityException, and that is reported as no access.
                return IsReadable(fileInfo, WindowsIdentity.GetCurrent());
            }
            catch (SecurityException)
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the user with type <see cref="WindowsIdentity"/> has read access to the file. 
        /// Comparing to the <see cref="FileInfo.IsReadOnly"/> method this method has the same
        /// behavior when the logged user is the file owner.
        /// </summary>
        /// <param name="fileInfo">The file info which is checked</param>
        /// <param name="identity">The identity of the user</param>
        /// <returns>Returns true if the user has read access to the file otherwise is the return value false.</returns>
        public static bool IsReadable([NotNull] this FileInfo fileInfo, WindowsIdentity identity)
        {
            if (fileInfo == null) throw new ArgumentNullException(nameof(fileInfo));

            // With no identity there is nothing to match rules against, so access is refused
            // rather than assumed.
            if (identity == null)
            {
                return false;
            }

            try
            {
                // Refresh is needed because FileInfo caches Exists and attributes from an earlier
                // read.
                fileInfo.Refresh();
                if (!fileInfo.Exists) // There are no access rights available if the file does not exist
                {
                    return false;
                }

                // The rules include both explicit and inherited ones and are translated to SIDs,
                // so they can be compared with identity.User and identity.Groups.
                var accessRules = fileInfo.GetAccessControl(AccessControlSections.Access).GetAccessRules(true, true, typeof(SecurityIdentifier));
                return CheckPerimission(accessRules, FileSystemRights.Read, identity);
            }
            catch (System.Exception exception)
            {
                // Only known ACL-reading failures fall back to probing. Any other exception
                // propagates.
                if (!IsExpectedException(exception))
                {
                    throw;
                }
                logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to read the permissions of the file '{0}'", fileInfo.FullName), exception);

                // The probe opens the file for reading. It checks the process's real access rather
                // than the given identity's.
                return IsReadableByProbing(fileInfo);
            }
        }

        /// <summary>
        /// Check if the logged in user im use has write acces to the file of the <see cref="FileInfo"/> parameter.
        /// If the logged in user has no rights a security exception is thrown and result is false.
        /// </summary>
        /// <param name="fileInfo">The file info which is checked</param>
        /// <returns>Returns true if the user has write access to the file otherwise is the return value false. For a file already existing the result equals the logical expression . 
        /// <code language="c#">
        /// fileInfo.IsReadOnly == false && fileInfo.IsWriteable
        /// </code>
        /// For a non existing file the IsWriteable method check if the user has write access to the directory just the same way how the directory special behavior is handled by the <see cref="DirectoryInfo.IsReadOnly"/> property.</returns>
        [DelegationMethod]
        public static bool IsWriteable([NotNull] this FileInfo fileInfo)
        {
            try
            {
                return IsWriteable(fileInfo, WindowsIdentity.GetCurrent());
            }
            catch (SecurityException)
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the user identified by the identity parameter has write access to the file. 
        /// Comparing to the <see cref="FileInfo.IsReadOnly"/> method this method has the same
        /// behavior when the user is the file owner.
        /// </summary>
        /// <param name="fileInfo">The file info which is checked</param>
        /// <param name="identity">The identity of the user, which will be checked, if she / he has write access</param>
        /// <returns>Returns true if the user identified by the identity parameter has write access to the file otherwise is the return value false. For a file already existing the result equals the logical expression . 
        /// <code language="c#">
        /// fileInfo.IsReadOnly == false && fileInfo.IsWriteable(identity)
        /// </code>
        /// For a non existing file the IsWriteable method check if the user has write access to the directory just the same way how the directory special behavior is handled by the <see cref="DirectoryInfo.IsReadOnly"/> property.</returns>
        public static bool IsWriteable([NotNull] this FileInfo fileInfo, WindowsIdentity identity)
        {
            if (fileInfo == null) throw new ArgumentNullException(nameof(fileInfo));
            if (identity == null)
            {
                return false;
            }

            try
            {
                fileInfo.Refresh();
                if (fileInfo.Exists)
                {
                    // The read-only attribute overrides any ACL that grants write access.
                    if (fileInfo.IsReadOnly)
                    {
                        return false;
                    }

                    var accessRules = fileInfo.GetAccessControl(AccessControlSections.Access).GetAccessRules(true, true, typeof(SecurityIdentifier));
                    return CheckPerimission(accessRules, FileSystemRights.Write, identity);
                }

                // A file that does not exist is writeable if it could be created, which depends on
                // its folder.
                return fileInfo.Directory != null && IsWriteable(fileInfo.Directory, identity);
            }
            catch (System.Exception exception)
            {
                if (!IsExpectedException(exception))
                {
                    throw;
                }

                logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to read the permissions of the file '{0}'", fileInfo.FullName), exception);

                // The probe uses OpenWrite, which creates the file if it is missing, so falling
                // back here can leave an empty file behind.
                return IsWriteableByProbing(fileInfo);
            }
        }

        /// <summary>
        /// Converts the specified <paramref name="fileName"/> into a file info instance.
        /// </summary>
        /// <param name="fileName">name of the file, which will be converted in a file info.</param>
        /// <param name="executeIsReadable">defines the execution of the check for read access on the file</param>
        /// <param name="executeIsWriteable">defines the execution of the check for write access on the file</param>
        /// <param name="errorMessage">describes the error, if something goes wrong</param>
        /// <returns>file info if the specified <paramref name="fileName"/> is valid otherwise null.</returns>
        [CanBeNull]
        public static FileInfo ToFileInfo([NotNull] this string fileName, bool executeIsReadable, bool executeIsWriteable, out string errorMessage)
        {
            FileInfo fileInfo = null;
            errorMessage = null;

            if (string.IsNullOrEmpty(fileName))
            {
                errorMessage = Resources.ErrorMsgTheFileNameIsRequired;
                return fileInfo;
            }

            try
            {
                // Only the path syntax is checked here. The file does not have to exist.
                fileInfo = new FileInfo(fileName);
            }
            catch (System.Exception exception)
            {
                // These are the path-format errors and become a user message. Anything else is
                // logged and rethrown.
                if (exception is ArgumentException || exception is PathTooLongException || exception is NotSupportedException)
                {
                    errorMessage = exception.Message;
                }
                else
                {
                    logger.Error(string.Format(CultureInfo.InvariantCulture, "There is an unexpected exception occured using the file name '{0}'.", fileName), exception);
                    throw;
                }

                return fileInfo;
            }

            // Both checks can fail. In that case the messages are joined with a newline and the
            // FileInfo is still returned.
            if (executeIsReadable)
            {
                if (!fileInfo.IsReadable())
                {
                    errorMessage = Resources.ErrorMsgTheFileIsNotReadable;
                }
            }

            if (executeIsWriteable)
            {
                if (!fileInfo.IsWriteable())
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = errorMessage + Environment.NewLine;
                    }
                    errorMessage = errorMessage + Resources.ErrorMsgTheFileIsNotWriteable;
                }
            }

            return fileInfo;
        }


        /// <summary>
        /// Check if the logged in user has read access to the directory. If the user is not logged in a security exception
        /// will be taken to return false. Comparing to the <see cref="DirectoryInfo.IsReadOnly"/> method this method has the same
        /// behavior when the logged user is the directory owner.
        /// </summary>
        /// <param name="directoryInfo">The directory info which is checked</param>
        /// <returns>Returns true if the user has read access to the directory otherwise is the return value false.</returns>
        [DelegationMethod]
        public static bool IsReadable([NotNull] this DirectoryInfo directoryInfo)
        {
            try
            {
                return IsReadable(directoryInfo, WindowsIdentity.GetCurrent());
            }
            catch (SecurityException)
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the user with type <see cref="WindowsIdentity"/> has read access to the directory. 
        /// Comparing to the <see cref="DirectoryInfo.IsReadOnly"/> method this method has the same
        /// behavior when the logged user is the directory owner.
        /// </summary>
        /// <param name="directoryInfo">The directory info which is checked</param>
        /// <param name="identity">The identity of the user</param>
        /// <returns>Returns true if the user has read access to the directory otherwise is the return value false.</returns>
        public static bool IsReadable([NotNull] this DirectoryInfo directoryInfo, WindowsIdentity identity)
        {
            if (directoryInfo == null) throw new ArgumentNullException(nameof(directoryInfo));

            if (identity == null)
            {
                return false;
            }
            try
            {
                directoryInfo.Refresh();
                if (!directoryInfo.Exists) // There are no access rights available if the directory does not exist
                {
                    return false;
                }

                var accessRules = directoryInfo.GetAccessControl(AccessControlSections.Access).GetAccessRules(true, true, typeof(SecurityIdentifier));
                return CheckPerimission(accessRules, FileSystemRights.Read, identity);
            }
            catch (System.Exception exception)
            {
                if (!IsExpectedException(exception))
                {
                    throw;
                }

                logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to read the permissions of the directory '{0}'", directoryInfo.FullName), exception);

                return IsReadableByProbing(directoryInfo);
            }
        }

        /// <summary>
        /// Check if the logged in user im use has write acces to the directory of the <see cref="DirectoryInfo"/> parameter.
        /// If the logged in user has no rights a security exception is thrown and result is false.
        /// </summary>
        /// <param name="directoryInfo">The directory info which is checked</param>
        /// <returns>Returns true if the user has write access to the directory otherwise is the return value false. For a directory already existing the result equals the logical expression . 
        /// <code language="c#">
        /// directoryInfo.IsReadOnly == false && directoryInfo.IsWriteable
        /// </code>
        /// For a non existing directory the IsWriteable method check if the user has write access to the parent directory just the same way how the directory special behavior is handled by the <see cref="DirectoryInfo.IsReadOnly"/> property.</returns>
        [DelegationMethod]
        public static bool IsWriteable([NotNull] this DirectoryInfo directoryInfo)
        {
            try
            {
                return IsWriteable(directoryInfo, WindowsIdentity.GetCurrent());
            }
            catch (SecurityException)
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the user identified by the identity parameter has write access to the directory. 
        /// Comparing to the <see cref="DirectoryInfo.IsReadOnly"/> method this method has the same
        /// behavior when the user is the directory owner.
        /// </summary>
        /// <param name="directoryInfo">The directory info which is checked</param>
        /// <param name="identity">The identity of the user, which will be checked, if she / he has write access</param>
        /// <returns>Returns true if the user identified by the identity parameter has write access to the directory otherwise is the return value false. For a directory already existing the result equals the logical expression . 
        /// <code language="c#">
        /// directoryInfo.IsReadOnly == false && directoryInfo.IsWriteable(identity)
        /// </code>
        /// For a non existing directory the IsWriteable method check if the user has write access to the parent directory just the same way how the directory special behavior is handled by the <see cref="DirectoryInfo.IsReadOnly"/> property.</returns>
        public static bool IsWriteable([NotNull] this DirectoryInfo directoryInfo, WindowsIdentity identity)
        {
            if (directoryInfo == null) throw new ArgumentNullException(nameof(directoryInfo));
            // A path on a drive or share that does not exist is refused without touching ACLs. It
            // also bounds the recursion through the parent folders below.
            if (!directoryInfo.Root.Exists)
            {
                return false;
            }

            if (identity == null)
            {
                return false;
            }

            try
            {
                directoryInfo.Refresh();

                if (!directoryInfo.Exists)
                {
                    // According to the http://msdn.microsoft.com/de-de/library/system.io.directoryinfo.isreadonly.aspx.
                    // If the directory or the file doesn't exist, this property checks the parent path for the IsReadOnly attribute.
                    // If this is not available the check for write access checks the write rights of the parent directory.
                    if (directoryInfo.Parent != null)
                    {
                        return IsWriteable(directoryInfo.Parent, identity);
                    }
                    // Parent is null only at a root. That case is reached only if the root itself
                    // does not exist, which the Root check above already rules out.
                    return IsWriteable(directoryInfo.Root, identity);
                }

                var accessRules = directoryInfo.GetAccessControl(AccessControlSections.Access).GetAccessRules(true, true, typeof(SecurityIdentifier));
                return CheckPerimission(accessRules, FileSystemRights.Write, identity);
            }
            catch (System.Exception exception)
            {
                if (!IsExpectedException(exception))
                {
                    throw;
                }

                logger.Error(string.Format(CultureInfo.InvariantCulture, "Unable to read the permissions of the directory '{0}'", directoryInfo.FullName), exception);

                return IsWriteableByProbing(directoryInfo);
            }
        }

        /// <summary>
        /// Converts the specified <paramref name="path"/> into a directort info instance.
        /// </summary>
        /// <param name="path">path, which will be converted in a directory info.</param>
        /// <param name="executeIsReadable">defines the execution of the check for read access on the directory</param>
        /// <param name="executeIsWriteable">defines the execution of the check for write access on the directory</param>
        /// <param name="errorMessage">describes the error, if something goes wrong</param>
        /// <returns>directory info if the specified <paramref name="path"/> is valid otherwise null.</returns>
        [CanBeNull]
        public static DirectoryInfo ToDirectoryInfo([NotNull] this string path, bool executeIsReadable, bool executeIsWriteable, out string errorMessage)
        {
            DirectoryInfo directoryInfo = null;
            errorMessage = null;

            if (string.IsNullOrEmpty(path))
            {
                errorMessage = Resources.ErrorMsgTheDirectoryPathIsRequired;
                return directoryInfo;
            }

            try
            {
                directoryInfo = new DirectoryInfo(path);
            }
            catch (System.Exception exception)
            {
                if (exception is PathTooLongException || exception is ArgumentException)
                {
                    errorMessage = exception.Message;
                }
                else
                {
                    logger.Error(string.Format(CultureInfo.InvariantCulture, "There is an unexpected error exception using the directory path '{0}'.", path), exception);
                    throw;
                }

                return directoryInfo;
            }

            if (executeIsReadable)
            {
                if (!directoryInfo.IsReadable())
                {
                    errorMessage = Resources.ErrorMsgTheDirectoryIsNotReadable;
                }
            }

            if (executeIsWriteable)
            {
                if (!directoryInfo.IsWriteable())
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = errorMessage + Environment.NewLine;
                    }
                    errorMessage = errorMessage + Resources.ErrorMsgTheDirectoryIsNotWriteable;
                }
            }

            return directoryInfo;
        }

        /// <summary>
        /// The actual implement different exceptions. Some of them occures in some special cases, so 
        /// the check whether the method has to probe wa implemented here.
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        private static bool IsExpectedException(System.Exception exception)
        {
            // IOException also covers FileNotFoundException and DirectoryNotFoundException, which
            // arise when the item disappears after Refresh.
            return exception is InvalidOperationException ||
                   exception is UnauthorizedAccessException ||
                   exception is SecurityException ||
                   exception is PrivilegeNotHeldException ||
                   exception is PlatformNotSupportedException ||
                   exception is IOException ||
                   // These exceptions are not inherit from a base Exceptions. So we need a special case for that.
                   exception.GetType() == typeof(SystemException); // Windows Server 2003 and Windows XP: The user does not have proper privileges to perform this operation.
        }

        private static bool IsReadableByProbing(FileInfo fileInfo)
        {
            try
            {
                // The open is immediately closed, because only success matters for the check.
                using (fileInfo.OpenRead())
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        private static bool IsWriteableByProbing(FileInfo fileInfo)
        {
            try
            {
                using (fileInfo.OpenWrite())
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        private static bool IsReadableByProbing(DirectoryInfo directoryInfo)
        {
            try
            {
                // Listing the folder stands in for read permission, and any failure counts as
                // unreadable.
                directoryInfo.GetFiles();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Probes the write access to the directory by creating a temporary file in it, which is deleted on close.
        /// </summary>
        /// <param name="directoryInfo"></param>
        /// <returns></returns>
        private static bool IsWriteableByProbing(DirectoryInfo directoryInfo)
        {
            try
            {
                int count = 0;
                // GetTempFileName creates a real empty file in the temp folder, and this code does
                // not delete it. Only its name is reused as a base in the target folder.
                string tempFileName = Path.GetFileName(Path.GetTempFileName());
                FileInfo file;
                do
                {
                    // Up to 11 suffixed names, 0 through 10, are tried before giving up.
                    file = new FileInfo(Path.Combine(directoryInfo.FullName, tempFileName + count++));
                } while (file.Exists && count <= 10);

                if (file.Exists)
                {
                    return false;
                }

                // DeleteOnClose removes the probe file when the using block ends, so a successful
                // probe leaves nothing behind.
                using (File.Create(file.FullName,
                    10, // buffer size
                    FileOptions.DeleteOnClose))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if the user with the specific identity has required rights to access the file / directory.
        /// This implementation handles the priority of positive and negative rights: any applicable deny, of the user
        /// or of a group where the user is related, refuses the access.
        /// </summary>
        /// <param name="accessRules"></param>
        /// <param name="requiredRights"></param>
        /// <param name="identity"></param>
        /// <returns></returns>
        private static bool CheckPerimission(AuthorizationRuleCollection accessRules, FileSystemRights requiredRights, WindowsIdentity identity)
        {
            // Keyed by identity, with every rule of that identity kept, so the group check below
            // sees each rule of a group.
            var ruleMap = new HashMap<IdentityReference, System.Collections.Generic.List<FileSystemAccessRule>>(accessRules.Count);
            foreach (FileSystemAccessRule rule in accessRules)
            {
                if (!ruleMap.TryGetValue(rule.IdentityReference, out var identityRules))
                {
                    ruleMap.Put(rule.IdentityReference, identityRules = new System.Collections.Generic.List<FileSystemAccessRule>());
                }
                identityRules.Add(rule);
            }

            bool isAllowedAccess = false;

            // Every rule for the user is scanned, and one applicable Deny fails the check
            // immediately, whatever Allows came before it.
            foreach (FileSystemAccessRule rule in accessRules)
            {
                // Rules are already SIDs, so comparing them with the user's SID is a direct
                // equality test.
                if (identity.User.Equals(rule.IdentityReference))
                {
                    var access = CheckPermissionOfRule(rule, requiredRights);
                    switch (access)
                    {
                        case AccessCheck.NotApplicable:
                            break;
                        case AccessCheck.Denied:
                            return false;
                        case AccessCheck.Allowed:
                            {
                                isAllowedAccess = true;
                                break;
                            }
                        default:
                            throw new NotImplementedException();
                    }
                }
            }

            // When no group list is available, only the user's own rules decide.
            if (identity.Groups == null)
            {
                return isAllowedAccess;
            }

            // A group Deny still overrides a user Allow here, because any applicable Deny returns
            // false.
            foreach (IdentityReference reference in identity.Groups)
            {
                // Check the access of identities of the user identity related groups
                if (ruleMap.TryGetValue(reference, out var groupRules))
                {
                    foreach (FileSystemAccessRule rule in groupRules)
                    {
                        var access = CheckPermissionOfRule(rule, requiredRights);
                        switch (access)
                        {
                            case AccessCheck.NotApplicable:
                                break;
                            case AccessCheck.Denied:
                                return false;
                            case AccessCheck.Allowed:
                                {
                                    isAllowedAccess = true;
                                    break;
                                }
                            default:
                                throw new NotImplementedException();
                        }
                    }
                }
            }

            return isAllowedAccess;
        }

        /// <summary>
        /// Check if a rule allows or disallows a user to access the resource in the requested manner.
        /// </summary>
        /// <param name="rule">rule to check if it allows or disallows the user the requested file operation</param>
        /// <param name="requiredRights">rights, which are necessary to accomplish the file operation</param>
        /// <returns>returns whether the <paramref name="rule"/> allows, denies or does not apply to the user file operation</returns>
        private static AccessCheck CheckPermissionOfRule(FileSystemAccessRule rule, FileSystemRights requiredRights)
        {
            // A rule applies only if it covers every required bit. For example, a rule granting
            // just ReadData does not count for Read, which also needs attributes and permissions
            // bits.
            FileSystemRights hasRights = rule.FileSystemRights & requiredRights;
            if ((hasRights) != requiredRights)
            {
                return AccessCheck.NotApplicable;
            }

            // Anything other than Deny is treated as Allow.
            if (AccessControlType.Deny != rule.AccessControlType)
            {
                return AccessCheck.Allowed;
            }

            return AccessCheck.Denied;
        }
        #endregion
    }
}
