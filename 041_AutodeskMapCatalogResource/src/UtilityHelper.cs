/*
 * Creates, opens and resolves Windows .lnk shortcuts through the Windows Script Host COM objects.
 * OpenShortcut and GetShortcutTargetPath both pass a shortcut's target to UNCToLocalPath and fall
 * back to the raw target when it returns an empty string. UNCToLocalPath picks one of two lookups.
 * For another machine it matches mapped network drives found with QueryDosDevice. For this machine
 * it looks up the share table from NetShareEnum. Errors inside the try blocks are caught and come
 * back as false or an empty string.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using IWshRuntimeLibrary;




namespace Autodesk.Map.Catalog.Resource
{
  public class UtilityHelper
  {
    #region unmanaged constants
    /// <summary>
    /// Buffer size in characters for QueryDosDevice; the allocation multiplies it by sizeof(char),
    /// giving 2048 bytes.
    /// </summary>
    protected const int MAX_PATH = 1024;
    protected const int NO_ERROR = 0;
    protected const int ERROR_SUCCESS = 0;
    /// <summary>
    /// Means more share entries remain; GetShareLocalMapping keeps calling NetShareEnum while it is
    /// returned.
    /// </summary>
    protected const int ERROR_MORE_DATA = 234;
    protected const int MAX_PREFERRED_LENGTH = -1;
    #endregion unmanaged constants

    #region unmanaged methods
    // Based on Win 32 APIs, declaration reference:
    // http://www.pinvoke.net/default.aspx/kernel32.QueryDosDevice
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    protected static extern UInt32 QueryDosDevice(string lpDeviceName,
        IntPtr lpTargetPath, UInt32 ucchMax);

    // Based on Win 32 APIs, declaration reference:
    // http://www.pinvoke.net/default.aspx/Netapi32/NetApiBufferFree.html
    [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
    protected static extern int NetApiBufferFree(IntPtr lpBuffer);

    // Based on Win 32 APIs, declaration reference:
    // http://www.pinvoke.net/default.aspx/Netapi32/NetShareEnum.html
    [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
    protected static extern int NetShareEnum(
        [MarshalAs(UnmanagedType.LPWStr)] string lpServerName,
        int dwLevel,
        out IntPtr lpBuffer,
        int dwPrefMaxLen,
        out int entriesRead,
        out int totalEntries,
        ref int hResume);
    #endregion unmanaged methods

    #region unmanaged structure
     /// <summary>
     /// Mirrors the native level-502 share record. Field order and Unicode strings must match the
     /// native layout, because the returned buffer is walked in steps of Marshal.SizeOf of this
     /// struct.
     /// </summary>
     [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    protected struct SHARE_INFO_502
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string NetName;
        public int ShareType;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Remark;
        public int Permissions;
        public int MaxUsers;
        public int CurrentUsers;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Path;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Password;
        public int Reserved;
        public IntPtr Security_descriptor;
    };
    #endregion unmanaged structure

    /// <summary>
    /// Writes directoryPath\shortcutName.lnk pointing at parameters["TargetPath"]; other entries
    /// are ignored. Returns false for a missing directory, an invalid file-name character, a
    /// missing TargetPath key, or a shell failure.
    /// </summary>
    public static bool CreateShortcut(string directoryPath, string shortcutName,
        Dictionary<string, string> parameters)
    {
      if (!Directory.Exists(directoryPath))
        return false;

      char[] invalidFileChars = Path.GetInvalidFileNameChars();
      foreach (char c in invalidFileChars)
      {
        if (c == '\0')
          continue;
        if (shortcutName.Contains(c.ToString()))
          return false;
      }

      if (!parameters.ContainsKey("TargetPath"))
        return false;

      try
      {
        WshShell shell = new WshShell();
        string shortcutFile = directoryPath + Path.DirectorySeparatorChar
           + shortcutName + ".lnk";

        IWshShortcut shortcut = shell.CreateShortcut(shortcutFile)
          as IWshShortcut;
        shortcut.TargetPath = parameters["TargetPath"];
        shortcut.Save();
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    public static bool OpenShortcut(string lnkFilePath)
    {
      // The extension check is ordinal, so a name ending in ".LNK" is refused.
      if (!System.IO.File.Exists(lnkFilePath) || !lnkFilePath.EndsWith(".lnk", StringComparison.Ordinal))
        return false;

      try
      {
        WshShell shell = new WshShell();
        IWshShortcut shortcut = shell.CreateShortcut(lnkFilePath)
          as IWshShortcut;
        string openPath = UNCToLocalPath(shortcut.TargetPath);
        if (string.IsNullOrEmpty(openPath))
          openPath = shortcut.TargetPath;
        // Quotes keep a target path with spaces intact as one argument.
        shell.Exec("\"" + openPath + "\"");
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Uses the same checks and resolution as OpenShortcut, but returns the path instead of
    /// launching it.
    /// </summary>
    public static string GetShortcutTargetPath(string lnkFilePath)
    {
      if (!System.IO.File.Exists(lnkFilePath) || !lnkFilePath.EndsWith(".lnk", StringComparison.Ordinal))
        return string.Empty;

      try
      {
        WshShell shell = new WshShell();
        IWshShortcut shortcut = shell.CreateShortcut(lnkFilePath)
          as IWshShortcut;
        string openPath = UNCToLocalPath(shortcut.TargetPath);
        if (string.IsNullOrEmpty(openPath))
          openPath = shortcut.TargetPath;
        return openPath;
      }
      catch (Exception)
      {
        return string.Empty;
      }
    }

    protected static string UNCToLocalPath(string unc)
    {
      if (!unc.StartsWith(@"\\", StringComparison.Ordinal))
        return string.Empty;

      // Examples of network paths in
      // \\server
      // \\server\share
      // \\server\share\folder
      // \\server\share\folder\object
      int iSlash = unc.IndexOf('\\', 3);
      // The machine name lies between the leading backslashes and the next one, so \\srv\data\x
      // gives "srv".
      string machineName = unc.Substring(2, iSlash - 2);
      // For another machine, only a mapped drive can give a local path. The drive table's keys are
      // upper case, so the input is upper-cased for the prefix test. The drive root then replaces
      // the matched prefix.
      if (string.Compare(machineName, Environment.MachineName,
          StringComparison.OrdinalIgnoreCase) != 0)
      {
        string upperStr = unc.ToUpper();
        Dictionary<string, string> networkDrives = GetNetworkDriveMapping();
        foreach (KeyValuePair<string, string> kvp in networkDrives)
        {
          if (upperStr.StartsWith(kvp.Key, StringComparison.Ordinal))
            return kvp.Value + unc.Substring(kvp.Key.Length);
        }
        return string.Empty;
      }

      // For this machine, a path with no segment after the share gets a trailing backslash so the
      // split still works. \\host\docs gives share "docs" and an empty rest.
      string remainingName = unc.Substring(iSlash + 1);
      if (remainingName.IndexOf('\\') < 0)
        remainingName += @"\";
      iSlash = remainingName.IndexOf('\\');
      string sharedName = remainingName.Substring(0, iSlash);
      if (string.IsNullOrEmpty(sharedName))
        return string.Empty;
      Dictionary<string, string> sharedLocalMapping = GetShareLocalMapping();
      if (!sharedLocalMapping.ContainsKey(sharedName.ToUpper()))
        return string.Empty;
      string root = sharedLocalMapping[sharedName.ToUpper()];
      // if share from the top root, there is no directory to the possible file
      // we need to handle this condition here.
      DirectoryInfo diClean = new DirectoryInfo(root);
      // A drive root such as C:\ already ends in a separator, so only a nested folder gets one
      // added. Share docs at D:\files turns \\host\docs\a.txt into D:\files\a.txt.
      if (diClean.Parent == null)
        return root + remainingName.Substring(iSlash + 1);
      else
        return root + Path.DirectorySeparatorChar +
          remainingName.Substring(iSlash + 1);
    }

    /// <summary>
    /// Maps each logical drive whose DOS device target is the LAN redirector to its drive root,
    /// keyed by an upper-case UNC prefix.
    /// </summary>
    protected static Dictionary<string, string> GetNetworkDriveMapping()
    {
      Dictionary<string, string> networkDriveMapping = new Dictionary<string,
        string>();
      string[] drives = Environment.GetLogicalDrives();
      foreach (string drive in drives)
      {
        IntPtr ptr = Marshal.AllocHGlobal(MAX_PATH * sizeof(char));
        try
        {
          if (ptr == IntPtr.Zero)
            throw new Exception("Failed to allocate unmanaged memory");
          // QueryDosDevice takes the drive without its trailing backslash, such as "X:". It
          // returns the count of characters stored, including terminating nulls, which the TrimEnd
          // removes.
          UInt32 bytes = UtilityHelper.QueryDosDevice(drive.TrimEnd('\\'), ptr, MAX_PATH);
          if (bytes != 0)
          {
            string linkName = Marshal.PtrToStringUni(ptr, (int)bytes).TrimEnd('\0');
            // For each mapped drive, we need to find the UNC slash.
            // e.g. \Device\LanmanRedirector\;X:0000000000000123\server\share
            // the UNC part is stored with all characters upper case for performance
            if (linkName.StartsWith(@"\Device\LanmanRedirector\", StringComparison.Ordinal))
            {
              string uncString = @"\\";
              string[] uncStrings = linkName.Split(new string[] { @"\" },
                StringSplitOptions.RemoveEmptyEntries);
              // Splitting with empty entries removed puts Device, LanmanRedirector and the drive
              // token at indexes 0 to 2. Only the server and share segments are appended.
              for (int i = 3; i < uncStrings.Length; ++i)
                uncString += @"\" + uncStrings[i];
              networkDriveMapping.Add(uncString.ToUpper(), drive);
            }
          }
        }
        finally
        {
          if (ptr != IntPtr.Zero)
            Marshal.FreeHGlobal(ptr);
        }
      }

      return networkDriveMapping;
    }

    /// <summary>
    /// Maps this machine's share names (null server) to their local folders, ignoring case. The
    /// first entry for a name wins.
    /// </summary>
    protected static Dictionary<string, string> GetShareLocalMapping()
    {
      Dictionary<string, string> localMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      int res = 0;
      IntPtr outPtr = IntPtr.Zero;
      int readCount = 0;
      int totalCount = 0;
      int resumeHandle = 0;
      Type type = typeof(UtilityHelper.SHARE_INFO_502);
      int itemsize = Marshal.SizeOf(type);
      do
      {
        try
        {
          res = NetShareEnum(null, 502, out outPtr, MAX_PREFERRED_LENGTH, out readCount,
            out totalCount, ref resumeHandle);
          if ((res == NO_ERROR) || (res == ERROR_MORE_DATA))
          {
            // The buffer holds readCount structs back to back, read at base plus j times the
            // struct size. A 64-bit address keeps the arithmetic valid in 32- and 64-bit
            // processes.
            long CurPtr = outPtr.ToInt64();
            for (int j = 0; j < readCount; j++)
            {
              IntPtr item = new IntPtr(CurPtr);

              UtilityHelper.SHARE_INFO_502 local =
                (UtilityHelper.SHARE_INFO_502)Marshal.PtrToStructure(item, type);
              if (!localMapping.ContainsKey(local.NetName))
              {
                localMapping.Add(local.NetName, local.Path);
              }
              CurPtr += itemsize;
            }
          }
        }
        finally
        {
          // Free the allocated memory
          if (IntPtr.Zero != outPtr)
          {
            // NetShareEnum allocates the buffer, and NetApiBufferFree releases it in finally, so a
            // marshaling error still frees it.
            NetApiBufferFree(outPtr);
          }
        }
      } while (res == ERROR_MORE_DATA);

      return localMapping;
    }
  };
}
