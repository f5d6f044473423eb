/*
 * Gives a point's coordinates an Interpretation value and carries it through cloning, equality and
 * hashing, so points with equal coordinates but different interpretations differ. Each constructor
 * chains to the four-argument one, with z defaulting to 0.0 and the interpretation to Straight.
 */
namespace Autodesk.Map.IM.Graphic
{
    using System;

    using JetBrains.Annotations;

    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{X}/{Y}/{Z}, {Interpretation}")]
    public sealed class LinePoint : Point, IEquatable<LinePoint>
    {
        private Interpretations _interpretation;

        public LinePoint()
            : this(0.0, 0.0, 0.0, Interpretations.Straight)
        {
        }

        public LinePoint(double x, double y)
            : this(x, y, 0.0, Interpretations.Straight)
        {
        }

        public LinePoint(double x, double y, double z)
            : this(x, y, z, Interpretations.Straight)
        {
        }

        public LinePoint(double x, double y, Interpretations interpretation)
            : this(x, y, 0.0, interpretation)
        {
        }

        public LinePoint(double x, double y, double z, Interpretations interpretation)
            : base(x, y, z)
        {
            _interpretation = interpretation;
        }

        [NotNull]
        public override object Clone()
        {
            // Copies the coordinates and interpretation, so the clone compares equal under Equals.
            return new LinePoint(X, Y, Z, Interpretation);
        }

        /// <summary>
        /// Serialized as an XML attribute of the point element.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public Interpretations Interpretation
        {
            get { return _interpretation; }
            set { _interpretation = value; }
        }

        #region IEquatable<LinePoint> Members

        public override bool Equals(object obj)
        {
            var other = obj as LinePoint;
            // An object that is not a LinePoint becomes null here and goes to the typed overload.
            return Equals(other);
        }

        public bool Equals(LinePoint lp)
        {
            return base.Equals((Point)lp) && Interpretation == lp.Interpretation;
        }

        public override int GetHashCode()
        {
            // XOR keeps equal points hashing alike, since both parts match.
            return base.GetHashCode() ^ Interpretation.GetHashCode();
        }

        #endregion
    }
}
