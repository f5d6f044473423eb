/*
 * Declares category management, with categories created, copied, updated and deleted for an entity
 * class id. Each category carries a display name, int color, description and
 * BehaviorAssignmentType. Behaviors and property definitions are assigned to sets of category ids,
 * and category rule sets are read and updated per entity class id.
 */
using System.CodeDom.Compiler;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using SC = System.ComponentModel;

namespace Autodesk.Connectivity.WebServices
{
	public interface ICategoryService
	{
		Cat AddCategory(string entityClassId, string systemName, string displayName, int color, string description, BehaviorAssignmentType assignmentType);
		long[] ApplyCategoryRules(long[] masterIds);
		bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
		/// <summary>
		/// Starts from an existing category id and takes only the display fields; unlike
		/// AddCategory there is no system name or entity class id parameter.
		/// </summary>
		CatCfg CopyCategoryConfiguration(long categoryId, string displayName, int color, string description, BehaviorAssignmentType assignmentType);
		void DeleteCategory(long categoryId);
		int[] GetAllCategoryColors();
		Cat[] GetCategoriesByEntityClassId(string entityClassId, bool getAssignableOnly);
		Cat GetCategoryById(long categoryId);
		CatCfg GetCategoryConfigurationById(long categoryId, string[] behClassNames);
		CatCfg[] GetCategoryConfigurationsByBehaviorNames(string entityClassId, bool getAssignableOnly, string[] behClassNames);
		BhvDelRestric[] GetCategoryDeleteRestrictionsById(long categoryId);
		long[] GetCategoryIdsByEntityMasterIds(string entityClassId, long[] entityMasterIds);
		CatRuleSetCfg GetCategoryRuleSetConfiguration(string entityClassId);
		void UpdateCategoriesBehaviorAssignmentTypes(string behaviorClassName, long behaviorId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes);
		/// <summary>
		/// Assigns one property definition across many category ids and also accepts PropConstr
		/// values as per-category override constraints.
		/// </summary>
		void UpdateCategoriesPropertyDefinitionAssignmentTypes(long propDefId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes, PropConstr[] catOverrideConstraints);
		Cat UpdateCategory(long catDefId, string displayName, int color, string description, BehaviorAssignmentType assignmentType);
		/// <summary>
		/// Takes the same parameters as IBehaviorService.UpdateBehaviorAssignmentTypes, with a
		/// category id in place of the entity class id.
		/// </summary>
		void UpdateCategoryBehaviorAssignmentTypes(long categoryId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply);
		/// <summary>
		/// Takes a CatRuleSetCfg and returns one, so callers receive the configuration as the
		/// service holds it after the update.
		/// </summary>
		CatRuleSetCfg UpdateCategoryRuleSetConfiguration(string entityClassId, CatRuleSetCfg ruleSetCfg);
	}
}
