/*
 * Carries an executed plot command to event handlers, exposing it through a read-only property
 * that is set once in the constructor.
 */
using System;

using Autodesk.Map.IM.Plot.Components.PlotLibrary.Command;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary
{
    public class CommandExecutedEventArgs : EventArgs
    {
        private IPltCommand command;
        public CommandExecutedEventArgs(IPltCommand command)
        {
            // Stored as given, with no null check.
            this.command = command;
        }

        public IPltCommand Command
        {
            get {return this.command;}
        }
    }
}
