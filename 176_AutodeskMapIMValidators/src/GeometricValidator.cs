/*
 * Abstract base for geometric validators; each concrete subclass implements validate for a single
 * feature class and returns its results.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Validators {
    /// <summary>
    /// Базовый класс геометрических валидаторов.
    /// </summary>
    public abstract partial class GeometricValidator : Validator {

        protected void setInvalidGeometry(FeatureClass fc, String tablename) {
        }
        public abstract override ValidationResult[] validate(FeatureClass fc);

    }
}
