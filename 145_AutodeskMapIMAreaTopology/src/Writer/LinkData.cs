/*
 * Carries everything needed to write one topology link: its FID, the FID of its edge geometry, the
 * four neighbouring link IDs, the faces on either side and an island FID. CreateLinkFeature copies
 * these into a new feature of the given link class. It writes 0 as a database null in every
 * optional column and marks island faces with a negative face ID. Equality compares all eleven
 * values and the hash XORs their hashes, so two instances count as equal only when every field
 * matches.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.AreaTopology.Writer
{
	/// <summary>
	/// Stores the data for an edge that is to be created.
	/// </summary>
	public class LinkData : IEquatable<LinkData>
	{
		#region Private fields

		/// <summary>
		/// FID of the link feature to create; CreateLinkFeature rejects zero or negative values.
		/// </summary>
		private long _fid;

		private long _fidGeom;

		/// <summary>
		/// Neighbour link IDs; 0 stands for no neighbour and becomes null in the written feature.
		/// </summary>
		private long _nextLeftLinkID;
		private long _previousLeftLinkID;

		private long _nextRightLinkID;
		private long _previousRightLinkID;

		/// <summary>
		/// Face FIDs are kept unsigned here, with a separate flag telling whether the face is an
		/// island; the sign is applied only when the feature is written.
		/// </summary>
		private long _leftFaceFid;
		private bool _leftFaceIsIsland;

		private long _rightFaceFid;
		private bool _rightFaceIsIsland;

		/// <summary>
		/// Written as FID_TISL; 0 means no island.
		/// </summary>
		private long _fidTisl;

		#endregion

		#region Constructors

		/// <summary>
		/// Arguments are stored unchanged; no values are checked until CreateLinkFeature checks the
		/// FID.
		/// </summary>
		internal LinkData(long fid, long fidGeom, long nextLeftLinkID, long previousLeftLinkID, long nextRightLinkID, long previousRightLinkID,
			long leftFaceFid, bool leftFaceIsIsland, long rightFaceFid, bool rightFaceIsIsland, long fidTisl)
		{
			_fid = fid;
			_fidGeom = fidGeom;
			_nextLeftLinkID = nextLeftLinkID;
			_previousLeftLinkID = previousLeftLinkID;
			_nextRightLinkID = nextRightLinkID;
			_previousRightLinkID = previousRightLinkID;
			_leftFaceFid = leftFaceFid;
			_leftFaceIsIsland = leftFaceIsIsland;
			_rightFaceFid = rightFaceFid;
			_rightFaceIsIsland = rightFaceIsIsland;
			_fidTisl = fidTisl;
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

		internal long FidGeom
		{
			get
			{
				return _fidGeom;
			}
		}

		internal long NextLeftID
		{
			get
			{
				return _nextLeftLinkID;
			}
		}

		internal long PreviousLeftID
		{
			get
			{
				return _previousLeftLinkID;
			}
		}

		internal long NextRightID
		{
			get
			{
				return _nextRightLinkID;
			}
		}

		internal long PreviousRightID
		{
			get
			{
				return _previousRightLinkID;
			}
		}

		internal long LeftFaceFid
		{
			get
			{
				return _leftFaceFid;
			}
		}

		internal bool LeftFaceIsIsland
		{
			get
			{
				return _leftFaceIsIsland;
			}
		}

		internal long RightFaceFid
		{
			get
			{
				return _rightFaceFid;
			}
		}

		internal bool RightFaceIsIsland
		{
			get
			{
				return _rightFaceIsIsland;
			}
		}

		internal long FidTisl
		{
			get
			{
				return _fidTisl;
			}
		}

		#endregion

		#region Private methods

		internal Feature CreateLinkFeature(FeatureClass linkFeatureClass)
		{
			if (_fid <= 0)
			{
				throw new InvalidOperationException();
			}

			// FID_EDGE is always written, even when the edge geometry FID is 0.
			Feature linkFeature = linkFeatureClass.CreateFeature(_fid);
			linkFeature.Attributes["FID_EDGE"].Value = _fidGeom;
			// Attribute mapping: next-left goes to ECONN, previous-left to SCONN, next-right to
			// ECREV and previous-right to SCREV.
			if (_nextLeftLinkID != 0)
			{
				linkFeature.Attributes["ECONN"].Value = _nextLeftLinkID;
			} else {
				linkFeature.Attributes["ECONN"].Value = null;
			}
			if (_previousLeftLinkID != 0)
			{
				linkFeature.Attributes["SCONN"].Value = _previousLeftLinkID;
			} else {
				linkFeature.Attributes["SCONN"].Value = null;
			}
			if (_nextRightLinkID != 0)
			{
				linkFeature.Attributes["ECREV"].Value = _nextRightLinkID;
			} else {
				linkFeature.Attributes["ECREV"].Value = null;
			}
			if (_previousRightLinkID != 0)
			{
				linkFeature.Attributes["SCREV"].Value = _previousRightLinkID;
			} else {
				linkFeature.Attributes["SCREV"].Value = null;
			}
			// EAREA takes the left face and SAREA the right face. For example, a left face 42
			// flagged as an island is stored as -42, while the same face without the flag is
			// stored as 42.
			if (_leftFaceFid != 0)
			{
				linkFeature.Attributes["EAREA"].Value =
					_leftFaceIsIsland ?
					-_leftFaceFid :
					_leftFaceFid;
			} else {
				linkFeature.Attributes["EAREA"].Value = null;
			}
			if (_rightFaceFid != 0)
			{
				linkFeature.Attributes["SAREA"].Value =
					_rightFaceIsIsland ?
					-_rightFaceFid :
					_rightFaceFid;
			} else {
				linkFeature.Attributes["SAREA"].Value = null;
			}
			if (_fidTisl != 0)
			{
				linkFeature.Attributes["FID_TISL"].Value = _fidTisl;
			} else {
				linkFeature.Attributes["FID_TISL"].Value = null;
			}
			return linkFeature;
		}

		#endregion

		public override bool Equals(object obj)
		{
			var data = obj as LinkData;

			return this.Equals(data);
		}

		public bool Equals(LinkData other)
		{
		    if (other == null)
		    {
		       return false;
		    }
            // Compares every field, including both island flags, so links that differ only in a
            // face's island flag are not equal.
            return (this.Fid == other.Fid) &&
                   (this.FidGeom == other.FidGeom) &&
                   (this.NextLeftID == other.NextLeftID) &&
                   (this.PreviousLeftID == other.PreviousLeftID) &&
                   (this.NextRightID == other.NextRightID) &&
                   (this.PreviousRightID == other.PreviousRightID) &&
                   (this.LeftFaceFid == other.LeftFaceFid) &&
                   (this.LeftFaceIsIsland == other.LeftFaceIsIsland) &&
                   (this.RightFaceFid == other.RightFaceFid) &&
                   (this.RightFaceIsIsland == other.RightFaceIsIsland) &&
                   (this.FidTisl == other.FidTisl);
        }

        public override int GetHashCode()
        {
            return this.Fid.GetHashCode() ^
                   this.FidGeom.GetHashCode() ^
                   this.NextLeftID.GetHashCode() ^
                   this.PreviousLeftID.GetHashCode() ^
                   this.NextRightID.GetHashCode() ^
                   this.PreviousRightID.GetHashCode() ^
                   this.LeftFaceFid.GetHashCode() ^
                   this.LeftFaceIsIsland.GetHashCode() ^
                   this.RightFaceFid.GetHashCode() ^
                   this.RightFaceIsIsland.GetHashCode() ^
                   this.FidTisl.GetHashCode();       
        }
    }
}
