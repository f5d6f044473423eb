/*
 * Represents a feature locked under a job topic, identified by feature class and feature id, with
 * the Feature object assigned later. Unlock hands this instance back to its job topic for release.
 */
namespace Autodesk.Map.IM.Data.Jobs3
{
    using System;
    using Properties;

    public class LockedFeature
    {
        private readonly Job job;
        private readonly JobTopic jobTopic;
        private readonly long fid;

        private FeatureClass fc;
        /// <summary>
        /// Stays null until the internal setter assigns it.
        /// </summary>
        private Feature feature;

        internal LockedFeature(Job job, JobTopic jobTopic, FeatureClass fc, long fid)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            if (jobTopic == null)
            {
                throw new ArgumentNullException("jobTopic");
            }
            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }
            this.job = job;
            this.jobTopic = jobTopic;
            this.fc = fc;
            this.fid = fid;
        }

        public JobTopic JobTopic
        {
            get { return jobTopic; }
        }

        public long Fid
        {
            get { return fid; }
        }

        public Feature Feature
        {
            get { return feature; }
            internal set
            {
                // Rejects a feature whose FID or feature class id differs from the ones given at
                // construction; a null value throws on the property access.
                if ((value.FID != fid) || (value.FeatureClass.ID != FeatureClass.ID))
                {
                    throw new InvalidOperationException(Resources.FeatureDoesNotMatch);
                }
                feature = value;
            }
        }

        public FeatureClass FeatureClass
        {
            get { return fc; }
        }

        public void Unlock()
        {
            jobTopic.UnlockFeatures(new[] { this });
        }
    }
}
