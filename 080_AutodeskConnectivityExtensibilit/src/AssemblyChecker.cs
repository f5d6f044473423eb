/*
 * Walks an assembly's reference graph depth-first and throws a TypeLoadException if the assembly
 * itself, or anything it references directly or indirectly, has a name starting with
 * "Connectivity." (case-insensitive). Each reference is matched first against assemblies already
 * loaded in the current domain. Otherwise it is loaded into a temporary AppDomain, created on
 * demand with the configured base and probing paths. CheckAssembly resets the visited set and the
 * loaded-assembly snapshot on each call, and unloads the temporary domain when the walk ends,
 * whether or not it threw.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Security.Policy;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    internal class AssemblyChecker
    {
        private Dictionary<string, object> m_visited;
        private Assembly[] m_loadedAssemblies;
        private AppDomain m_appDomain;
        private readonly string DOMAIN_NAME = "LoadTestDomain";
        private string m_probingPath;
        private string m_basePath;

        internal AssemblyChecker(string basePath, string probingPath)
        {
            m_basePath = basePath;
            // Slashes are normalized, so "bin/ext" becomes "bin\ext" before it is combined with
            // file names.
            m_probingPath = probingPath.Replace('/', '\\');
        }

        internal void CheckAssembly(Assembly assembly)
        {
            // Recreated per call so a second check does not skip references recorded during an
            // earlier one.
            m_visited = new Dictionary<string, object>();
            // Snapshot taken once; assemblies loaded into the current domain later in the walk are
            // not seen by FindAssembly.
            m_loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            m_appDomain = null;
            try
            {
                CheckAssemblyRecursive(assembly);
            }
            finally
            {
                // Runs even when the walk threw, so assemblies loaded only for inspection do not
                // stay loaded.
                if (m_appDomain != null)
                {
                    AppDomain.Unload(m_appDomain);
                    m_appDomain = null;
                }
            }
        }

        private void CheckAssemblyRecursive(Assembly assembly)
        {
            // The root assembly is tested too, not just its references; a name like
            // "connectivity.Tools" matches and ends the whole walk.
            if (assembly.GetName().Name.StartsWith("Connectivity.", StringComparison.InvariantCultureIgnoreCase))
            {
                throw new TypeLoadException(assembly.GetName().Name + " does not conform to strong name requirements.");
            }
            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                // Recording the name before recursing ends cycles: for A→B→A, the second pass over
                // A's references finds B already recorded.
                if (!m_visited.ContainsKey(reference.FullName))
                {
                    m_visited.Add(reference.FullName, null);
                    Assembly referenceAssembly = FindAssembly(reference);
                    CheckAssemblyRecursive(referenceAssembly);
                }
            }
        }

        /// <summary>
        /// Returns an exact full-name match from the snapshot if there is one. Otherwise it loads
        /// into the temporary domain, preferring the bytes of a DLL in the probing folder, then one
        /// next to this framework's assembly, and falls back to a load by name.
        /// </summary>
        private Assembly FindAssembly(AssemblyName reference)
        {
            foreach (Assembly loadedAssembly in m_loadedAssemblies)
            {
                if (loadedAssembly.FullName == reference.FullName)
                {
                    return loadedAssembly;
                }
            }

            // Created lazily, so a walk satisfied entirely by already-loaded assemblies creates no
            // domain.
            if (m_appDomain == null)
            {
                m_appDomain = AppDomain.CreateDomain(DOMAIN_NAME, null, m_basePath, m_probingPath, false);
            }

            // When the DLL is in the base folder this block is skipped, and the load by name below
            // resolves it through the domain's base path.
            if (!File.Exists(Path.Combine(m_basePath, reference.Name + ".dll")))
            {
                string probingFileName = Path.Combine(m_probingPath, reference.Name + ".dll");
                string exeFileName = null;
                try
                {
                    // Guarded because the location or directory lookup can throw; on failure only
                    // the probing folder is tried.
                    exeFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), reference.Name + ".dll");
                }
                catch
                {
                }
                string fileName = null;

                if (File.Exists(probingFileName))
                    fileName = probingFileName;
                else if (exeFileName != null && File.Exists(exeFileName))
                    fileName = exeFileName;

                if (fileName != null)
                {
                    byte[] bytes = null;
                    bytes = File.ReadAllBytes(fileName);
                    return m_appDomain.Load(bytes);
                }
            }
            // Reached when the DLL is in the base folder or no candidate file exists; if the
            // domain cannot resolve it, the exception leaves the walk.
            return m_appDomain.Load(reference);
        }
    }
}
