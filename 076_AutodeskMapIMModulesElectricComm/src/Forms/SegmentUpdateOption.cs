/*
 * Lists which segments an update applies to, or cancelling the update.
 */
namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
	enum SegmentUpdateOption
	{
		Update_All = 0,
		Update_Current = 1,
		Update_Selected = 2,
		Cancel = 3
	}
}
