using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    /// <summary>
    /// Registry for at least one classifier and at least one validator.
    /// </summary>
    public sealed class ClassificationRegistry : WastewaterPlugInRegistry
    {
        /// <summary>
        /// Created lazily by Instance; the first thread to publish its instance is the only one
        /// that loads the plug-ins.
        /// </summary>
        private static ClassificationRegistry singletonInstance;
        /// <summary>
        /// Names are compared with the current culture's rules, so lookups by name depend on the
        /// culture active at the time of the call.
        /// </summary>
        [NotNull] private readonly Dictionary<string, Type> classifierNameToType =
            new Dictionary<string, Type>(StringComparer.CurrentCulture);
        /// <summary>
        /// Each coding system id maps to one type; a later registration for the same id replaces
        /// the earlier one.
        /// </summary>
        [NotNull] private readonly Dictionary<long, Type> classifierCodingSystemIdToType = new Dictionary<long, Type>();
        [NotNull] private readonly Dictionary<string, Type> validatorNameToType =
            new Dictionary<string, Type>(StringComparer.CurrentCulture);
        [NotNull] private readonly Dictionary<long, Type> validatorCodingSystemIdToType = new Dictionary<long, Type>();

        /// <summary>
        /// Private so that the only instance comes from the Instance property.
        /// </summary>
        private ClassificationRegistry() { }

        [NotNull]
        private static ClassificationRegistry Instance
        {
            [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals",
                 Justification = "Copied from Microsoft.Samples.ConcurrentInitialization"
                 )]
            get
            {
                // The plug-in load lock, so that this and the exchange registry take one lock.
                lock (plugInLoadLock)
                {
                    // Read once so that the null check and the returned value refer to the same
                    // object.
                    ClassificationRegistry result = singletonInstance;
                    if (result == null)
                    {
                        result = new ClassificationRegistry();
                        // Stored before loading so that registrations made while loading reach
                        // this instance; other threads wait on the lock until loading ends, so
                        // plug-ins are loaded at most once.
                        singletonInstance = result;
                        result.LoadWastewaterPlugIns();
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Registers the classifier of type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of the classifier.</typeparam>
        public static void RegisterClassifier<T>()
            where T : class, IClassifier, new()
        {
            // A throwaway instance is created only to read its name and coding systems, which is
            // why the new() constraint is required.
            var classifier = new T();
            string name = classifier.Name;
            // The name is the lookup key, so a null or empty name is rejected before anything is
            // stored.
            if (string.IsNullOrEmpty(name))
            {
                throw new NotSupportedException(
                    string.Format("Unable to register '{0}' because it does not provide a name.", typeof(T).FullName));
            }

            // A classifier that claims no coding system could never be found by id, so
            // registration fails before either map is changed.
            if (classifier.SupportedCodingSystemIDs == null ||
                classifier.SupportedCodingSystemIDs.Count() == 0)
            {
                throw new NotSupportedException(
                    string.Format(
                        "Unable to register '{0}' because it does not provide supported coding systems.", name));
            }

            // Registering the same name twice replaces the earlier type without an error.
            Instance.classifierNameToType[name] = classifier.GetType();
            foreach (long codingSystemId in classifier.SupportedCodingSystemIDs)
            {
                // A classifier can claim several ids; for each id the last registered classifier
                // wins.
                Instance.classifierCodingSystemIdToType[codingSystemId] = classifier.GetType();
            }
        }

        /// <summary>
        /// Registers the data validator of type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of the validator.</typeparam>
        public static void RegisterValidator<T>()
            where T : class, IDataValidator, new()
        {
            // As for classifiers, a throwaway instance is created only to read its name and coding
            // systems.
            var validator = new T();
            string name = validator.Name;
            if (string.IsNullOrEmpty(name))
            {
                throw new NotSupportedException(
                    string.Format("Unable to register '{0}' because it does not provide a name.", typeof(T).FullName));
            }

            // Rejected before either map is changed, so a failed registration leaves the registry
            // untouched.
            if (validator.SupportedCodingSystemIDs == null ||
                validator.SupportedCodingSystemIDs.Count() == 0)
            {
                throw new NotSupportedException(
                    string.Format(
                        "Unable to register '{0}' because it does not provide supported coding systems.", name));
            }
            // Registering the same name twice replaces the earlier type; for each coding system id
            // the last registration wins.
            Instance.validatorNameToType[name] = validator.GetType();
            foreach (long codingSystemId in validator.SupportedCodingSystemIDs)
            {
                Instance.validatorCodingSystemIdToType[codingSystemId] = validator.GetType();
            }
        }

        /// <summary>
        /// Gets the registered classifier.
        /// </summary>
        /// <value>The registered classifier.</value>
        [NotNull]
        public static ICollection<string> RegisteredClassifier
        {
            // Returns the live key collection of the map, so it reflects later registrations.
            get { return Instance.classifierNameToType.Keys; }
        }

        /// <summary>
        /// Gets the registered validators.
        /// </summary>
        /// <value>The registered validators.</value>
        [NotNull]
        public static ICollection<string> RegisteredValidators
        {
            get { return Instance.validatorNameToType.Keys; }
        }

        /// <summary>
        /// Creates an instance of the classifier with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>A new classifier instance with the specified name. <c>null</c> -
        /// if there is no classifier registered with the name code.</returns>
        [CanBeNull]
        public static IClassifier CreateClassifierInstance([NotNull] string name)
        {
            // An empty name is rejected with the same exception as a null one.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            Type classifierType;
            if (!Instance.classifierNameToType.TryGetValue(name, out classifierType))
            {
                return null;
            }

            // Each call creates a new instance, so callers never share state through the registry.
            return (IClassifier) Activator.CreateInstance(classifierType);
        }

        /// <summary>
        /// Creates an instance of the classifier with the specified coding system id.
        /// </summary>
        /// <param name="codingSystemId">The coding system id.</param>
        /// <returns>A new classifier instance with the specified coding system id.  <c>null</c> - 
        /// if there is no classifier registered with the coding system id.</returns>
        [CanBeNull]
        public static IClassifier CreateClassifierInstance(long codingSystemId)
        {
            Type classifierType;
            // An unknown id gives null, not an exception.
            if (!Instance.classifierCodingSystemIdToType.TryGetValue(codingSystemId, out classifierType))
            {
                return null;
            }

            return (IClassifier) Activator.CreateInstance(classifierType);
        }

        /// <summary>
        /// Creates an instance of the validator with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>A new validator instance with the specified name. <c>null</c> -
        /// if there is no validator registered with the name code.</returns>
        [CanBeNull]
        public static IDataValidator CreateValidatorInstance([NotNull] string name)
        {
            // An empty name is rejected with the same exception as a null one.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            Type validatorType;
            if (!Instance.validatorNameToType.TryGetValue(name, out validatorType))
            {
                return null;
            }

            return (IDataValidator) Activator.CreateInstance(validatorType);
        }

        /// <summary>
        /// Creates an instance of the validator with the specified coding system id.
        /// </summary>
        /// <param name="codingSystemId">The coding system id.</param>
        /// <returns>A new validator instance with the specified coding system id.  <c>null</c> - 
        /// if there is no validator registered with the coding system id.</returns>
        [CanBeNull]
        public static IDataValidator CreateValidatorInstance(long codingSystemId)
        {
            Type validatorType;
            // An unknown id gives null, not an exception.
            if (!Instance.validatorCodingSystemIdToType.TryGetValue(codingSystemId, out validatorType))
            {
                return null;
            }

            return (IDataValidator) Activator.CreateInstance(validatorType);
        }

        /// <summary>
        /// Gets the default classifier.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The default classifier.</returns>
        /// <exception cref="RegistryException">No registered classifier.</exception>
        [NotNull]
        public static IClassifier GetDefaultClassifier([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            var wwOptions = new WasteWaterOptions(connection);
            string classifier = wwOptions.SelectedWWClassifier;
            // An unset option and a name that is not registered both end in the same
            // RegistryException, so the result is never null.
            if (string.IsNullOrEmpty(classifier) || !RegisteredClassifier.Contains(classifier))
            {
                throw new RegistryException(Resources.ExceptionNoDefaultClassifierFound);
            }

            IClassifier result = CreateClassifierInstance(classifier);
            return result;
        }

        /// <summary>
        /// Gets the default data validator.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The default data validator.</returns>
        /// <exception cref="RegistryException">No registered data validator.</exception>
        [NotNull]
        public static IDataValidator GetDefaultDataValidator([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            var wwOptions = new WasteWaterOptions(connection);
            // The validator is looked up by the selected classifier setting, so a validator must
            // be registered under the same name as the classifier.
            string classifier = wwOptions.SelectedWWClassifier;
            if (string.IsNullOrEmpty(classifier) || !RegisteredValidators.Contains(classifier))
            {
                throw new RegistryException(Resources.ExceptionNoDefaultDataValidatorFound);
            }

            IDataValidator result = CreateValidatorInstance(classifier);
            return result;
        }
    }
}
