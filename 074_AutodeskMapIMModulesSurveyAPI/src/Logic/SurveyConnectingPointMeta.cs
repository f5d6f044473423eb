using System;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    /// <summary>
    /// Identifies a Survey Connecting Point and holds metadata info
    /// </summary>
    public class SurveyConnectingPointMeta
    {
        /// <summary>
        /// The point is required and must be non-null; the properties read straight from it.
        /// </summary>
        private readonly SurveyFieldPoint fieldPoint;
        /// <summary>
        /// Fixed when the object is created; it is not looked up again when read.
        /// </summary>
        private readonly bool isFieldCodeValid;

        /// <summary>
        /// Internal, so only this assembly creates these objects, for example while searching
        /// connecting points.
        /// </summary>
        internal SurveyConnectingPointMeta(SurveyFieldPoint fieldPoint, bool isFieldCodeValid)
        {
            if (fieldPoint == null)
            {
                throw new ArgumentNullException("fieldPoint");
            }
            this.fieldPoint = fieldPoint;
            this.isFieldCodeValid = isFieldCodeValid;
        }

        /// <summary>
        /// Gets the FID of the field point.
        /// </summary>
        public long FieldPointFID
        {
            get { return fieldPoint.FID; }
        }

        /// <summary>
        /// Gets the connecting point identifier as read from survey field file.
        /// </summary>
        public string Identifier
        {
            get { return fieldPoint.Identifier; }
        }

        /// <summary>
        /// Gets the field code as read from survey field file.
        /// </summary>
        public string FieldCode
        {
            get { return fieldPoint.FieldCode; }
        }

        /// <summary>
        /// Gets a value indicating whether the field code is known by the survey field code repository.
        /// </summary>
        public bool IsFieldCodeValid
        {
            get { return isFieldCodeValid; }
        }
    }
}
