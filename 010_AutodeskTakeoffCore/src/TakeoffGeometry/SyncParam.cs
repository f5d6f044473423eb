/*
 * Sync actions: the negative values run from Update at -1 down to UnDefined at -4, and Create,
 * Modify and Delete take 0 to 2.
 */
using System.Xml.Serialization;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Core.ADRTools;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core.TakeoffGeometry
{
	internal enum SyncParam
	{
		UnDefined = -4,
		DoNothing = -3,
		Remove = -2,
		Update = -1,
		Create = 0,
		Modify = 1,
		Delete = 2
	}
}
