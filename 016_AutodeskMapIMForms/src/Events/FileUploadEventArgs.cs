/*
 * Event data holding two strings, ServerFilename and ClientFilename, both initially null.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class FileUploadEventArgs : EventArgs
    {
        public string ServerFilename;
        public string ClientFilename;
    }
}
