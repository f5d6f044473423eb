using System;
using System.Security;
using System.Security.Permissions;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if the unit information for a measuring unit type does not match between
    /// the source and the target document
    /// </summary>
    [Serializable()]
    public class UnitMismatchException : DocumentSettingException
    {
        private MeasuringUnitType measuringUnitType;

        /// <summary>
        /// Don't use - call <see cref="UnitMismatchException(MeasuringUnitType)"/> instead
        /// </summary>
        [Obsolete("Don't use - call UnitMismatchException(MeasuringUnitType) instead", true)]
        public UnitMismatchException() { }

        /// <summary>
        /// Constructs an instance of <see cref="UnitMismatchException"/> class
        /// </summary>
        /// <param name="measuringUnitType">Measuring unit for which unit information mismatch was found</param>
        public UnitMismatchException(MeasuringUnitType measuringUnitType)
            : base()
        {
            // base() passes no message, so Message is whatever the base supplies. The handler
            // builds its text from the caption of this unit type.
            this.measuringUnitType = measuringUnitType;
        }

        /// <summary>
        /// Gets the measuring unit type for which a unit information mismatch was found
        /// </summary>
        public MeasuringUnitType SourceUnitType
        {
            get
            {
                return measuringUnitType;
            }
        }
    }
}
