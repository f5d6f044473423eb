/*
 * Bit flags that can be combined with |; for example, Geometry with Single gives 1 + 8 = 9.
 */
using System;

using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
	[Flags]
	internal enum SelectedTypes
	{
		None = 0,
		Geometry = 1,
		TakeoffInstance = 2,
		TakeoffObject = 4,
		Single = 8,
		Multiple = 16
	}
}
