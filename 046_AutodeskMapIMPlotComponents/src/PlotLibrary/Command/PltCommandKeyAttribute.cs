using System;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// Only one key per command class is allowed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class PltCommandKeyAttribute : Attribute
    {
        /// <summary>
        /// A unique key representing the type of command.
        /// </summary>
        public string CommandKey { get; set; }
    }
}
