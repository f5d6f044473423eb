/*
 * Describes dock-pane plugins for the host GUI. DockPanePluginRecord reads its sizing and
 * scrolling settings once, in its constructor, from the DockPanePluginAttribute on the plugin
 * type, and falls back to a 100 by 100 preferred size when that attribute is absent. Its
 * LoadPlugin, TryLoadPlugin and LoadedPlugin wrappers narrow the base record's results to
 * DockPanePlugin. DockPanePlugin is the base class a pane plugin derives from: its create,
 * destroy, notification and help hooks do nothing or return null or false until overridden, and
 * Visible asks the GUI about the pane by plugin Id.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.ApplicationParts;
using System.Diagnostics.CodeAnalysis;
using Autodesk;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public sealed class DockPanePluginRecord : PluginRecord
    {
        private int m_preferred_width;
        private int m_preferred_height;
        private int m_minimum_width;
        private int m_minimum_height;
        private Boolean m_auto_scroll;
        private Boolean m_fixed_size;

        /// <summary>
        /// The "as" cast turns a loaded plugin of any other type into null instead of throwing.
        /// </summary>
        public new DockPanePlugin LoadPlugin()
        {
            return base.LoadPlugin() as DockPanePlugin;
        }


        /// <summary>
        /// This method returns a non-null value only when the plugin
        /// is alread loaded.  Otherwise it returns null.
        /// </summary>
        public new DockPanePlugin TryLoadPlugin()
        {
            // Null either when the plugin is not loaded yet or when it is not a DockPanePlugin.
            return base.TryLoadPlugin() as DockPanePlugin;
        }


        /// <summary> 
        /// Return a plugin instance only if there is a loaded plugin.  otherwise return
        /// null
        /// </summary>
        public new DockPanePlugin LoadedPlugin
        {
            get
            {
                return base.LoadedPlugin as DockPanePlugin;
            }
        }

        public int PreferredWidth
        {
            get
            {
                return m_preferred_width;
            }
        }

        public int PreferredHeight
        {
            get
            {
                return m_preferred_height;
            }
        }

        public int MinimumWidth
        {
            get
            {
                return m_minimum_width;
            }
        }

        public int MinimumHeight
        {
            get
            {
                return m_minimum_height;
            }
        }

        public Boolean AutoScroll
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_auto_scroll;
            }
        }

        public Boolean FixedSize
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_fixed_size;
            }
        }

        /// <summary>
        /// Only forwards to the base record; the sizing attribute is read in the constructor
        /// instead.
        /// </summary>
        internal sealed override void ProcessCustomAttribute(object attribute)
        {
            base.ProcessCustomAttribute(attribute);
        }

        internal DockPanePluginRecord(PluginAttribute att, String dir, Type type)
            :
            base(att, type, dir)
        {


            // Any result that is not a DockPanePluginAttribute becomes null through the "as" cast
            // and takes the default below.
            DockPanePluginAttribute pane_att = (
                ApplicationPlugins.FindAttribute(
                        type,
                        typeof(DockPanePluginAttribute)) as DockPanePluginAttribute);


            // Only the preferred size is given here; minimum size, fixed size and auto scroll take
            // whatever the two-argument constructor sets.
            if (pane_att == null)
            {
                /* Create a default value - 100x100 preferred size */
                pane_att = new DockPanePluginAttribute(100, 100);
            }

            // The settings are copied into fields, so later changes to the attribute object do not
            // reach this record.
            m_preferred_width = pane_att.PreferredWidth;
            m_preferred_height = pane_att.PreferredHeight;
            m_minimum_width = pane_att.MinimumWidth;
            m_minimum_height = pane_att.MinimumHeight;
            m_fixed_size = pane_att.FixedSize;
            m_auto_scroll = pane_att.AutoScroll;

            // Keeps the record reachable by the collector until every field has been assigned.
            GC.KeepAlive(this);
        }
    }

    public class DockPanePlugin : Plugin
    {

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wnd")]
        public virtual System.Windows.Forms.IWin32Window CreateHWndPane(System.Windows.Forms.IWin32Window parent)
        {
            // Returning null means this plugin supplies no native window pane unless a subclass
            // overrides this.
            return null;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wnd")]
        public virtual void DestroyHWndPane(System.Windows.Forms.IWin32Window pane)
        {
        }

        public virtual System.Windows.Forms.Control CreateControlPane()
        {
            // Null by default, so a plugin supplies a WinForms control only by overriding this.
            return null;
        }


        /// <summary>
        /// Called by the host application when the corresponding 
        /// dock pane has been destroyed.  Use this to clean up.
        /// </summary>
        /// <param name="pane">
        /// the pane to destroy
        /// </param>
        public virtual void DestroyControlPane(Control pane)
        {
        }


        public Boolean Visible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // With no GUI present, the pane reports itself hidden instead of dereferencing a
                // null GUI.
                if (Application.Gui == null)
                {
                    GC.KeepAlive(this);
                    return false;
                }


                Boolean retVal;

                // Visibility is stored by the GUI and keyed by plugin Id, so it is fetched fresh
                // on every read and never cached here.
                retVal = Application.Gui.GetDockPanePluginVisibility(Id);

                GC.KeepAlive(this);
                return retVal;
            }
        }


        /// <summary>
        /// Called when a driven ui visibility has changed
        /// </summary>
        public virtual void OnVisibleChanged()
        {
        }


        /// <summary>
        /// Empty by default; a subclass overrides it to react when its pane gains or loses the
        /// active state.
        /// </summary>
        public virtual void OnActivePaneChanged([MarshalAs(UnmanagedType.U1)] Boolean isActive)
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual Boolean TryShowHelp()
        {
            // False tells the caller that no help was shown; the other help hooks below follow the
            // same convention.
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual Boolean TryShowHelpForHighlight()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "x")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "y")]
        public virtual Boolean TryShowHelpAtScreenPoint(Int32 x, Int32 y)
        {
            return false;
        }
    }

}
