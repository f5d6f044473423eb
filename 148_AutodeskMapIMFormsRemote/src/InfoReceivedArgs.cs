using System;
using System.Collections;

namespace Autodesk.Map.IM.Forms.Remote
{
    public delegate void InfoReceivedEventHandler(object sender, InfoReceivedArgs e);

    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);

    /// <summary>
    /// The feature ids that the application answered to a Client's Info request.
    /// </summary>
    public class InfoReceivedArgs : EventArgs
    {
        public ArrayList Fids { get; set; }
    }
}
