/*
 * Delegate for events that carry SelectionEventArgs.
 */
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Load.Serializer;

namespace Autodesk.MisaLor.Studio.UI
{
    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e) ;
}
