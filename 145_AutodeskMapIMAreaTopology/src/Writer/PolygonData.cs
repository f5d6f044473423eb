/*
 * Holds the FID, polygon geometry and error-record FID of one surface to be written.
 * CreatePolygonFeature cleans and linearizes the rings and checks how they interact. It then
 * writes either a valid polygon feature, or a polygon feature without geometry plus an error
 * feature that holds the problem geometry and points back to the polygon. Equality and hashing
 * cover all three values.
 */
using System;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.AreaTopology.Writer
{
	/// <summary>
	/// Stores the data for a polygon that is to be created.
	/// </summary>
	public class PolygonData : IEquatable<PolygonData>
	{
		#region Private fields

		private long _fid;
		private Polygon2D _geom;
		private long _fidTser;

		#endregion

		#region Constructors

		internal PolygonData(long fid, Polygon2D geom, long fidTser)
		{
			_fid = fid;
			_geom = geom;
			_fidTser = fidTser;
		}

		#endregion

		#region Accessors

		internal long Fid
		{
			get
			{
				return _fid;
			}
		}

		internal long FidTser
		{
			get
			{
				return _fidTser;
			}
		}

		internal Polygon2D Geometry
		{
			get
			{
				return _geom;
			}
		}

		#endregion

		#region Private methods

		internal Feature CreatePolygonFeature(FeatureClass polygonFeatureClass,
			FeatureClass errorFeatureClass, Autodesk.Map.IM.Data.DAL.FidGetter fidGetter, Tolerance tolerance,
			out Feature errorFeature)
		{
			if (_fid <= 0)
			{
				throw new InvalidOperationException();
			}

			// The cleanup steps use a separate Tolerance created from the same value, while the
			// line segment replacer gets the tolerance passed in.
			Tolerance lineSegTolerance = Tolerance.Create(tolerance.Value);

			Polygon2D geomToBeUsed = _geom;

			PolygonState polygonState = PolygonState.NoErrors;

			if (geomToBeUsed != null)
			{
				LineSegmentReplacer replacer = new LineSegmentReplacer(tolerance);

				Line2D outerRing = geomToBeUsed.OuterRing.GetCleanedUp(lineSegTolerance);
				// If the outer ring cannot be linearized, geomToBeUsed stays the original polygon
				// and the state becomes CrossesSelf, which also skips the ring interaction check
				// below.
				if (replacer.TryLinearizeArcs(ref outerRing))
				{
					outerRing = outerRing.GetCleanedUp(lineSegTolerance);
					geomToBeUsed = new Polygon2D(outerRing);

					// Inner rings are read from the original polygon; a ring whose arcs cannot be
					// linearized is left out of the rebuilt polygon without changing the state.
					for (int i = 0; i < _geom.InnerRingCount; i++)
					{
						Line2D innerRing = _geom.GetInnerRing(i).GetCleanedUp(lineSegTolerance);
						if (replacer.TryLinearizeArcs(ref innerRing))
						{
							innerRing = innerRing.GetCleanedUp(lineSegTolerance);
							geomToBeUsed.AddInnerRing(innerRing);
						}
					}
				}
				else
				{
					polygonState |= PolygonState.CrossesSelf;
				}

				// Interacting rings are first passed to TryResolveInteractingRings, which may
				// replace geomToBeUsed; RingsTouch is set only when that fails.
				if (polygonState == PolygonState.NoErrors && !geomToBeUsed.RingInteractionsOkey(lineSegTolerance))
				{
					// try to eliminate those!
					if (!replacer.TryResolveInteractingRings(ref geomToBeUsed))
					{
						polygonState |= PolygonState.RingsTouch;
					}
				}
			}

			Feature polygonFeature = polygonFeatureClass.CreateFeature(_fid);
			if (_geom != null)
			{
				// The area comes from the original geometry, not the cleaned one; a missing
				// geometry gives 0.0.
				polygonFeature.Attributes["EXACT_AREA"].Value = _geom.CalculateArea();
			}else{
				polygonFeature.Attributes["EXACT_AREA"].Value = 0.0;
			}
			polygonFeature.Attributes["STATE"].Value = (int)polygonState;

			if (polygonState == PolygonState.NoErrors)
			{
				polygonFeature.Geometry = GeomFactory.Default.BuildGeometry(geomToBeUsed);
				errorFeature = null;
			} else {
				polygonFeature.Geometry = null;
				// An existing error FID is reused, while 0 draws a fresh FID from fidGetter;
				// FID_TSUR links the error feature back to this polygon.
				errorFeature = errorFeatureClass.CreateFeature(_fidTser == 0 ? fidGetter.NextFid : _fidTser);
				errorFeature.Geometry = GeomFactory.Default.BuildGeometry(geomToBeUsed);
				errorFeature.Attributes["FID_TSUR"].Value = _fid;
			}
			return polygonFeature;
        }
	    #endregion

        public override bool Equals(object obj)
        {
            var data = obj as PolygonData;

            return this.Equals(data);
        }

        public bool Equals(PolygonData other)
        {
            if (other == null)
            {
                return false;
            }

            return ((this._geom == null) 
                ? other._geom == null 
                : this._geom.Equals(other._geom))
                && (this._fid == other._fid) 
                && (this._fidTser == other._fidTser);
        }

        public override int GetHashCode()
        {
            return (this._geom == null ? 0 : this._geom.GetHashCode())
                   ^ this._fid.GetHashCode()
                   ^ this._fidTser.GetHashCode();
        }
    }
}
