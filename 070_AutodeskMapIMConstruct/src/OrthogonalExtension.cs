using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// OrthogonalExtension provides create and modify methods for an orthogonal extension.
    /// </summary>
    public class OrthogonalExtension : OrthogonalDimension
    {
        /// <summary>
        /// Orthogonal extension construction constructor.
        /// </summary>
        /// <param name="dimFC">dimension feature class.</param>
        public OrthogonalExtension(FeatureClass dimFC)
            : base(dimFC)
        {
        }

        /// <summary>
        /// Gets Abscissa line type.
        /// </summary>
        /// <returns>Abscissa line type.</returns>
        protected override string GetAbscissaLineType()
        {
            // The extension stores its abscissa as a baseline line type, so it is told apart from
            // an ordinary orthogonal abscissa.
            return LINE_TYPE_ORTHOGONAL_ABSCISSA_BASELINE;
        }

        /// <summary>
        /// Gets Abscissa end point type.
        /// </summary>
        /// <returns>Abscissa end point type.</returns>
        protected override string GetAbscissaEndPointType()
        {
            // This end point type replaces the orthogonal abscissa end type. The start point type
            // stays the same as in the base class.
            return "AE_";
        }
    }
}
