/*
 * Relays category calls to the inherited Service member in the same way as the behavior relay.
 * Each public virtual method passes its arguments unchanged to a non-virtual protected twin, and
 * that twin makes the one service call and returns its result. Nothing caches or checks in
 * between, so every call reaches the service each time, in the order callers make them. A subclass
 * adds its own steps by overriding the public method and reaching the service through the twin.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class CategoryServiceBase : ServiceBase<ICategoryService>, ICategoryServiceWebService, IWebService, ICategoryService
    {
        /// <summary>
        /// The same instance fills both base parameters; the constructor does nothing else.
        /// </summary>
        protected CategoryServiceBase(ICategoryServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// Six arguments pass through in declaration order. entityClassId, systemName, displayName
        /// and description are all strings, so a reordering here would still compile while sending
        /// values to the wrong parameters.
        /// </summary>
        protected Cat AddCategory_(string entityClassId, string systemName, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return Service.AddCategory(entityClassId, systemName, displayName, color, description, assignmentType);
        }

        public virtual Cat AddCategory(string entityClassId, string systemName, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return this.AddCategory_(entityClassId, systemName, displayName, color, description, assignmentType);
        }

        /// <summary>
        /// The long array reference goes out as is, and the service's long array comes back
        /// unchanged.
        /// </summary>
        protected long[] ApplyCategoryRules_(long[] masterIds)
        {
            return Service.ApplyCategoryRules(masterIds);
        }

        public virtual long[] ApplyCategoryRules(long[] masterIds)
        {
            return this.ApplyCategoryRules_(masterIds);
        }

        /// <summary>
        /// Unlike the behavior relay's version, this one also sends an entity class id along with
        /// the method names.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods, string entityClassId)
        {
            return Service.CheckRolePermissions(svcMethods, entityClassId);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            return this.CheckRolePermissions_(svcMethods, entityClassId);
        }

        /// <summary>
        /// categoryId and the four other values reach the service in this order, and the CatCfg it
        /// returns is passed back untouched.
        /// </summary>
        protected CatCfg CopyCategoryConfiguration_(long categoryId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return Service.CopyCategoryConfiguration(categoryId, displayName, color, description, assignmentType);
        }

        public virtual CatCfg CopyCategoryConfiguration(long categoryId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return this.CopyCategoryConfiguration_(categoryId, displayName, color, description, assignmentType);
        }

        /// <summary>
        /// Returns nothing, so a failed call can surface only as an exception from the service,
        /// which neither layer here catches.
        /// </summary>
        protected void DeleteCategory_(long categoryId)
        {
            Service.DeleteCategory(categoryId);
        }

        public virtual void DeleteCategory(long categoryId)
        {
            this.DeleteCategory_(categoryId);
        }

        /// <summary>
        /// Takes no input; the int array comes straight from the service.
        /// </summary>
        protected int[] GetAllCategoryColors_()
        {
            return Service.GetAllCategoryColors();
        }

        public virtual int[] GetAllCategoryColors()
        {
            return this.GetAllCategoryColors_();
        }

        /// <summary>
        /// getAssignableOnly is forwarded as given, so any filtering it causes happens in the
        /// service.
        /// </summary>
        protected Cat[] GetCategoriesByEntityClassId_(string entityClassId, bool getAssignableOnly)
        {
            return Service.GetCategoriesByEntityClassId(entityClassId, getAssignableOnly);
        }

        public virtual Cat[] GetCategoriesByEntityClassId(string entityClassId, bool getAssignableOnly)
        {
            return this.GetCategoriesByEntityClassId_(entityClassId, getAssignableOnly);
        }

        protected Cat GetCategoryById_(long categoryId)
        {
            return Service.GetCategoryById(categoryId);
        }

        public virtual Cat GetCategoryById(long categoryId)
        {
            return this.GetCategoryById_(categoryId);
        }

        /// <summary>
        /// behClassNames goes to the service with categoryId as the same array reference.
        /// </summary>
        protected CatCfg GetCategoryConfigurationById_(long categoryId, string[] behClassNames)
        {
            return Service.GetCategoryConfigurationById(categoryId, behClassNames);
        }

        public virtual CatCfg GetCategoryConfigurationById(long categoryId, string[] behClassNames)
        {
            return this.GetCategoryConfigurationById_(categoryId, behClassNames);
        }

        /// <summary>
        /// Three arguments are forwarded in order: entity class id, then the assignable-only flag,
        /// then the behavior class names.
        /// </summary>
        protected CatCfg[] GetCategoryConfigurationsByBehaviorNames_(string entityClassId, bool getAssignableOnly, string[] behClassNames)
        {
            return Service.GetCategoryConfigurationsByBehaviorNames(entityClassId, getAssignableOnly, behClassNames);
        }

        public virtual CatCfg[] GetCategoryConfigurationsByBehaviorNames(string entityClassId, bool getAssignableOnly, string[] behClassNames)
        {
            return this.GetCategoryConfigurationsByBehaviorNames_(entityClassId, getAssignableOnly, behClassNames);
        }

        /// <summary>
        /// Returns the service's restriction array as is; each element exposes an int Code.
        /// </summary>
        protected BhvDelRestric[] GetCategoryDeleteRestrictionsById_(long categoryId)
        {
            return Service.GetCategoryDeleteRestrictionsById(categoryId);
        }

        public virtual BhvDelRestric[] GetCategoryDeleteRestrictionsById(long categoryId)
        {
            return this.GetCategoryDeleteRestrictionsById_(categoryId);
        }

        /// <summary>
        /// Two inputs go in order, entity class id and then master ids, and the returned long array
        /// is the service's own.
        /// </summary>
        protected long[] GetCategoryIdsByEntityMasterIds_(string entityClassId, long[] entityMasterIds)
        {
            return Service.GetCategoryIdsByEntityMasterIds(entityClassId, entityMasterIds);
        }

        public virtual long[] GetCategoryIdsByEntityMasterIds(string entityClassId, long[] entityMasterIds)
        {
            return this.GetCategoryIdsByEntityMasterIds_(entityClassId, entityMasterIds);
        }

        /// <summary>
        /// Reads the rule-set configuration for one entity class id. The update method at the end
        /// sends a caller's CatRuleSetCfg by reference and returns the service's result, which is
        /// not necessarily that same object.
        /// </summary>
        protected CatRuleSetCfg GetCategoryRuleSetConfiguration_(string entityClassId)
        {
            return Service.GetCategoryRuleSetConfiguration(entityClassId);
        }

        public virtual CatRuleSetCfg GetCategoryRuleSetConfiguration(string entityClassId)
        {
            return this.GetCategoryRuleSetConfiguration_(entityClassId);
        }

        /// <summary>
        /// behaviorId is a single long, while categoryIds and behaviorAssignTypes are arrays; all
        /// four go to the service in this order.
        /// </summary>
        protected void UpdateCategoriesBehaviorAssignmentTypes_(string behaviorClassName, long behaviorId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes)
        {
            Service.UpdateCategoriesBehaviorAssignmentTypes(behaviorClassName, behaviorId, categoryIds, behaviorAssignTypes);
        }

        public virtual void UpdateCategoriesBehaviorAssignmentTypes(string behaviorClassName, long behaviorId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes)
        {
            this.UpdateCategoriesBehaviorAssignmentTypes_(behaviorClassName, behaviorId, categoryIds, behaviorAssignTypes);
        }

        /// <summary>
        /// catOverrideConstraints is a PropConstr array, forwarded as the fourth argument after the
        /// category ids and assignment types.
        /// </summary>
        protected void UpdateCategoriesPropertyDefinitionAssignmentTypes_(long propDefId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes, PropConstr[] catOverrideConstraints)
        {
            Service.UpdateCategoriesPropertyDefinitionAssignmentTypes(propDefId, categoryIds, behaviorAssignTypes, catOverrideConstraints);
        }

        public virtual void UpdateCategoriesPropertyDefinitionAssignmentTypes(long propDefId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes, PropConstr[] catOverrideConstraints)
        {
            this.UpdateCategoriesPropertyDefinitionAssignmentTypes_(propDefId, categoryIds, behaviorAssignTypes, catOverrideConstraints);
        }

        /// <summary>
        /// Returns the Cat the service sends back for this call.
        /// </summary>
        protected Cat UpdateCategory_(long catDefId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return Service.UpdateCategory(catDefId, displayName, color, description, assignmentType);
        }

        public virtual Cat UpdateCategory(long catDefId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return this.UpdateCategory_(catDefId, displayName, color, description, assignmentType);
        }

        /// <summary>
        /// disableAllThenApply travels as the last argument, after the AllowNoBehavior value and
        /// the two arrays; any disable-then-apply ordering it selects is carried out by the
        /// service.
        /// </summary>
        protected void UpdateCategoryBehaviorAssignmentTypes_(long categoryId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            Service.UpdateCategoryBehaviorAssignmentTypes(categoryId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }

        public virtual void UpdateCategoryBehaviorAssignmentTypes(long categoryId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            this.UpdateCategoryBehaviorAssignmentTypes_(categoryId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }

        protected CatRuleSetCfg UpdateCategoryRuleSetConfiguration_(string entityClassId, CatRuleSetCfg ruleSetCfg)
        {
            return Service.UpdateCategoryRuleSetConfiguration(entityClassId, ruleSetCfg);
        }

        public virtual CatRuleSetCfg UpdateCategoryRuleSetConfiguration(string entityClassId, CatRuleSetCfg ruleSetCfg)
        {
            return this.UpdateCategoryRuleSetConfiguration_(entityClassId, ruleSetCfg);
        }
    }
}
