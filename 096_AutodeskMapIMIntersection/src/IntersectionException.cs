using Autodesk.Map.IM.Exception;

using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Intersection
{
    using Properties;

    /// <summary>
    /// Intersection Exception
    /// </summary>
    [Serializable]
    public abstract class IntersectionException : IndustryModelException
    {
        /// <summary>
        /// IntersectionException basic constructor
        /// </summary>
        protected IntersectionException()
            : base()
        {
            // intentionally left empty
        }
        
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="message">The message string describing the exception.</param>
        /// <param name="innerException">The inner exception that caused this exception.</param>
        protected IntersectionException(string message, System.Exception innerException) : base(message, innerException)
        {
            // intentionally left empty
        }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="info">The object holding the data.</param>
        /// <param name="context">Serialization context.</param>
        protected IntersectionException(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
            // intentionally left empty
        }

        /// <summary>
        /// A fixed response, FixedResponse overrides the configurable response, Response. 
        /// This property is protected, only accessible by the behaviour.
        /// </summary>
        protected override Response? FixedResponse => Response.ShowMessageBox; // this version of 077 has no warning response; a shown message without abort is the nearest
    }

    /// <summary>
    /// Intersection Create Feature Leda Exception
    /// </summary>
    internal class IntersectionCreateLedaException : IntersectionException
    {
        /// <summary>
        /// IntersectionCreateLedaException constructor
        /// </summary>
        /// <param name="ledaMessage">ledaMessage</param>
        /// <param name="ledaInnerExc">ledaInnerExc</param>
        public IntersectionCreateLedaException(string ledaMessage, System.Exception ledaInnerExc)
            : base(ledaMessage, ledaInnerExc)
        {
            // intentionally left empty
        }
        
        /// <summary>
        /// IntersectionCreateLedaException constructor by parameters
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        protected IntersectionCreateLedaException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // intentionally left empty
        }
    }

    /// <summary>
    /// Intersection Leda Intersect Exception
    /// </summary>
    internal class IntersectionLedaIntersectException : IntersectionException
    {
        /// <summary>
        /// IntersectionLedaIntersectException constructor
        /// </summary>
        /// <param name="ledaMessage">ledaMessage</param>
        /// <param name="ledaInnerException">ledaInnerException</param>
        public IntersectionLedaIntersectException(string ledaMessage, System.Exception ledaInnerException)
            : base(ledaMessage, ledaInnerException)
        {
            // intentionally left empty
        }

        /// <summary>
        /// IntersectionLedaIntersectException constructor by parameters
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        protected IntersectionLedaIntersectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // intentionally left empty
        }
    }

    /// <summary>
    /// Intersection Insert Result Exception
    /// </summary>
    internal class IntersectionInsertException : IntersectionException
    {
        /// <summary>
        /// IntersectionInsertException constructor
        /// </summary>
        /// <param name="innerException">innerException</param>
        public IntersectionInsertException(System.Exception innerException)
            : base(Resources.errorInsertResult, innerException)
        {
            // intentionally left empty
        }
        
        /// <summary>
        /// IntersectionInsertException second constructor
        /// </summary>
        /// <param name="innerException">innerException</param>
        /// <param name="additionalErrorMessage">additionalErrorMessage</param>
        public IntersectionInsertException(string additionalErrorMessage, System.Exception innerException)
            : base(Resources.errorInsertResult + additionalErrorMessage, innerException)
        {
            // intentionally left empty
        }
        /// <summary>
        /// IntersectionInsertException constructor by parameters
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        protected IntersectionInsertException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // intentionally left empty
        }
    }

    /// <summary>
    /// PrimaryFeatureUpdateException
    /// </summary>
    internal class PrimaryFeatureUpdateException : IntersectionException
    {
        /// <summary>
        /// PrimaryFeatureUpdateException constructor
        /// </summary>
        /// <param name="innerException">innerException</param>
        public PrimaryFeatureUpdateException(System.Exception innerException)
            : base(Resources.ErrorUpdatePrimFeature, innerException)
        {
            // intentionally left empty
        }

        /// <summary>
        /// PrimaryFeatureUpdateException second constructor
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        protected PrimaryFeatureUpdateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // intentionally left empty
        }
    }

    /// <summary>
    /// SecondaryFeatureUpdateException
    /// </summary>
    internal class SecondaryFeatureUpdateException : IntersectionException
    {
        /// <summary>
        /// SecondaryFeatureUpdateException constructor
        /// </summary>
        /// <param name="innerException">innerException</param>
        public SecondaryFeatureUpdateException(System.Exception innerException)
            : base(Resources.ErrorUpdateSecFeature, innerException)
        {
            // intentionally left empty
        }

        /// <summary>
        /// SecondaryFeatureUpdateException second constructor
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        protected SecondaryFeatureUpdateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // intentionally left empty
        }
    }
}
