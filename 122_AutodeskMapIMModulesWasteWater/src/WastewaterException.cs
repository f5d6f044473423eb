using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    /// <summary>
    /// Represents errors that occur in WasteWater-related classes.
    /// </summary>
    [System.Serializable]
    public abstract class WastewaterException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WastewaterException"/> class.
        /// </summary>
        protected WastewaterException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WastewaterException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        protected WastewaterException(
            [NotNull] string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WastewaterException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        protected WastewaterException(
            [NotNull] string message,
            [CanBeNull] System.Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WastewaterException"/> class with serialized data. 
        /// </summary>
        protected WastewaterException(
            [NotNull] System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
