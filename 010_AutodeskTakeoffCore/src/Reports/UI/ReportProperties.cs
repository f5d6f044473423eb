/*
 * Enums for report position, lifecycle state and layout style; each defaults to its first member,
 * which has value 0.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Reports.UI
{
	public enum ReportPosition
	{
		Header,
		Footer,
		Other
	}

	public enum ReportState
	{
		isCreating,
		isCreated,
		isLoading,
		isLoaded,
		isIdle
	}

	public enum ReportStyle
	{
		None,
		Summary,
		GroupItemsOnly,
		GroupItemsAndObjects,
		MaterialItemsOnly,
		MaterialItemsAndObjects,
		Workbook
	}
}
