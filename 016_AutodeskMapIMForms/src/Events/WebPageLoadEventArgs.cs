/*
 * Event data carrying the web Page in its Page field.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class WebPageLoadEventArgs : EventArgs
    {
        public Web.Page Page;
    }
}
