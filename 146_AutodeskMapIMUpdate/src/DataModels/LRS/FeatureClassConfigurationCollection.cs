using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.DataModels.LRS
{
    /// <summary>
    /// The segment or asset configurations of one <see cref="LrsDefinition"/>, keyed by feature class
    /// id. <see cref="Add"/> and <see cref="Remove"/> record pending work that the definition applies;
    /// the simple forms change the collection only.
    /// </summary>
    public class FeatureClassConfigurationCollection<T> : IEnumerable<T> where T : FeatureClassConfiguration, new()
    {
        private readonly LrsDefinition owner;

        internal FeatureClassConfigurationCollection([NotNull] LrsDefinition owner)
            : this(owner, Enumerable.Empty<T>())
        {
        }

        internal FeatureClassConfigurationCollection([NotNull] LrsDefinition owner, [NotNull] IEnumerable<T> configurations)
        {
            if (owner == null) throw new ArgumentNullException(nameof(owner));
            this.owner = owner;
            Configurations = new Dictionary<long, T>();
            foreach (var configuration in configurations)
                AddSimple(configuration);
        }

        [NotNull]
        internal Dictionary<long, T> Configurations { get; private set; }

        public int Count => Configurations.Count;

        public bool TryGet(long featureClassId, out T configuration)
        {
            return Configurations.TryGetValue(featureClassId, out configuration);
        }

        public bool TryGet([CanBeNull] string featureClassName, out T configuration)
        {
            configuration = Configurations.Values.FirstOrDefault(c => c.FeatureClass != null &&
                string.Equals(c.FeatureClass.Name, featureClassName, StringComparison.OrdinalIgnoreCase));
            return configuration != null;
        }

        /// <summary>
        /// Adds the feature class to the linear reference system; the configuration is inserted when
        /// the definition applies its changes. A configuration pending delete is kept instead.
        /// </summary>
        [NotNull]
        public T Add([NotNull] Data.FeatureClass featureClass)
        {
            if (featureClass == null) throw new ArgumentNullException(nameof(featureClass));

            T configuration;
            if (TryGet(featureClass.ID, out configuration))
            {
                if (configuration.Operation != SyncOperation.Delete)
                    throw new LrsInvalidOperationException(string.Format("The feature class {0} is already configured.", featureClass.Name));
                configuration.Operation = SyncOperation.None;
                return configuration;
            }

            configuration = new T { FeatureClassId = featureClass.ID, FeatureClass = featureClass, Operation = SyncOperation.Insert };
            AddSimple(configuration);
            return configuration;
        }

        /// <summary>
        /// Removes the feature class from the linear reference system: a configuration not yet
        /// inserted leaves at once, a stored one is deleted when the definition applies its changes.
        /// </summary>
        public bool Remove([NotNull] Data.FeatureClass featureClass)
        {
            if (featureClass == null) throw new ArgumentNullException(nameof(featureClass));

            T configuration;
            if (!TryGet(featureClass.ID, out configuration))
                return false;

            if (configuration.Operation == SyncOperation.Insert)
                RemoveSimple(configuration.FeatureClassId);
            else
                configuration.Operation = SyncOperation.Delete;
            return true;
        }

        internal void AddSimple([NotNull] T configuration)
        {
            configuration.LrsDefinition = owner;
            Configurations.Add(configuration.FeatureClassId, configuration);
        }

        internal void RemoveSimple(long featureClassId)
        {
            T configuration;
            if (Configurations.TryGetValue(featureClassId, out configuration))
            {
                Configurations.Remove(featureClassId);
                configuration.LrsDefinition = null;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Configurations.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
