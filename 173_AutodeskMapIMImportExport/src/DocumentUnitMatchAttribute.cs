using System;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// Adding this to a class makes it checking for the presence of an specific unit in the document
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DocumentUnitMatchAttribute : PrerequisiteAttribute
    {
        /// <summary>
        /// Each attribute instance checks one measuring type; several can be placed on one class
        /// because AllowMultiple is true.
        /// </summary>
        private MeasuringUnitType measuringType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="measuringType">The measuring type.</param>
        public DocumentUnitMatchAttribute(MeasuringUnitType measuringType)
        {
            this.measuringType = measuringType;
        }

        /// <summary>
        /// Gets the measuring type.
        /// </summary>
        /// <value>The measuring type.</value>
        public MeasuringUnitType MeasuringType
        {
            get
            {
                return measuringType;
            }
        }
    }
}
