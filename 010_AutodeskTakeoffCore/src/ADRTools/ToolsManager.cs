using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.ADRTools
{
    /// <summary>
    /// Keeps the active tool's identify and passes the tools' toolbar formats and initializing
    /// notices on to the observers of IToolsManager (mainly the tool palette).
    /// </summary>
    internal class ToolsManager : IToolsManager
    {
        private string mActiveTool;

        public event EventHandler ToolChanged;

        public event EventHandler<ToolInitializingEventArgs> ToolInitializing;

        public event EventHandler<ToolbarFormat> UpdateUI;

        /// <summary>
        /// Identify of the active tool; ToolChanged is raised only when it changes.
        /// </summary>
        public string ActiveTool
        {
            get { return mActiveTool; }
            set
            {
                if (mActiveTool == value)
                {
                    return;
                }
                mActiveTool = value;
                if (ToolChanged != null)
                {
                    ToolChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A contextual toolbar edit goes back to the palette as the value of its control.
        /// </summary>
        public void ContextualToolbarValueChanged(ItemValueChangeEventArgs e)
        {
            FireUpdateUI(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, e.Identify, e.Value));
        }

        internal void FireToolInitializing(string identify)
        {
            if (ToolInitializing != null)
            {
                ToolInitializing(this, new ToolInitializingEventArgs(identify));
            }
        }

        internal void FireUpdateUI(ToolbarFormat format)
        {
            if (UpdateUI != null)
            {
                UpdateUI(this, format);
            }
        }

        internal void FireUpdateUI(IEnumerable<ToolbarFormat> formats)
        {
            foreach (ToolbarFormat format in formats)
            {
                FireUpdateUI(format);
            }
        }
    }
}
