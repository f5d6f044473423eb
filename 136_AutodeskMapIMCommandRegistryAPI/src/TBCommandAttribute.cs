using System;
using System.Collections.Generic;
using System.Reflection;

using JetBrains.Annotations;

using Autodesk.Map.IM.CommandRegistry.API.Properties;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Attribute for (any methods/properties!) commands that will be loaded in TopoBase
    /// <para />
    /// <example>
    /// public const string TBDMCREATE = "TBDMCREATE";
    /// 
    /// [TBCommand(TBCommands.TBDMCREATE, "TBDMCREATE", TBCommandFlags.CMD_DOCLEVEL, "{50BA3E94-6AF8-40C8-AA18-BB7B452CB3DA}")]
    /// </example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class TBCommandAttribute : Attribute
    {
        private readonly string globalCommandName;
        private string localCommandName;
        private readonly string localCommandNameKey;
        private readonly TBCommandFlags flags;
        private readonly Guid guid;
        private TBCommand tbCommand;

        private readonly bool recordForUndo;

        /// <summary>
        /// Every constructor chains down to here, so the default map flags are UsePickSet plus
        /// Session unless a later constructor or a named argument overrides them.
        /// </summary>
        private TBCommandAttribute()
        {
            // PickSet is activated by default.
            MapCommandFlags = MapCommandFlags.UsePickSet | MapCommandFlags.Session;
        }

        internal TBCommandAttribute([NotNull] string globalCommandName, TBCommandFlags flags, [NotNull] string guid)
            : this()
        {
            if (String.IsNullOrEmpty(globalCommandName))
                throw (new ArgumentNullException("globalCommandName"));

            if (String.IsNullOrEmpty(guid))
                throw (new ArgumentNullException("guid"));

            this.globalCommandName = globalCommandName;
            this.flags = flags;
            // Looks up the resource key "<global>_COMMAND_LOCAL". When that key is missing, the
            // global name is used, so LocalCommandName is never null. For example, "TBHELP" with
            // no resource entry gets the local name "TBHELP".
            this.localCommandName = Resources.ResourceManager.GetString(globalCommandName + "_COMMAND_LOCAL") ?? this.globalCommandName;
            // Throws FormatException if the text is not a valid GUID, so a bad attribute fails
            // when its attribute data is read.
            this.guid = new Guid(guid);
        }

        public TBCommandAttribute([NotNull] string globalCommandName, [NotNull] string localCommandNameKey, TBCommandFlags flags, [NotNull] string guid)
            : this(globalCommandName, flags, guid)
        {
            // This constructor requires a key. The internal three-argument constructor leaves
            // LocalCommandNameKey null, which is why that property can be null.
            if (String.IsNullOrEmpty(localCommandNameKey))
                throw (new ArgumentNullException("localCommandNameKey"));

            this.localCommandNameKey = localCommandNameKey;
        }

        /// <summary>
        /// Add command also to map.
        /// </summary>
        /// <param name="globalCommandName"></param>
        /// <param name="localCommandNameKey"></param>
        /// <param name="flags"></param>
        /// <param name="guid"></param>
        /// <param name="mapCommandFlags">The MapCommand flags.</param>
        /// <param name="asynchronousCalls">if set to <c>true</c> [asynchronous calls].</param>
        public TBCommandAttribute([NotNull] string globalCommandName, [NotNull] string localCommandNameKey, TBCommandFlags flags, [NotNull] string guid,
            MapCommandFlags mapCommandFlags, bool asynchronousCalls)
            : this(globalCommandName, localCommandNameKey, flags, guid)
        {
            // Only these longer constructors turn on AddCommandToMap. Without it, the
            // MapCommandFlags and AsynchronousCalls values have no effect.
            AddCommandToMap = true;
            MapCommandFlags = mapCommandFlags;
            AsynchronousCalls = asynchronousCalls;
        }

        /// <summary>
        /// Add command also to map.
        /// </summary>
        /// <param name="globalCommandName"></param>
        /// <param name="localCommandNameKey"></param>
        /// <param name="flags"></param>
        /// <param name="guid"></param>
        /// <param name="mapCommandFlags">The MapCommand flags.</param>
        /// <param name="asynchronousCalls">if set to <c>true</c> [asynchronous calls].</param>
        /// <param name="recordForUndo">if set to <c>true</c> [undo record].</param>
        public TBCommandAttribute([NotNull] string globalCommandName, [NotNull] string localCommandNameKey, TBCommandFlags flags, [NotNull] string guid,
            MapCommandFlags mapCommandFlags, bool asynchronousCalls, bool recordForUndo)
            : this(globalCommandName, localCommandNameKey, flags, guid)
        {
            AddCommandToMap = true;
            MapCommandFlags = mapCommandFlags;
            AsynchronousCalls = asynchronousCalls;
            this.recordForUndo = recordForUndo;
        }

        [NotNull]
        public string GlobalCommandName { get { return globalCommandName; } }
        [NotNull]
        public string LocalCommandName { get { return localCommandName; } internal set { localCommandName = value; } }

        [CanBeNull]
        public string LocalCommandNameKey { get { return localCommandNameKey; } }
        public TBCommandFlags Flags { get { return flags; } }
        public Guid GUID { get { return guid; } }

        /// <summary>
        /// Returns the TBCommand object
        /// </summary>
        [NotNull]
        public TBCommand TBCommand
        {
            get
            {
                // The TBCommand is built once from the fields as they are at that moment. A
                // LocalCommandName changed later is not passed on to a TBCommand that has already
                // been built.
                if (tbCommand == null)
                {
                    tbCommand = new TBCommand(globalCommandName, localCommandName, flags, guid);
                }
                return tbCommand;
            }
        }

        /// <summary>
        /// If true the function is added to the global command map and is therefore only callable with the global command name.
        /// </summary>
        public bool AddCommandToMap { get; set; }

        /// <summary>
        /// Is only active when explicitly AddCommandToMap described  
        /// </summary>
        public MapCommandFlags MapCommandFlags { get; set; }
        /// <summary>
        /// Is only active when explicitly AddCommandToMap described  
        /// </summary>
        public bool AsynchronousCalls { get; set; }

        /// <summary>
        /// Contains the method to invoke from command registry (not via direct call!) CommandExecute(args);
        /// </summary>
        public CommandExecute CommandExecute { get; set; }

        public string HelpTopic { get; set; }

        public string HelpFileName { get; set; }

        public bool RecordForUndo { get { return recordForUndo; } }

        /// <summary>
        /// Gets the list of methods having a TBCommand attribute.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns></returns>
        [NotNull]
        public static IList<TBCommandAttribute> GetCommandMethods([NotNull] object component)
        {
            if (component == null) throw new ArgumentNullException("component");

            var list = new List<TBCommandAttribute>();

            // Only public instance methods are scanned. Static or non-public methods with the
            // attribute are ignored without any error.
            var bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod;

            foreach (MethodInfo info in component.GetType().GetMethods(bindingFlags))
            {
                // AllowMultiple is false, so there is at most one attribute and index 0 holds it.
                var attributes = (TBCommandAttribute[])info.GetCustomAttributes(typeof(TBCommandAttribute), false);
                if (attributes.Length > 0) // find methods with command attribute
                {
                    var tbc = attributes[0];

                    CommandExecute tcf;
                    try
                    {
                        // Binds the method to this component instance. A method whose signature
                        // does not match CommandExecute makes the whole scan fail with
                        // InvalidOperationException, not just that one method.
                        tcf = (CommandExecute)Delegate.CreateDelegate(typeof(CommandExecute), component, info);
                        if (tcf == null) throw new InvalidOperationException("Delegate is null");
                    }
                    catch (System.Exception e)
                    {
                        throw new InvalidOperationException(string.Format("The method \"{0}\" is invalid or does not implement the delegate \"{1}\".", info, typeof (CommandExecute)), e);
                    }

                    // NOTE: method return type (CommandExecute delegate) and local command name key MUST be known at design time
                    var cmd = ResourceLocalized.GetString(tbc.LocalCommandNameKey, tcf.GetType());

                    // Keeps the name from the resources when the localized lookup finds nothing.
                    // The attribute instance is changed in place, so this result is what later
                    // callers read.
                    tbc.LocalCommandName = cmd ?? tbc.LocalCommandName; // use ResourceLocalized instead of TBCommandsRes
                    tbc.CommandExecute = tcf;

                    list.Add(tbc);
                }
            }
            return list;
        }

        /// <summary>
        /// Gets the command method.
        /// </summary>
        /// <param name="commandExecuteTarget">The command execute target.</param>
        /// <returns></returns>
        [CanBeNull]
        public static TBCommandAttribute GetCommandMethod([NotNull] CommandExecute commandExecuteTarget)
        {
            // Returns null when the delegate's method has no TBCommand attribute. Otherwise it
            // resolves the local name in the same way as GetCommandMethods.
            if (commandExecuteTarget == null)
                throw new ArgumentNullException("commandExecuteTarget");

            TBCommandAttribute[] attributes = (TBCommandAttribute[])commandExecuteTarget.Method.GetCustomAttributes(typeof(TBCommandAttribute), false);
            if (attributes.Length == 0) // no command attribute
                return null;

            TBCommandAttribute tbc = attributes[0];

            var cmd = ResourceLocalized.GetString(tbc.LocalCommandNameKey, commandExecuteTarget.GetType());

            tbc.LocalCommandName = cmd ?? tbc.LocalCommandName; // use ResourceLocalized instead of TBCommandsRes
            tbc.CommandExecute = commandExecuteTarget;

            return tbc;
        }
    }
}
