namespace Autodesk.Takeoff.Utilities.Diagnostics
{
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Collections.Generic;
    using System.Threading;
    using System.Security;
    using System.Globalization;


    /// <summary>
    /// This class is used to monitor MetricMonitor class usage in order to catch unexpected win32 exception 
    /// due to some internal defect in our business logic code, or any API use mistakes from managed code side.
    /// </summary>
    /// <remarks>
    /// Sample usage code
    ///           MetricMonitor.Instance.PushTimer("Example");
    ///           ...Business Logic code to check its reliability and performance...
    ///           MetricMonitor.Instance.Pop();
    /// </remarks>

    public abstract class MonitorItem
    {
        #region  Methods of Class MonitorItem

        /// <summary>
        /// Called by MetricMonitor.Push after the item is on the thread's stack and before its XML
        /// node is opened.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Called by MetricMonitor.Pop right after the item is taken off the thread's stack.
        /// </summary>
        public abstract void Stop();

        public abstract void OutputDebug(int threadId);

        /// <summary>
        /// currEle is the node Push opened for this item, so whatever is written here nests under
        /// it.
        /// </summary>
        public abstract void OutputXml(XmlElement currEle, int threadId, string fileName);

        /// <summary>
        /// The result is used as an XML element name, so it must be a valid XML name or Push fails
        /// while logging.
        /// </summary>
        public abstract string Name();

        #endregion
    }

    // this is the main class to monitor flow of Managed Code. You can inherited
    // from MonitorItem and make different monitor items.
    public class MetricMonitor
    {
        #region Native methods to invoke win32 dll, for internal use

        /// <summary>
        /// Holds the P/Invoke declarations; the private constructor keeps it from being
        /// instantiated.
        /// </summary>
        private class NativeMethods
        {
            /// <summary>
            /// The Unicode entry point writes into the managed string passed as lpReturnString, so
            /// callers pass a space-filled string of at least nSize characters.
            /// </summary>
            [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true,
            CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, ExactSpelling = true)]
            public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName,
            string lpDefault, string lpReturnString, int nSize, string lpFilename);

            private NativeMethods()
            {
            }
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// Singleton instance of DiagMgr
        /// </summary>
        /// 
        private static MetricMonitor instance = new MetricMonitor();

        /// <summary>
        /// Thread based diagnostics data holder.  
        /// </summary>
        private Dictionary<int, Stack<MonitorItem>> monitorItems;

        /// <summary>
        /// Flag for signaling when DiagMgr has been initialized.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Flag for signaling if diagnostics data should be saved.
        /// </summary>
        private bool loggingEnabled;

        /// <summary>
        /// File path for logging diagnostics data.
        /// </summary>
        private string logFile;

        /// <summary>
        /// The diagnostics XML file.
        /// </summary>
        private XmlDocument xmlDoc;

        /// <summary>
        /// Root element of the diagnostics XML file; each thread's current point is kept in
        /// xmlThreadEle.
        /// </summary>
        private XmlElement xmlCurrEle;

        /// <summary>
        /// Current point in the diagnostics XML file for each managed thread id.
        /// </summary>
        private Dictionary<int, XmlElement> xmlThreadEle;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Creates a DiagMgr object.
        /// </summary>
        protected MetricMonitor()
        {
            // There is one stack per managed thread id, so nested Push/Pop pairs only match within
            // the same thread.
            monitorItems = new Dictionary<int, Stack<MonitorItem>>();
            xmlThreadEle = new Dictionary<int, XmlElement>();
            initialized = false;
            loggingEnabled = false;
        }
        #endregion

        #region IDiagMgr Members

        #region Normal Methods

        /// <summary>
        /// Initializes the Diagnostics Manager
        /// </summary>
        protected void Initialize()
        {
            // Runs its body once; every Instance access calls it, so the INI file is read only on
            // first use.
            if (!initialized)
            {
                // diagnostics.ini is looked up next to the process executable, not in the working
                // directory.
                string iniFile = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "diagnostics.ini");
                // Without the file every key reads as its default ("0": no logging), so the native
                // calls, which Mono does not have, are skipped.
                if (!File.Exists(iniFile))
                {
                    initialized = true;
                    return;
                }
                // The buffer must hold 64 characters, because the native call writes up to nSize
                // characters into it in place.
                string Value = new string(' ', 64);

                NativeMethods.GetPrivateProfileString("Logging", "enabled", "0", Value, 64, iniFile);
                // The native call ends its text with a null character, and the rest of the buffer
                // stays spaces, so only the part before the first '\0' is the value.
                string[] tempArray = Value.Split('\0');
                Value = tempArray[0];
                // Only an exact value of 1 turns logging on; the default "0" keeps it off.
                int enabledValue;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.CurrentCulture, out enabledValue) && enabledValue == 1)
                {
                    string logPath = string.Empty;
                    // Fills logPath with either the configured Path or the temp-folder fallback.
                    bool validLogPath = GetLogPath(iniFile, ref logPath);

                    if (validLogPath)
                    {
                        //  Determine the first free log file name by starting with log00001.xml and
                        //      increment the counter until a free name is found.
                        int logIndex = 1;
                        // Probes log00001.xml, log00002.xml and so on; the first name that does
                        // not exist is kept, so earlier runs' logs are never overwritten.
                        do
                        {
                              logFile = Path.Combine(logPath, string.Format(CultureInfo.CurrentCulture, "log{0:00000}.xml", logIndex));
                            ++logIndex;
                        }
                        while (File.Exists(logFile));

                        //  A free file has been found.  Create the XML file and initialize the document.
                        try
                        {
                            // The file is saved once here with just the root element, so a later
                            // failure still leaves a well-formed document on disk.
                            xmlDoc = new XmlDocument();
                            xmlCurrEle = xmlDoc.CreateElement("diagnostics");
                            xmlDoc.AppendChild(xmlCurrEle);
                            xmlDoc.Save(logFile);
                            // Set only after the save succeeds; any failure above leaves logging
                            // off instead of stopping the application.
                            loggingEnabled = true;
                        }
                        catch (UnauthorizedAccessException)
                        {
                        }
                        catch (IOException)
                        {
                        }
                        catch (XmlException)
                        {
                        }
                        catch (Exception)
                        {
                            //  Carry on without failing out, but without logging.
                        }
                    }
                }

                Value = new string(' ', 64);
                NativeMethods.GetPrivateProfileString("Logging", "debugout", "1", Value, 64, iniFile);
                tempArray = Value.Split('\0'); Value = tempArray[0];
                // The debugout value is parsed but the result is not stored.
                int debugOut;
                int.TryParse(Value, NumberStyles.Integer, CultureInfo.CurrentCulture, out debugOut);

                // Set even when logging stayed off, so a missing or disabled INI is not read
                // again.
                initialized = true;
            }
        }

        /// <summary>
        /// Singleton instance of the Diagnostics Manager
        /// </summary>
        public static MetricMonitor Instance
        {
            get
            {
                // Initialization is deferred to the first access instead of the static
                // constructor.
                instance.Initialize();
                return instance;
            }
        }

        /// <summary>
        /// Pushes an item on the diagnostics stack
        /// </summary>
        public void Push(MonitorItem item)
        {
            // Determine the thread of the calling code
            int threadId = Thread.CurrentThread.ManagedThreadId;

            // Check if we're already tracking this thread.  If not, create 
            // a stack for it.
            Stack<MonitorItem> itemStack;
            lock (monitorItems)
            {
                if (!monitorItems.ContainsKey(threadId))
                {
                    // The first Push on a thread creates that thread's stack.
                    monitorItems.Add(threadId, new Stack<MonitorItem>());
                }

                // Push the current item onto the stack and start monitoring
                itemStack = monitorItems[threadId];
            }
            if (itemStack != null)
            {
                itemStack.Push(item);
            }
            // The item is started after it is on the stack, so any time Start measures includes
            // none of the stack work.
            item.Start();

            // If capturing diagnostics data, add a new node to the DOM, 
            // this node will containing this item.
            if (loggingEnabled)
            {
                lock (monitorItems)
                {
                    XmlElement parentEle;
                    if (!xmlThreadEle.TryGetValue(threadId, out parentEle))
                    {
                        parentEle = xmlCurrEle;
                    }
                    XmlElement node = xmlDoc.CreateElement(item.Name());
                    // The thread's current point moves down to the new node, so the next Push on
                    // this thread nests inside it until the matching Pop.
                    xmlThreadEle[threadId] = (XmlElement)parentEle.AppendChild(node);
                }
            }

        }

        /// <summary>
        /// Pops an item off the diagnostics stack.
        /// </summary>
        public void Pop()
        {
            // Get the thread of the calling code.
            int threadId = Thread.CurrentThread.ManagedThreadId;
            Stack<MonitorItem> itemStack;
            lock (monitorItems)
            {
                if (!monitorItems.ContainsKey(threadId))
                {
                    // A Pop on a thread that never pushed does nothing, including no change to the XML
                    // position.
                    return;
                }

                // Get the thread stack and retrieve last item.
                itemStack = monitorItems[threadId];
            }
            MonitorItem item = null;
            if (itemStack != null && itemStack.Count > 0)
            {
                item = itemStack.Pop();
                if (item != null)
                {
                    // Stop is called before OutputXml, so the written data reflects the stopped
                    // item.
                    item.Stop();
                }
            }

            // If logging, update the log file with this item's statistics.
            if (loggingEnabled)
            {
                lock (monitorItems)
                {
                    XmlElement threadEle;
                    if (!xmlThreadEle.TryGetValue(threadId, out threadEle))
                    {
                        threadEle = xmlCurrEle;
                    }
                    try
                    {
                        item.OutputXml(threadEle, threadId, logFile);
                    }
                    catch (ArgumentException)
                    {
                        //I this case, I just do nothing for the log writing.
                    }
                    catch (SystemException)
                    {
                    }
                    // Moves back up to the parent, which undoes the step down taken in the matching
                    // Push.
                    xmlThreadEle[threadId] = (XmlElement)threadEle.ParentNode;
                }
            }

        }

        /// <summary>
        /// Gives an item an empty span: it is started, stopped and written straight away.
        /// </summary>
        public void PushAndPop(MonitorItem item)
        {
            Push(item);
            Pop();
        }
        #endregion

        #region Push/Pop based shortcut method.

        /// <summary>
        /// Must be paired with a later Pop on the same thread.
        /// </summary>
        public void PushTimer(string contextIn)
        {
            Push(new MonitorItemTimer(contextIn));
        }

        public void WriteInfo(string contextIn)
        {
            // Writes a single info entry with no description and leaves the stack depth unchanged.
            this.PushAndPop(new MonitorItemInfo(contextIn, string.Empty));
        }

        public void WriteInfo(string contextIn, string desc)
        {
            this.PushAndPop(new MonitorItemInfo(contextIn, desc));
        }

        #endregion 

        #region Helper functions

        /// <summary>
        /// Gets the file path for logging diagnostics files.
        /// </summary>
        /// <param name="iniFile">The *.ini file with settings.</param>
        /// <param name="logPath">The ref param where the path will be returned.</param>
        /// <returns>A boolean indicating if a valid log file path could be found.</returns>
        private bool GetLogPath(string iniFile, ref string logPath)
        {
            // 260 characters matches the classic Windows MAX_PATH limit for the configured path.
            string logFileString = new string(' ', 260);
            NativeMethods.GetPrivateProfileString
                ("Logging", "Path", string.Empty, logFileString, 260, iniFile);
            string[] tempArray = logFileString.Split('\0');
            // An absent Path key yields the empty default, which CreateDir rejects, so the temp
            // folder is used.
            string myLogPath = tempArray[0];

            // Check if the default path exists or is valid, first.
            if (CreateDir(myLogPath))
            {
                logPath = myLogPath;
                return true;
            }

            // butSometimes we don't have write permission on default path.  In this case,
            // we try to use a path definitely o.k.
            string tmp = Path.GetTempPath();
            // Fallback folder under the user's temp path.
            string altPath = Path.Combine(tmp, "Autodesk_Quantity_Takeoff_Logs");
            if(CreateDir(altPath))
            {
               logPath = altPath;
               return true;
            }

            // Cannot find a valid log path.
            return false;
        }

        /// <summary>
        /// Tries to create a directory if it does not exist yet already.
        /// </summary>
        /// <param name="filePath">The file path to which to attempt to creaete a directory.</param>
        private bool CreateDir(string filePath)
        {
            // An empty path counts as unusable instead of being handed to
            // Directory.CreateDirectory.
            if (string.IsNullOrEmpty(filePath))
                return false;

            if (!Directory.Exists(filePath))
            {
                try
                {
                    Directory.CreateDirectory(filePath);
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
                catch (PathTooLongException)
                {
                    return false;
                }
                catch (DirectoryNotFoundException)
                {
                    return false;
                }
                catch (IOException)
                {
                    return false;
                }
                catch (ArgumentException)
                {
                    return false;
                }
                catch (NotSupportedException)
                {
                    return false;
                }
            }
            // Also returns true when the directory already existed.
            return true;
        }

        #endregion

        #endregion
    }
}
