/*
 * A command that fetches selected files through the shared Download base, using a
 * GetRevisionDataProvider. The constructor registers a small and a large icon for each UI theme
 * and a second name for pinning to a task. Unlike GetLatest, the provider gets no data controller
 * and sets no version, and only primary files are included.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault.Configuration;
using Autodesk.DataManagement.Addin.Vault.Criteria;
using Autodesk.DataManagement.Addin.Vault.Interface;
using Autodesk.DataManagement.Addin.Vault.Workflow;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    internal class GetRevision : Download
    {
        public GetRevision(Options options)
            : base(Id.GetRevision, Resource.CmdGetRevisionName, Resource.CmdGetRevisionTooltip, Resource.CmdGetRevisionTooltipEx, options)
        {
            m_smallIcons = new System.Collections.Generic.Dictionary<UITheme, System.Drawing.Icon>();
            m_smallIcons.Add(UITheme.Default, Resource.GetRevision16);
            m_smallIcons.Add(UITheme.Light, LightThemeResources.GetRevision16);
            m_smallIcons.Add(UITheme.Dark, DarkThemeResources.GetRevision16);

            m_bigIcons = new System.Collections.Generic.Dictionary<UITheme, System.Drawing.Icon>();
            m_bigIcons.Add(UITheme.Default, Resource.GetRevision32);
            m_bigIcons.Add(UITheme.Light, LightThemeResources.GetRevision32);
            m_bigIcons.Add(UITheme.Dark, DarkThemeResources.GetRevision32);
            // must set the alternative icon/name for Pin to Task
            AlternativeName = Resource.CmdGetRevisionAlternativeName;
        }

        protected override DownloadDataProvider GetDataProvider(DataController vaultDataCtrl, IList<IFile> files)
        {
            // The controller argument is not passed on; the specs carry files only, with default
            // options that Deserialize will not replace.
            return new GetRevisionDataProvider(files)
            {
                Options = new DownloadOptions()
            };
        }

        protected override AssociationOptions IncludeAssociatedFiles
        {
            get { return AssociationOptions.PrimaryOnly; }
        }
    }
}
