/*
 * Defines three validation results that report which features failed. Each passes its feature ids
 * and a validation target to ValidationException: the table name for an invalid feature class, an
 * undefined target for missing features, and the attribute for a missing value. Each also keeps
 * the ids in its own settable property.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Tools.Validation;
using Autodesk.Map.IM.Update.DataModels.LRS;

namespace Autodesk.Map.IM.LRS.DataModel
{
    public class InvalidFeatureClassException : ValidationException
    {
        /// <summary>
        /// Set from the same sequence given to the base constructor. Later assignments do not
        /// change what the base received.
        /// </summary>
        public IEnumerable<long> FIDs { get; set; }

        public InvalidFeatureClassException(string message, IEnumerable<long> fids)
            : base(message, fids, ValidationTarget.TableName)
        {
            FIDs = fids;
        }
    }

    public class FeaturesNotFoundException : ValidationException
    {
        /// <summary>
        /// Holds the ids of features that could not be found, as passed to the constructor.
        /// </summary>
        public IEnumerable<long> MissingFIDs { get; set; }

        public FeaturesNotFoundException(string message, IEnumerable<long> missingFIDs)
            : base(message, missingFIDs, ValidationTarget.Undefined)
        {
            MissingFIDs = missingFIDs;
        }
    }

    public class MissingValueException : ValidationException
    {
        /// <summary>
        /// Names the attribute whose value is missing. The base receives only the feature ids and
        /// the Attribute target, not this name.
        /// </summary>
        public string AttributeName { get; set; }
        public IEnumerable<long> FeatureIDs { get; set; }

        public MissingValueException(string message, string attributeName, IEnumerable<long> featureIDs)
            : base(message, featureIDs, ValidationTarget.Attribute)
        {
            AttributeName = attributeName;
            FeatureIDs = featureIDs;
        }
    }
}
