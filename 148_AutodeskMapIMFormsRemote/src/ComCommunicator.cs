#pragma warning disable IDE0079  // used since some lines need to be disabled for warnings (without this these lines would give unneeded warnings)

#nullable disable

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.Forms.Remote
{
	 /// <summary>
	 /// The COM interface for the communicator allows any COM-enabled environment to be able
	 /// to use the communicator tool
	 /// </summary>
    [ComSourceInterfaces(typeof(ComCommunicator.__ComCommunicator))]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("87CE2FEE-7266-49F6-BDD5-EB97459C00D6")]
    [ComClass("87CE2FEE-7266-49F6-BDD5-EB97459C00D6", "7EBDA592-5FF1-43E2-AA8E-92202D96567D", "AAB58D66-2229-4301-AF2C-B9AD32FFE736")]
    [ComVisible(true)]
    public class ComCommunicator : ComCommunicator._ComCommunicator
    {

        #region  COM GUIDs 
   // These  GUIDs provide the COM identity for this class 
   // and its COM interfaces. If you change them, existing 
   // clients will no longer be able to access the class.
		 /// <summary>
		 /// the class ID of the ComCommunicator source interface
		 /// </summary>
        public const string ClassId = "87CE2FEE-7266-49F6-BDD5-EB97459C00D6";
		 /// <summary>
		 /// the interface ID of the ComCommunicator object
		 /// </summary>
        public const string InterfaceId = "7EBDA592-5FF1-43E2-AA8E-92202D96567D";
		 /// <summary>
		 /// GUID of the ComCommunicator event interface
		 /// </summary>
        public const string EventsId = "AAB58D66-2229-4301-AF2C-B9AD32FFE736";
        #endregion
		 /// <summary>
		 /// Implements the members required by the standard COM source interfaces of ComCommunicator
		 /// </summary>

		 [Guid("AAB58D66-2229-4301-AF2C-B9AD32FFE736")]
		 [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
		 [ComVisible(true)]
		 public interface __ComCommunicator
		 {
			 /// <summary>
			 /// an event used to signal the receipt of a message
			 /// </summary>
			 [DispId(1)]
            void ComDataReceived(string sourceChannel, string command, string data);
		 }

		 /// <summary>
		 /// Implements the members required of the standard COM interfaces of ComCommunicator
		 /// </summary>
		 [Guid("7EBDA592-5FF1-43E2-AA8E-92202D96567D")]
		 [ComVisible(true)]
		 public interface _ComCommunicator
		 {
			 /// <summary>
			 /// initializes the communications channel
			 /// </summary>
			 /// <param name="channel">the name of the channel to register this communicator instance with</param>
			 [DispId(1)]
            void Initialize(string channel);
			 /// <summary>
			 /// sends a message to a target channel asynchronously
			 /// </summary>
			 /// <param name="targetChannel">the target channel which will receive the message</param>
			 /// <param name="command">the command in the message</param>
			 /// <param name="data">the data attached to the message</param>
			 [DispId(2)]
            void Send(string targetChannel, string command, string data);
			 /// <summary>
			 /// sends a message to a target channel synchronously.  The pull will wait until a response is returned before completing
			 /// </summary>
			 /// <param name="targetChannel">the target channel</param>
			 /// <param name="command">the message command</param>
			 /// <param name="data">data attached to the message</param>
			 /// <param name="responseData">the response data that the target channel sends back</param>
			 /// <param name="timeOutInSeconds">the maximum number of seconds to wait for the response</param>
			 /// <returns>true if a response is received within the 'timeOutInSeconds' parameter or false if a response wasn't received</returns>
			 [DispId(3)]
            bool Pull(string targetChannel, string command, string data, ref string responseData, int timeOutInSeconds);
		 }

		 /// <summary>
		 /// delegate needed for event specified in the __ComCommunicator event interface
		 /// </summary>
		 /// <param name="sourceChannel">channel from which the message was sent</param>
		 /// <param name="command">command in the received message</param>
		 /// <param name="data">data in the received message</param>
        public delegate void ComDataReceivedEventHandler(string sourceChannel, string command, string data);

		 /// <summary>
		 /// event used to signal when data has been received by this communicator
		 /// </summary>
        public event ComDataReceivedEventHandler ComDataReceived;

		 /// <summary>
		 /// the underlying .net communicator instance that does all of the work
		 /// </summary>
        private Communicator mCommunicatorLocal;

         /// <summary>
         /// the underlying .net communicator instance that does all of the work
         /// </summary>
        private Communicator mCommunicator
        {

            get { return mCommunicatorLocal; }
            // The lock is on this instance, so two threads assigning at once cannot both unhook
            // the same old communicator or leave the handler attached to one that is no longer
            // held.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A new delegate is built on every set, yet removing it still detaches the one
                // added earlier, because delegate equality compares target and method and both
                // point at mCommunicator_DataReceived on this instance.
                DataReceivedEventHandler handler = new DataReceivedEventHandler(mCommunicator_DataReceived);
                {
                    // Unhook from the previous communicator first so its messages stop raising
                    // ComDataReceived once it has been replaced.
                    if (mCommunicatorLocal is not null)
                    {
                        mCommunicatorLocal.DataReceived -= handler;
                    }
                    mCommunicatorLocal = value;
                    if (mCommunicatorLocal is not null)
                    {
                        mCommunicatorLocal.DataReceived += handler;
                    }
                }
            }
        }



        /// <summary>
        /// initializes the communications channel
        /// </summary>
        /// <param name="channel">the name of the channel to register this communicator instance with</param>
        [ComVisible(true)]
        public void Initialize(string channel)
        {
            // Calling Initialize again swaps in a new communicator, and the setter moves the event
            // subscription onto it.
            mCommunicator = new Communicator(channel);
        }

        /// <summary>
        /// sends a message to a target channel asynchronously
        /// </summary>
        /// <param name="targetChannel">the target channel which will receive the message</param>
        /// <param name="command">the command in the message</param>
        /// <param name="data">the data attached to the message</param>
        [ComVisible(true)]
        public void Send(string targetChannel, string command, string data)
        {
            // Until Initialize has run, mCommunicator is null, so Send and Pull throw
            // NullReferenceException.
            mCommunicator.Send(targetChannel, command, data);
        }

        /// <summary>
        /// sends a message to a target channel synchronously.  The pull will wait until a response is returned before completing
        /// </summary>
        /// <param name="targetChannel">the target channel</param>
        /// <param name="command">the message command</param>
        /// <param name="data">data attached to the message</param>
        /// <param name="responseData">the response data that the target channel sends back</param>
        /// <param name="timeOutInSeconds">the maximum number of seconds to wait for the response</param>
        /// <returns>true if a response is received within the 'timeOutInSeconds' parameter or false if a response wasn't received</returns>
        [ComVisible(true)]
        public bool Pull(string targetChannel, string command, string data, ref string responseData, int timeOutInSeconds)
        {
            bool pull;
            // The underlying Pull takes ref object, so the string is boxed here. On timeout that
            // call leaves the value untouched, so the caller gets back whatever it passed in.
            object response = responseData;
            pull = mCommunicator.Pull(targetChannel, command, data, ref response, timeOutInSeconds);
            // The remote side may reply with any object, and COM clients see only strings, so it
            // is converted the way VB's CStr would convert it.
            responseData = Conversions.ToString(response);
            return pull;
        }

        /// <summary>
        /// dispatches an event to the ComDataReceived interface when a message is received by this communicator
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">event arguments</param>
        private void mCommunicator_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // The event is null while no COM client is connected to it, so there is nothing to
            // raise.
            if (ComDataReceived is not null)
            {
                // Data is typed object and is converted to a string for the dispatch interface.
                // Command is already a string.
                ComDataReceived(e.SourceChannelName, (string)e.Command, Conversions.ToString(e.Data));
            }
        }
    }
}
