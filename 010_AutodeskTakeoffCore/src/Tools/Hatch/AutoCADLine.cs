/*
 * Holds one hatch line's angle, origin, offset and dash pattern. These are readable by anyone but
 * can only be set inside the assembly, and the line can be cloned.
 */
using System;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Tools.Hatch
{
	[Serializable]
	class AutoCADLine : ITakeoffHatchLine, ICloneable
	{
		public AutoCADLine(double angle, double originalX, double originalY, double deltaX, double deltaY, double[] dashes)
		{
			mAngle = angle;
			mOriginalX = originalX;
			mOriginalY = originalY;
			mDeltaX = deltaX;
			mDeltaY = deltaY;
			// The dash array is stored as passed, so the caller and this line share the same
			// array.
			mDashes = dashes;
		}

		public AutoCADLine()
		{
		}

		private double mAngle;
		public double Angle
		{
			get
			{
				return mAngle;
			}
			internal set
			{
				mAngle = value;
			}
		}

		private double mOriginalX;
		public double OriginalX
		{
			get
			{
				return mOriginalX;
			}
			internal set
			{
				mOriginalX = value;
			}

		}

		private double mOriginalY;
		public double OriginalY
		{
			get
			{
				return mOriginalY;
			}
			internal set
			{
				mOriginalY = value;
			}
		}

		private double mDeltaX;
		public double DeltaX
		{
			get
			{
				return mDeltaX;
			}

			internal set
			{
				mDeltaX = value;
			}
		}

		private double mDeltaY;
		public double DeltaY
		{
			get
			{
				return mDeltaY;
			}

			internal set
			{
				mDeltaY = value;
			}
		}

		private double[] mDashes;
		public double[] Dashes
		{
			get
			{
				return mDashes;
			}

			internal set
			{
				mDashes = value;
			}
		}



		#region ICloneable Members

		public object Clone()
		{
			// Clone copies the scalar values and gives the new line its own copy of the dash
			// array, so changing one line's dashes leaves the other's unchanged; null dashes stay
			// null.
			AutoCADLine line = new AutoCADLine(mAngle, mOriginalX, mOriginalY, mDeltaX, mDeltaY, null);
			if (Dashes != null)
			{
				line.Dashes = Dashes.Clone() as double[];
			}
			return line;
		}

		#endregion
	}
}
