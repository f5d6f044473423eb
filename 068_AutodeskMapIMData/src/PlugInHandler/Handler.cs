using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.PlugInHandler
{
    /// <summary>
    /// Finds the plug-ins of named types in the tbp files (<see cref="TbpFile.GetTbpFiles()"/>) that
    /// the running program may load and that are switched on for a workspace.
    /// </summary>
    public class Handler
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(Handler));

        private readonly TBConnection connection;
        private readonly Guid workspaceId;
        private readonly List<PlugIn> loadedPlugIns = new List<PlugIn>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Handler"/> class.
        /// </summary>
        /// <param name="connection">The connection whose workspace licences say which plug-ins are
        /// switched on.</param>
        /// <param name="workspaceId">The workspace to check the plug-ins' availability for;
        /// with <see cref="Guid.Empty"/> every plug-in is available.</param>
        public Handler(TBConnection connection, Guid workspaceId)
        {
            this.connection = connection;
            this.workspaceId = workspaceId;
        }

        /// <summary>
        /// The target of the running program, from <see cref="ProductInfo.CurrentlyRunning"/>.
        /// </summary>
        public static PlugInTarget CurrentlyRunningPlugInTarget
        {
            get
            {
                switch (ProductInfo.CurrentlyRunning)
                {
                    case Product.Batch:
                        return PlugInTarget.Batch;
                    case Product.Client:
                        return PlugInTarget.Client;
                    case Product.ClientStandalone:
                        return PlugInTarget.Standalone;
                    case Product.Admin:
                    case Product.ServerAdmin:
                    case Product.SecurityAdmin:
                        return PlugInTarget.Admin;
                    case Product.Web:
                        return PlugInTarget.Web;
                    default:
                        return PlugInTarget.Unknown;
                }
            }
        }

        /// <summary>
        /// The plug-ins found so far; those of one <see cref="LoadPlugIns"/> call by priority.
        /// </summary>
        [NotNull]
        public ICollection<PlugIn> LoadedPlugIns
        {
            get { return new ReadOnlyCollection<PlugIn>(loadedPlugIns); }
        }

        /// <summary>
        /// Adds the plug-ins of the given types to <see cref="LoadedPlugIns"/>. A tbp file that
        /// cannot be read is logged and skipped; the plug-ins' assemblies are not loaded here.
        /// </summary>
        /// <param name="plugInTypeNames">The Type attributes of the plug-ins, e.g. "FeatureRulePlugIn".</param>
        public void LoadPlugIns([NotNull] params string[] plugInTypeNames)
        {
            if (plugInTypeNames == null)
            {
                throw new ArgumentNullException("plugInTypeNames");
            }
            var found = new List<PlugIn>();
            foreach (var file in TbpFile.GetTbpFiles())
            {
                try
                {
                    foreach (var typeName in plugInTypeNames)
                    {
                        foreach (var definition in file.GetPlugInDefinitions(typeName, true))
                        {
                            if (!loadedPlugIns.Any(p => p.Definition == definition))
                            {
                                found.Add(new PlugIn(definition));
                            }
                        }
                    }
                }
                catch (InvalidTbpFileException ex)
                {
                    logger.Error(string.Format("The plug-in file '{0}' is skipped.", file.File.FullName), ex);
                }
            }
            var switchedOff = GetSwitchedOffLicenseKeys();
            foreach (var plugIn in found.OrderBy(p => p.Definition.Priority))
            {
                var key = plugIn.LicenseKey;
                if (!string.IsNullOrEmpty(key) && switchedOff.Contains(key.Trim().ToUpperInvariant()))
                {
                    logger.InfoFormat("{0} is switched off for workspace {1}.", plugIn.FullName, workspaceId);
                    continue;
                }
                loadedPlugIns.Add(plugIn);
            }
        }

        /// <summary>
        /// The licence keys the administrator switched off for the workspace (TB_WORKSPACE_LICENSE);
        /// a key with no row there is on. Only enterprise databases keep such rows.
        /// </summary>
        [NotNull]
        private HashSet<string> GetSwitchedOffLicenseKeys()
        {
            var keys = new HashSet<string>(StringComparer.Ordinal);
            if (workspaceId == Guid.Empty || !connection.Identifier.EnterpriseMode)
            {
                return keys;
            }
            foreach (WorkspaceLicense license in new WorkspaceLicenses(connection))
            {
                Guid id;
                if (!license.Active && !string.IsNullOrEmpty(license.Key)
                    && Guid.TryParse(license.WorkspaceId, out id) && id == workspaceId)
                {
                    keys.Add(license.Key.Trim().ToUpperInvariant());
                }
            }
            return keys;
        }
    }
}
