/*
 * Forwards the category service's calls to a wrapped instance held by the generic base. These
 * cover creating, copying, reading, updating and deleting categories, their colors and rule sets,
 * and their behavior and property assignments. Each public virtual method calls a protected,
 * non-virtual underscore twin, and only the twins touch ForwardTo, so a derived class can override
 * a public method and still reach the wrapped service. Arguments and results pass through
 * unchanged and no exception is caught, so nulls, empty arrays and failures are handled or raised
 * by the wrapped service.
 */
namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// This class forwards calls to the category web service it wraps
    /// </summary>
    public abstract class CategoryService_ServiceForwardingBase : ServiceForwardingBase<ICategoryServiceWebService>, ICategoryServiceWebService
    {
        /// <summary>
        /// Hands the wrapped category service to the generic base, which throws
        /// ArgumentNullException for null.
        /// </summary>
        protected CategoryService_ServiceForwardingBase(ICategoryServiceWebService forwardTo)
            : base(forwardTo)
        {
        }

        #region Implement ICategoryServiceWebService and forward requests to the web service running in the aps web site
        /// <summary>
        /// The color is an int passed as is, with no range or format check here.
        /// </summary>
        protected Cat AddCategory_(string entityClassId, string systemName, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return ForwardTo.AddCategory(entityClassId, systemName, displayName, color, description, assignmentType);
        }


        /// <summary>
        /// Takes entity master ids and returns a long array straight from the wrapped service. This
        /// layer does not relate the two arrays.
        /// </summary>
        protected long[] ApplyCategoryRules_(long[] masterIds)
        {
            return ForwardTo.ApplyCategoryRules(masterIds);
        }


        /// <summary>
        /// Unlike AddCategory_, it takes an existing categoryId instead of entityClassId and
        /// systemName, and it returns a CatCfg rather than a Cat.
        /// </summary>
        protected CatCfg CopyCategoryConfiguration_(long categoryId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return ForwardTo.CopyCategoryConfiguration(categoryId, displayName, color, description, assignmentType);
        }



        /// <summary>
        /// Nothing is checked here before deleting. GetCategoryDeleteRestrictionsById_ is a
        /// separate forwarded call that a caller can make first.
        /// </summary>
        protected void DeleteCategory_(long categoryId)
        {
            ForwardTo.DeleteCategory(categoryId);
        }



        protected int[] GetAllCategoryColors_()
        {

            return ForwardTo.GetAllCategoryColors();
        }



        /// <summary>
        /// getAssignableOnly is forwarded unchanged, and any filtering it asks for happens in the
        /// wrapped service.
        /// </summary>
        protected Cat[] GetCategoriesByEntityClassId_(string entityClassId, bool getAssignableOnly)
        {

            return ForwardTo.GetCategoriesByEntityClassId(entityClassId, getAssignableOnly);
        }



        protected Cat GetCategoryById_(long categoryId)
        {
            return ForwardTo.GetCategoryById(categoryId);
        }


        /// <summary>
        /// behClassNames is sent as given, null or empty included.
        /// </summary>
        protected CatCfg GetCategoryConfigurationById_(long categoryId, string[] behClassNames)
        {
            return ForwardTo.GetCategoryConfigurationById(categoryId, behClassNames);
        }


        protected CatCfg[] GetCategoryConfigurationsByBehaviorNames_(string entityClassId, bool getAssignableOnly, string[] behClassNames)
        {
            return ForwardTo.GetCategoryConfigurationsByBehaviorNames(entityClassId, getAssignableOnly, behClassNames);
        }



        protected BhvDelRestric[] GetCategoryDeleteRestrictionsById_(long categoryId)
        {
            return ForwardTo.GetCategoryDeleteRestrictionsById(categoryId);
        }



        /// <summary>
        /// Sends one class id with a batch of master ids in a single call and returns the long
        /// array the wrapped service gives back.
        /// </summary>
        protected long[] GetCategoryIdsByEntityMasterIds_(string entityClassId, long[] entityMasterIds)
        {
            return ForwardTo.GetCategoryIdsByEntityMasterIds(entityClassId, entityMasterIds);
        }



        protected CatRuleSetCfg GetCategoryRuleSetConfiguration_(string entityClassId)
        {
            return ForwardTo.GetCategoryRuleSetConfiguration(entityClassId);
        }



        /// <summary>
        /// Applies one behavior id across many categories. categoryIds and behaviorAssignTypes go
        /// as two separate arrays, and no length match between them is checked here.
        /// </summary>
        protected void UpdateCategoriesBehaviorAssignmentTypes_(string behaviorClassName, long behaviorId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes)
        {
            ForwardTo.UpdateCategoriesBehaviorAssignmentTypes(behaviorClassName, behaviorId, categoryIds, behaviorAssignTypes);
        }



        /// <summary>
        /// Has the same shape as UpdateCategoriesBehaviorAssignmentTypes_, keyed by a property
        /// definition id and with a PropConstr array added. All three arrays pass through
        /// unchecked.
        /// </summary>
        protected void UpdateCategoriesPropertyDefinitionAssignmentTypes_(long propDefId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes, PropConstr[] catOverrideConstraints)
        {
            ForwardTo.UpdateCategoriesPropertyDefinitionAssignmentTypes(propDefId, categoryIds, behaviorAssignTypes, catOverrideConstraints);
        }



        /// <summary>
        /// Takes the same display name, color, description and assignment type as AddCategory_,
        /// keyed by an existing id, and returns the Cat the wrapped service gives back.
        /// </summary>
        protected Cat UpdateCategory_(long catDefId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return ForwardTo.UpdateCategory(catDefId, displayName, color, description, assignmentType);
        }



        /// <summary>
        /// Per-category counterpart of the behavior service's UpdateBehaviorAssignmentTypes_, with
        /// a category id in place of the entity class id and the other five arguments the same.
        /// </summary>
        protected void UpdateCategoryBehaviorAssignmentTypes_(long categoryId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            ForwardTo.UpdateCategoryBehaviorAssignmentTypes(categoryId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }



        /// <summary>
        /// The result comes from the wrapped service, not from the ruleSetCfg argument itself.
        /// </summary>
        protected CatRuleSetCfg UpdateCategoryRuleSetConfiguration_(string entityClassId, CatRuleSetCfg ruleSetCfg)
        {
            return ForwardTo.UpdateCategoryRuleSetConfiguration(entityClassId, ruleSetCfg);
        }
        #endregion Implement ICategoryServiceWebService and forward requests to the web service running in the aps website

        #region Implement ICategoryServiceWebService and forward requests to the web service running in the aps website
        /// <summary>
        /// Trace: AddCategory with six arguments calls AddCategory_ with the same six, which calls
        /// ForwardTo.AddCategory and returns its Cat to the caller.
        /// </summary>
        public virtual Cat AddCategory(string entityClassId, string systemName, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return AddCategory_(entityClassId, systemName, displayName, color, description, assignmentType);
        }


        public virtual long[] ApplyCategoryRules(long[] masterIds)
        {
            return ApplyCategoryRules_(masterIds);
        }


        public virtual CatCfg CopyCategoryConfiguration(long categoryId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return CopyCategoryConfiguration_(categoryId, displayName, color, description, assignmentType);
        }



        /// <summary>
        /// Overriding this still leaves DeleteCategory_ as the direct path to the wrapped service's
        /// delete.
        /// </summary>
        public virtual void DeleteCategory(long categoryId)
        {
            DeleteCategory_(categoryId);
        }



        public virtual int[] GetAllCategoryColors()
        {

            return GetAllCategoryColors_();
        }



        public virtual Cat[] GetCategoriesByEntityClassId(string entityClassId, bool getAssignableOnly)
        {

            return GetCategoriesByEntityClassId_(entityClassId, getAssignableOnly);
        }



        public virtual Cat GetCategoryById(long categoryId)
        {
            return GetCategoryById_(categoryId);
        }


        public virtual CatCfg GetCategoryConfigurationById(long categoryId, string[] behClassNames)
        {
            return GetCategoryConfigurationById_(categoryId, behClassNames);
        }


        public virtual CatCfg[] GetCategoryConfigurationsByBehaviorNames(string entityClassId, bool getAssignableOnly, string[] behClassNames)
        {
            return GetCategoryConfigurationsByBehaviorNames_(entityClassId, getAssignableOnly, behClassNames);
        }



        /// <summary>
        /// Returns the restriction array unchanged from the wrapped service.
        /// </summary>
        public virtual BhvDelRestric[] GetCategoryDeleteRestrictionsById(long categoryId)
        {
            return GetCategoryDeleteRestrictionsById_(categoryId);
        }



        public virtual long[] GetCategoryIdsByEntityMasterIds(string entityClassId, long[] entityMasterIds)
        {
            return GetCategoryIdsByEntityMasterIds_(entityClassId, entityMasterIds);
        }



        public virtual CatRuleSetCfg GetCategoryRuleSetConfiguration(string entityClassId)
        {
            return GetCategoryRuleSetConfiguration_(entityClassId);
        }



        public virtual void UpdateCategoriesBehaviorAssignmentTypes(string behaviorClassName, long behaviorId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes)
        {
            UpdateCategoriesBehaviorAssignmentTypes_(behaviorClassName, behaviorId, categoryIds, behaviorAssignTypes);
        }



        public virtual void UpdateCategoriesPropertyDefinitionAssignmentTypes(long propDefId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes, PropConstr[] catOverrideConstraints)
        {
            UpdateCategoriesPropertyDefinitionAssignmentTypes_(propDefId, categoryIds, behaviorAssignTypes, catOverrideConstraints);
        }



        public virtual Cat UpdateCategory(long catDefId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return UpdateCategory_(catDefId, displayName, color, description, assignmentType);
        }



        public virtual void UpdateCategoryBehaviorAssignmentTypes(long categoryId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            UpdateCategoryBehaviorAssignmentTypes_(categoryId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }



        /// <summary>
        /// Last public forwarder here; it returns the CatRuleSetCfg from
        /// UpdateCategoryRuleSetConfiguration_.
        /// </summary>
        public virtual CatRuleSetCfg UpdateCategoryRuleSetConfiguration(string entityClassId, CatRuleSetCfg ruleSetCfg)
        {
            return UpdateCategoryRuleSetConfiguration_(entityClassId, ruleSetCfg);
        }
        #endregion Implement ICategoryServiceWebService and forward requests to the web service running in the aps website
    }

}
