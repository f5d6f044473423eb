using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;

using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// Provides internal operations on file system
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    [Browsable( false )]
    public static class FileSystemUtils
    {
        enum DateTimeType
        {
            Create,
            Write
        }

        /// <summary>
        /// Apply the specified Datetime to a file's creation time property.
        /// </summary>
        /// <param name="localFilePath">file path</param>
        /// <param name="dt">specified Datetime</param>
        /// <returns>True for success, otherwise false</returns>
        public static bool ApplyDateTimeToFile(FilePathAbsolute localFilePath, DateTime dt)
        {

            if (localFilePath == null || string.IsNullOrEmpty(localFilePath.FullPath))
            {
                return false;
            }

            FileInfo fI = new FileInfo(localFilePath.FullPath);
            return ApplyDateTimeToFile(fI, dt);
        }

        /// <summary>
        /// Apply the specified Datetime to a file's creation time property.
        /// </summary>
        /// <param name="fi">file info</param>
        /// <param name="dt">specified Datetime</param>
        /// <returns>True for success, otherwise false</returns>
        public static bool ApplyDateTimeToFile(FileInfo fi, DateTime dt)
        {
            return ApplyDateTimeToFile(fi, dt, DateTimeType.Create);
        }

        /// <summary>
        /// Update the file's write time.
        /// </summary>
        /// <param name="localFilePath">file path</param>
        /// <param name="dt">specified Datetime</param>
        /// <returns>True for success, otherwise false</returns>
        public static bool ApplyModTimeToFile(FilePathAbsolute localFilePath, DateTime dt)
        {

            if (localFilePath == null || string.IsNullOrEmpty(localFilePath.FullPath))
            {
                return false;
            }

            FileInfo fI = new FileInfo(localFilePath.FullPath);
            return ApplyModTimeToFile(fI, dt);
        }

        /// <summary>
        /// Update the file's write time.
        /// </summary>
        /// <param name="fi">file info</param>
        /// <param name="dt">specified Datetime</param>
        /// <returns>True for success, otherwise false</returns>
        public static bool ApplyModTimeToFile(FileInfo fi, DateTime dt)
        {
            return ApplyDateTimeToFile(fi, dt, DateTimeType.Write);
        }

        /// <summary>
        /// Apply the specified Datetime to a file.
        /// Beware: This will not work across network mounted file systems...
        /// </summary>
        /// <param name="fi">file info</param>
        /// <param name="dt">specified Datetime</param>
        /// <param name="type">indicates the type of the datetime, e.g. create time, modification time, etc.</param>
        /// <returns>True for success, otherwise false</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is an as is operation.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0")]
        static bool ApplyDateTimeToFile(FileInfo fi, DateTime dt, DateTimeType type)
        {
            // Starts true so only an exception inside the try turns the result into false.
            bool isSucceeded = true;

            // A missing file or null FileInfo returns false before any attribute is read or
            // changed.
            if (fi == null || !fi.Exists)
            {
                return false;
            }

            bool needSetReadOnly = false;
            try
            {
                if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // Read-only is cleared first because setting a date on a read-only file fails;
                    // the flag is noted here so the finally block can put it back.
                    fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
                    needSetReadOnly = true;
                }

                switch (type)
                {
                    case DateTimeType.Create:
                        {
                            fi.CreationTime = dt;
                            break;
                        }
                    case DateTimeType.Write:
                        {
                            fi.LastWriteTime = dt;
                            break;
                        }
                }
            }
            catch
            {
                isSucceeded = false;
            }
            finally
            {
                // The flag is restored even when setting the date threw, so the call never leaves
                // a formerly read-only file writable.
                if (needSetReadOnly)
                {
                    fi.Attributes |= FileAttributes.ReadOnly;
                }
            }

            return isSucceeded;
        }

        /// <summary>
        /// Modifies the READONLY status of a file (if feasible).
        /// </summary>
        /// <param name="localFilePath">LocalFilePath path + filename.</param>
        /// <param name="readOnly">flag indicating if target file should be readonly or not.</param>
        public static void SetFileReadOnlyStatus(FilePathAbsolute localFilePath, bool readOnly)
        {
            if (localFilePath == null || localFilePath.FullPath == null || localFilePath.FullPath == string.Empty)
            {
                return;
            }

            FileInfo fi = new FileInfo( localFilePath.FullPath );
            SetFileReadOnlyStatus(fi, readOnly);
        }

        /// <summary>
        /// Modifies the READONLY status of a file (if feasible).
        /// </summary>
        /// <param name="fi">The file information.</param>
        /// <param name="readOnly">flag indicating if target file should be readonly or not.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is an as is operation.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static void SetFileReadOnlyStatus(FileInfo fi, bool readOnly)
        {
            if (fi == null || !fi.Exists)
            {
                return;
            }
            
            // Failures are swallowed; callers get no sign that the flag could not be changed.
            try
            {
                if (readOnly)
                {
                    // Attributes are only written when the flag actually has to change, so an
                    // unchanged file sees no write.
                    if ((fi.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                    {
                        fi.Attributes |= FileAttributes.ReadOnly;
                    }
                }
                else
                {
                    if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        fi.Attributes &= ~FileAttributes.ReadOnly;
                    }
                }
            }
            catch
            {
                // we don't care if we are unable to read this status
            }

            return;
        }

        #region FileWriting

        /// <summary>
        /// Write the specified bytestream to a file
        /// </summary>
        /// <param name="bytestream">data to be written to file</param>
        /// <param name="fullPathWithFilename">Absolute path to write target file.</param>
        /// <returns>FilePathAbsolute of the written file</returns>
        public static FilePathAbsolute WriteFile(byte[] bytestream, FilePathAbsolute fullPathWithFilename)
        {
            return WriteFile(bytestream, fullPathWithFilename, Encoding.UTF8);
        }

        /// <summary>
        /// Write the specified bytestream to a file
        /// </summary>
        /// <param name="fullPathWithFilename">Absolute path to write target file.</param>
        /// <param name="bytestream">data to be written to file</param>
        /// <param name="encoding">encoding used to write data</param>
        /// <returns>FilePathAbsolute of the written file</returns>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "This is an as is operation.")]
        public static FilePathAbsolute WriteFile(byte[] bytestream, FilePathAbsolute fullPathWithFilename, Encoding encoding)
        {
            // A null buffer, null path or empty path are all rejected with the same
            // ArgumentException.
            if (bytestream == null || fullPathWithFilename == null || string.IsNullOrEmpty(fullPathWithFilename.FullPath))
            {
                throw new ArgumentException("Invalid argument");
            }

            // The folder is created first so the delete and write below do not fail on a missing
            // directory.
            EnsureDirectoryExists(fullPathWithFilename);

            // An existing file is deleted first; a read-only file makes File.Delete throw, and the
            // exception reaches the caller.
            if (File.Exists(fullPathWithFilename.FullPath))
            {
                File.Delete(fullPathWithFilename.FullPath);
            }

            // Only reference equality with Encoding.UTF8 takes the raw-bytes path; any other
            // encoding, including a separate UTF-8 instance, goes through text conversion.
            if (Encoding.UTF8 == encoding)
            {
                File.WriteAllBytes(fullPathWithFilename.FullPath, bytestream);
            }
            else
            {
                // The bytes are assumed to be UTF-8 text and are re-encoded into the requested
                // encoding, so binary data is not preserved on this path.
                string textContent = Encoding.UTF8.GetString(bytestream);
                File.WriteAllText(fullPathWithFilename.FullPath, textContent, encoding);
            }

            return fullPathWithFilename;
        }

        /// <summary>
        /// Prepares to write the specified bytestream to a file
        /// </summary>
        /// <param name="fullPathWithFilename">Absolute path to write target file.</param>
        /// <param name="writeToStream">The write stream method to call to write the stream.</param>
        /// <returns>FilePathAbsolute of the written file</returns>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "This is an as is operation.")]
        public static FilePathAbsolute WriteFile(Action<Stream> writeToStream, FilePathAbsolute fullPathWithFilename)
        {
            // No argument check here, so a null path or null delegate fails with the framework's
            // own exception.
            EnsureDirectoryExists(fullPathWithFilename);

            if (File.Exists(fullPathWithFilename.FullPath))
            {
                File.Delete(fullPathWithFilename.FullPath);
            }

            // The stream is disposed even if the delegate throws, which leaves a partly written
            // file behind.
            using (Stream s = File.Create(fullPathWithFilename.FullPath))
            {
                writeToStream(s);
            }

            return fullPathWithFilename;
        }

        #region DirectoryCreation

        /// <summary>
        /// Ensure the directory part of the specified full path of a file exists.
        /// </summary>
        /// <param name="filePath">full path name of a file</param>
        /// <returns>FolderPathAbsolute</returns>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "This is an as is operation.")]
        public static FolderPathAbsolute EnsureDirectoryExists(FilePathAbsolute filePath)
        {
            // Path.GetDirectoryName gives the parent folder, e.g. C:\a\b\f.txt gives C:\a\b.
            return EnsureDirectoryExists(new FolderPathAbsolute(Path.GetDirectoryName(filePath.FullPath)));
        }

        /// <summary>
        /// Ensure the directory part of the specified full path exists.
        /// </summary>
        /// <param name="folderPath">full path name of a file</param>
        /// <returns>FolderPathAbsolute</returns>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "This is an as is operation.")]
        public static FolderPathAbsolute EnsureDirectoryExists(FolderPathAbsolute folderPath)
        {
            // Directory.CreateDirectory also builds every missing parent folder.
            if (!Directory.Exists(folderPath.FullPath))
            {
                Directory.CreateDirectory(folderPath.FullPath);
            }

            return folderPath;
        }

        #endregion

        #region Directory

        /// <summary>
        /// Checks at a high level if the directory is well-formed pattern.
        /// </summary>
        /// <param name="dirName">Name of the dir.</param>
        /// <param name="supportsUNC">flag indicating if UNC paths are supported</param>
        /// <param name="dirMustExist">flag indicating if the directory must exist or not</param>
        /// <param name="supportsEnvironmentVariables">flag indicating if environment variables are supported</param>
        /// <returns>flag indicating if directory is well-formed or not</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is an as is operation.")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is an as is operation.")]
        public static bool IsWellFormedDirectoryName(string dirName, bool supportsUNC, bool dirMustExist, bool supportsEnvironmentVariables)
        {
            //Cannot be a null or empty string
            if (string.IsNullOrEmpty(dirName))
            {
                return false;
            }

            //Get the personal documents special path because it might contain spaces which
            //would result in fuzzy the parsing logic for directive names like '%USERPROFILE%'.
            string personalDocumentsPath = Resource.MyDocuments;
            // True when the name begins with the My Documents path, case-insensitively; such names
            // pass the rooted check in UNC mode.
            bool supportsPersonalDocuments = (String.Compare(dirName, 0, personalDocumentsPath, 0, personalDocumentsPath.Length, true, CultureInfo.InvariantCulture) == 0);
            // Any leading '%' counts as an environment variable; the closing '%' is only checked
            // later for the first token.
            bool supportsEnvVar = dirName.StartsWith("%");

            int dirTokenIndex = 0;

            string dirTokens = null;

            //Any of these chars would not be allowed in the directory paths
            char[] unexpectedChars = "/:*?\"<>|".ToCharArray();

            //UNC formation starts with two backward slashes '\\'
            bool isUNC = dirName.StartsWith(@"\\");

            //Directory pattern cannot contain environment vars unless supportsEnvironmentVariables flag is set to true
            if (supportsEnvVar && !supportsEnvironmentVariables)
            {
                return false;
            }

            try
            {
                //10c) Path.IsPathRooted throws exception if value contains one or more invalid characters
                //10c). Call Path.IsPathRooted to check for invalid chars right up front
                if ( supportsUNC )
                {
                    //Path.IsPathRooted will think it's OK if the user sends us "%WFOLDER%\WTest", so we need to add that as
                    //an exception as well.  Also, "Documents" can't be left out since users need to specify paths within
                    //"My Documents".  Example: "%USERPROFILE%\My Documents\Temporary".
                    if ( !Path.IsPathRooted(dirName) && !supportsPersonalDocuments && !supportsEnvVar )
                    {
                        return false;
                    }
                }
                else
                {
                    if ( !Path.IsPathRooted(dirName) )
                    {
                        return false;
                    }
                }
                
                if ( supportsUNC )
                {
                    // The root is checked whenever the name is neither My Documents nor an env-var
                    // form, and always when variables are off.
                    if ( !supportsEnvironmentVariables || (supportsEnvironmentVariables && !supportsPersonalDocuments && !supportsEnvVar) )
                    {
                        string rootPath = Path.GetPathRoot( dirName );
                    
                        //is rootPath is non UNC. i.e. it contains ':'. Only 'c:\' is supported
                        if (rootPath.IndexOf(Path.VolumeSeparatorChar) >= 0)
                        {
                            //If the specified path is not just the root, it must be wrong
                            if (rootPath.Length == 3)
                            {
                                //now get rid of the root and get a separated list of dir tokens
                                dirTokens = dirName.Remove(0, rootPath.Length);
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else if (isUNC && dirName.Length > 2)
                        {
                            //Weel formatted UNC path, remove \\ from the path
                            dirTokens = dirName.Remove(0, 2);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Env-var and My Documents names are split as a whole, so their first
                        // token is the variable or folder text.
                        dirTokens = dirName;
                    }
                }
                else
                {
                    // Without UNC support a rooted name without ':' leaves dirTokens null and
                    // skips token checks, e.g. "\folder".
                    string rootPath = Path.GetPathRoot( dirName );

                    //is rootPath is non UNC. i.e. it contains ':'. Only 'c:\' is supported
                    if (rootPath.IndexOf(Path.VolumeSeparatorChar) >= 0)
                    {
                        //If the specified path is not just the root, it must be wrong
                        if (rootPath.Length == 3)
                        {
                            //now get rid of the root and get a separated list of dir tokens
                            dirTokens = dirName.Remove(0, rootPath.Length);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(dirTokens) && dirTokens.Length > 0)
                {

                    // A single trailing separator is allowed; it is dropped so Split does not
                    // yield an empty last token.
                    if (dirTokens.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        dirTokens = dirTokens.Remove(dirTokens.Length - 1, 1);
                    }
                    
                    foreach (string dirSpecToken in dirTokens.Split(Path.DirectorySeparatorChar))
                    {
                        // An empty token means a doubled separator, e.g. "C:\a\\b", and is
                        // rejected.
                        if (dirSpecToken.Length == 0)
                        {
                            return false;
                        }

                        //check for unexpected chars other than supported ones
                        if (dirSpecToken.IndexOfAny(unexpectedChars) >= 0)
                        {
                            return false;
                        }

                        //should not have any leading or trailing spaces
                        if (dirSpecToken.StartsWith(" ") || dirSpecToken.EndsWith(" "))
                        {
                            return false;
                        }

                        if (supportsEnvironmentVariables)
                        {
                            //10a) Directory name containing environment variables, such as %Appdata%
                            //are accepted by this function even though it not a well formed path

                            if (supportsEnvVar && dirTokenIndex == 0)
                            {
                                //encv var name cannot be less than 2 chars. Just to be sure
                                if (dirSpecToken.Length < 2)
                                {
                                    return false;
                                }

                                //%Documents% contains a space, so we are exempting it from this check.
                                //Also, we need to keep this variable check separated to supportsEnvVar can be true, too.
                                if (!dirSpecToken.EndsWith("%"))
                                {
                                    return false;
                                }
                            }
                        }

                        dirTokenIndex++;
                    }
                }

                //check if this path must exist and whether the
                //directory actually exists or not
                if (!isUNC)
                {
                    if (dirMustExist && !Directory.Exists(dirName))
                    {
                        return false;
                    }
                }

            }
            catch
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Path

        /// <summary>
        /// Normalize the specified path, always resulting in a fully qualified path.
        /// </summary>
        /// <param name="inputPath">path to normalize</param>
        /// <returns>normalized path</returns>
        public static string GetNormalizedPath(string inputPath)
        {
            string hostName;
            return GetNormalizedPath(inputPath, out hostName);
        }

        /// <summary>
        /// Normalize the specified path, always resulting in a fully qualified path.
        /// </summary>
        /// <param name="inputPath">file path to normalize</param>
        /// <param name="hostName">hostname from absolute file path</param>
        /// <returns>normalized path</returns>
        public static string GetNormalizedPath(string inputPath, out string hostName)
        {
            hostName = string.Empty;

            if (inputPath != null && !inputPath.StartsWith(@"\\"))
            {
                // convert e.g. "C" or "C:" to "C:\" since this is a perfectly valid path
                int length = inputPath.Length;
                // A bare drive letter or letter plus colon gets a root, e.g. "C" becomes "C:\",
                // "C:" becomes "C:\".
                if (length == 1)
                    inputPath += @":\";
                else if (length == 2)
                    inputPath += @"\";
            }

            // normalize filesystem-invalid characters
            if (string.IsNullOrEmpty(inputPath) || !Path.IsPathRooted(inputPath))
                return inputPath;

            string normalizedPath = inputPath.Replace("/", @"\");

            // Get the correct casing
            StringBuilder buffer = new StringBuilder(KernelMethods.MAX_PATH);

            // A zero result means the lookup failed, e.g. the path does not exist, and the input
            // casing is kept.
            int longPathLength = (int)KernelMethods.GetLongPathName(normalizedPath, buffer, buffer.Capacity);
            if (longPathLength >= buffer.Capacity)
            {
                buffer.Capacity = longPathLength + 1;
                longPathLength = (int)KernelMethods.GetLongPathName(normalizedPath, buffer, buffer.Capacity);
            }
            if (longPathLength != 0 && longPathLength < buffer.Capacity)
                normalizedPath = buffer.ToString();

            if (!normalizedPath.StartsWith(@"\\"))
            {
                // Local, SUBST and mapped paths become UNC so the host can be split off the same
                // way for all of them.
                normalizedPath = ConvertToUNCPath( normalizedPath );
            }

            //Extract hostId
            string leftOver;
            SeperateUncPath(normalizedPath, out hostName, out leftOver);

            string machineName = Dns.GetHostName();

            // A different host is normalized: loopback addresses and "localhost" become this
            // machine's name, other IPs are resolved to a name.
            if (String.Compare(hostName, machineName, true) != 0)
            {
                try
                {
                    IPAddress ipAdd = IPAddress.Parse(hostName);

                    if (IPAddress.IsLoopback(ipAdd))
                    {
                        hostName = machineName;
                    }
                    else
                    {
                        hostName = GetHostNameFromIPAddress(ipAdd);
                    }

                    normalizedPath = @"\\" + hostName + @"\" + leftOver;
                }
                catch ( FormatException )
                {
                    if ( hostName=="localhost" )
                    {
                        hostName = machineName;
                        normalizedPath = @"\\" + hostName + @"\" + leftOver;
                    }
                    else
                    {
                        //Hostname is anything other than a valid IPv4 Address or localhost
                    }
                }
            }

            // An admin share on this machine turns back into a drive path, e.g. leftOver "C$\x"
            // becomes "C:\x".
            if (String.Compare(hostName, machineName, true) == 0 && (leftOver.IndexOf("$") == 1))
            {
                string hd = leftOver.Substring(0, 1), pathLeftover = leftOver.Substring(2);

                leftOver = hd + ":" + pathLeftover;

                normalizedPath = leftOver;
            }

            // Paths of MAX_PATH length or longer get the "\\?\" prefix ("\\?\UNC\" for network
            // paths) so Win32 calls accept them.
            if (normalizedPath.Length < KernelMethods.MAX_PATH)
                return normalizedPath;
            else if (normalizedPath.StartsWith(@"\\"))
                return @"\\?\UNC\" + normalizedPath.Substring(2);
            else
                return @"\\?\" + normalizedPath;
        }

        /// <summary>
        /// Converts the input path to a UNC path
        /// </summary>
        /// <param name="completePath">The path to convert.</param>
        /// <returns>The UNC path.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is an as is operation.")]
        private static string ConvertToUNCPath( string completePath )
        {
            // remove SUBST and Mapped Drives
            completePath = RemoveSubstAndMappedDrives( completePath );

            if ( !completePath.StartsWith( @"\\" ) )
            {
                //local drive, convert to UNC
                string hd = completePath.Substring(0, 1), pathLeftover = completePath.Substring(2);

                completePath = @"\\" + System.Net.Dns.GetHostName() + @"\" + hd + "$" + pathLeftover;
            }

            return completePath;
        }

        /// <summary>
        /// Removes the subst and mapped drives from the input path.
        /// </summary>
        /// <param name="completePath">The path to update.</param>
        /// <returns>The updated path.</returns>
        private static string RemoveSubstAndMappedDrives( string completePath )
        {
            bool isSubstDrive = false;
            // Repeats while a SUBST target was found, because the target may itself be on another
            // SUBST drive.
            do
            {
                isSubstDrive = false;

                var drive = completePath;
                var firstTokenIndex = completePath.IndexOf( @"\" );

                // The drive is everything before the first backslash; a path without one makes
                // Substring throw.
                drive = completePath.Substring( 0, firstTokenIndex );

                //second token must be directory path
                var dirstring = completePath.Substring( firstTokenIndex + 1 );

                // the subst/mapped drive value
                var mappedDrive = string.Empty;
                StringBuilder substDrive = new StringBuilder( KernelMethods.MAX_PATH );
                uint result = KernelMethods.QueryDosDevice( drive, substDrive, substDrive.Capacity );
                if ( result > 0 )
                {
                    // This is a 'nonexpanded' result.  Expanded is an extra '\\'.  We do want the nonexpanded
                    mappedDrive = substDrive.ToString().Substring( 0, ( int )result - 2 );
                }

                if ( mappedDrive.StartsWith( @"\??\" ) )
                {
                    if ( mappedDrive.StartsWith( @"\??\UNC\" ) )
                    {
                        // "\??\UNC\server\share" maps to "\\server\share" plus the remaining
                        // folders.
                        completePath = @"\\" + mappedDrive.Substring( 8 ) + "\\" + dirstring;
                    }
                    else
                    {
                        isSubstDrive = true;
                        // A SUBST drive maps to a local path after the "\??\" prefix, which may
                        // itself need resolving.
                        completePath = mappedDrive.Substring( 4 ) + "\\" + dirstring;
                    }
                }
                else
                {
                    // drive mapped to UNC, need to remove the session info if there is any
                    firstTokenIndex = mappedDrive.IndexOf( @"\;" + drive.ToUpper() );
                    if ( firstTokenIndex == -1 )
                    {
                        firstTokenIndex = mappedDrive.IndexOf( @"\;" + drive.ToLower() );
                    }

                    if ( firstTokenIndex != -1 )
                    {
                        // The search starts four characters past the match, beyond "\;Z:", to find
                        // where the server part begins.
                        firstTokenIndex = mappedDrive.IndexOf( @"\", firstTokenIndex + 4 );

                        if ( firstTokenIndex != -1 )
                        {
                            completePath = @"\\" + mappedDrive.Substring( firstTokenIndex + 1 ) + "\\" + dirstring;
                        }
                    }
                }
            } while ( isSubstDrive );

            return completePath;
        }

        /// <summary>
        /// Seperate the machine name/ip address part from the UNC path.
        /// </summary>
        /// <param name="inputPath">UNC path</param>
        /// <param name="hostIdentifier">string param to hold the machine name/ip address</param>
        /// <param name="pathLeftover">string param to hold rest of the UNC path</param>
        private static void SeperateUncPath(string inputPath, out string hostIdentifier, out string pathLeftover)
        {
            if (inputPath == null)
            {
                throw new ArgumentNullException("inputPath");
            }

            // Assumes the path starts with "\\"; e.g. "\\srv\share\a" gives host "srv" and
            // leftOver "share\a".
            hostIdentifier = inputPath.Substring(2);
            pathLeftover = "";

            //Now seperate out the part we are interested in (i.e. hostname)
            int i;
            if ((i = hostIdentifier.IndexOf(@"\")) != -1)
            {
                pathLeftover = hostIdentifier.Substring(i + 1);
                hostIdentifier = hostIdentifier.Substring(0, i);
            }
        }

        /// <summary>
        /// Returns the machine name associated with the input IP Address
        /// </summary>
        /// <param name="hostIPAddress">IP address of the host to look for machine name</param>
        /// <returns>A machine name for the input IP Address</returns>
        private static string GetHostNameFromIPAddress(IPAddress hostIPAddress)
        {
            string ipAddress = hostIPAddress.ToString();

            //Get the host machine entry for the input IP Address
            IPHostEntry hostentry;
            try
            {
                hostentry = Dns.GetHostEntry(ipAddress);
            }
            catch (System.Net.Sockets.SocketException)
            {
                //No machine name could be found; return the IP address as is.
                return ipAddress;
            }

            // When reverse lookup returns the address text itself there is no name, so the IP is
            // kept.
            if (ipAddress == hostentry.HostName)
            {
                //We are dealing with an IP address that cannot be converted into its machine name.
                //Return the IP address as is.
                return ipAddress;
            }

            //Got the machine name
            ipAddress = hostentry.HostName;

            //Seperate out the machine name part only (if the input IP Address was an FQN
            int i;
            // Only the first label of a fully qualified name is kept, e.g. "pc1.corp.local"
            // becomes "pc1".
            if ((i = ipAddress.IndexOf(".")) != -1)
            {
                //Input IP Address returned FQN instead of just the machine name.
                //Extract the machine name part from FQN.
                ipAddress = ipAddress.Substring(0, i);
            }

            //Now return the machine name
            return ipAddress;
        }


        /// <summary>
        /// Get the host name from the specified file path
        /// </summary>
        /// <param name="machineName">local machine name from which the call was initiated</param>
        /// <param name="path">file path</param>
        /// <returns>machine name from file path if file path is UNC path, otherwise provided by machineName</returns>
        public static string GetPathHost(string machineName, string path)
        {
            // A null path throws here.
            if (path.StartsWith(@"\\"))
            {
                string host = string.Empty;
                string leftOver = string.Empty;

                //UNC path, find out the host name from the full path
                SeperateUncPath(path, out host, out leftOver);

                return host;
            }

            //Not UNC, build the UNC path from local machine name and folder path
            return machineName;
        }

        #endregion

        /// <summary>
        /// Determines whether the file path is too long to use in operations.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="ex">The PathTooLongException caught (if any).</param>
        /// <returns>True if the path is too long, false if the path seems to be okay</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is an as is operation.")]
        public static bool IsFilePathTooLong(FilePathAbsolute filePath, out PathTooLongException ex)
        {
            try
            {
                // Constructing FileInfo is enough to raise PathTooLongException; the object itself
                // is not used.
                FileInfo fi = new FileInfo(filePath.FullPath);

                ex = null;
                return false;
            }
            catch (PathTooLongException pe)
            {
                ex = pe;
                return true;
            }
        }

        /// <summary>
        /// Determines whether file is locked or not.
        /// </summary>
        /// <param name="filePath">file path info.</param>
        /// <param name="fileAccess">file access.</param>
        /// <returns>true, if file valid is locked; otherwise false</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is an as is operation.")]
        public static bool IsFileLocked(FilePathAbsolute filePath, FileAccess fileAccess)
        {
            if (filePath == null || string.IsNullOrEmpty(filePath.FullPath))
            {
                return false;
            }

            try
            {
                FileInfo fi = new FileInfo( filePath.FullPath );
                if (!fi.Exists)
                {
                    return false;
                }

                if (fileAccess == FileAccess.Write)
                {
                    // A read-only file is reported as not locked for write, because a failed open
                    // would be a permission error, not a lock.
                    if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        return false;
                    }
                }
            }
            catch (PathTooLongException)
            {
                // If the path is too long, just return that the file is not locked and let the caller figure out that the
                // path is invalid
                return false;
            }

            try
            {
                if (fileAccess == FileAccess.Read)
                {
                    // Read checks allow other readers and writers, so only an exclusive holder
                    // makes the open fail.
                    using (File.Open(filePath.FullPath, FileMode.Open, fileAccess, FileShare.ReadWrite))
                    {
                        // do nothing.
                    }
                }
                else
                {
                    // Write checks allow only shared readers, so any other writer or an exclusive
                    // holder makes the open fail.
                    using (File.Open(filePath.FullPath, FileMode.Open, fileAccess, FileShare.Read))
                    {
                        // do nothing.
                    }
                }
            }
            catch(Exception e)
            {
                ErrorWrapper we = new ErrorWrapper(e);
                if (we != null)
                {
                    int hresult = we.ErrorCode;

                    // Only these two HRESULTs count as a lock; every other open failure is
                    // reported as not locked.
                    if ((hresult == unchecked((int)0x80131620)) ||
                        (hresult == unchecked((int)0x80070020)))
                    {
                        // it is a violation
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether two file points to the same physical disk location or not.
        /// </summary>
        /// <param name="filePath1">string containing path information of first file.</param>
        /// <param name="filePath2">string containing path information of second file.</param>
        /// <returns>true if both string point to same disk location; otherwise false.</returns>
        public static bool IsSameFile(string filePath1, string filePath2)
        {
            // first check if both files exist or not
            if (!File.Exists(filePath1) || !File.Exists(filePath2))
            {
                return false;
            }

            bool isSame = false;

            // Both files stay open together so their handles describe the files at the same
            // moment.
            using (FileStream fs1 = File.Open(filePath1, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (FileStream fs2 = File.Open(filePath2, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    KernelMethods.BY_HANDLE_FILE_INFORMATION fileInfo1;
                    KernelMethods.BY_HANDLE_FILE_INFORMATION fileInfo2;

                    if (KernelMethods.GetFileInformationByHandle(fs1.SafeFileHandle, out fileInfo1) &&
                        KernelMethods.GetFileInformationByHandle(fs2.SafeFileHandle, out fileInfo2))
                    {
                        // Volume serial plus both file-index halves identify one physical file, so
                        // hard links and different path spellings match.
                        if (fileInfo1.VolumeSerialNumber == fileInfo2.VolumeSerialNumber &&
                            fileInfo1.FileIndexLow == fileInfo2.FileIndexLow &&
                            fileInfo1.FileIndexHigh == fileInfo2.FileIndexHigh)
                        {
                            isSame = true;
                        }
                    }
                }
            }

            return isSame;
        }
        #endregion
    }
}
