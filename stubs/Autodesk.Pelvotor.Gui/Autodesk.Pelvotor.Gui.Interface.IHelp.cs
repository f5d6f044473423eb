// Stands in for the 3D-model host's GUI library: the help contract its dialogs implement.
using System;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Interface
{
    public partial class OverrideHelpArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void OverrideHelpHandler(object sender, OverrideHelpArgs e);

    public partial interface IHelp
    {
        string HelpFile { get; set; }

        string HelpID { get; set; }

        event OverrideHelpHandler OverrideHelpEvent;

        void ShowHelp();

        bool TryShowHelpAtScreenPoint(Point screenPos);

        bool TryShowHelpForHighlight();
    }
}
