/*
 * Builds one plug-in entry from an element's attributes laid over the block's default attributes,
 * then turns that entry into a live object. The constructor merges the attributes with the
 * element's values winning over the defaults. It reads Type and Class, which are required, then
 * Namespace and Priority, and throws InvalidTbpFileException on a missing or non-integer value.
 * GetOrLoadAssembly loads and caches the assembly named by the Assembly attribute. CreateInstance
 * then resolves the type and calls a matching constructor, wrapping lookup and constructor
 * failures in InvalidTbpFileException. The ExecutionTarget flags are worked out again on every
 * read from the merged attributes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.TbpReader.Properties;

namespace Autodesk.Map.IM.TbpReader
{
    /// <summary>
    /// One plug-in element of a tbp file. Its attributes override those of the Default element
    /// of the same PlugIn block, for example
    /// <c>&lt;PlugIn&gt;&lt;Default Assembly="A.dll"/&gt;&lt;Item Type="Graphic" Namespace="N" Class="C" Priority="5" ExecutionTarget="Client,Admin"/&gt;&lt;/PlugIn&gt;</c>.
    /// Without ExecutionTarget a plug-in runs in every edition.
    /// </summary>
    public class PlugInDefinition
    {
        private readonly FileInfo file;
        /// <summary>
        /// Keys compare ignoring case, so "priority" and "Priority" name the same attribute.
        /// </summary>
        private readonly Dictionary<string, string> attributes;
        /// <summary>
        /// Cached by GetOrLoadAssembly; it stays null until a load succeeds.
        /// </summary>
        private Assembly assembly;

        public PlugInDefinition([NotNull] FileInfo file, [NotNull] XElement element, [NotNull] IDictionary<string, string> defaultAttributes)
        {
            this.file = file;
            // The dictionary is a new copy that starts from the defaults, so the caller's defaults
            // dictionary is not changed by the element's attributes.
            attributes = new Dictionary<string, string>(defaultAttributes, StringComparer.OrdinalIgnoreCase);
            foreach (var attribute in element.Attributes())
            {
                // Indexer assignment, so an element attribute replaces a default of the same name;
                // LocalName drops any XML namespace prefix.
                attributes[attribute.Name.LocalName] = attribute.Value;
            }
            // Both must be present and non-empty, or construction fails before any other property
            // is set.
            PlugInTypeName = GetRequired("Type");
            ClassName = GetRequired("Class");
            Namespace = GetAttribute("Namespace") ?? string.Empty;
            var priorityText = GetAttribute("Priority");
            // A missing Priority gives 0. For example, Priority="5" gives 5 and Priority="high"
            // throws.
            int priority = 0;
            if (priorityText != null && !int.TryParse(priorityText, out priority))
            {
                throw new InvalidTbpFileException(file);
            }
            Priority = priority;
        }

        public FileInfo File
        {
            get { return file; }
        }

        public string PlugInTypeName { get; private set; }

        /// <summary>
        /// The type named by <see cref="PlugInTypeName"/>, or UnknownPlugInType.
        /// </summary>
        public PlugInType PlugInType
        {
            get
            {
                PlugInType type;
                // Parsing ignores case, and it also accepts numbers, so "42" parses. GetName then
                // returns null for a value the enum does not define, so "42" and
                // "UnknownPlugInType" both yield UnknownPlugInType.
                return Enum.TryParse(PlugInTypeName, true, out type) && type.GetName() != null ? type : PlugInType.UnknownPlugInType;
            }
        }

        public string Namespace { get; private set; }

        public string ClassName { get; private set; }

        public int Priority { get; private set; }

        public bool ExecutionTargetBatch { get { return HasExecutionTarget("Batch"); } }

        public bool ExecutionTargetClient { get { return HasExecutionTarget("Client"); } }

        public bool ExecutionTargetStandalone { get { return HasExecutionTarget("Standalone"); } }

        public bool ExecutionTargetAdmin { get { return HasExecutionTarget("Admin"); } }

        public bool ExecutionTargetWeb { get { return HasExecutionTarget("Web"); } }

        [CanBeNull]
        public string GetAttribute([NotNull] string name)
        {
            string value;
            // Null means the attribute is on neither the element nor the Default element.
            return attributes.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// Loads the assembly named by the Assembly attribute, a path relative to the tbp file.
        /// </summary>
        [NotNull]
        public Assembly GetOrLoadAssembly()
        {
            // Loads at most once while it succeeds; after a failed load the field is still null,
            // so the next call tries again.
            if (assembly == null)
            {
                var name = GetRequired("Assembly");
                try
                {
                    // The path is resolved against the tbp file's folder. For example, a tbp file
                    // in C:\P with Assembly="A.dll" loads C:\P\A.dll.
                    assembly = Assembly.LoadFrom(Path.Combine(file.DirectoryName, name));
                }
                catch (System.Exception ex)
                {
                    // Every load error, such as a missing file or a bad image, is wrapped with the
                    // assembly name and the tbp path.
                    throw new InvalidTbpFileException(file, string.Format(Resources.AssemblyNotFound, name, file.FullName), ex);
                }
            }
            return assembly;
        }

        /// <summary>
        /// Creates the plug-in class <see cref="Namespace"/>.<see cref="ClassName"/> of the assembly
        /// with the constructor that takes the given arguments.
        /// </summary>
        [NotNull]
        public object CreateInstance([NotNull] Assembly assembly, [NotNull] params object[] args)
        {
            // For example, Class="C" alone gives "C", and Namespace="N" with Class="C" gives
            // "N.C".
            var typeName = Namespace.Length == 0 ? ClassName : Namespace + "." + ClassName;
            // This overload returns null rather than throwing when the type is absent, which is
            // why the result is checked.
            var type = assembly.GetType(typeName);
            if (type == null)
            {
                throw new InvalidTbpFileException(file, string.Format(Resources.TypeNotFound, typeName, assembly.FullName));
            }
            try
            {
                // Non-public constructors are matched too, and the types of args choose the
                // overload.
                return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
            }
            catch (MissingMethodException ex)
            {
                // No constructor fits the given argument list.
                throw new InvalidTbpFileException(file, string.Format(Resources.ConstructorNotFound, ClassName, typeName, assembly.FullName), ex);
            }
            catch (TargetInvocationException ex)
            {
                // The constructor itself threw; the reflection wrapper is dropped and the
                // plug-in's own exception is passed on.
                throw new InvalidTbpFileException(file, Resources.InstantiatingPlugInFailed, ex.InnerException);
            }
        }

        public override string ToString()
        {
            // For example, Type="Graphic", Namespace="N" and Class="C" give "Graphic:N.C".
            return PlugInTypeName + ":" + Namespace + "." + ClassName;
        }

        private bool HasExecutionTarget(string target)
        {
            var targets = GetAttribute("ExecutionTarget");
            // Targets may be separated by commas or semicolons and are trimmed and compared
            // ignoring case. For example, "Client; admin" matches Client and Admin but not Web.
            return targets == null || targets.Split(',', ';').Any(t => string.Equals(t.Trim(), target, StringComparison.OrdinalIgnoreCase));
        }

        private string GetRequired(string name)
        {
            var value = GetAttribute(name);
            // An empty attribute counts as missing.
            if (string.IsNullOrEmpty(value))
            {
                throw new InvalidTbpFileException(file, string.Format(Resources.AttributeMissing, name));
            }
            return value;
        }
    }
}
