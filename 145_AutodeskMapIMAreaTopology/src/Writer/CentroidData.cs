/*
 * Holds the FID, surface FID and centroid geometry FID of one centroid row to be written, and
 * turns them into a feature of a given centroid feature class. Equality and hashing cover all
 * three values, so instances can be compared or deduplicated in sets.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.AreaTopology.Writer
{
	/// <summary>
	/// Stores the data for a centroid that is to be created.
	/// </summary>
	public class CentroidData : IEquatable<CentroidData>
	{
		#region Private fields

		private long _fid;
		private long _fidTsur;
		private long _fidCentroid;

		#endregion

		#region Constructors

		/// <summary>
		/// The fidGeom argument is stored as the centroid FID that ends up in the FID_CENTROID
		/// attribute.
		/// </summary>
		internal CentroidData(long fid, long fidTsur, long fidGeom)
		{
			_fid = fid;
			_fidTsur = fidTsur;
			_fidCentroid = fidGeom;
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

		internal long FidCentroid
		{
			get
			{
				return _fidCentroid;
			}
		}

		internal long FidTsur
		{
			get
			{
				return _fidTsur;
			}
		}

		#endregion

		#region Private methods

		internal Feature CreateCentroidFeature(FeatureClass centroidFeatureClass)
		{
			// A FID of zero or below means none was assigned, so no feature can be created from
			// this data.
			if (_fid <= 0)
			{
				throw new InvalidOperationException();
			}

			Feature centroidFeature = centroidFeatureClass.CreateFeature(_fid);

			centroidFeature.Attributes["FID_CENTROID"].Value = _fidCentroid;
			// A surface FID of 0 means no surface and is written as a database null rather than 0.
			centroidFeature.Attributes["FID_TSUR"].Value =
				_fidTsur == 0 ? null : (object)_fidTsur;

			return centroidFeature;
		}
	    #endregion

		public override bool Equals(object obj)
		{
			var data = obj as CentroidData;

			return Equals(data);
		}

		public bool Equals(CentroidData other)
		{
			if (other == null)
			{
				return false;
			}

            return this._fidTsur == other._fidTsur
                && this._fidCentroid == other._fidCentroid
                && this._fid == other._fid;
        }

		public override int GetHashCode()
		{
            return _fid.GetHashCode() ^
			       _fidCentroid.GetHashCode() ^
			       _fidTsur.GetHashCode();
		}
	}
}
