/*
 * Three print sources, Report, Workbook and Others, valued 0 to 2.
 */
namespace Autodesk.Takeoff.Core.Reports
{
	public enum PrintSource
	{
		Report,
		Workbook,
		Others
	}
}
