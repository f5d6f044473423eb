/*
 * Holds a rectangle's minimum and maximum X and Y as four doubles, each readable and writable
 * through its own property.
 */
namespace Autodesk.MisaLor.Studio.Fdo
{
	/// <summary>
	/// Summary description for Envelope.
	/// </summary>
	public class Envelope
	{
		protected double	minX;
		protected double	minY;
		protected double	maxX;
		protected double	maxY;

		/// <summary>
		/// All four bounds start at zero, and the setters check nothing, so MinX may end up greater
		/// than MaxX.
		/// </summary>
		public Envelope()
		{
			maxY = 0;
			maxX = 0;
			minY = 0;
			minX = 0;
		}
		public double MinX { get {return minX;} set {minX = value;} }
		public double MinY { get {return minY;} set {minY = value;} }
		public double MaxX { get {return maxX;} set {maxX = value;} }
		public double MaxY { get {return maxY;} set {maxY = value;} }	
	}
}
