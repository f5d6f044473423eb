using System;
using System.Collections.Generic;
using System.Text;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The errors that logging in and initializing an application or a document leave behind
    /// (Application.InitErrors). Login and OpenWorkspace turn Enabled on around their own steps
    /// and read Count and Description afterwards; while Enabled is off nothing is collected.
    /// </summary>
    public class ErrorStack
    {
        private readonly Application mApplication;
        private readonly List<string> mMessages = new List<string>();
        private bool mEnabled = true;
        private int mCount;

        public ErrorStack(Application application)
        {
            mApplication = application;
        }

        public Application Application => mApplication;

        /// <summary>
        /// Whether Add and AddSimple collect errors.
        /// </summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        /// <summary>
        /// The number of errors collected. A caller may raise it without adding an entry, when
        /// it has shown the error itself but the login must still count as failed.
        /// </summary>
        public int Count
        {
            get { return mCount; }
            set { mCount = value; }
        }

        /// <summary>
        /// The collected messages, one a line, in the order they came.
        /// </summary>
        public string Description
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (string message in mMessages)
                {
                    if (sb.Length > 0)
                        sb.Append("\r\n");
                    sb.Append(message);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Collects the message followed by the exception's message, if there is one.
        /// </summary>
        public void Add(System.Exception exception, string message)
        {
            if (exception != null)
                message = string.IsNullOrEmpty(message) ? exception.Message : message + "\r\n" + exception.Message;
            AddSimple(exception, message);
        }

        /// <summary>
        /// Collects the message as it is; the exception is not added to the text.
        /// </summary>
        public void AddSimple(System.Exception exception, string message)
        {
            if (!mEnabled)
                return;
            mMessages.Add(message ?? "");
            mCount++;
        }

        public void Clear()
        {
            mMessages.Clear();
            mCount = 0;
        }
    }
}
