namespace Autodesk.Map.IM.Validators
{
    using System;
    using Autodesk.Map.IM.Data;

    /// <summary>
    /// A general error result based on the <see cref="Validator">Validator</see> classes.
    /// </summary>
    public class ValidationGeometryResultJobEnabled : ValidationResult
    {
       
        /// <summary>
        /// The version of jobId
        /// </summary>
        private readonly long _jobVersion;

        /// <summary>
        /// The id of the job in which the error geometry was found
        /// </summary>
        private readonly long _jobId;

        /// <summary>
        /// Init a new instance of validationGeometryResult
        /// </summary>
        /// <param name="fc">Feature Class</param>
        /// <param name="FID">unique internal id of the geometry</param>
        /// <param name="tableID">id of the table of feature class</param>
        /// <param name="errorMessage">description of the error</param>
        /// <param name="type">option between 4 options</param>
        /// <param name="sequenceNumber">to manage big amount of data</param>
        /// <param name="jobVersion">version of the job where the error geometry was found</param>
        /// <param name="jobId">Id of the job where the error geometry was found</param>
        public ValidationGeometryResultJobEnabled(FeatureClass fc, long FID, long tableID, 
            String errorMessage, ValidatorType type, long sequenceNumber, long jobVersion, long jobId)
            : base(fc, FID, tableID,errorMessage,sequenceNumber, type)
        {
            // These two values come from the job_version and job_id columns of the result table
            // when read by SpatialValidator.
            this._jobVersion = jobVersion;
            this._jobId = jobId;


        }

      

        /// <summary>
        /// Property of the jobId
        /// </summary>
        public long JobId
        {
            // Identifies the job in which the error geometry was found.
            get
            {
                return this._jobId;
            }
        }


        /// <summary>
        /// Property of the jobVersion of the Id of the job 
        /// in where the error geometry was found
        /// </summary>
        public long JobVersion
        {
            get
            {
                return this._jobVersion;
            }
        }



       
    }
}
