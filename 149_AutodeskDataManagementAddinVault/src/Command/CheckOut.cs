/*
 * Defines the check-out command, which supplies themed icons and a status-bar message and hands
 * the real work to the check-out workflow action. Run binds a CheckOutDataProvider to the vault
 * data controller for the call and attaches it to the execution parameters, so the workflow reads
 * its data and options through that provider.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.Command;
using Autodesk.DataManagement.Addin.Vault.Configuration;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.DataManagement.Addin.Framework.Core;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Enumeration;
using Autodesk.DataManagement.Addin.Framework.Tracer;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    class CheckOut : Impl
    {
        public CheckOut(Options options) :
            base(Id.CheckOut, Resource.CmdCheckOutName, Resource.CmdCheckOutTooltip, Resource.CmdCheckOutTooltipEx, options, null, null)
        {
            // The small and big icon tables each map the Default, Light and Dark themes to an
            // icon, so a lookup by any of these three themes finds an entry.
            m_smallIcons = new Dictionary<UITheme, Icon>();
            m_smallIcons.Add(UITheme.Default, Resource.CheckOut16);
            m_smallIcons.Add(UITheme.Light, LightThemeResources.CheckOut16);
            m_smallIcons.Add(UITheme.Dark, DarkThemeResources.CheckOut16);

            m_bigIcons = new Dictionary<UITheme, Icon>();
            m_bigIcons.Add(UITheme.Default, Resource.CheckOut32);
            m_bigIcons.Add(UITheme.Light, LightThemeResources.CheckOut32);
            m_bigIcons.Add(UITheme.Dark, DarkThemeResources.CheckOut32);

            StatusMessage = Resource.StatusBarCheckOutMsg;
        }

        protected override bool LoginBeforeExecute
        {
            get { return true; }
        }

        protected override Result Run(ExecutionParam param)
        {
            var action = new Autodesk.DataManagement.Addin.Workflow.CheckOut();
            var provider = new CheckOutDataProvider() {DataController = GetVaultDataController(param)};
            // The provider has to be set on param before Execute, because the action receives
            // nothing but param.
            param.DataProvider = provider;
            return action.Execute(param);
        }

        public override void RegisterIVPrompts(DataController ctrl)
        {
            // Registration is delegated to the provider's static methods, and the controller
            // argument is not used; UnregisterIVPrompts mirrors this.
            CheckOutDataProvider.RegisterIVPrompts();
        }

        public override void UnregisterIVPrompts(DataController ctrl)
        {
            CheckOutDataProvider.UnregisterIVPrompts();
        }
    }
}
