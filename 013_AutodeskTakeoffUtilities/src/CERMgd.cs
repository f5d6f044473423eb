using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using Autodesk.Takeoff.Utilities.Properties;


namespace Autodesk.Takeoff.Utilities
{
    /// <summary>
    /// Contians logic to create and submit application crash dumps
    /// for both managed and unmanaged code.
    /// </summary>
    public static class CERMgd
    {
        #region P/Invoke methods
        /// <summary>
        /// P/Invoke declarations; the private constructor keeps the class from being instantiated.
        /// </summary>
        private class NativeMethods
        {
            [DllImport("dbghelp.dll")]
            public static extern int MiniDumpWriteDump(IntPtr hProcess, int pid, IntPtr hFile, int dumpType,
                ref MINIDUMP_EXCEPTION_INFORMATION exceptionParam, IntPtr UserStreamParam, IntPtr callbackParam);

            [DllImport("kernel32.dll")]
            public static extern uint GetCurrentThreadId();

            private NativeMethods()
            {
            }
        }
        #endregion

        #region Memebers

        /// <summary>
        /// Sequential layout matches the native MINIDUMP_EXCEPTION_INFORMATION that
        /// MiniDumpWriteDump reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct MINIDUMP_EXCEPTION_INFORMATION
        {
            public Int32 ThreadId;
            public IntPtr ExceptionPointers;
            public Int32 ClientPointers;
        }

        /// <summary>
        /// This method creates a Exception information and passes
        /// as a parameter to SendMinDump method to create a minidump
        /// </summary>
        /// <param name="pExceptionInfo">Pointer to an exception information.</param>
        /// <returns>Returns  a constant value that directs how the unhandled exception is handled.</returns>
        public static Int32 UnhandledExceptionFilter(IntPtr pExceptionInfo)
        {
            // create cerParams
            CERParams cerParams = new CERParams(false, true);
            // Called before the dump is written, so it runs even if writing the dump throws.
            Autodesk.Takeoff.Utilities.CIP.OnCrash(cerParams);
            try
            {
                CERMgd.SendMiniDump(pExceptionInfo, ref cerParams);
            }
            catch (ArgumentException argEx)
            {
                MessageBox.Show(argEx.Message);
            }
            catch (ExternalException externalEx)
            {
                MessageBox.Show(externalEx.Message);
            }

            // Returning 1 (EXCEPTION_EXECUTE_HANDLER) tells Windows the exception has been
            // handled.
            return 1;
        }

        /// <summary>
        /// This method is used to create a mini dump file and send the
        /// the crash information to autodesk
        /// </summary>
        /// <param name="pExceptionInfo">Pointer to the exception structure.</param>
        /// <param name="cerParams">Structure with required arguments.</param>
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public static void SendMiniDump(IntPtr pExceptionInfo, ref CERParams cerParams)
        {
      
                bool bResult = true;

            MINIDUMP_EXCEPTION_INFORMATION mi;

            // The native thread id is needed here; a managed thread id would not match the thread
            // in the dump.
            mi.ThreadId = (int) NativeMethods.GetCurrentThreadId();
            mi.ExceptionPointers = pExceptionInfo;
            // A value of 1 means ExceptionPointers is an address inside the process being dumped.
            mi.ClientPointers = 1;

            Process myProcess = null;
      
            // The dump always goes to qtoDump.dmp in the temp folder, replacing any earlier dump.
            using (FileStream dumpFile = File.Create(CERParams.DMPFile))
            {
                IntPtr hFile = dumpFile.SafeFileHandle.DangerousGetHandle();
               
                if (hFile != IntPtr.Zero)
                {
                    myProcess = Process.GetCurrentProcess();
                    // A value of 0 is MiniDumpNormal, the smallest dump type.
                    int dumpType = 0;
                    NativeMethods.MiniDumpWriteDump(myProcess.Handle, myProcess.Id, hFile, dumpType, ref mi,
                     IntPtr.Zero, IntPtr.Zero);
                    dumpFile.Close();
                    bResult = true;
                }
            }
            if (bResult)
            {
                if (cerParams == null) throw new ArgumentNullException("cerParams");
                string args = cerParams.CommandLineArgs;
                Process proc = new Process();

                proc.StartInfo.FileName = CERParams.SendDmpExe;
                proc.StartInfo.Arguments = args;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.EnableRaisingEvents = true;
                // The sender runs as a separate process, so it keeps running after this process is
                // killed below.
                bool bSuccess = proc.Start();
                
                if (!bSuccess)
                {
               
                    proc.Kill();//kill recovery process.
                    proc.WaitForExit(10000);
                    bSuccess = proc.Start();

                }
            }
            if (myProcess != null)
            {
                // Ends the current process after the sender has been started, so nothing runs
                // after the crash report.
                myProcess.Kill();
            }
        }

        #region Managed Code only resources
        /// <summary>
        /// Gets the Product Name.
        /// </summary>
        public static string ProductName
        {
            get
            {
                return Autodesk.Takeoff.Utilities.Properties.Resources.STR_PRODUCTNAME;
            }
        }

        /// <summary>
        /// Out of memory exception message.
        /// </summary>
        public static string OutOfMemoryExceptionMessage
        {
            get
            {
                return Resources.STR_OUTOFMEMORYERRMSG;
            }
        }

        #endregion

        #endregion
    }
}
