using System;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Interfaces
{
	/// <summary>
	/// The events of a document that its fly-ins (Desktop.DocumentFlyIn) raise again to their own
	/// handlers.
	/// </summary>
	public interface IDocumentEvents
	{
        event EventHandler PreLoad;

        event EventHandler Load;

        event EventHandler Unload;

        event MenusEventHandler InitMenus;

        event ToolBarsEventHandler InitToolBars;

        event EventHandler InitComplete;

        event InfoEventHandler Info;

        event EventHandler Activated;

        event EventHandler DeActivated;

        event EventHandler MetatableCleanUp;
	}
}
