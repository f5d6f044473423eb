using System;

namespace Autodesk.Takeoff.Common.Events
{
	/// <summary>
	/// Base of the event managers; Suspended is exposed so firing can be paused.
	/// </summary>
	public interface IEventNotifier
	{
		bool Suspended { get; set; }

        /// <summary>
        /// Fire an event of the given name, with the given arguments.
        /// </summary>
        /// <typeparam name="T">Type of event args to pass to event handlers</typeparam>
        /// <param name="eventType">Name of event</param>
        /// <param name="e">Event args</param>
        void Notify<T>(string eventType, T e) where T : EventArgs;
	}
}
