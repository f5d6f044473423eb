#pragma warning disable IDE0079  // used since some lines need to be disabled for warnings (without this these lines would give unneeded warnings)

#nullable disable

using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Remote
{
	 /// <summary>
	 /// The communicator class allows different programs to communicate with one another
	 /// throug an arbitrary channel.  One program implements the Communicator class, specifying
	 /// which channels it is listening on.  A second program implements another Communicator class, specifying
	 /// which channel on which it will send to.  Through these two means, interprocess communication
	 /// is possible. 
	 /// </summary>
    public class Communicator : IDisposable
    {
	 
		 /// <summary>
		 /// this is the delegate used to implement the DataReceived event
		 /// </summary>
        private DataReceivedEventHandler DataReceivedEvent;
		 /// <summary>
		 /// The event that signifies data has been received from a sending communicator
		 /// </summary>
        public event DataReceivedEventHandler DataReceived
        {
            add
            {
                // Lock-free subscribe. Delegate.Combine builds a new delegate, and CompareExchange
                // stores it only if no other thread changed the field since it was read. Otherwise
                // the loop retries with the newer value.
                DataReceivedEventHandler handler = DataReceivedEvent;
                DataReceivedEventHandler DataReceivedEventPrev;
                do
                {
                    DataReceivedEventPrev = handler;
                    DataReceivedEventHandler DataReceivedEventTemp = (DataReceivedEventHandler)Delegate.Combine(DataReceivedEventPrev, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref DataReceivedEvent, DataReceivedEventTemp, DataReceivedEventPrev);
                }
                while (handler != DataReceivedEventPrev);
            }
            remove
            {
                // Same retry loop for unsubscribe. Removing a handler that was never added leaves
                // the list as it was, and the loop still ends on the first pass.
                DataReceivedEventHandler handler = DataReceivedEvent;
                DataReceivedEventHandler DataReceivedEventPrev;
                do
                {
                    DataReceivedEventPrev = handler;
                    DataReceivedEventHandler DataReceivedEventTemp = (DataReceivedEventHandler)Delegate.Remove(DataReceivedEventPrev, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref DataReceivedEvent, DataReceivedEventTemp, DataReceivedEventPrev);
                }
                while (handler != DataReceivedEventPrev);
            }
        }
		 /// <summary>
		 /// Overridden dispose implements IDisposable.  This class is not remotable and will get disposed on its own, so call Dispose to release
		 /// some resources
		 /// </summary>
		 /// <param name="disposing">this flag indicates whether Dispose was called explicitly or received as a consequence of object finalization.  It has no relevance in this case</param>
        protected virtual void Dispose(bool disposing)
        {
			 //make sure to release the member variables that we need to release since Dispose was called
            if (!disposed)
			{
				 //release the window and the message handler held by this object
                if (disposing)
                {
                    // Each member is set to null after it is released, so a later call finds
                    // nothing to dispose, and the disposed flag already stops a second pass.
                    if (mWindow is not null)
                    {
                        mWindow.Dispose();
                        mWindow = null;
                    }
                    if (mCopyData is not null)
                    {
                        // Unhook before disposing so the CopyData instance no longer holds a
                        // reference to this communicator through its event.
                        mCopyData.DataReceived -= mCopyData_DataReceived;
                        mCopyData.Dispose();
                        mCopyData = null;
                    }
                }
				 //this flow of control will be executed whether or not Dispose was called explicitly
                disposed = true;
            }
        }

		 /// <summary>
		 /// called by the user to release the members used by this communicator object
		 /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

		 /// <summary>
		 /// the constructor to use to create a communicator instance.  The communicator instance can both send and receive data
		 /// </summary>
		 /// <param name="channel">the channel name that this communicator will register itself to</param>
		 /// <remarks>The communicator instancce listens on its channel and dispatches an event when data hs been received on that channel</remarks>
        public Communicator(string channel)
        {
            // The form is never shown. It exists only to own a native window, and reading Handle
            // below forces that window to be created so CopyData has something to receive
            // WM_COPYDATA on.
            mWindow = new Form();
            mCopyData = new CopyData();
            // Subscribing before the handle is assigned means the handler is in place before any
            // message can be dispatched to the window.
            mCopyData.DataReceived += new DataReceivedEventHandler(mCopyData_DataReceived);
            mCopyData.AssignHandle(mWindow.Handle);
            // The own channel goes into the same collection as send targets. A null name throws
            // ArgumentNullException, and a name already present throws ArgumentException.
            mCopyData.Channels.Add(channel);
            mChannelName = channel;
        }

     //we need a reference to our window so that our copydata messages come to us, we must have a window to communicate
		 /// <summary>
		 /// the hidden form which actually receives the copy data messages and dispatches them to the event handlers below
		 /// </summary>
        private Form mWindow;

     //this is how we communicate.  All windows take these messages sent to them as a notification that data is coming
		 /// <summary>
		 /// class which houses methods to enable communication between windows applications
		 /// </summary>
        private CopyData mCopyData;
		 /// <summary>
		 /// the channel on which this communicator is registered
		 /// </summary>
        private string mChannelName = "";
		 /// <summary>
		 /// flag which, when set, indicates that we are waiting for a response to a specific message we've sent - this is used with the 'Pull' command
		 /// </summary>
        private bool mWaitForResponse;
		 /// <summary>
		 /// flag which, when set, indicates we have received the response we expect to a message we've sent - this is used with the 'Pull' command
		 /// </summary>
        private bool mResponse;
		 /// <summary>
		 /// this is where we store the response we receive to a specific message
		 /// </summary>
        private DataReceivedEventArgs mResponseData;

        private bool disposed;

		 /// <summary>
		 /// handles the receipt of a CopyData window message and dispatches to the event above
		 /// </summary>
		 /// <param name="sender">object which is sending the message - generally unused</param>
		 /// <param name="e">arguments for the received message</param>
        private void mCopyData_DataReceived(object sender, DataReceivedEventArgs e)
        {
         //a copydata message can only come from one place - we'll filter out the channel if needed
            if (Operators.CompareString(e.TargetChannelName, mChannelName, false) == 0)
            {
             //Pull only works if this class receives a remote response to a request it sent
                if (mWaitForResponse)
                {
                    // While a Pull is waiting, the first message that arrives on this channel is
                    // taken as its reply, and commands are not matched. Clearing the wait flag
                    // first keeps later messages from also being treated as replies. All three
                    // fields are set before Pull can see mResponse, because Pull resumes only
                    // after this handler returns.
                    mWaitForResponse = false;
                    mResponse = true;
                    mResponseData = e;
                }
             //asynchronously (we want immediate thread to finish up) dispatch our event to our subscribers
                // BeginInvoke posts the dispatch to the hidden window's thread and returns at
                // once, so the WM_COPYDATA handler finishes before any subscriber runs. A reply to
                // a Pull is also raised here as an ordinary DataReceived. The state argument carries
                // this message's arguments.
                mWindow.BeginInvoke(new WaitCallback(RemoteDataReceived), e);

            }
        }

		 /// <summary>
		 /// asynchronously dispatches the 'DataReceived' event whenever data is received over the channel this communicator manages
		 /// </summary>
		 /// <param name="state">the arguments of the received message</param>
        private void RemoteDataReceived(object state)
        {
            // The delegate is copied to a local so an unsubscribe on another thread cannot null it
            // between the check and the call.
            DataReceivedEventHandler handler = DataReceivedEvent;
            if (handler is not null)
            {
                handler(this, (DataReceivedEventArgs)state);
            }
        }

		 /// <summary>
		 /// this sends a data-less communication to another channel - its mostly used for signalling purposes
		 /// </summary>
		 /// <param name="targetChannel">the target channel which will receive the data</param>
		 /// <param name="command">the message contents</param>
        public void Send(string targetChannel, string command)
        {
            // Receivers get the literal string "NULL" as data, not a null reference.
            Send(targetChannel, command, "NULL");
        }

		 /// <summary>
		 /// this sends a message with data attached to the target channel supplied
		 /// </summary>
		 /// <param name="targetChannel">the target channel which will receive the data</param>
		 /// <param name="command">the message contents</param>
		 /// <param name="data">an arbitrary object (which will be serialized) containing message information</param>
        public void Send(string targetChannel, string command, object data)
        {
         //create a channel if it doesn't exist yet
            if (!mCopyData.Channels.Contains(targetChannel))
            {
                // Target channels are created on first use and then kept. Because the own channel
                // is in the same collection, sending to one's own name reuses that entry.
                mCopyData.Channels.Add(targetChannel);
            }

            // The own channel name travels as the source, so the receiver knows where to send a
            // reply.
            mCopyData.Channels[targetChannel].Send(mChannelName, command, data);
        }

		 /// <summary>
		 /// This allows you to send a message over a channel as the 'Send' command, but also wait synchronously for a response.  Only one
		 /// response is possible
		 /// </summary>
		 /// <param name="targetChannel">the channel to send the message to</param>
		 /// <param name="command">the command of the message</param>
		 /// <param name="data">the attached data to the message</param>
		 /// <param name="responseData">the response data returned by the receiving communicator object</param>
		 /// <param name="timeoutInSeconds">the maximum amount of time to wait for a response</param>
		 /// <returns>true if a response was received within the specified timeout</returns>
        public bool Pull(string targetChannel, string command, object data, ref object responseData, int timeoutInSeconds)
        {
            bool bResult = false;

         //flag
            int iTimeCounter = 0;
            // Reset before sending, so a reply left over from an earlier Pull does not end this
            // wait at once. The wait flag is also set before Send, so a reply that arrives as soon
            // as the message goes out is still recognised.
            mResponse = false;

         //we want the next message that is received to be the response
            mWaitForResponse = true;

            Send(targetChannel, command, data);

         //wait synchronously for a response to the message
            while (!mResponse)
            {
                // The counter is checked before each sleep. With a timeout of 0 or less, Pull
                // returns false at once without pumping messages. With 3 it sleeps at most three
                // times, about three seconds, and fails on the fourth check.
                iTimeCounter++;
                if (iTimeCounter > timeoutInSeconds)
                {
                    bResult = false;
                    return bResult;
                }

                // Replies are noticed only after a full one-second sleep, so even an instant reply
                // costs about a second.
                Thread.Sleep(1000);
                // When Pull runs on the thread that owns the hidden window, this is where
                // WM_COPYDATA is handled and mResponse gets set.
                Application.DoEvents();
            }

         //load the response object if one was received
            responseData = mResponseData.Data;
            bResult = true;

            return bResult;
        }

    }

	 /// <summary>
	 /// An object of this class lives in a target application and deserializes the 'Data' parameter
	 /// passed to it
	 /// </summary>
    public class DataReceivedEventArgs
    {
         /// <summary>
         /// the constructor to use to create an instance of the DataReceivedEventArgs class
         /// </summary>
         /// <param name="targetChName">name of channel that this message was sent to</param>
         /// <param name="sourceChName">sname of the channel that this message was sent from</param>
         /// <param name="data">object containing information to be passed between processes - this object must support serialization</param>
         /// <param name="sent">time that this message was sent</param>
         internal DataReceivedEventArgs(string targetChName, string sourceChName, string cmd, object data, DateTime sent)
        {
            m_channelName = targetChName;
            m_SourceChannelName = sourceChName;
            m_data = data;
            m_sent = sent;
         //set the received time to now since that's when we are creating this object
            m_received = DateTime.Now;
            m_Command = cmd;
        }

		 /// <summary>
		 /// this is the channel name that this message was targetted at 
		 /// </summary>
        private string m_channelName = "";

		 /// <summary>
		 /// This is the channel that this message was sent from
		 /// </summary>
        private string m_SourceChannelName;
		 /// <summary>
		 /// the arbitrary objects used to communicate between processes
		 /// </summary>
        private object m_data = null;
		 /// <summary>
		 /// this is the time that the message was sent
		 /// </summary>
        private DateTime m_sent;
		 /// <summary>
		 /// this is the time that the message was received
		 /// </summary>
        private DateTime m_received;
		 /// <summary>
		 /// a simple string designating what action the message is for
		 /// </summary>
        private string m_Command = "";

		 /// <summary>
		 /// this is the name of the channel the message was targetted at
		 /// </summary>
        public string TargetChannelName
        {
            get { return m_channelName; }
        }
		 /// <summary>
		 /// this is the channel that the message was sent from
		 /// </summary>
        public string SourceChannelName
        {
            get { return m_SourceChannelName; }
        }

		 /// <summary>
		 /// a simple string that describes the action that is to be taken for this message
		 /// </summary>
        public string Command
        {
            get { return m_Command; }
        }

		 /// <summary>
		 /// this is the object received by the message
		 /// </summary>
        public object Data
        {
            get { return m_data; }
        }
		 /// <summary>
		 /// when the message was sent
		 /// </summary>
        public DateTime Sent
        {
            get { return m_sent; }
        }
		 /// <summary>
		 /// when the message was received
		 /// </summary>
        public DateTime Received
        {
            get { return m_received; }
        }
    }

     /// <summary>
     /// This class is a collection of target applications to which this application can send messages
     /// </summary>
     [EditorBrowsable(EditorBrowsableState.Never)]
     [Browsable(false)]
     internal class CopyDataChannels : DictionaryBase

     {
         /// <summary>
         /// communication class which we use to  create CopyDataChannel objects
         /// </summary>
         private NativeWindow m_owner = null;

         /// <summary>
         /// This allows a user to enumerate through the available 'target' channels (channels to which we can send a message)
         /// </summary>
         public new IEnumerator GetEnumerator()
         {

             // Hides the base enumerator so callers iterate CopyDataChannel objects rather than
             // DictionaryEntry pairs. Hashtable order is unspecified.
             return Dictionary.Values.GetEnumerator();

         }

         /// <summary>
         /// gets a 'target' channel by index - this is an obsolete call and you should use the channelName-based indexer 'this'
         /// </summary>
         /// <param name="Index">the index (not zero-based) of the channel that you want to return</param> 
         public CopyDataChannel this[int Index]
         {
             get
             {
                 // The index is one-based: 1 returns the first channel in enumeration order, and
                 // 0, a negative value or one past the end returns null. Since Hashtable order is
                 // not insertion order, an index may point at a different channel after an Add.
                 IEnumerator channelEnum = Dictionary.Values.GetEnumerator();

                 CopyDataChannel channel = null;
                 int iCnt = 0;

                 while (channelEnum.MoveNext())
                 {
                     iCnt++;
                     if (iCnt == Index)
                     {
                         channel = (CopyDataChannel)channelEnum.Current;
                         break;
                     }
                 }

                 return channel;
             }
         }

         /// <summary>
         /// this returns a target channel name by its name
         /// </summary>
         /// <param name="channelName">target channel name to return</param>
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1023:IndexersShouldNotBeMultidimensional", Justification = "Just don't use the indexer, use the 'Add' method.")]
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Just don't use the indexer, use the 'Add' method.")]
         public CopyDataChannel this[string channelName]
         {
             // An unknown name returns null rather than throwing, and a null name throws
             // ArgumentNullException.
             get { return (CopyDataChannel)Dictionary[channelName]; }
         }

         /// <summary>
         /// this adds a target channel which we can send to
         /// </summary>
         /// <param name="channelName">the name of the target channel to which you want to send</param>
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Specifying channel name is required, the best way to do that is through a method.")]
         public void Add(string channelName)
         {
             // Every channel is bound to the owner window given to the constructor. A name already
             // present throws ArgumentException.
             CopyDataChannel channel = new CopyDataChannel(m_owner, channelName);
             Dictionary.Add(channelName, channel);
         }

         /// <summary>
         /// this removes a target channel from the list of channels to which we can send messages
         /// </summary>
         /// <param name="channelName">the name of the channel to remove</param>
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Specifying channel name is required, the best way to do that is through a method.")]
         public void Remove(string channelName)
         {
             // The base class calls OnRemoveComplete after the entry is removed, and that disposes
             // the channel.
             Dictionary.Remove(channelName);
         }

         /// <summary>
         /// this allows you to  if a particular target channel name exists within the list of available channels to which we can sendd
         /// </summary>
         /// <param name="channelName">the channel target to test for existance</param>
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Specifying channel name is required, the best way to do that is through a method.")]
         public bool Contains(string channelName)
         {
             return Dictionary.Contains(channelName);

         }

         /// <summary>
         /// this overridden base method is responsible for dealing with target channel clearing by releasing the data held by all of its members
         /// </summary>
         protected override void OnClear()
         {
             // OnClear runs before the base class empties the table, so every channel is disposed
             // while it can still be reached.
             foreach (CopyDataChannel channel in Dictionary.Values)
             {
                 channel.Dispose();
             }
             base.OnClear();
         }

         /// <summary>
         /// this overridden base method is responsible for releasing the resources held by an object in the list of remote channels
         /// </summary>
         /// <param name="key">the handle to the memory area held by the target channel</param>
         /// <param name="data">the data which is allocated to the memory area</param>
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "Null arguments from a subclass of DictionaryBase are very unlikely.")]
         [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Null arguments from a subclass of DictionaryBase are very unlikely.")]
         protected override void OnRemoveComplete(object key, object data)
         {
             ((CopyDataChannel)data).Dispose();
             OnRemove(key, data);
         }

         /// <summary>
         /// this method is used to force the event handlers for all of the target channels to be bound again when a parent window handle changes
         /// </summary>
         public void OnHandleChange()
         {
             // Each channel gets the handle change, so all of them rebind to the owner's new
             // window handle.
             foreach (CopyDataChannel channel in Dictionary.Values)
             {
                 channel.OnHandleChange();
             }
         }

         /// <summary>
         /// this initializes the list of target channels that we can send messages to by using a NativeWindows object to communicate message sends
         /// </summary>
         /// <param name="owner">the native windows object that we use to communicate messages between processes</param>
         internal CopyDataChannels(NativeWindow owner)
         {
             // This window is handed to every channel that Add creates.
             m_owner = owner;
         }
     }

     /// <summary>
     /// this class is used to contain the object that needs to serialized and sent to another application for cross-process communication
     /// </summary>
     [Serializable]
     public class CommunicatorData
        {
     /// <summary>
     /// gets or sets an arbitrary data object to be sent to a target application for purposes of cross application communication.  This object must be serializable
     /// </summary>
            public object Data
            {
                get
                {
                    object Data_Ref = mData;
                    return Data_Ref;
                }
                set
                {
                    mData = value;
                }
            }

     /// <summary>
     /// gets the time that an object of this class was created
     /// </summary>
    public DateTime Sent
            {
                get
                {
                    DateTime Sent_Ref = DateTime.Now;
                    return Sent_Ref;

                }
            }

     /// <summary>
     /// the name of the channel that this object is being sent to
     /// </summary>
     public string TargetChannel
            {
                get
                {
                    string TargetChannel_Ref = mTargetChannel;
                    return TargetChannel_Ref;
                }
                set
                {
                    mTargetChannel = value;
                }
            }

         /// <summary>
         /// the name of the channel that this object is being sent from
         /// </summary>
         public string SourceChannel
         {
             get
             {
                 string SourceChannel_Ref = mSourceChannel;
                 return SourceChannel_Ref;
             }
             set
             {
                 mSourceChannel = value;
             }
         }

         /// <summary>
         /// the command that tells the receiving application what action to take with this object
         /// </summary>
         public string Command
         {
             get
             {
                 string Command_Ref = mCommand;
                 return Command_Ref;
             }
             set
             {
                 mCommand = value;
             }
         }

    /// <summary>
    /// default constructor
    /// </summary>
            public CommunicatorData()
            {
            }

            private object mData;
            private DateTime mSent;
            private string mTargetChannel;
            private string mSourceChannel;
            private string mCommand;
        }

  
     /// <summary>
     /// this class is used for cross-process communication
     /// </summary>
     internal class EnumWindows
    {
            private EnumWindowsCollection m_items;
            /// <summary>
            /// The return value is a Win32 BOOL: nonzero continues the enumeration and zero stops
            /// it.
            /// </summary>
            private delegate int EnumWindowsProc(IntPtr hwnd, int lParam);

            private class UnManagedMethods
            {
                /// <summary>
                /// ExactSpelling prevents an A or W suffix from being appended to the name.
                /// </summary>
                [DllImport("user32", EntryPoint = "EnumWindows", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
                public static extern int EnumWindows(EnumWindowsProc lpEnumFunc, int lParam);

                [DllImport("user32", EntryPoint = "EnumChildWindows", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
                public static extern int EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, int lParam);
            }

            /// <summary>
            /// this is a collection of processes used for cross-process communication
            /// </summary>
            public EnumWindowsCollection Items
            {
                get { return m_items; }
            }

            /// <summary>
            /// this populates the 'Items' collection with all of the processes that can exchange messages with this one
            /// </summary>
            public void GetWindows()
            {
                m_items = new EnumWindowsCollection();
                // The callback runs synchronously on this thread inside EnumWindows, so the
                // delegate built from WindowEnum only has to live for the duration of the call.
                // Results from any earlier call are discarded.
                UnManagedMethods.EnumWindows(WindowEnum, 0);
            }

            /// <summary>
            /// returns a collection of windows of which the window 'hWND' is the parent
            /// </summary>
            public void GetWindows(IntPtr hWndParent)
            {
                m_items = new EnumWindowsCollection();
                // EnumChildWindows visits all descendants of the parent, not only its direct
                // children.
                UnManagedMethods.EnumChildWindows(hWndParent, WindowEnum, 0);
            }


            /// <summary>
            /// private class that populates the Items collection with items that handle messages
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "lParam", Justification = "Need this signature to call Windows API.")]
            private int WindowEnum(IntPtr hWnd, int lParam)
            {
                // Maps the bool to the BOOL the API expects: 1 continues, 0 stops.
                if (OnWindowEnum(hWnd))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// this is a virtual method we use for overridability that implements the specific enumeration of windows
            /// </summary>
            protected virtual bool OnWindowEnum(IntPtr hWnd)
            {
                // This base version accepts every window and never stops early. An override
                // returning false ends the enumeration at that window.
                m_items.Add(hWnd);
                return true;
            }

            /// <summary>
            /// defaulto constructor
            /// </summary>
            public EnumWindows()
            {
                // Items stays null until one of the GetWindows overloads has run.
                m_items = null;
            }

        }

   /// <summary>
   /// this class is used to collect and analyze all of the processes that can communicate with this one
   /// </summary>
    internal class EnumWindowsCollection : System.Collections.ReadOnlyCollectionBase
    {
            /// <summary>
            /// adds an item to a collection of window handles that we can communicate with for purposes of cross-process communication
            /// </summary>
            /// <param name="hWnd">the window handle to which we can send messages</param>
            public void Add(IntPtr hWnd)
            {
                EnumWindowsItem item = new EnumWindowsItem(hWnd);
                InnerList.Add(item);
            }

            /// <summary>
            /// returns the collection of window handles that we can send messages to
            /// </summary>
            /// <param name="index"></param>
            public EnumWindowsItem this[int index]
            {
                // Unlike the channel indexer, this one is zero-based and throws
                // ArgumentOutOfRangeException when the index is out of range.
                get { return (EnumWindowsItem)InnerList[index]; }
            }
    
      /// <summary>
      /// default constructor
      /// </summary>
        public EnumWindowsCollection()
    {
    }
  }
}
