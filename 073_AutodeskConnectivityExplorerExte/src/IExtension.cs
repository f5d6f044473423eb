/*
 * Declares what an extension supplies (command sites, detail tabs, hidden command strings) and the
 * startup, shutdown, log-on and log-off callbacks it receives.
 */
using System.Collections.Generic;
namespace Autodesk.Connectivity.Explorer.Extensibility
{
	public interface IExtension
	{
		IEnumerable<CommandSite> CommandSites();
		IEnumerable<DetailPaneTab> DetailTabs();
		IEnumerable<string> HiddenCommands();
		void OnStartup(IApplication application);
		void OnShutdown(IApplication application);
		void OnLogOn(IApplication application);
		void OnLogOff(IApplication application);
	}
}
