/*
 * Finds .tbp XML files in a set of plug-in directories and turns each into PlugInDefinition
 * objects, grouped by plug-in type name and ordered by priority. GetTbpFiles lists the files of
 * one directory, or with no directory those of every DefaultDirectories entry. It keeps each list
 * in a static dictionary that is replaced whole by compare-and-swap, so later calls return copies
 * holding the same TbpFile objects. A TbpFile reads and parses its file on first use of Document,
 * builds its per-type and full definition arrays on the first GetPlugInDefinitions call, and
 * reuses them until ReadFile runs again. Results can also be narrowed to the plug-ins whose
 * execution target matches ProductInfo.CurrentlyRunning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using JetBrains.Annotations;
using log4net;
using Microsoft.Win32;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.TbpReader
{
    public class TbpFile
    {
        /// <summary>
        /// Static cache of tbp file lists keyed by the directory's full path, compared ordinally,
        /// with the empty string standing for the default directories; a new dictionary is built
        /// and swapped in for every addition, so a published instance is never changed afterwards.
        /// </summary>
        private static Dictionary<string, TbpFile[]> files;
        /// <summary>
        /// Cached result of DefaultDirectories, null until the getter first builds it or the setter
        /// assigns it.
        /// </summary>
        private static DirectoryInfo[] defaultDirectories;
        private const string PlugIn = "PlugIn";
        private const string Default = "Default";

        private readonly FileInfo file;
        /// <summary>
        /// Parsed XML, null until ReadFile succeeds; Document reads the file on demand while it is
        /// null.
        /// </summary>
        private XDocument document;
        /// <summary>
        /// Definition arrays keyed case-insensitively by plug-in type name, each sorted by
        /// priority; together with allDefinitions it is null until GetPlugInDefinitions builds it,
        /// and ReadFile resets both.
        /// </summary>
        private Dictionary<string, PlugInDefinition[]> definitionsByType;
        private PlugInDefinition[] allDefinitions;

        /// <summary>
        /// Only stores the file; nothing is read until Document or ReadFile is used.
        /// </summary>
        public TbpFile(FileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }
            this.file = file;
        }
        
        internal XDocument Document
        {
            get
            {
                // Lazy load without locking: two threads arriving together may both read and parse
                // the file, and the later parse replaces the earlier one.
                if (document == null)
                {
                    ReadFile();
                }
                return document;
            }
        }

        public FileInfo File
        {
            get { return file; }
        }

        public void ReadFile()
        {
            var content = string.Empty;
            // The whole file is read into memory first, with FileShare.Read so other readers are
            // not blocked; the reader detects the encoding from a byte order mark. Errors opening
            // or reading the file are not wrapped and reach the caller as they are.
            using (var stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var reader = new StreamReader(stream, true))
            {
                content = reader.ReadToEnd();
            }
            try
            {
                // Only parse failures become InvalidTbpFileException; when parsing throws, the
                // document and caches keep their previous state because the reset below is not
                // reached.
                document = XDocument.Parse(content);
            }
            catch (System.Exception ex)
            {
                throw new InvalidTbpFileException(file, ex);
            }
            // Dropping the cached definitions makes the next GetPlugInDefinitions call rebuild
            // them from the newly parsed document.
            definitionsByType = null;
            allDefinitions = null;
        }

        /// <summary>
        ///     Gets every <see cref="PlugInDefinition"/> in this tbp file.
        /// </summary>
        /// <returns>
        ///     The result of the enumeration of PlugIns.
        ///     The returned instance is valid until a change to
        ///     <see cref="ProductInfo.CurrentlyRunning"/> is made and
        ///     should not be changed by the caller.
        /// </returns>
        [DelegationMethod]
        public IEnumerable<PlugInDefinition> GetPlugInDefinitions()
        {
            // A null type name means no filter by type, so every definition in the file is
            // returned.
            return GetPlugInDefinitions((string)null, false);
        }

        [DelegationMethod]
        public IEnumerable<PlugInDefinition> GetPlugInDefinitions(bool filterByExecutionTarget)
        {
            return GetPlugInDefinitions((string)null, filterByExecutionTarget);
        }

        [DelegationMethod]
        public IEnumerable<PlugInDefinition> GetPlugInDefinitions(PlugInType type)
        {
            return GetPlugInDefinitions(type, false);
        }

        [DelegationMethod]
        public IEnumerable<PlugInDefinition> GetPlugInDefinitions(PlugInType type, bool filterByExecutionTarget)
        {
            // A type for which GetName gives null is rejected here, since passing null on would
            // select all plug-in types instead.
            var typeName = type.GetName();
            if (typeName == null)
            {
                throw new ArgumentOutOfRangeException("type");
            }
            return GetPlugInDefinitions(typeName, filterByExecutionTarget);
        }

        [DelegationMethod]
        public IEnumerable<PlugInDefinition> GetPlugInDefinitions(string plugInTypeName)
        {
            return GetPlugInDefinitions(plugInTypeName, false);
        }
        
        /// <summary>
        ///     Gets every <see cref="PlugInDefinition"/> of the specified
        ///     plugin type in this tbp file.
        /// </summary>
        /// <param name="plugInTypeName">
        ///     The specified plugin type. Could be <c>null</c> to indicate
        ///     getting all PlugIns definitions.
        /// </param>
        /// <returns>
        ///     The result of the enumeration of PlugIns.
        ///     The returned instance is valid until a change to
        ///     <see cref="ProductInfo.CurrentlyRunning"/> is made and
        ///     should not be changed by the caller.
        /// </returns>
        public IEnumerable<PlugInDefinition> GetPlugInDefinitions(string plugInTypeName, bool filterByExecutionTarget)
        {
            // Use local variable to avoid being replaced in other thread.
            var byTypeName = definitionsByType;
            var all = allDefinitions;

            PlugInDefinition[] definitions;
            // Both caches are rebuilt if either is missing; several threads may build at the same
            // time, and the last one to store its result wins.
            if (byTypeName == null || all == null)
            {
                byTypeName = new Dictionary<string, PlugInDefinition[]>(
                    StringComparer.OrdinalIgnoreCase);
                var allList = new List<PlugInDefinition>();
                // XDocument.Elements yields the document's top-level element, so definitions are
                // taken only when the root element is named PlugIn, in any letter case; any other
                // root gives no definitions.
                var definitionElements = Document
                    .Elements()
                    .Where(plugIn => string.Equals(plugIn.Name.LocalName, PlugIn,
                                                   StringComparison.OrdinalIgnoreCase));
                foreach (var definitionElement in definitionElements)
                {
                    var plugInElements = new List<XElement>();
                    Dictionary<string, string> defaultAttributes = null;

                    // Find PlugIn elements and Default element.
                    foreach (var child in definitionElement.Elements())
                    {
                        // Every child other than a Default element is treated as a plug-in
                        // definition, whatever its name.
                        if (string.Equals(child.Name.LocalName, Default,
                            StringComparison.OrdinalIgnoreCase))
                        {
                            if (defaultAttributes != null)
                            {
                                // A second Default element inside the same PlugIn element makes
                                // the file invalid.
                                throw new InvalidTbpFileException(file);
                            }
                            defaultAttributes = GetDefaultAttributes(child);
                        }
                        else
                        {
                            plugInElements.Add(child);
                        }
                    }

                    // Apply global attributes.
                    if (defaultAttributes == null)
                    {
                        // Without a Default element the definitions get an empty attribute set, so
                        // PlugInDefinition receives a non-null dictionary in both cases.
                        defaultAttributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    }

                    // Create definitions.
                    var definitionsList = new List<PlugInDefinition>();
                    foreach (var plugInElement in plugInElements)
                    {
                        // The same default-attribute dictionary is passed to every definition of
                        // this PlugIn element.
                        var definition = new PlugInDefinition(file, plugInElement, defaultAttributes);

                        PlugInDefinition[] definitionsArray;
                        // Keys compare case-insensitively, so type names "Report" and "REPORT"
                        // land in the same array.
                        if (byTypeName.TryGetValue(definition.PlugInTypeName, out definitionsArray))
                        {
                            // Append to the existed.
                            var newArray = new PlugInDefinition[definitionsArray.Length + 1];
                            definitionsArray.CopyTo(newArray, 0);
                            newArray[definitionsArray.Length] = definition;
                            byTypeName[definition.PlugInTypeName] = newArray;
                        }
                        else
                        {
                            // Save new.
                            byTypeName.Add(definition.PlugInTypeName, new[] {definition});
                        }

                        allList.Add(definition);
                    }
                }

                // Sort each definition collection by priority.
                foreach (var definition in byTypeName.Values)
                {
                    // Ascending priority: definitions with priorities 5, 1 and 3 end up ordered 1,
                    // 3, 5, both in each per-type array and in the full list.
                    Array.Sort(definition, (x, y)=>x.Priority.CompareTo(y.Priority));
                }
                allList.Sort((x,y)=>x.Priority.CompareTo(y.Priority));
                all = allList.ToArray();


                // Save to shared variable.
                // Since only one thread is allowed to modify the shared variable, it is
                // unnecessary to consider being changed in another thread during calls
                // of this method. Simply load shared variable to local variable will be
                // correct in this method.
                // 
                // Memory barrier is necessary to make sure the definitionsByType is
                // correctly set after the other public accessible property is set.
                // It will be weird to property XXX get different content than XXX should
                // have if null == XXXByType.
                Thread.MemoryBarrier();
                definitionsByType = byTypeName;
                allDefinitions = all;
            }

            // Filter by plugin type-
            if (plugInTypeName == null)
            {
                definitions = all;
            }
            else if (!byTypeName.TryGetValue(plugInTypeName, out definitions))
            {
                // An unknown type name yields an empty array rather than null.
                definitions = new PlugInDefinition[0];
            }
            if (!filterByExecutionTarget)
            {
                // Unfiltered results are the cached arrays themselves, not copies.
                return definitions;
            }

            // Filter by executeTarget
            var res = new List<PlugInDefinition>();
            
            // Filtering builds a new list on every call and keeps the priority order of the
            // definitions.
            for (int i = 0; i < definitions.Length; i++)
            {
                var definition = definitions[i];
                // The running product picks which execution-target flag decides; the three admin
                // products share ExecutionTargetAdmin.
                switch (ProductInfo.CurrentlyRunning)
                {
                    case Product.Batch:

                        if (definition.ExecutionTargetBatch)
                        {
                            res.Add(definition);
                        }

                        break;
                    case Product.Client:

                        if (definition.ExecutionTargetClient)
                        {
                            res.Add(definition);
                        }
                        break;
                    case Product.ClientStandalone:
                        if (definition.ExecutionTargetStandalone)
                        {
                            res.Add(definition);
                        }
                        break;
                    case Product.Admin:
                    case Product.ServerAdmin:
                    case Product.SecurityAdmin:
                        if (definition.ExecutionTargetAdmin)
                        {
                            res.Add(definition);
                        }
                        break;
                    case Product.Web:
                        if (definition.ExecutionTargetWeb)
                        {
                            res.Add(definition);
                        }
                        break;

                    // A product not listed above keeps every definition, the same result as no
                    // filtering.
                    default:
                        res.Add(definition);
                        break;
                }
            }

            return res;
        }
        
        /// <summary>
        /// Collects the Default element's attributes by local name, case-insensitively, so
        /// namespaces are ignored and a later attribute with the same local name overwrites an
        /// earlier one.
        /// </summary>
        private Dictionary<string, string> GetDefaultAttributes(XElement defaultElement)
        {
            var defaultAttributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var attribute in defaultElement.Attributes())
            {
                var key = attribute.Name.LocalName;
                var value = attribute.Value;
                defaultAttributes[key] = value;
            }
            return defaultAttributes;
        }

        /// <summary>
        ///     Gets all tbp files from <see cref="DefaultDirectories"/>.
        /// </summary>
        public static IEnumerable<TbpFile> GetTbpFiles()
        {
            // Null selects the default directories.
            return GetTbpFiles(null);
        }

        public static IEnumerable<TbpFile> GetTbpFiles([CanBeNull] DirectoryInfo directory)
        {
            // The empty string cannot be a full path, so it serves as the cache key for the
            // default directories without clashing with a real directory.
            var key = directory == null ? string.Empty : directory.FullName;
            TbpFile[] array = null;

            TbpFile[] fileArray = null;
            Dictionary<string, TbpFile[]> newFiles, tempFiles;
            // Lock-free update loop: each pass takes the current dictionary and returns its entry
            // if the key is present, or else publishes a copy with the new entry; if another
            // thread replaced the dictionary meanwhile, the compare-exchange fails and the loop
            // retries with the newer one.
            do
            {
                tempFiles = files;
                if (tempFiles != null && tempFiles.TryGetValue(key, out array))
                {
                    break;
                }

                // The file list is computed once; retries after a failed exchange reuse it instead
                // of scanning the disk again.
                if (fileArray == null)
                {
                    if (directory == null)
                    {
                        // Each default directory goes through the single-directory overload, which
                        // stores its own cache entry and so replaces files; the dictionary is read
                        // again afterwards so the copy below starts from the latest one, and an
                        // entry for the defaults stored meanwhile by another thread is used
                        // instead.
                        fileArray = DefaultDirectories.SelectMany(GetTbpFiles).ToArray();
                        tempFiles = files;
                        if (tempFiles != null && tempFiles.TryGetValue(key, out array))
                        {
                            break;
                        }
                    }
                    else
                    {
                        var fileList = new List<TbpFile>();
                        // Files are taken in the order of their names, as the Windows file system
                        // lists them: plug-ins of equal priority load in this order (the command
                        // registry's before the plug-ins that register commands in it).
                        foreach (var file in directory.GetFiles("*.tbp", SearchOption.TopDirectoryOnly).OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase))
                        {
                            // A three-letter extension in the search pattern also matches longer
                            // extensions such as .tbpx, so the extension is compared exactly.
                            if (string.Equals(".tbp", file.Extension, StringComparison.OrdinalIgnoreCase))
                            {
                                fileList.Add(new TbpFile(file));
                            }
                        }
                        fileArray = fileList.ToArray();
                    }
                }

                // Create an updated copy.
                if (tempFiles == null)
                {
                    newFiles = new Dictionary<string, TbpFile[]>(1, StringComparer.Ordinal);
                }
                else
                {
                    // Capacity is one more than the current count, for the entry added below.
                    newFiles = new Dictionary<string, TbpFile[]>(tempFiles.Count + 1, StringComparer.Ordinal);
                    foreach (var file in tempFiles)
                    {
                        newFiles.Add(file.Key, file.Value);
                    }
                }
                // The key was checked just above against this same tempFiles instance and found
                // absent, so Add does not throw.
                newFiles.Add(key, fileArray);

                // Try to update.
            } while (!ReferenceEquals(tempFiles, Interlocked.CompareExchange(ref files, newFiles, tempFiles)));
            
            // Since it is possible to get null directory and loading files from
            // default directories at the same time, it could be weird to return
            // the returned array with a Dispose called in the previous enumeration.
            if (array == null)
            {
                // A cache hit leaves its entry in array; otherwise this call stored its own list,
                // and that list is returned.
                array = fileArray;
            }

            // A copy is returned so callers cannot alter the cached array, though the TbpFile
            // objects in it are shared, and with them their parsed documents and definitions.
            var res = new TbpFile[array.Length];
            array.CopyTo(res, 0);
            return res;
        }

        public static IEnumerable<DirectoryInfo> DefaultDirectories
        {
            get
            {
                var dirs = defaultDirectories;
                if (dirs != null)
                {
                    // Callers get a clone so they cannot change the cached array.
                    return (DirectoryInfo[])dirs.Clone();
                }
                // Not locked: threads that find no cache may each build the list, and the last
                // assignment wins.
                var resList = new List<DirectoryInfo>();
                try
                {
                    var registryRoot = InstallationInfo.RegistryRoot;
                    if (!string.IsNullOrEmpty(registryRoot))
                    {
                        // read all J4X vertical folders from registry
                        var verticalEnvregKey =
                            registryRoot[registryRoot.Length - 1] == '\\' ?
                            registryRoot + "VerticalEnvPath" :
                            registryRoot + "\\VerticalEnvPath";
                        // Read from the local machine hive; a missing key leaves the list empty
                        // and leads to the fallback below.
                        using (var key = Registry.LocalMachine.OpenSubKey(verticalEnvregKey))
                        {
                            if (key != null)
                            {
                                // The key's default (unnamed) value holds the directories
                                // separated by Path.PathSeparator; empty entries are dropped.
                                var envs = key.GetValue(string.Empty) as string;
                                if (!string.IsNullOrEmpty(envs))
                                {
                                    var paths = envs.Split(new[]{ Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);

                                    for (int i = 0; i < paths.Length; i++)
                                    {
                                        // Each path is handled alone, so a bad entry is logged and
                                        // skipped without losing the others.
                                        try
                                        {
                                            var dir = new DirectoryInfo(paths[i]);
                                            if (dir.Exists)
                                            {
                                                var path = dir.FullName;
                                                // Duplicates are detected by full path ignoring
                                                // case, so the first spelling of a directory is kept
                                                // and later ones are only logged.
                                                if (!resList.Any(d => string.Equals(path, d.FullName,
                                                    StringComparison.OrdinalIgnoreCase)))
                                                {
                                                    resList.Add(dir);
                                                }
                                                else
                                                {
                                                    LogManager.GetLogger(typeof(TbpFile))
                                                        .ErrorFormat(
                                                            "Path specified in VerticalEnvPath is duplicate: '{0}'.",
                                                            paths[i]);
                                                }
                                            }
                                            else
                                            {
                                                LogManager.GetLogger(typeof(TbpFile))
                                                    .ErrorFormat(
                                                        "Path specified in VerticalEnvPath does not exist: '{0}'.",
                                                        paths[i]);
                                            }
                                        }
                                        catch (ArgumentException ex)
                                        {
                                            LogManager.GetLogger(typeof(TbpFile))
                                                .Error(string.Format(
                                                    "Path specified in VerticalEnvPath contains invalid characters: '{0}'.",
                                                    paths[i]), ex);
                                        }
                                        catch (System.Security.SecurityException ex)
                                        {
                                            LogManager.GetLogger(typeof(TbpFile))
                                                .Error(string.Format(
                                                    "Path specified in VerticalEnvPath cannot be accessed: '{0}'.",
                                                    paths[i]), ex);
                                        }
                                        catch (PathTooLongException ex)
                                        {
                                            LogManager.GetLogger(typeof(TbpFile))
                                                .Error(string.Format(
                                                    "Path specified in VerticalEnvPath too long: '{0}'.",
                                                    paths[i]), ex);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                catch (InstallationInfoException ex)
                {
                    // Only an unavailable registry root is tolerated here; directories already
                    // collected are kept, and the fallback applies when there are none.
                    LogManager.GetLogger(typeof(TbpFile))
                        .Error("Failed to get the installation registry root. Use fallback.", ex);
                }

                if (resList.Count == 0)
                {
                    // The assembly location goes through Uri to get a local file path, and its
                    // containing directory becomes the single fallback.
                    var fallback = Path.GetDirectoryName(new Uri(typeof(TbpFile).Assembly.Location).LocalPath);
                    // The only default directory is the one of this assembly.
                    var foundationDir = new DirectoryInfo(fallback);
                    resList.Add(foundationDir);
                }

                // The cache holds an array while the list is returned, so the cache and the
                // caller's result are separate objects.
                defaultDirectories = resList.ToArray();
                
                return resList;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                // Distinct compares DirectoryInfo instances by reference, so two instances for the
                // same path both stay. The files cache is left as it is, so a list already cached
                // for the default directories is still what GetTbpFiles(null) returns.
                defaultDirectories = value.Distinct().ToArray();
            }
        }
    }
}
