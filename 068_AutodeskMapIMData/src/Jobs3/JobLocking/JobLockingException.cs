/*
 * Database exception for failures while writing or releasing a job lock, carrying the message and
 * the cause, with a serialization constructor.
 */
namespace Autodesk.Map.IM.Data.Jobs3.JobLocking
{
    using System;
    using System.Runtime.Serialization;

    using JetBrains.Annotations;
    using Autodesk.Map.IM.Exception.DbException;
    
    using Properties;

    public class JobLockingException : DatabaseException
    {
        public JobLockingException([NotNull] string message, [CanBeNull] Exception innerException)
            : base(message, innerException, null)
        {
        }

        public JobLockingException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
