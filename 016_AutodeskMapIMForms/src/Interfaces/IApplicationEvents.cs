using System;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Interfaces
{
	/// <summary>
	/// The events of an application that its plug-ins and fly-ins (ApplicationPlugIn,
	/// Desktop.ApplicationFlyIn) raise again to their own handlers.
	/// </summary>
	public interface IApplicationEvents
	{
        event EventHandler PreLoad;

        event EventHandler Load;

        event EventHandler Unload;

        event MenusEventHandler InitMenus;

        event ToolBarsEventHandler InitToolBars;

        event EventHandler InitComplete;

        event WebPageLoadEventHandler ExternalWebCall;
	}
}
