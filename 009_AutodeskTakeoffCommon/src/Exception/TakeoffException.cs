/*
 * Defines the exception hierarchy for takeoff code, with TakeoffException as the shared root so a
 * single catch can take any of them. DataCorruptException is an abstract middle layer with two
 * concrete kinds: one for corrupt data read from a file and one for the entity data layer. Every
 * type only forwards its message, inner exception or serialization data to its base and adds no
 * state of its own. Catch handlers should list the more specific types before their bases, or the
 * base handler takes them first.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.Takeoff.Common.Exception
{
    /// <summary>
    /// Runtime serialization needs both this attribute and the protected (SerializationInfo,
    /// StreamingContext) constructor on each class, so a new subclass must supply both.
    /// </summary>
    [Serializable]
    public class TakeoffException : System.Exception
    {
        public TakeoffException()
        {
        }

        public TakeoffException(string errMsg)
            : base(errMsg)
        {
        }

        public TakeoffException(string errMsg, System.Exception innerException)
            : base(errMsg, innerException)
        {
        }

        /// <summary>
        /// Subclasses chain their own serialization constructors to this one, which restores the
        /// standard fields such as message and inner exception.
        /// </summary>
        protected TakeoffException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidConversionTakeoffException : TakeoffException
    {
        public InvalidConversionTakeoffException()
        {
        }
        public InvalidConversionTakeoffException(string errMsg)
            : base(errMsg)
        {
        }

        protected InvalidConversionTakeoffException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public InvalidConversionTakeoffException(string errMsg, System.Exception innerException)
            : base(errMsg, innerException)
        {
        }
    }

    /// <summary>
    /// Because it is abstract with only protected constructors, code throws one of the concrete
    /// subclasses, while a catch on this type handles both kinds of corruption.
    /// </summary>
    [Serializable]
    public abstract class DataCorruptException : TakeoffException
    {
        protected DataCorruptException()
        {
        }
        protected DataCorruptException(string errMsg)
            : base(errMsg)
        {
        }

        protected DataCorruptException(string errMsg, System.Exception innerException)
            : base(errMsg, innerException)
        {
        }

        protected DataCorruptException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class FileReadDataCorruptException : DataCorruptException
    {
        public FileReadDataCorruptException()
        {
        }
        public FileReadDataCorruptException(string errMsg)
            : base(errMsg)
        {
        }

        public FileReadDataCorruptException(string errMsg, System.Exception innerException)
            : base(errMsg, innerException)
        {
        }

        protected FileReadDataCorruptException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class EntityDataLayerCorruptException : DataCorruptException
    {
        public EntityDataLayerCorruptException()
        {
        }
        public EntityDataLayerCorruptException(string errMsg)
            : base(errMsg)
        {
        }

        public EntityDataLayerCorruptException(string errMsg, System.Exception innerException)
            : base(errMsg, innerException)
        {
        }

        protected EntityDataLayerCorruptException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
