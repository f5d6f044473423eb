/*
 * Defines the exceptions raised by the logical topology code, plus a small comparable record of a
 * locked link. Every exception except the obsolete one derives from IndustryModelException. Each
 * has an internal constructor that builds its message from a resource string, sometimes formatted
 * with a name or id, and a serialization constructor that passes straight to the base.
 * LinkNotAllowedException and LinksLockedException override FixedResponse to return RetryAllow.
 * DbWriterException exposes its inner exception through InnerExceptionsToTest.
 * LinksLockedException holds its own copy of the LockedLink values it was given.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.LogicalTopology.Properties;

namespace Autodesk.Map.IM.LogicalTopology
{
    [Serializable]
    public class TopologyAlreadyExistsException : IndustryModelException
    {
        /// <summary>
        /// The topology name is passed to the base with the resource text rather than formatted
        /// here, so the base decides how the two combine.
        /// </summary>
        internal TopologyAlreadyExistsException(string topologyName)
            : base(Resources.TopologyExists, topologyName)
        { }

        protected TopologyAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class InvalidTopologyDefinitionException : IndustryModelException
    {
        internal InvalidTopologyDefinitionException()
            : base(Resources.TopologyDefinitionInvalid)
        { }

        protected InvalidTopologyDefinitionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class FeatureClassAlreadyExistsException : IndustryModelException
    {
        internal FeatureClassAlreadyExistsException(string fcName)
            : base(Resources.FeatureClassAlreadyExists, fcName)
        { }

        protected FeatureClassAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class FeatureRuleLoadException : IndustryModelException
    {
        internal FeatureRuleLoadException()
            : base(Resources.UnableToLoadFeatureRules)
        { }

        protected FeatureRuleLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class LinkNotAllowedException : IndustryModelException
    {
        /// <summary>
        /// A null endpoint does not throw; its caption is replaced by an empty string, so the
        /// message is still formatted with both placeholders filled.
        /// </summary>
        internal LinkNotAllowedException(TopologyFcSplit from, TopologyFcSplit to)
            : base(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.LinkNotAllowed, 
                (from == null ? string.Empty : from.Caption), (to == null ? string.Empty : to.Caption)))
        { }

        protected LinkNotAllowedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
        
        /// <summary>
        /// RetryAllow is a fixed answer for this exception, whatever the message or inner exception
        /// holds.
        /// </summary>
        protected override Response? FixedResponse
        {
            get
            {
                return Response.RetryAllow;
            }
        }
    }

    [Serializable]
    public class NotExactlyOneJobFeatureException : IndustryModelException
    {
        /// <summary>
        /// The job version is formatted with the current culture, so the digits appear in the
        /// user's number format.
        /// </summary>
        internal NotExactlyOneJobFeatureException(long jobVersion)
            : base(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.NotExactlyOneFeatureWithJobVersion, jobVersion))
        { }

        protected NotExactlyOneJobFeatureException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class InvalidInMemoryDbStateException : IndustryModelException
    {
        internal InvalidInMemoryDbStateException()
            : base(Resources.InvalidInMemDbState)
        { }

        protected InvalidInMemoryDbStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// The attribute's second argument is true, so any code that names this type fails to compile;
    /// callers must use the base type in Autodesk.Map.IM.Exception.
    /// </summary>
    [Serializable]
    [Obsolete("Use Autodesk.Map.IM.Exception.BackgroundThreadException instead.", true)]
    public class BackgroundThreadException : Autodesk.Map.IM.Exception.BackgroundThreadException
    {
        internal BackgroundThreadException(System.Exception ex)
            : base(Resources.ExceptionInBackgroundThread, ex)
        { }

        protected BackgroundThreadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class JobStatesNotSupportedException : IndustryModelException
    {
        internal JobStatesNotSupportedException()
            : base(Resources.JobStatesNotSupported)
        { }

        protected JobStatesNotSupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class JobInconsistentException : IndustryModelException
    {
        /// <summary>
        /// The job id is formatted into the resource text with the current culture.
        /// </summary>
        internal JobInconsistentException(long jobId)
            : base(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.JobInconsitent, jobId))
        { }
        protected JobInconsistentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class MutualDependingJobsException : IndustryModelException
    {
        internal MutualDependingJobsException()
            : base(Resources.MutualDependingJobs)
        { }
        protected MutualDependingJobsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    public class DbWriterException : IndustryModelException
    {
        /// <summary>
        /// The message takes the topology's Name, so topology must not be null, or the call fails
        /// before the base constructor runs.
        /// </summary>
        internal DbWriterException(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology, System.Exception innerException)
            : base(string.Format(Resources.UnableToUpdateTopology, topology.Name), innerException)
        { }

        protected DbWriterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Returns a one-element array holding the single inner exception given at construction,
        /// even when that inner exception is null.
        /// </summary>
        protected override System.Exception[] InnerExceptionsToTest
        {
            get
            {
                return new[] { InnerException };
            }
        }
    }

    [Serializable]
    public class UninitializedTopologyException : IndustryModelException
    {
        /// <summary>
        /// The message is built from topology.Name, so a null topology cannot be passed.
        /// </summary>
        internal UninitializedTopologyException(Topology topology)
            : base(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ExceptionTextUninitializedTopology, topology.Name))
        { }

        private UninitializedTopologyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
                base(info, context) { }
    }

    [Serializable]
    public class LinksLockedException : IndustryModelException
    {
        /// <summary>
        /// Private copy of the caller's collection, so later changes to the caller's collection do
        /// not change what the exception reports.
        /// </summary>
        private System.Collections.Generic.List<LockedLink> lockedLinks;

        /// <summary>
        /// Needs a non-null collection with at least one entry. A null collection throws
        /// ArgumentNullException and an empty one throws InvalidOperationException, so every
        /// constructed instance lists one or more locked links.
        /// </summary>
        internal LinksLockedException(System.Collections.Generic.ICollection<LockedLink> lockedLinks)
                : base(Resources.ExceptionTextLinksLocked)
        {
            if (lockedLinks == null)
            {
                throw new ArgumentNullException("lockedLinks");
            }
            if (lockedLinks.Count == 0)
            {
                throw new System.InvalidOperationException();
            }

            // The list is built from the collection in its enumeration order and keeps duplicates.
            this.lockedLinks = new System.Collections.Generic.List<LockedLink>(lockedLinks);
        }

        protected LinksLockedException(SerializationInfo info, StreamingContext context)
                : base(info, context)
        { }

        /// <summary>
        /// Returns the internal list itself as an IList, so callers can read and also modify the
        /// stored entries.
        /// </summary>
        public System.Collections.Generic.IList<LockedLink> LockedLinks
        {
            get
            {
                return lockedLinks;
            }
        }

        /// <summary>
        /// Gives the same fixed RetryAllow answer as LinkNotAllowedException.
        /// </summary>
        protected override Response? FixedResponse
        {
            get
            {
                return Response.RetryAllow;
            }
        }
    }

    /// <summary>
    /// Immutable record of one locked link: its feature id, the job that holds the lock, and that
    /// job's operation. It is created only inside this assembly.
    /// </summary>
    public class LockedLink : System.IComparable<LockedLink>
    {
        internal LockedLink(long fid, long jobId, JobOperation jobOperation)
        {
            this.fid = fid;
            this.jobId = jobId;
            this.jobOperation = jobOperation;
        }

        public long Fid
        {
            get { return fid; }
        }

        public long JobId
        {
            get { return jobId; }
        }

        public JobOperation JobOperation
        {
            get { return jobOperation; }
        }

        /// <summary>
        /// Sorts by JobId first, then by JobOperation, then by Fid. For example, (job 5, same
        /// operation, fid 10) against (job 5, same operation, fid 3) compares the fids and returns
        /// a positive value, so fid 3 comes first.
        /// </summary>
        public int CompareTo(LockedLink other)
        {
            // Returning -1 for a null argument places every real entry before null when sorting.
            if (other == null)
            {
                return -1;
            }
            int res = JobId.CompareTo(other.JobId);
            if (res == 0)
            {
                // JobOperation is compared through its own CompareTo, so its ordering decides ties
                // between entries of the same job.
                res = JobOperation.CompareTo(other.JobOperation);
                if (res == 0)
                {
                    res = Fid.CompareTo(other.Fid);
                }
            }
            return res;
        }

        private long fid;
        private long jobId;
        private JobOperation jobOperation;
    }
}
