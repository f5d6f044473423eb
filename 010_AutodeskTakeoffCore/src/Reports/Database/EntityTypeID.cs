/*
 * Entity kinds with explicit values 0 to 6, where Unknown is 0.
 */
using System;

namespace Autodesk.Takeoff.Core.Reports.Database
{
	internal enum EntityTypeID
	{
		Unknown = 0,
		Group = 1,
		Item = 2,
		Assembly = 3,
		Component = 4,
		Object = 5,
		Root = 6
	}
}
