/*
 * Holds the FID, polygon geometry and edge FID of one island to be written, and builds the
 * matching feature of a given island feature class. Equality and hashing compare all three values,
 * and a null geometry equals only another null geometry.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.AreaTopology.Writer
{
	/// <summary>
	/// Stores the data for an island that is to be created.
	/// </summary>
	public class IslandData : IEquatable<IslandData>
	{
		#region Private fields

		private long _fid;
		private Polygon2D _geom;
		private long _fidEdge;

		#endregion

		#region Constructors

		internal IslandData(long fid, Polygon2D geom, long fidEdge)
		{
			_fid = fid;
			_geom = geom;
			_fidEdge = fidEdge;
		}

		#endregion

		#region Public properties

		internal long Fid
		{
			get
			{
				return _fid;
			}
		}

		internal Polygon2D Geometry
		{
			get
			{
				return _geom;
			}
		}

		internal long FidEdge
		{
			get
			{
				return _fidEdge;
			}
		}

		#endregion

		#region Private methods

		internal Feature CreateIslandFeature(FeatureClass islandFeatureClass, Tolerance tolerance)
		{
			// Without a positive FID no island feature can be created, so the call fails before
			// touching the class.
			if (_fid <= 0)
			{
				throw new InvalidOperationException();
			}

			Feature islandFeature = islandFeatureClass.CreateFeature(_fid);
			if (_geom != null)
			{
				// GEOM receives a point built from the start of the outer ring, while RING holds
				// the full polygon. With a null geometry, both attributes and EXACT_AREA below are
				// left unset.
				islandFeature.Attributes["GEOM"].Value = GeomFactory.Default.BuildGeometry(_geom.OuterRing.Start);
				islandFeature.Attributes["RING"].Value = GeomFactory.Default.BuildGeometry(_geom);
            }

			islandFeature.GeometryRead = true;
			islandFeature.Attributes["FID_EDGE"].Value = FidEdge;
			if (_geom != null)
			{
				// The loop area of the outer ring is negated, so a ring whose CalculateLoopArea
				// comes back negative is stored as a positive area; inner rings do not contribute.
				islandFeature.Attributes["EXACT_AREA"].Value = -_geom.OuterRing.CalculateLoopArea();
			}
			// Islands are marked error-free here; this method does not validate the geometry.
			islandFeature.Attributes["STATE"].Value = (int)PolygonState.NoErrors;

			return islandFeature;
		}

        #endregion

        public override bool Equals(object obj)
        {
            var data = obj as IslandData;

            return this.Equals(data);
        }

        public bool Equals(IslandData other)
        {
            if (other == null)
            {
                return false;
            }

            return ((this._geom == null) ? other._geom == null : this._geom.Equals(other._geom)) &&
                   (this._fidEdge == other.FidEdge) &&
                   (this._fid == other._fid);
        }

        public override int GetHashCode()
        {
            return this._fid.GetHashCode() ^
                   (this._geom == null ? 0 : this._geom.GetHashCode()) ^
                   this._fidEdge.GetHashCode();        
        }
    }
}
