/*
 * Carries a layer string and a group string for a selection; both are set once by the constructor
 * and can only be read afterwards.
 */
using System;

namespace Autodesk.MisaLor.Studio.UI
{
    public class SelectionEventArgs
    {
        private string layer;
        private string group;

        public SelectionEventArgs(string layer, string group)
        {
            this.layer = layer;
            this.group = group;
        }

        public String Layer { get { return layer; } }
        public String Group { get { return group; } }
    }
}
