/*
 * Records one feature touched by a job: the feature's ID, its feature class, the owning job and
 * the kind of operation, plus optionally the loaded Feature object. The fid-based constructor runs
 * the checks and stores the values. The Feature-based constructor chains to it with the feature's
 * own ID and class, then keeps the object itself. Derived types may later replace that object
 * through the protected field or the internal setter.
 */
using System;

namespace Autodesk.Map.IM.Data.Jobs3
{
    public class JobChangedFeature
    {
        private Job                 _job;
        private JobOperation        _jobOperation;
        private long                fid;
        private FeatureClass     featureClass;
        protected Feature        myFeature;

        internal JobChangedFeature(Feature feature, Job job, long jobOperation)
            : this(feature.FID, feature.FeatureClass, job, jobOperation)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            myFeature = feature;
        }

        internal JobChangedFeature(long fid, FeatureClass fc, Job job, long jobOperation)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            // The long is cast to the enum and checked against its declared members, so a value
            // with no named JobOperation member is rejected before any field is set.
            if (!Enum.IsDefined(JobOperation.GetType(), (JobOperation)jobOperation))
            {
                throw new ArgumentException("jobOperation's value is not valid.", "jobOperation");
            }
            _job = job;
            _jobOperation   = (JobOperation)jobOperation;
            this.fid                = fid;
            featureClass         = fc;
        }

        public long FID
        {
            get
            {
                return fid;
            }
        }


        public Feature Feature
        {
            get
            {
                return myFeature;
            }
            internal set
            {
                myFeature = value;
            }
        }

        public FeatureClass FeatureClass
        {
            get
            {
                return featureClass;
            }
        }

        public Job Job
        {
            get
            {
                return _job;
            }
        }

        public JobOperation JobOperation
        {
            get { return _jobOperation; }
        }
    }
}
