/*
 * A command that fetches the newest versions of the selected files through the shared Download
 * base. The constructor registers a small and a large icon for each UI theme and a second name
 * used when the command is pinned to a task. GetDataProvider builds a RefreshDataProvider asked
 * for latest versions, and only primary files are included, without associated ones.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault.Configuration;
using Autodesk.DataManagement.Addin.Vault.Context;
using Autodesk.DataManagement.Addin.Vault.Criteria;
using Autodesk.DataManagement.Addin.Vault.Factory;
using Autodesk.DataManagement.Addin.Vault.Interface;
using Autodesk.DataManagement.Addin.Vault.Workflow;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    internal class GetLatest : Download
    {
        public GetLatest(Options options)
            : base(Id.GetLatest, Resource.CmdRefreshName, Resource.CmdRefreshTooltip, Resource.CmdRefreshTooltipEx, options)
        {
            // Icons are keyed by theme so the base can pick the set for Default, Light or Dark.
            m_smallIcons = new System.Collections.Generic.Dictionary<UITheme, System.Drawing.Icon>();
            m_smallIcons.Add(UITheme.Default, Resource.RefreshFiles16);
            m_smallIcons.Add(UITheme.Light, LightThemeResources.RefreshFiles16);
            m_smallIcons.Add(UITheme.Dark, DarkThemeResources.RefreshFiles16);

            m_bigIcons = new System.Collections.Generic.Dictionary<UITheme, System.Drawing.Icon>();
            m_bigIcons.Add(UITheme.Default, Resource.RefreshFiles32);
            m_bigIcons.Add(UITheme.Light, LightThemeResources.RefreshFiles32);
            m_bigIcons.Add(UITheme.Dark, DarkThemeResources.RefreshFiles32);
            // must set the alternative icon/name for Pin to Task
            AlternativeName = Resource.CmdRefreshAlternativeName;
        }

        protected override DownloadDataProvider GetDataProvider(DataController vaultDataCtrl, IList<IFile> files)
        {
            // The true argument makes every spec target the latest version instead of the
            // consumable one; the fresh default options keep Deserialize from replacing them.
            return new RefreshDataProvider(vaultDataCtrl, files, true)
            {
                Options = new DownloadOptions()
            };
        }

        protected override AssociationOptions IncludeAssociatedFiles
        {
            // Associated files are left out, so only the selected files are downloaded.
            get { return AssociationOptions.PrimaryOnly; }
        }
    }
}
