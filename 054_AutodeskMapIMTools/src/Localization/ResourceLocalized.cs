using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Localization
{
    /// <summary>
    /// A class describing a resource manager that can be used for getting a localized string in an application.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Maintainability",
        "CA1502:AvoidExcessiveComplexity",
        Justification = "This class is highly performance optimized and splitting it would adversely effect performance")]
    public class ResourceLocalized
    {
        private static readonly object assemblyResourceManagersLock = new object();

        /// <summary>
        /// Weak reference lets the whole cache be collected under memory pressure; it is rebuilt
        /// empty on the next access.
        /// </summary>
        private static readonly WeakReference assemblyResourceManagersReference = new WeakReference(null); // Dictionary<Assembly, Dictionary<string, ResourceManager>>

        [NotNull]
        private static Dictionary<Assembly, Dictionary<string, ResourceManager>> AssemblyResourceManagers
        {
            get
            {
                // Checked without the lock first, then again inside it, so two threads cannot both
                // create and publish a cache.
                Dictionary<Assembly, Dictionary<string, ResourceManager>> value =
                    (Dictionary<Assembly, Dictionary<string, ResourceManager>>) assemblyResourceManagersReference.Target;
                if(value == null)
                {
                    lock(assemblyResourceManagersLock)
                    {
                        value = (Dictionary<Assembly, Dictionary<string, ResourceManager>>) assemblyResourceManagersReference.Target;
                        if(value == null)
                        {
                            value = new Dictionary<Assembly, Dictionary<string, ResourceManager>>();
                            assemblyResourceManagersReference.Target = value;
                        }
                    }
                }

                return value;
            }
        }

        /// <summary>
        /// Gets a resource manager given a specific given type.
        /// </summary>
        /// <param name="type">The type for which a resource manager will be pulled.</param>
        /// <returns>A resource manager for the specified type.</returns>
        /// <exception cref="ArgumentNullException">if the input type is null.</exception>
        [CanBeNull]
        public static ResourceManager GetDefaultResources([NotNull] Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            ResourceManager manager = null;
            Assembly assembly = type.Assembly;

            Dictionary<string, ResourceManager> resourceToManager;
            // Reads of the dictionary itself are not under the lock; only its creation and the
            // add below are.
            if (AssemblyResourceManagers.ContainsKey(assembly))
            {
                resourceToManager = AssemblyResourceManagers[assembly];
            }
            else
            {
                resourceToManager = new Dictionary<string, ResourceManager>();
            }

            // Use a try-finally to ensure that we don't exit without adding assembly to resource managers collection
            try
            {
                string[] resources = assembly.GetManifestResourceNames();

                // Exactly matching the type/class defined in code AND localizable properties should ideally be found here.
                string nameSpacePropertyOrFieldResourceFile = null;
                foreach (string resource in resources)
                {
                    // The first match in manifest order wins, even when an assembly has several
                    // such files.
                    if (resource.EndsWith(".Resources.resources", StringComparison.InvariantCultureIgnoreCase))
                    {
                        nameSpacePropertyOrFieldResourceFile = resource;
                        break;
                    }
                }

                if (nameSpacePropertyOrFieldResourceFile != null)
                {
                    if (resourceToManager.ContainsKey(nameSpacePropertyOrFieldResourceFile))
                    {
                        return resourceToManager[nameSpacePropertyOrFieldResourceFile];
                    }
                    // Removes the 10 characters of ".resources" to get the base name
                    // ResourceManager expects, for example "A.Properties.Resources".
                    manager = new ResourceManager(nameSpacePropertyOrFieldResourceFile.Remove(nameSpacePropertyOrFieldResourceFile.Length - 10), assembly);
                    resourceToManager.Add(nameSpacePropertyOrFieldResourceFile, manager);

                    return manager;
                }

                return null;
            }
            finally
            {
                // Runs on every exit, so even an assembly without resources is cached with an
                // empty map.
                lock (assemblyResourceManagersLock)
                {
                    if (!AssemblyResourceManagers.ContainsKey(assembly))
                    {
                        AssemblyResourceManagers.Add(assembly, resourceToManager);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a string associated with a resource key that was identified using a localizatoin attribute.
        /// This method will search different resources for the string based upon typical standards
        /// of associating resource files to classes. 
        /// </summary>
        /// <param name="resourceKey">The resource key</param>
        /// <param name="type">The type of the object which is to be localized</param>
        /// <returns>a localized <see cref="string"/> from the resource resource file associated with the object's type</returns>
        /// <exception cref="ArgumentNullException">if the type is <c>null</c></exception>
        public static string GetString(string resourceKey, Type type)
        {
            // A null or empty key returns null without touching any resources, and the attributes
            // then show the key itself.
            if (string.IsNullOrEmpty(resourceKey))
            {
                return null;
            }

            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            ResourceManager manager = null;
            Assembly assembly = type.Assembly;
            string localValue = null;

            Dictionary<string, ResourceManager> resourceToManager;
            if (AssemblyResourceManagers.ContainsKey(assembly))
            {
                resourceToManager = AssemblyResourceManagers[assembly];
                // Managers already cached for the assembly are asked first; an empty string counts
                // as not found.
                foreach (var rm in resourceToManager.Values)
                {
                    localValue = rm.GetString(resourceKey);
                    if (!string.IsNullOrEmpty(localValue))
                    {
                        return localValue;
                    }
                }
            }
            else
            {
                resourceToManager = new Dictionary<string, ResourceManager>();
            }

            // Use a try-finally to ensure that we don't exit without adding assembly to resource managers collection
            try
            {
                var resources = new List<string>(assembly.GetManifestResourceNames());

                // Exactly matching the type/class defined in code AND localizable properties should ideally be found here.
                for (int index = resources.Count - 1; index >= 0; index--)
                {
                    string resource = resources[index];
                    if (resource.EndsWith(".Resources.resources", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (resourceToManager.ContainsKey(resource))
                        {
                            // Reaching a manager already in the cache stops this pass early.
                            resources.RemoveAt(index);
                            break;
                        }
                        // Strips only ".resources", so the base name keeps its namespace prefix,
                        // for example "A.Properties.Resources".
                        manager = new ResourceManager(Path.GetFileNameWithoutExtension(resource), assembly);
                        resourceToManager.Add(resource, manager);
                        localValue = manager.GetString(resourceKey);
                        if (!string.IsNullOrEmpty(localValue))
                        {
                            return localValue;
                        }
                        // Removed so the broader pass below does not create a second manager for
                        // the same file.
                        resources.RemoveAt(index);
                    }
                }

                // RM names containing the type name ending in "Resource" should ideally be found in the next part.
                foreach (var resource in resources)
                {
                    // Without the leading dot this also matches names like
                    // "FooResources.resources".
                    if (resource.EndsWith("Resources.resources", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (resourceToManager.ContainsKey(resource))
                        {
                            continue;
                        }
                        manager = new ResourceManager(Path.GetFileNameWithoutExtension(resource), assembly);
                        resourceToManager.Add(resource, manager);
                        localValue = manager.GetString(resourceKey);
                        if (!string.IsNullOrEmpty(localValue))
                        {
                            return localValue;
                        }
                    }
                }

                // The part is looking for string key in the base class resources
                Type baseType = type.BaseType;
                // Skips base classes in the same assembly, since their resources were searched
                // already; the search goes on in the first base type from another assembly.
                while (baseType != null && baseType.Assembly == type.Assembly)
                {
                    baseType = baseType.BaseType;
                }
                if (baseType != null)
                {
                    return GetString(resourceKey, baseType);
                }
                return null;
            }
            finally
            {
                lock (assemblyResourceManagersLock)
                {
                    if (!AssemblyResourceManagers.ContainsKey(assembly))
                    {
                        AssemblyResourceManagers.Add(assembly, resourceToManager);
                    }
                }
            }
        }
    }
}
