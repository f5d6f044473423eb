using System;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// A custom plot scale item, that can be used inside the plot input wizard to display scale definition items
    /// </summary>
    internal class PlotScaleDefItem : IEquatable<Plot.Data.IPlotScaleDef>
    {
        /// <summary>
        /// Never checked for null, so ToString, GetHashCode and Equals require a non-null
        /// definition.
        /// </summary>
        private readonly Data.IPlotScaleDef plotScale;
        private readonly IFormatProvider formatProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlotScaleDefItem"/> class.
        /// </summary>
        /// <param name="plotScaleDef">The plot scale definition.</param>
        /// <param name="defaultFormatProvider">Provides format information used to display the scale item's properties.</param>
        internal PlotScaleDefItem(Data.IPlotScaleDef plotScaleDef, IFormatProvider defaultFormatProvider)
        {
            this.plotScale = plotScaleDef;
            this.formatProvider = defaultFormatProvider;
        }

        /// <summary>
        /// Gets the scale definition, wrapped by this instance.
        /// </summary>
        /// <value>The scale definition.</value>
        public IPlotScaleDef ScaleDefinition
        {
            get { return plotScale; }
        }

        /// <summary>
        /// Returns the scale as a string.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // The provider controls culture-specific number formatting such as the decimal
            // separator. Without one, the current culture applies.
            if (formatProvider != null)
            {
                return plotScale.Scale.NormalizedDenominator.ToString(formatProvider);
            }
            else
            {
                return plotScale.Scale.NormalizedDenominator.ToString();
            }
        }

        #region Implementation of IEquatable<IPlotScaleDef>

        /// <summary>
        /// Gets a hashcode to be used to store <see cref="PlotScaleDefItem"/> instances in a hash table.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash comes from the wrapped definition, matching Equals, which compares against
            // IPlotScaleDef values.
            return plotScale.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="System.Object"/>.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="System.Object"/> is equal to the current <see cref="System.Object"/>; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Only an IPlotScaleDef can compare equal. Any other object becomes null and gives
            // false.
            return Equals(obj as IPlotScaleDef);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotScaleDef"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotScaleDef"/>, that is to be tested for being equal to this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotScaleDef"/> instance is considered equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(Data.IPlotScaleDef other)
        {
            // Equality is delegated to the wrapped definition's IEquatable implementation. The
            // cast throws InvalidCastException if the definition does not implement it.
            return other != null && ((IEquatable<Data.IPlotScaleDef>)plotScale).Equals(other);
        }

        #endregion
    }
}
