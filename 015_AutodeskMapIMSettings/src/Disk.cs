using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Settings.Properties;
using static Autodesk.Map.IM.Tools.Extensions.SystemIOExtensions;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Settings
{
  /// <summary>
  /// Manages application settings that are stored on the hard disk.
  /// </summary>
  public class Disk: SettingsBase
  {
    #region Constants

    private const string configFileExtension = ".config";
    private const string settingsFolderName = "Settings";

    #endregion Constants

    #region Fields
    private static readonly ILog mLogger = LogManager.GetLogger(typeof(Disk));

    private static readonly string mSingleUserDirectoryValue;
    private static readonly string mAllUsersDirectoryValue;

    private static readonly HashMap<string, Hashtable> themes;
    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes the <see cref="Disk"/> class.
    /// </summary>
    static Disk()
    {
      DirectoryInfo singleUserDirectory = null;
      DirectoryInfo allUsersDirectory = null;
      if(ProductInfo.CurrentlyRunning == Product.Web)
      {
        string user = Environment.UserName;
        singleUserDirectory = new DirectoryInfo(Path.Combine(InstallationInfo.RootDirectory.FullName, "Config", user));
        allUsersDirectory = new DirectoryInfo(Path.Combine(InstallationInfo.RootDirectory.FullName, @"Config\AllUsers"));
      }
      else
      {
        try
        {
          string path = InstallationInfo.RoamableRootFolder;
          if (!string.IsNullOrEmpty(path))
          {
            singleUserDirectory = new DirectoryInfo(Path.Combine(path, settingsFolderName));
          }
        }
        catch (InstallationInfoException ex)
        {
          // The 'RoamableRootFolder' directory cannot be read out of the registry.
          mLogger.Debug("The 'RoamableRootFolder' directory cannot be read out of the registry.", ex);
        }

        try
        {
          string path = InstallationInfo.AllUsersFolder;
          if (!string.IsNullOrEmpty(path))
          {
            allUsersDirectory = new DirectoryInfo(Path.Combine(path, settingsFolderName));
          }
        }
        catch (InstallationInfoException ex)
        {
          // The 'AllUsersFolder' directory cannot be read out of the registry.
          mLogger.Debug("The 'AllUsersFolder' directory cannot be read out of the registry.", ex);
        }
      }

      // fallback directories...
      // ...to ApplicationData when single user directory can't be created.
      if (singleUserDirectory == null || !singleUserDirectory.IsWriteable())
      {
        singleUserDirectory =
          new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductInfo.ClientProductName,
                                         settingsFolderName));
      }

      // ...to CommonApplicationData when all users directory can't be created.
      if (allUsersDirectory == null || !allUsersDirectory.IsWriteable())
      {
        allUsersDirectory =
          new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductInfo.ClientProductName,
                                         settingsFolderName));
      }

      if (!singleUserDirectory.Exists)
      {
        singleUserDirectory.Create();
      }

      if(!allUsersDirectory.Exists)
      {
        allUsersDirectory.Create();
      }

      mSingleUserDirectoryValue = singleUserDirectory.FullName;
      mAllUsersDirectoryValue = allUsersDirectory.FullName;

      themes = new HashMap<string, Hashtable>();
    }
    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the directory where single user settings are stored.
    /// Never use this property to read and write settings! It is only
    /// used internally. If you wish to read and write settings use the
    /// methods with the <see cref="Dependency"/> attribute.
    /// </summary>
    /// <value>The single user directory.</value>
    [NotNull]
    [Obsolete("Use the Dependency to read and write settings and leave it to this class to handle everything.", true)]
    public String SingleUserDirectory
    {
      get { return mSingleUserDirectoryValue; }
    }

    /// <summary>
    /// Gets the directory where all user settings are stored.
    /// Never use this property to read and write settings! It is only
    /// used internally. If you wish to read and write settings use the
    /// methods with the <see cref="Dependency"/> attribute.
    /// </summary>
    /// <value>The all users directory.</value>
    [NotNull]
    [Obsolete("Use the Dependency to read and write settings and leave it to this class to handle everything.", true)]
    public String AllUsersDirectory
    {
      get { return mAllUsersDirectoryValue; }
    }
    #endregion Properties

    #region Methods

    /// <summary>
    /// This method returns the complete filename where single settings will be stored.
    /// It is based on the product name and the settings file name. It can be overridden
    /// to generate another directory structure. However, overriding this method should
    /// be avoided because it overrides all standard settings. E.g. this method should
    /// not be overridden to generate another directory structure in a way that current
    /// users file configurations can no longer be read. 
    /// </summary>
    /// <param name="theme">The theme of the settings.</param>
    /// <param name="dependency">The dependency.</param>
    /// <returns></returns>
    [NotNull]
    public string GetSettingsFileName([NotNull] string theme, Dependency dependency)
    {
      if (theme == null)
      {
        throw new ArgumentNullException("theme");
      }

      theme = theme.Trim().ToUpperInvariant();
      return GetPathInSettingsDirectory(theme + configFileExtension, dependency);
    }

    [NotNull, Obsolete("Use Autodesk.Map.IM.Config.InstallationInfo.RootDirectory instead.", true)]
    public static string RootDirectory()
    {
      return InstallationInfo.RootDirectory.FullName + "\\";
    }

    [NotNull, Obsolete("Use Autodesk.Map.IM.Config.InstallationInfo.BinDirectory instead.", true)]
    public static string BinDirectory()
    {
      return InstallationInfo.BinDirectory.FullName + "\\";
    }

    #region override methods from SettingsBase

    /// <summary>
    /// Writes an application setting field to the hard disk.
    /// </summary>
    /// <param name="theme">The theme. It is not case sensitive and lead and trailing spaces will be removed.</param>
    /// <param name="key">The key. It is not case sensitive and lead and trailing spaces will be removed.</param>
    /// <param name="value">The value.</param>
    /// <param name="dependency">
    /// The dependency of the settings field. Defines which users and machines are affected by the registry key.
    /// </param>
    /// <exception cref="ArgumentNullException">theme may not be null.</exception>
    /// <exception cref="ArgumentNullException">key may not be null.</exception>
    public override void Write(
        [NotNull] string theme,
        [NotNull] string key,
        Dependency dependency,
        [CanBeNull] string value)
    {
      if (theme == null)
      {
        throw new ArgumentNullException("theme");
      }

      if (key == null)
      {
        throw new ArgumentNullException("key");
      }

      key = key.Trim().ToUpperInvariant();

      Hashtable hashTable = GetThemeHashtable(theme, dependency);

      if (hashTable.ContainsKey(key))
      {
        hashTable[key] = value;
      }
      else
      {
        
        hashTable.Add(key, value);
      }

      SoapFormatter formatter = new SoapFormatter();
      string filename = GetSettingsFileName(theme, dependency);

      Hashtable cachedTable;
      if (!themes.TryGetValue(filename, out cachedTable))
      {
        mLogger.Warn(string.Format(CultureInfo.CurrentCulture, Resources.LogWarnTextSettingsFileLocked, filename));
        return;
      }

      try
      {
        using (Stream fileStream = File.Create(filename))
        {
          formatter.Serialize(fileStream, hashTable);
          fileStream.Flush();
          fileStream.Close();
        }
      }
      catch (IOException ioex)
      {
        mLogger.Warn(string.Format(CultureInfo.CurrentCulture, Resources.LogWarnTextSettingsFileLocked, filename), ioex);
      }
      catch (System.Exception ex)
      {
        mLogger.Warn(string.Format(CultureInfo.CurrentCulture, Resources.LogWarnTextSettingsFileLocked, filename), ex);
      }
    }

    /// <summary>
    /// Reads an application setting field as <see cref="String" /> from the hard disk.
    /// </summary>
    /// <param name="theme">The theme. It is not case sensitive and trailing and lead spaces will be removed.</param>
    /// <param name="key">The key. It is not case sensitive and trailing and lead spaces will be removed.</param>
    /// <param name="dependency">
    /// The dependency of the settings field. Defines which users and machines are affected by the registry key.
    /// </param>
    /// <param name="defaultValue">The default value which will be returned if the value has not been found in the settings file.</param>
    /// <returns>The desired value if it exists. Otherwise <paramref name="defaultValue" />.</returns>
    /// <exception cref="ArgumentNullException">theme may not be null.</exception>
    /// <exception cref="ArgumentNullException">key may not be null.</exception>
    [CanBeNull]
    public override string ReadString(
          [NotNull] string theme,
          [NotNull] string key,
          Dependency dependency,
          [CanBeNull] string defaultValue)
    {
      if (theme == null)
      {
        throw new ArgumentNullException("theme");
      }

      if (key == null)
      {
        throw new ArgumentNullException("key");
      }

      Hashtable themeHashtable = GetThemeHashtable(theme, dependency);

      key = key.Trim().ToUpperInvariant();
      if (themeHashtable.ContainsKey(key))
      {
        return (string)themeHashtable[key] ?? string.Empty;
      }
      else
      {
        return defaultValue;
      }
    }

    /// <summary>
    /// Determines whether the field exists in the settings file.
    /// </summary>
    /// <param name="theme">
    /// The theme. It is not case sensitive and trailing and lead spaces will be removed.
    /// </param>
    /// <param name="key">The key. It is not case sensitive and trailing and lead spaces will be removed.</param>
    /// <param name="dependency">
    /// The dependency of the settings field. Defines which users and machines are affected by the registry key.
    /// </param>
    /// <returns>
    /// 	<see langword="true"/> if the field exists in the settings file; otherwise, <see langword="false"/>.
    /// </returns>
    /// <exception cref="ArgumentNullException">theme may not be null.</exception>
    /// <exception cref="ArgumentNullException">key may not be null.</exception>
    public override bool Exists(
            [NotNull] string theme,
            [NotNull] string key,
            Dependency dependency)
    {
      if (theme == null)
      {
        throw new ArgumentNullException("theme");
      }

      if (key == null)
      {
        throw new ArgumentNullException("key");
      }

      Hashtable themeHashtable = GetThemeHashtable(theme, dependency);
      key = key.Trim().ToUpperInvariant();
      return (themeHashtable.ContainsKey(key));
    }
    #endregion override methods from SettingsBase

    #region ComplexSettings methods

    /// <summary>
    /// Reads a complex value (serializable object) from a user section.
    /// </summary>
    /// <param name="filename">The filename.</param>
    /// <param name="dependency">
    /// The dependency of the settings field. Defines which users and machines are affected by the registry key.
    /// </param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">filename may not be null.</exception>
    [NotNull]
    public Object ReadComplex([NotNull] string filename, Dependency dependency)
    {
      if (filename == null)
      {
        throw new ArgumentNullException("filename");
      }

      SoapFormatter formatter = new SoapFormatter();
      Object retVal;
      string path = GetPathInSettingsDirectory(filename, dependency);

      // does the file exist?
      if (File.Exists(path))
      {
        // open the existing file
        using (Stream fileStream = File.OpenRead(path))
        {
          // deserialize the object stored in it
          retVal = formatter.Deserialize(fileStream);
          fileStream.Close();
        }
      }
      else
      {
        throw new FileNotFoundException(path);
      }

      return retVal;
    }

    public void WriteComplex([NotNull] string filename, Dependency dependency, [NotNull] Object value)
    {
      if (filename == null)
      {
        throw new ArgumentNullException("filename");
      }

      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      string path = GetPathInSettingsDirectory(filename, dependency);
      SoapFormatter formatter = new SoapFormatter();
      FileInfo fileInfo = new FileInfo(path);
      if(!fileInfo.Directory.Exists)
      {
        fileInfo.Directory.Create();
      }

      using (Stream fileStream = File.Create(path))
      {
        formatter.Serialize(fileStream, value);
        fileStream.Close();
      }
    }

    public bool CheckSettingsFileExists([NotNull] string settingsFilePath, Dependency dependency)
    {
      if (settingsFilePath == null)
      {
        throw new ArgumentNullException("settingsFilePath");
      }

      string path = GetPathInSettingsDirectory(settingsFilePath, dependency);
      return File.Exists(path);
    }
    #endregion ComplexSetting methods

    /// <summary>
    /// Gets the theme <see cref="Hashtable" />.
    /// </summary>
    /// <param name="theme">The theme.</param>
    /// <param name="dependency">
    /// The dependency of the settings field. Defines which users and machines are affected by the registry key.
    /// </param>
    /// <returns>The theme <see cref="Hashtable" /></returns>
    /// <exception cref="ArgumentNullException">theme may not be null.</exception>
    [NotNull]
    private Hashtable GetThemeHashtable([NotNull] string theme, Dependency dependency)
    {
      if (theme == null)
      {
        throw new ArgumentNullException("theme");
      }

      string filename = GetSettingsFileName(theme, dependency);

      Hashtable hashtable;
      if (!themes.TryGetValue(filename, out hashtable))
      {
        // does the file exist?
        if (File.Exists(filename))
        {
          SoapFormatter formatter = new SoapFormatter();
          formatter.Binder = new ThemeBinder();

          // open the existing file
          try
          {
            using (Stream fileStream = File.OpenRead(filename))
            {
              // deserialize the object stored in it
              hashtable = (Hashtable)formatter.Deserialize(fileStream);
              fileStream.Close();
            }
          }
          catch (SerializationException serializationException)
          {
            string message = "Unable to deserialize the file '" + filename + "'";
            mLogger.Warn(message, serializationException);

            // create a new file
            hashtable = new Hashtable();
          }
          catch (XmlException xmlexception)
          {
            string message = "Unable to deserialize the file '" + filename + "'";
            mLogger.Warn(message, xmlexception);

            // create a new file
            hashtable = new Hashtable();
          }
          catch (System.Exception ex)
          {
            string message = "Unable to open file '" + filename + "'";
            mLogger.Warn(message, ex);

            // use an empty table without caching it, so the file is read again later
            return new Hashtable();
          }
        }
        else
        {
          hashtable = new Hashtable();
        }

        themes.Add(filename, hashtable);
      }

      return hashtable;
    }

    /// <summary>
    /// Gets the path of a file in the settings directory.
    /// </summary>
    /// <param name="settingsFilePath">The filename.</param>
    /// <param name="dependency">
    /// The dependency of the settings field. Defines which users and machines are affected by the registry key.
    /// </param>
    /// <returns></returns>
    /// <exception cref="NotImplementedException">dependency is unknown.</exception>
    [NotNull]
    private static string GetPathInSettingsDirectory(
          [NotNull] string settingsFilePath, Dependency dependency)
    {
      string path;
      switch (dependency)
      {
        case Dependency.CurrentUser:
        case Dependency.CurrentMachineUser:
          path = Path.Combine(mSingleUserDirectoryValue, settingsFilePath);
          break;

        case Dependency.AllUsers:
        case Dependency.CurrentMachine:
          path = Path.Combine(mAllUsersDirectoryValue, settingsFilePath);
          break;

        default:
          throw new NotImplementedException(string.Format("Dependency '{0}' is unknown.", dependency));
      }

      return path;
    }

    #endregion Methods
  }

  /// <summary>
  /// Lets a theme file hold only what <see cref="Disk"/> writes into it: a <see cref="Hashtable"/> of strings.
  /// </summary>
  internal class ThemeBinder : SerializationBinder
  {
    public override Type BindToType(string assemblyName, string typeName)
    {
      if (typeName == typeof(Hashtable).FullName || typeName == typeof(string).FullName)
      {
        if (new System.Reflection.AssemblyName(assemblyName).Name == typeof(Hashtable).Assembly.GetName().Name)
        {
          return null;
        }
      }

      throw new SerializationException(string.Format("A settings file may not hold the type {0}.", typeName));
    }
  }
}
