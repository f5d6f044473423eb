/*
 * Event data carrying one arbitrary object, which is fixed at construction and read back through
 * Data.
 */
using System;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class MenuStripItemClickedEventArgs : EventArgs
    {
        private readonly object _data;

        public object Data
        {
            get { return _data; }
        }

        public MenuStripItemClickedEventArgs(object data)
        {
            _data = data;
        }
    }
}
