/*
 * Carries the selected object, of any type or null, as read-only data for a selection event.
 */
using System;

namespace Autodesk.Map.IM.Explorer.Administrator
{
    public class AfterSelectEventArgs : EventArgs
    {
        private readonly object _selectedObject;


        public AfterSelectEventArgs(object selectedObject)
        {
            _selectedObject = selectedObject;
        }

        public object SelectedObject => _selectedObject;
    }
}
