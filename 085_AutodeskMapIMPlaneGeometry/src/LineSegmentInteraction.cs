using System;

namespace Autodesk.Map.IM.PlaneGeometry
{
	/// <summary>
	/// Represents interactions (intersection/overlap)
	/// of two <see cref="LineSegment2D"/>-Objects.
	/// Based -- logically -- on a tower design.
	/// <para></para>
	/// </summary>
	[Serializable]
	public sealed class LineSegmentInteraction
	{
		/// <summary>
		/// Shared empty result, so callers that find nothing avoid allocating a new array each
		/// time.
		/// </summary>
		internal static readonly LineSegmentInteraction[] NO_INTERACTIONS = new LineSegmentInteraction[] { };

		private readonly Interaction _type;

		private readonly Point2D _location;

		private LineSegment2D _firstSegment;

		private LineSegment2D _secondSegment;

		public LineSegmentInteraction(Interaction type, Point2D location, LineSegment2D firstSegment, LineSegment2D secondSegment)
		{
			_type = type;
			_location = location;
			_firstSegment = firstSegment;
			_secondSegment = secondSegment;
		}

		/// <summary>
		/// Interaction type, i.e. intersection or overlap.
		/// </summary>
		public Interaction Type
		{
			get { return _type; }
		}

		/// <summary>
		/// Location of the interaction.
		/// </summary>
		public Point2D Location
		{
			get { return _location; }
		}

		/// <summary>
		/// First <see cref="LineSegment2D"/> for the interaction.
		/// </summary>
		public LineSegment2D FirstSegment
		{
			get { return _firstSegment; }
			// The segments are mutable while type and location are not, so changing them also
			// changes the hash code.
			set { _firstSegment = value; }
		}

		/// <summary>
		/// Second <see cref="LineSegment2D"/> for the interaction.
		/// </summary>
		public LineSegment2D SecondSegment
		{
			get { return _secondSegment; }
			set { _secondSegment = value; }
		}

		public override bool Equals(object obj)
		{
			var other = obj as LineSegmentInteraction;
			// Null and objects of other types are never equal.
			return other != null && Equals(other);
		}

		public bool Equals(LineSegmentInteraction other)
		{
			// Location is compared exactly, without tolerance.
			if (_type != other._type || !_location.Equals(other._location))
				return false;
			if (_firstSegment.Equals(other._firstSegment) && _secondSegment.Equals(other._secondSegment))
				return true;
			// Only an overlap is symmetric, so for it the two segments may appear in either order.
			if (_type == Interaction.Touch && _firstSegment.Equals(other._secondSegment) && _secondSegment.Equals(other._firstSegment))
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// XOR makes the hash independent of segment order, which keeps equal swapped overlaps
			// on the same hash.
			return _type.GetHashCode() ^ _location.GetHashCode() ^ _firstSegment.GetHashCode() ^ _secondSegment.GetHashCode();
		}
	}
}
