using System.IO;
using Microsoft.Win32;
using System.Text;
using System;
using System.Globalization;
using Autodesk.Takeoff.Utilities.CUtilityAPI;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Utilities
{   
/// <summary>
/// This class helps us to compose input parameters to send application
/// crash dump to Autodesk.
/// </summary>
public class CERParams
{
    #region Ctors
    /// <summary>
    ///  main constructor. Create arguments for send.exe
    /// </summary>
    /// <param name="bForDisplay">if true, the structure just has CER parameter with index</param>
    /// <param name="updateAtCrash">if true, it means its going to
    /// update crash count anyway, otherwise it can be updated later
    ///by using UpdateAfterCrash()
    /// </param>
    public CERParams(bool bForDisplay, bool updateAtCrash)
    {
        // When bForDisplay is true, the registry is read but no values are written back.
        this.bForDisplay = bForDisplay;

        // Arguments are separated by newlines for display and by spaces otherwise.
        sSeperationChar = (bForDisplay) ? "\n" : " ";

        nLocaleID = CultureInfo.CurrentCulture.LCID;

        // Uptimes are always recorded; the crash count is recorded only when updateAtCrash is
        // true.
        recordUptimes();
        if (updateAtCrash == true) recordCrashCount();
    }
    #endregion

    #region Static Properties

    /// <summary>
    /// Path of send.exe
    /// </summary>
    public static string SendDmpExe
    {
        get
        {
            return Path.Combine(AppPath, "senddmp.exe");
        }
    }

    /// <summary>
    /// Path of Application.
    /// </summary>
    public static string AppPath
    {
        get { return System.Windows.Forms.Application.StartupPath; }
    }

    /// <summary>
    /// Name of the exe file.
    /// </summary>
    public static string AppExe
    {
        get { return System.Windows.Forms.Application.ExecutablePath; }
    }

    /// <summary>
    /// Name of the Product
    /// </summary>
    public static string ProdName
    {
        get { return System.Windows.Forms.Application.ProductName; }
    }

    /// <summary>
    /// Version of the product.
    /// </summary>
    public static string ProdVer
    {
        get { return System.Windows.Forms.Application.ProductVersion; }
    }

    /// <summary>
    /// file name of the dump.
    /// </summary>
    public static string DMPFile
    {
        get
        {
            // Must stay the same path CERMgd writes the dump to, because the sender is given this
            // path in /DMP.
            return Path.Combine(Path.GetTempPath(), "qtoDump.dmp");
        }
    }

    public static string RegKey
    {
        get { return string.Format("Software\\Autodesk\\{0}\\CER", RegistryUtils.MainKey); }
    }
    #endregion

    #region Other Properties

    /// <summary>
    /// Locle ID
    /// </summary>
    private string LocaleID
    {
        get { return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:D}", nLocaleID); }
    }

    /// <summary>
    /// upiconfig.xml
    /// </summary>
    private string UPIToken
    {
        get { return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}\\UPI\\upiconfig.xml", AppPath); }
    }

    /// <summary>
    /// Registry path prefix
    /// </summary>
    private string CADSettingsPath
    {
        get { return string.Format(System.Globalization.CultureInfo.CurrentCulture, "SOFTWARE\\Autodesk\\{0}\\CadManagerControl\\CustomerErrorReport", RegistryUtils.MainKey); }
    }

    /// <summary>
    /// Calender uptime.
    /// </summary>
    private string CalendarUptime
    {
        get { return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:D}", ulCalUptime); }
    }

    /// <summary>
    /// Crash count.
    /// </summary>
    private string CrashCount
    {
        get { return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:D}", uiCrashCount); }
    }

    /// <summary>
    /// file name of the dump.
    /// </summary>
    private string DMPFileParam
    {
        get
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "\"{0}\"", DMPFile);

        }
    }

    /// <summary>
    /// Xml string of product information.
    /// </summary>
    private string ProductInfo
    {
        get
        {
            // The inner quotes are written as \" so the XML survives inside the quoted /APPXML
            // command-line argument.
            return "<ProductInformation name=\\\"" + ProdName +
           "\\\" build_version=\\\"" + ProdVer +
           "\\\" registry_version=\\\"2012\\\"" +
           string.Format(System.Globalization.CultureInfo.CurrentCulture, " registry_localeID=\\\"{0:D}\\\"", nLocaleID) +
            string.Format(System.Globalization.CultureInfo.CurrentCulture, " uptime=\\\"{0:D}\\\"/>", ulUptime);
        }
    }

    /// <summary>
    /// Method to get server to which send.dmp will be sent.
    /// </summary>
    private string ServerName
    {
        get
        {
            // The default server is used unless the CER key has a non-blank Server value.
            string serverName = "https://errorreport.autodesk.com";
            // The key is opened for writing even though it is only read here.
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKey, true);
            if (regKey != null)
            {
                // if we got the registry it was opened successfully.
                // check to see if the server entry exists or not.
                try
                {
                    string registryServerName = (string)regKey.GetValue("Server", "");
                    if (registryServerName != null && registryServerName.Trim().Length > 0)
                    {
                        // set server name only if the registry entry for the server name exists 
                        // and its a non-empty string
                        serverName = registryServerName;
                    }
                }
                catch (InvalidCastException)
                {
                    // do nothing, we can use the default string.
                }
            }
            return serverName;
        }
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// This function reads all the entries for CER and if not found
    /// creates them in registry along with default values.
    /// </summary>
    private void recordCrashCount()
    {
        RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKey, true);
        if (regKey == null)
        {
            // The first crash creates the key and starts the count at 0.
            regKey = Registry.CurrentUser.CreateSubKey(RegKey);
            uiCrashCount = 0;
        }
        else
        {
            try
            {
                // A DWORD value comes back boxed as int, hence the double cast; the stored count
                // plus one is the new count.
                uiCrashCount = (uint)(int)regKey.GetValue("CrashCount", 0);
                uiCrashCount++;
            }
            catch (InvalidCastException)
            {
                // A value of another registry type resets the count to 0.
                uiCrashCount = 0;
            }
        }
        if (!bForDisplay)
            regKey.SetValue("CrashCount", uiCrashCount, RegistryValueKind.DWord);
    }

    /// <summary>
    /// This function reads all the entries for CER and if not
    /// found creates them in the registry along with default values.
    /// </summary>
    public long ulCalUptime;
    public long ulUptime;
    public uint uiCrashCount;

    private void recordUptimes()
    {
        RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKey, true);
        if (regKey == null)
        {
            regKey = Registry.CurrentUser.CreateSubKey(RegKey);
            ulUptime = (long)0;
            ulCalUptime = (long)0;
        }
        else
        {
            try
            {
                // The Uptime and CalUptime values are read back as long, which matches the QWORD
                // kind they are written with below.
                object o = regKey.GetValue("Uptime", ulUptime);
                ulUptime = (long)o;

                o = regKey.GetValue("CalUptime", ulUptime);
                ulCalUptime = (long)o;
            }
            catch (System.InvalidCastException)
            {
                ulUptime = ulCalUptime = 0;
            }
        }

        System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
        // Milliseconds times 10000 gives 100-nanosecond ticks; for example 1500 ms of processor
        // time adds 15,000,000.
        ulUptime += (long)(p.TotalProcessorTime.TotalMilliseconds * 10000.0);
        // Calendar uptime is wall-clock time since process start, adding to the total kept from
        // earlier runs.
        TimeSpan ts = DateTime.UtcNow - p.StartTime.ToUniversalTime();
        ulCalUptime += (long)(ts.TotalMilliseconds * 10000.0);

        if (!bForDisplay)
        {
            // Totals are saved only when not for display, so a display-only instance never changes
            // them.
            regKey.SetValue("CalUptime", ulCalUptime, RegistryValueKind.QWord);
            regKey.SetValue("Uptime", ulUptime, RegistryValueKind.QWord);
        }

    }


    /// <summary>
    /// Composes a string to give as part of the command line parameters
    /// for the send.exe
    /// </summary>
    public string CommandLineArgs
    {
        get
        {
            StringBuilder strBldr = new StringBuilder();
            strBldr.AppendFormat("/UPITOKEN \"{0}\" ", UPIToken);
            strBldr.AppendFormat("/SERIALNUM {0} ", Autodesk.Takeoff.Utilities.ProductInfo.SerialNumber);
            strBldr.AppendFormat("/SERVER {0} ", ServerName);
            // This switch is written with an empty value.
            strBldr.Append("/REPORTSPATH  /errorreportreceiver ");
            strBldr.AppendFormat("/CADSETTINGSPATH \"{0}\" ", CADSettingsPath);
            strBldr.AppendFormat("/COUNT {0} ", CrashCount);
            strBldr.AppendFormat("/CALUPTIME {0} ", CalendarUptime);
            strBldr.AppendFormat("/DMP {0} ", DMPFileParam);
            strBldr.AppendFormat("/APPXML \"{0}\" ", ProductInfo);
            strBldr.AppendFormat("/APPICON \"{0}\" ", AppExe);
            // Passes the numeric icon id taken from the IconID_e value.
            strBldr.AppendFormat("/APPICONID {0} ", (int)IconID_e.IDI_APPLICATION);
            strBldr.AppendFormat("/FEATURENAME {0} ", sFeatureName);
            strBldr.AppendFormat("/FEATUREVER {0} ", sFeatureVersion);
            strBldr.AppendFormat("/LICUSAGE {0} ", nLicenseUsageType);
            strBldr.AppendFormat("/LICBEHAVIOR {0} ", nBehaviorType);
            strBldr.AppendFormat("/LICEXP {0} ", nLicenseExpirationType);

            return strBldr.ToString();
        }
    }

    /// <summary>
    /// Passing license details to MCDiag
    /// </summary>
    /// <param name="featureName">feature name string</param>
    /// <param name="featureVer">feature version string</param>
    /// <param name="behavior">feature behavio</param>
    /// <param name="usage">feature usage</param>
    /// <param name="expireType">feature expire type</param>
    public static void recordLicenseInfo
    (string featureName, string featureVer, int behavior, int usage, int expireType)
    {
        // Static, so these values are shared by every CERParams and appear in every later
        // CommandLineArgs.
        sFeatureName = featureName;
        sFeatureVersion = featureVer;
        nBehaviorType = behavior;
        nLicenseUsageType = usage;
        nLicenseExpirationType = expireType;
    }
    #endregion

    /// <summary>
    /// path to upiconfig.xml file
    /// </summary>
    public string UPIPath
    {
        get
        {
            return Path.Combine(AppPath, "UPI\\upiconfig.xml");
        }
    }

    /// <summary>
    /// path to MC3Map.mlm file
    /// </summary>
    public string MapFilePath
    {
        get
        {
            return Path.Combine(AppPath, "MC3Map.mlm");
        }
    }


    #region static member variable to save license information
    static string sFeatureName = string.Empty;
    static string sFeatureVersion = string.Empty;
    static int nBehaviorType = 0;
    static int nLicenseUsageType = 0;
    static int nLicenseExpirationType = 0;
    #endregion

    #region Private member variables

    //When true it means just CER parameters are needed and not a Argument.
    private bool bForDisplay = false;

    // Separation character for arguments.
    // Any code that just needs the CER parameters can remove these.
    private string sSeperationChar = " ";

    /// <summary>
    /// The constructor replaces this with the current culture's LCID.
    /// </summary>
    private int nLocaleID = 1033; // this is to save the current locale.

    #endregion
}
}
