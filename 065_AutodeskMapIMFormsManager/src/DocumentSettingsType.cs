/*
 * Names the document settings kinds; All is fixed at 1000, not 6.
 */
namespace Autodesk.Map.IM.Forms.Manager
{
	public enum DocumentSettingsType
	{
		MenusBasis,
		MenusSingle,
		Toolbars,
		DialogToolbarsAndMenus,
		FlyIns,
		Reports,
		All = 1000
	}
}
