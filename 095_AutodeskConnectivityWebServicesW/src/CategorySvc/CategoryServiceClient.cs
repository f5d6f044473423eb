/*
 * Forwards the CategoryService operations (categories, their colors, behavior and property
 * assignments, and rule sets) to the inherited Channel member. Every method passes its arguments
 * in declared order and returns the channel's result untouched. The class holds no state and adds
 * no checks. Several calls take parallel arrays, and the client never compares their lengths.
 */
namespace Autodesk.Connectivity.WebServices.WCF.CategorySvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the CategoryService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class CategoryServiceClient : WebServiceBaseWCF<CategoryService>, CategoryService
    {
        public CategoryServiceClient()
        {
        }

        public CategoryServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Unlike the other services' CheckRolePermissions, this one also takes an entityClassId,
        /// which goes to the channel alongside the method names.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            return Channel.CheckRolePermissions(svcMethods, entityClassId);
        }

        public Cat AddCategory(string entityClassId, string systemName, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return Channel.AddCategory(entityClassId, systemName, displayName, color, description, assignmentType);
        }

        /// <summary>
        /// behaviorIds and behaviorAssignTypes are parallel arrays sent as given;
        /// disableAllThenApply is only passed on, and the client does nothing with it itself.
        /// </summary>
        public void UpdateCategoryBehaviorAssignmentTypes(long categoryId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            Channel.UpdateCategoryBehaviorAssignmentTypes(categoryId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }

        /// <summary>
        /// Here one behavior id goes with many categories; categoryIds and behaviorAssignTypes
        /// travel as a pair, again with no length check.
        /// </summary>
        public void UpdateCategoriesBehaviorAssignmentTypes(string behaviorClassName, long behaviorId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes)
        {
            Channel.UpdateCategoriesBehaviorAssignmentTypes(behaviorClassName, behaviorId, categoryIds, behaviorAssignTypes);
        }

        /// <summary>
        /// propDefId, categoryIds, behaviorAssignTypes and catOverrideConstraints go out in this
        /// order, with no checks on the three arrays.
        /// </summary>
        public void UpdateCategoriesPropertyDefinitionAssignmentTypes(long propDefId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes, PropConstr[] catOverrideConstraints)
        {
            Channel.UpdateCategoriesPropertyDefinitionAssignmentTypes(propDefId, categoryIds, behaviorAssignTypes, catOverrideConstraints);
        }

        /// <summary>
        /// The caller's CatRuleSetCfg is forwarded as is, and the channel's result is returned
        /// without being merged into it.
        /// </summary>
        public CatRuleSetCfg UpdateCategoryRuleSetConfiguration(string entityClassId, CatRuleSetCfg ruleSetCfg)
        {
            return Channel.UpdateCategoryRuleSetConfiguration(entityClassId, ruleSetCfg);
        }

        public Cat GetCategoryById(long categoryId)
        {
            return Channel.GetCategoryById(categoryId);
        }

        /// <summary>
        /// getAssignableOnly is only passed on; the client does not filter the returned categories
        /// itself.
        /// </summary>
        public Cat[] GetCategoriesByEntityClassId(string entityClassId, bool getAssignableOnly)
        {
            return Channel.GetCategoriesByEntityClassId(entityClassId, getAssignableOnly);
        }

        public CatCfg GetCategoryConfigurationById(long categoryId, string[] behClassNames)
        {
            return Channel.GetCategoryConfigurationById(categoryId, behClassNames);
        }

        public CatCfg[] GetCategoryConfigurationsByBehaviorNames(string entityClassId, bool getAssignableOnly, string[] behClassNames)
        {
            return Channel.GetCategoryConfigurationsByBehaviorNames(entityClassId, getAssignableOnly, behClassNames);
        }

        public int[] GetAllCategoryColors()
        {
            return Channel.GetAllCategoryColors();
        }

        public long[] GetCategoryIdsByEntityMasterIds(string entityClassId, long[] entityMasterIds)
        {
            return Channel.GetCategoryIdsByEntityMasterIds(entityClassId, entityMasterIds);
        }

        public CatRuleSetCfg GetCategoryRuleSetConfiguration(string entityClassId)
        {
            return Channel.GetCategoryRuleSetConfiguration(entityClassId);
        }

        public BhvDelRestric[] GetCategoryDeleteRestrictionsById(long categoryId)
        {
            return Channel.GetCategoryDeleteRestrictionsById(categoryId);
        }

        /// <summary>
        /// The category to copy is named by id; displayName, color, description and assignmentType
        /// are forwarded with it in that order.
        /// </summary>
        public CatCfg CopyCategoryConfiguration(long categoryId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return Channel.CopyCategoryConfiguration(categoryId, displayName, color, description, assignmentType);
        }

        /// <summary>
        /// color is an int, as in AddCategory, and is neither checked nor converted here.
        /// </summary>
        public Cat UpdateCategory(long catDefId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            return Channel.UpdateCategory(catDefId, displayName, color, description, assignmentType);
        }

        /// <summary>
        /// Returns the channel's long array as is; the client does not relate its entries to the
        /// masterIds passed in.
        /// </summary>
        public long[] ApplyCategoryRules(long[] masterIds)
        {
            return Channel.ApplyCategoryRules(masterIds);
        }

        public void DeleteCategory(long categoryId)
        {
            Channel.DeleteCategory(categoryId);
        }
    }
}
