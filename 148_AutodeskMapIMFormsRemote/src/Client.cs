/*
 * Lets a caller drive a remote application through one object, choosing the route by the Target
 * property at call time. For Desktop, each request goes as a named command over a Communicator on
 * a fixed channel name. Replies come back through the Communicator's DataReceived event, which
 * this class splits into InfoReceived for fid results and DataReceived for everything else. For
 * Web, requests become script calls handed to GetValue with escaped string arguments. Availability
 * there is checked by finding a named frame inside the window GetIE returns for WebWindowCaption.
 */
namespace Autodesk.Map.IM.Forms.Remote
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using Autodesk.Map.IM.Forms.Events;
    using mshtml;
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    public partial class Client
    {
        /// <summary>
        /// Selects the route every public method takes, and both constructors start it at Desktop.
        /// A value other than Desktop or Web matches no case, so the methods then do nothing and
        /// IsAvailable returns false.
        /// </summary>
        private Target mTarget;

        private Communicator _mComunicator;
        /// <summary>
        /// Setting this moves the DataReceived subscription from the old communicator to the new
        /// one, so a replaced communicator stops raising events here. The freshly built handler
        /// still removes the earlier subscription because delegates for the same target and method
        /// compare equal. The setter locks on this instance.
        /// </summary>
        private Communicator mComunicator
        {
            get
            {
                return _mComunicator;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DataReceivedEventHandler handler = new DataReceivedEventHandler(mComunicator_DataReceived);
                var communicator = _mComunicator;
                if (communicator != null)
                {
                    communicator.DataReceived -= handler;
                }
                _mComunicator = value;
                communicator = _mComunicator;
                if (communicator != null)
                {
                    communicator.DataReceived += handler;
                }
            }
        }
        /// <summary>
        /// Caption passed to GetIE to find the window used on the Web route.
        /// </summary>
        private string mWebWindowCaption;

        public event InfoReceivedEventHandler InfoReceived;
        public event RemoteEventHandler DataReceived;

        /// <summary>
        /// Gives the communicator a new random GUID string as its identifier, so each instance
        /// built this way gets a distinct one.
        /// </summary>
        public Client()
        {
            this.mTarget = Target.Desktop;
            this.mWebWindowCaption = "Autodesk Infrastructure Application Extension*";
            this.mComunicator = new Communicator(Guid.NewGuid().ToString());
        }

        public Client(string identifier)
        {
            this.mTarget = Target.Desktop;
            this.mWebWindowCaption = "Autodesk Infrastructure Application Extension*";
            this.mComunicator = new Communicator(identifier);
        }

        public string WebWindowCaption
        {
            get
            {
                return this.mWebWindowCaption;
            }
            set
            {
                this.mWebWindowCaption = value;
            }
        }

        public Target Target
        {
            get
            {
                return this.mTarget;
            }
            set
            {
                this.mTarget = value;
            }
        }

        /// <summary>
        /// On Desktop, Pull's result counts only if the reply it fills in converts to exactly "OK"
        /// under a case-sensitive compare. Any other reply, including the untouched empty default,
        /// gives false.
        /// </summary>
        public bool IsAvailable()
        {
            bool result = false;
            switch (Target)
            {
                case Target.Desktop:
                    {
                        object reply = "";
                        result = this.mComunicator.Pull("TopobaseRemoteChannel", "IsAlive", "NULL", ref reply, 3);
                        if (Operators.CompareString(Conversions.ToString(reply), "OK", false) != 0)
                        {
                            result = false;
                        }
                        break;
                    }
                case Target.Web:
                    {
                        result = this.IsWebAvailable();
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Desktop only sends the request, and the fids arrive later through
        /// mComunicator_DataReceived as an InfoResult command. Web reads the answer at once:
        /// GetValue's result is split on '|', and each piece is parsed with Val and rounded, so
        /// "12|7.6|" yields 12 and 8. A non-numeric piece becomes 0, and an empty result raises no
        /// event.
        /// </summary>
        public void Info()
        {
            ArrayList fids = new ArrayList();
            switch (Target)
            {
                case Target.Desktop:
                    {
                        this.mComunicator.Send("TopobaseRemoteChannel", "Info", "");
                        break;
                    }
                case Target.Web:
                    {
                        string s = this.GetValue("Info()");
                        if (Operators.CompareString(s, "", false) != 0)
                        {
                            var items = Strings.Split(s, "|", -1, Constants.vbBinaryCompare);
                            for (int index = 0; index < items.Length; index++)
                            {
                                string item = items[index];
                                // CompareString greater than zero against "" holds for any
                                // non-empty piece, so the empty piece left by a trailing or
                                // doubled '|' is skipped.
                                if (Operators.CompareString(item, "", false) > 0)
                                {
                                    long fid = checked((long)Math.Round(Conversion.Val(item)));
                                    fids.Add(fid);
                                }
                            }

                            InfoReceivedArgs e = new InfoReceivedArgs();
                            e.Fids = fids;
                            var handler = InfoReceived;
                            if (handler != null)
                                handler(this, e);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Desktop sends the count first and then each fid as a long, so {5, 9} goes out as [2, 5,
        /// 9]. A non-numeric entry makes ToLong throw before anything is sent.
        /// </summary>
        public void Highlight(ArrayList fids)
        {
            string data;
            ArrayList ids;
            switch (Target)
            {
                case Target.Desktop:
                    {
                        ids = new ArrayList();
                        ids.Add(fids.Count);
                        foreach (object value in fids)
                        {
                            long fid = Conversions.ToLong(value);
                            ids.Add(fid);
                        }

                        this.mComunicator.Send("TopobaseRemoteChannel", "Highlight", ids);
                        break;
                    }
                case Target.Web:
                    {
                        data = "";
                        foreach (object value in fids)
                        {
                            string item = Conversions.ToString(value);
                            // Each item gets a '|' prefix, giving "|5|9" for {5, 9}; the leading
                            // bar is stripped below.
                            data = data + "|" + item;
                        }

                        // An empty fids list leaves data empty and skips the script call entirely.
                        if (Operators.CompareString(data, "", false) > 0)
                        {
                            data = data.Substring(1);
                            this.GetValue("Highlight('" + EscapeScriptText(data) + "')");
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Desktop packs the two strings into a list in name, filter order. Web joins them with '|'
        /// inside one quoted script argument.
        /// </summary>
        public void OpenDialog(string dialogName, string filter)
        {
            switch (Target)
            {
                case Target.Desktop:
                    {
                        ArrayList o = new ArrayList();
                        o.Add(dialogName);
                        o.Add(filter);
                        this.mComunicator.Send("TopobaseRemoteChannel", "OpenDialog", o);
                        break;
                    }
                case Target.Web:
                    {
                        this.GetValue("OpenDialog('" + EscapeScriptText(dialogName) + "|" + EscapeScriptText(filter) + "')");
                        break;
                    }
            }
        }

        /// <summary>
        /// Goes through the communicator whatever Target is set to.
        /// </summary>
        public void Send(string command, object data)
        {
            this.mComunicator.Send("TopobaseRemoteChannel", command, RuntimeHelpers.GetObjectValue(data));
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted script string by doubling backslashes first and
        /// then escaping quotes. For example, "a'b\c" becomes "a\'b\\c". Escaping quotes first
        /// would double the backslash that step adds. Null becomes "".
        /// </summary>
        private static string EscapeScriptText(string value)
        {
            if (value == null)
            {
                return "";
            }
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// The "InfoResult" command (case-sensitive) is read as a list of fids. Each item is
        /// converted to long and InfoReceived is raised, even when the list is empty. Any other
        /// command goes on unchanged as DataReceived with its source channel, command and data.
        /// </summary>
        private void mComunicator_DataReceived(object sender, DataReceivedEventArgs e)
        {
            RemoteEventArgs eDatar;
            string command = e.Command;
            if (Operators.CompareString(command, "InfoResult", false) == 0)
            {
                ArrayList fids = new ArrayList();
                ArrayList values = (ArrayList)e.Data;
                int last = checked(values.Count - 1);
                for (int i = 0; i <= last; i = checked(i + 1))
                {
                    long fid = Conversions.ToLong(values[i]);
                    fids.Add(fid);
                }

                InfoReceivedArgs e1 = new InfoReceivedArgs();
                e1.Fids = fids;
                var handler = InfoReceived;
                if (handler != null)
                    handler(this, e1);
            }
            else
            {
                eDatar = new RemoteEventArgs(e.SourceChannelName, e.Command, RuntimeHelpers.GetObjectValue(e.Data));
                var handler = DataReceived;
                if (handler != null)
                    handler(this, eDatar);
            }
        }

        /// <summary>
        /// Runs a script in the found window that opens or reuses a window named TBW_Remote, then
        /// searches the document's frames for one with that name. Availability needs both the GetIE
        /// window and that frame.
        /// </summary>
        private bool IsWebAvailable()
        {
            bool result;
            object wind = RuntimeHelpers.GetObjectValue(this.GetIE(this.WebWindowCaption));
            if (wind == null)
            {
                result = false;
            }
            else
            {
                ((HTMLDocument)NewLateBinding.LateGet(wind, null, "Document", new object[0], null, null, null)).parentWindow.execScript("var w = open('','TBW_Remote');", "JScript");
                object topFrame = RuntimeHelpers.GetObjectValue(this.FindFrame((HTMLDocument)NewLateBinding.LateGet(wind, null, "Document", new object[0], null, null, null), "TBW_Remote"));
                if (topFrame == null)
                {
                    result = false;
                }
                else
                {
                    HTMLFormElement form = (HTMLFormElement)((HTMLDocument)NewLateBinding.LateGet(topFrame, null, "document", new object[0], null, null, null)).forms.item(0, RuntimeHelpers.GetObjectValue(Missing.Value));
                    result = true;
                }
            }
            return result;
        }

        private bool HasFrames(HTMLDocument Document)
        {
            bool result = Document.frames.length > 0;
            return result;
        }

        /// <summary>
        /// Copies each top-level frame into a one-based VB Collection; nested frames are not
        /// included.
        /// </summary>
        private Collection colFrames(HTMLDocument Document)
        {
            Collection col = new Collection();
            if (Document.frames.length > 0)
            {
                long z;
                long last = checked(Document.frames.length - 1);
                for (z = 0L; z <= last; z = checked(z + 1L))
                {
                    object index = z;
                    col.Add(RuntimeHelpers.GetObjectValue(Document.frames.item(ref index)), null, null, null);
                }
            }
            return col;
        }

        /// <summary>
        /// Searches depth-first by exact, case-sensitive Name, checking each frame and then its own
        /// document before moving to the next sibling. With frames A (containing B) and C, a search
        /// for C visits A, B, C. Returns the frame or null.
        /// </summary>
        private object FindFrame(HTMLDocument Document, string frameName)
        {
            object fr = null;
            if (Document.frames.length > 0)
            {
                int last = checked(Document.frames.length - 1);
                for (int z = 0; z <= last; z = checked(z + 1))
                {
                    object index = z;
                    string name = Conversions.ToString(NewLateBinding.LateGet(Document.frames.item(ref index), null, "Name", new object[0], null, null, null));
                    if (Operators.CompareString(frameName, name, false) == 0)
                    {
                        index = z;
                        fr = RuntimeHelpers.GetObjectValue(Document.frames.item(ref index));
                        break;
                    }
                    index = z;
                    object tmpFr = RuntimeHelpers.GetObjectValue(this.FindFrame((HTMLDocument)NewLateBinding.LateGet(Document.frames.item(ref index), null, "Document", new object[0], null, null, null), frameName));
                    // fr takes each subtree's result, so it stays null unless a match turns up.
                    fr = tmpFr;
                    if (tmpFr != null)
                    {
                        break;
                    }
                }
            }
            return fr;
        }
    }
}
