using System;
using Autodesk.Pelvotor.Api.ApplicationParts;

namespace Autodesk.Pelvotor.Api.Plugins
{
    ///<summary>
    /// AddInPluginRecord Describes a AddIn Style Plugin.
    /// These Plugins must also be a class derived from <see cref="AddInPlugin"/>.
    /// This class interacts with the CanExecute to let the Plugin
    /// Framework know when the Plugin can Execute.
    ///</summary>
    public sealed class AddInPluginRecord : PluginRecord
    {
        #region Variables
        /// <summary>
        /// Fields are set once in the constructors and only read afterwards.
        /// </summary>
        AddInLocation m_location;
        bool m_load_for_can_execute;
        CallCanExecute m_call_can_execute;
        /// <summary>
        /// Holds a resolved full path or an empty string, never the raw attribute value.
        /// </summary>
        string m_icon;
        string m_large_icon;
        bool m_toggle;
        string m_shortcut;
        String m_shortcut_window_types;
        #endregion

        #region Methods

        ///<summary>
        /// Loads/Obtains the actual <see cref="AddInPlugin"/>.
        ///</summary>
        ///<returns>the AddInPlugin.</returns>
        new public AddInPlugin LoadPlugin()
        {
            // Null if the loaded plugin is not an AddInPlugin.
            return base.LoadPlugin() as AddInPlugin;
        }

        ///<summary>
        /// Tries to Load/Obtain the actual <see cref="AddInPlugin"/>.
        ///</summary>
        ///<returns>the AddInPlugin or null if it is unavailable for any reason.</returns>
        new public AddInPlugin TryLoadPlugin()
        {
            return base.TryLoadPlugin() as AddInPlugin;
        }
        
        ///<summary>
        /// Only valid if the Plugin is loaded, it obtains the loaded
        /// Plugin.
        ///</summary>
        ///<returns>the AddInPlugin</returns>
        new public AddInPlugin LoadedPlugin
        {
            get {
                return base.LoadedPlugin as AddInPlugin;
            }
        }

        ///<summary>
        /// Location of the AddInPlugin
        ///</summary>
        public AddInLocation Location
        {
            get
            {
                return m_location;
            }
        }

        ///<summary>
        /// The 16x16 Icon (if available)
        ///</summary>
        /// <returns>
        /// a string to the 16x16 icon (if any) 
        /// or an empty string if there is no 16x16 icon.
        /// </returns>
        public String Icon
        {
            get
            {
                return m_icon;
            }
        }

        ///<summary>
        /// The 32x32 Icon (if available)
        ///</summary>
        /// <returns>
        /// a string to the 32x32 icon (if any) 
        /// or an empty string if there is no 32x32 icon.
        /// </returns>
        public String LargeIcon
        {
            get
            {
                return m_large_icon;
            }
        }

        ///<summary>
        /// whether the AddInPlugin is marked as being a Toggle.
        ///</summary>
        public Boolean CanToggle
        {
            get
            {
                return m_toggle;
            }
        }


        /// <summary>
        /// Execute the Plugin.  It also checks CanExecute and throws an ExecuteDisabledException if  
        /// you try to call execute when disabled.
        /// </summary>
        /// <param name="parameters">String parameters to pass to the executing plugin.</param>
        /// <returns>error code.</returns>
        public int Execute(params string[] parameters)
        {
            // Unlike CanExecute, this always loads the plugin and asks the plugin directly,
            // skipping the IsEnabled and prerequisite checks.
            AddInPlugin plugin = base.LoadPlugin() as AddInPlugin;

            //check can execute
            CommandState state = plugin.CanExecute();
            // A null state counts as an error here, whereas CanExecute treats it as disabled.
            if (state == null)
            {
                throw new InvalidOperationException("CanExecute returned null CommandState");
            }
            if (!state.IsEnabled)
            {
                throw new ExecuteDisabledException("Execute is Disabled via CanExecute");
            }

            //execute
            Int32 ret = plugin.Execute( parameters );
            // Keeps the record alive until the plugin call has finished.
            GC.KeepAlive( this );
            return ret;
        }

        /// <summary>
        /// Obtain the CanExecute value, this takes into account pre-requirements
        /// and is not just a pass through to the AddInPlugin derived method.
        /// </summary>
        /// <returns>the CommandState</returns>
        ///<remarks>Pay special attention to the availability of the plugin and it being accessible
        /// while CanExecute is activated.
        /// Particularly accessing <see cref="AddInPlugin.CanExecute"/> is not good because some parts of 
        /// Navisworks will call it prior to the Plugin being available/registered.
        /// </remarks>
        public CommandState CanExecute()
        {
            AddInPlugin plugin;
            CallCanExecute val;

            //check whether this add-in is enabled
            if (!IsEnabled)
            {
                // A disabled add-in is reported as unavailable without loading anything.
                return new CommandState(false);
            }

            //check the CommandState pre-requirements
            val = m_call_can_execute;
            // Document and selection conditions are checked first, so the plugin is not loaded
            // when they already rule it out.
            if (!CanExecutePreReqs(val))
            {
                GC.KeepAlive(this);
                return new CommandState(false);
            }

            //we know the requirements allow it to run.
            //now we need to examine whether this plugin allows
            //'load for can execute' if it is already loaded somehow then it
            //is available to obtain the return value.
            if (!IsLoaded && !m_load_for_can_execute)
            {
                //return state but say it can be toggled
                return new CommandState(true);
            }

            //do the plugin manipulation required to satisfy the can execute return value.
            plugin = base.TryLoadPlugin() as AddInPlugin;
            // A plugin that fails to load is shown as disabled instead of throwing.
            if (plugin == null)
            {
                return new CommandState(false);
            }

            //AddInPlugins need a CommandState.
            CommandState state = plugin.CanExecute();
            // Guards against overrides that return null despite the base contract.
            if (state == null)
            {
                state = new CommandState(false);
            }

            GC.KeepAlive( this );
            return state;
        }

        /// <summary>
        /// The Keyboard shortcut string to associate with the command
        /// </summary>
        public String Shortcut
        {
            get
            {
                return m_shortcut;
            }
        }

        /// <summary>
        /// A string representing a bitmap of windows to apply the shortcut.
        /// Use <see cref="WindowType"/> for the bit positions.  Empty string represents All Windows.
        /// 0 for all, 1 for DocRoot, 2 for RenderTab, 3 for Animator, 4 for Clash Detective.
        /// </summary>
        public String ShortcutWindowTypes
        {
            get
            {
                return m_shortcut_window_types;
            }
        }

        ///<summary>
        /// Must Make it know whether it should load the plugin to obtain the CanExecute value.
        ///</summary>
        internal Boolean LoadForCanExecute
        {
            get
            {
                return m_load_for_can_execute;
            }
        }

        ///<summary>
        /// CallCanExecute value
        ///</summary>
        internal CallCanExecute CallCanExecute
        {
            get
            {
                return m_call_can_execute;
            }
        }

        ///<summary>
        /// Pre-validation of CanExecute calculation
        ///</summary>
        internal static Boolean CanExecutePreReqs(CallCanExecute val)
        {
            switch (val)
            {
                case CallCanExecute.Always:
                {
                    //nothing to do
                    break;
                }
                case CallCanExecute.DocumentNotClear:
                {
                    if (Application.MainDocument.IsClear)
                    {
                        return false;
                    }
                    break;
                }
                case CallCanExecute.CurrentSelectionSingle:
                {
                    if (Application.MainDocument.IsClear)
                    {
                        return false;
                    }
                    // Exactly one selected item is required; both zero and two fail.
                    if (1 != Application.MainDocument.CurrentSelection.SelectedItems.Count)
                    {
                        return false;
                    }
                    break;
                }
                case CallCanExecute.CurrentSelectionMultiple:
                {
                    if (Application.MainDocument.IsClear)
                    {
                        return false;
                    }
                    // At least two selected items are required, so a count of 1 fails.
                    if (2 > Application.MainDocument.CurrentSelection.SelectedItems.Count)
                    {
                        return false;
                    }
                    break;
                }
                // Unknown values disable the command rather than allow it.
                default:
                {
                    //error
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Find the full path to the icon, do not throw if not found!
        /// </summary>
        internal static String FindIconPath(String pluginDir, String icon)
        {

            //must have an icon specified otherwise return empty string
            if (String.IsNullOrEmpty(icon))
            {
                //return empty string
                return "";
            }

            //see if directly under the plugin path
            String name = System.IO.Path.Combine(pluginDir, icon);
            // The plugin directory is tried before its Images subfolder; the first existing file
            // wins.
            if (System.IO.File.Exists(name))
            {
                return name;
            }
            else
            {
                //try to find it under "Images"
                String cat = System.IO.Path.Combine(pluginDir, "Images");
                String fname = System.IO.Path.Combine(cat, icon);
                if (System.IO.File.Exists(fname))
                {
                    return fname;
                }
            }
            //return default of empty string
            return "";
        }

        #endregion

        #region Constructors

        internal sealed override void ProcessCustomAttribute(object attribute)
        {
            base.ProcessCustomAttribute(attribute);
        }

        ///<summary>
        /// Construct an AddInPluginRecord directly (used in 2008 SDK Addin Support added to NW).
        ///</summary>
        internal AddInPluginRecord(string name, string developerId, string displayName, string toolTip, PluginOptions options, AddInPlugin plugin, AddInLocation location)
            : base(name, developerId, displayName, toolTip, options, plugin)
        {
            // Icons and shortcuts default to empty strings so the getters never return null.
            m_location = location;
            m_icon = "";
            m_large_icon = "";
            m_shortcut = "";
            m_shortcut_window_types = "";
        }

        /// <summary>
        /// Lazy constructed here!
        /// We build a plugin record and then move it out into the Application Wide 
        /// Collection.
        /// </summary>
        internal AddInPluginRecord(PluginAttribute att, String dir, System.Type type) :
            base(att, type, dir)
        {
            //obtain custom attribute
            AddInPluginAttribute inner = ApplicationPlugins.FindAttribute(type, typeof(AddInPluginAttribute))
                 as AddInPluginAttribute;
            // A type without the attribute gets AddIn location and the attribute's other defaults.
            if (inner == null)
            {
                inner = new AddInPluginAttribute(AddInLocation.AddIn);
            }
            m_location = inner.Location;
            m_toggle = inner.CanToggle;
            m_load_for_can_execute = inner.LoadForCanExecute;
            m_call_can_execute = inner.CallCanExecute;
            m_shortcut = inner.Shortcut;
            m_shortcut_window_types = inner.ShortcutWindowTypes;

            //calculate the icon full path name or at least empty string if you cannot find it.
            String icon, large_icon, plugin_dir;
            icon = inner.Icon;
            plugin_dir = this.PluginDir;
            // Both icons are resolved eagerly while the record is built, not when they are first
            // requested.
            m_icon = FindIconPath(plugin_dir, icon);
            large_icon = inner.LargeIcon;
            plugin_dir = this.PluginDir;
            m_large_icon = FindIconPath(plugin_dir, large_icon);

            GC.KeepAlive(this);
        }
        #endregion
    }
}
