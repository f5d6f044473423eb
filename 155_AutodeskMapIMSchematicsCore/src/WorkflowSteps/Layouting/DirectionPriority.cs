/*
 * Layout direction preferences (horizontal, vertical, left, right), each tagged with a
 * localization key for its display text.
 */
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;

public enum DirectionPriority
{
	[LRKeyDescription("DirectionPriorityHorizontal")]
	Horizontal,
	[LRKeyDescription("DirectionPriorityVertical")]
	Vertical,
	[LRKeyDescription("DirectionPriorityLeft")]
	Left,
	[LRKeyDescription("DirectionPriorityRight")]
	Right
}
