using System;
using System.IO;

namespace Autodesk.MisaLor.Studio.Site
{
    // Class for creating proper paths for MisaLor resources (with or without resource names).
    // The '/' character is used as a separator. (Windows does support '/' path separators).
    public class ResourcePath
    {
        // Combine a path and object name into the path
        //
        // For example: "Session:61d09eb5-1c34-4cf1-8424-33c113be8e12_en/Hamburg/Street_line.FeatureSource" for
        // SPETAIL and "ConfigurationServer/Session" for session.
        public static string Combine(string path1, string path2)
        {
            // !!!! Assumes path2 is relative, not absolute.

            if (!path1.EndsWith("/"))
                path1 += "/";

            // Path.Combine drops path1 entirely when path2 is rooted, so a path2 starting with "/"
            // or a drive gives path2 alone.
            return Path.Combine(path1, path2);
        }

        private ResourcePath() { }

        private static string SessionRoot = "Session:";

        // Gets everything after the last separator (without a trailing separator).  This will give you
        // the resource name if the path is to the resource along with the extension.
        //
        // For example: "Street_line.FeatureSource" from following SPETAIL path
        // "Session:61d09eb5-1c34-4cf1-8424-33c113be8e12_en/Hamburg/Street_line.FeatureSource" or
        //  '/Foundation/Imagery' from following library:// path 
        // "library://Foundation/Imagery/".
        public static string GetBaseName(string path)
        {
            // The trailing separators are trimmed first, so a folder path gives its last folder
            // name rather than an empty string.
            return Path.GetFileName(path.TrimEnd('/'));
        }

        // Gets the folder path (without trailing separator).
        //
        // For example: "Session:61d09eb5-1c34-4cf1-8424-33c113be8e12_en/Hamburg" from the following SPETAIL path
        // "Session:61d09eb5-1c34-4cf1-8424-33c113be8e12_en/Hamburg/Street_line.FeatureSource" or
        // "library://Foundation" from following library:// path
        // "library://Foundation/Imagery".
        public static string GetFolderPath(string path)
        {
            string libOrSessRes = null;
            string folderRoot = "";
            if (IsLibraryResource(path))
            {
                libOrSessRes = path.Substring(LibraryRoot.Length);
                folderRoot = path.Substring(0, LibraryRoot.Length);
            }
            else if (ResourcePath.IsSessionResource(path))
            {
                // A session path keeps everything up to and including the first "//" as its root.
                int index = path.IndexOf("//");
                // A session path with no "//" leaves libOrSessRes null, so the bare root "" is
                // returned.
                if (index > 0)
                {
                    libOrSessRes = path.Substring(index + 2);
                    folderRoot = path.Substring(0, index + 2);
                }

            }
            else
            {
                // !!!! Not sure if we could possibly get here since IsSessionResource(path) and
                // IsLibraryResource(path) are laid out with a final else in our code...
                throw new Exception();
            }

            // Handle the root path
            if (libOrSessRes == null || libOrSessRes.Length == 0)
            {
                return folderRoot;
            }

            // Remove training slash and get the index of every slash
            libOrSessRes = libOrSessRes.TrimEnd('/');
            int lastIndexOf = libOrSessRes.LastIndexOf('/');
            if (lastIndexOf != -1)
            {
                libOrSessRes = libOrSessRes.Substring(0, lastIndexOf);
            }
            else
            {
                libOrSessRes = "";
            }

            return folderRoot + libOrSessRes;
        }

        // For an extension from a path with an extension, e.g. for "Library://Base Map Layers/Blank.LayerDefinition"
        // return ".LayerDefinition"
        public static string GetExtension(string path)
        {
            return Path.GetExtension(path);
        }

        // Gets everything after the last separator (without a trailing separator and optional file extension).
        // This will give you the resource name without the extension, if the path
        // is to the resource.
        //
        // for example: "Street_line" from following SPETAIL path
        // "Session:61d09eb5-1c34-4cf1-8424-33c113be8e12_en/Hamburg/Street_line.FeatureSource" or
        // "Foundation" from following library:// path
        // "library://Foundation/Imagery".
        public static string GetBaseNameWithoutExtension(string path)
        {
            string base1 = null;

            // A root is returned whole: GetFileName would give "" for a path ending in "/".
            if (IsRoot(path))
            {
                // For root folders, just do everything after the last '/'. Since after
                // the '/' of a session folder we need everything for the guid+path.
                base1 = path;
            }
            else if (path.EndsWith("/"))
            {
                // Going up a level for folder paths
                base1 = Path.GetFileName(path.Substring(0, path.Length - 1));
            }
            else
            {
                // Get to the last / and remove any file extensions
                base1 = Path.GetFileNameWithoutExtension(path);
            }

            return base1;
        }

        // Returns the MisaLor library root string
        public static string LibraryRoot
        {
            get { return "Library://"; }
        }

        // Returns true if path is a session path.
        public static bool IsSessionResource(string path)
        {
            return path.StartsWith(SessionRoot);
        }

        private static bool IsLibraryResource(string path)
        {
            return path.StartsWith(LibraryRoot);
        }

        public static bool IsLibraryRoot(string path)
        {
            return path == LibraryRoot;
        }

        public static bool IsRoot(string path)
        {
            return IsLibraryRoot(path) || IsSessionRoot(path);
        }

        public static bool IsSessionRoot(string path)
        {
            bool isRoot = false;
            if (path.StartsWith(SessionRoot))
            {
                int index = path.IndexOf("//");
                // The path must end right after the first "//" to count as a session root.
                if (index > 0 && path.Length == index + 2)
                {
                    isRoot = true;
                }
            }
            return isRoot;
        }

        private static char[] invalidPathChars;

        public static char[] InvalidPathComponentChars
        {
            get
            {
                // The array is built once and then shared. A caller that changes it changes it for
                // every later check.
                if (invalidPathChars == null)
                {
                    invalidPathChars = new char[13];
                    invalidPathChars[0] = '\\';
                    invalidPathChars[1] = ':';
                    invalidPathChars[2] = '*';
                    invalidPathChars[3] = '?';
                    invalidPathChars[4] = '\"';
                    invalidPathChars[5] = '<';
                    invalidPathChars[6] = '>';
                    invalidPathChars[7] = '|';
                    invalidPathChars[8] = '&';
                    invalidPathChars[9] = '\'';
                    invalidPathChars[10] = '%';
                    invalidPathChars[11] = '=';
                    // The separator counts as invalid because it is checked inside a single
                    // component after splitting.
                    invalidPathChars[12] = '/';
                }
                return invalidPathChars;
            }
        }

        // Valid folders are like valid paths but must also contain a trailing slash
        public static bool IsValidFolder(string path)
        {
            // Add the trailing slash for checking
            if (!path.EndsWith("/"))
            {
                path = path + "/";
            }

            return IsValid(path);
        }

        // Does not check for the existence of the actual path, just if it is a valid
        // MisaLor resource path (excluding session resources for now)
        public static bool IsValid(string path)
        {
            // The result stays false for null input and for paths with neither root prefix.
            bool valid = false;
            bool pathExists = false;
            // Null check
            if (path != null)
            {
                string libOrSessRes = null;
                if (IsLibraryResource(path))
                {
                    libOrSessRes = path.Substring(LibraryRoot.Length);
                    pathExists = true;
                }
                else if (IsSessionResource(path))
                {
                    int index = path.IndexOf("//");
                    // A session path with no "//" leaves pathExists false, so it is invalid.
                    if (index > 0)
                    {
                        libOrSessRes = path.Substring(index + 2);
                        pathExists = true;
                    }

                }

                // Check for not a library/session resource path first
                if (pathExists)
                {
                    if (libOrSessRes.Length == 0)
                    {
                        valid = true;
                    }
                    else
                    {
                        // Empty components, such as "A//B" or a leading "/", are rejected before
                        // splitting.
                        if (libOrSessRes.IndexOf("//") == -1 && !libOrSessRes.StartsWith("/"))
                        {
                            string[] parts = libOrSessRes.Split('/');
                            int next = parts.Length;
                            bool fail = false;
                            // Cycle through the path parts checking the validity
                            for (int pathIndex = 0; pathIndex < next; pathIndex++)
                            {
                                string part = parts[pathIndex];
                                bool basePath = (pathIndex == next - 1);
                                // Check for when the split path ends with a / like Library://Site/, which we'll allow
                                // Also check for like "Library://Site/Folder" and "Library://Site/Folder/" base names
                                // are empty
                                if (basePath && part == string.Empty)
                                {
                                    // An empty part can only be the last one here, so this allows
                                    // a single trailing slash and lets that path count as a folder
                                    // with no extension check.
                                    break;
                                }
                                // Check for delimiters before or after whitespace like " foo" or "foo " and
                                // for length 0 base names.  These are some basic windows rules.
                                // Note: Char.IsWhiteSpace(part, 0) throws an error if part is length 0..., so it
                                // has already been caught above that this won't occur.
                                if (Char.IsWhiteSpace(part, 0) || Char.IsWhiteSpace(part, part.Length - 1))
                                {
                                    // error
                                    fail = true;
                                    break;
                                }

                                // Check for invalid characters in the resource path
                                if (part.IndexOfAny(InvalidPathComponentChars) != -1)
                                {
                                    fail = true;
                                    break;
                                }

                                // Lastly check to make sure the extension is a MisaLor extension in the last part
                                // of the path (don't have to if it's a folder).
                                if (basePath)
                                {
                                    // A part with no dot, or a dot in first place, fails. A folder
                                    // path without a trailing slash therefore fails, which is why
                                    // IsValidFolder appends one.
                                    int lastIndex = part.LastIndexOf(".");
                                    if (lastIndex == -1 || lastIndex == 0)
                                    {
                                        // Path does not contain an extension, or it is the first character
                                        // of the path (e.g. "library://.HighestResourceType", names can't
                                        // start with '.')
                                        fail = true;
                                        break;
                                    }

                                    // Check for valid extensions by trying to parse them
                                    try
                                    {
                                        // The extension must name a ResourceType member.
                                        // Enum.Parse also accepts numeric strings, so "x.3" can
                                        // pass.
                                        Enum.Parse(typeof(ResourceType), part.Substring(lastIndex + 1));
                                    }
                                    catch (Exception)
                                    {
                                        fail = true;
                                        break;
                                    }
                                }
                            }
                            valid = !fail;
                        }
                    }
                }
            }
            return valid;
        }
    }
}
