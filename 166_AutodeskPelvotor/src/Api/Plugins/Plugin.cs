namespace Autodesk.Pelvotor.Api.Plugins
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Record for each ObjectInterface.
  /// </summary>
  public sealed class InterfaceRecord
  {
    /// <summary>
    /// A unique identifier for the interface (readonly).
    /// </summary>
    public string Id
    {
      get
      {
        // The id joins name and developer id with a dot even when the developer id is empty, so
        // name "Tool" with developer id "ACME" gives "Tool.ACME".
        var retval = this.m_name + '.' + this.m_developer_id;
        System.GC.KeepAlive(this);
        return retval;
      }
    }

    /// <summary>
    /// An identifier for the interface.
    /// </summary>
    public string Name
    {
      get { return this.m_name; }
    }

    /// <summary>
    /// Optional. An optional developer identifier for the interface (unique to the developer).
    /// </summary>
    public string DeveloperId
    {
      get { return this.m_developer_id; }
    }

    /// <summary>
    /// The display name (localized).
    /// </summary>
    public string DisplayName
    {
      get { return this.m_display_name; }
    }

    /// <summary>
    /// Additional data specific to this interface.
    /// </summary>
    public string UserData
    {
      get { return this.m_user_data; }
    }

    internal InterfaceRecord(
          PluginRecord record,
          InterfaceAttribute attribute)
    {
      this.m_name = attribute.Name;
      this.m_developer_id = attribute.DeveloperId;
      // Overwritten below; set so the field holds a string before the resource lookup runs.
      this.m_display_name = "";
      this.m_user_data = attribute.UserData;

      // Display-name fallback order: the resource keyed "<plugin
      // Id>.<Name>.<DeveloperId>.DisplayName" wins, then the attribute's DisplayName, then the
      // plugin record's Name. Id must be read here, after m_name and m_developer_id are set.
      string resource_key =
                record.Id
                + '.'
                + Id
                + ".DisplayName";

      string s = Autodesk.Pelvotor.Api.Application.Resources.TryGetString(resource_key);
      this.m_display_name = s;

      // A missing or empty resource string both count as absent, so an empty resource value never
      // blocks the attribute's name.
      if (string.IsNullOrEmpty(s))
      {
        this.m_display_name = attribute.DisplayName;
      }

      // Checked again because the attribute's DisplayName may itself be null or empty; the
      // record's Name is the last resort.
      if (string.IsNullOrEmpty(this.m_display_name))
      {
        this.m_display_name = record.Name;
      }

      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Set only in the constructor; the properties are read-only.
    /// </summary>
    string m_name;
    string m_developer_id;
    string m_display_name;
    string m_user_data;
  }

  /// <summary>
  ///	Optionally decorate class with exactly one attribute to supply string resources filename.
  ///	Note that strings.xml files placed in the same directory as the .xaml and .dll files
  ///	will always be loaded.
  ///	If you supply this, you must *remember* to supply the same file name to the
  ///	Autodesk.Pelvotor.Api.Plugins.AliasResolver.AddResourcesFileName, preferrably in the AbstractPlugin1
  ///	constructor.
  ///	Repeat for optionally supply more than one file, using a different AbstractPlugin1 class for each file.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
  public sealed class StringsAttribute : System.Attribute
  {
    /// <summary>
    /// Holds the name exactly as given; no path or existence check is made here.
    /// </summary>
    string m_file_name;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="fileName">file name e.g. "My.strings.xml"</param>
    public StringsAttribute(string fileName)
    {
      this.m_file_name = fileName;
    }

    /// <summary>
    /// File Name.
    /// </summary>
    public string FileName
    {
      get { return this.m_file_name; }
    }
  }

  /// <summary>
  /// Thrown when a plugin cannot be loaded.
  /// </summary>
  [System.Serializable()]
  public class PluginLoadException : System.InvalidOperationException
  {
    /// <summary>
    /// Needed so the exception can be rebuilt when it is deserialized, since the class is marked
    /// Serializable.
    /// </summary>
    protected PluginLoadException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    public PluginLoadException(string message, System.Exception innerException) : base(message, innerException) { }

    public PluginLoadException(string message) : base(message) { }

    public PluginLoadException() { }
  }

  /// <summary>
  /// Base class for all plugins.
  /// </summary>
  public abstract class Plugin
  {
    /// <summary>
    /// Read by every identity property and resource lookup below, so it must be set before any of
    /// them is called.
    /// </summary>
    internal PluginRecord m_plugin_record;

    /// <summary>
    /// A unique identifier for the plugin within a plugin library (unique to developer).
    /// Equal to the developer id if one is provided otherwise equal to the name (readonly).
    /// </summary>
    public string Id
    {
      get
      {
        var retval = this.m_plugin_record.Id;
        System.GC.KeepAlive(this);
        return retval;
      }
    }

    /// <summary>
    /// An identifier for the plugin within a plugin library.
    /// </summary>
    public string Name
    {
      get
      {
        var retval = m_plugin_record.Name;
        System.GC.KeepAlive(this);
        return retval;
      }
    }

    /// <summary>
    /// Optional. An optional developer identifier for the plugin within a plugin library (unique to the developer).
    /// </summary>
    public string DeveloperId
    {
      get
      {
        var retval = m_plugin_record.DeveloperId;
        System.GC.KeepAlive(this);
        return retval;
      }
    }

    /// <summary>
    /// The PluginRecord associated with this grouping of plugins. (readonly)
    /// </summary>
    public PluginRecord PluginRecord
    {
      get { return this.m_plugin_record; }
    }

    /// <summary>
    /// Shortcut to get a string from the Navisworks Application.Resources.
    ///	Uses ".Id." + name as the resource name, so finds id.name.
    ///	Exception thrown if not found.
    /// </summary>
    /// <param name="name">which will be combined with the Name property as "name"</param>
    /// <returns>The string that is at "id." + "name"</returns>
    public string GetString(string name)
    {
      // The key is Id, a dot, then name, so Id "Tool.ACME" and name "Title" look up
      // "Tool.ACME.Title". Unlike TryGetString, this lookup throws when the key is absent.
      var retval = Autodesk.Pelvotor.Api.Application.Resources.GetString(this.Id + '.' + name);
      System.GC.KeepAlive(this);
      return retval;
    }

    /// <summary>
    /// Shortcut to get a string from the Navisworks Application.Resources.
    ///	Uses ".Id." + name as the resource name, so finds id.name.
    ///	Exception thrown if not found, but instead returns "Missing [name]"
    /// </summary>
    /// <param name="name">which will be combined with the Name property as "name"</param>
    /// <returns>An empty string if not found.</returns>
    public string GetStringSafe(string name)
    {
      // Same key as GetString, but this lookup returns a string instead of throwing when the key
      // is absent.
      var retval = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(this.Id + '.' + name);
      System.GC.KeepAlive(this);
      return retval;
    }

    /// <summary>
    /// Shortcut to try to get a string from the Navisworks Application.Resources.
    ///	Uses ".Id." + name as the resource name, so finds id.name.
    ///	Returns empty string if not found.
    /// </summary>
    /// <param name="name">which will be combined with the Name property as "name"</param>
    /// <returns>An empty string if not found.</returns>
    public string TryGetString(string name)
    {
      // Same key as GetString; an absent key gives an empty string rather than an exception.
      var retval = Autodesk.Pelvotor.Api.Application.Resources.TryGetString(this.Id + '.' + name);
      System.GC.KeepAlive(this);
      return retval;
    }

    /// <summary>
    /// Ctor.
    /// </summary>
    protected Plugin() { }

    /// <summary>
    /// Called once all plugins have been loaded. Use this to set up any links between plugins.
    /// </summary>
    protected virtual void OnLoaded() { }

    /// <summary>
    /// Called once all plugins are about to be unloaded.
    ///	Don't unload resources (such menus/toolbars) here, since this will cause flashing
    ///	and performance penalties later.
    ///	The user might re-enable the plugin,
    ///	so don't leave a corrupted or unusable application, but rather
    ///	be prepared to restart the plugin and release memory later.
    /// </summary>
    protected virtual void OnUnloading() { }

    /// <summary>
    /// Duplicates IsEnabled. Internal implementation only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    protected virtual bool IsSelfEnabled() { return true; }

    /// <summary>
    /// Lets the loader raise the protected OnLoaded callback once all plugins are loaded.
    /// </summary>
    internal void RaiseOnLoaded()
    {
      this.OnLoaded();
    }

    /// <summary>
    /// Lets the loader raise the protected OnUnloading callback before plugins are unloaded.
    /// </summary>
    internal void RaiseOnUnloading()
    {
      this.OnUnloading();
    }

    /// <summary>
    /// Exposes the protected IsSelfEnabled override to the loader; the base version returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal bool CallIsSelfEnabled()
    {
      return this.IsSelfEnabled();
    }
  }
}
