/*
 * Checks that geometries match the geometry type of their feature class by delegating to the
 * data-access validators created for the class's connection. It throws for null classes and guest
 * connections, and returns an empty array for class types that are not checked.
 */
using System;
using Autodesk.Map.IM.Data;

using Autodesk.Map.IM.Validators.DAL;

using System.Linq;

namespace Autodesk.Map.IM.Validators
{
    public class GeometryTypeValidator : GeometricValidator
    {
        public GeometryTypeValidator() : base() { }

        public override ValidationResult[] validate(FeatureClass fc)
        {
            if(fc==null)
                throw new ArgumentNullException("fc");
            // A guest connection throws here instead of returning an empty result.
            if(fc.Connection.IsGuestUser)
                throw new InvalidOperationException("Spatial validation may not be executed on guest users.");
            bool performGeometryTypeValidator = PerformGeometryTypeValidator(fc);
            if (performGeometryTypeValidator)
            {
                IValidators validators = ValidatorsFactory.Create(fc.Connection);
                return validators.ValidateGeometryType(fc).ToArray();
            }
            return new ValidationResult[0];
        }


        /// <summary>
        /// Attribute and collection classes are never checked; for them an empty
        /// result is returned.
        /// </summary>
        private bool PerformGeometryTypeValidator(FeatureClass featureClass)
        {
            return featureClass.Type != FeatureClassType.Attribute && featureClass.Type != FeatureClassType.Collection;
        }
    }
}
