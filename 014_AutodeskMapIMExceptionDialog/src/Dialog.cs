/*
 * Reports an unhandled exception to the user and optionally ends the process. The public entry
 * point logs the exception and compares loaded assembly file versions. It then sorts every
 * relevant assembly into an AssemblyType and walks the exception chain to pick a causing
 * exception, and a method or assembly to blame. That result decides between a configuration
 * dialog, an error-report (CER) flow and a fatal-error dialog. When the process is to be killed,
 * ProcessKill subscribers run, log4net is shut down and the process is killed. Only the first
 * killing call does this work.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using Autodesk.Map.IM.CER;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Exception.FormatProviders;
using Autodesk.Map.IM.Exception.SecurityException;

using log4net;

using Autodesk.Windows;
using System.Threading;

namespace Autodesk.Map.IM.ExceptionDialog
{
    using Exception = System.Exception;

    public static class Dialog
    {
        #region private static fields
        /// <summary>
        /// Logger created on first use by the Log helpers and cleared just before
        /// LogManager.Shutdown on the kill path, so a later log call would fetch a fresh logger.
        /// </summary>
        private static ILog cachedLog;
        /// <summary>
        /// Stays 0 until the first call with killProcess set swaps in -1; any later killing call
        /// sees a non-zero value and returns at once. Calls that do not kill never read or change
        /// it.
        /// </summary>
        private static int exceptionDialogRunning = 0;

        /// <summary>
        /// Maps a public key token, read as a ulong, to an AssemblyType. TryGetAssemblyType builds
        /// it on first use.
        /// </summary>
        private static Dictionary<UInt64, AssemblyType> publicKeyTokens;
        #endregion

        #region public static events
        /// <summary>
        /// Raised only on the kill path, after the dialogs close and before the process is killed.
        /// The sender is the current Process. Handlers run in reverse subscription order, and an
        /// exception from one is logged without stopping the rest.
        /// </summary>
        public static event EventHandler ProcessKill;
        #endregion

        #region public static methods
        /// <summary>
        /// Same as the overload below with no owner window, so any message boxes and dialogs it
        /// opens use the default owner.
        /// </summary>
        public static void ShowExceptionDialog(Exception exception, bool killProcess = true, bool askForCER = false)
        {
            ShowExceptionDialog(null, exception, killProcess, askForCER);
        }

        /// <summary>
        /// Killing the process excludes asking about CER, so askForCER is forced off. Only a
        /// non-killing call can offer the user the choice to abort without sending a report.
        /// </summary>
        public static void ShowExceptionDialog(IWin32Window owner, Exception exception, bool killProcess = true, bool askForCER = false)
        {
            if (killProcess)
            {
                askForCER = false;
            }

            // only kill process for exception after first callback for exception handler
            if (killProcess && Interlocked.Exchange(ref exceptionDialogRunning, -1) != 0)
                return;

            // Declared outside the try so that the outer catch can add the version mismatch text
            // to its fallback message. It stays null if the failure happens before the check runs.
            string assemblyVersionsCheck = null;
            try
            {
                if (exception == null)
                {
                    // Thrown inside the try, so it goes to the outer catch, where it is logged and
                    // shown as an analysis failure. The kill path in finally still runs.
                    throw new ArgumentNullException(nameof(exception));
                }

                // A process without a user session cannot show dialogs. The wrapped exception is
                // logged by the outer catch, which skips its own message box for the same reason.
                if (!Environment.UserInteractive)
                {
                    var runTimeException = new InvalidOperationException();
                    throw new InvalidOperationException(runTimeException.Message, exception);
                }

                LogFatal(exception.Message, exception);

                assemblyVersionsCheck = CheckTopobaseAssemblyVersions();

                // Defaults used if analysis fails: no cause and no blame, so the flow treats the
                // failure as an application error and goes to the CER path. The configuration
                // dialog is not shown in that case.
                Exception cause = null;
                bool applicationError = true;
                MethodBase methodToBlame = null;
                Assembly assemblyToBlame = null;
                bool configurationRelated = false;
                IDictionary<Assembly, AssemblyType> assemblies = null;
                try
                {
                    assemblies = AnalyseAssemblies(exception);
                    cause = GetCausingException(exception, assemblies, out methodToBlame, out assemblyToBlame);
                    applicationError = IsApplicationError(cause);
                    // An application error blamed on an assembly classified as ThirdParty is
                    // reported as a fatal error rather than sent to CER.
                    if (applicationError && assemblyToBlame != null && assemblies[assemblyToBlame] == AssemblyType.ThirdParty)
                    {
                        applicationError = false;
                    }

                    if (cause is ThirdPartyUserDefinedServerException)
                    {
                        var thirdPartyException = (ThirdPartyUserDefinedServerException)cause;
                        if (thirdPartyException.ResponseFlags.HasValue)
                        {
                            // For a user-defined server exception that carries response flags, CER
                            // stays possible only if the flags include ASK_USER_ABOUT_CER. Without
                            // flags the earlier decision stands.
                            applicationError &= (thirdPartyException.ResponseFlags.Value.Test(Autodesk.Map.IM.Exception.Response.ASK_USER_ABOUT_CER));
                        }
                    }

                    configurationRelated = IsConfigurationRelated(cause);
                }
                catch (Exception ex)
                {
                    // Analysis is best effort. Whatever values were set before the failure are
                    // kept and used below.
                    LogError("Exception while analyzing exception.", ex);
                }

                bool atLeastOneDialogAlreadyDisplayed = false;

                // The configuration dialog is shown in addition to, not instead of, the paths
                // below. atLeastOneDialogAlreadyDisplayed lets ShowFatalError skip its generic
                // message afterwards.
                if (configurationRelated && cause != null)
                {
                    var desktopExceptionDialog = new ErrorRelatedToConfigurationDialogDesktop();
                    desktopExceptionDialog.ErrorMessage = cause.Message;
                    if (!killProcess)
                    {
                        desktopExceptionDialog.MainMessage = Properties.Resources.TopobaseFatalErrorOperationMustBeAborted;
                    }
                    try
                    {
                        // Form.ActiveForm is tried as owner first. If that throws, the dialog is
                        // shown again with no owner.
                        desktopExceptionDialog.ShowDialog(Form.ActiveForm);
                        atLeastOneDialogAlreadyDisplayed = true;
                    }
                    catch (Exception ex)
                    {
                        LogError("Failed to open the error dialog with Form.ActiveForm.", ex);
                        desktopExceptionDialog.ShowDialog();
                        atLeastOneDialogAlreadyDisplayed = true;
                    }
                }

                // application error
                if (applicationError)
                {
                    // The task dialog is tried first. Any exception from it falls back to a plain
                    // Yes/No message box with the same messages. A "no" answer skips the report
                    // entirely.
                    if (askForCER)
                    {
                        var exceptionMessages = new StringBuilder();
                        ExtractExceptionMessages(exceptionMessages, exception);

                        try
                        {
                            applicationError = AskUserIfCerShouldBeShownTaskDialog(owner, exceptionMessages);
                        }
                        catch
                        {
                            applicationError = AskUserIfCerShouldBeShownMessageBox(owner, exceptionMessages);
                        }
                    }

                    if (applicationError)
                    {
                        ShowCER(owner, exception, cause, methodToBlame, assemblyToBlame, assemblies, assemblyVersionsCheck);
                    }
                }
                else
                {
                    // The finally ensures CER metrics are updated even when the fatal dialog
                    // throws. A metrics failure is logged and shown, and does not reach the outer
                    // catch.
                    try
                    {
                        // fatal error
                        ShowFatalError(owner, exception, cause, methodToBlame, assemblyToBlame, assemblies, assemblyVersionsCheck, atLeastOneDialogAlreadyDisplayed, killProcess);
                    }
                    finally
                    {
                        try
                        {
                            CERManager.UpdateMetrics();
                        }
                        catch (Exception ex)
                        {
                            LogError("Failed to update CER metrics.", ex);
                            MessageBox.Show(owner, Properties.Resources.UpdateMetricsExpMsg, Properties.Resources.FailedCERTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFatal(ex.Message, ex);

                // Last resort when analysis or a dialog throws: a generic message, plus the
                // version mismatch list if one was computed, shown without an owner.
                if (Environment.UserInteractive)
                {
                    string message = Properties.Resources.ErrorAnalyzingException;
                    if (!string.IsNullOrEmpty(assemblyVersionsCheck))
                    {
                        message += Environment.NewLine;
                        message += string.Format(Properties.Resources.AssemblyVersionCheckResult, assemblyVersionsCheck);
                    }
                    MessageBox.Show(message, Properties.Resources.FailedCERTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                // The nested try/finally blocks guarantee process.Kill runs even if a handler loop
                // or LogManager.Shutdown throws. Shutdown comes before Kill so log4net can flush
                // its appenders.
                if (killProcess)
                {
                    Process process = Process.GetCurrentProcess();
                    try
                    {
                        Delegate[] dels = ProcessKill.GetInvocationList();

                        // Walks the invocation list backwards so the most recently added handler
                        // runs first. Each handler is wrapped on its own so one failure cannot
                        // skip the others.
                        for (int i = dels.Length - 1; i >= 0; i--)
                        {
                            try
                            {
                                EventHandler eventHandler = (EventHandler)dels[i];
                                eventHandler(process, EventArgs.Empty);
                            }
                            catch (Exception ex)
                            {
                                LogError("ProcessKill EventHandler failed with exception.", ex);
                            }
                        }
                    }
                    finally
                    {
                        try
                        {
                            cachedLog = null;
                            LogManager.Shutdown();
                        }
                        finally
                        {
                            process.Kill();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fallback prompt used when the task dialog throws. It returns true only for Yes, meaning
        /// the report should be started.
        /// </summary>
        private static bool AskUserIfCerShouldBeShownMessageBox(IWin32Window owner, StringBuilder exceptionMessages)
        {
            // Resource line breaks are changed from CRLF to LF before the exception messages are
            // appended.
            var message = Properties.Resources.CurrentOperationWillBeAbortedAndAskForCERMsg.Replace("\r\n", "\n");
            var builder = new StringBuilder(message);
            builder.AppendLine();
            builder.Append(exceptionMessages);

            var talkAboutErrorReportResult = MessageBox.Show(owner, builder.ToString(), Properties.Resources.TaskDialogTitleUnexpectedSoftwareProblem, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            return (talkAboutErrorReportResult) == DialogResult.Yes;
        }

        /// <summary>
        /// Offers two command-link buttons with ids 1 (abort the operation) and 2 (send an error
        /// report). Only id 2 returns true. Cancellation is disabled, so the user has to pick one
        /// of the two buttons.
        /// </summary>
        private static bool AskUserIfCerShouldBeShownTaskDialog(IWin32Window owner, StringBuilder exceptionMessages)
        {
            var taskDialog = new TaskDialog();
            taskDialog.WindowTitle = Properties.Resources.TaskDialogTitleUnexpectedSoftwareProblem;
            taskDialog.MainInstruction = Properties.Resources.TaskDialogMainInstructionAnUnexpectedSoftwareProblemHasOccured;
            // The exception messages go into the footer area only when there are some, so an empty
            // chain shows no expandable section.
            if (exceptionMessages.Length > 0)
            {
                taskDialog.ExpandedText = exceptionMessages.ToString();
                taskDialog.ExpandFooterArea = true;
            }
            taskDialog.AllowDialogCancellation = false;
            taskDialog.UseCommandLinks = true;

            TaskDialogButton abortButton = new TaskDialogButton(1, Properties.Resources.TaskDialogButtonAbortOperation.Replace("\r\n", "\n"));
            TaskDialogButton sendErrorReportButton = new TaskDialogButton(2, Properties.Resources.TaskDialogButtonSendErrorReport.Replace("\r\n", "\n"));

            taskDialog.Buttons.Add(abortButton);
            taskDialog.Buttons.Add(sendErrorReportButton);

            taskDialog.MainIcon = TaskDialogIcon.Information;
            int selectedButton = taskDialog.Show(owner);
            return (selectedButton == 2);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Returns an empty string when every genuine loaded assembly has the same
        /// AssemblyFileVersion text as this assembly. Otherwise it returns a comma-separated list
        /// of mismatches such as "X version 1.2, Y version not known", or a single failure sentence
        /// when a check cannot be done.
        /// </summary>
        private static string CheckTopobaseAssemblyVersions()
        {
            Assembly entryAssembly = typeof(Dialog).Assembly;
            if (entryAssembly == null)
            {
                LogError("Unable to find assembly of ExceptionDialog.");
                return "Autodesk.Map.IM.ExceptionDialog.dll not found";
            }

            object[] assemblyFileVersions = typeof(Dialog).Assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
            if (assemblyFileVersions == null || assemblyFileVersions.Length != 1)
            {
                LogError(string.Format("Unable to determine version of {0}.", ExtractAssemblyName(entryAssembly)));
                return string.Format("{0} version not known", ExtractAssemblyName(entryAssembly));
            }

            AssemblyFileVersionAttribute currentVersion = (AssemblyFileVersionAttribute)assemblyFileVersions[0];
            StringBuilder incorrectAssemblyVersions = new StringBuilder();
            try
            {
                // A FileNotFoundException while reading the genuine attribute falls back to
                // checking the assembly's simple name for the product prefix. A TypeLoadException
                // anywhere in the loop abandons the whole check.
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    bool isGenuine;
                    try
                    {
                        isGenuine = IsGenuineTopobase(asm);
                    }
                    catch (FileNotFoundException ex)
                    {
                        LogError(string.Format("{0}: Unable to determine if genuine topobase.", ExtractAssemblyName(asm)), ex);
                        isGenuine = ExtractAssemblyName(asm).StartsWith("Autodesk.Map.IM.", StringComparison.Ordinal);
                    }

                    if (isGenuine)
                    {
                        // Satellite resource assemblies are skipped, so they never appear in the
                        // mismatch list.
                        if (!ExtractAssemblyName(asm).EndsWith(".resources", StringComparison.Ordinal))
                        {
                            AssemblyFileVersionAttribute assemblyVersion = null;
                            try
                            {
                                assemblyVersion = GetAssemblyVersion(asm);
                            }
                            catch (FileNotFoundException)
                            {
                            }

                            // A missing version, including one that could not be read because of
                            // FileNotFoundException, counts as a mismatch.
                            if (assemblyVersion == null)
                            {
                                LogError(string.Format("{0}: Unable to determine version.", ExtractAssemblyName(asm)));
                                if (incorrectAssemblyVersions.Length != 0)
                                {
                                    incorrectAssemblyVersions.Append(", ");
                                }

                                incorrectAssemblyVersions.Append(ExtractAssemblyName(asm));
                                incorrectAssemblyVersions.Append(" version not known");
                            }
                            else if (!String.Equals(currentVersion.Version, assemblyVersion.Version))
                            {
                                LogError(string.Format("{0}: Version {1} expected {2}.", ExtractAssemblyName(asm), assemblyVersion.Version, currentVersion.Version));
                                if (incorrectAssemblyVersions.Length != 0)
                                {
                                    incorrectAssemblyVersions.Append(", ");
                                }

                                incorrectAssemblyVersions.Append(ExtractAssemblyName(asm));
                                incorrectAssemblyVersions.Append(" version ");
                                incorrectAssemblyVersions.Append(assemblyVersion.Version);
                                // Drops a trailing ".00" from the version just appended, so
                                // "10.5.00" is listed as "10.5". "10.5.100" is kept because the
                                // character before "00" is not a dot. The check looks only at the
                                // builder's end, which is the version just written.
                                if (incorrectAssemblyVersions.Length >= 3 &&
                                    incorrectAssemblyVersions[incorrectAssemblyVersions.Length - 1] == '0' &&
                                    incorrectAssemblyVersions[incorrectAssemblyVersions.Length - 2] == '0' &&
                                    incorrectAssemblyVersions[incorrectAssemblyVersions.Length - 3] == '.')
                                {
                                    incorrectAssemblyVersions.Length -= 3;
                                }
                            }
                        }
                    }
                }
            }
            catch (TypeLoadException ex)
            {
                LogError("Unable to determine assembly versions.", ex);
                return "Unable to determine assembly versions";
            }
            return incorrectAssemblyVersions.ToString();
        }

        /// <summary>
        /// True when the assembly carries GenuineAssemblyAttribute. Callers catch the exceptions
        /// that can occur while reading the attribute and fall back to a name check.
        /// </summary>
        private static bool IsGenuineTopobase(Assembly assembly)
        {
            return assembly.GetCustomAttributes(typeof(Genuine.GenuineAssemblyAttribute), false).Length > 0;
        }

        /// <summary>
        /// Returns null unless exactly one AssemblyFileVersionAttribute is present.
        /// </summary>
        private static AssemblyFileVersionAttribute GetAssemblyVersion(Assembly assembly)
        {
            object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
            if (customAttributes.Length != 1)
            {
                return null;
            }
            return customAttributes[0] as AssemblyFileVersionAttribute;
        }

        /// <summary>
        /// Classifies, by simple name, every loaded assembly and every assembly seen in the
        /// exception chain. The steps are ordered. Known tokens give Framework. Genuine assemblies
        /// become Topobase and every other assembly starts as Unknown. Assemblies reachable from
        /// Topobase references become Library. Unknown assemblies are then checked as Dynamic,
        /// FromByteArray or XML serializer Framework. Remaining Unknown assemblies that reference
        /// Topobase, and their Unknown references, become ThirdParty. Because Library marking comes
        /// first, an assembly referenced by Topobase stays Library even if it also references
        /// Topobase.
        /// </summary>
        private static IDictionary<Assembly, AssemblyType> AnalyseAssemblies(Exception exception)
        {
            Dictionary<string, Assembly> assemblyNames = new Dictionary<string, Assembly>();
            try
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Put(assemblyNames, asm);
                }
            }
            catch (AppDomainUnloadedException)
            {
            }

            // Adds assemblies from each exception in the chain: its type, any blamed method or
            // assembly, and every stack frame's method. This lets assemblies missing from the
            // AppDomain list still be classified.
            while (exception != null)
            {
                Put(assemblyNames, exception.GetType().Assembly);
                if (exception is IMethodToBlame)
                {
                    MethodBase methodToBlame = ((IMethodToBlame)exception).MethodToBlame;
                    if (methodToBlame != null)
                    {
                        Put(assemblyNames, methodToBlame.Module.Assembly);
                    }
                }
                if (exception is IAssemblyToBlame)
                {
                    Assembly assemblyToBlame = ((IAssemblyToBlame)exception).AssemblyToBlame;
                    if (assemblyToBlame != null)
                    {
                        Put(assemblyNames, assemblyToBlame);
                    }
                }

                StackTrace st = new StackTrace(exception);
                for (int i = 0, count = st.FrameCount; i < count; i++)
                {
                    Put(assemblyNames, st.GetFrame(i).GetMethod().Module.Assembly);
                }
                exception = exception.InnerException;
            }

            Dictionary<Assembly, AssemblyType> assemblyTypeByAssembly = new Dictionary<Assembly, AssemblyType>(assemblyNames.Count);
            foreach (var asm in assemblyNames.Values)
            {
                AssemblyType assemblyType;
                if (TryGetAssemblyType(asm, out assemblyType))
                {
                    assemblyTypeByAssembly.Add(asm, assemblyType);
                    continue;
                }

                bool isGenuine;
                try
                {
                    isGenuine = IsGenuineTopobase(asm);
                }
                catch (TypeLoadException ex)
                {
                    LogError(string.Format("{0}: Unable to determine if genuine topobase.", ExtractAssemblyName(asm)), ex);
                    isGenuine = ExtractAssemblyName(asm).StartsWith("Autodesk.Map.IM.", StringComparison.Ordinal);
                }
                catch (FileNotFoundException ex)
                {
                    LogError(string.Format("{0}: Unable to determine if genuine topobase.", ExtractAssemblyName(asm)), ex);
                    isGenuine = ExtractAssemblyName(asm).StartsWith("Autodesk.Map.IM.", StringComparison.Ordinal);
                }

                if (isGenuine)
                {
                    assemblyTypeByAssembly.Add(asm, AssemblyType.Topobase);
                }
                else
                {
                    assemblyTypeByAssembly.Add(asm, AssemblyType.Unknown);
                }
            }

            // First breadth-first pass. Seeds are Unknown assemblies referenced by Topobase
            // assemblies. References whose simple names were not collected are ignored. The
            // Unknown check on dequeue stops an assembly queued twice from being processed twice.
            Queue<Assembly> queue = new Queue<Assembly>();
            foreach (var kvp in assemblyTypeByAssembly)
            {
                if (kvp.Value == AssemblyType.Topobase)
                {
                    foreach (var reference in kvp.Key.GetReferencedAssemblies())
                    {
                        string name = ExtractAssemblyName(reference.FullName);
                        Assembly assembly;
                        if (assemblyNames.TryGetValue(name, out assembly) && assemblyTypeByAssembly[assembly] == AssemblyType.Unknown)
                        {
                            queue.Enqueue(assembly);
                        }
                    }
                }
            }

            while (queue.Count > 0)
            {
                Assembly asm = queue.Dequeue();
                if (assemblyTypeByAssembly[asm] == AssemblyType.Unknown)
                {
                    assemblyTypeByAssembly[asm] = AssemblyType.Library;
                    foreach (var reference in asm.GetReferencedAssemblies())
                    {
                        string name = ExtractAssemblyName(reference.FullName);
                        Assembly assembly;
                        if (assemblyNames.TryGetValue(name, out assembly) && assemblyTypeByAssembly[assembly] == AssemblyType.Unknown)
                        {
                            queue.Enqueue(assembly);
                        }
                    }
                }
            }

            // Iterates over a snapshot so entries can be reassigned during the walk. An empty
            // Location marks FromByteArray. A Location that throws NotSupportedException marks
            // Dynamic and ends that entry's check. An XmlSerializerVersionAttribute then makes the
            // assembly Framework, even if it was just marked FromByteArray.
            foreach (var kvp in new List<KeyValuePair<Assembly, AssemblyType>>(assemblyTypeByAssembly))
            {
                if (kvp.Value == AssemblyType.Unknown)
                {
                    try
                    {
                        string location = kvp.Key.Location;
                        if (String.IsNullOrEmpty(location))
                        {
                            assemblyTypeByAssembly[kvp.Key] = AssemblyType.FromByteArray;
                        }
                    }
                    catch (NotSupportedException)
                    {
                        assemblyTypeByAssembly[kvp.Key] = AssemblyType.Dynamic;
                        continue;
                    }

                    object[] attrs = kvp.Key.GetCustomAttributes(typeof(XmlSerializerVersionAttribute), false);
                    if (attrs != null && attrs.Length > 0)
                    {
                        assemblyTypeByAssembly[kvp.Key] = AssemblyType.Framework;
                    }
                }
            }

            // Second breadth-first pass, reusing the queue, which is empty after the first pass.
            // Seeds are Unknown assemblies with at least one reference to a Topobase assembly.
            // Each seed is queued once thanks to the break.
            foreach (var kvp in assemblyTypeByAssembly)
            {
                if (kvp.Value == AssemblyType.Unknown)
                {
                    foreach (var reference in kvp.Key.GetReferencedAssemblies())
                    {
                        string name = ExtractAssemblyName(reference.FullName);
                        Assembly assembly;
                        if (assemblyNames.TryGetValue(name, out assembly) && assemblyTypeByAssembly[assembly] == AssemblyType.Topobase)
                        {
                            queue.Enqueue(kvp.Key);
                            break;
                        }
                    }
                }
            }

            while (queue.Count > 0)
            {
                Assembly asm = queue.Dequeue();
                if (assemblyTypeByAssembly[asm] == AssemblyType.Unknown)
                {
                    assemblyTypeByAssembly[asm] = AssemblyType.ThirdParty;
                    foreach (var reference in asm.GetReferencedAssemblies())
                    {
                        string name = ExtractAssemblyName(reference.FullName);
                        Assembly assembly;
                        if (assemblyNames.TryGetValue(name, out assembly) && assemblyTypeByAssembly[assembly] == AssemblyType.Unknown)
                        {
                            queue.Enqueue(assembly);
                        }
                    }
                }
            }

            // A FromByteArray entry takes the type of the first Topobase, Library, ThirdParty or
            // Framework entry whose Location equals its own, ignoring case. Entries whose Location
            // throws NotSupportedException are skipped.
            foreach (var kvp in new List<KeyValuePair<Assembly, AssemblyType>>(assemblyTypeByAssembly))
            {
                if (kvp.Value == AssemblyType.FromByteArray)
                {
                    string location = kvp.Key.Location;
                    foreach (var kvp2 in assemblyTypeByAssembly)
                    {
                        if (kvp2.Value != AssemblyType.FromByteArray && kvp2.Value != AssemblyType.Dynamic && kvp2.Value != AssemblyType.Unknown)
                        {
                            try
                            {
                                string location2 = kvp2.Key.Location;
                                if (string.Equals(location, location2, StringComparison.OrdinalIgnoreCase))
                                {
                                    assemblyTypeByAssembly[kvp.Key] = kvp2.Value;
                                    break;
                                }
                            }
                            catch (NotSupportedException)
                            {
                            }
                        }
                    }
                }
            }

            return assemblyTypeByAssembly;
        }

        /// <summary>
        /// Keys by simple name, and the first assembly stored under a name wins. A later assembly
        /// with the same simple name but another version or location is not added.
        /// </summary>
        private static void Put(Dictionary<string, Assembly> names, Assembly assembly)
        {
            string name = ExtractAssemblyName(assembly);
            if (!names.ContainsKey(name))
            {
                names.Add(name, assembly);
            }
        }

        /// <summary>
        /// Returns true only for an 8-byte public key token present in the table. Unsigned
        /// assemblies, and errors while reading the name, give Unknown and false.
        /// </summary>
        private static bool TryGetAssemblyType(Assembly assembly, out AssemblyType type)
        {
            byte[] publicKeyToken = null;
            try
            {
                publicKeyToken = assembly.GetName().GetPublicKeyToken();
            }
            catch
            {
            }

            if (publicKeyToken == null || publicKeyToken.Length != 8)
            {
                type = AssemblyType.Unknown;
                return false;
            }

            if (Dialog.publicKeyTokens == null)
            {
                Dialog.publicKeyTokens =
                    new Dictionary<ulong, AssemblyType>
                        {
                            { 9934998061407042231UL, AssemblyType.Framework },  // mscorlib
                            { 4182389475095035824UL, AssemblyType.Framework },
                            { 3841067650297413425UL, AssemblyType.Framework }
                        };
            }

            // The token bytes are read as an Int64 in the machine's byte order and then
            // reinterpreted as unsigned. A token matches only if those bytes give exactly one of
            // the table's keys.
            UInt64 token = (UInt64)BitConverter.ToInt64(publicKeyToken, 0);
            return publicKeyTokens.TryGetValue(token, out type);
        }

        private static string ExtractAssemblyName(Assembly assembly)
        {
            return ExtractAssemblyName(assembly.FullName);
        }

        /// <summary>
        /// Returns the text before the first comma of a full name, or the whole string when there
        /// is no comma. For example, "System.Xml, Version=..., Culture=neutral" gives "System.Xml".
        /// </summary>
        private static string ExtractAssemblyName(string fullName)
        {
            int index = fullName.IndexOf(',');
            if (index < 0)
            {
                return fullName;
            }
            return fullName.Substring(0, index);
        }

        /// <summary>
        /// Walks the chain from outermost to innermost and returns the exception to report, with
        /// its blamed method and assembly. An explicit IMethodToBlame or IAssemblyToBlame, a
        /// matching BlameCallerForExceptionAttribute, or one of the listed exception kinds stops
        /// the walk at once. Otherwise the latest plain exception becomes the result, and the walk
        /// goes on until the chain ends or the result is configuration related.
        /// </summary>
        private static Exception GetCausingException(Exception exception, IDictionary<Assembly, AssemblyType> assemblies, out MethodBase methodToBlame, out Assembly assemblyToBlame)
        {
            Exception result = exception;
            methodToBlame = null;
            assemblyToBlame = null;
            var ex = exception;
            // Collects frames across the whole chain, with each exception's frames added from
            // outermost caller to throw site. The last entry is therefore the deepest frame seen
            // so far, which GetMethodToBlame relies on when it walks backwards.
            List<MethodBase> methodsInStackTrace = new List<MethodBase>();

            do
            {
                if (ex is IMethodToBlame)
                {
                    methodToBlame = ((IMethodToBlame)ex).MethodToBlame;
                    if (methodToBlame != null)
                    {
                        assemblyToBlame = methodToBlame.Module.Assembly;
                        return ex;
                    }
                }
                if (ex is IAssemblyToBlame)
                {
                    assemblyToBlame = ((IAssemblyToBlame)ex).AssemblyToBlame;
                    if (assemblyToBlame != null)
                    {
                        methodToBlame = null;
                        return ex;
                    }
                }

                StackTrace st = new StackTrace(ex);
                // Frame 0 is the throw site, so counting down adds callers before callees.
                for (int i = st.FrameCount - 1; i >= 0; i--)
                {
                    StackFrame sf = st.GetFrame(i);
                    MethodBase mb = sf.GetMethod();

                    if (mb != null)
                    {
                        // for ignore blame
                        methodsInStackTrace.Add(mb);

                        // caller blame
                        object[] blameCaller = mb.GetCustomAttributes(typeof(BlameCallerForExceptionAttribute), false);
                        foreach (BlameCallerForExceptionAttribute attribute in blameCaller)
                        {
                            if (attribute.Match(ex))
                            {
                                // The list now ends with the attributed method, so starting one
                                // entry earlier blames the nearest eligible caller instead.
                                methodToBlame = GetMethodToBlame(assemblies, methodsInStackTrace, true, null);

                                assemblyToBlame = methodToBlame != null ? methodToBlame.Module.Assembly : null;
                                return ex;
                            }
                        }
                    }
                }

                // A wrapper is skipped in favour of its inner exception without changing the
                // result. A wrapper with no inner exception becomes the result itself, blamed on
                // its throw-site method, and the loop ends because ex becomes null.
                if (ex is IWrapperException)
                {
                    if (ex.InnerException == null)
                    {
                        result = ex;
                        methodToBlame = st.FrameCount == 0 ? null : st.GetFrame(0).GetMethod();

                        assemblyToBlame = methodToBlame != null ? methodToBlame.Module.Assembly : null;
                    }
                    ex = ex.InnerException;
                }
                else if (ex is ArgumentException || ex is NotSupportedException || ex is InvalidOperationException || ex is ObjectDisposedException)
                {
                  // For these exceptions the blame goes to the caller of the throwing method, not
                  // to the method that threw.
                  methodToBlame = GetMethodToBlame(assemblies, methodsInStackTrace, true, null);

                  assemblyToBlame = methodToBlame != null ? methodToBlame.Module.Assembly : null;
                  return ex;
                }
                else if (ex is MissingMemberException)
				{
					// Also skips methods named InvokeMember, so a member-not-found raised through
					// reflection lands on the code that asked for the member.
					methodToBlame = GetMethodToBlame(assemblies, methodsInStackTrace, true, method => string.Equals("InvokeMember", method.Name, StringComparison.Ordinal));

					assemblyToBlame = methodToBlame != null ? methodToBlame.Module.Assembly : null;
					return ex;
				}
				else if (ex is IMSecurityException)
                {
                    // Blames the caller of the throwing method, with a predicate that rejects
                    // methods from Framework assemblies.
                    methodToBlame = GetMethodToBlame(assemblies, methodsInStackTrace, true, method => assemblies[method.Module.Assembly] == AssemblyType.Framework);

                    assemblyToBlame = methodToBlame != null ? methodToBlame.Module.Assembly : null;
                    return ex;
                }
                else if (assemblies[ex.GetType().Assembly] == AssemblyType.Library && result != null)
                {
                    ex = ex.InnerException;
                }
                else
                {
                    // The blame search here includes the throwing method itself. Because the walk
                    // continues, a deeper exception can replace both result and blame.
                    result = ex;
                    methodToBlame = GetMethodToBlame(assemblies, methodsInStackTrace, false, null);

                    assemblyToBlame = methodToBlame != null ? methodToBlame.Module.Assembly : null;
                    ex = ex.InnerException;
                }
            } while (ex != null && !(result is IConfigurationRelatedException));

            return result;
        }

        /// <summary>
        /// Walks the collected methods backwards from the deepest frame, or from its caller when
        /// startWithCaller is set. Framework and Library methods are skipped. Any other type,
        /// including Dynamic and FromByteArray, is a candidate unless it has
        /// DelegationMethodAttribute or the ignore predicate accepts it. For example, with [A
        /// Topobase, B Library, C Framework] and startWithCaller false, C and B are skipped and A
        /// is returned. Returns null when no candidate is left.
        /// </summary>
        private static MethodBase GetMethodToBlame(IDictionary<Assembly, AssemblyType> assemblies, List<MethodBase> stackTraceMethods, bool startWithCaller, Predicate<MethodBase> ignore)
        {
            for (int index = startWithCaller ? stackTraceMethods.Count - 2 : stackTraceMethods.Count - 1; index >= 0; index--)
            {
                MethodBase method = stackTraceMethods[index];

                switch (assemblies[method.Module.Assembly])
                {
                    case AssemblyType.Topobase:
                        break;

                    case AssemblyType.ThirdParty:
                        break;

                    case AssemblyType.Unknown:
                        break;

                    case AssemblyType.Framework:
                    case AssemblyType.Library:
                        continue;
                }

                if (method.GetCustomAttributes(typeof(DelegationMethodAttribute), false).Length == 0)
                {
                    if (ignore == null || !ignore(method))
                    {
                        return method;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Any exception that is not a DatabaseException counts as an application error, and so
        /// does a null cause.
        /// </summary>
        private static bool IsApplicationError(Exception exception)
        {
            var ex = exception as DatabaseException;
            return ex == null || IsDatabaseExceptionApplicationError(ex);
        }

        /// <summary>
        /// Connection loss, session problems, missing spatial index, channel end-of-file, block
        /// write I/O errors and database out-of-memory are reported as fatal errors, not sent to
        /// CER. Every other database exception counts as an application error.
        /// </summary>
        private static bool IsDatabaseExceptionApplicationError(DatabaseException ex)
        {
            if (ex is ConnectionLostException || ex is DatabaseConnectivityException || ex is DbSessionKilledException || ex is MaximumNumberOfSessionsExceededException || ex is MissingSpatialIndexException)
            {
                return false;
            }
            if (ex is EndOfFileOnCommunicationChannelException)
            {
                return false;
            }
            if (ex is NotConnectedToDbException)
            {
                return false;
            }
            if (ex is IOErrorWritingBlockToFileException)
            {
                return false;
            }
            if (ex is DatabaseOutOfMemoryException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A true result makes ShowExceptionDialog show the configuration dialog with the cause's
        /// message. GetCausingException also stops its walk on an IConfigurationRelatedException.
        /// </summary>
        private static bool IsConfigurationRelated(Exception exception)
        {
            if (exception is IConfigurationRelatedException
                || exception is TableViewNotExistsException
                || exception is UnableToUpdateViewException
                || exception is FileNotFoundException)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Passes the original exception, not the cause, to CERManager, along with key/value
        /// context: the blamed method or else the blamed assembly, the version mismatch text and
        /// the names of loaded ThirdParty assemblies. Each known CER failure type maps to its own
        /// resource message. Any failure is logged and then shown in one message box after the
        /// catch blocks.
        /// </summary>
        private static void ShowCER(IWin32Window owner, Exception exception, Exception cause, MethodBase methodToBlame, Assembly assemblyToBlame, IDictionary<Assembly, AssemblyType> assemblies, string assemblyVersionsCheck)
        {
            string cerErrorString = null;
            try
            {
                var additionalInformation = new List<KeyValuePair<string, string>>();
                if (methodToBlame != null)
                {
                    string methodToBlameToString = string.Format(new MemberInfoFormatProvider(), "{0}", methodToBlame);
                    additionalInformation.Add(new KeyValuePair<string, string>("MethodToBlame", methodToBlameToString));
                }
                else if (assemblyToBlame != null)
                {
                    string assemblyToBlameToString = string.Format(new MemberInfoFormatProvider(), "{0}", assemblyToBlame);
                    additionalInformation.Add(new KeyValuePair<string, string>("AssemblyToBlame", assemblyToBlameToString));
                }
                if (!string.IsNullOrEmpty(assemblyVersionsCheck))
                {
                    additionalInformation.Add(new KeyValuePair<string, string>("AssemblyVersionsCheck", assemblyVersionsCheck));
                }
                if (assemblies != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var kvp in assemblies)
                    {
                        if (kvp.Value == AssemblyType.ThirdParty)
                        {
                            sb.Append(ExtractAssemblyName(kvp.Key));
                            sb.Append(',');
                        }
                    }
                    // Removes the trailing comma left by the loop, so names are joined as "A,B".
                    if (sb.Length > 0)
                    {
                        sb.Length--;
                        additionalInformation.Add(new KeyValuePair<string, string>("LoadedThirdPartyAssemblies", sb.ToString()));
                    }
                }

                CERManager.StartCERProcess(exception, additionalInformation);
            }
            catch (CreateDMPException cmex)
            {
                cerErrorString = Properties.Resources.CreateDMPFileExpMsg;
                LogError(cerErrorString, cmex);
            }
            catch (GetProductInfoException pique)
            {
                cerErrorString = Properties.Resources.GetProductInfoExpMsg;
                LogError(cerErrorString, pique);
            }
            catch (SendCERException sex)
            {
                cerErrorString = Properties.Resources.SendCERExpMsg;
                LogError(cerErrorString, sex);
            }
            catch (UpdateMetricsException sex)
            {
                cerErrorString = Properties.Resources.UpdateMetricsExpMsg;
                LogError(cerErrorString, sex);
            }
            catch (Exception ex)
            {
                cerErrorString = Properties.Resources.FailToStartCERMsg;
                LogError(cerErrorString, ex);
            }

            if (!string.IsNullOrEmpty(cerErrorString))
            {
                MessageBox.Show(owner, cerErrorString, Properties.Resources.FailedCERTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Picks a heading by blame: a ThirdParty assembly, a third-party server exception, or the
        /// product itself. killProcess selects the "must be terminated" or the "operation aborted"
        /// wording. Only the third-party assembly case builds a details text with stack trace,
        /// blamed method and SQL command.
        /// </summary>
        private static void ShowFatalError(IWin32Window owner, Exception exception, Exception cause, MethodBase methodToBlame, Assembly assemblyToBlame, IDictionary<Assembly, AssemblyType> assemblies, string assemblyVersionsCheck, bool displayedMessageForUser, Boolean killProcess = true)
        {
            StringBuilder sb = new StringBuilder();

            AssemblyType assemblyType;
            if (assemblyToBlame == null || assemblies == null || !assemblies.TryGetValue(assemblyToBlame, out assemblyType))
            {
                assemblyType = AssemblyType.Unknown;
            }

            if (assemblyType == AssemblyType.ThirdParty)
            {
                sb.AppendLine(killProcess ? Properties.Resources.ThirdPartyFatalErrorMap3DMustBeTerminated : Properties.Resources.ThirdPartyFatalErrorOperationMustBeAborted);
                sb.AppendLine();
                sb.AppendLine(Properties.Resources.Assembly);
                sb.AppendLine(assemblyToBlame.FullName);
            }
            else if (cause is ThirdPartyUserDefinedServerException)
            {
                sb.AppendLine(killProcess ? Properties.Resources.ThirdPartyFatalErrorOnDbMap3DMustBeTerminated : Properties.Resources.ThirdPartyFatalErrorOnDbOperationMustBeAborted);
            }
            else
            {
                // When another dialog has already been shown for this failure, the product-level
                // case ends here without logging again or showing anything.
                if (displayedMessageForUser) return;
                sb.AppendLine(killProcess ? Properties.Resources.TopobaseFatalErrorMap3DMustBeTerminated : Properties.Resources.TopobaseFatalErrorOperationMustBeAborted);
            }

            ExtractExceptionMessages(sb, exception);
            string exceptionDesc = sb.ToString();
            string stackTrace = null;

            bool thirdParty = assemblyType == AssemblyType.ThirdParty;
            if (thirdParty)
            {
                // The builder is reused for the details text. exceptionDesc has already been taken
                // from it, so clearing it is safe.
                sb.Length = 0;
                if (!string.IsNullOrEmpty(assemblyVersionsCheck))
                {
                    sb.AppendFormat(Properties.Resources.AssemblyVersionCheckResult, assemblyVersionsCheck);
                    sb.AppendLine();
                    sb.AppendLine();
                }

                sb.AppendLine(Properties.Resources.StackTrace);
                sb.AppendLine(exception.ToString());
                if (null != methodToBlame)
                {
                    sb.AppendLine();
                    sb.AppendLine(Properties.Resources.MethodToBlame);
                    sb.AppendFormat(new MemberInfoFormatProvider(), "{0}", methodToBlame);
                    sb.AppendLine();
                }

                // The SQL command is added only when the cause is a DatabaseException with
                // non-empty CommandText.
                IMException db = cause as DatabaseException;
                if (db != null && !string.IsNullOrEmpty(db.CommandText))
                {
                    sb.AppendLine();
                    sb.AppendLine(string.Format(Properties.Resources.SqlCommand0, db.CommandText));
                }

                stackTrace = sb.ToString();
            }

            LogFatal(exceptionDesc, exception);

            ExceptionDialogDesktop dlg = new ExceptionDialogDesktop(exceptionDesc, stackTrace);
            dlg.ShowDialog(owner);
        }

        /// <summary>
        /// Appends a blank line, the ErrorMessages heading and the chain's messages, innermost
        /// first. A message equal to the one just before it in the chain is dropped. For example,
        /// the chain "A" → "A" → "B" gives "B" then "A". Nothing is appended when no message is
        /// non-null. The exception must not be null.
        /// </summary>
        private static void ExtractExceptionMessages(StringBuilder builder, Exception exception)
        {
            Exception ex = exception;
            Stack<string> exceptionMessages = new Stack<string>();

            do
            {
                string msg = ex.Message;
                if (msg != null)
                {
                    // Only consecutive duplicates are removed. A repeat further up the chain is
                    // kept.
                    if (exceptionMessages.Count == 0 || !msg.Equals(exceptionMessages.Peek()))
                    {
                        exceptionMessages.Push(msg);
                    }
                }
                ex = ex.InnerException;
            } while (ex != null);

            if (exceptionMessages.Count > 0)
            {
                builder.AppendLine();
                builder.AppendLine(Properties.Resources.ErrorMessages);
                while (exceptionMessages.Count > 0)
                {
                    builder.AppendLine(exceptionMessages.Pop());
                }
            }
        }

        /// <summary>
        /// Logging must never break the dialog flow, so every failure, including creating the
        /// logger, is swallowed. The two LogError overloads below follow the same pattern.
        /// </summary>
        private static void LogFatal(string message, Exception exception)
        {
            try
            {
                ILog log = cachedLog;
                if (log == null)
                {
                    log = LogManager.GetLogger(typeof(Dialog));
                    cachedLog = log;
                }
                log.Fatal(message, exception);
            }
            catch
            {
            }
        }

        private static void LogError(string message, Exception exception)
        {
            try
            {
                ILog log = cachedLog;
                if (log == null)
                {
                    log = LogManager.GetLogger(typeof(Dialog));
                    cachedLog = log;
                }
                log.Error(message, exception);
            }
            catch
            {
            }
        }

        private static void LogError(string message)
        {
            try
            {
                ILog log = cachedLog;
                if (log == null)
                {
                    log = LogManager.GetLogger(typeof(Dialog));
                    cachedLog = log;
                }
                log.Error(message);
            }
            catch
            {
            }
        }
        #endregion

        #region private types
        /// <summary>
        /// Classification produced by AnalyseAssemblies and used to assign blame and choose a
        /// dialog.
        /// </summary>
        private enum AssemblyType
        {
            /// <summary>
            /// No rule matched, or the assembly is not reachable in either direction from a
            /// Topobase assembly.
            /// </summary>
            Unknown,
            /// <summary>
            /// Matched by public key token, or generated by the XML serializer.
            /// </summary>
            Framework,
            /// <summary>
            /// Carries GenuineAssemblyAttribute, or has the product name prefix when that attribute
            /// cannot be read.
            /// </summary>
            Topobase,
            /// <summary>
            /// Referenced, directly or indirectly, by a Topobase assembly. Its methods are never
            /// blamed.
            /// </summary>
            Library,
            /// <summary>
            /// References a Topobase assembly, or is reachable from one that does. Blame on it
            /// leads to a fatal error instead of CER.
            /// </summary>
            ThirdParty,
            /// <summary>
            /// Reading its Location threw NotSupportedException.
            /// </summary>
            Dynamic,
            /// <summary>
            /// Has an empty Location, unless a matching Location lets it adopt another entry's
            /// type.
            /// </summary>
            FromByteArray
        }
        #endregion
    }
}
