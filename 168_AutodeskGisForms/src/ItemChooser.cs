/*
 * Declares the handler signature for selection events, taking a sender and SelectEventArgs.
 */
using System.Windows.Forms;

namespace Autodesk.Gis.Forms
{
    public delegate void SelectEventHandler(object sender, SelectEventArgs e);
}
