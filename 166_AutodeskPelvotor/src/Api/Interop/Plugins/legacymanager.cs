using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Interop.Plugins
{
    /// <summary>
    /// A class to represent information about legacy plugins - the representation
    /// is different from that of non-legacy plugins.
    /// </summary>
    public class LegacyPlugin
    {
        /// <summary>
        /// Holds a plugin created by a factory together with the assembly it came from and its data
        /// directory.
        /// </summary>
        private IPlugin m_iplugin;
	    private Assembly m_assembly;
        private String m_data_dir;

		/// <summary>
		/// Create a LegacyPlugin wrapper for a plugin loaded from a specific 
		/// assembly. 
		/// </summary>
		public LegacyPlugin(Assembly assembly, IPlugin iPlugin, String DataDir)
		{
			m_iplugin = iPlugin;
			m_assembly = assembly;
            m_data_dir = DataDir;
		}


        /// <summary>
        /// AssemblyName + "."
        /// </summary>
        public String AssemblyPrefix
        {
            get
            {
                // For an assembly named "Lib" this gives "Lib.".
                String rel = m_assembly.GetName().Name + ".";

                System.GC.KeepAlive(this);

                return rel;
            }
        }

        public String DataDir
        {
            get
            {
                return m_data_dir;
            }
        }

		/// <summary>
		/// Interface pointer for this plugin
		/// </summary>
		public IPlugin PluginInterface
		{
			get
			{
				return m_iplugin;
			}
		}
    }


    /// <summary>
    /// This is a central manager class that is used internally to look
    /// at the state of currently loaded plugins.  The class maintains 
    /// singleton behaviour.
    /// </summary>
    public class LegacyManager
    {
        private static LegacyManager m_instance = null;
        private Collection<LegacyPlugin> m_plugins;


        /// <summary>
        /// Attempt to Load all Plugins from predefined locations that our Assembly
        /// supports.  Load all of the DLLs plugins that are of the type
        /// IPlugin.
        /// </summary>
        /// <param name="attribLoading">
        /// The attribute that marks the plugin factories to be loaded.
        /// </param>
        /// <returns>
        /// The number of plugins loaded, or 0 if plugins were already loaded.
        /// </returns>
        public static int LoadPlugins(System.Attribute attribLoading)
        {
            // Loading is meant to happen once; a second call asserts in debug builds and returns 0
            // without reloading.
            Collection<LegacyPlugin> attrib = Instance.m_plugins;


            if ((0 != attrib.Count))
            {
                System.Diagnostics.Debug.Assert(false);
                return 0;
            }

            LoadPlugin(attribLoading, "pelvotor.animator.plugin");
            LoadPlugin(attribLoading, "pelvotor.scripter.plugin");
            // The count covers both named assemblies; a failing assembly is logged and skipped, so
            // fewer plugins may be returned.
            return Instance.m_plugins.Count;
        }

		public static Collection<LegacyPlugin> Plugins
		{
			get
			{
				return Instance.m_plugins;
			}
		}

        /// <summary>
        /// A private default Ctor, which initializes all of the data
        /// structures to empty containers.
        /// </summary>
        private LegacyManager()
        {
            m_plugins = new Collection<LegacyPlugin>();
        }

        
        private static void LoadPlugin(System.Attribute attribLoading, string plugin_name)
        {
            // Load core plugin
            LcUError.LogWideString("[PLUGIN] Load legacy plugin " + plugin_name + "\n");
            Assembly m_asm = null;
            // Load errors are posted to the error log rather than thrown, so one missing assembly
            // does not stop the next.
            try
            {
                m_asm = Assembly.Load(plugin_name);
            }
            catch (System.Exception e)
            {
                string err_message = "Failed to load plugin assembly: ";
                err_message += plugin_name;
                err_message += ". ";
                err_message += e.Message;
                LcUError.PostWideString(LcUSysErrorSeverity.eERROR, err_message);
            }
            if (m_asm != null)
            {
                LoadFromAssembly(m_asm, attribLoading, "");
            }
        }


        /// <summary>
        /// Singleton Form of the Manager.  
        /// </summary>
        private static LegacyManager Instance
        {
            // Lazy creation has no locking, so first access is expected from a single thread.
            get
            {
                if (null == m_instance)
                {
                    m_instance = new LegacyManager();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// Examine an assembly for Plugins that need to be loaded
        /// </summary>
        /// <param name="asmx">
        /// The Assembly to be examined.
        /// </param>
        private static void LoadFromAssembly(Assembly asmx, System.Attribute attribLoading, string DataDir)
        {
            /*
             * Look for a Plugin Factory first.  A plugin factory is a class that implements the IPluginFactory
             * interface.  this is the only thing we look for when we load a DLL, the factory defines the list 
             * of plugins that will be loaded.
             */
            Type[] types = asmx.GetTypes();

            // GetTypes throws if some types cannot be loaded, and that exception is not caught
            // here.
            for (int t = 0; t < types.Length; t++)
            {
                Type type = types[t];

                /*
                 * Look for types with the loading attribute.  If they contain one, they are
                 * a plugin factory.
                 */
                if (type.GetCustomAttributes(attribLoading.GetType(), false).Length > 0)
                {
                    // Factory types need a public parameterless constructor.
                    object type_instance = Activator.CreateInstance(type);


                    FactoryLoad(attribLoading, asmx, type_instance, DataDir);
                }
            }
        }

        private static void FactoryLoad(System.Attribute attribLoading, Assembly asmx, object obj, string DataDir)
        {
            // A type carrying the attribute but not implementing IPluginFactory causes a
            // NullReferenceException here; a null result adds nothing.
            IList<object> created = (obj as IPluginFactory).CreatePlugins(attribLoading);
            if (null != created)
            {
                foreach (object plugin in created)
                {
                    // Entries that do not implement IPlugin are still added, with a null
                    // PluginInterface.
                    Instance.m_plugins.Add(new LegacyPlugin(asmx, plugin as IPlugin, DataDir));
                }
            }
        }
    }
}
