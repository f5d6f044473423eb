using System;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    public partial class Feature
    {
        /// <summary>
        /// Caches the feature's operation in the current job for the lifetime of this instance.
        /// Feature.JobInfo creates one per feature and reuses it.
        /// </summary>
        public class JobFeatureInfo
        {
            /// <summary>
            /// Associated <see cref="TBConnection"/>
            /// </summary>
            [NotNull]
            private readonly TBConnection _tbConnection;
            /// <summary>
            /// Associated <see cref="Feature"/>
            /// </summary>
            [NotNull]
            private readonly Feature _feature;

            /// <summary>
            /// The <see cref="Feature"/>'s <see cref="JobInfoOperation"/>
            /// </summary>
            private JobInfoOperation _jobInfoOperation;
            /// <summary>
            /// <see cref="bool">true</see> if <see cref="_jobInfoOperation"/> has been read in from the database
            /// </summary>
            private bool _jobInfoOperationRead;

            /// <summary>
            /// Creates a new <see cref="JobFeatureInfo"/>
            /// </summary>
            internal JobFeatureInfo([NotNull] Feature feature, [NotNull] TBConnection tbConnection)
            {
                if (feature == null)
                    throw new ArgumentNullException("feature");
                if (tbConnection == null)
                    throw new ArgumentNullException("tbConnection");

                _tbConnection = tbConnection;
                _feature = feature;
            }

            /// <summary>
            /// The <see cref="JobInfoOperation"/>
            /// </summary>
            /// <returns> <see cref="JobInfoOperation"/> the <see cref="Feature"/> has in the current <see cref="Job"/>, or <see cref="JobInfoOperation.NotInDB"/> if there is not <see cref="Job"/> selected, or the <see cref="Feature"/> does not belong to the selected <see cref="Job"/>. </returns>
            public JobInfoOperation GetOperation()
            {
                // The operation is read from the database once per instance. A later job switch or
                // edit is not seen through this object.
                if (!_jobInfoOperationRead)
                {
                    _jobInfoOperation = Jobs3.JobSupport.GetJobOperationOfFeature(_feature,_tbConnection);
                    // A separate flag is needed because Untouched is 0, the field's default, so
                    // the value alone cannot show whether a read has happened.
                    _jobInfoOperationRead = true;
                }

                return _jobInfoOperation;
            }

            /// <summary>
            /// Information about the <see cref="Feature"/> for the current <see cref="Job"/>.
            /// </summary>
            public enum JobInfoOperation : long
            {
                /// <summary>
                ///  The <see cref="Feature"/> is neither <see cref="Inserted"/>, <see cref="Updated"/> or <see cref="Deleted"/> for the current <see cref="Job"/>
                /// </summary>
                [LRKeyDescription("JobOperationUntouched")]
                Untouched = 0L,

                /// <summary>
                ///  The <see cref="Feature"/> has been <see cref="Inserted"/> for the current <see cref="Job"/>.
                /// </summary>
                [LRKeyDescription("JobOperationInserted")]
                Inserted = 1L,

                /// <summary>
                ///  The <see cref="Feature"/> has been <see cref="Updated"/> for the current <see cref="Job"/>.
                /// </summary>
                [LRKeyDescription("JobOperationUpdated")]
                Updated = 2L,

                /// <summary>
                ///  The <see cref="Feature"/> has been <see cref="Deleted"/> for the current <see cref="Job"/>.
                /// </summary>
                [LRKeyDescription("JobOperationDeleted")]
                Deleted = 3L,

                /// <summary>
                ///  The <see cref="Feature"/> does not belong to the current <see cref="Job"/> or no <see cref="Job"/> is currently selected
                /// </summary>
                [LRKeyDescription("JobOperationNotInDB")]
                NotInDB = long.MaxValue,
            }

        }
    }
}
