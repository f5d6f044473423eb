using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;


namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Represents a vertex of a <see cref="LineString"/> or <see cref="Ring"/>.
	/// </summary>
	/// <remarks>
	/// <para>To ensure that <see cref="Arc"/>s are read correctly from a database prior to version 4.2.0,
	/// the first and the last vertices are additionally provided with this class.</para>
	/// </remarks>
	public class Vertex : Point
	{
		private int _type;
		private int _gtype;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Vertex()
		{
			// A value of -1 marks "no geometry type", which IsFirstVertex reads as "not the first
			// vertex".
			_gtype= -1;
		}   

		/// <summary>
		///  Returns the vertex type (= interpretation).
		/// </summary>
		/// <seealso cref="GeometryType"/>
		public int VertexType
		{
			get { return _type; }
			set { _type=value; }
		}

		/// <summary>
		///  Returns the geometry type.
		/// </summary>
		public int GeometryType
		{
			get { return _gtype; }
			set { _gtype=value; }
		}

		/// <summary>
		/// Returns true if this is the first vertex of a linestring or ring.
		/// </summary>
		public bool  IsFirstVertex 
		{
			// Any geometry type other than -1, including 0, marks this vertex as first.
			get {return ! (_gtype==-1);
			}
		}

		private static void SetInterpretation(Polygon polygon)
		{
			SetInterpretation((LineString) polygon);
			for (int i = 0; i < polygon.HolesCount; i++)
			{
				Polygon hole = polygon.GetHoleAt(i);
				SetInterpretation(hole);
			}
		}

		private static void SetInterpretation(LineString line)
		{
			// The loop stops two vertices before the end, because an arc needs a start, an inner
			// and an end vertex.
			for (int i = 0; i < line.Count - 2; i++)
			{
				if (line[i].Interpretation == Interpretations.ArcBegin)
				{
					// A NewArc two positions later starts a chained arc, so the current vertex is
					// skipped. At the last possible start (i + 3 == Count) the arc is always
					// closed.
					if (i + 3 != line.Count && line[i + 2].Interpretation == Interpretations.ArcBegin)
						continue;

					if (line[i + 1].Interpretation != Interpretations.ArcMidpoint)
					{
						throw new InvalidGeometryException();
					}

					// The third vertex is marked as the arc end. i++ then makes the loop's own
					// increment land on that end vertex, where the next arc may start.
					line[i + 2].Interpretation = Interpretations.ArcEnd;
					i++;
				}
			}
		}
	}
}
