/*
 * Looks for missing geometry parts in a feature class by passing the chosen nullvalidate flags to
 * the data-access validators created for the class's connection.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Validators.DAL;

using System.Linq;

namespace Autodesk.Map.IM.Validators
{
    public class NullGeomValidator : GeometricValidator
    {
        private NullGeomValidator.nullvalidate[] args;

        /// <summary>
        /// Without arguments, only geom and gtype are checked.
        /// </summary>
        public NullGeomValidator() : this(nullvalidate.geom, nullvalidate.gtype) { }

        public NullGeomValidator(params nullvalidate[] arguments)
            : base()
        {
            // The array is stored as passed, without copying.
            args = arguments;
        }

        public override ValidationResult[] validate(FeatureClass fc)
        {
            if (fc == null)
                throw new ArgumentNullException("fc");
            IValidators validators = ValidatorsFactory.Create(fc.Connection);
            return validators.ValidateNullGeometry(fc,args).ToArray();
        }

        public enum nullvalidate
        {
            gtype,
            srid,
            ordinates,
            eleminfo,
            point,
            pointX,
            pointY,
            geom
        }
    }
}
