namespace Autodesk.Map.IM.Validators
{
    using System;
    using Autodesk.Map.IM.Data;

    /// <summary>
    /// A general error result based on the <see cref="Validator">Validator</see> classes.
    /// </summary>
    public class ValidationResult
    {
        private readonly long _FID;
        private readonly long _tableID;
        private readonly string _errorMessage;
        private readonly long _sequenceNumber;
        /// <summary> Feature class. </summary>
        private readonly FeatureClass _featureClass;
        /// <summary> The context represented as ValidatorType. </summary>
        private readonly ValidatorType _type;
        /// <summary> Tolerance. </summary>
        private readonly double _tolerance;
        /// <summary> The feature, may be null. </summary>
        private Feature _feature;

        /// <summary>
        /// Init a new instance.
        /// </summary>
        /// <param name="fc">A feature class.</param>
        /// <param name="FID">A feature internal identifier.</param>
        /// <param name="tableID">A database table identifier.</param>
        /// <param name="errorMessage">An error message to display.</param>
        /// <param name="sequenceNumber">Is required forbulk exectution saving.</param>
        /// <param name="type">A context type.</param>
        public ValidationResult(FeatureClass fc, long FID, long tableID, String errorMessage, long sequenceNumber, ValidatorType type)
        {
            this._FID = FID;
            this._tableID = tableID;
            this._errorMessage = errorMessage;
            this._sequenceNumber = sequenceNumber;
            this._featureClass = fc;
            this._type = type;
            // This reads fc.SDOTolerance, so fc must not be null even though ToString allows a
            // null feature class.
            this._tolerance = fc.SDOTolerance;
        }

        /// <summary>
        /// Init a new instance.
        /// </summary>
        /// <param name="fc">A feature class.</param>
        /// <param name="FID">A feature internal identifier.</param>
        /// <param name="tableID">A database table identifier.</param>
        /// <param name="errorMessage">An error message to display.</param>
        /// <param name="sequenceNumber">Is required forbulk exectution saving.</param>
        /// <param name="type">A context type.</param>
        /// <param name="tolerance">A tolerance in which the validation was performed.</param>
        public ValidationResult(FeatureClass fc, long FID, long tableID, String errorMessage, long sequenceNumber, ValidatorType type, double tolerance)
            : this(fc, FID, tableID, errorMessage, sequenceNumber, type)
        {
            // Replaces the feature class tolerance with the one actually used by the validation.
            this._tolerance = tolerance;
        }

        /// <summary>
        /// Returns the feature class of the feature.
        /// </summary>
        public FeatureClass FeatureClass
        {
            get
            {
                return this._featureClass;
            }
        }

        /// <summary>
        /// Returns the internal Feature ID (FID).
        /// </summary>
        public long FID
        {
            get
            {
                return this._FID;
            }
        }

        /// <summary>
        /// Returns the feature loaded from the database.
        /// The geometry of the feature is not loaded.
        /// </summary>
        public Feature Feature
        {
            get
            {
                // The feature is loaded on first access and cached, so later reads do not see
                // changes made in the database afterwards.
                if (this._feature == null)
                {
                    // Needs a feature class; each first access costs one database query.
                    this._feature = this._featureClass.GetFeature(this.FID, true, true);
                }
                return this._feature;
            }
        }

        /// <summary>
        /// Returns the table ID.
        /// </summary>
        public long TableID
        {
            get
            {
                return this._tableID;
            }
        }

        /// <summary>
        /// Returns the sequence number.
        /// </summary>
        public long SequenceNumber
        {
            get
            {
                return this._sequenceNumber;
            }
        }

        /// <summary>
        /// Returns the error message of the validation.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this._errorMessage;
            }
        }

        /// <summary>
        /// Returns the context as a <see cref="ValidatorType"/>.
        /// </summary>
        public ValidatorType ValidatorType
        {
            get
            {
                return this._type;
            }
        }

        /// <summary>
        /// Returns the tolerance in which the validation was performed.
        /// </summary>
        public double Tolerance
        {
            get
            {
                return this._tolerance;
            }
        }

        /// <summary>
        /// Returns error information.
        /// </summary>
        /// <returns>A string detailing the error.</returns>
        public override String ToString()
        {
            return "err:" + this._errorMessage +
                " fid:" + this._FID.ToString() +
                " tableid:" + this._tableID.ToString() +
                ((this._featureClass != null) ? " fclass:" + this._featureClass.ToString() : "");
        }
    }
}
