using System.Runtime.InteropServices;

namespace Autodesk.MisaLor.Studio.Load
{
	/// <summary>
	/// A drawing unit as the loader's native code keeps it: the metric flag in the byte at offset 0
	/// and the factor, in inches or centimetres, in the double at offset 8 (see GetInsUnit).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct unitType
	{
		internal bool isMetric;
		internal double factor;
	}
}
