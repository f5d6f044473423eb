/*
 * Static helpers for paths of the form "[alias]dir/sub/file.ext", where the empty string is the
 * root above all aliases. IsValid gates most operations: GetFolderPath, GetAliasName and
 * GetComponentNames throw InvalidDataException on invalid input. Component splitting turns the
 * bracketed alias into a leading segment. The other helpers derive base names, parent folders and
 * extensions from those segments or from the brackets directly, and folders are recognised only by
 * their ending.
 */
using System;
using System.IO;
using System.Web;
using Autodesk.MisaLor.Studio.Site.Comm;


namespace Autodesk.MisaLor.Studio.Site
{
    public class UnmanagedDataPath
    {
        #region public api

        public const string BeginAliasTag                   = "[";
        public const string BeginDataPathAliasTag           = "%MG_DATA_PATH_ALIAS[";
        public const string EndAliasTag                     = "]";
        public const string EndDataPathAliasTag             = "]%";


        private UnmanagedDataPath() { }


        public static String Combine(String path1, String path2)
        {
            // Drops one trailing slash from the first part before joining, so "[a]x/" and "[a]x"
            // joined with "f.sdf" both give "[a]x/f.sdf". The second part is not inspected.
            String slashNormPath = path1.EndsWith("/") ? path1.Substring(0, path1.Length-1) : path1;
            return String.Format("{0}/{1}", slashNormPath, path2);
        }


        public static String GetBaseName (string path)
        {
            // The root returns itself and a bare alias returns its name without brackets.
            // Otherwise the last component is returned: "[a]x/y.txt" gives "y.txt" and "[a]x/y/"
            // gives "y".
            if(IsRoot(path))
            {
                return path;
            }
            if(IsAlias(path))
	        {
                return UnmanagedDataPath.GetAliasName(path);
	        }
            string[] tokens = UnmanagedDataPath.GetComponentNames(path);

            return tokens[tokens.Length-1];
        }


        /// <summary>
        /// Gets the folder path sans the filename with extension.
        /// Returns null if path is root since root has no parent
        /// path.
        /// </summary>
        public static String GetFolderPath(string path)
        {
            if (!IsValid(path))
                throw new InvalidDataException();

            if(UnmanagedDataPath.IsRoot(path))
            {
                return null;
            }
            else if(IsAlias(path))
	        {
                // A bare alias such as "[a]" has the root as its parent.
                return string.Empty;
	        }

            string[] tokens = UnmanagedDataPath.GetComponentNames(path);

            // Rebuilds the alias prefix and then every component but the last, each followed by a
            // slash. "[a]x/y/f.sdf" splits into a, x, y, f.sdf and yields "[a]x/y/", while the
            // folder "[a]x/y/" yields "[a]x/".
            string result = string.Format("{0}{1}{2}", BeginAliasTag, tokens[0], EndAliasTag);

            for(int ind = 1; ind <tokens.Length-1; ind++)
            {
                result += tokens[ind] + "/";
            }

            return result;
        }


        public static String GetAliasName(string path)
        {
            if (!IsValid(path))
                throw new InvalidDataException();

            if(UnmanagedDataPath.IsRoot(path))
            {
                return null;
            }

            int nStart = path.IndexOf( BeginAliasTag );
            int nEnd   = path.IndexOf( EndAliasTag );

            // Takes the text between the leading bracket, which IsValid guarantees is at index 0,
            // and the first closing bracket: "[a1]x/" gives "a1".
            return path.Substring( BeginAliasTag.Length, nEnd - BeginAliasTag.Length );
        }


        public static String GetExtension(string path)
        {
            // The result keeps the leading dot, or is empty when there is no extension, so filters
            // compare against values like ".sdf".
            return System.IO.Path.GetExtension(path);
        }


        public static String GetBaseNameWithoutExtension(string path)
        {
            // Folders keep their whole last component, so "[a]v1.0/" gives "v1.0", while files
            // lose their extension.
            if (IsFolder(path))
                return GetBaseName(path);
            else
                return System.IO.Path.GetFileNameWithoutExtension(GetBaseName(path));
        }


        /// <summary>
        /// Returns a value indicating whether the given path
        /// represents a root UDCT path
        /// </summary>
        public static bool IsRoot(string path)
        {
            // Only the empty string is root; null is not.
            return (path == String.Empty);
        }


        /// <summary>
        /// Returns a value indicating whether the given path
        /// represents a alias path
        /// </summary>
        public static bool IsAlias(string path)
        {
            bool result = false;

            if(path != null && !IsRoot(path))
            {
                // GetAliasName throws InvalidDataException for a non-empty invalid path, so such
                // input raises an exception here instead of returning false.
                string alias = GetAliasName(path);
                if(alias != null && alias != String.Empty)
                {
                    // Builds the format "[{0}]" so the test succeeds only when nothing follows the
                    // closing bracket: "[a]" is an alias, and "[a]x/" is not.
                    string aliasPath = string.Format("{0}{1}{2}", BeginAliasTag, "{0}", EndAliasTag);
                    result = (path == String.Format(aliasPath, alias)); 
                }
            }
            return result;
        }


        /// <summary>
        /// Determines whether a given string is a valid
        /// UDCT path or not
        /// </summary>
        public static bool IsValid(string path)
        {
            // Accepts the empty root, or a path that starts with "[" and whose first "]" is at
            // index 2 or later, so the alias has at least one character ("[]" fails, "[a]"
            // passes). Any doubled slash is rejected.
            if(path == null)
            {
                return false;
            }
            else if(path == "")
            {
                return true;
            }
            else if(!path.StartsWith(BeginAliasTag))
            {
                return false;
            }
            else if(path.IndexOf( EndAliasTag ) < 2)
            {
                return false;
            }
            else if(path.Contains("//"))
            {
                return false;
            }
            path.Replace(BeginAliasTag, "/").Replace(EndAliasTag, "/");
            
            return true;
        }

        public static bool IsFolder(string path)
        {
            // The test looks only at the ending, so "[a]x/y" without a trailing separator counts
            // as a file. A null path throws.
            return (path.Equals(String.Empty)
                    || path.EndsWith("\\")
                    || path.EndsWith("/")
                    || path.EndsWith(EndAliasTag));
        }


        public static bool IsFile(string path)
        {
            return !IsFolder(path);
        }

        public static string GetFeatureSourceUnmanagedDataPathForm (string requestUnmanagedDataPathForm)
        {
            string result = requestUnmanagedDataPathForm;

            // Rewrites the first bracketed alias into the data-path marker form and keeps the text
            // around it: "[a]x/f.sdf" becomes "%MG_DATA_PATH_ALIAS[a]%x/f.sdf". Input without "["
            // comes back unchanged.
            int nStart = requestUnmanagedDataPathForm.IndexOf( BeginAliasTag );
            if (nStart >= 0)
            {
                result = requestUnmanagedDataPathForm.Substring(0, nStart);
                result += BeginDataPathAliasTag;

                string remainder = requestUnmanagedDataPathForm.Substring(nStart + BeginAliasTag.Length);
                int nEnd = remainder.IndexOf( EndAliasTag );
                if (nEnd >= 0)
                {
                    result += remainder.Substring(0, nEnd);
                    result += EndDataPathAliasTag;
                    result += remainder.Substring(nEnd + EndAliasTag.Length);
                }
            }

            return result;
        }

        private static string[] GetComponentNames ( string udiPath )
        {
		    string[] result = null;

            if(!IsValid(udiPath))
                throw new InvalidDataException();

            if(IsRoot(udiPath))
	        {
                // The root has no components.
                result = new string[0];
	        }
            else
            {
                // Turns the bracketed alias into a plain leading segment, "[a]" to "a/", so that
                // splitting yields the alias as the first component.
                string aliasName = "[" + GetAliasName(udiPath) + "]";
                string path = aliasName.Replace("[", "");
                path = path.Replace("]", "/");

                String fullPath = udiPath.Replace(aliasName, path);
                // remove ending separators, otherwise they will generate empty strings or nulls
                // that will mess up code in importing.
                if(fullPath.EndsWith("/"))
                {
                    // Only one trailing slash is trimmed: "[a]x/y/" becomes "a/x/y" and splits
                    // into a, x and y.
                    fullPath = fullPath.Substring(0, fullPath.Length - 1);
                }
                result = fullPath.Split('/');
            }

            return result;
        }

        #endregion
    }
}
