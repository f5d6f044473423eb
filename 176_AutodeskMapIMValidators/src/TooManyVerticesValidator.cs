using System;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Validators.DAL;
using Autodesk.Map.IM.Validators.Properties;

namespace Autodesk.Map.IM.Validators
{
    /// <summary>
    /// Validates each geometry object of a feature class for too many coordinates/points/vertices.
    /// </summary>
    public class TooManyVerticesValidator : GeometricValidator
    {
        /// <summary>
        /// -1 means no limit was given; validate then uses 4000 vertices.
        /// </summary>
        public TooManyVerticesValidator()
            : this(-1)
        {
        }

        private double amountOfVertices = -1;

        public TooManyVerticesValidator(long amountOfVertices)
        {
            this.amountOfVertices = amountOfVertices;
        }

        /// <summary>
        /// Checks all the geometries of the given feature class, if any geometry has too many coordinates/points/vertices.
        /// </summary>
        /// <returns>
        /// ValidationResult containing all geometries that have too many coordinates/points/vertices.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">fc</exception>
        override public ValidationResult[] validate(FeatureClass fc)
        {
            if (fc == null) throw new ArgumentNullException("fc");
            // The default is stored in the field, so later calls keep 4000 as well.
            if (amountOfVertices < 0)
            {
                amountOfVertices = 4000;
            }
            ValidationResult[] results = new ValidationResult[0];

            // Uses the same exclusions and linear-only rule as the short line section check. Any
            // other class gives an empty array.
            if (!fc.Name.EndsWith("_TSER", StringComparison.Ordinal) &&
                !fc.Name.EndsWith("_XTRA", StringComparison.Ordinal) &&
                !fc.Name.EndsWith("_TSUR", StringComparison.Ordinal))
            {
                if ((fc.Type == FeatureClassType.LineString) || (fc.Type == FeatureClassType.CompoundLineString))
                {
                    IValidators validatorsDAL = ValidatorsFactory.Create(fc.Connection);
                    results = validatorsDAL.ValidateTooManyVertices(fc, amountOfVertices).ToArray();
                }
            }            

            return results;
        }
    }
}
