/*
 * Forwards category operations to the Service of the generic base class and exposes them through
 * an internal interface. These operations create, copy, update and delete categories, read their
 * configurations, colors and delete restrictions, and edit behavior, property-definition and
 * rule-set assignments. Each method opens a scope with
 * WebServiceClientOperationWrapper.Create(this), issues exactly one call with its arguments passed
 * through in the same order, and returns that call's result unchanged. No argument is checked or
 * transformed here, so empty, null or out-of-range values reach the service exactly as given.
 */
namespace Autodesk.Connectivity.WebServices.WCF.CategorySvc
{
    using System;

    using Autodesk.Connectivity.WebServices;

    internal sealed class CategoryServiceClientWrapper : WebServiceClientWrapper<CategoryServiceClient, CategoryService>, ICategoryServiceWebServiceInternal
    {
        /// <summary>
        /// This constructor only passes the creator delegate to the base constructor, and this
        /// class declares no fields of its own.
        /// </summary>
        public CategoryServiceClientWrapper(Func<CategoryServiceClient> serviceCreator) : base(serviceCreator)
        {
        }

        public Cat AddCategory(string entityClassId, string systemName, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            // The using block ties the operation scope to this single call, so the scope is
            // disposed when the method returns the Cat or when AddCategory throws, and no scope
            // outlives the call.
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.AddCategory(entityClassId, systemName, displayName, color, description, assignmentType);
            }
        }

        public long[] ApplyCategoryRules(long[] masterIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                // The returned array comes straight from the service, and this wrapper does not
                // relate its length or order to masterIds.
                return this.Service.ApplyCategoryRules(masterIds);
            }
        }

        public bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                // The bool array is returned as the service produced it, and this layer does not
                // enforce any pairing of its entries with svcMethods.
                return this.Service.CheckRolePermissions(svcMethods, entityClassId);
            }
        }

        public CatCfg CopyCategoryConfiguration(long categoryId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.CopyCategoryConfiguration(categoryId, displayName, color, description, assignmentType);
            }
        }

        public void DeleteCategory(long categoryId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                // Nothing is returned, so a failure can only surface as an exception from the
                // call, and that exception still passes through the scope's disposal.
                this.Service.DeleteCategory(categoryId);
            }
        }

        public int[] GetAllCategoryColors()
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetAllCategoryColors();
            }
        }

        public Cat[] GetCategoriesByEntityClassId(string entityClassId, bool getAssignableOnly)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetCategoriesByEntityClassId(entityClassId, getAssignableOnly);
            }
        }

        public Cat GetCategoryById(long categoryId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetCategoryById(categoryId);
            }
        }

        public CatCfg GetCategoryConfigurationById(long categoryId, string[] behClassNames)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetCategoryConfigurationById(categoryId, behClassNames);
            }
        }

        public CatCfg[] GetCategoryConfigurationsByBehaviorNames(string entityClassId, bool getAssignableOnly, string[] behClassNames)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                // behClassNames is forwarded as given, including when it is null or empty, and the
                // service decides how to treat either case.
                return this.Service.GetCategoryConfigurationsByBehaviorNames(entityClassId, getAssignableOnly, behClassNames);
            }
        }

        public BhvDelRestric[] GetCategoryDeleteRestrictionsById(long categoryId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetCategoryDeleteRestrictionsById(categoryId);
            }
        }

        public long[] GetCategoryIdsByEntityMasterIds(string entityClassId, long[] entityMasterIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetCategoryIdsByEntityMasterIds(entityClassId, entityMasterIds);
            }
        }

        public CatRuleSetCfg GetCategoryRuleSetConfiguration(string entityClassId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetCategoryRuleSetConfiguration(entityClassId);
            }
        }

        public void UpdateCategoriesBehaviorAssignmentTypes(string behaviorClassName, long behaviorId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                // categoryIds and behaviorAssignTypes are forwarded side by side without any
                // length check, so at this layer the caller must keep their sizes matched.
                this.Service.UpdateCategoriesBehaviorAssignmentTypes(behaviorClassName, behaviorId, categoryIds, behaviorAssignTypes);
            }
        }

        public void UpdateCategoriesPropertyDefinitionAssignmentTypes(long propDefId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes, PropConstr[] catOverrideConstraints)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.UpdateCategoriesPropertyDefinitionAssignmentTypes(propDefId, categoryIds, behaviorAssignTypes, catOverrideConstraints);
            }
        }

        public Cat UpdateCategory(long catDefId, string displayName, int color, string description, BehaviorAssignmentType assignmentType)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.UpdateCategory(catDefId, displayName, color, description, assignmentType);
            }
        }

        public void UpdateCategoryBehaviorAssignmentTypes(long categoryId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                // allowNoBehavior and disableAllThenApply are passed through untouched, and this
                // wrapper imposes no ordering of its own between disabling and applying.
                this.Service.UpdateCategoryBehaviorAssignmentTypes(categoryId, behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
            }
        }

        public CatRuleSetCfg UpdateCategoryRuleSetConfiguration(string entityClassId, CatRuleSetCfg ruleSetCfg)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                // The method returns whatever configuration the service sends back, and this
                // wrapper only forwards the ruleSetCfg argument without modifying it.
                return this.Service.UpdateCategoryRuleSetConfiguration(entityClassId, ruleSetCfg);
            }
        }
    }
}
