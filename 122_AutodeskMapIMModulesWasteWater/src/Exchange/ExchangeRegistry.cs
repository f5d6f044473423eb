using System;
using System.Collections.Generic;
using System.Threading;
using Autodesk.Map.IM.Settings;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    /// <summary>
    /// Process-wide registry that maps a name to an importer or exporter type; instances are
    /// created fresh on each request, so registered types must keep a public parameterless
    /// constructor.
    /// </summary>
    public sealed class ExchangeRegistry : WastewaterPlugInRegistry
    {
        #region Fields 

        private static ExchangeRegistry singletonInstance;
        private readonly Dictionary<string, Type> registeredImporters;
        private readonly Dictionary<string, Type> registeredExporters;

        #endregion

        #region Constructors

        // don't allow explicit instantiation of this class
        private ExchangeRegistry()
        {
            // Keys are compared with the current culture, so lookups are case-sensitive and the
            // same name may match differently on machines with different culture settings.
            registeredImporters = new Dictionary<string, Type>(StringComparer.CurrentCulture);
            registeredExporters = new Dictionary<string, Type>(StringComparer.CurrentCulture);
        }

        #endregion

        #region Singleton

        [NotNull] private static ExchangeRegistry Instance { get { return EnsureInstanceAndReturn(); } }

        [NotNull]
        private static ExchangeRegistry EnsureInstanceAndReturn()
        {
            // Other threads wait on the lock until the plug-ins are loaded.
            lock (plugInLoadLock)
            {
                var val = singletonInstance;
                if (val != null)
                    return val;

                val = new ExchangeRegistry(); // new instance of object
                // Plug-ins load after the instance is published, so a plug-in that registers
                // itself through Instance reaches this same object instead of recursing into
                // another construction.
                singletonInstance = val;
                val.LoadWastewaterPlugIns();
                return val;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers the specified importer.
        /// </summary>
        public static void RegisterImporter<T>() where T : class, IImporter, new()
        {
            // A throwaway instance is built only to read its name; the type, not this object, is
            // stored.
            var importer = new T();
            string name = importer.Name;
            if (string.IsNullOrEmpty(name))
                throw new NotSupportedException(string.Format("Unable to register '{0}' because it does not provide a name.", typeof(T).FullName));

            // Registering a second type under an existing name replaces the first one silently.
            Instance.registeredImporters[name] = typeof(T);
        }

        /// <summary>
        /// Registers the specified exporter.
        /// </summary>
        public static void RegisterExporter<T>() where T : class, IExporter, new()
        {
            // A throwaway instance is built only to read its name; the type, not this object, is
            // stored.
            var exporter = new T();
            string name = exporter.Name;
            if (string.IsNullOrEmpty(name))
                throw new NotSupportedException(string.Format("Unable to register '{0}' because it does not provide a name.", typeof(T).FullName));

            // Registering a second type under an existing name replaces the first one silently.
            Instance.registeredExporters[name] = typeof(T);
        }
        #endregion

        #region Public Functions


        /// <summary>
        /// A collection of all keys to registered importer.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public static ICollection<string> RegisteredImporters => Instance.registeredImporters.Keys;

        /// <summary>
        /// A collection of all keys to registered exporter.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public static ICollection<string> RegisteredExporters => Instance.registeredExporters.Keys;

        /// <summary>
        /// Creates an instance of an importer by its provides <see cref="IImporter.Name"/>.
        /// </summary>
        /// <param name="name">A the name of the registered importer.</param>
        [CanBeNull]
        public static IImporter CreateImporterInstance([NotNull] string name)
        {
            // An empty name is rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            Type importerType;
            // An unknown name is not an error; callers get null and must check for it.
            if (!Instance.registeredImporters.TryGetValue(name, out importerType))
                return null;

            // Each call returns a new instance, so importers keep no state between calls.
            return (IImporter)Activator.CreateInstance(importerType);
        }

        /// <summary>
        /// Creates an instance of an exporter by its provides <see cref="IExporter.Name"/>.
        /// </summary>
        /// <param name="name">A the name of the registered exporter.</param>
        [CanBeNull]
        public static IExporter CreateExporterInstance([NotNull] string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            Type exporterType;
            // An unknown name is not an error; callers get null and must check for it.
            if (!Instance.registeredExporters.TryGetValue(name, out exporterType))
                return null;

            return (IExporter)Activator.CreateInstance(exporterType);
        }

        #endregion
    }
}
