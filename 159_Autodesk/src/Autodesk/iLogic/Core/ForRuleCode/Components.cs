/*
 * Manages the components of one assembly document on behalf of rule code. It adds plain files,
 * model-state variants, iPart members and Content Center parts, deletes components by name, and
 * enumerates them. Each public Add method first builds a ComponentAspects from its optional
 * position, grounded, visible and appearance arguments, then passes it to _Add or _AddiPart. Those
 * methods find any existing occurrence with the requested name, check it with the managed
 * assembly's manager and resolve the file. Inside a single transaction they either create the
 * occurrence or replace, reconfigure and move the existing one, then rename it, apply the aspects
 * and report it through AddedOcc. CurrentFunctionName is shared state that each public entry sets,
 * so transaction names and error messages read like "Components.Add". The file also holds an
 * enumerator over the occurrences and a constraint wrapper that switches suppression.
 */
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core.AssetLibraries;
using Autodesk.iLogic.Core.ManagedAssembly;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Runtime;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.iLogic.Types;
using Point = Inventor.Point;

namespace Autodesk.iLogic.Core.ForRuleCode
{
    public class ManagedComponents : IManagedComponents, IEnumerable
    {
        /// <summary>
        /// Assembly whose ComponentDefinition.Occurrences every lookup, add, replace and delete in
        /// this class works on.
        /// </summary>
        readonly AssemblyDocument RootDoc;
        readonly InventorServerObject ThisApp;
        readonly ManagedAssembly m_managedAssembly;

        /// <summary>
        /// Fallback aspects that GetComponentAspects uses when a call passes null. It is set only
        /// through SetDefaultComponentAspects and stays null until then, in which case GetMatrix
        /// and ApplyAspectsToOccurrence do nothing special.
        /// </summary>
        ComponentAspects m_defaultComponentAspects;

        /// <summary>
        /// Cache of search folders that GenerateProjectPaths fills on its first call. Every later
        /// call returns the same list whatever argument it receives, so the first caller decides
        /// whether the workspace and document folders are included.
        /// </summary>
        List<string> m_paths;

        /// <summary>
        /// Tolerance passed to Content Center table lookups and to iPartRowChanger when numeric
        /// values in a findRow array are matched against table cells.
        /// </summary>
        double m_TableSearchTolerance = 0.00001;
        /// <summary>
        /// Backing value for ContentCenterLanguage. It stays null until a caller sets it or
        /// EnsureContentCenterLanguage fills it in for a document rule.
        /// </summary>
        string _contentCenterLanguage;

        public static string ThisObjectName
        {
            get { return "Components"; }
        }

        /// <summary>
        /// Combines the fixed object name with the method recorded last, for example
        /// "Components.AddiPart". Transactions are named with it and exception messages quote it.
        /// </summary>
        public string VisibleCallerName
        {
            get { return ThisObjectName + "." + CurrentFunctionName; }
        }

        /// <summary>
        /// Each public entry point overwrites this, so a nested call changes it as well. When _Add
        /// falls through to Delete, for example, the value becomes "Delete".
        /// </summary>
        public string CurrentFunctionName { get; set; }

        public double TableSearchTolerance
        {
            get { return m_TableSearchTolerance; }
            set { m_TableSearchTolerance = value; }
        }

        public ManagedComponents(AssemblyDocument rootDoc, InventorServerObject app,
            ManagedAssembly managedAssembly)
        {
            RootDoc = rootDoc;
            ThisApp = app;
            m_managedAssembly = managedAssembly;
        }

        /// <summary>
        /// Setting the value also pushes it to the application's ContentCenter object. The change
        /// therefore reaches the shared application, not only this instance.
        /// </summary>
        public string ContentCenterLanguage
        {
            get
            {
                return _contentCenterLanguage;
            }
            set
            {
                _contentCenterLanguage = value;
                ThisApp.ContentCenter.Language = value;
            }
        }

        #region Public members

        /// <summary>
        /// When FileManager finds a model-state name inside the file string, that name is passed to
        /// _Add separately. The file string is replaced by FileManager.GetFullFileName's result,
        /// because _Add appends its own "&lt;state&gt;" suffix later.
        /// </summary>
        public ManagedComponentOccurrence
        Add(string occName, string file,
            PointOrMatrix position = null,
            bool? grounded = null,
            bool? visible = null,
            StringOrAsset appearance = null)
        {
            CurrentFunctionName = MethodBase.GetCurrentMethod().Name;

            ComponentAspects componentAspects = CreateComponentAspects(position, grounded,
                                                            appearance, visible);

            string ModelStateName = ThisApp.FileManager.GetModelStateName(file);
            if (!string.IsNullOrEmpty(ModelStateName))
            {
                file = ThisApp.FileManager.GetFullFileName(file);
            }

            return _Add(occName, file, ModelStateName, ccArgs: null, compAspects: componentAspects);
        }

        /// <summary>
        /// The model state is given explicitly here. A file string that already carries a
        /// level-of-detail suffix is rejected with an ArgumentException, so the state is never
        /// specified twice.
        /// </summary>
        public ManagedComponentOccurrence
        AddWithModelState(string occName, string file, string modelStateName,
                            PointOrMatrix position = null,
                            bool? grounded = null,
                            bool? visible = null,
                            StringOrAsset appearance = null)
        {
            CurrentFunctionName = MethodBase.GetCurrentMethod().Name;

            ComponentAspects componentAspects = CreateComponentAspects(position, grounded,
                                                            appearance, visible);

            modelStateName = modelStateName.Trim();

            if (!string.IsNullOrEmpty(ThisApp.FileManager.GetLevelOfDetailName(file)))
            {
                var msg = string.Format(CultureInfo.CurrentCulture,
                                            ExceptionMsgs.ModelStateFilenameSuffixNotAllowed,
                                            VisibleCallerName, file);
                throw new ArgumentException(msg);
            }

            return _Add(occName, file, modelStateName, ccArgs: null, compAspects: componentAspects);
        }

        /// <summary>
        /// Places an iPart member chosen by row number. _AddiPart accepts only 1 to
        /// TableRows.Count; for example, row 0 or row 5 on a four-row table raises the
        /// row-not-found error.
        /// </summary>
        public ManagedComponentOccurrence
        AddiPart(string occName, string factoryFile, int row,
                 PointOrMatrix position = null,
                 bool? grounded = null,
                 bool? visible = null,
                 StringOrAsset appearance = null)
        {
            CurrentFunctionName = MethodBase.GetCurrentMethod().Name;

            ComponentAspects componentAspects = CreateComponentAspects(position, grounded,
                                                            appearance, visible);

            return _AddiPart(occName, factoryFile, row, false, componentAspects);
        }

        /// <summary>
        /// findRow holds property/value pairs, such as {"Length", 10, "Dia", 2}. _AddiPart turns
        /// them into a query with iPartQueryArgumentArray and searches the factory table using
        /// TableSearchTolerance.
        /// </summary>
        public ManagedComponentOccurrence
        AddiPart(string occName, string factoryFile, object[] findRow,
                 PointOrMatrix position = null,
                 bool? grounded = null,
                 bool? visible = null,
                 StringOrAsset appearance = null)
        {
            CurrentFunctionName = MethodBase.GetCurrentMethod().Name;

            ComponentAspects componentAspects = CreateComponentAspects(position, grounded,
                                                            appearance, visible);

            return _AddiPart(occName, factoryFile, findRow, true, componentAspects);
        }

        /// <summary>
        /// ccPath names a Content Center location, not a file on disk. Because ccArgs is non-null,
        /// _Add skips CleanupAndResolveFilenameParam and gets the real file path from
        /// ContentCenterProvider instead.
        /// </summary>
        public ManagedComponentOccurrence
        AddContentCenterPart(string occName, string ccPath, string familyName, string designation,
                             PointOrMatrix position = null,
                             bool? grounded = null,
                             bool? visible = null,
                             StringOrAsset appearance = null)
        {
            CurrentFunctionName = MethodBase.GetCurrentMethod().Name;
            // Makes sure a language is set before the Content Center lookup in _Add, which passes
            // ContentCenterLanguage to GetCCData.
            EnsureContentCenterLanguage();

            ComponentAspects componentAspects = CreateComponentAspects(position, grounded,
                                                            appearance, visible);

            var ccArgs = new ContentCenterAddArguments(familyName, designation, null);
            return _Add(occName, ccPath, null, ccArgs, componentAspects);
        }

        /// <summary>
        /// Same as the designation overload, except that the family row is chosen by matching the
        /// findRow pairs rather than by a designation string.
        /// </summary>
        public ManagedComponentOccurrence
        AddContentCenterPart(string occName, string ccPath, string familyName, object[] findRow,
                             PointOrMatrix position = null,
                             bool? grounded = null,
                             bool? visible = null,
                             StringOrAsset appearance = null)
        {
            CurrentFunctionName = MethodBase.GetCurrentMethod().Name;
            EnsureContentCenterLanguage();

            ComponentAspects componentAspects = CreateComponentAspects(position, grounded,
                                                            appearance, visible);

            var ccArgs = new ContentCenterAddArguments(familyName, null, findRow);
            return _Add(occName, ccPath, null, ccArgs, componentAspects);
        }

        /// <summary>
        /// asCustom false asks for a standard part, which may not carry a custom folder or file
        /// name. Those argument checks run before the language setup or any document change.
        /// </summary>
        public ManagedComponentOccurrence
        AddCustomContentCenterPart(string occName, string ccPath, string familyName,
                                   object[] findRow, object[] customValues,
                                   bool asCustom = true,
                                   string partFolder = null, string partFilename = null,
                                   PointOrMatrix position = null,
                                   bool? grounded = null,
                                   bool? visible = null,
                                   StringOrAsset appearance = null)
        {
            CurrentFunctionName = MethodBase.GetCurrentMethod().Name;

            if (!asCustom && !string.IsNullOrEmpty(partFolder))
            {
                var msg = string.Format(CultureInfo.CurrentCulture,
                                        ExceptionMsgs.StandardCCPartNoFolder,
                                        VisibleCallerName);
                throw new ArgumentException(msg);
            }

            if (!asCustom && !string.IsNullOrEmpty(partFilename))
            {
                var msg = string.Format(CultureInfo.CurrentCulture,
                                        ExceptionMsgs.StandardCCPartNoFilename,
                                        VisibleCallerName);
                throw new ArgumentException(msg);
            }

            EnsureContentCenterLanguage();

            ComponentAspects componentAspects = CreateComponentAspects(position, grounded,
                                                            appearance, visible);

            // The custom arguments carry customValues and the optional folder and file name. _Add
            // later uses them to build the target path and to create or validate the generated
            // part file.
            var ccArgs = new ContentCenterAddCustomArguments(familyName, null, findRow, customValues,
                                                             asCustom, partFolder, partFilename);
            return _Add(occName, ccPath, null, ccArgs, componentAspects);
        }

        /// <summary>
        /// Blank or unknown names return quietly, so rule code can call this whether or not the
        /// component exists.
        /// </summary>
        public void Delete(string occName)
        {
            CurrentFunctionName = MethodBase.GetCurrentMethod().Name;

            if (string.IsNullOrWhiteSpace(occName))
            {
                return;
            }

            occName = CleanupOccNameParam(occName);

            ComponentOccurrence occToDelete = null;

            // ItemByName throws when no occurrence has the name. Every exception is treated as not
            // found here, so nothing is deleted in that case.
            try
            {
                occToDelete = RootDoc.ComponentDefinition.Occurrences.ItemByName[occName];
            }
            catch
            {
                // Occurrence not found, nothing to delete.
            }

            if (occToDelete == null)
            {
                return;
            }

            // The removal runs in its own transaction. On failure the transaction is aborted and
            // the exception rethrown, and EndTxn runs in the finally block in both cases.
            var txn = TransactionUtil.StartTxn((Document)RootDoc, VisibleCallerName);
            try
            {
                // tell the c# daemon the component will be removed 
                // to do the occurrence check / compile
                m_managedAssembly.AssemblyManager.RemovedOcc(occToDelete);

                ManagedComponentsUtil.DeleteCompOcc(RootDoc, occToDelete);
            }
            catch
            {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref txn);
            }
        }

        /// <summary>
        /// Null grounded becomes false and null visibility becomes true, whatever the parameter
        /// defaults are. An appearance given by name is looked up through AssetFinder in the
        /// managed assembly's AssetNameLanguage. Otherwise the Asset carried by the StringOrAsset
        /// is used, which may be null. When position supplies a Matrix, that matrix wins over its
        /// Point.
        /// </summary>
        internal ComponentAspects
        CreateComponentAspects(PointOrMatrix position = null,
                               bool? grounded = false,
                               StringOrAsset appearance = null,
                               bool? visibility = true)
        {
            var groundVal = grounded == null ? false : (bool) grounded;
            var visibilityVal = visibility == null ? true : (bool) visibility;

            ComponentAspects componentAspects;

            Asset asset = null;
            if (!string.IsNullOrWhiteSpace(appearance?.Name))
            {
                // Only the found asset's Asset member is kept. The library name is left null and
                // passed to AssetFinder as such.
                asset = AssetFinder.GetAppearanceAsset(ThisApp, RootDoc, appearance.Name, libraryName: null, languageName: m_managedAssembly.AssetNameLanguage).Asset;
            }
            else
            {
                asset = appearance?.Asset;
            }

            componentAspects = new ComponentAspects(ThisApp, RootDoc.UnitsOfMeasure, transform: null,
                                        grounded: groundVal, appearance: asset, visibility: visibilityVal);
            if (position != null)
            {
                if (position.Matrix != null)
                {
                    componentAspects.SetPosition(position.Matrix);
                }
                else
                {
                    componentAspects.SetPosition(position.Point);
                }
            }
            return componentAspects;
        }

        #endregion Public members

        /// <summary>
        /// Installs the aspects that GetComponentAspects falls back to for any later add that
        /// passes no aspects of its own.
        /// </summary>
        internal void SetDefaultComponentAspects(ComponentAspects compAspects)
        {
            m_defaultComponentAspects = compAspects;
        }

        #region IEnumerable interface

        /// <summary>
        /// Lookup errors from CadAssemblyUtil.FindComponent quote "Components.Item", because
        /// CurrentFunctionName is set by hand here.
        /// </summary>
        public ManagedComponentOccurrence this[ComponentArgument occName]
        {
            get
            {
                CurrentFunctionName = "Item";
                var comp = CadAssemblyUtil.FindComponent((Document)RootDoc, occName, VisibleCallerName);
                return new ManagedComponentOccurrence(comp);
            }
        }

        /// <summary>
        /// Counts the assembly's top-level occurrences, read live on each access.
        /// </summary>
        public int Count
        {
            get { return RootDoc.ComponentDefinition.Occurrences.Count; }
        }

        /// <summary>
        /// Each call returns a new enumerator that starts before the first occurrence.
        /// </summary>
        public IEnumerator<ManagedComponentOccurrence> GetEnumerator()
        {
            return new ManagedComponentsEnumerator(RootDoc);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new ManagedComponentsEnumerator(RootDoc);
        }

        #endregion IEnumerable interface

        #region Private methods

        /// <summary>
        /// With no aspects, or aspects without a transform, the method returns a freshly created
        /// matrix from TransientGeometry. Otherwise it returns the stored transform converted to
        /// database units, which is what Occurrences.Add and Transformation expect.
        /// </summary>
        Matrix GetMatrix(ComponentAspects inCompAspects)
        {
            var compAspects = GetComponentAspects(inCompAspects);
            if (compAspects == null || compAspects.Transform == null)
            {
                return ThisApp.TransientGeometry.CreateMatrix();
            }

            return compAspects.Transform.InDatabaseUnits;
        }

        /// <summary>
        /// Writes each property only when it differs from the occurrence's current value.
        /// Appearance changes only when one was supplied. Grounded and visibility always carry a
        /// value, so they are always brought into line.
        /// </summary>
        void ApplyAspectsToOccurrence(ComponentOccurrence occ, ComponentAspects inCompAspects)
        {
            if (occ == null)
            {
                return;
            }

            var compAspects = GetComponentAspects(inCompAspects);
            if (compAspects == null)
            {
                return; 
            }

            if (compAspects.Appearance != null && occ.Appearance != compAspects.Appearance)
            {
                occ.Appearance = compAspects.Appearance;
            }

            if (occ.Grounded != compAspects.Grounded)
            {
                occ.Grounded = compAspects.Grounded;
            }

            if (occ.Visible != compAspects.Visibility)
            {
                occ.Visible = compAspects.Visibility;
            }
        }

        /// <summary>
        /// Explicit aspects win; otherwise the default set through SetDefaultComponentAspects is
        /// used, which may be null.
        /// </summary>
        internal ComponentAspects
        GetComponentAspects(ComponentAspects inCompAspects)
        {
            return inCompAspects ?? m_defaultComponentAspects;
        }

        /// <summary>
        /// Null becomes "" and other names lose surrounding whitespace, so " Bolt:1 " and "Bolt:1"
        /// address the same occurrence.
        /// </summary>
        string CleanupOccNameParam(string occName)
        {
            return occName == null ? "" : occName.Trim();
        }

        /// <summary>
        /// The comparison ignores case. Asking for "bolt:1" on an occurrence named "Bolt:1"
        /// therefore leaves the existing spelling unchanged.
        /// </summary>
        void SetName(ComponentOccurrence compOcc, string occName)
        {
            if (compOcc != null)
            {
                if (!string.Equals(compOcc.Name, occName, StringComparison.OrdinalIgnoreCase))
                {
                    compOcc.Name = occName;
                }
            }
        }

        /// <summary>
        /// Any failure inside DesignProjectManager.ResolveFile becomes null, which sends
        /// CleanupAndResolveFilenameParam on to its own folder search.
        /// </summary>
        string ResolveFile(string path, string file)
        {
            string result = null;
            try
            {
                result = ThisApp.DesignProjectManager.ResolveFile(path, file);
            }
            catch
            {
                result = null;
            }

            return result;
        }


        /// <summary>
        /// Library and workgroup paths come first. Relative ones are combined with the project
        /// file's folder and normalized; for example, "..\Lib" under a project in C:\P becomes
        /// C:\Lib. Unless onlyLibAndWorkgroup is true, the workspace path and the root document's
        /// folder are added, then duplicates are removed and the list sorted.
        /// </summary>
        internal List<string>
        GenerateProjectPaths(bool onlyLibAndWorkgroup)
        {
            if (m_paths != null)
            {
                return m_paths;
            }

            m_paths = new List<string>();

            var prj = ThisApp.DesignProjectManager.ActiveDesignProject;

            string dprojDir = Path.GetDirectoryName(prj.FullFileName);

            // Empty project path entries are skipped so that Path.Combine never produces the bare
            // project folder from them.
            foreach (ProjectPaths projectsPaths in new[] {prj.LibraryPaths, prj.WorkgroupPaths})
            {
                foreach (ProjectPath projPath in projectsPaths)
                {
                    string remDir = projPath.Path;
                    if (!string.IsNullOrEmpty(remDir))
                    {
                        if (!Path.IsPathRooted(remDir))
                        {
                            remDir = Path.Combine(dprojDir, remDir);
                            remDir = Path.GetFullPath(remDir);
                        }
                        m_paths.Add(remDir);
                    }
                }
            }

            // This early return skips the workspace, document folder, dedupe and sort steps, but
            // m_paths has already been assigned, so the cache holds this shorter list.
            if (onlyLibAndWorkgroup)
            {
                return m_paths;
            }

            if (!string.IsNullOrEmpty(prj.WorkspacePath))
            {
                m_paths.Add(prj.WorkspacePath);
            }

            if (!string.IsNullOrEmpty(RootDoc.FullFileName))
            {
                var projDir = Path.GetDirectoryName(RootDoc.FullFileName);
                if (!string.IsNullOrEmpty(projDir))
                {
                    m_paths.Add(projDir);
                }
            }

            // Distinct removes exact string duplicates only. The sort places a parent folder
            // before the folders that start with its text, which the subfolder pruning in
            // CleanupAndResolveFilenameParam relies on.
            m_paths = m_paths.Distinct().ToList();
            m_paths.Sort();

            return m_paths;
        }

        private string DefaultCustomCCFolderPath
        {
            get
            {
                // Reads the default custom Content Center folder for this document on every
                // access; nothing is cached.
                return ContentCenterCustomPathMaker.GetDefaultCustomFolderPath(RootDoc, ThisApp as InventorServer);
            }
        }

        /// <summary>
        /// Returns the file unchanged when it exists, so callers can return the call directly.
        /// throwAlways forces the FileNotFoundException even if a file with that name happens to
        /// exist relative to the working folder.
        /// </summary>
        string ThrowExceptionIfDoesNotExist(string file, bool throwAlways = false)
        {
            if (throwAlways || !File.Exists(file))
            {
                var msg = string.Format(CultureInfo.CurrentCulture,
                                        ExceptionMsgs.FileNotFound, file);
                throw new FileNotFoundException(msg, file);
            }

            return file;
        }

        /// <summary>
        /// Lists every match joined by "; " in the message and always throws, so the caller never
        /// continues past it.
        /// </summary>
        void ThrowExceptionDuplicateFilesFound(string file, List<string> duplicates)
        {
            var msg = string.Format(CultureInfo.CurrentCulture,
                                    ExceptionMsgs.DuplicateFilesFound,
                                    file, string.Join("; ", duplicates));
            throw new FileNotFoundException(msg, file);
        }

        /// <summary>
        /// Search order: a rooted path must exist as given. Next the project resolver is asked.
        /// Then each project path is tried with the relative folder and name; for example,
        /// "Parts\bolt.ipt" with paths {C:\Lib, C:\Work} tries C:\Lib\Parts\bolt.ipt, then
        /// C:\Work\Parts\bolt.ipt. Last, only in projects using unique file names, a recursive
        /// search is made by file name, and exactly one hit is accepted.
        /// </summary>
        string CleanupAndResolveFilenameParam(string file)
        {
            file = file.Trim();

            // An empty name after trimming reaches ThrowExceptionIfDoesNotExist, where File.Exists
            // returns false for it, so it ends in FileNotFoundException.
            if (string.IsNullOrEmpty(file) || Path.IsPathRooted(file))
            {
                return ThrowExceptionIfDoesNotExist(file);
            }

            string result = ResolveFile(@"\", file);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            var filename = Path.GetFileName(file);
            var firstPath = Path.GetDirectoryName(file);

            var paths = GenerateProjectPaths(false);

            foreach (var path in paths)
            {
                // The relative folder part is kept, so a name with a subfolder only matches at
                // that same subfolder under each search root.
                result = Path.Combine(path, firstPath, filename);
                if (File.Exists(result))
                {
                    return result;
                }
            }

            // now take the slower approach with subdirs (UseUniqueFilenames)

            if (!ThisApp.DesignProjectManager.ActiveDesignProject.UsingUniqueFileNames)
            {
                // Without unique file names a recursive search by name could not pick one file
                // reliably, so the method gives up here with FileNotFoundException.
                return ThrowExceptionIfDoesNotExist(file, throwAlways: true);
            }

            // remove paths already traversed - path collection is always a
            // sequential growing list
            var allPathsC = new List<string>(paths.Count);
            // Each path is compared only with the last path kept, which works because the list is
            // sorted. For {C:\A, C:\A\B, C:\C}, C:\A\B is dropped because the recursive search
            // under C:\A already covers it.
            allPathsC.Add(paths[0]);

            for (int i = 1; i < paths.Count; i++)
            {
                if (!PathUtilities.IsSubdirectoryOf(paths[i], allPathsC[allPathsC.Count - 1]))
                {
                    allPathsC.Add(paths[i]);
                }
            }
            
            List<string> filesFound = new List<string>();

            foreach (var path in allPathsC)
            {
                string[] foundPotentials = null;

                try
                {
                    // Folders that cannot be listed, such as missing or inaccessible ones, are
                    // skipped, and the search goes on with the next root.
                    foundPotentials = Directory.GetFiles(path, filename, SearchOption.AllDirectories);
                }
                catch
                {
                    // ignore
                }

                if (foundPotentials != null && foundPotentials.Count() != 0)
                {
                    filesFound.AddRange(foundPotentials);
                }
            }

            // More than one match throws with the full list rather than guessing, even if the
            // copies are identical.
            if (filesFound.Count() > 1)
            {
                ThrowExceptionDuplicateFilesFound(file, filesFound);
            }

            if (filesFound.Count() == 1)
            {
                return filesFound.First();
            }

            // got to the end without finding it
            return ThrowExceptionIfDoesNotExist(file, throwAlways: true);
        }

        /// <summary>
        /// Shared path for plain files and Content Center parts. An existing occurrence with the
        /// name is checked by CheckDuplicateItemManage. A blank file deletes it, and a plain file
        /// is resolved before the transaction starts. Inside the transaction Content Center data
        /// becomes a file, the model-state suffix is added, the occurrence is created or updated,
        /// and then it is renamed, styled and reported. Returns null only in the delete case.
        /// </summary>
        ManagedComponentOccurrence
        _Add(string occName, string file, string modelStateName,
             ContentCenterAddArguments ccArgs, ComponentAspects compAspects = null)
        {
            occName = CleanupOccNameParam(occName);

            ComponentOccurrence occ = null;
            try
            {
                occ = RootDoc.ComponentDefinition.Occurrences.ItemByName[occName];
            }
            catch (ArgumentException)
            {
                occ = null;
            }

            // This step validates duplicate insert
            m_managedAssembly.AssemblyManager.CheckDuplicateItemManage(occ, occName);

            // Do this after checking for existing occurrences, so users can consistently remove the
            // component with Components.Delete, independent of the passed-in keys ccPath, ccFamily and designation.
            if (string.IsNullOrWhiteSpace(file))
            {
                Delete(occName);
                return null;
            }

            // Validate existence of file, unless with Content Center search.
            if (ccArgs == null)
            {
                // Resolution happens before the transaction, so a missing or ambiguous file throws
                // without any document change having started.
                file = CleanupAndResolveFilenameParam(file);
            }

            // Everything below runs in one transaction. Any exception aborts it and is rethrown,
            // so a failed add leaves no partial change.
            var txn = TransactionUtil.StartTxn((Document)RootDoc, VisibleCallerName);
            try
            {
                if (ccArgs != null)
                {
                    var provider = new ContentCenterProvider(ThisApp);
                    // data supplies the family, the matched row and the member's standard path.
                    // Lookup errors are reported under CurrentFunctionName.
                    ContentCenterProvider.CCData data = provider.GetCCData(file, ccArgs, TableSearchTolerance,
                                                                           ContentCenterLanguage, CurrentFunctionName);

                    var customCCArgs = ccArgs as ContentCenterAddCustomArguments;
                    if (customCCArgs != null)
                    {
                        // path to custom generated file in project
                        NameValueMap ccValues = customCCArgs.GetCustomNameValueMap(ThisApp as InventorServer);

                        // The target path is built from the custom arguments, the custom values
                        // and the family data, with DefaultCustomCCFolderPath used as the base
                        // folder.
                        var customCCPath = ContentCenterCustomPathMaker.GetFullFilePath(customCCArgs, ccValues, data, DefaultCustomCCFolderPath);

                        if (File.Exists(customCCPath))
                        {
                            // Checking validity of existing file
                            if (customCCArgs.AsCustom) // Check as part of custom cc part family?
                            {
                                CCComparisonStatus status = new ContentCenterPartOperations(ThisApp as InventorServer)
                                    .EnsureComparisonStatus(customCCPath, occ, ccValues, data);
                                if (status == CCComparisonStatus.DifferentFamily)
                                {
                                    throw new ArgumentException(
                                        string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.WrongContentCenterFamily,
                                                      customCCPath, data.m_Family.DisplayName));
                                }
                                else if (status == CCComparisonStatus.NotPartFamily)
                                {
                                    throw new ArgumentException(
                                         string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.NotAContentCenterPart,
                                                       customCCPath));
                                }
                            }
                        }
                        else
                        {
                            // No file yet, so one is generated at the computed path from the
                            // family row and the custom values.
                            ContentCenterPartOperations.GenerateFile(data, customCCPath, customCCArgs.AsCustom, ccValues);
                        }

                        file = customCCPath;
                    }
                    else
                    {
                        // Will create file if path doesn't exist.
                        file = data.m_Path;
                        // The member file is created through the family only when it is not
                        // already on disk; otherwise the existing file is placed as is.
                        if (!File.Exists(file))
                        {
                            MemberManagerErrorsEnum errors;
                            string postResult = string.Empty;
                            var op = (ContentMemberRefreshEnum)1;
                            data.m_Family.CreateMember(data.m_Row, out errors,
                                                       out postResult, op);
                        }
                    }
                }

                // Keeps the caller's original text for the ModelStateNotFound message, because
                // modelStateName is replaced below by its localized form or by the primary state
                // name.
                string modelStateToFind = modelStateName;
                var helper = new ModelStateNameUtils(ThisApp as InventorServer);
                modelStateName = helper.GetLocalizedName(modelStateName);
                string fileName = file;
                if (string.IsNullOrEmpty(modelStateName))
                {
                    //Not nothing, but not found by name
                    modelStateName = helper.CurrentPrimaryModelStateName;
                }
                // The occurrence API takes the model state as a suffix; for example, C:\W\b.ipt
                // with state "Large" becomes "C:\W\b.ipt<Large>".
                fileName += "<" + modelStateName + ">";

                var matrix = GetMatrix(compAspects);

                try
                {
                    if (occ == null)
                    {
                        // A new occurrence receives the matrix directly, so
                        // ConditionallyApplyTransformation is not needed on this path.
                        occ = RootDoc.ComponentDefinition.Occurrences.Add(fileName, matrix);
                    }
                    else
                    {
                        // A different file triggers Replace with the suffixed name, which covers
                        // the model state as well. Only when the file is the same is the active
                        // model state switched on its own. Replace is called with false, so only
                        // this occurrence changes.
                        if (FilenameIsDifferent(occ, file))
                        {
                            occ.Replace(fileName, false);
                        }
                        else if (!string.IsNullOrEmpty(modelStateName) &&
                                 ModelStateNameIsDifferent(occ, modelStateName))
                        {
                            occ.ActiveModelState = modelStateName;
                        }
                        // An existing occurrence is moved only when its transform differs and
                        // CanMove allows it. Otherwise it keeps its current placement.
                        ConditionallyApplyTransformation(occ, matrix);
                    }
                }
                catch (ArgumentException)
                {
                    // Add and Replace report an unknown model state as ArgumentException. When the
                    // file's states, compared ignoring case, do not include the requested one,
                    // that error is rethrown with a clearer message. Any other ArgumentException
                    // is rethrown unchanged.
                    if (!string.IsNullOrEmpty(modelStateName) &&
                        !ThisApp.FileManager.GetModelStates(file).Contains(modelStateName, StringComparer.OrdinalIgnoreCase))
                    {
                        var msg = string.Format(CultureInfo.CurrentCulture,
                                                ExceptionMsgs.ModelStateNotFound, VisibleCallerName, file,
                                                modelStateToFind);
                        throw new ArgumentException(msg);
                    }

                    throw;
                }

                // A new occurrence carries a default name until this rename. Afterwards ItemByName
                // finds it under occName on later runs, so the same rule updates it instead of
                // adding another.
                SetName(occ, occName);
                ApplyAspectsToOccurrence(occ, compAspects);

                // tell the c# daemon that the component has been added, does a occurrence check / compile
                m_managedAssembly.AssemblyManager.AddedOcc(occ);

            }
            catch
            {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref txn);
            }
            return new ManagedComponentOccurrence(occ);
        }

        /// <summary>
        /// rowSpec is an int when bDoFindRow is false and an object[] of property/value pairs when
        /// it is true. The factory document is opened invisibly if needed and released in the outer
        /// finally block only when this method opened it. The row lookup happens before the
        /// transaction, so a bad row throws without any document change having started.
        /// </summary>
        private ManagedComponentOccurrence
        _AddiPart(string occName, string factoryFile, object rowSpec, bool bDoFindRow, ComponentAspects compAspects = null)
        {
            occName = CleanupOccNameParam(occName);

            ComponentOccurrence occ = null;
            try
            {
                occ = RootDoc.ComponentDefinition.Occurrences.ItemByName[occName];
            }
            catch (ArgumentException)
            {
                occ = null;
            }

            // This step validates duplicate insert
            m_managedAssembly.AssemblyManager.CheckDuplicateItemManage(occ, occName);

            // Do this after checking for existing occurrences, for consistency
            // with Add, so users can consistently remove the component with
            // Components.Delete.
            if (string.IsNullOrWhiteSpace(factoryFile))
            {
                Delete(occName);
                return null;
            }

            // Validate existence of file
            factoryFile = CleanupAndResolveFilenameParam(factoryFile);
            // Item2 says whether this call opened the document and therefore has to release it
            // afterwards.
            Tuple<Document, bool> dd_releaseDoc = CadDocUtil.FindOpenDocFileOrOpenInvisible(this.ThisApp, factoryFile);
            Document iPartDocument = dd_releaseDoc.Item1;
            bool bReleaseFactoryDoc = dd_releaseDoc.Item2;
            if (iPartDocument == null)
            {
                iPartUtil.ThrowNotAPartFactoryError(factoryFile);
            }

            try
            {
                iPartFactory factory = iPartUtil.GetiPartFactory(iPartDocument);
                if (factory == null)
                {
                    iPartUtil.ThrowNotAPartFactoryError(factoryFile);
                }

                int row = 0;
                if (bDoFindRow)
                {
                    var rowChanger = new iPartRowChanger(iPartDocument, this.ThisApp)
                    {
                        Tolerance = this.TableSearchTolerance
                    };
                    object[] queryArgs = iPartQueryArgumentArray(rowSpec);
                    // An odd-length or non-array findRow gives null queryArgs and leaves row at 0.
                    // For example, {"Length", 10, "Dia"} fails the range check below with the
                    // row-not-found error.
                    if (queryArgs != null)
                    {
                        row = rowChanger._FindRow(string.Empty, false, queryArgs);
                    }
                }
                else
                {
                    row = (int)rowSpec;
                }

                // Rows are 1-based, so 0, which also stands for no match, and anything above
                // TableRows.Count are rejected.
                if (row <= 0 || row > factory.TableRows.Count)
                {
                    // For findRow the message shows the pairs joined by commas, for example
                    // "Length,10,Dia,2"; a row number is shown as is. The caller name is fixed
                    // text rather than VisibleCallerName.
                    iPartUtil.ThrowRowNotFound("Components.AddiPart",
                            bDoFindRow ? (object)string.Join(",", (object[])rowSpec) : rowSpec, factoryFile);
                }

                var matrix = GetMatrix(compAspects);
                bool createNew = true;

                var txn = TransactionUtil.StartTxn((Document)RootDoc, VisibleCallerName);
                try
                {
                    // When the existing occurrence already comes from this factory, matched by the
                    // factory documents' FullFileName, only its row is changed when it differs and
                    // it is moved if allowed. No member file is generated in that case.
                    if (occ != null && occ.IsiPartMember)
                    {
                        PartComponentDefinition def = occ.Definition as PartComponentDefinition;
                        if (def != null)
                        {
                            PartDocument partDoc = def.iPartMember.ParentFactory.Parent as PartDocument;
                            PartDocument factoryDoc = factory.Parent as PartDocument;
                            if (partDoc.FullFileName == factoryDoc.FullFileName)
                            {
                                // Same iPart factory!
                                if (def.iPartMember.Row.Index != row)
                                {
                                    occ.ChangeRowOfiPartMember(row);
                                }
                                ConditionallyApplyTransformation(occ, matrix);
                                createNew = false;
                            }
                        }
                    }

                    if (createNew)
                    {
                        // A member file for the row is generated from the factory. An existing
                        // occurrence from another file or factory is replaced with that member
                        // file from the factory's MemberCacheDir, and otherwise the member's
                        // definition is placed as a new occurrence.
                        iPartMember member = iPartUtil.GenerateiPartFileFromFactory(factory, row);
                        if (occ != null)
                        {
                            // Occurrence exists already
                            string newProxy = System.IO.Path.Combine(factory.MemberCacheDir, member.Name);
                            occ.Replace(newProxy, false);
                            ConditionallyApplyTransformation(occ, matrix);
                        }
                        else
                        {
                            // Create
                            occ = RootDoc.ComponentDefinition.Occurrences.AddByComponentDefinition(member.Parent, matrix);
                        }
                    }

                    SetName(occ, occName);
                    ApplyAspectsToOccurrence(occ, compAspects);

                    // tell the c# daemon that the component has been added, does a occurrence check / compile
                    m_managedAssembly.AssemblyManager.AddedOcc(occ);
                }
                catch
                {
                    TransactionUtil.AbortTxn(ref txn);
                    throw;
                }
                finally
                {
                    TransactionUtil.EndTxn(ref txn);
                }
            }
            finally
            {
                // Runs after the transaction has ended or aborted, so the factory document stays
                // open for the whole member generation.
                if (bReleaseFactoryDoc && iPartDocument != null)
                {
                    iPartDocument.ReleaseReference();
                }
            }
            return new ManagedComponentOccurrence(occ);
        }

        /// <summary>
        /// Both paths are normalized with GetFullPath before the comparison. If the occurrence's
        /// file descriptor cannot be read, the result is "different", which leads _Add to call
        /// Replace. The filename passed in carries no model-state suffix.
        /// </summary>
        private static bool FilenameIsDifferent(ComponentOccurrence occurrence, string filename)
        {
            filename = System.IO.Path.GetFullPath(filename);
            try
            {
                var fileDesc = occurrence.ReferencedFileDescriptor;
                string occFilename = System.IO.Path.GetFullPath(fileDesc.FullFileName);
                return !PathUtilities.PathsAreEqual(filename, occFilename);
            }
            catch { }
            return true;
        }

        /// <summary>
        /// The comparison ignores case. A failure reading ActiveModelState counts as different, so
        /// _Add attempts the assignment and any error surfaces there.
        /// </summary>
        private static bool ModelStateNameIsDifferent(ComponentOccurrence occurrence, string modelStateName)
        {
            try
            {
                return !string.Equals(occurrence.ActiveModelState, modelStateName, StringComparison.OrdinalIgnoreCase);
            }
            catch { }
            return true;
        }

        /// <summary>
        /// The Transformation is written only when it actually changes and CanMove allows it. A
        /// fully constrained occurrence therefore keeps its position, and the requested matrix is
        /// ignored without an error.
        /// </summary>
        private static void ConditionallyApplyTransformation(ComponentOccurrence occurrence, Matrix matrix)
        {
            if (!matrix.IsEqualTo(occurrence.Transformation)
                && CanMove(occurrence))
            {
                occurrence.Transformation = matrix;
            }
        }

        /// <summary>
        /// A grounded occurrence always counts as movable. Otherwise at least one remaining primary
        /// or secondary degree of freedom is needed; zero of both means constraints fix the
        /// occurrence.
        /// </summary>
        private static bool CanMove(ComponentOccurrence occurrence)
        {
            if (occurrence.Grounded)
            {
                return true;
            }
            int numberOfPrimaryFreesToMove;
            ObjectsEnumerator primaryDofs;
            int numberOfSecondaryFreesToMove;
            ObjectsEnumerator secondaryDofs;
            Point rotationCenter;
            occurrence.GetDegreesOfFreedom(out numberOfPrimaryFreesToMove, out primaryDofs,
                        out numberOfSecondaryFreesToMove, out secondaryDofs, out rotationCenter);
            return numberOfPrimaryFreesToMove != 0 || numberOfSecondaryFreesToMove != 0;
        }

        /// <summary>
        /// Method will return a array, reformatted from input
        /// rowSpec.
        /// Input array (rowSpec):  {  "Prop1", Value1, "Prop2", Value2, "Prop3", Value3,....}
        /// Reformatted array (returned): { "Prop1" , "=",  Value1,
        ///                                 "Prop2" , "=",  Value2,
        ///                                 "Prop3" , "=",  Value3, ...}
        /// </summary>
        /// <param name="rowSpec"></param>
        /// <returns>A array reformatet array (see description above).
        /// Null if input rowSpec is invalid.</returns>
        private static object[] iPartQueryArgumentArray(object rowSpec)
        {
            // Sizing example: 4 inputs give 4 + 4/2 = 6 slots, with "=" written before every
            // odd-index value. An empty array is even, so it yields an empty query rather than
            // null.
            object[] values = rowSpec as object[];
            if (values != null)
            {
                if (values.Length % 2 == 0) //even number should be property followed by value
                {
                    object[] queryArgs = new object[values.Length + (values.Length / 2)];
                    int index = 0;
                    for (int i = 0; i < values.Length; ++i)
                    {
                        if (i % 2 == 1)
                        {
                            queryArgs[index++] = "=";  // insert "=" between property and value
                        }
                        queryArgs[index++] = values[i];
                    }
                    return queryArgs;
                }
            }
            return null;
        }

        /// <summary>
        /// Acts only for document rules that have no language set yet. It takes the language from
        /// the document's rule settings and assigns it through the property, which also updates the
        /// application's ContentCenter. For external rules, and whenever a language is already set,
        /// nothing changes.
        /// </summary>
        void EnsureContentCenterLanguage()
        {
            if (string.IsNullOrEmpty(ContentCenterLanguage)
                && this.m_managedAssembly.RuleIsExternal == false)
            {
                string lang = (this.m_managedAssembly.RuleIsExternal == false) ?
                                    DocumentRuleListUtil.RuleLanguage((Document)this.RootDoc, ThisApp, false) :
                                    ContentCenterProvider.GetLanguage(ThisApp);
                if (lang != null && ContentCenterLanguage != lang)
                {
                    ContentCenterLanguage = lang;
                }
            }
        }

        #endregion Private methods
    }

    /// <summary>
    /// Internal enumerator class
    /// </summary>
    class ManagedComponentsEnumerator : IEnumerator<ManagedComponentOccurrence>
    {
        /// <summary>
        /// The occurrence collection is captured once. Count and items are read from it live on
        /// each MoveNext and Current.
        /// </summary>
        readonly ComponentOccurrences _occurrences;
        /// <summary>
        /// Starts at 0 before the first MoveNext. MoveNext increments it before Current reads,
        /// which matches the 1-based Inventor collection: with 2 occurrences, Current reads items 1
        /// and 2, and the third MoveNext returns false.
        /// </summary>
        int index;

        internal ManagedComponentsEnumerator(AssemblyDocument assemblyDocument)
        {
            _occurrences = assemblyDocument.ComponentDefinition.Occurrences;
        }

        public ManagedComponentOccurrence Current
        {
            // Each read wraps the occurrence in a new ManagedComponentOccurrence object.
            get { return new ManagedComponentOccurrence(_occurrences[index]); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            if (index < _occurrences.Count)
            {
                index++;
                return true;
            }
            return false;
        }

        public void Reset()
        {
            // Setting the index back to 0 puts the enumerator before the first item again, so the
            // next MoveNext starts over at item 1.
            index = 0;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Wraps either a plain assembly constraint or an iMate result so that rule code can switch it
    /// on and off through IsActive.
    /// </summary>
    class ManagedConstraint : IManagedConstraint
    {
        public ManagedConstraint(AssemblyConstraint constraint)
        {
            this.Constraint = constraint;
            this.iMateResult = null;
        }

        public ManagedConstraint(iMateResult mateResult)
        {
            var cons = mateResult.Constraints;
            // Constraint is set only when the iMate result produced exactly one constraint, read
            // at index 1 of the 1-based collection. With zero or several it stays null.
            this.Constraint = (cons.Count == 1) ? cons[1] : null;
            this.iMateResult = mateResult;
        }

        public AssemblyConstraint Constraint { get; private set; }
        public iMateResult iMateResult { get; private set; }

        /// <summary>
        /// The getter reads suppression from the iMate result when there is one, and otherwise from
        /// the plain constraint. Active means not suppressed.
        /// </summary>
        public bool IsActive
        {
            get
            {
                if (iMateResult == null)
                {
                    return !this.Constraint.Suppressed;
                }

                return !iMateResult.Suppressed;
            }
            set
            {
                // The setter writes to Constraint whenever it is non-null, which includes an iMate
                // result holding exactly one constraint. Only when Constraint is null does it
                // write to the iMate result.
                if (Constraint != null)
                {
                    this.Constraint.Suppressed = !value;
                }
                else
                {
                    iMateResult.Suppressed = !value;
                }
            }
        }

    }
}
