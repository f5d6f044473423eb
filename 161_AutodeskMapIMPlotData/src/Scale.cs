using System;
using System.Globalization;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// A plot scale: <see cref="Numerator"/> paper lengths stand for <see cref="Denominator"/>
    /// model lengths of the same unit (1:500 is numerator 1, denominator 500). The default value
    /// has neither part set and is invalid.
    /// </summary>
    public struct Scale : IEquatable<Scale>
    {
        private readonly double numerator;
        private readonly double denominator;

        /// <exception cref="ArgumentException">A part is not a finite number.</exception>
        public Scale(double numerator, double denominator)
        {
            if (double.IsNaN(numerator) || double.IsInfinity(numerator))
                throw new ArgumentException("The numerator is not a finite number", nameof(numerator));
            if (double.IsNaN(denominator) || double.IsInfinity(denominator))
                throw new ArgumentException("The denominator is not a finite number", nameof(denominator));
            this.numerator = numerator;
            this.denominator = denominator;
        }

        public double Numerator => this.numerator;

        public double Denominator => this.denominator;

        public bool IsNumeratorValid => IsPartValid(this.numerator);

        public bool IsDenominatorValid => IsPartValid(this.denominator);

        public bool IsScaleValid => this.IsNumeratorValid && this.IsDenominatorValid;

        /// <summary>The denominator of the same scale with numerator 1 (2:1000 gives 500); NaN when invalid.</summary>
        public double NormalizedDenominator => this.IsScaleValid ? this.denominator / this.numerator : double.NaN;

        /// <summary>The model length, in <paramref name="modelUnit"/>, that a paper length stands for.</summary>
        public double GetModelLength(double paperLength, MeasuringUnit paperUnit, MeasuringUnit modelUnit)
        {
            return Conversion.FromUnitToUnit(paperLength, paperUnit, modelUnit) * this.NormalizedDenominator;
        }

        /// <summary>The paper length, in <paramref name="paperUnit"/>, that a model length takes.</summary>
        public double GetPaperLength(double modelLength, MeasuringUnit modelUnit, MeasuringUnit paperUnit)
        {
            return Conversion.FromUnitToUnit(modelLength, modelUnit, paperUnit) / this.NormalizedDenominator;
        }

        /// <summary>The scale 1:x at which <paramref name="modelLength"/> fills <paramref name="paperLength"/>.</summary>
        public static Scale GetNormalizedScale(double modelLength, MeasuringUnit modelUnit, double paperLength, MeasuringUnit paperUnit)
        {
            return new Scale(1.0, Conversion.FromUnitToUnit(modelLength, modelUnit, paperUnit) / paperLength);
        }

        private static bool IsPartValid(double value)
        {
            return value > 0.0;
        }

        public bool Equals(Scale other)
        {
            if (!this.IsScaleValid || !other.IsScaleValid)
                return this.IsScaleValid == other.IsScaleValid;
            return this.NormalizedDenominator.Equals(other.NormalizedDenominator);
        }

        public override bool Equals(object obj)
        {
            return obj is Scale other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            return this.IsScaleValid ? this.NormalizedDenominator.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}:{1}", this.numerator, this.denominator);
        }
    }
}
