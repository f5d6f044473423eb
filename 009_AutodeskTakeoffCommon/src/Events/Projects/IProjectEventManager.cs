/*
 * Declares project life-cycle events on top of IEventNotifier. PasswordChanging, Loading, Saving
 * and Closing take cancel-named argument types, while the after-events and Dirtying take plain
 * project args.
 */
using System;

namespace Autodesk.Takeoff.Common.Events.Projects
{
	public interface IProjectEventManager : IEventNotifier
	{
        event EventHandler<PasswordCancelEventArgs> PasswordChanging;
        event EventHandler<PasswordEventArgs> PasswordChanged;
        event EventHandler<ProjectCancelEventArgs> Loading;
        event EventHandler<ProjectEventArgs> Loaded;
        event EventHandler<ProjectCancelEventArgs> Saving;
        event EventHandler<ProjectSavedEventArgs> Saved;
        event EventHandler<ProjectCancelEventArgs> Closing;
        event EventHandler<ProjectEventArgs> Closed;
        event EventHandler<ProjectEventArgs> Dirtying;
        event EventHandler<EventArgs> CurrencyFormatChanged;
	}
}
