using System;
using Autodesk.Map.IM.Data;

using Autodesk.Map.IM.Validators.DAL;
using System.Linq;

namespace Autodesk.Map.IM.Validators
{
    /// <summary>
    /// Finds duplicate points. Collection and view classes are skipped, and so are
    /// classes whose name ends in _TSER, _TSUR or _XTRA; the name test is case-sensitive.
    /// </summary>
    class RedundancyValidator : GeometricValidator
    {
        public override ValidationResult[] validate(FeatureClass fc)
        {
            if (fc == null)
                throw new ArgumentNullException("fc"); ;
            ValidationResult[] valresult = new ValidationResult[0];
            if (fc.Type != FeatureClassType.Collection
                && !fc.Name.EndsWith("_TSER",StringComparison.Ordinal) && !fc.Name.EndsWith("_TSUR", StringComparison.Ordinal)
                 && !fc.Name.EndsWith("_XTRA", StringComparison.Ordinal) && fc.Type != FeatureClassType.View) //prüfen ob es sich um eine Linie,Punkt,Polygon oder GeometricNetwork handelt
            {
                IValidators validators = ValidatorsFactory.Create(fc.Connection);
                // Simple point, line and polygon classes pass false; every other class
                // type that reaches here passes true.
                if (fc.Type == FeatureClassType.Point || fc.Type == FeatureClassType.LineString
                    || fc.Type == FeatureClassType.Polygon)
                {
                    return validators.ValidateRedundancy(fc, false).ToArray();
                }
                return validators.ValidateRedundancy(fc, true).ToArray();
            }
            return valresult;
        }

    }
}
