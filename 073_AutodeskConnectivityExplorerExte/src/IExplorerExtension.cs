using System;
using System.Collections.Generic;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	#region IExplorerExtension
	/// <summary>User-implemented interface for Vault Professional Explorer extensions.</summary>
	[CLSCompliant(false)]
	public interface IExplorerExtension
	{
		/// <summary>Invoked when Explorer wants to retrieve CommandSites provided by an IExplorerExtension implementation.</summary>
		/// <remarks>Each item in the list will be visible in the menus or toolbars that were set in the CommandSite.Location property.
		/// The content of each menu or toolbar will be drawn from a list of related menu or toolbar items, called CommandItems.
		/// </remarks>
		IEnumerable<CommandSite> CommandSites();

		/// <summary>Invoked when Explorer wants to retrieve DetailPaneTabs provided by an IExplorerExtension implementation.</summary>
		/// <remarks>Each item in the list will be visible in the detail pane.</remarks>
		IEnumerable<DetailPaneTab> DetailTabs();

		/// <summary>Invoked when Explorer wants to retrieve DockPanels provided by an IExplorerExtension implementation.</summary>
		/// <remarks>Each item in the list will be visible in the View Menu.</remarks>
		IEnumerable<DockPanel> DockPanels();

        /// <summary>
        /// A list of custom entity handlers.
        /// </summary>
        IEnumerable<CustomEntityHandler> CustomEntityHandlers();


        /// <summary>
        /// Allow Explorer extensions to hide commands from other Explorer extensions and from Explorer. 
        /// </summary>
        IEnumerable<string> HiddenCommands();

        /// <summary>Invoked once when the extension is first created and loaded.</summary>
        /// <param name = "application">An object representing the host application.</param>
        void OnStartup(IApplication application);

		/// <summary>Invoked when an extension is unloaded.</summary>
		/// <param name = "application">An object representing the host application.</param>
		/// <remarks>This message will be sent when an extension is no longer being used by Vault Explorer.</remarks>
		void OnShutdown(IApplication application);

		/// <summary>Invoked when Explorer's connection to the Vault data store is created.</summary>
		/// <param name = "application">An object representing the host application.</param>
		/// <remarks>Extensions should use this message to prepare for data store interaction.</remarks>
		void OnLogOn(IApplication application);

		/// <summary>Invoked when Explorer's connection to the Vault data store is closed.</summary>
		/// <param name = "application">An object representing the host application.</param>
		/// <remarks>Extensions should use this message to detect that the extension should no longer interact withe the currently active data store.</remarks>
		void OnLogOff(IApplication application);

	}
	#endregion IExplorerExtension
}
