using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Runs a web interaction on its own thread (Server.RunInteractionThread): the handler gets the
    /// interaction's arguments, and the end of the run clears the running flag, so the waiting
    /// caller sees the thread stopped.
    /// </summary>
    internal class InteractionWrapper
    {
        private readonly InteractionEventHandler mFunctionAddress;
        private readonly InteractionEventArgs mArgs;

        internal InteractionWrapper(InteractionEventHandler functionAddress, InteractionEventArgs e)
        {
            mFunctionAddress = functionAddress;
            mArgs = e;
        }

        internal void Run()
        {
            try
            {
                mFunctionAddress(null, mArgs);
            }
            finally
            {
                Server.EndInteractionThread();
            }
        }
    }
}
