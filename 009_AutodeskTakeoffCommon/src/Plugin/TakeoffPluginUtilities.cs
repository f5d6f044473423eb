using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// Finds the plug-in components: every class implementing ITakeoffPluginComponent with a
    /// parameterless constructor in the plug-in assemblies ("Autodesk.Takeoff.Plugin.*.dll")
    /// beside the program.
    /// </summary>
    public static class TakeoffPluginUtilities
    {
        private const string PluginAssemblyPattern = "Autodesk.Takeoff.Plugin.*.dll";

        private static string msPluginFolder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Folder searched for plug-in assemblies; the program's folder unless set.
        /// </summary>
        public static string PluginFolder
        {
            get { return msPluginFolder; }
            set { msPluginFolder = value; }
        }

        /// <summary>
        /// A new instance of each component of the given kind, in assembly file and type order.
        /// </summary>
        public static List<ITakeoffPluginComponent> GetPluginComponents(TakeoffPluginComponentType type)
        {
            List<ITakeoffPluginComponent> components = new List<ITakeoffPluginComponent>();
            if (!Directory.Exists(msPluginFolder))
            {
                return components;
            }

            string[] files = Directory.GetFiles(msPluginFolder, PluginAssemblyPattern);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }

                Type[] types = assembly.GetTypes();
                Array.Sort(types, (a, b) => string.CompareOrdinal(a.FullName, b.FullName));
                foreach (Type candidate in types)
                {
                    if (candidate.IsAbstract || !typeof(ITakeoffPluginComponent).IsAssignableFrom(candidate)
                        || candidate.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    {
                        continue;
                    }

                    ITakeoffPluginComponent component = (ITakeoffPluginComponent)Activator.CreateInstance(candidate, true);
                    if (component.PluginType == type)
                    {
                        components.Add(component);
                    }
                }
            }
            return components;
        }
    }
}
