/*
 * Exposes Client to COM callers as a class with a dispatch interface and an event source, each
 * tied to the GUIDs in the attributes and repeated in the constants. Every method forwards to one
 * private Client created in the constructor and converts COM-friendly types on the way. Int arrays
 * go in as ArrayLists of fids. The Client's events come back out as int arrays and plain strings
 * through ComInfoReceived and ComDataReceived.
 */
namespace Autodesk.Map.IM.Forms.Remote
{
    using Autodesk.Map.IM.Forms.Events;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D8DC94F9-84AC-4622-BB54-D8D510646921")]
    [ComSourceInterfaces(typeof(ComClient.__ComClient))]
    [ComVisible(true)]
    [ComClass("D8DC94F9-84AC-4622-BB54-D8D510646921", "6C58BC9E-07E1-4764-9087-266FA82DFBF1", "49ADDA01-37B6-432D-9F94-ACA7925522F7")]
    public class ComClient : ComClient._ComClient
    {
        public const string ClassId = "D8DC94F9-84AC-4622-BB54-D8D510646921";
        public const string InterfaceId = "6C58BC9E-07E1-4764-9087-266FA82DFBF1";
        public const string EventsId = "49ADDA01-37B6-432D-9F94-ACA7925522F7";

        private Client _mClient;
        /// <summary>
        /// The setter moves both event subscriptions from the old Client to the new one under a
        /// lock on this instance. Assigning it in the constructor is what wires the Client's events
        /// to the COM events.
        /// </summary>
        private Client mClient
        {
            get
            {
                return _mClient;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                RemoteEventHandler handler0 = new RemoteEventHandler(mClient_DataReceived);
                InfoReceivedEventHandler handler = new InfoReceivedEventHandler(mClient_InfoReceived);
                var client = _mClient;
                if (client != null)
                {
                    client.DataReceived -= handler0;
                    client.InfoReceived -= handler;
                }
                _mClient = value;
                client = _mClient;
                if (client != null)
                {
                    client.DataReceived += handler0;
                    client.InfoReceived += handler;
                }
            }
        }

        /// <summary>
        /// Methods that COM callers invoke, with DispIds 1 to 6; late-bound callers address members
        /// by these ids.
        /// </summary>
        [Guid("6C58BC9E-07E1-4764-9087-266FA82DFBF1")]
        [ComVisible(true)]
        public interface _ComClient
        {
            [DispId(1)]
            void OpenDialog(string dialogName, string filter);
            [DispId(2)]
            void Send(string command, string data);
            [DispId(3)]
            void Highlight(ref int[] fids);
            [DispId(4)]
            void Info();
            [DispId(5)]
            bool IsAvailable();
            [DispId(6)]
            Target Target
            {
                [DispId(6)]
                get;
                [DispId(6)]
                set;
            }
        }

        public delegate void ComDataReceivedEventHandler(string sourceChannelName, string command, string data);
        public delegate void ComInfoReceivedEventHandler(ref int[] fids);

        /// <summary>
        /// Outgoing dispatch interface whose member names and DispIds line up with the events
        /// declared below, so COM sinks receive them.
        /// </summary>
        [Guid("49ADDA01-37B6-432D-9F94-ACA7925522F7")]
        [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
        [ComVisible(true)]
        public interface __ComClient
        {
            [DispId(1)]
            void ComInfoReceived(ref int[] fids);
            [DispId(2)]
            void ComDataReceived(string sourceChannelName, string command, string data);
        }

        public event ComInfoReceivedEventHandler ComInfoReceived;
        public event ComDataReceivedEventHandler ComDataReceived;

        public ComClient()
        {
            this.mClient = new Client();
        }

        public void OpenDialog(string dialogName, string filter)
        {
            this.mClient.OpenDialog(dialogName, filter);
        }

        /// <summary>
        /// The data string is passed as an object, and Client.Send ignores Target, so this always
        /// goes through the communicator.
        /// </summary>
        public void Send(string command, string data)
        {
            this.mClient.Send(command, data);
        }

        /// <summary>
        /// Copies the ints into an ArrayList of boxed ints, which Client.Highlight converts to long
        /// on the Desktop route. The ref array is only read.
        /// </summary>
        public void Highlight(ref int[] fids)
        {
            ArrayList fidList = new ArrayList();
            int fid;
            var values = fids;
            for (int index = 0; index < values.Length; index++)
            {
                fid = values[index];
                fidList.Add(fid);
            }
            this.mClient.Highlight(fidList);
        }

        public void Info()
        {
            this.mClient.Info();
        }

        public bool IsAvailable()
        {
            bool result = this.mClient.IsAvailable();
            return result;
        }

        public Target Target
        {
            get
            {
                Target result = this.mClient.Target;
                return result;
            }
            set
            {
                this.mClient.Target = value;
            }
        }

        /// <summary>
        /// Flattens the payload with ToString, so a string arrives unchanged and any other object
        /// arrives as whatever its ToString returns.
        /// </summary>
        private void mClient_DataReceived(object sender, RemoteEventArgs e)
        {
            string dataStr = "";
            dataStr = e.Data.ToString();
            var handler = ComDataReceived;
            if (handler != null)
                handler(e.SourceChannelName, e.Command, dataStr);
        }

        /// <summary>
        /// Sizes the array to the fid count (Count - 1 + 1) and fills it in list order, so an empty
        /// list gives an empty array. ToInteger throws for a long fid outside the int range, and no
        /// event is raised in that case.
        /// </summary>
        private void mClient_InfoReceived(object sender, InfoReceivedArgs e)
        {
            int fid;
            int[] fidArray = new int[checked(e.Fids.Count - 1 + 1)];
            int i = 0;
            foreach (object value in e.Fids)
            {
                fid = Conversions.ToInteger(value);
                fidArray[i] = fid;
                i = checked(i + 1);
            }
            var handler = ComInfoReceived;
            if (handler != null)
                handler(ref fidArray);
        }
    }
}
