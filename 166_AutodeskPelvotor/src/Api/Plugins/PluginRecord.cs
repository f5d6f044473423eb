using System;
using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Api.ApplicationParts;

namespace Autodesk.Pelvotor.Api.Plugins
{
    /// <summary>
    /// This is an abstract class representing a plugin record created from a plugin attribute.
    /// It represents the "type" data associated with a plugin. A record will always contain
    /// at least one interface record, which is an abstract model of an interface implemented
    /// by a plugin.
    /// </summary>
    /// <remarks> This is a helper class wrapping the System.Reflection.Type object
    /// to provide a more informative and general plugin model.
    ///
    /// There are specific plugin records that are specialisations of this class for
    /// particular plugin interface types.
    ///
    /// (Note: these specific record instances are not publicly useful, as they are
    /// returned as PluginRecord type and so inherit only generic PluginRecord behaviour).
    /// </remarks>
    public abstract partial class PluginRecord
    {
        /// <summary>
        /// The id of the plugin, which is unique across the set of plugins loaded by
        /// Pelvotor.
        /// </summary>
        public string Id
        {
            get
            {
                string firstPart = m_developer_id;
                // The name comes first, then a dot, then the developer id; e.g. name
                // "AntiAliasing" and developer id "ADSK" give "AntiAliasing.ADSK".
                string id = string.Concat( m_name + ".", firstPart );

                GC.KeepAlive( this );

                return id;
            }
        }

        /// <summary>
        /// The name of the plugin. This should only be non-unique for plugins that are
        /// generated dynamically at runtime.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// This is a unique developer id - typically a way to identtify the originating developer,
        /// vendor, etc of a plugin.
        /// </summary>
        public string DeveloperId
        {
            get
            {
                return m_developer_id;
            }
        }

        /// <summary>
        /// The plugin options
        /// </summary>
        public PluginOptions PluginOptions
        {
            get
            {
                return m_options;
            }
        }

        /// <summary>
        /// The display name of a plugin - this is typically used for
        /// informational use. For example the Pelvotor Plugin menu displays
        /// the display name.
        ///
        /// The start value of the display name is the Name. You can override
        /// this value in your plugin attribute.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return m_display_name;
            }
        }

        /// <summary>
        /// A tool tip description about the plugin.
        ///
        /// The start value of the tool tip is the DisplayName. You can override
        /// this value in your plugin attribute.
        /// </summary>
        public string ToolTip
        {
            get
            {
                return m_tool_tip;
            }
        }

        /// <summary>
        /// An extended tool tip description about the plugin.
        /// The start value of the tool tip is an empty string. You can override
        /// this value in your plugin attribute.
        /// </summary>
        public string ExtendedToolTip
        {
            get
            {
                return m_extended_tool_tip;
            }
        }

        /// <summary>
        /// This returns true is the plugin is generally enabled, that is unless
        /// its first evaluation of IsSelfEnabled has failed.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // A plugin counts as enabled until an IsSelfEnabled failure is recorded, including
                // before it has ever been loaded.
                return ( m_has_failed_is_self_enabled == false );
            }
        }

        /// <summary>
        /// This is true if the plugin has been successfully init (ie Plugin.OnLoaded was
        /// successfully called).
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                if ( m_plugin == null )
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The loaded plugin - if the plugin is unloaded or failed load it will be null.
        /// </summary>
        public Plugin LoadedPlugin
        {
            get
            {
                return m_plugin;
            }
        }

        /// <summary>
        /// Returns true after an effort to instance the 'Plugin' super class object using LoadPlugin
        /// has been attempted.
        /// </summary>
        public bool HasAttemptedCreate
        {
            get
            {
                return m_has_attempted_create;
            }
        }

        /// <summary>
        /// Return true if the loading of the plugin create the instance of plugin has failed on its
        /// first attempt to create the plugin (ie Activator.CreateInstance failed)
        ///
        /// Will always return false is the plugin has not been loaded or attempted to load.
        /// </summary>
        public bool HasFailedCreate
        {
            get
            {
                return m_has_failed_create;
            }
        }

        /// <summary>
        /// Return true if a plugin has failed on its first attempt
        /// to evaluate IsSelfEnabled. (ie it generated an exception when the
        /// plugin was first loaded).
        ///
        /// Will always return false is the plugin has not been loaded or attempted to load.
        /// </summary>
        public bool HasFailedIsSelfEnabled
        {
            get
            {
                return m_has_failed_is_self_enabled;
            }
        }

        /// <summary>
        /// Returns true if the plugin does support 'self' enablement.
        /// ie can return false from IsSelfEnabled to  disable itself.
        ///
        /// Legacy plugins DO support self enablement.
        /// </summary>
        public bool SupportsIsSelfEnabled
        {
            get
            {
                return m_supports_is_self_enabled;
            }
        }

        /// <summary>
        /// Loads the plugin into memory. Pelvotor automatically loads
        /// all enabled plugins, so calling this method is not necessary.
        /// However you may call this method to load a specific plugin manually.
        /// </summary>
        /// <exception cref="PluginLoadException">
        /// Thrown if the plugin fails to be created or the plugin is broken.
        /// More specific information may be availabe in the exception object.
        /// </exception>
        /// <returns> The instance of the particular plugin </returns>
        public Plugin LoadPlugin()
        {
            // A plugin that once failed its IsSelfEnabled check is refused every time after that,
            // without another attempt to create it.
            if ( m_has_failed_is_self_enabled )
            {
                throw new PluginLoadException( "Plugin is not enabled" );
            }

            CreatePlugin();

            // CreatePlugin may leave m_plugin null instead of throwing, and that case is reported
            // as a load failure below.
            Plugin plugin = m_plugin;
            if ( plugin == null )
            {
                throw new PluginLoadException( "Failed to load plugin" );
            }

            return plugin;
        }

        /// <summary>
        /// This method attempts to load a plugin into memory, like LoadPlugin(), but
        /// returns a null value rather than generating an exception if the plugin
        /// fails to be created.
        /// </summary>
        /// <returns> The instance of the particular plugin, or null if the plugin
        /// fails to be created. </returns>
        public Plugin TryLoadPlugin()
        {
            try
            {
                return LoadPlugin();
            }
            catch( PluginLoadException )
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a list of the interface records associated with a plugin.
        /// There is at least one interface record per plugin record, and multiple
        /// in multiple interface cases (eg CommandHandlerPlugin to Tool).
        /// </summary>
        public ReadOnlyCollection<InterfaceRecord> InterfaceRecords
        {
            get
            {
                // A new read-only wrapper is made on each call. It views the live collection, so
                // records added later will show through it.
                return new ReadOnlyCollection<InterfaceRecord>( m_interface_records );
            }
        }

        /// <summary>
        /// This method finds a particular interface record for a given interface
        /// identifier (eg find the Autodesk.Pelvotor.Tools.MoveTool interface record
        /// for the Tools.Move tool). Returns null if no record for the interface exists.
        /// </summary>
        /// <param name="interfaceId"> The id of the interface to find </param>
        /// <remarks> This method is useful when allocating a tool or another
        /// plugin for a given id. It allows you to get the plugin type that
        /// corresponds to the interface type loaded. Once you know the type,
        /// you can invoke that plugin using a factory object. </remarks>
        public InterfaceRecord FindInterfaceRecord( string interfaceId )
        {
            foreach( InterfaceRecord ir in m_interface_records )
            {
                // This is an ordinal, case-sensitive string comparison, and the first match in
                // insertion order wins.
                if ( interfaceId == ir.Id )
                {
                    GC.KeepAlive( this );

                    return ir;
                }
            }

            GC.KeepAlive( this );

            return null;
        }

        #region Constructors...

        internal PluginRecord( PluginAttribute att, Type pluginType, string dir )
        {
            m_interface_records = new Collection<InterfaceRecord>();

            m_name = att.Name;
            m_developer_id = att.DeveloperId;
            m_display_name = "";
            m_tool_tip = "";
            m_extended_tool_tip = "";
            m_options = att.Options;
            m_xplugin_type = pluginType;
            m_plugin_dir = dir;
            m_supports_is_self_enabled = att.SupportsIsSelfEnabled;

            // If the resources dictionary has a "<Id>.DisplayName" key, use the display
            // name from there.
            if ( string.IsNullOrEmpty( m_display_name ) )
            {
                // Id only reads m_name and m_developer_id, which are assigned above, so the key is
                // complete here. Moving these lookups above those assignments would build keys
                // from null parts.
                string plugin_id = Id;
                string resource_key = plugin_id + ".DisplayName";
                // A null or empty result from the resources is treated the same as a missing key,
                // and the search falls through to the attribute.
                m_display_name = Pelvotor.Api.Application.Resources.TryGetString( resource_key );
            }

            // If the resources dictionary didn't work then look at the plugin attribute.
            if ( string.IsNullOrEmpty( m_display_name ) )
            {
                m_display_name = att.DisplayName;
            }

            // If neither the resources dictionary nor the attribute were helpful, use
            // the plugin name.
            if ( string.IsNullOrEmpty( m_display_name ) )
            {
                m_display_name = m_name;
            }

            // If the resources dictionary has a "<Id>.ToolTip" key, use the tool tip
            // from there.
            if ( string.IsNullOrEmpty( m_tool_tip ) )
            {
                string plugin_id = Id;
                string resource_key = plugin_id + ".ToolTip";
                m_tool_tip = Pelvotor.Api.Application.Resources.TryGetString( resource_key );
            }

            // If the resources dictionary didn't work then look at the plugin attribute.
            if ( string.IsNullOrEmpty( m_tool_tip ) )
            {
                m_tool_tip = att.ToolTip;
            }

            // If neither the resources dictionary nor the attribute were helpful, use
            // the name.
            if ( string.IsNullOrEmpty( m_tool_tip ) )
            {
                // The tool tip falls back to the display name, not to m_name. It therefore depends
                // on the display name having been settled first.
                m_tool_tip = m_display_name;
            }

            // If the resources dictionary has a "<Id>.ExtendedToolTip" key, use the
            // extended tool tip from there.
            if ( string.IsNullOrEmpty( m_extended_tool_tip ) )
            {
                string plugin_id = Id;
                string resource_key = plugin_id + ".ExtendedToolTip";
                m_extended_tool_tip = Pelvotor.Api.Application.Resources.TryGetString( resource_key );
            }

            // If the resources dictionary didn't work then look at the plugin attribute.
            if ( string.IsNullOrEmpty( m_extended_tool_tip ) )
            {
                m_extended_tool_tip = att.ExtendedToolTip;
            }

            // If neither the resources dictionary nor the attribute were helpful, use
            // the empty string.
            if ( string.IsNullOrEmpty( m_extended_tool_tip ) )
            {
                // This makes sure ExtendedToolTip is never null for records built from an
                // attribute, even if the resource lookup or the attribute give null.
                m_extended_tool_tip = string.Empty;
            }
        }

        /// <summary>
        /// Constructor for an explicit internal plugin.
        /// </summary>
        /// <param name="name"> The name of this record </param>
        /// <param name="developerId"> The developer Id of this record </param>
        /// <param name="displayName"> The display name of this record </param>
        /// <param name="toolTip"> The tool tip of this record </param>
        internal PluginRecord( string name, string developerId, string displayName,
                               string toolTip, PluginOptions options, Plugin plugin )
        {
            m_interface_records = new Collection<InterfaceRecord>();

            m_plugin = plugin;
            m_name = name;
            m_developer_id = developerId;
            m_display_name = displayName;
            m_tool_tip = toolTip;
            m_options = options;
            m_plugin_dir = "";

            // An explicit record arrives with its plugin already created, so it counts as
            // attempted and is never reported as failed.
            m_has_attempted_create = true;

            // The check runs after the fields are assigned, but throwing here still means the
            // record is never returned to the caller.
            if ( m_plugin == null )
            {
                throw new InvalidOperationException( "Explicit PluginRecord cannot have a Null Plugin" );
            }

            // The back-link from the plugin to this record is cleared again in UnloadPlugin.
            m_plugin.m_plugin_record = this;
        }

        #endregion Constructors...

        #region Internal Methods...

        internal void UnloadPlugin()
        {
            // Calling this when nothing is loaded does nothing, so repeated unloads are harmless.
            if ( m_plugin != null )
            {
                // Listeners get the unloading notice while the plugin still has its record and has
                // not yet been disposed.
                m_plugin.RaiseOnUnloading();

                IDisposable disposable = m_plugin as IDisposable;
                if ( disposable != null )
                {
                    disposable.Dispose();
                }

                // The link is cut in both directions after disposal, so IsLoaded reports false
                // afterwards.
                m_plugin.m_plugin_record = null;
                m_plugin = null;
            }
        }

        internal string PluginDir
        {
            get
            {
                return m_plugin_dir;
            }
        }

        internal virtual void ProcessCustomAttribute( object attribute )
        {
            Type t = attribute.GetType();
            // This is an exact type test, so attributes derived from InterfaceAttribute are
            // ignored and never become interface records.
            if ( typeof( InterfaceAttribute ) == t )
            {
                m_interface_records.Add(
                    new InterfaceRecord( this, attribute as InterfaceAttribute ) );
            }

            GC.KeepAlive( this );
        }

        /// <summary>
        /// Create an appropriate object specialisation of this class given a plugin attribute and
        /// plugin type. If the plugin type implements the plugin interface this method will return
        /// a child class that implements plugin interface specific behaviour.
        ///
        /// (eg the ToolPlugin interface returns a ToolPluginRecord that implements tool plugin
        /// specific behaviour).
        ///
        /// If the plugin type does not inherit any of the specific plugin interface classes then
        /// this function will return null.
        /// </summary>
        /// <param name="att"> The plugin attribute for the plugin </param>
        /// <param name="type"> Type of the current plugin </param>
        /// <returns> The created plugin record </returns>
        internal static PluginRecord CreateFromType( PluginAttribute att,
                                                     string dir, Type type )
        {
            if ( type.IsSubclassOf( typeof( AddInPlugin ) ) )
            {
                return new AddInPluginRecord( att, dir, type );
            }

            if ( type.IsSubclassOf( typeof( DockPanePlugin ) ) )
            {
                return new DockPanePluginRecord( att, dir, type );
            }

            if ( type.IsSubclassOf( typeof( CustomPlugin ) ) )
            {
                return new CustomPluginRecord( att, dir, type );
            }

            if ( type.IsSubclassOf( typeof( CommandHandlerPlugin ) ) )
            {
                return new CommandHandlerPluginRecord( att, dir, type );
            }

            if ( type.IsSubclassOf( typeof( EventWatcherPlugin ) ) )
            {
                return new EventWatcherPluginRecord( att, dir, type );
            }
            if ( type.IsSubclassOf( typeof( InputPlugin ) ) )
            {
                return new InputPluginRecord( att, dir, type );
            }

            if ( type.IsSubclassOf( typeof( RenderPlugin ) ) )
            {
                return new RenderPluginRecord( att, dir, type );
            }

            if ( type.IsSubclassOf( typeof( ToolPlugin ) ) )
            {
                return new ToolPluginRecord( att, dir, type );
            }

            if ( type.IsSubclassOf( typeof( FileProtocolPlugin ) ) )
            {
                return new FileProtocolPluginRecord( att, dir, type );
            }

            if ( type.IsSubclassOf( typeof( ClashResultActionPlugin ) ) )
            {
                return new ClashResultActionPluginRecord( att, dir, type );
            }

            if ( type.IsSubclassOf( typeof( HomeScreenExtensionPlugin ) ) )
            {
                return new HomeScreenExtensionPluginRecord( att, dir, type );
            }

            return null;
        }

        #endregion Methods...

        #region Private Data...

        private Collection<InterfaceRecord> m_interface_records;
        private Plugin m_plugin; // The plugin instance - this can be null if not loaded or can't load
        private string m_name; // The name of the plugin (eg, AntiAliasing, R7Exporter)
        private string m_developer_id; // A unique developer id
        private string m_display_name;
        private string m_tool_tip;
        private string m_extended_tool_tip;
        private PluginOptions m_options; // The plugin options for the attribute
        private Type m_xplugin_type; // The type of the plugin
        private string m_plugin_dir; // the directory the plugin is in

        private bool m_has_attempted_create; // true if the plugin has been instanced
        private bool m_has_failed_create; // true if the attempt to instance the plugin has failed
        private bool m_has_failed_is_self_enabled; // true if the attempt to query IsSelfEnabled has failed

        private bool m_supports_is_self_enabled;

        #endregion Private Data...
    }
}
