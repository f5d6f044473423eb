/*
 * Options for distributing multiple lines (symmetric, left, right), each with a localization key.
 */
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;

public enum MultilineDistribution
{
	[LRKeyDescription("MultilineDistributionSymmetric")]
	Symmetric,
	[LRKeyDescription("MultilineDistributionLeft")]
	Left,
	[LRKeyDescription("MultilineDistributionRight")]
	Right
}
