/*
 * Three kinds of monitor entry share MonitorItem's calls: a timer, a note and a fault with its
 * stack. Each reports as one debug-output line tagged with a thread id, or as attributes on a
 * given XML element whose whole document is then saved to a file.
 */
namespace Autodesk.Takeoff.Utilities.Diagnostics
{
    using System.Diagnostics;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// Measures the time between Push and Pop of a context, or of a using block, which writes
    /// the time to the debug output when it ends.
    /// </summary>
    public class MonitorItemTimer : MonitorItem, System.IDisposable
    {
        private readonly string mContext;
        private readonly Stopwatch mWatch = new Stopwatch();

        public MonitorItemTimer(string context)
        {
            mContext = context;
            // The watch starts on construction, so a using block times itself without calling
            // Start.
            mWatch.Start();
        }

        public void Dispose()
        {
            Stop();
            // Reports under the disposing thread's id; for a using block that is the thread that
            // ran the timed code.
            OutputDebug(System.Threading.Thread.CurrentThread.ManagedThreadId);
        }

        public override void Start()
        {
            // Restart clears earlier elapsed time, so time before Start is not counted.
            mWatch.Restart();
        }

        public override void Stop()
        {
            mWatch.Stop();
        }

        public override void OutputDebug(int threadId)
        {
            // Elapsed time can be read while the watch runs, so output before Stop shows the time
            // so far.
            Debug.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0}] {1}: {2} ms", threadId, mContext, mWatch.ElapsedMilliseconds));
        }

        public override void OutputXml(XmlElement currEle, int threadId, string fileName)
        {
            currEle.SetAttribute("Context", mContext);
            currEle.SetAttribute("Thread", threadId.ToString(CultureInfo.InvariantCulture));
            currEle.SetAttribute("Milliseconds", mWatch.ElapsedMilliseconds.ToString(CultureInfo.InvariantCulture));
            // Every call saves the whole owning document to fileName, so each reported item
            // rewrites the file.
            currEle.OwnerDocument.Save(fileName);
        }

        public override string Name()
        {
            return "Timer";
        }
    }

    /// <summary>
    /// A single note about a context.
    /// </summary>
    public class MonitorItemInfo : MonitorItem
    {
        private readonly string mContext;
        private readonly string mDescription;

        public MonitorItemInfo(string context, string description)
        {
            mContext = context;
            mDescription = description;
        }

        public override void Start()
        {
        }

        public override void Stop()
        {
        }

        public override void OutputDebug(int threadId)
        {
            Debug.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0}] {1}: {2}", threadId, mContext, mDescription));
        }

        public override void OutputXml(XmlElement currEle, int threadId, string fileName)
        {
            currEle.SetAttribute("Context", mContext);
            currEle.SetAttribute("Thread", threadId.ToString(CultureInfo.InvariantCulture));
            currEle.SetAttribute("Description", mDescription);
            currEle.OwnerDocument.Save(fileName);
        }

        public override string Name()
        {
            return "Info";
        }
    }

    /// <summary>
    /// A fault in a context, with the call stack it was thrown from.
    /// </summary>
    public class MonitorItemCallStack : MonitorItemInfo
    {
        /// <summary>
        /// fault.ToString() holds the type, message and stack trace, so the stack is kept as the
        /// description; a null fault throws here.
        /// </summary>
        public MonitorItemCallStack(string context, System.Exception fault)
            : base(context, fault.ToString())
        {
        }

        public override string Name()
        {
            return "CallStack";
        }
    }
}
