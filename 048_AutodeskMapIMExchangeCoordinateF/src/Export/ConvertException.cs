namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export {
    #region Using Directives

    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception;

    #endregion

    /// <summary>
    /// Exceptions in the convert class
    /// </summary>
    [Serializable]
    public class ConvertException : IndustryModelException {
        #region Constructors and Destructors



        /// <summary>
        /// Initializes a new instance of the <see cref="ConvertException"/> class.
        /// </summary>
        /// <param name="errorMessage">
        /// The error message.
        /// </param>
        internal ConvertException(string errorMessage) : base(errorMessage) {
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ConvertException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected ConvertException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion
    }
}
