/*
 * A check-out command that narrows the target files to those that exist, gives each a DownloadSpec
 * with the check-out action, and runs the GetCheckOut workflow on them. Revert and Quick are read
 * during Run, so they must be set before it. Quick mode leaves versions unset and turns off result
 * reporting and interaction; otherwise each spec is pinned to the latest remote version and may
 * overwrite an older local copy.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault.Configuration;
using Autodesk.DataManagement.Addin.Vault.Criteria;
using Autodesk.DataManagement.Addin.Vault.Interface;
using Autodesk.DataManagement.Addin.Vault.Widget;
using Autodesk.DataManagement.Addin.Vault.Workflow;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    public class VdfCheckOut : Impl
    {
        public VdfCheckOut(Options options = null)
            : base(Id.CheckOut, Resource.CmdCheckOutName, Resource.CmdCheckOutTooltip, Resource.CmdCheckOutTooltipEx, options)
        {
            m_smallIcons = new System.Collections.Generic.Dictionary<UITheme, System.Drawing.Icon>();
            m_smallIcons.Add(UITheme.Default, Resource.CheckOut16);
            m_smallIcons.Add(UITheme.Light, LightThemeResources.CheckOut16);
            m_smallIcons.Add(UITheme.Dark, DarkThemeResources.CheckOut16);

            m_bigIcons = new System.Collections.Generic.Dictionary<UITheme, System.Drawing.Icon>();
            m_bigIcons.Add(UITheme.Default, Resource.CheckOut32);
            m_bigIcons.Add(UITheme.Light, LightThemeResources.CheckOut32);
            m_bigIcons.Add(UITheme.Dark, DarkThemeResources.CheckOut32);
        }

        protected override Result Run(ExecutionParam param)
        {
            var files = GetTargetFiles(param);
            // No targets, or an empty list, ends the command with a failed result before any
            // controller work.
            if (files == null || files.Count == 0)
                return new Result(false);
            var controller = GetVaultDataController(param);
            // only check out existing files; in quick mode without revert, only those at the latest version
            var statusList = controller.GetFileStatus(files);
            var reservable = new List<IFile>();
            foreach (var status in statusList)
            {
                if (status.Exists)
                {
                    // Quick true and Revert false keeps only files whose local copy is the latest;
                    // with Quick false or Revert true every existing file is kept. The cast is
                    // reached only in that first case.
                    if (Revert || !Quick || (status as FileInfo).Vault.LocalIsLatestVersion)
                    {
                        reservable.Add(status.File);
                    }
                }
            }
            // If every file was filtered out, the command fails instead of running an empty
            // check-out.
            if (reservable.Count == 0)
                return new Result(false);
            var getCheckOutOp = new GetCheckOut();
            var dataProvider = new DownloadDataProvider
            {
                DataController = controller,
                Options = new DownloadOptions
                {
                    DefaultAction = Operations.CheckOut
                }
            };
            var specs = new List<DownloadSpec>();
            foreach (var file in reservable)
            {
                var spec = new DownloadSpec
                {
                    File = file,
                    Action = Operations.CheckOut
                };
                // Outside quick mode each file's status is fetched again to pin the spec to the
                // latest version in its folder, and OverwriteOlder is added so an older local copy
                // may be replaced.
                if(!Quick)
                {
                    var info = controller.GetFileStatus(file) as FileInfo;
                    spec.Version = new RemoteFileVersion(info.Vault.LatestVersion, info.Vault.Folder);
                    spec.Action |= Operations.OverwriteOlder;
                }
                specs.Add(spec);
            }
            dataProvider.Files = specs;
            param.DataProvider = dataProvider;
            // Quick mode suppresses the result report and any prompts.
            if (Quick)
            {
                param.ReportResult = false;
                param.Interactive = false;
            }
            return getCheckOutOp.Execute(param);
        }

        /// <summary>
        /// Both flags default to false, which gives the full, interactive check-out.
        /// </summary>
        public bool Revert { get; set; }
        public bool Quick { get; set; }
    }
}
