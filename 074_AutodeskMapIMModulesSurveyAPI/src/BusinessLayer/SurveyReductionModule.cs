/*
 * Wraps reduction modules from the point calculation plugins, together with their reduction
 * systems. Lists of wrappers are cached in weak references, so the garbage collector may drop them
 * and the next access rebuilds them. The static module list wraps each module that
 * ReductionModuleUtil reports, while each instance lazily builds its own name-sorted, read-only
 * system list. Lookups reuse cached wrappers where a live cache exists and otherwise create new
 * ones.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.Survey.PointCalculation.ReductionModule;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	public class SurveyReductionModule
	{
        internal SurveyReductionModule(IReductionModule reductionModule)
        {
            this.reductionModule = reductionModule;
        }

        private readonly IReductionModule reductionModule;
        /// <summary>
        /// Per-instance cache of the sorted, read-only system wrappers. It starts empty, so the
        /// first read of ReductionSystems fills it.
        /// </summary>
        private System.WeakReference reductionSystemsWK = new WeakReference(null);

        /// <summary>
        /// Gets the ID of the module.
        /// </summary>
        public Guid ID
        {
            get { return this.reductionModule.ID; }
        }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        public string Name
        {
            get { return this.reductionModule.Name; }
        }

        /// <summary>
        /// Gets the reductionsystems of the module.
        /// </summary>
        public ICollection<SurveyReductionSystem> ReductionSystems
        {
            get
            {
                if (!this.reductionSystemsWK.IsAlive)
                {
                    // The lock is taken on the WeakReference itself, and the state is checked a
                    // second time inside it. This way only one thread builds the list when several
                    // see an empty cache at once.
                    lock (this.reductionSystemsWK)
                    {
                        if (!this.reductionSystemsWK.IsAlive)
                        {
                            List<SurveyReductionSystem> reductionSystems = new List<SurveyReductionSystem>();
                            foreach (IReductionSystem reductionSystem in this.reductionModule)
                            {
                                reductionSystems.Add(new SurveyReductionSystem(reductionSystem));
                            }
                            // Sorts by ordinal name, so "Z" comes before "a" and null entries come
                            // first.
                            reductionSystems.Sort(CompareReductionSystemName);
                            this.reductionSystemsWK.Target = reductionSystems.AsReadOnly();
                        }
                    }
                }
                return this.reductionSystemsWK.Target as ICollection<SurveyReductionSystem>;
            }
        }


        /// <summary>
        /// Returns a reduction system for the given reduction system id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The system located for the specified ID. Null if no system could have been located, not even a replacement system.</returns>
        public SurveyReductionSystem GetReductionSystem(string id)
        {
            // A null or empty id returns null without asking the module.
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            
            SurveyReductionSystem resultSystem = null;

            IReductionSystem reductionSystem = this.reductionModule.GetReductionSystem(id);
            if (reductionSystem == null)
            {
                return null;
            }
            // Wraps the system the module returns before reading Name.
            resultSystem = new SurveyReductionSystem(reductionSystem);
            
            string systemName = resultSystem.Name;
            
            // Prefers the cached wrapper with the same name and id, so callers share one instance.
            // If the module answered with a system whose ID differs from id, nothing matches and
            // the new wrapper is returned instead.
            foreach (SurveyReductionSystem reductionResultSystem in ReductionSystems)
            {
                if (reductionResultSystem.Name.Equals(systemName) && reductionResultSystem.ID.Equals(id))
                {
                    return reductionResultSystem;    
                }
            }
            
            return resultSystem;
        }


        /// <summary>
        /// Process-wide cache of wrappers for all plugin modules, kept in the order
        /// ReductionModuleUtil returns them.
        /// </summary>
        private static System.WeakReference reductionModulesWK = new WeakReference(null);


        /// <summary>
        /// Gets the reductionmodules from all available plugins.
        /// </summary>
        public static ICollection<SurveyReductionModule> ReductionModules
        {
            get
            {
                if (!reductionModulesWK.IsAlive)
                {
                    lock (reductionModulesWK)
                    {
                        if (!reductionModulesWK.IsAlive)
                        {
                            ICollection<IReductionModule> modules = ReductionModuleUtil.ReductionModules;
                            List<SurveyReductionModule> surveyModules = new List<SurveyReductionModule>(modules.Count);
                            foreach (IReductionModule module in modules)
                            {
                                surveyModules.Add(new SurveyReductionModule(module));
                            }
                            reductionModulesWK.Target = surveyModules.AsReadOnly();
                        }
                    }
                }
                return reductionModulesWK.Target as ICollection<SurveyReductionModule>;
            }
        }

        /// <summary>
        /// Fixed ID that UniversalReductionModule passes to GetReductionModule.
        /// </summary>
        private static readonly Guid universalModuleId = new Guid(0x4F94F107, 0xC5B3, 0x4E51, 180, 0x85, 0x52, 0x1F, 0x94, 0x90, 0xC2, 0x1B);
        private static readonly WeakReference universalReductionModuleWK = new WeakReference(null);

        /// <summary>
        /// Gets the reductionmodule of the universal reductionmodule.
        /// </summary>
        public static SurveyReductionModule UniversalReductionModule
        {
            get
            {
                if (!universalReductionModuleWK.IsAlive)
                {
                    lock (universalReductionModuleWK)
                    {
                        if (!universalReductionModuleWK.IsAlive)
                        {
                            // If no module has this ID, the target is set to null and IsAlive
                            // stays false. The lookup then runs again on every access.
                            universalReductionModuleWK.Target = GetReductionModule(universalModuleId);
                        }
                    }
                }
                return universalReductionModuleWK.Target as SurveyReductionModule;
            }
        }

        /// <summary>
        /// Gets the reductionmodule of the given <paramref name="moduleID"/> if any.
        /// </summary>
        /// <param name="moduleID">The ID of the reductionmodule.</param>
        /// <remarks>The ID can be read out of the Module XML within the ReductionModule tags.</remarks>
        /// <returns>A ReductionModule with the given ID; otherwise Null.</returns>
        public static SurveyReductionModule GetReductionModule(Guid? moduleID)
        {
            if(!moduleID.HasValue)
            {
                return null;
            }

            SurveyReductionModule resultModule = null;
            // While the module cache is alive, only that cache is searched, and a miss returns
            // null. Otherwise each call creates a new, uncached wrapper, so two calls may give
            // different instances.
            if(reductionModulesWK.IsAlive)
            {
                foreach (SurveyReductionModule module in (reductionModulesWK.Target as ICollection<SurveyReductionModule>))
                {
                    if (module.ID == moduleID) { return module; }
                }
                return null;
            }
            IReductionModule reductionModule = ReductionModuleUtil.GetReductionModule(moduleID.Value);
            if (reductionModule != null) { resultModule = new SurveyReductionModule(reductionModule); }
            return resultModule;
        }


        #region [-----------------  SORT  -----------------]

        /// <summary>
        /// Comparison used by the sort in ReductionSystems, ordering null before non-null. For
        /// example, [null, "B", "A"] sorts to null, "A", "B".
        /// </summary>
        private static int CompareReductionSystemName(SurveyReductionSystem x, SurveyReductionSystem y)
        {
            if(x == null)
            {
                if(y == null)
                {
                    return 0;
                }
                return -1;
            }
            if(y == null)
            {
                return 1;
            }
            return System.String.Compare(x.Name, y.Name, StringComparison.Ordinal);
        }

        #endregion [-----------------  SORT  -----------------]
	}
}
