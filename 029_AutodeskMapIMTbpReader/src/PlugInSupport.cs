using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.Map.IM.TbpReader
{
    /// <summary>
    /// Creates the plug-ins of a type that the tbp files declare, once per type, and calls their
    /// <see cref="PlugInInitAttribute"/> methods so that they register themselves.
    /// </summary>
    public static class PlugInSupport
    {
        private static readonly HashSet<PlugInType> loadedTypes = new HashSet<PlugInType>();
        private static readonly object sync = new object();

        public static void EnsurePlugInsLoaded(PlugInType type)
        {
            lock (sync)
            {
                // Marked before loading, so a plug-in that asks for its own type again does not
                // recurse; a type whose loading failed is not tried again.
                if (!loadedTypes.Add(type))
                {
                    return;
                }
                foreach (var definition in TbpFile.GetTbpFiles().SelectMany(f => f.GetPlugInDefinitions(type, true)))
                {
                    var plugIn = definition.CreateInstance(definition.GetOrLoadAssembly());
                    var methods = plugIn.GetType()
                        .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(m => m.IsDefined(typeof(PlugInInitAttribute), true));
                    foreach (var method in methods)
                    {
                        try
                        {
                            method.Invoke(plugIn, method.GetParameters().Length == 0 ? null : new object[] { definition });
                        }
                        catch (TargetInvocationException ex)
                        {
                            throw new InvalidTbpFileException(definition.File, Properties.Resources.InstantiatingPlugInFailed, ex.InnerException);
                        }
                    }
                }
            }
        }
    }
}
