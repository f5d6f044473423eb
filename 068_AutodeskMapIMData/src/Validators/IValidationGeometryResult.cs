using System.Collections.Generic;

namespace Autodesk.Map.IM.Data.Validators
{
    /// <summary>
    /// A geometry error found by a validator.
    /// </summary>
    /// <seealso href="IGeometryValidator.html#RuleDescriptions">List of built-in validation rules</seealso>
    public class ValidationGeometryResult
    {
        /// <summary>
        /// The result is immutable once built. All values are stored exactly as given.
        /// </summary>
        private long _FID;
        private long _tableID;
        private string _errorMessage;
        /// <summary>
        /// The sequence number orders the errors. Uniqueness is not enforced.
        /// </summary>
        private long _sequenceNumber;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="FID">Feature id to which this geometry belong to.</param>
        /// <param name="tableID">TBRS_TABLE ID to which this geometry belong to.</param>
        /// <param name="errorMessage">Describes the kind of geometry error found.</param>
        /// <param name="sequenceNumber">Order number of the error.</param>
        public ValidationGeometryResult(long FID, long tableID, string errorMessage, long sequenceNumber)
        {
            // The error message is not checked and may be null.
            _FID = FID;
            _errorMessage = errorMessage;
            _tableID = tableID;
            _sequenceNumber = sequenceNumber;
        }

        /// <summary>
        /// Gets the feature id to which this geometry belong to.
        /// </summary>
        public long FID
        {
            get
            {
                return _FID;
            }
        }

        /// <summary>
        /// Gets the TBRS_TABLE id to which this geometry belong to.
        /// </summary>
        public long TableID
        {
            get { return _tableID; }
        }

        /// <summary>
        /// Gets the order number of the error.
        /// </summary>
        public long SequenceNumber
        {
            get { return _sequenceNumber; }
        }

        /// <summary>
        /// Gets a description of the kind of geometry error found.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
        }
    }

    /// <summary>
    /// A geometry error found by a validator.
    /// </summary>
    /// <seealso href="IGeometryValidator.html#RuleDescriptions">List of built-in validation rules</seealso>
    public class ValidationGeometryResultJobEnabled : ValidationGeometryResult
    {
        /// <summary>
        /// The job ID and job version extend the base result, and the two together identify the job
        /// context of the error.
        /// </summary>
        private long _jobVersion;
        private long _jobId;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="FID">Feature id to which this geometry belong to.</param>
        /// <param name="tableID">TBRS_TABLE ID to which this geometry belong to.</param>
        /// <param name="errorMessage">Describes the kind of geometry error found.</param>
        /// <param name="sequenceNumber">Order number of the error.</param>
        /// <param name="jobVersion">The version of the job in which the geometry error is found in.</param>
        /// <param name="jobId">The id of the job in which the geometry error is found in.</param>
        public ValidationGeometryResultJobEnabled(long FID, long tableID, string errorMessage, long sequenceNumber, long jobVersion, long jobId)
            : base(FID, tableID, errorMessage, sequenceNumber)
        {
            // Job values are stored unchecked, just like the base fields.
            _jobVersion = jobVersion;
            _jobId = jobId;
        }

        /// <summary>
        /// The id of the job in which the geometry error is found in.
        /// </summary>
        public long JobId
        {
            get { return _jobId; }
        }

        /// <summary>
        /// Gets the version of the job in which the geometry error is found in.
        /// </summary>
        public long JobVersion
        {
            get { return _jobVersion; }
        }
    }
}
