/*
 * Declares management of email templates and of behavior configurations. Each template carries a
 * name, description, subject and byte-array body. Configurations are looked up per entity class id
 * by behavior class names.
 */
using System.CodeDom.Compiler;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using SC = System.ComponentModel;

namespace Autodesk.Connectivity.WebServices
{
	public interface IBehaviorService
	{
		EmailTemplate AddEmailTemplate(string name, string description, string subject, byte[] template);
		bool[] CheckRolePermissions(string[] svcMethods);
		void DeleteEmailTemplate(long id);
		EmailTemplate[] GetAllEmailTemplates();
		BhvCfg[] GetBehaviorConfigurationsByNames(string entityClassId, string[] behClassNames);
		EmailTemplate GetEmailTemplateById(long id);
		/// <summary>
		/// The allowNoBehavior and disableAllThenApply settings travel with the behavior ids and
		/// their assignment types for one behavior class of one entity class.
		/// </summary>
		void UpdateBehaviorAssignmentTypes(string entityClassId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply);
		EmailTemplate UpdateEmailTemplate(long id, string name, string description, string subject, byte[] template);
	}
}
