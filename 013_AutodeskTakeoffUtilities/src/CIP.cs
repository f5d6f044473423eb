/*
 * Static bridge between the application and the MC3 wrapper facade, used to send usage waypoints
 * and crash data. Init must run first: it stores the main window handle, sets the initialized
 * flag, registers through CERParams, starts the facade with a startup waypoint and a per-user ID
 * kept in the current-user registry, and then shows the opt-in dialog. Every other public method
 * returns at once until Init has run, and the reporting methods also do nothing while IsMC3Active
 * is false. Each waypoint helper builds a named waypoint, attaches one state holding named
 * attributes, and hands the tree to the facade. OnCrash reports a crash and then calls Uninit,
 * which unregisters and sends the shutdown waypoint.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities
{
    /// <summary>
    /// Has only static members and a private constructor, so it is never instantiated; all shared
    /// state lives in the two static fields at the end.
    /// </summary>
    public sealed class CIP
    {
        // Prohibit object creation
        private CIP()
        {
        }

        // Gets the user GUID from the registry 
        private static string GetUserGuid()
        {
            // The path sits under the current-user hive and embeds RegistryUtils.MainKey, so each
            // user, and each MainKey value, gets its own stored ID.
            string subKeyName = string.Format("Software\\Autodesk\\{0}\\Preferences", RegistryUtils.MainKey);
            string valueName = "SubscriptionMacID";
            string userGuid;

            //
            // Look for and return an existing GUID
            //	
            RegistryKey key = Registry.CurrentUser.OpenSubKey(subKeyName);
            // OpenSubKey without the writable flag returns null when the key is absent, which
            // falls through to creating a new ID.
            if (key != null)
            {
                // A stored value is returned through ToString without any check of its format.
                object val = key.GetValue(valueName);
                if (val != null)
                    return val.ToString();
            }

            //
            // If not found then create a new one, and save it
            //
            userGuid = Guid.NewGuid().ToString("B");

            // The "B" format puts braces around the hyphenated digits. The key is reopened
            // writable because the read-only handle above cannot take SetValue, and CreateSubKey
            // covers a key that does not exist yet.
            key = Registry.CurrentUser.OpenSubKey(subKeyName, true);
            if (key == null)
                key = Registry.CurrentUser.CreateSubKey(subKeyName);

            // If no key can be obtained, the new ID is still returned but not stored, so the next
            // call creates a different one.
            if (key != null)
                key.SetValue(valueName, userGuid, RegistryValueKind.String);

            // On first run the caller gets the freshly generated ID, the same one just written to
            // the registry when the write succeeded.
            return userGuid;
        }

        // Interfaces MC3
        public static void Init(IntPtr mainWndHandle)
        {
            // Handle and flag are set before any facade call, so mInitialized is already true if a
            // later step throws; DisplayCIPDialog reuses this handle.
            mMainWndHandle = mainWndHandle;
            mInitialized = true;

            // The first constructor argument is the register flag; Uninit builds another CERParams
            // with it false. This instance also supplies the paths, uptimes and crash count read
            // below.
            CERParams cerParams = new CERParams(true /*register*/, false);
            MC3DotNetWrapper.mgMLWaypoint startupWaypoint = new MC3DotNetWrapper.mgMLWaypoint("COMMON.STARTUP");

            String executablePath = cerParams.UPIPath;
            String mapFilePath = cerParams.MapFilePath;
            // Reads the stored per-user ID, or creates and stores one on first run.
            String userGuuid = GetUserGuid();
            // The LCID of the current thread culture, so the value follows whatever culture the UI
            // thread runs under at Init time.
            int lcid = System.Globalization.CultureInfo.CurrentCulture.LCID;
            bool amILSP = false;
            long uptime = cerParams.ulUptime;
            long calUptime = cerParams.ulCalUptime;
            uint crashCount = cerParams.uiCrashCount;
            string buildVersion = "000-00000000";   // Build version, optional. Format is "xxx-yyyyyyyy".
            // amILSP is fixed to false just above, so this always picks STANDALONE_MODE.
            MC3DotNetWrapper.MC3_MODE_MANAGED mode = amILSP ?
                MC3DotNetWrapper.MC3_MODE_MANAGED.LSP_MODE :
                MC3DotNetWrapper.MC3_MODE_MANAGED.STANDALONE_MODE;
            // Starts the facade with the startup waypoint and the values gathered above.
            MC3DotNetWrapper.mgMLFacade.Initialize(startupWaypoint, executablePath, mapFilePath, userGuuid, lcid, crashCount, uptime, calUptime, mode, buildVersion);
            bool showFirstRunDialogRegardlessOfDefaultProductSetting = true;
            // The flag is true here and false in DisplayCIPDialog, which is the only difference
            // between the two opt-in dialog calls.
            MC3DotNetWrapper.mgMLFacade.DisplayOptInDialog(mMainWndHandle, showFirstRunDialogRegardlessOfDefaultProductSetting);
        }

        public static void Uninit()
        {
            // Nothing to undo if Init never ran. The flag is not cleared afterwards, so a repeated
            // call repeats the CERParams unregister step.
            if (!mInitialized)
            {
                return;
            }

            // Unregister MC when shutting down
            new CERParams(false /*register*/, false);

            // The shutdown waypoint is sent only while the facade reports itself active; the
            // unregister step above runs either way.
            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                MC3DotNetWrapper.mgMLWaypoint shutdownWaypoint = new MC3DotNetWrapper.mgMLWaypoint("COMMON.SHUTDOWN");
                MC3DotNetWrapper.mgMLFacade.Uninitialize(shutdownWaypoint);
            }
        }

        #region CE/CIP 2.0 handlers
        /// <summary>
        /// Takes the crash figures from the caller's CERParams, not from the one built in Init.
        /// </summary>
        public static void OnCrash(CERParams cerParams)
        {
            if (!mInitialized)
            {
                return;
            }

            // This check comes after the initialization guard, so a null argument before Init
            // returns silently instead of throwing.
            if (cerParams == null)
            {
                throw new System.ArgumentNullException("cerParams");
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                MC3DotNetWrapper.mgMLWaypoint crashWaypoint = new MC3DotNetWrapper.mgMLWaypoint("COMMON.CRASH");

                // Note: crashCount saved in registry may not be accurate
                MC3DotNetWrapper.mgMLFacade.OnCrash(crashWaypoint, cerParams.uiCrashCount, cerParams.ulUptime, cerParams.ulCalUptime);
            }

            // Runs even when the facade is inactive, so the unregister step in Uninit still
            // happens on the crash path.
            Uninit();
        }

        public static void DisplayCIPDialog()
        {
            if (!mInitialized)
            {
                return;
            }

            // Uses the window handle stored by Init, with the flag false rather than Init's true.
            MC3DotNetWrapper.mgMLFacade.DisplayOptInDialog(mMainWndHandle, false);
        }
        #endregion

        #region CE/CIP 2.0 Waypoint helpers

        /// <summary>
        /// Waypoint reached for common command start
        /// </summary>
        /// <param name="commandName">The command name of the command</param>
        public static void waypointReachedCommandStart(string commandName)
        {
            // Same two-step guard as every helper below: a no-op before Init, and a no-op while
            // the facade is inactive.
            if (!mInitialized)
            {
                return;
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                // Only the command name is supplied; 0 and null fill the facade's other two
                // arguments.
                MC3DotNetWrapper.mgMLFacade.CommonCommandStart(commandName, 0, null);
            }
        }

        /// <summary>
        /// Waypoint reached for common command end
        /// </summary>
        /// <param name="commandName">The command name of the command</param>
        public static void waypointReachedCommandEnd(string commandName)
        {
            if (!mInitialized)
            {
                return;
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                // Counterpart of the start helper; only the command name is supplied and null
                // fills the other argument.
                MC3DotNetWrapper.mgMLFacade.CommonCommandEnd(commandName, null);
            }
        }

        /// <summary>
        /// Waypoint reached on auto takeoff complete
        /// </summary>
        /// <param name="method">Method used for the auto takeoff</param>
        /// <param name="nItemsFound">Number of items found for the autotakeoff</param>
        /// <param name="nTimeMillisecs">Time taken in milliseconds for the autotakeoff</param>
        public static void waypointReachedAutoTakeoffComplete(string method, int nItemsFound, int nTimeMillisecs)
        {
            if (!mInitialized)
            {
                return;
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                // Waypoint, state and attribute names are fixed strings. The state is attached to
                // the waypoint first, then filled with attributes, and WaypointReached sends the
                // assembled tree.
                MC3DotNetWrapper.mgMLWaypoint waypoint = new MC3DotNetWrapper.mgMLWaypoint("QTO.WAutoTakeoff_Complete");

                MC3DotNetWrapper.mgMLState state = new MC3DotNetWrapper.mgMLState("QTO.SAutoTakeoffState");
                waypoint.AddState(state);

                MC3DotNetWrapper.mgMLAttribute attrMethod = new MC3DotNetWrapper.mgMLAttribute("QTO.AAutoTakeoffMethod", method);
                state.AddAttribute(attrMethod);

                // The two counts go in as int attributes; the method name goes in as a string
                // attribute.
                MC3DotNetWrapper.mgMLAttribute attrNumFound = new MC3DotNetWrapper.mgMLAttribute("QTO.AAutoTakeoffNumFound", nItemsFound);
                state.AddAttribute(attrNumFound);

                MC3DotNetWrapper.mgMLAttribute attrTimeTaken = new MC3DotNetWrapper.mgMLAttribute("QTO.AAutoTakeoffTimeTaken", nTimeMillisecs);
                state.AddAttribute(attrTimeTaken);

                MC3DotNetWrapper.mgMLFacade.WaypointReached(waypoint);
            }
        }
        
        /// <summary>
        /// Waypoint reached on applying template
        /// </summary>
        /// <param name="method">Template file extension</param>
        /// <param name="fileName">Template file name</param>
        public static void waypointReachedTemplate(string method, string fileName)
        {
            if (!mInitialized)
            {
                return;
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                // Same build pattern as the auto-takeoff helper, with two string attributes and no
                // numbers.
                MC3DotNetWrapper.mgMLWaypoint waypoint = new MC3DotNetWrapper.mgMLWaypoint("QTO.WTemplate");

                MC3DotNetWrapper.mgMLState state = new MC3DotNetWrapper.mgMLState("QTO.STemplateState");
                waypoint.AddState(state);

                MC3DotNetWrapper.mgMLAttribute attrMethod = new MC3DotNetWrapper.mgMLAttribute("QTO.ATemplateMethod", method);
                state.AddAttribute(attrMethod);

                MC3DotNetWrapper.mgMLAttribute attrFileName = new MC3DotNetWrapper.mgMLAttribute("QTO.ATemplateFile", fileName);
                state.AddAttribute(attrFileName);

                MC3DotNetWrapper.mgMLFacade.WaypointReached(waypoint);
            }
        }        

        /// <summary>
        /// Waypoint reached when show help file
        /// </summary>
        /// <param name="fileName">Help file</param>
        public static void waypointReachedHelp(string fileName)
        {
            if (!mInitialized)
            {
                return;
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                // A single string attribute carrying the help file name as given by the caller.
                MC3DotNetWrapper.mgMLWaypoint waypoint = new MC3DotNetWrapper.mgMLWaypoint("QTO.WHelp");

                MC3DotNetWrapper.mgMLState state = new MC3DotNetWrapper.mgMLState("QTO.SHelpState");
                waypoint.AddState(state);

                MC3DotNetWrapper.mgMLAttribute attrFileName = new MC3DotNetWrapper.mgMLAttribute("QTO.AHelpFilename", fileName);
                state.AddAttribute(attrFileName);

                MC3DotNetWrapper.mgMLFacade.WaypointReached(waypoint);
            }
        }

        /// <summary>
        /// Waypoint reached when execute a report
        /// </summary>
        /// <param name="reportType">Report type</param>
        public static void waypointReachedReport(string reportType)
        {
            if (!mInitialized)
            {
                return;
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                MC3DotNetWrapper.mgMLWaypoint waypoint = new MC3DotNetWrapper.mgMLWaypoint("QTO.WReport");

                MC3DotNetWrapper.mgMLState state = new MC3DotNetWrapper.mgMLState("QTO.SReportState");
                waypoint.AddState(state);

                // The variable is named attrFileName but carries reportType.
                MC3DotNetWrapper.mgMLAttribute attrFileName = new MC3DotNetWrapper.mgMLAttribute("QTO.AReportMethod", reportType);
                state.AddAttribute(attrFileName);

                MC3DotNetWrapper.mgMLFacade.WaypointReached(waypoint);
            }
        }

        /// <summary>
        /// Waypoint reached when dock or undock a window
        /// </summary>
        /// <param name="windowTitle">Window title</param>
        /// <param name="dockType">Dock type</param>
        public static void waypointReachedDocking(string windowTitle, string dockType)
        {
            if (!mInitialized)
            {
                return;
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                // Window title and dock type are both passed through as strings, with no mapping
                // here.
                MC3DotNetWrapper.mgMLWaypoint waypoint = new MC3DotNetWrapper.mgMLWaypoint("QTO.WDocking");

                MC3DotNetWrapper.mgMLState state = new MC3DotNetWrapper.mgMLState("QTO.SDockingState");
                waypoint.AddState(state);

                MC3DotNetWrapper.mgMLAttribute attrWindowTitle = new MC3DotNetWrapper.mgMLAttribute("QTO.ADockingWindow", windowTitle);
                state.AddAttribute(attrWindowTitle);

                MC3DotNetWrapper.mgMLAttribute attrDockType = new MC3DotNetWrapper.mgMLAttribute("QTO.ADocked", dockType);
                state.AddAttribute(attrDockType);

                MC3DotNetWrapper.mgMLFacade.WaypointReached(waypoint);
            }
        }

        /// <summary>
        /// Waypoint reached on manual takeoff complete
        /// </summary>
        /// <param name="method">Method used for the manual takeoff</param>
        /// <param name="size">Number of items takeoff</param>
        public static void waypointReachedManualTakeoff_Complete(string method, int size)
        {
            if (!mInitialized)
            {
                return;
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                // Same shape as the auto-takeoff waypoint but with a size count instead of a time.
                MC3DotNetWrapper.mgMLWaypoint waypoint = new MC3DotNetWrapper.mgMLWaypoint("QTO.WManualTakeoff_Complete");

                MC3DotNetWrapper.mgMLState state = new MC3DotNetWrapper.mgMLState("QTO.SManualTakeoffState");
                waypoint.AddState(state);

                MC3DotNetWrapper.mgMLAttribute attrMethod = new MC3DotNetWrapper.mgMLAttribute("QTO.AManualTakeoffMethod", method);
                state.AddAttribute(attrMethod);

                MC3DotNetWrapper.mgMLAttribute attrSize = new MC3DotNetWrapper.mgMLAttribute("QTO.AManualTakeoffSize", size);
                state.AddAttribute(attrSize);

                MC3DotNetWrapper.mgMLFacade.WaypointReached(waypoint);
            }
        }

        /// <summary>
        /// Waypoint reached for license Info
        /// </summary>
        /// <param name="behaviorType">License behavior type</param>
        /// <param name="licenseUsageType">License usage type</param>
        /// <param name="licenseExpirationType">License expiration type</param>
        public static void waypointReachedLicenseInfo(int behaviorType, int licenseUsageType, int licenseExpirationType)
        {
            if (!mInitialized)
            {
                return;
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                // Uses COMMON-prefixed names rather than QTO ones; the three ints are sent as raw
                // numbers with no mapping in this class.
                MC3DotNetWrapper.mgMLWaypoint waypoint = new MC3DotNetWrapper.mgMLWaypoint("COMMON.LICENSE_INFO");

                MC3DotNetWrapper.mgMLState state = new MC3DotNetWrapper.mgMLState("COMMON.LICENSE_INFO.STATE");
                waypoint.AddState(state);

                MC3DotNetWrapper.mgMLAttribute attrLicenstType = new MC3DotNetWrapper.mgMLAttribute("COMMON.LICENSE_INFO.LICENSE_BEHAVIOR", behaviorType);
                state.AddAttribute(attrLicenstType);

                MC3DotNetWrapper.mgMLAttribute attrLicenstUsage = new MC3DotNetWrapper.mgMLAttribute("COMMON.LICENSE_INFO.LICENSE_USAGE", licenseUsageType);
                state.AddAttribute(attrLicenstUsage);

                // attrDaysLeft carries licenseExpirationType, not a day count computed here.
                MC3DotNetWrapper.mgMLAttribute attrDaysLeft = new MC3DotNetWrapper.mgMLAttribute("COMMON.LICENSE_INFO.LICENSE_EXPIRATION", licenseExpirationType);
                state.AddAttribute(attrDaysLeft);

                MC3DotNetWrapper.mgMLFacade.WaypointReached(waypoint);
            }
        }

        /// <summary>
        /// Waypoint reached for file statistics
        /// </summary>
        /// <param name="fileName">Source filename</param>
        /// <param name="created">Whether the file was created</param>
        /// <param name="isNetworkPath">Whether the file is on a network path</param>
        /// <param name="nNum2d">Number of 2D objects</param>
        /// <param name="nNum3d">Number of 3D objects</param>
        /// <param name="nNumMarkup">Number of markups</param>
        /// <param name="nNumUnknown">Number of unknown objects</param>
        /// <param name="nNumDistinctXRefs">Number of distinct Xrefs</param>
        /// <param name="nNumXRefInstances">Number of Xref instances</param>
        /// <param name="nNumDistinctImageRefs">Number of distinct image refs</param>
        /// <param name="nNumImageRefInstances">Number of image ref instances</param>  
        /// <param name="nNumAutoTakeoff">Number of auto takeoff</param>
        /// <param name="nNumManualTakeoff">Number of manual takeoff</param>
        /// <param name="prevOpenProductLine">The product line of previous opened document</param>
        /// <param name="prevOpenProductRelease">The product release of previous opened document</param>
        /// <param name="prevOpenProductLicenseFeatureName">The license feature name of previous opened document</param>
        public static void waypointReachedFile(
            string fileName,
            bool created,
            bool isNetworkPath,
            int nNum2d,
            int nNum3d,
            int nNumMarkup,
            int nNumUnknown,
            int nNumDistinctXRefs,
            int nNumXRefInstances,
            int nNumDistinctImageRefs,
            int nNumImageRefInstances,
            int nNumAutoTakeoff,
            int nNumManualTakeoff,
            string prevOpenProductLine,
            string prevOpenProductRelease,
            string prevOpenProductLicenseFeatureName)
        {
            if (!mInitialized)
            {
                return;
            }

            if (MC3DotNetWrapper.mgMLFacade.IsMC3Active())
            {
                // Sent through CommonFileInput rather than WaypointReached.
                MC3DotNetWrapper.mgMLWaypoint waypoint = new MC3DotNetWrapper.mgMLWaypoint("COMMON.FILE_INPUT");

                // Unlike the other helpers, only the two takeoff counts travel as state
                // attributes; the remaining statistics go to CommonFileInput as plain arguments
                // alongside this waypoint.
                MC3DotNetWrapper.mgMLState state = new MC3DotNetWrapper.mgMLState("COMMON.FILE_INPUT.STATE");

                MC3DotNetWrapper.mgMLAttribute attrNumManualTakeoff = new MC3DotNetWrapper.mgMLAttribute("QTO.FILE_INPUT.NUM_MANUAL_TAKEOFF", nNumManualTakeoff);
                MC3DotNetWrapper.mgMLAttribute attrNumAutoTakeoff = new MC3DotNetWrapper.mgMLAttribute("QTO.FILE_INPUT.NUM_AUTO_TAKEOFF", nNumAutoTakeoff);

                state.AddAttribute(attrNumManualTakeoff);
                state.AddAttribute(attrNumAutoTakeoff);

                // The state is attached after its attributes are added, the reverse of the other
                // helpers; the resulting tree is the same.
                waypoint.AddState(state);

                // Get file size
                string fileExtension = System.IO.Path.GetExtension(fileName);
                // FileInfo.Length reads the size from disk, so the file must exist when this runs
                // or Length throws FileNotFoundException. The name itself is not passed on, only
                // its extension, for example ".pdf" from "plan.pdf", and its size in bytes.
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);

                MC3DotNetWrapper.mgMLFacade.CommonFileInput(
                    fileExtension, fileInfo.Length, isNetworkPath,
                    nNum2d, nNum3d, nNumMarkup, nNumUnknown, nNumDistinctXRefs, nNumXRefInstances, nNumDistinctImageRefs, nNumImageRefInstances,
                    prevOpenProductLine, prevOpenProductRelease, prevOpenProductLicenseFeatureName, waypoint);
            }
        }
        #endregion

        #region Private memebers
        /// <summary>
        /// Main window handle saved by Init; IntPtr.Zero until then.
        /// </summary>
        private static IntPtr mMainWndHandle = IntPtr.Zero;
        /// <summary>
        /// Set by Init and checked first by every other public method; nothing in this class clears
        /// it.
        /// </summary>
        private static bool mInitialized = false;
        #endregion
    }
}
