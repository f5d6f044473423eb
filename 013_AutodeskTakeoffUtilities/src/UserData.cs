using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Autodesk.Takeoff.Utilities
{
    /// <summary>
    /// Repairs missing per-user installer data. It looks up products registered for this
    /// application under HKLM and asks Windows Installer to reinstall the UserData feature for each
    /// one whose per-user key is absent in HKCU.
    /// </summary>
    public class UserData
    {
        private const string MSI_LIB = "msi";

        /// <summary>
        /// Returns the UI level that was active before the call, so the caller can restore it
        /// afterwards.
        /// </summary>
        [DllImport(MSI_LIB, CharSet = CharSet.Auto, CallingConvention=CallingConvention.Winapi)]
        internal static extern MsiInstallUILevel MsiSetInternalUI( MsiInstallUILevel level, ref IntPtr parentWindow);
        [DllImport(MSI_LIB, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Winapi)]
        internal static extern MsiError MsiConfigureProductEx(
            string product,
            MsiInstallLevel level,
            MsiInstallState installState,
            string commandLine);
    

        /// <summary>
        /// Define internal UI levels
        /// </summary>
        internal enum MsiInstallUILevel : uint
        {
            /// <summary>
            /// Flag values from 32 upward are combined with one base level by bitwise OR. For
            /// example, HideCancel | Basic is 35.
            /// </summary>
            NoChange = 0,         // UI level is unchanged
            Default = 1,          // default UI is used		
            None = 2,             // completely silent installation
            Basic = 3,            // simple progress and error handling
            Reduced = 4,          // authored UI, wizard dialogs suppressed
            Full = 5,             // authored UI with wizards, progress, errors
            EndDialog = 128,      // display success/failure dialog at end of install
            ProgressOnly = 64,    // display only progress dialog
            HideCancel = 32,      // do not display the cancel button in basic UI
            SourceResOnly = 256,  // display only the licence, file access, telephony, and volume selection dialogs
        }

        /// <summary>
        /// Define level of installation. Use to filter features
        /// </summary>
        internal enum MsiInstallLevel
        {
            /// <summary>
            /// Values are passed straight to msi.dll, so they must keep matching the native
            /// constants.
            /// </summary>
            Default = 0,								// install all features with a non zero feature level
            Minimum = 1,								// install all features with a feature level &lt;= iInstallLevel
            Maximum = UInt16.MaxValue,	// install all features regardless of their feature levels.
        }

        /// <summary>
        /// Define the requested install state of the product
        /// </summary>
        internal enum MsiInstallState
        {
            /// <summary>
            /// Negative values are states the installer reports, not states a caller can request.
            /// </summary>
            NotUsed = -7,						// component disabled
            BadConfig = -6,						// configuration data corrupt
            Incomplete = -5,					// installation suspended or in progress
            SourceAbsent = -4,					// run from source, source is unavailable
            MoreData = -3,						// return buffer overflow
            InvalidArg = -2,					// invalid function argument
            Unknown = -1,						// unrecognized product or feature
            Broken = 0,							// broken
            Advertised = 1,						// advertised feature
            /// <summary>
            /// Advertised and Removed share the value 1, so ToString and Enum.GetName on that value
            /// can return either name.
            /// </summary>
            Removed = 1,						// component being removed (action state, not settable)
            Absent = 2,							// uninstalled (or action state absent but clients remain)
            Local = 3,							// installed on local drive
            Source = 4,							// run from source, CD or net
            Default = 5,						// use default, local or source
        }

        /// <summary>
        /// Define error returns from MsiConfigureProduct
        /// </summary>
        internal enum MsiError : uint
        {
            /// <summary>
            /// NoError and Success are aliases for 0. E_Fail needs the uint base type to hold
            /// 0x80004005.
            /// </summary>
            NoError = 0,
            Success = 0,
            FileNotFound = 0x2,
            AccessDenied = 0x5,
            InvalidHandle = 0x6,
            NotEnoughMemory = 0x8,
            InvalidData = 0xd,
            OutOfMemory = 0xe,
            InvalidParameter = 0x57,
            OpenFailed = 0x6e,
            DiskFull = 0x70,
            CallNotImplemented = 0x78,
            BadPathName = 0xa1,
            NoData = 0xE8,
            MoreData = 0xEA,
            NoMoreItems = 0x103,
            Directory = 0x10B,
            FileInvalid = 0x3ee,
            AppHelpBlock = 0x4F3,
            InstallServiceFailure = 1601,           // Could not access Windows Installer service. Contact your support personnel.
            InstallUserExit = 1602,                 // User cancel installation.
            InstallFailure = 1603,                  // Fatal error during installation.
            InstallSuspend = 1604,                  // Installation suspended, incomplete.
            UnknownProduct = 1605,                  // This action is only valid for products that are currently installed.
            UnknownFeature = 1606,                  // Feature ID not registered.
            UnknownComponent = 1607,                // Component ID not registered.
            UnknownProperty = 1608,                 // Unknown property.
            InvalidHandleState = 1609,              // Handle is in an invalid state.
            BadConfiguration = 1610,                // The configuration data for this product is corrupt. Contact your support personnel.
            IndexAbsent = 1611,                     // Component qualifier not present.
            InstallSourceAbsent = 1612,             // Install source unavailable.
            InstallPackageVersion = 1613,           // This installation package cannot be installed by the Windows Installer service. You must install a Windows service pack that contains a newer version of the Windows Installer service.
            ProductUninstalled = 1614,              // Product is uninstalled.
            BadQuerySyntax = 1615,                  // SQL query syntax invalid or unsupported.
            InvalidField = 1616,                    // Record field does not exist.
            InstallAlreadyRunning = 1618,           // Another installation is already in progress. Complete that installation before proceeding with this install.
            InstallPackageOpenFailed = 1619,        // This installation package could not be opened. Verify that the package exists and that you can access it, or contact the application vendor to verify that this is a valid Windows Installer package.
            InstallPackageInvalid = 1620,           // This installation package could not be opened. Contact the application vendor to verify that this is a valid Windows Installer package.
            InstallUIFailure = 1621,                // There was an error starting the Windows Installer service user interface. Contact your support personnel.
            InstallLogFailure = 1622,               // There was an error opening installation log file. Verify that the specified log file location exists and that you can write to it.
            InstallLanguageUnsupported = 1623,      // This language of this installation package is not supported by your system.
            InstallTransformFailure = 1624,         // There was an error applying transforms. Verify that the specified transform paths are valid.
            InstallPackageRejected = 1625,          // This installation is forbidden by system policy. Contact your system administrator.
            FunctionNotCalled = 1626,               // Function could not be executed.
            FunctionFailed = 1627,                  // Function failed during execution.
            InvalidTable = 1628,                    // Invalid or unknown table specified.
            DatatypeMismatch = 1629,                // Data supplied is of wrong type.
            UnsupportedType = 1630,                 // Data of this type is not supported.
            CreateFailed = 1631,                    // The Windows Installer service could not be accessed. Contact your support personnel to verify that the Windows Installer service is properly registered.
            InstallTempUnwritable = 1632,           // The Temp folder is on a drive that is full or is inaccessible. Free up space on the drive or verify that you have write permission on the Temp folder.
            InstallPlatformUnsupported = 1633,      // This installation package is not supported by this processor type. Contact your product vendor.
            InstallNotUsed = 1634,                  // Component not used on this computer.
            PatchPackageOpenFailed = 1635,          // This patch package could not be opened. Verify that the patch package exists and that you can access it, or contact the application vendor to verify that this is a valid Windows Installer patch package.
            PatchPackageInvalid = 1636,             // This patch package could not be opened. Contact the application vendor to verify that this is a valid Windows Installer patch package.
            PatchPackageUnsupported = 1637,         // This patch package cannot be processed by the Windows Installer service. You must install a Windows service pack that contains a newer version of the Windows Installer service.
            ProductVersion = 1638,                  // Another version of this product is already installed. Installation of this version cannot continue. To configure or remove the existing version of this product, use Add/Remove Programs on the Control Panel.
            InvalidCommandLine = 1639,              // Invalid command line argument. Consult the Windows Installer SDK for detailed command line help.
            InstallRemoteDisallowed = 1640,         // Installation from a Terminal Server client session not permitted for current user.
            SuccessRebootInitiated = 1641,          // The installer has initiated a restart. This message is indicative of a success.
            PatchTargetNotFound = 1642,             // The installer cannot install the upgrade patch because the program being upgraded may be missing or the upgrade patch updates a different version of the program. Verify that the program to be upgraded exists on your computer an that you have the correct upgrade patch.
            InstallTransformRejected = 1643,        // The patch package is not permitted by software restriction policy. The system administrator can contact technical support for further assistance.
            InstallRemoteProhibited = 1644,         // One or more customizations are not permitted by software restriction policy. The system administrator can contact technical support for further assistance.
            InvalidDataType = 1804,                 // The database contains a data type that is not supported by this version of Windows Installer.
            BadUserName = 2202,                     // Error in username and organization
            SucessRebootRequired = 3010,            // A restart of the system is necessary to complete the install.
            E_Fail = 0x80004005                     // General failure.

        }
        
        /// <summary>
        /// Protected so that only derived types can create instances; all working members are
        /// static.
        /// </summary>
        protected UserData()
        {}


        /// <summary>
        /// Each value name under the key is a product code, and its data is an HKCU subkey path. A
        /// product is repaired only when that HKCU path cannot be opened. The result stays true
        /// whatever the installer returns.
        /// </summary>
        private static bool Install(RegistryKey key)
        {
            bool ret = true;

            string[] valueArray = key.GetValueNames();

            foreach (string productId in valueArray)
            {
                // Throws NullReferenceException if the value disappears between GetValueNames and
                // GetValue.
                String realKey = key.GetValue(productId).ToString();
                RegistryKey userDataKey = Registry.CurrentUser.OpenSubKey(realKey);
                if (userDataKey == null)
                {
                    IntPtr parentWindow = IntPtr.Zero ;
                    // Switches to basic progress UI without a cancel button for the repair. The
                    // previous level is kept so the process-wide setting can be put back.
                    MsiInstallUILevel installLevel = MsiSetInternalUI(MsiInstallUILevel.HideCancel | MsiInstallUILevel.Basic, ref parentWindow);
                    
                    // REINSTALLMODE=uos rewrites user registry data, overwrites files regardless
                    // of version and recaches the package. Only the UserData feature is
                    // reinstalled.
                    MsiConfigureProductEx( productId, MsiInstallLevel.Default, MsiInstallState.Default,
                        "REINSTALL=UserData REINSTALLMODE=uos ACAD_SECONDARY_INSTALL=1 QTOINSTALLUSERDATA=1");
                    
                    // Must run after the repair, because the internal UI level is process-wide and
                    // would otherwise stay at basic for later installer calls.
                    MsiSetInternalUI(installLevel, ref parentWindow);
                }
            }

            return ret;
        }




        /// <summary>
        /// Returns false only when the HKLM UserData root key is missing. Products to check come
        /// from values under Software\Autodesk\&lt;MainKey&gt;\UserData.
        /// </summary>
        public static bool Install()
        {
            bool ret = false;
            string registryRoot = String.Format("Software\\Autodesk\\{0}\\UserData", RegistryUtils.MainKey);
            // Opened read-only, because only value names and data are read.
            RegistryKey userDataRootKey = Registry.LocalMachine.OpenSubKey(registryRoot);
            if (userDataRootKey != null)
            {
                ret = Install(userDataRootKey);
            }

            return ret;
        }

    }
}
