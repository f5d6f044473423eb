using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract partial class PluginRecord
    {
        /// <summary>
        /// Makes the plugin of this record once: an instance of the plugin type through its
        /// parameterless constructor, linked back to this record, asked IsSelfEnabled when it supports
        /// it, then told OnLoaded. A failure at any step leaves no plugin; the flags keep which step
        /// failed, and later calls make no new attempt.
        /// </summary>
        private void CreatePlugin()
        {
            if ( m_has_attempted_create )
            {
                return;
            }
            m_has_attempted_create = true;

            Plugin plugin;
            try
            {
                plugin = (Plugin)Activator.CreateInstance( m_xplugin_type, true );
            }
            catch ( Exception )
            {
                m_has_failed_create = true;
                return;
            }
            plugin.m_plugin_record = this;

            if ( m_supports_is_self_enabled )
            {
                bool enabled;
                try
                {
                    enabled = plugin.CallIsSelfEnabled();
                }
                catch ( Exception )
                {
                    enabled = false;
                }
                if ( !enabled )
                {
                    m_has_failed_is_self_enabled = true;
                    plugin.m_plugin_record = null;
                    return;
                }
            }

            try
            {
                plugin.RaiseOnLoaded();
            }
            catch ( Exception )
            {
                m_has_failed_create = true;
                plugin.m_plugin_record = null;
                return;
            }
            m_plugin = plugin;
        }
    }
}
