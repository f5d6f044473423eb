/*
 * Pairs a non-null feature with the absolute value of its distance and orders such pairs by that
 * value, so sorting an array of them puts the nearest first.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// The absolute distance value from the from point, sortable after its value
	/// </summary>
	internal class DistanceAndFeature : IComparable
    {
        #region Constructor
        internal DistanceAndFeature(double distance, Feature feature)
		{
			if((_feature = feature) == null) 
                throw new ArgumentNullException("feature");
            // Negative input is stored as its absolute value; -2.5 becomes 2.5.
            _distance=Math.Abs(distance);
		}
        #endregion

        #region Public Members

		internal double Distance {get {return _distance;}}

        internal Feature GetFeature()
        {
            return _feature;
        }
        
        #endregion

		#region IComparable methods
		public int CompareTo(object obj)
		{
			// Any instance sorts after null.
			if(obj == null) return 1;	// Pass
			var other = obj as DistanceAndFeature;
			if(other == null) throw new ArgumentException("obj is not the same type as this instance","obj");
			double v = other._distance;
			if(_distance == v)
				return 0;
			// Compares by the sign of the difference; 1.0 against 3.0 gives -1, and a NaN distance
			// on either side gives 1.
			if(_distance - v < 0)
				return -1;
			return 1;
		}
		#endregion
        #region Member Variables
        private double _distance;
        private Feature _feature;
	    #endregion
	
    }
}
