using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    /// <summary>
    /// Options a plugin states in its PluginAttribute.
    /// </summary>
    [Flags]
    public enum PluginOptions
    {
        None = 0,
    }

    /// <summary>
    /// When an add-in or a command asks its plugin whether it can execute: always, or only while the
    /// main document holds a model, or holds a selection of one item, or of two or more.
    /// </summary>
    public enum CallCanExecute
    {
        Always,
        DocumentNotClear,
        CurrentSelectionSingle,
        CurrentSelectionMultiple,
    }

    /// <summary>
    /// Where the host shows an add-in plugin; None shows it nowhere.
    /// </summary>
    public enum AddInLocation
    {
        None,
        AddIn,
        Export,
    }

    /// <summary>
    /// Why a home screen extension's frame failed to show.
    /// </summary>
    public enum HomeScreenErrorStatus
    {
        None,
    }

    /// <summary>
    /// Marks a class as a plugin: the host makes a PluginRecord for each class it finds with this
    /// attribute. The id of the plugin is "Name.DeveloperId".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class PluginAttribute : Attribute
    {
        private readonly string m_name;
        private readonly string m_developer_id;

        public PluginAttribute(string name, string developerId)
        {
            m_name = name;
            m_developer_id = developerId;
            Options = PluginOptions.None;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string DeveloperId
        {
            get { return m_developer_id; }
        }

        public string DisplayName { get; set; }

        public string ToolTip { get; set; }

        public string ExtendedToolTip { get; set; }

        public PluginOptions Options { get; set; }

        /// <summary>
        /// True when the plugin may turn itself off through IsSelfEnabled.
        /// </summary>
        public bool SupportsIsSelfEnabled { get; set; }
    }

    /// <summary>
    /// Names an interface that a plugin offers; each one becomes an InterfaceRecord of the plugin's
    /// record.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class InterfaceAttribute : Attribute
    {
        private readonly string m_name;
        private readonly string m_developer_id;

        public InterfaceAttribute(string name, string developerId)
        {
            m_name = name;
            m_developer_id = developerId;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string DeveloperId
        {
            get { return m_developer_id; }
        }

        public string DisplayName { get; set; }

        public string UserData { get; set; }
    }

    /// <summary>
    /// The add-in details of an AddInPlugin: where it shows, its icons, its shortcut and when the
    /// host asks it whether it can execute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class AddInPluginAttribute : Attribute
    {
        private readonly AddInLocation m_location;

        public AddInPluginAttribute(AddInLocation location)
        {
            m_location = location;
            CallCanExecute = CallCanExecute.Always;
            Shortcut = "";
            ShortcutWindowTypes = "";
        }

        public AddInLocation Location
        {
            get { return m_location; }
        }

        public bool CanToggle { get; set; }

        public bool LoadForCanExecute { get; set; }

        public CallCanExecute CallCanExecute { get; set; }

        public string Shortcut { get; set; }

        public string ShortcutWindowTypes { get; set; }

        public string Icon { get; set; }

        public string LargeIcon { get; set; }
    }

    /// <summary>
    /// The pane sizes of a DockPanePlugin.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class DockPanePluginAttribute : Attribute
    {
        private readonly int m_preferred_width;
        private readonly int m_preferred_height;

        public DockPanePluginAttribute(int preferredWidth, int preferredHeight)
        {
            m_preferred_width = preferredWidth;
            m_preferred_height = preferredHeight;
        }

        public int PreferredWidth
        {
            get { return m_preferred_width; }
        }

        public int PreferredHeight
        {
            get { return m_preferred_height; }
        }

        public int MinimumWidth { get; set; }

        public int MinimumHeight { get; set; }

        public bool FixedSize { get; set; }

        public bool AutoScroll { get; set; }
    }

    /// <summary>
    /// One command of a CommandHandlerPlugin; its id is the plugin's id and the command name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class CommandAttribute : Attribute
    {
        private readonly string m_name;

        public CommandAttribute(string name)
        {
            m_name = name;
            CallCanExecute = CallCanExecute.Always;
            Shortcut = "";
            ShortcutWindowTypes = "";
        }

        public string Name
        {
            get { return m_name; }
        }

        public string DisplayName { get; set; }

        public string ToolTip { get; set; }

        public string ExtendedToolTip { get; set; }

        public string Icon { get; set; }

        public string LargeIcon { get; set; }

        public bool CanToggle { get; set; }

        public bool LoadForCanExecute { get; set; }

        public CallCanExecute CallCanExecute { get; set; }

        public string Shortcut { get; set; }

        public string ShortcutWindowTypes { get; set; }
    }

    /// <summary>
    /// One ribbon tab of a CommandHandlerPlugin.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class RibbonTabAttribute : Attribute
    {
        private readonly string m_name;

        public RibbonTabAttribute(string name)
        {
            m_name = name;
            CallCanExecute = CallCanExecute.Always;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string DisplayName { get; set; }

        public bool LoadForCanExecute { get; set; }

        public CallCanExecute CallCanExecute { get; set; }
    }

    /// <summary>
    /// What a plugin answers when asked whether it can execute: a state made disabled is also hidden.
    /// </summary>
    public class CommandState
    {
        public CommandState(bool enabled)
        {
            IsEnabled = enabled;
            IsVisible = enabled;
        }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }
    }
}
