/*
 * Immutable event data for a remote message: the source channel name, command and data payload are
 * set once by the constructor and exposed through read-only properties, without checks, so any of
 * them may be null.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class RemoteEventArgs : EventArgs
    {
        private string mCommand;
        private object mData;
        private string mSourceChannelName;

        public RemoteEventArgs(string sourceChannelName, string command, object data)
        {
            this.mSourceChannelName = sourceChannelName;
            this.mCommand = command;
            this.mData = data;
        }

        public string SourceChannelName
        {
            get { return this.mSourceChannelName; }
        }

        public string Command
        {
            get { return this.mCommand; }
        }

        public object Data
        {
            get { return this.mData; }
        }
    }
}
