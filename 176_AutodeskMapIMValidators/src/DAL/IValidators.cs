/*
 * Contract for database-specific geometry checks on a feature class, each returning a non-null
 * collection of ValidationResult entries. ValidatorsFactory registers an implementation of it on a
 * connection according to the database type.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Validators.DAL
{
    public interface IValidators : IDbSpecificType
    {
        [NotNull]
        ICollection<ValidationResult> ValidateNullGeometry([NotNull] FeatureClass featureClass, params NullGeomValidator.nullvalidate[] arguments);
        [NotNull]
        ICollection<ValidationResult> ValidateSpatial([NotNull] FeatureClass featureClass);
        [NotNull]
        ICollection<ValidationResult> ValidateSpatialAllJob([NotNull] FeatureClass featureClass);
        [NotNull]
        ICollection<ValidationResult> ValidateGeometryType([NotNull] FeatureClass featureClass);
        [NotNull]
        ICollection<ValidationResult> ValidateTooManyVertices([NotNull] FeatureClass featureClass, double amountOfVertices);
        [NotNull]
        ICollection<ValidationResult> ValidateRedundancy([NotNull] FeatureClass featureClass, bool isLine);
    }
}
