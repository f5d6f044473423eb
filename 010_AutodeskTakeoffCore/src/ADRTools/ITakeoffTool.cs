/*
 * Declares a contract that takes the focused takeoff entity and returns a success flag.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.ADRTools
{
	internal interface ITakeoffTool
	{
		// Methods
		bool SynchronizeToSelection(ITakeoffEntity focusedEntity);
	}
}
