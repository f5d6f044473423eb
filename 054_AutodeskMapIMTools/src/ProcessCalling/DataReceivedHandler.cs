using System.Diagnostics;

namespace Autodesk.Map.IM.Tools.ProcessCalling
{
    /// <summary>
    /// The custom data received handler is called when data is received from the <see cref="Process.StandardOutput"/> and
    /// from the <see cref="Process.StandardError"/> of the <see cref="Process"/>.
    /// </summary>
    /// <param name="sender">the sender of the event</param>
    /// <param name="e">the event args</param>
    public delegate void DataReceivedHandler(object sender, DataReceivedEventArgs e);
}
