/*
 * Keeps process-wide lists of loaded input and render plugins, plus a one-entry cache of the
 * active custom tool plugin. Initialise must run first: it creates the collections and subscribes
 * to plugin-record and document events. The lists are first filled when a view is added to any
 * document, and every later change to plugin records reloads them. Callers always get the same
 * collection instances back, so what they enumerate changes whenever RebuildCollections or
 * GetActiveToolPlugin refills them.
 */
using ABL;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.ApplicationParts;
using Autodesk.Pelvotor.Api.Plugins;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    internal static class HandlerImplData
    {
        /// <summary>
        /// Must be called before any other member, because every collection field stays null until
        /// this runs.
        /// </summary>
        public static void Initialise()
        {
            m_input_plugins = new Collection<InputPlugin>();
            m_render_plugins = new Collection<RenderPlugin>();
            m_cached_tool_plugin = new Collection<ToolPlugin>();
            m_no_tool_plugin = new Collection<ToolPlugin>();

            // Document events are hooked so each new document can report its views, and the first
            // view triggers the initial build.
            ApplicationPlugins.PluginRecordsChanged += OnPluginRecordsChanged;
            Application.DocumentAdded += OnDocumentAdded;
            Application.DocumentRemoved += OnDocumentRemoved;
        }

        public static void Terminate()
        {
            ApplicationPlugins.PluginRecordsChanged -= OnPluginRecordsChanged;
            Application.DocumentAdded -= OnDocumentAdded;
            Application.DocumentRemoved -= OnDocumentRemoved;
        }

        public static void OnPluginRecordsChanged(object sender, EventArgs args)
        {
            // Record changes are ignored until a view exists, so nothing is loaded before any
            // document shows a view.
            if (m_view_added)
            {
                RebuildCollections();
            }
        }

        public static void OnDocumentAdded(object sender, DocumentEventArgs args)
        {
            args.Document.ViewAdded += OnViewAdded;
        }

        public static void OnDocumentRemoved(object sender, DocumentEventArgs args)
        {
            args.Document.ViewAdded -= OnViewAdded;
        }

        public static void OnViewAdded(object sender, ViewEventArgs args)
        {
            // Only the first view across all documents rebuilds the lists, because nothing in this
            // class sets the flag back to false.
            if (!m_view_added)
            {
                m_view_added = true;
                RebuildCollections();
            }
        }

        public static void RebuildCollections()
        {
            m_input_plugins.Clear();
            foreach (PluginRecord plugin_record in Application.Plugins.PluginRecords)
            {
                Type plugin_record_type = plugin_record.GetType();
                // The exact type is compared, so records of a subclass are skipped, and a record
                // whose TryLoadPlugin returns null is left out.
                if (typeof(InputPluginRecord) == plugin_record_type)
                {
                    InputPluginRecord specific_plugin_record = plugin_record as InputPluginRecord;
                    InputPlugin input_plugin = (specific_plugin_record as InputPluginRecord).TryLoadPlugin();
                    if (input_plugin != null)
                    {
                        m_input_plugins.Add(input_plugin);
                    }
                }
            }

            m_render_plugins.Clear();
            foreach (PluginRecord plugin_record in Application.Plugins.PluginRecords)
            {
                Type plugin_record_type = plugin_record.GetType();
                if (typeof(RenderPluginRecord) == plugin_record_type)
                {
                    RenderPluginRecord specific_plugin_record = plugin_record as RenderPluginRecord;
                    RenderPlugin render_plugin = (specific_plugin_record as RenderPluginRecord).TryLoadPlugin();
                    if (render_plugin != null)
                    {
                        m_render_plugins.Add(render_plugin);
                    }
                }
            }

            // Emptying the tool cache makes the next GetActiveToolPlugin look up and load the
            // plugin again from the new records.
            m_cached_tool_plugin.Clear();
        }

        /// <summary>
        /// Returns a sequence with zero or one plugin. For example, if the cache holds plugin "X"
        /// and the document's custom tool id is "X", the cache is returned with no lookup. If the
        /// id changes to "Y", record "Y" is loaded and replaces "X". If the tool is not custom, or
        /// no plugin loads, the shared empty collection is returned and the cache is kept.
        /// </summary>
        public static IEnumerable<ToolPlugin> GetActiveToolPlugin(Document document)
        {
            if (document.Tool.Value == Tool.CustomToolPlugin)
            {
                if (m_cached_tool_plugin.Count > 0)
                {
                    string cached_id = m_cached_tool_plugin[0].Id;
                    if (document.Tool.CustomToolPluginId == cached_id)
                    {
                        return m_cached_tool_plugin;
                    }
                }

                PluginRecord record = (ToolPluginRecord)Application.Plugins.FindPlugin(document.Tool.CustomToolPluginId);
                if (record != null)
                {
                    ToolPlugin plugin = (record as ToolPluginRecord).TryLoadPlugin();
                    if (plugin != null)
                    {
                        m_cached_tool_plugin.Clear();
                        m_cached_tool_plugin.Add(plugin);
                        return m_cached_tool_plugin;
                    }
                }
            }

            return m_no_tool_plugin;
        }

        public static IEnumerable<RenderPlugin> GetRenderPlugins()
        {
            return m_render_plugins;
        }

        public static IEnumerable<InputPlugin> GetInputPlugins()
        {
            return m_input_plugins;
        }

        public static Collection<InputPlugin> m_input_plugins;
        public static Collection<RenderPlugin> m_render_plugins;
        public static Collection<ToolPlugin> m_cached_tool_plugin;
        /// <summary>
        /// Only ever created and never added to in this class, so it stands for "no active tool".
        /// </summary>
        public static Collection<ToolPlugin> m_no_tool_plugin;
        public static bool m_view_added;
    }
}
