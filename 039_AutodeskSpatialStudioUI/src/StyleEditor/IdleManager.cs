using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// Runs the deferred work of the style editor's controls and cells on Application.Idle, one
    /// handler for all of them, in priority order: the style editor (2) before its feature type
    /// editors (1) before the grid cells and columns (0).
    /// </summary>
    public class IdleManager
    {
        private static IdleManager instance;

        private readonly List<IdleInterface> items = new List<IdleInterface>();
        private bool registered;

        public static IdleManager Instance()
        {
            if (instance == null)
                instance = new IdleManager();
            return instance;
        }

        /// <summary>
        /// Adds the item with the given priority; among equal priorities the earlier one runs first.
        /// </summary>
        public void AddIdle(IdleInterface item, int priority)
        {
            if (item == null || items.Contains(item))
                return;
            item.Priority = priority;
            int index = items.FindIndex(i => i.Priority < priority);
            items.Insert(index < 0 ? items.Count : index, item);
        }

        public void RemoveIdle(IdleInterface item)
        {
            items.Remove(item);
        }

        /// <summary>
        /// Hooks the manager to Application.Idle, once.
        /// </summary>
        public void RegisterIdle()
        {
            if (registered)
                return;
            Application.Idle += Application_Idle;
            registered = true;
        }

        /// <summary>
        /// Runs the item's idle work now, without waiting for the application to go idle.
        /// </summary>
        public void ForceCall(IdleInterface item)
        {
            item.IdleRequested = false;
            item.Application_Idle(this, EventArgs.Empty);
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // A handler may add or remove items (an editor built or disposed), so a copy is walked.
            foreach (IdleInterface item in items.ToArray())
            {
                if (!items.Contains(item))
                    continue;
                item.IdleRequested = false;
                item.Application_Idle(sender, e);
            }
        }
    }
}
