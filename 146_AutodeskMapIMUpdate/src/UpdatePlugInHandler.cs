using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;
using Autodesk.Map.IM.Data.Util;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Update
{
    /// <summary>
    /// Finds the document-structure update plug-ins (the tbp plug-ins of type
    /// <see cref="PlugInType.DocumentStructureUpdatePlugIn"/> and the XML data models that plug-ins
    /// name while they load) and runs their updates on one document.
    /// </summary>
    public class UpdatePlugInHandler : IDisposable
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(UpdatePlugInHandler));

        private readonly TBConnection connection;
        private readonly Workspace workspace;
        private List<DocumentStructureUpdatePlugIn> allStructureUpdatePlugIns;

        public UpdatePlugInHandler([NotNull] TBConnection connection, [CanBeNull] Workspace workspace)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            this.connection = connection;
            this.workspace = workspace;
        }

        /// <summary>
        /// Raised after the tbp plug-ins are created and initialised; handlers add the XML data-model
        /// files (genx) that are loaded as update plug-ins too.
        /// </summary>
        public static event EventHandler<LoadingXmlBasedUpdatePlugInsEventArgs> LoadingXmlBasedUpdatePlugIns;

        /// <summary>
        /// Gets every update plug-in found for the document of this handler.
        /// </summary>
        [NotNull]
        public List<DocumentStructureUpdatePlugIn> AllStructureUpdatePlugIns
        {
            get
            {
                if (allStructureUpdatePlugIns == null)
                {
                    allStructureUpdatePlugIns = GetUpdatePlugIns(connection, workspace?.ID ?? Guid.Empty, new CommonNodeHelper(), null, null).ToList();
                }
                return allStructureUpdatePlugIns;
            }
        }

        /// <summary>
        /// Gets the connection of the document whose updates this handler runs.
        /// </summary>
        [NotNull]
        public TBConnection Connection => connection;

        /// <summary>
        /// Gets whether a plug-in that the document uses has a newer version than the document holds.
        /// </summary>
        public bool HasOpenUpdates => GetOpenPlugIns().Any();

        /// <summary>
        /// Runs the open updates in dependency order, without asking and without showing progress.
        /// </summary>
        public void PerformUpdateSilently()
        {
            foreach (var plugIn in CleanPlugIns(GetOpenPlugIns()))
            {
                plugIn.UpdateDocumentStructure(new DummyStatusDisplay());
            }
        }

        /// <summary>
        /// Runs the open updates in dependency order on <paramref name="status"/>, telling
        /// <paramref name="beforePlugInUpdateStarted"/> of each plug-in (its name) before it starts and
        /// <paramref name="beforeVersionUpdating"/> of each version step.
        /// </summary>
        public void PerformUpdate([NotNull] IStatusDisplay status,
            [CanBeNull] EventHandler<DocumentStructureUpdatePlugIn.UpdateVersionEventArgs> beforeVersionUpdating,
            [CanBeNull] EventHandler<BeforePlugInUpdateStartedEventArgs> beforePlugInUpdateStarted)
        {
            foreach (var plugIn in CleanPlugIns(GetOpenPlugIns()))
            {
                beforePlugInUpdateStarted?.Invoke(plugIn, new BeforePlugInUpdateStartedEventArgs(plugIn.ToString()));
                if (beforeVersionUpdating != null)
                    plugIn.BeforeVersionUpdating += beforeVersionUpdating;
                try
                {
                    plugIn.UpdateDocumentStructure(status);
                }
                finally
                {
                    if (beforeVersionUpdating != null)
                        plugIn.BeforeVersionUpdating -= beforeVersionUpdating;
                }
            }
        }

        /// <summary>
        /// Applies the versions of an XML data model to the document.
        /// </summary>
        public void RunUpdates([NotNull] VersionGraph versionGraph)
        {
            RunUpdates(versionGraph, null);
        }

        /// <summary>
        /// Applies the versions of an XML data model to the document, its texts read from
        /// <paramref name="resourceManager"/>.
        /// </summary>
        public void RunUpdates([NotNull] VersionGraph versionGraph, [CanBeNull] ResourceManager resourceManager)
        {
            using (var plugIn = new XmlBasedUpdateWrapperPlugIn(versionGraph, resourceManager))
            {
                plugIn.TBConnection = connection;
                plugIn.Init();
                plugIn.UpdateDocumentStructure(new DummyStatusDisplay());
            }
        }

        [NotNull]
        private IEnumerable<DocumentStructureUpdatePlugIn> GetOpenPlugIns()
        {
            return AllStructureUpdatePlugIns.Where(p =>
                p.DataModelCode != null
                && connection.DataModelCodes.ContainsKey(p.DataModelCode)
                && p.IsModuleAvailable(connection.Identifier)
                && p.GetLatestVersion() is VersionNumber latest
                && latest > p.GetCurrentVersion());
        }

        /// <summary>
        /// Gets the update plug-ins that no document is assigned to.
        /// </summary>
        [NotNull]
        public static IEnumerable<DocumentStructureUpdatePlugIn> GetUpdatePlugIns(
            [CanBeNull] Func<DocumentStructureUpdatePlugIn, bool> filter,
            [CanBeNull] Func<PlugInCreationFailedException, bool> creationFailed)
        {
            return GetUpdatePlugIns(null, Guid.Empty, null, filter, creationFailed);
        }

        /// <summary>
        /// Creates and initialises the update plug-ins of the tbp files for the running program that the
        /// workspace has not switched off, then the XML data models named while they load.
        /// </summary>
        /// <param name="connection">The document the plug-ins are assigned to; may be <c>null</c>.</param>
        /// <param name="workspaceId">The workspace; <see cref="Guid.Empty"/> for none.</param>
        /// <param name="commonNodeHelper">Given to each plug-in; may be <c>null</c>.</param>
        /// <param name="filter">Keeps a plug-in when it answers <c>true</c>; others are disposed. May be <c>null</c>.</param>
        /// <param name="creationFailed">Told of a plug-in that cannot be created; <c>false</c> stops
        /// with that exception. When <c>null</c>, the plug-in is logged and skipped.</param>
        [NotNull]
        public static IEnumerable<DocumentStructureUpdatePlugIn> GetUpdatePlugIns(
            [CanBeNull] TBConnection connection,
            Guid workspaceId,
            [CanBeNull] CommonNodeHelper commonNodeHelper,
            [CanBeNull] Func<DocumentStructureUpdatePlugIn, bool> filter,
            [CanBeNull] Func<PlugInCreationFailedException, bool> creationFailed)
        {
            var plugIns = new List<DocumentStructureUpdatePlugIn>();

            var handler = new Handler(connection, workspaceId);
            handler.LoadPlugIns(PlugInType.DocumentStructureUpdatePlugIn.ToString());
            foreach (var definition in handler.LoadedPlugIns)
            {
                try
                {
                    var plugIn = definition.CreateInstance() as DocumentStructureUpdatePlugIn;
                    if (plugIn == null)
                        throw new InvalidCastException(string.Format(CultureInfo.InvariantCulture,
                            "{0} is no {1}.", definition.FullName, typeof(DocumentStructureUpdatePlugIn).FullName));
                    plugIns.Add(Prepare(plugIn, connection, commonNodeHelper));
                }
                catch (System.Exception ex) when (!(ex is PlugInCreationFailedException))
                {
                    var failed = new PlugInCreationFailedException(definition.FullName, ex);
                    if (creationFailed == null)
                        logger.Error(failed.Message, ex);
                    else if (!creationFailed(failed))
                        throw failed;
                }
            }

            var args = new LoadingXmlBasedUpdatePlugInsEventArgs(connection);
            LoadingXmlBasedUpdatePlugIns?.Invoke(null, args);
            foreach (var fileName in args.ThirdPartyGenxFileNames.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    IDataModelInfo dataModelInfo;
                    if (!VersionGraph.TryLoadSimple(fileName, out dataModelInfo) || dataModelInfo == null)
                        throw new InvalidXmlDataModelException(fileName);
                    plugIns.Add(Prepare(new FileXMLDocumentStructureUpdatePlugIn(dataModelInfo, fileName), connection, commonNodeHelper));
                }
                catch (System.Exception ex) when (!(ex is PlugInCreationFailedException))
                {
                    var failed = new PlugInCreationFailedException(fileName, ex);
                    if (creationFailed == null)
                        logger.Error(failed.Message, ex);
                    else if (!creationFailed(failed))
                        throw failed;
                }
            }

            if (filter == null)
                return plugIns;

            var result = new List<DocumentStructureUpdatePlugIn>();
            foreach (var plugIn in plugIns)
            {
                if (filter(plugIn))
                    result.Add(plugIn);
                else
                    plugIn.Dispose();
            }
            return result;
        }

        [NotNull]
        private static DocumentStructureUpdatePlugIn Prepare([NotNull] DocumentStructureUpdatePlugIn plugIn,
            [CanBeNull] TBConnection connection, [CanBeNull] CommonNodeHelper commonNodeHelper)
        {
            if (connection != null)
                plugIn.TBConnection = connection;
            if (commonNodeHelper != null)
                plugIn.CommonNodeHelper = commonNodeHelper;
            plugIn.Init();
            return plugIn;
        }

        /// <summary>
        /// Keeps the first plug-in of each data-model code and orders the plug-ins so that one runs
        /// after the data models it requires.
        /// </summary>
        [NotNull]
        public static IEnumerable<DocumentStructureUpdatePlugIn> CleanPlugIns([NotNull] IEnumerable<DocumentStructureUpdatePlugIn> plugIns)
        {
            if (plugIns == null) throw new ArgumentNullException(nameof(plugIns));

            var codes = new HashSet<DMCodeNumber>();
            var distinct = new List<DocumentStructureUpdatePlugIn>();
            foreach (var plugIn in plugIns)
            {
                if (plugIn.DataModelCode != null && !codes.Add(plugIn.DataModelCode))
                {
                    logger.WarnFormat("More than one data model found with data model code = {0}", plugIn.DataModelCode);
                    continue;
                }
                distinct.Add(plugIn);
            }
            return distinct.Order().ToList();
        }

        public void Dispose()
        {
            if (allStructureUpdatePlugIns == null)
                return;
            foreach (var plugIn in allStructureUpdatePlugIns)
                plugIn.Dispose();
            allStructureUpdatePlugIns = null;
        }

        /// <summary>
        /// Runs the versions of one XML data model that no plug-in assembly holds.
        /// </summary>
        public class XmlBasedUpdateWrapperPlugIn : XmlBasedDocumentStructureUpdatePlugIn
        {
            private readonly ResourceManager resourceManager;

            public XmlBasedUpdateWrapperPlugIn([NotNull] VersionGraph versionGraph, [CanBeNull] ResourceManager resourceManager)
                : base(versionGraph)
            {
                this.resourceManager = resourceManager;
            }

            protected override ResourceManager GetDataModelResourceManager(out CultureInfo resourceCulture)
            {
                if (resourceManager == null)
                    return base.GetDataModelResourceManager(out resourceCulture);
                resourceCulture = null;
                return resourceManager;
            }
        }
    }
}
