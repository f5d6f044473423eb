using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode
{
    /// <summary>
    /// Makes the tree node for any object: a registered assembly's public tree node classes are
    /// taken by their constructor (item, Func&lt;object, bool&gt; filter); for an object the class
    /// whose item type fits it most closely is created.
    /// </summary>
    public class CustomTreeNodeFactory
    {
        private static readonly List<ConstructorInfo> constructors = new List<ConstructorInfo>();

        /// <summary>Registers the tree node classes of the assembly.</summary>
        public void RegisterCustomTreeNodeProvider([NotNull] Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));

            lock (constructors)
            {
                foreach (Type type in GetLoadableTypes(assembly))
                {
                    ConstructorInfo[] typeConstructors;
                    try
                    {
                        if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(CustomTreeNode).IsAssignableFrom(type))
                            continue;

                        typeConstructors = type.GetConstructors();
                    }
                    catch (TypeLoadException)
                    {
                        // A type whose members name a runtime assembly that is missing (WPF under Mono) is no tree node.
                        continue;
                    }

                    foreach (ConstructorInfo constructor in typeConstructors)
                    {
                        ParameterInfo[] parameters = constructor.GetParameters();
                        if (parameters.Length == 2 && parameters[1].ParameterType == typeof(Func<object, bool>)
                            && !constructors.Contains(constructor))
                            constructors.Add(constructor);
                    }
                }
            }
        }

        /// <summary>
        /// The assembly's types that can be loaded: where a type's base cannot be (a WPF window
        /// under a runtime without WPF), the others are still returned.
        /// </summary>
        [NotNull]
        internal static IEnumerable<Type> GetLoadableTypes([NotNull] Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// The tree node for the instance, or null when no registered class takes it.
        /// </summary>
        [CanBeNull]
        public static CustomTreeNode CreateCustomTreeNodeFromAnyInstance([NotNull] object instance, [NotNull] Func<object, bool> itemFilter)
        {
            if (instance == null)
                throw new ArgumentNullException(nameof(instance));

            ConstructorInfo best = null;
            lock (constructors)
            {
                foreach (ConstructorInfo constructor in constructors)
                {
                    Type itemType = constructor.GetParameters()[0].ParameterType;
                    if (!itemType.IsInstanceOfType(instance))
                        continue;

                    if (best == null || best.GetParameters()[0].ParameterType.IsAssignableFrom(itemType))
                        best = constructor;
                }
            }

            return best == null ? null : (CustomTreeNode)best.Invoke(new[] { instance, itemFilter });
        }
    }
}
