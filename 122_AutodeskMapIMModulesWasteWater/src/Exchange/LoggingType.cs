/*
 * Defines three logging severities, numbered zero to two.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
	public enum LoggingType
	{
		Info = 0,
		Warning = 1,
		Error = 2
	}
}
