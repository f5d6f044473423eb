using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Plugins
{
    /// <summary>
    /// Describes one command declared on a command handler plugin; every text value is resolved
    /// once, when the record is built, so resource changes after that are not picked up.
    /// </summary>
    public sealed class CommandRecord
    {
        private String m_id;
        private String m_display_name;
        private String m_icon;
        private String m_large_icon;
        private String m_tool_tip;
        private String m_extended_tool_tip;
        private Boolean m_toggle;
        private Boolean m_load_for_can_execute;
        private CallCanExecute m_call_can_execute;
        private String m_shortcut;
        private String m_shortcut_window_types;

        public String Id
        {
            get
            {
                return m_id;
            }
        }

        public String DisplayName
        {
            get
            {
                return m_display_name;
            }
        }

        public String Icon
        {
            get
            {
                return m_icon;
            }
        }

        public String LargeIcon
        {
            get
            {
                return m_large_icon;
            }
        }

        public String ToolTip
        {
            get
            {
                return m_tool_tip;
            }
        }

        public String ExtendedToolTip
        {
            get
            {
                return m_extended_tool_tip;
            }
        }


        public Boolean CanToggle
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_toggle;
            }
        }

        public String Shortcut
        {
            get
            {
                return m_shortcut;
            }
        }

        public String ShortcutWindowTypes
        {
            get
            {
                return m_shortcut_window_types;
            }
        }


        internal Boolean LoadForCanExecute
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_load_for_can_execute;
            }
        }


        internal CallCanExecute CallCanExecute
        {
            get
            {
                return m_call_can_execute;
            }
        }

        /// <summary>
        /// Fields are filled from the attribute and localised resources; the id must be built
        /// before the text lookups because each resource key is the id plus a suffix.
        /// </summary>
        internal CommandRecord(
            CommandHandlerPluginRecord record,
            CommandAttribute attribute
            )
        {
            m_display_name = "";
            m_toggle = attribute.CanToggle;
            m_load_for_can_execute = (
                attribute.LoadForCanExecute);
            m_call_can_execute = attribute.CallCanExecute;
            m_shortcut = attribute.Shortcut;
            m_shortcut_window_types = attribute.ShortcutWindowTypes;

            // set up the id
            m_id = record.MakeIdFromName(attribute.Name);

            // get the display name
            {
                // Lookup order is resource string, then attribute value, then the short name, so
                // the display name is never left empty when the attribute has a name.
                m_display_name = Application.Resources.TryGetString(m_id + ".DisplayName");

                if (String.IsNullOrEmpty(m_display_name))
                {
                    m_display_name = attribute.DisplayName;
                }

                if (String.IsNullOrEmpty(m_display_name))
                {
                    m_display_name = attribute.Name;
                }
            }

            // get the tool tip
            {
                // Falls back to the display name, which is why the display name has to be resolved
                // before this block.
                m_tool_tip = Application.Resources.TryGetString(m_id + ".ToolTip");

                if (String.IsNullOrEmpty(m_tool_tip))
                {
                    m_tool_tip = attribute.ToolTip;
                }

                if (String.IsNullOrEmpty(m_tool_tip))
                {
                    m_tool_tip = m_display_name;
                }
            }

            // get the extended tool tip
            {
                // Unlike the other texts this has no name fallback; an absent extended tool tip
                // becomes the empty string rather than null.
                m_extended_tool_tip = Application.Resources.TryGetString(m_id + ".ExtendedToolTip");

                if (String.IsNullOrEmpty(m_extended_tool_tip))
                {
                    m_extended_tool_tip = attribute.ExtendedToolTip;
                }

                if (String.IsNullOrEmpty(m_extended_tool_tip))
                {
                    m_extended_tool_tip = String.Empty;
                }
            }

            // Icons are looked up relative to the plugin directory of the owning record.
            m_icon = AddInPluginRecord.FindIconPath(record.PluginDir, attribute.Icon);

            m_large_icon = AddInPluginRecord.FindIconPath(record.PluginDir, attribute.LargeIcon);

            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// A RibbonTabRecord exposes information about a Tab Layout entry
    /// for a CommandHandlerPlugin
    /// </summary>
    public sealed class RibbonTabRecord
    {
        /// <summary>
        /// Same id and display name rules as CommandRecord, without tool tips, icons or shortcut
        /// data.
        /// </summary>
        private String m_id;
        private Boolean m_load_for_can_execute;
        private String m_display_name;
        private CallCanExecute m_call_can_execute;


        public String Id
        {
            get
            {
                return m_id;
            }
        }

        public String DisplayName
        {
            get
            {
                return m_display_name;
            }
        }


        internal Boolean LoadForCanExecute
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_load_for_can_execute;
            }
        }


        internal CallCanExecute CallCanExecute
        {
            get
            {
                return m_call_can_execute;
            }
        }

        internal RibbonTabRecord(
            CommandHandlerPluginRecord record,
            RibbonTabAttribute attribute
            )
        {
            m_load_for_can_execute = (
                attribute.LoadForCanExecute);

            m_call_can_execute = attribute.CallCanExecute;

            // set up the id
            m_id = record.MakeIdFromName(attribute.Name);

            // get the display name
            {
                // Resource key is the full id plus ".DisplayName"; for an id "Foo.Tab" the key is
                // "Foo.Tab.DisplayName".
                m_display_name = Application.Resources.TryGetString(m_id + ".DisplayName");

                if (String.IsNullOrEmpty(m_display_name))
                {
                    m_display_name = attribute.DisplayName;
                }

                if (String.IsNullOrEmpty(m_display_name))
                {
                    m_display_name = attribute.Name;
                }
            }


            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// A RibbonLayoutRecord is a representation for a ribbon layout
    /// that can be customized with new controls or commands.  It 
    /// declared in a CommandHandlerPlugin that is further defined
    /// by the RibbonLayoutAttribute
    /// </summary>
    public sealed class RibbonLayoutRecord
    {

        private String m_xaml;

        public String Xaml
        {
            get
            {
                return m_xaml;
            }
        }

        /// <summary>
        /// Xaml holds the path of the localised file, or the empty string when the attribute gives
        /// no file or no existing localised file is found.
        /// </summary>
        internal RibbonLayoutRecord(CommandHandlerPluginRecord record,
            RibbonLayoutAttribute attribute
            )
        {
            m_xaml = "";

            if ((!String.IsNullOrEmpty(attribute.Xaml)))
            {
                {
                    String localised_file = null;

                    {
                        String orig_file = attribute.Xaml;


                        if ((Interop.LcUResource.FindLocalisedFile(record.PluginDir, orig_file, out localised_file)))
                        {
                            // A localised path is kept only if the file is really on disk, so
                            // consumers can treat a non-empty Xaml as an existing file.
                            if (System.IO.File.Exists(localised_file))
                            {
                                m_xaml = localised_file;
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// A ToolTipsRecord is a representation for a tooltip layout that
    /// can be customized with new tooltips or an overriding of existing
    /// ones.  It declared in a CommandHandlerPlugin that is further 
    /// defined by the Attribute ToolTips
    /// </summary>
    public sealed class ToolTipsRecord
    {

        private String m_xaml;

        public String Xaml
        {
            get
            {
                return m_xaml;
            }
        }

        /// <summary>
        /// Resolves the tool tip XAML the same way as RibbonLayoutRecord: localised path if it
        /// exists, otherwise the empty string.
        /// </summary>
        internal ToolTipsRecord(CommandHandlerPluginRecord record,
            ToolTipsAttribute attribute
            )
        {
            m_xaml = "";

            if ((!String.IsNullOrEmpty(attribute.Xaml)))
            {
                {
                    String localised_file = null;

                    {
                        String orig_file = attribute.Xaml;


                        if ((Interop.LcUResource.FindLocalisedFile(record.PluginDir, orig_file, out localised_file)))
                        {
                            if (System.IO.File.Exists(localised_file))
                            {
                                m_xaml = localised_file;
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// RibbonLayoutAttribute denotes that the UserInterface for the plugin will
    /// have a custom UI layout as described by a given XAML file.  This can be
    /// used to edit, add, or remove ribbon entries and tool tips.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RibbonLayoutAttribute : System.Attribute
    {

        private String m_xaml;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="xaml">
        /// XAML File that denotes a particular UI layout
        /// </param>
        public RibbonLayoutAttribute(String xaml)
        {
            m_xaml = xaml;

            return;
        }


        /// <summary>
        /// Value of the XAML entry
        /// </summary>
        public String Xaml
        {
            get
            {
                return m_xaml;
            }
        }
    }

    /// <summary>
    /// ToolTipAttribute denotes that the UserInterface for the plugin will 
    /// have a new each set of new Tootltips as described by a given XAML 
    /// file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ToolTipsAttribute : System.Attribute
    {

        private string m_xaml;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xaml">
        /// Location of XAML file that denotes the command tooltips
        /// </param>
        public ToolTipsAttribute(String xaml)
        {
            m_xaml = xaml;

            return;
        }


        /// <summary>
        /// Value of the XAML entry
        /// </summary>
        public String Xaml
        {
            get
            {
                return m_xaml;
            }
        }
    }

    /// <summary>
    /// A PluginRecord for a CommandHandlerPlugin that has also been declared 
    /// defined by the other plugin specific attributes.  The record also 
    /// stores information about the CommandHandlerPlugin across GUI
    /// loads/unloads
    /// </summary>
    public sealed class CommandHandlerPluginRecord : PluginRecord
    {

        /// <summary>
        /// Filled by ProcessCustomAttribute, one entry per matching attribute; the lookups below
        /// take the first record whose id matches.
        /// </summary>
        private Collection<CommandRecord> m_command_records = new Collection<CommandRecord>();
        private Collection<RibbonTabRecord> m_ribbon_tab_records = new Collection<RibbonTabRecord>();
        private Collection<RibbonLayoutRecord> m_xaml_records = new Collection<RibbonLayoutRecord>();

        private Collection<ToolTipsRecord> m_tool_tips_records = new Collection<ToolTipsRecord>();

        /// <summary> 
        /// This method loads the plugin if it is not already loaded
        /// and returns a reference to the loaded instance of that 
        /// plugin.  The id stored in the record will uniquely 
        /// specify what is returned.
        /// </summary>
        public new CommandHandlerPlugin LoadPlugin()
        {
            return base.LoadPlugin() as CommandHandlerPlugin;
        }

        /// <summary> 
        /// This method returns a non-null value only when the plugin
        /// is already loaded.  Otherwise it returns null.
        /// </summary>
        public new CommandHandlerPlugin TryLoadPlugin()
        {
            return base.TryLoadPlugin() as CommandHandlerPlugin;
        }

        /// <summary> 
        /// Return a plugin instance only if there is a loaded plugin.  otherwise return
        /// null
        /// </summary>
        public new CommandHandlerPlugin LoadedPlugin
        {
            get
            {
                return base.LoadedPlugin as CommandHandlerPlugin;
            }
        }

        /// <summary>
        /// ExecuteCommand is used to invome a command by a given name.  The 
        /// name passed will be the short name form for the command.
        /// </summary>
        /// <param name="commandId">
        /// This is a command Id, the fully qualfied form of the name of the 
        /// command.
        /// </param>
        /// <param name="parameters">
        /// Optional list of string parameters for the command
        /// </param>
        /// <returns>
        /// This will return 1 if the command execution succeeded, or 0 if it failed.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// The command Id passed is malformed, and an error has occured
        /// </exception>
        /// <example>
        /// <code>
        /// if (myRecord.IsEnabled)
        /// {
        ///    myRecord.ExecuteCommand(myRecord.Id + ".MyCommand");
        /// }
        /// </code>
        /// </example>
        public Int32 ExecuteCommand(String commandId, params String[] parameters)
        {
            // Ids must carry this record's prefix; an id for another plugin or a bare prefix gives
            // a null name and is rejected.
            String trimmed_name = ExtractNameFromId(commandId);

            if ((String.IsNullOrEmpty(trimmed_name)))
            {
                throw new System.ArgumentException("Invalid Id", "commandId");
            }

            // Loads the plugin if needed, unlike CanExecuteCommand, and the plugin's own
            // CanExecuteCommand is asked again before running.
            CommandHandlerPlugin plugin = base.LoadPlugin() as CommandHandlerPlugin;

            {
                CommandState state = plugin.CanExecuteCommand(trimmed_name);


                // A null state from the plugin counts as disabled, so executing then throws
                // ExecuteDisabledException.
                if (state == (null))
                {
                    state = new CommandState(false);
                }
                if (!state.IsEnabled)
                {
                    throw new ExecuteDisabledException("Execute is Disabled via CanExecute");
                }
            }

            Int32 retVal = plugin.ExecuteCommand(trimmed_name, parameters);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// CanExecuteCommand is used to test if a given Command is availible inside
        /// of the app.  It returns a CommandState object that can be used to 
        /// query further detail about the state of the command.  Regardless of
        /// if the CommandHandlerPlugin is loaded or not, CanExecuteCommand will
        /// return information.
        /// 
        /// If the given comomand is not enabled, CanExecuteCommand will do no work
        /// and always return false
        /// </summary>
        /// <param name="commandId">
        /// FQN of the command to test, with the prefix of the current record 
        /// as the name space of the command.
        /// </param>
        /// <returns>
        /// A CommandState object that can be used to extract detailed information on 
        /// what the state of the command is.  If the command is inaccesible for
        /// any reason, CommandState.IsEnabled and CommandState.IsVisible will be 
        /// false.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// The command Id passed is malformed, and an error has occured
        /// </exception>
        /// <example>
        /// <code>
        /// if (myRecord.IsEnabled)
        /// {
        ///     CommandState state = myRecord.CanExecuteCommand(myRecord.Id + ".MyCommand");
        ///     if (state.IsVisible && state.IsEnabled)
        ///     {
        ///          myRecord.ExecuteCommand(myRecord.Id + ".MyCommand");
        ///     }
        /// }
        /// </code>
        /// </example>
        public CommandState CanExecuteCommand(String commandId)
        {
            // The declared command list is searched with the full id, while the plugin is called
            // with the short name.
            String trimmed_name = ExtractNameFromId(commandId);

            if ((String.IsNullOrEmpty(trimmed_name)))
            {
                throw new System.ArgumentException("Invalid Id", "commandId");
            }

            if ((false == IsEnabled))
            {
                return new CommandState(false);
            }

            {
                CommandRecord rel = null;


                {
                    foreach (CommandRecord record in m_command_records)
                    {
                        if ((record.Id == commandId))
                        {
                            rel = record;
                            break;
                        }
                    }
                }

                if ((rel == (null)))
                {
                    GC.KeepAlive(this);
                    return new CommandState(false);
                }

                // Declared prerequisites are checked before any loading, so a failing prerequisite
                // never loads the plugin.
                if ((false == AddInPluginRecord.CanExecutePreReqs(rel.CallCanExecute)))
                {
                    GC.KeepAlive(this);
                    return new CommandState(false);
                }

                // An unloaded plugin whose command does not ask to be loaded for this check is
                // reported enabled without loading it.
                if ((!(IsLoaded)) && (false == rel.LoadForCanExecute))
                {
                    GC.KeepAlive(this);
                    return new CommandState(true);
                }

                // TryLoadPlugin returns null unless the plugin is already loaded, so this path
                // only reaches loaded plugins or ones whose command asks to load.
                CommandHandlerPlugin plugin = (CommandHandlerPlugin)(TryLoadPlugin());


                if ((plugin == (null)))
                {
                    return new CommandState(false);
                }

                CommandState retVal = plugin.CanExecuteCommand(trimmed_name);


                if ((retVal == (null)))
                {
                    retVal = new CommandState(false);
                }

                GC.KeepAlive(this);

                return retVal;
            }
        }


        /// <summary>
        /// A method to show help inside the app to the user
        /// for a given Command as specified by the FQN of
        /// the command (the name of the command record and 
        /// the name value in the command attribute combined 
        /// with a ".")
        /// </summary>
        /// <param name="commandId">The FQN of the command</param>
        /// <returns>True if help successfuly shown, 
        /// false if it was not.
        ///</returns>
        /// <exception cref="System.ArgumentException">
        /// The command Id passed is malformed, and an error has occured
        /// </exception>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean ShowCommandHelp(String commandId)
        {
            // Rejects ids without this record's prefix before loading the plugin, which would
            // otherwise be loaded just to fail.
            String trimmed_name = ExtractNameFromId(commandId);


            if ((String.IsNullOrEmpty(trimmed_name)))
            {
                throw new System.ArgumentException("Invalid Id", "commandId");
            }

            Boolean retVal = ((CommandHandlerPlugin)(base.LoadPlugin())).TryShowCommandHelp(trimmed_name);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// A method to show help inside the app to the user
        /// for a given Command as specified by the FQN of
        /// the command.  This method will not hang the app 
        /// if the contianing plugin is not found.
        /// </summary>
        /// <param name="commandId">The FQN of the command</param>
        /// <returns>True if help successfuly shown, 
        /// false if it was not.
        ///</returns>
        /// <see cref="CommandHandlerPluginRecord.ShowCommandHelp"/>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean TryShowCommandHelp(String commandId)
        {
            // Turns plugin load failures and malformed ids into false; other exceptions from the
            // plugin still propagate.
            try
            {
                return ShowCommandHelp(commandId);
            }
            catch (PluginLoadException)
            {
                /*
                 * Ignore plugin load errors, and just return false. 
                 */
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary> 
        ///  Returns true if the Tab is enabled based off of SupportedSourceFileTypes in the plugin
        ///  and the actual active files in the document.  It also calls CanExecuteRibbonTab in the
        /// user plugin if LoadForCanExecute is set to true.
        ///</summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean CanExecuteRibbonTab(String ribbonId)
        {
            // Follows the same order of checks as CanExecuteCommand, returning false where that
            // returns a disabled state.
            String trimmed_name = ExtractNameFromId(ribbonId);

            if ((String.IsNullOrEmpty(trimmed_name)))
            {
                throw new System.ArgumentException("Invalid Id", "ribbonId");
            }

            if ((false == IsEnabled))
            {
                return false;
            }

            {
                RibbonTabRecord rel = null;


                {
                    foreach (RibbonTabRecord record in m_ribbon_tab_records)
                    {
                        if ((record.Id == ribbonId))
                        {
                            rel = record;
                            break;
                        }
                    }
                }

                if ((rel == (null)))
                {
                    GC.KeepAlive(this);
                    return false;
                }

                if ((false == AddInPluginRecord.CanExecutePreReqs(rel.CallCanExecute)))
                {
                    GC.KeepAlive(this);
                    return false;
                }

                if ((!(IsLoaded)) && (false == rel.LoadForCanExecute))
                {
                    GC.KeepAlive(this);
                    return true;
                }

                CommandHandlerPlugin plugin = (CommandHandlerPlugin)(TryLoadPlugin());


                if ((plugin == (null)))
                {
                    return false;
                }

                Boolean retVal = plugin.CanExecuteRibbonTab(trimmed_name);

                GC.KeepAlive(this);

                return retVal;
            }
        }


        /// <summary>
        /// This prtoperty exposes a readonly view into list of 
        /// records for each ribbon tab.
        /// </summary>
        public ReadOnlyCollection<RibbonTabRecord> RibbonTabRecords
        {
            // Each call wraps the live collection, so later additions show through an existing
            // view.
            get
            {
                return new ReadOnlyCollection<RibbonTabRecord>(m_ribbon_tab_records);
            }
        }

        /// <summary>
        /// This prtoperty exposes a readonly view into list of 
        /// records for each command associated with this plugin
        /// record.
        /// </summary>
        public ReadOnlyCollection<CommandRecord> CommandRecords
        {
            get
            {
                return new ReadOnlyCollection<CommandRecord>(m_command_records);
            }
        }


        /// <summary>
        /// This prtoperty exposes a readonly view into list of 
        /// records for each ribbon layout
        /// </summary>
        public ReadOnlyCollection<RibbonLayoutRecord> RibbonLayoutRecords
        {
            get
            {
                return new ReadOnlyCollection<RibbonLayoutRecord>(m_xaml_records);
            }
        }

        /// <summary>
        /// This prtoperty exposes a readonly view into list of 
        /// records for each Tooltip layout.
        /// </summary>
        public ReadOnlyCollection<ToolTipsRecord> ToolTipsRecords
        {
            get
            {
                return new ReadOnlyCollection<ToolTipsRecord>(m_tool_tips_records);
            }
        }

        /// <summary>
        /// This method removes the prefix from a FQ name and
        /// returns just the short form.  If the name is not
        /// prefixed by the name space of this command handler
        /// then null is returned.
        /// </summary>
        /// <param name="id">This is a command Id, the fully qualfied form of the name of the 
        /// command.
        /// </param>
        /// <returns>
        /// The short form name of the Id, or null if
        /// the given id does not match based on the prefix
        /// rules.
        /// </returns>
        public String ExtractNameFromId(String id)
        {
            // Match is ordinal and prefix based; with Id "P", "P.Cmd" gives "Cmd", while "P." and
            // "Q.Cmd" give null. A null id throws NullReferenceException.
            String prefix = Id + ".";

            if ((0 == id.IndexOf(prefix, StringComparison.Ordinal) && (id.Length > prefix.Length)))
            {
                String rel = id.Substring(prefix.Length);

                GC.KeepAlive(this);

                return rel;
            }

            GC.KeepAlive(this);
            return null;
        }

        /// <summary>
        /// This method joins a short name form with the 
        /// name space identifier for this record and 
        /// returns the resulting FQN.
        /// </summary>
        /// <param name="name">This is a command Id, the short form of the 
        /// name of the command.
        /// </param>
        /// <returns>
        /// The fully qualified form of the id based on the prefix
        /// and the given short form id
        /// </returns>
        public String MakeIdFromName(String name)
        {
            // Inverse of ExtractNameFromId for non-empty names: Id "P" and name "Cmd" give
            // "P.Cmd".
            String rel = Id + "." + name;

            GC.KeepAlive(this);

            return rel;
        }

        /// <summary>
        /// Types are compared exactly, so subclasses of these attributes are not recorded; other
        /// attribute types are left to the base class only.
        /// </summary>
        internal sealed override void ProcessCustomAttribute(object attribute)
        {
            base.ProcessCustomAttribute(attribute);

            {
                Type ctype = attribute.GetType();


                if ((typeof(CommandAttribute) == ctype))
                {
                    m_command_records.Add(new CommandRecord(this, attribute as CommandAttribute));
                }
                else
                {
                    {
                        Type rtype = attribute.GetType();


                        if ((typeof(RibbonTabAttribute) == rtype))
                        {
                            m_ribbon_tab_records.Add(new RibbonTabRecord(this, attribute as RibbonTabAttribute));
                        }
                        else
                        {
                            {
                                Type ltype = attribute.GetType();


                                if ((typeof(RibbonLayoutAttribute) == ltype))
                                {
                                    m_xaml_records.Add(new RibbonLayoutRecord(this, attribute as RibbonLayoutAttribute));
                                }
                                else
                                {
                                    {
                                        Type ttype = attribute.GetType();


                                        if ((typeof(ToolTipsAttribute) == ttype))
                                        {
                                            m_tool_tips_records.Add(new ToolTipsRecord(this, attribute as ToolTipsAttribute));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            GC.KeepAlive(this);
        }

        internal CommandHandlerPluginRecord(PluginAttribute att, String dir, Type type)
            :
            base(att, type, dir)
        {

        }
    }

    /// <summary>
    /// This class is an interface wrapper for native plugins.
    /// Plugins that load at application startup and subscribe
    /// to event within the app, will naturally derive from this
    /// class.  
    /// </summary>
    ///
    public abstract class CommandHandlerPlugin : Plugin
    {

        /// <summary>
        /// Execute a command registered by this plugin.  At the
        /// load of each DLL, the name passed here is set.
        /// </summary>
        /// <param name="name">
        ///    Command name to be executed
        /// </param>
        /// <param name="parameters">
        ///    Optional list of string parameters for the command
        /// </param>
        /// <returns>A int representing the error code if any that occured</returns>
        /// <remarks>
        /// This function must not cause the return code to inavalidate
        /// each call.  The value returned will be copied out.
        /// </remarks>
        public abstract Int32 ExecuteCommand(String name, params String[] parameters);


        /// <summary>
        /// This method is optional, and if implementeded allows
        /// a show help inside of Pelvotor.  A help system can be invoked
        /// based on the name of a command in a plugin.  The Help system will 
        /// be seperate from the Commands metadata (extended tool tips).
        /// </summary>
        /// <param name="name">
        ///   The command name to be shown help for
        /// </param>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual Boolean TryShowCommandHelp(String name)
        {
            return false;
        }


        /// <summary>
        /// This method queries information about the availiabilty 
        /// of a given command by name.  If the command is enable, 
        /// or can be enabled with a particualr selection query 
        /// this virtual function should return a none-null Plugins.CommandState object,
        /// representing the state that will be used to set the 
        /// Control/Ribbon.
        /// </summary>
        /// <param name="name">
        ///    Command name to be enabled
        /// </param>
        /// <returns>A CommandState object that is the settings for the command
        /// to be set on the Ribbon.</returns>
        public virtual CommandState CanExecuteCommand(String name)
        {
            return new CommandState(true);
        }


        /// <summary>
        /// This is method is to query if we should add the ribbon tab and make it visible.
        /// If this method is not called, we depend on the information from SupportedSourceFileTypes which
        /// came from the plugin record (XAML)
        /// </summary>
        /// <param name="name"> 
        /// The identifier for the ribbon tab being queried
        /// </param>
        /// <returns>
        /// Boolean value indicating whether the ribbon tab should be visible based on whether the
        /// supported file type list has content actually in the scene.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual Boolean CanExecuteRibbonTab(String name)
        {
            return true;
        }
    }
}
