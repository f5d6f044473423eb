using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.UnitSupport
{
    /// <summary>
    /// An orientation as a document shows it: in the document's angle unit, which also fixes the
    /// direction (clockwise or not) of the angle.
    /// </summary>
    [Serializable]
    public struct DocumentOrientation
    {
        private readonly double value;
        private readonly MeasuringUnit unit;

        public DocumentOrientation(double value, MeasuringUnit unit)
        {
            this.value = value;
            this.unit = unit;
        }

        /// <summary>The angle in <see cref="Unit"/>.</summary>
        public double Value
        {
            get { return value; }
        }

        /// <summary>The angle unit of the document.</summary>
        public MeasuringUnit Unit
        {
            get { return unit; }
        }

        /// <summary>
        /// The orientation in the angle unit of the document of <paramref name="connection"/>.
        /// </summary>
        public static DocumentOrientation FromMathOrientation([NotNull] TBConnection connection, MathOrientation mathOrientation)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            MeasuringUnit documentUnit = connection.GetUnit(MeasuringUnitType.Angle);
            return new DocumentOrientation(Conversion.FromUnitToUnit(mathOrientation.Value, MathOrientation.MeasuringUnit, documentUnit), documentUnit);
        }

        /// <summary>The same orientation in radians, counterclockwise from the x axis.</summary>
        public MathOrientation ToMathOrientation()
        {
            return new MathOrientation(Conversion.FromUnitToUnit(value, unit, MathOrientation.MeasuringUnit));
        }
    }
}
