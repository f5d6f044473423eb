/*
 * Static helpers for file-based resource storages: path text helpers, a raster extension test, a
 * walk from a storage's root to the resource named by a URI path, XML metadata kept in a '.mtd'
 * sidecar beside each resource, copy/move/delete of a resource with its sidecar, and shell icon
 * lookup. GetMetadataFilePath yields a '.mtd' path only for a path that exists when called, so
 * callers use it before a source disappears and after a destination appears. A metadata document
 * is a MetadataCollection root of MetadataInstance elements keyed by URI, Standard and
 * ResourceType attributes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.Metadata.Common.Collections;
using Autodesk.Map.Metadata.Common;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using System.Drawing;

using Autodesk.Map.Metadata;

namespace Autodesk.Map.Catalog.Resource
{
    /// <summary>
    /// The value is OR-ed into the SHGetFileInfo flags by GetIconFromExtension: Large adds no bits
    /// and Small adds the lowest bit.
    /// </summary>
    public enum IconSize : uint
    {
        Large = 0x0,
        Small = 0x1
    }

    /// <summary>
    /// Managed layout of the structure SHGetFileInfo fills. The display and type names are fixed
    /// 260- and 80-character inline buffers, so the size passed to the call comes from
    /// Marshal.SizeOf.
    /// </summary>
    public struct FILEINFO
    {
        public IntPtr hIcon;
        public IntPtr iIcon;
        public uint dwAttributes;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    public class Util
    {
        /// <summary>
        /// Fills a FILEINFO for a path or extension; GetIconFromExtension reads only hIcon from it.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
        static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref FILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        /// <summary>
        /// Releases a native icon handle; it is called only after the icon has been cloned.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        extern static bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Returns the text after the last '/', or the whole path when there is none:
        /// "root/roads/main" gives "main", and "root/roads/" gives an empty string.
        /// </summary>
        public static string GetDisplayNameFromPath(string path)
        {
            if (path.IndexOf("/", StringComparison.Ordinal) != -1)
            {
                return path.Substring(path.LastIndexOf("/", StringComparison.Ordinal) + 1);
            }
            else
            {
                return path;
            }
        }


        /// <summary>
        /// Joins with a single '/' and performs no checks: ("root/roads", "main") gives
        /// "root/roads/main", and an empty parent gives "/main".
        /// </summary>
        public static string GetPathCombineParentAndSelf(string path, string name)
        {
            return path + "/" + name;
        }


        /// <summary>
        /// FileInfo.Extension includes the dot and covers only the last one, so "scan.TIF" matches
        /// ".tif" ignoring case while "scan.tif.bak" does not; a name with no extension returns
        /// false. Both lists set the same flag, so splitting them into two groups does not change
        /// the result.
        /// </summary>
        public static bool IsRasterFile(string filePath)
        {
            bool isRasterFile = false;
            FileInfo fileInfo = new FileInfo(filePath);

            string extension = fileInfo.Extension;

            if (String.Compare(extension, ".dem", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".dt0", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".dt1", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".dt2", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".asc", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".adf", StringComparison.OrdinalIgnoreCase) == 0
                    )
            {
                isRasterFile = true;
            }

            if (String.Compare(extension, ".bmp", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".jp2", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".jpk", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".ecw", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".sid", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".cal", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".mil", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".rst", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".cg4", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".gp4", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".ig4", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".pct", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".pict", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".rlc", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".tga", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".gif", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".pcx", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".fli", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".flc", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".doq", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".nws", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".nes", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".ses", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".sws", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".tif", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".tiff", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".jpg", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(extension, ".png", StringComparison.OrdinalIgnoreCase) == 0
                    )
            {
                isRasterFile = true;
            }

            return isRasterFile;
        }



        private static bool HasFile(string directory, string fileName, List<string> extenstions)
        {
            if (directory == String.Empty)
            {
                return false;
            }

            for (int i = 0; i < extenstions.Count; i++)
            {
                if (Directory.GetFiles(directory, fileName + extenstions[i], SearchOption.TopDirectoryOnly).Length == 0)
                {
                    return false;
                }
            }
            return true;
        }

        #region static methods to navigate resource / metadata

        /// <summary>
        /// Walks the '/'-separated Path one segment at a time from RootResource, stepping into the
        /// first child whose DisplayName equals the segment exactly (case-sensitive); for example,
        /// "roads/main" goes root, then child "roads", then its child "main". A null or empty Path
        /// returns the root itself. A segment with no matching child makes the result null, which
        /// also ends the loop. Empty segments from a leading, trailing or doubled '/' must match a
        /// child with an empty display name.
        /// </summary>
        public static Resource GetResource(ResourceURI identifier, IResourceStorage resourceStorage)
        {
            if (String.IsNullOrEmpty(identifier.Path))
            {
                return resourceStorage.RootResource;
            }

            string[] paths = identifier.Path.Split("/".ToCharArray());

            Resource currentResource = resourceStorage.RootResource;
            for (int i = 0; currentResource != null && i < paths.Length; i++)
            {
                //Try to initialize the resource.
                if (!currentResource.IsInitialized)
                {
                    currentResource.Initialize();
                }


                GenericCollection<IComposite> children = currentResource.Items;
                int j = 0;
                bool isExisted = false;
                for (; j < children.Count; j++)
                {
                    if ((children[j] as Resource).DisplayName == paths[i])
                    {
                        currentResource = children[j] as Resource;
                        isExisted = true;
                        break;
                    }
                }

                if (!isExisted)
                {
                    currentResource = null;
                }
            }

            return currentResource;

        }

        /// <summary>
        /// Gets the MetadataFile on the file system.
        /// Does not check if path resides in a valid storage manager.
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <returns></returns>
        public static string GetMetadataFilePath(string resourcePath)
        {


            if (Directory.Exists(resourcePath))
            {
                //If it is a folder, plus "." with folder name
                DirectoryInfo info = new DirectoryInfo(resourcePath);

                // A drive root such as "C:\" has no parent, so it gets no sidecar and the result
                // is empty; otherwise "C:\data\roads" maps to "C:\data\roads.mtd".
                if (info.Parent != null)
                {
                    return Path.Combine(info.Parent.FullName, info.Name + ".mtd");
                }
                else
                {
                    return string.Empty;
                }

            }
            else if (File.Exists(resourcePath))
            {
                // Files get the suffix appended to the full name: "C:\data\a.sdf" maps to
                // "C:\data\a.sdf.mtd".
                return resourcePath + ".mtd";
            }
            else
            {
                // A path that does not exist yields the temp directory, which is a folder, so the
                // File.Exists checks in callers are false and no sidecar is loaded, copied, moved
                // or deleted.
                return Path.GetTempPath();
            }
        }

        /// <summary>
        /// Returns null when no MetadataInstance matches the URI path, standard and resource type.
        /// </summary>
        public static Autodesk.Map.Metadata.Metadata GetMetadata(XmlDocument metadatas, ResourceURI identifier, string standard, ResourceType resoureType)
        {
            XmlElement element = GetMetadataElement(metadatas, identifier, standard, resoureType);
            if (element != null)
            {
                return new Autodesk.Map.Metadata.Metadata(standard, element);
            }
            return null;
        }

        /// <summary>
        /// Builds the updated metadata document in memory and returns it without writing it; the
        /// caller is responsible for saving it to disk.
        /// </summary>
        public static XmlDocument SaveMetadata(ResourceURI identifier, Autodesk.Map.Metadata.Metadata metadata, ResourceType resourceType)
        {
            string srcFileName = GetMetadataFilePath(identifier.LocalPath);
            XmlDocument doc = new XmlDocument();
            if (File.Exists(srcFileName))
            {
                doc.Load(srcFileName);
                XmlElement element = GetMetadataElement(doc, identifier, metadata.Standard, resourceType);
                if (element == null)
                {
                    AddOneMetadata(doc, identifier, metadata, resourceType);
                }
                else
                {
                    // Replacing only the inner XML keeps the existing content root element,
                    // matching the shape AddOneMetadata writes from Content.OuterXml.
                    element.InnerXml = metadata.Content.InnerXml;
                }
            }
            else
            {
                // With no sidecar, including the empty-path case, this starts a fresh document
                // with the MetadataCollection root that AddOneMetadata appends to.
                XmlElement root = doc.CreateElement("MetadataCollection");
                doc.AppendChild(root);
                AddOneMetadata(doc, identifier, metadata, resourceType);
            }
            return doc;
        }



        /// <summary>
        /// Returns the first child of the first MetadataInstance whose URI equals identifier.Path
        /// (not FullPath), whose Standard equals standard, and whose ResourceType equals the enum
        /// name such as "SDF"; all comparisons are ordinal and case-sensitive. Every
        /// MetadataInstance must carry all three attributes, because a missing one makes the lookup
        /// throw. The result is null if nothing matches or if that first child is not an element.
        /// </summary>
        private static XmlElement GetMetadataElement(XmlDocument metadatas, ResourceURI identifier, string standard, ResourceType resourceType)
        {
            XmlNodeList nodes = metadatas.GetElementsByTagName("MetadataInstance");
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Attributes["URI"].Value == identifier.Path
                   && nodes[i].Attributes["Standard"].Value == standard && nodes[i].Attributes["ResourceType"].Value == resourceType.ToString())
                {
                    return nodes[i].ChildNodes[0] as XmlElement;
                }
            }
            return null;
        }

        private static List<XmlElement> GetMetadataElements(XmlDocument metadatas, ResourceURI identifier)
        {
            List<XmlElement> elements = new List<XmlElement>();
            XmlNodeList nodes = metadatas.GetElementsByTagName("MetadataInstance");
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Attributes["URI"].Value == identifier.Path)
                {
                    elements.Add(nodes[i] as XmlElement);
                }
            }
            return elements;
        }

        /// <summary>
        /// Appends one MetadataInstance under the document root, so DocumentElement must already
        /// exist; SaveMetadata ensures this by loading a file or creating the root first. The
        /// attributes written here are exactly those GetMetadataElement matches on.
        /// </summary>
        private static void AddOneMetadata(XmlDocument metadatas, ResourceURI identifier, Autodesk.Map.Metadata.Metadata metadata, ResourceType resourceType)
        {

            XmlElement element = metadatas.CreateElement("MetadataInstance");
            XmlAttribute uriAttribute = metadatas.CreateAttribute("URI");
            uriAttribute.Value = identifier.Path;
            XmlAttribute standardAttribute = metadatas.CreateAttribute("Standard");
            standardAttribute.Value = metadata.Standard;
            XmlAttribute resourceTypeAttribute = metadatas.CreateAttribute("ResourceType");
            resourceTypeAttribute.Value = resourceType.ToString();
            element.Attributes.Append(uriAttribute);
            element.Attributes.Append(standardAttribute);
            element.Attributes.Append(resourceTypeAttribute);
            // OuterXml keeps the content root element itself as the instance's first child, which
            // is the node GetMetadataElement returns.
            element.InnerXml = metadata.Content.OuterXml;
            metadatas.DocumentElement.AppendChild(element);

        }

        #endregion

        #region Methods to handle copy, move, delete and rename metadata

        /// <summary>
        /// Checks that the source exists and the destination does not, copies the file or folder
        /// tree, then copies the sidecar, overwriting any sidecar already at the destination.
        /// </summary>
        public static void CopyResourceInFileSystem(ResourceURI srcIdentifier, ResourceURI desIdentifier)
        {

            string src = srcIdentifier.LocalPath;
            string des = desIdentifier.LocalPath;

            if (!File.Exists(src) && !Directory.Exists(src))
            {
                throw new Exception(ResourceMgr.Instance.GetString("SourceResourceDoesNotExist"));
            }
            if (File.Exists(des) || Directory.Exists(des))
            {
                throw new Exception(ResourceMgr.Instance.GetString("FileAlreadyExistException"));
            }

            if (File.Exists(src))
            {
                File.Copy(src, des);
            }
            if (Directory.Exists(src))
            {
                // The current time is the cutoff, so DirectoryCopy skips folders written after the
                // copy started.
                DirectoryCopy(src, des, DateTime.Now);
            }
            
            string srcMetadataFileName = Util.GetMetadataFilePath(src);
            if (File.Exists(srcMetadataFileName))
            {
                // This is computed only after the copy, because GetMetadataFilePath returns the
                // temp folder for a destination that does not yet exist.
                string desMetadataFileName = Util.GetMetadataFilePath(des);
                File.Copy(srcMetadataFileName, desMetadataFileName, true);
            }
            
        }

        /// <summary>
        /// Copies a folder's files and recurses into its subfolders, but only for folders whose
        /// LastWriteTime is earlier than beginTime; a folder written at or after that moment is
        /// skipped with all its contents. Destination subfolder paths come from replacing
        /// sourcePath in the full name: source "C:\a", destination "C:\b" and subfolder "C:\a\x"
        /// give "C:\b\x".
        /// </summary>
        private static void DirectoryCopy(string sourcePath, string destPath, DateTime beginTime)
        {
            if (!Directory.Exists(sourcePath))
            {
                throw new DirectoryNotFoundException(ResourceMgr.Instance.GetString("SourcePathNotExistException"));
            }
            DirectoryInfo dirMetadataInfo = new DirectoryInfo(sourcePath);

            if (DateTime.Compare(dirMetadataInfo.LastWriteTime, beginTime) < 0)
            {
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }
                CopyFile(dirMetadataInfo, destPath);
                DirectoryInfo[] directoryMetadataInfo = dirMetadataInfo.GetDirectories();
                foreach (DirectoryInfo info in directoryMetadataInfo)
                {
                    if (DateTime.Compare(info.LastWriteTime, beginTime) < 0)
                    {
                        string temppath = info.FullName;
                        string newpath = temppath.Replace(sourcePath, destPath);
                        if (!Directory.Exists(newpath))
                        {
                            Directory.CreateDirectory(newpath);
                        }
                        CopyFile(info, newpath);
                        DirectoryCopy(temppath, newpath, beginTime);
                    }
                }
            }
        }

        /// <summary>
        /// Copies only the files directly inside the folder into destPath, overwriting existing
        /// files; each target name swaps the folder's full path prefix for destPath.
        /// </summary>
        private static void CopyFile(DirectoryInfo path, string destPath)
        {
            string tempPath = path.FullName;
            FileInfo[] metadataFileInfo = path.GetFiles();
            foreach (FileInfo file in metadataFileInfo)
            {
                string metadataPath = file.FullName;
                string afterCopyPath = metadataPath.Replace(tempPath, destPath);
                file.CopyTo(afterCopyPath, true);
            }
        }

        /// <summary>
        /// Same preconditions as the copy; the resource is renamed in place, and then its sidecar
        /// follows it.
        /// </summary>
        public static void MoveResourceInFileSystem(ResourceURI srcIdentifier, ResourceURI desIdentifier)
        {

            string src = srcIdentifier.LocalPath;
            string des = desIdentifier.LocalPath;

            if (!File.Exists(src) && !Directory.Exists(src))
            {
                throw new Exception(ResourceMgr.Instance.GetString("SourceResourceDoesNotExist"));
            }
            if (File.Exists(des) || Directory.Exists(des))
            {
                throw new Exception(ResourceMgr.Instance.GetString("FileAlreadyExistException"));
            }


            // This must be computed before the move, because afterwards the source no longer
            // exists and the lookup would return the temp folder.
            string srcMetadataPath = GetMetadataFilePath(src);

            if (File.Exists(src))
            {
                File.Move(src, des);
            }
            if (Directory.Exists(src))
            {
                Directory.Move(src, des);
            }


            if (File.Exists(srcMetadataPath))
            {
                // Computed after the move, so the destination exists and maps to its own '.mtd'
                // path.
                string desMetadataPath = GetMetadataFilePath(des);
                File.Move(srcMetadataPath, desMetadataPath);
            }

        }

        /// <summary>
        /// Deletes a file, or a folder with everything under it, and then its sidecar; throws if
        /// the path exists as neither.
        /// </summary>
        public static void DeleteResource(ResourceURI identifier)
        {
            string path = identifier.LocalPath;
            if (!File.Exists(path) && !Directory.Exists(path))
            {
                throw new Exception(ResourceMgr.Instance.GetString("SourceResourceDoesNotExist"));
            }

            // Taken before deleting, while the path still exists and can still be mapped to its
            // sidecar.
            string metadataPath = GetMetadataFilePath(path);

            if (File.Exists(path))
            {
                File.Delete(path);
            }
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }



            if (File.Exists(metadataPath))
            {
                File.Delete(metadataPath);
            }

        }

        #endregion

        #region Methods to obtain resource icon

        /// <summary>
        /// Asks the shell for the icon associated with a file extension, combining two fixed flags
        /// with the requested size.
        /// </summary>
        public static Icon GetIconFromExtension(String extension, IconSize Size)
        {

            FILEINFO fileInfo = new FILEINFO();
            uint flags = (uint)(0x000000000000000100 | 0x000000000000000010 | (uint)Size);

            SHGetFileInfo(extension, 0, ref fileInfo, (uint)Marshal.SizeOf(fileInfo), flags);

            Icon icon = Icon.FromHandle(fileInfo.hIcon);
            // Icon.FromHandle does not take ownership of the native handle, so the icon is cloned
            // first and the handle is then released with DestroyIcon; the returned clone does not
            // depend on the freed handle.
            Icon iconClone = (Icon)icon.Clone();

            DestroyIcon(icon.Handle);

            return iconClone;
        }


        #endregion

    }
}
