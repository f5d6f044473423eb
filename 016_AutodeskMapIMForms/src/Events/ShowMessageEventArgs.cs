/*
 * Message title and text, with the inherited Handled flag of HandledEventArgs.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.Events
{
    public class ShowMessageEventArgs : HandledEventArgs
    {
        public string Title;
        public string Message;
    }
}
