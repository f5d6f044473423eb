/*
 * Forwards category service operations through the shared client wrapper base. These cover
 * creating, copying, updating and deleting categories, reading colors, configurations and rule
 * sets, and changing behavior and property assignments. Each method opens an operation scope for
 * this instance with WebServiceClientOperationWrapper.Create. It then calls the same-named Service
 * method with its arguments in the same order, and disposes the scope on the way out, including
 * when the call throws. No argument is checked and no result is filtered or cached here.
 */
using System;

namespace Autodesk.Connectivity.WebServices.WCF.CategorySvc
{
    internal sealed class CategoryServiceClientWrapper : WebServiceClientWrapper<CategoryServiceClient, CategoryService>,
                                                        ICategoryServiceWebServiceInternal
    {
        /// <summary>
        /// The client factory is passed unchanged to the base class.
        /// </summary>
        public CategoryServiceClientWrapper(Func<CategoryServiceClient> serviceCreator)
            :
                base(serviceCreator)
        {}

        /// <summary>
        /// color is an int and is sent without any range check, as are the strings and the
        /// assignment type.
        /// </summary>
        public Cat AddCategory(string entityClassId, string systemName, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.AddCategory(entityClassId, systemName, displayName, color, description, assignmentType);
            }
        }
        /// <summary>
        /// The returned ids come from the service as they are; their count need not equal
        /// masterIds.Length, since nothing here compares them.
        /// </summary>
        public long[] ApplyCategoryRules(long[] masterIds)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.ApplyCategoryRules(masterIds);
            }
        }
        /// <summary>
        /// Unlike the behavior service version, this check also sends entityClassId, as the second
        /// argument.
        /// </summary>
        public Boolean[] CheckRolePermissions(String[] svcMethods, String entityClassId)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.CheckRolePermissions(svcMethods, entityClassId);
            }
        }
        /// <summary>
        /// The returned CatCfg is the service's result; no local object is built or changed.
        /// </summary>
        public CatCfg CopyCategoryConfiguration(long categoryId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.CopyCategoryConfiguration(categoryId, displayName, color, description, assignmentType);
            }
        }
        public void DeleteCategory(long categoryId)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                Service.DeleteCategory(categoryId);
            }
        }
        /// <summary>
        /// The colors come back as plain ints, exactly as the service reports them.
        /// </summary>
        public int[] GetAllCategoryColors()
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.GetAllCategoryColors();
            }
        }
        /// <summary>
        /// The getAssignableOnly flag is forwarded unchanged; any filtering it causes happens in
        /// the service call.
        /// </summary>
        public Cat[] GetCategoriesByEntityClassId(string entityClassId, bool getAssignableOnly)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.GetCategoriesByEntityClassId(entityClassId, getAssignableOnly);
            }
        }
        public Cat GetCategoryById(long categoryId)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.GetCategoryById(categoryId);
            }
        }
        /// <summary>
        /// behClassNames passes through as given, including empty or null.
        /// </summary>
        public CatCfg GetCategoryConfigurationById(long categoryId, String[] behClassNames)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.GetCategoryConfigurationById(categoryId, behClassNames);
            }
        }
        public CatCfg[] GetCategoryConfigurationsByBehaviorNames(string entityClassId, bool getAssignableOnly, String[] behClassNames)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.GetCategoryConfigurationsByBehaviorNames(entityClassId, getAssignableOnly, behClassNames);
            }
        }
        public BhvDelRestric[] GetCategoryDeleteRestrictionsById(long categoryId)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.GetCategoryDeleteRestrictionsById(categoryId);
            }
        }
        /// <summary>
        /// There is no check that the returned array lines up one-to-one with entityMasterIds.
        /// </summary>
        public long[] GetCategoryIdsByEntityMasterIds(string entityClassId, long[] entityMasterIds)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.GetCategoryIdsByEntityMasterIds(entityClassId, entityMasterIds);
            }
        }
        public CatRuleSetCfg GetCategoryRuleSetConfiguration(String entityClassId)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.GetCategoryRuleSetConfiguration(entityClassId);
            }
        }
        /// <summary>
        /// categoryIds and behaviorAssignTypes are parallel arrays, and this method does not
        /// compare their lengths.
        /// </summary>
        public void UpdateCategoriesBehaviorAssignmentTypes(String behaviorClassName, long behaviorId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                Service.UpdateCategoriesBehaviorAssignmentTypes(behaviorClassName, behaviorId, categoryIds, behaviorAssignTypes);
            }
        }
        /// <summary>
        /// The three arrays are sent unchanged; their relative lengths are not checked here.
        /// </summary>
        public void UpdateCategoriesPropertyDefinitionAssignmentTypes(long propDefId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes, PropConstr[] catOverrideConstraints)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                Service.UpdateCategoriesPropertyDefinitionAssignmentTypes(propDefId, categoryIds, behaviorAssignTypes, catOverrideConstraints);
            }
        }
        /// <summary>
        /// catDefId is forwarded in the first position, where the other category methods pass
        /// categoryId.
        /// </summary>
        public Cat UpdateCategory(long catDefId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.UpdateCategory(catDefId, displayName, color, description, assignmentType);
            }
        }
        /// <summary>
        /// The arguments match the behavior service's UpdateBehaviorAssignmentTypes, with
        /// categoryId placed first.
        /// </summary>
        public void UpdateCategoryBehaviorAssignmentTypes(long categoryId, String behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                Service.UpdateCategoryBehaviorAssignmentTypes(categoryId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
            }
        }
        /// <summary>
        /// The returned configuration is the service's result. ruleSetCfg is only passed along, and
        /// this method does not update it from the reply.
        /// </summary>
        public CatRuleSetCfg UpdateCategoryRuleSetConfiguration(String entityClassId, CatRuleSetCfg ruleSetCfg)
        {
            using (WebServiceClientOperationWrapper.Create<CategoryServiceClient, CategoryService>(this))
            {
                return Service.UpdateCategoryRuleSetConfiguration(entityClassId, ruleSetCfg);
            }
        }
    }
}
