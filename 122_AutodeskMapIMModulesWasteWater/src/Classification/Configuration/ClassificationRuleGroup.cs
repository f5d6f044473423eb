using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>This class encapsulate logic to match the correct rule group to a given observation.</para>
    /// </summary>
    public abstract class ClassificationRuleGroup
    {
        private readonly ReaderWriterLockSlim classificationRuleCacheLock;
        private ICollection<IClassificationRuleTable> classificationRuleCache;
        /// <summary>
        /// Shared by every caller; guarded by locking on the dictionary itself.
        /// </summary>
        private readonly Dictionary<string, IClassificationRuleTable> observationCodeToTableCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassificationRuleGroup"/> class.
        /// </summary>
        protected ClassificationRuleGroup()
        {
            classificationRuleCacheLock = new ReaderWriterLockSlim();
            observationCodeToTableCache = new Dictionary<string, IClassificationRuleTable>();
        }

        /// <summary>
        /// Gets a list of all classification rule tables defined in this group.
        /// </summary>
        [NotNull]
        protected abstract ICollection<IClassificationRuleTable> GetClassificationRuleTables();

        /// <summary>
        /// Gets the classification rule table that best suites the given observation.
        /// </summary>
        /// <param name="observation">The observation.</param>
        /// <param name="table">Returns the matched table.</param>
        /// <returns>The IClassificationRuleTable for this observation, if any rule table matched.</returns>
        public virtual bool GetMatchingClassificationRuleTable([NotNull]Observation observation, out IClassificationRuleTable table)
        {
            // A null code is looked up as the empty string, so it caches and matches like "".
            var observationCode = observation.ObservationCode ?? string.Empty;
            // Misses are cached as null, so a code that matched no table is never searched again.
            lock (observationCodeToTableCache)
            {
                if (observationCodeToTableCache.TryGetValue(observationCode, out table))
                    return table != null;
            }
            // Tables are tried in collection order and the first applicable one is kept, so order
            // decides overlaps.
            foreach (var rule in GetCachedClassificationRuleTables())
            {
                if (rule.IsApplicableForObservation(observationCode))
                {
                    table = rule;
                    lock (observationCodeToTableCache)
                        observationCodeToTableCache[observationCode] = table;
                    return true;
                }
            }
            table = null;
            lock (observationCodeToTableCache)
                observationCodeToTableCache[observationCode] = table;
            return false;
        }

        [NotNull]
        private ICollection<IClassificationRuleTable> GetCachedClassificationRuleTables()
        {
            // Double-checked loading: a read lock serves the common case, and the write lock is
            // taken only while the cache is still empty.
            classificationRuleCacheLock.EnterReadLock();
            try
            {
                if (classificationRuleCache != null)
                    return classificationRuleCache;
            }
            finally
            {
                classificationRuleCacheLock.ExitReadLock();
            }
            classificationRuleCacheLock.EnterWriteLock();
            try
            {
                // test again since we may have been waiting for a resource
                if (classificationRuleCache != null)
                    return classificationRuleCache;
                // Loaded once and never refreshed, so later changes to the rule tables are not
                // seen.
                classificationRuleCache = GetClassificationRuleTables();
                return classificationRuleCache;
            }
            finally
            {
                classificationRuleCacheLock.ExitWriteLock();
            }
        }
    }

    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
        Justification = "Internal class that is badly named. (IMWW-5549)"
        )]
    public abstract class ManholeClassificationRuleGroup : ClassificationRuleGroup
    {
        public override bool GetMatchingClassificationRuleTable([NotNull]Observation observation, out IClassificationRuleTable table)
        {
            // Other observation types are rejected before the code cache is touched, so the cache
            // holds only manhole codes.
            if (observation is ManholeObservation)
                return base.GetMatchingClassificationRuleTable(observation, out table);
            table = null;
            return false; // not for this observation type
        }
    }

    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
        Justification = "Internal class that is badly named. (IMWW-5549)"
        )]
    public abstract class SectionClassificationRuleGroup : ClassificationRuleGroup
    {
        public override bool GetMatchingClassificationRuleTable([NotNull]Observation observation, out IClassificationRuleTable table)
        {
            // Same filter as the manhole group, limited to section observations.
            if (observation is SectionObservation)
                return base.GetMatchingClassificationRuleTable(observation, out table);
            table = null;
            return false; // not for this observation type
        }
    }
}
