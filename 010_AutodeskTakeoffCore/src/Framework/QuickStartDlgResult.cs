/*
 * Dialog outcomes; OpenFile is pinned to 3, so value 2 is unused and KeyFeatures becomes 4.
 */
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Autodesk.Takeoff.Core.Framework
{
	public enum QuickStartDlgResult
	{
		Close,
		NewProject,
		OpenFile = 3,
		KeyFeatures,
		Benefits,
		LearnAboutBasics,
		Examples,
		AdvancedTechniques
	}
}
