/*
 * Wraps a TBConnection given at construction together with a batch-mode flag and a bin directory.
 * Callers outside the assembly can read both but not change them, since they are set only through
 * internal write-only properties. Run does nothing here and is meant to be overridden, while
 * LoadConfig hands this client and a file name to a new Server.
 */
using Autodesk.Map.IM.Data;
using System;

namespace Autodesk.Map.IM.Batch
{
    public class Client
    {
        /// <summary>
        /// Stays false until code in the same assembly sets it through SetIsBatchMode.
        /// </summary>
        private bool mIsBatchMode = false;

        /// <summary>
        /// Starts as an empty string rather than null until SetBinDirectory assigns it.
        /// </summary>
        private string mBinDirectory = "";

        private TBConnection mConnection;

        public Client(TBConnection connection)
        {
            mConnection = connection;
        }

        public TBConnection Connection
        {
            get
            {
                TBConnection Connection_PRIVATEGET = default;
                Connection_PRIVATEGET = mConnection;
                return Connection_PRIVATEGET;
            }
        }

        public bool IsBatchMode
        {
            get
            {
                bool IsBatchMode_PRIVATEGET = default;
                IsBatchMode_PRIVATEGET = mIsBatchMode;
                return IsBatchMode_PRIVATEGET;
            }
        }

        internal bool SetIsBatchMode
        {
            set
            {
                mIsBatchMode = value;
            }
        }

        /// <summary>
        /// Empty base body, so calling Run on a plain Client has no effect; subclasses override it
        /// to do the work.
        /// </summary>
        public virtual void Run()
        {
        }

        public string BinDirectory
        {
            get
            {
                string BinDirectory_PRIVATEGET = default;
                BinDirectory_PRIVATEGET = mBinDirectory;
                return BinDirectory_PRIVATEGET;
            }
        }

        internal string SetBinDirectory
        {
            set
            {
                mBinDirectory = value;
            }
        }

        public bool IsWeb
        {
            get
            {
                bool IsWeb_PRIVATEGET = default;
                // Read from the environment on every call, not cached; a non-interactive process
                // such as a Windows service counts as web.
                IsWeb_PRIVATEGET = !Environment.UserInteractive;
                return IsWeb_PRIVATEGET;
            }
        }

        public void LoadConfig(string filename)
            {
            // A new Server is built on each call, so no Server instance is shared between loads.
            Server sc = new Server();
            sc.LoadConfig(this, filename);
            }

    }
}
