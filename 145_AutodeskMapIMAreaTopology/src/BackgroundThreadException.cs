using System;

namespace Autodesk.Map.IM.AreaTopology
{
    /// <summary>
	/// Used when an exception was encountered in background thread. This is a wrapper for the given inner exception package.
	/// </summary>
    [System.Serializable]
    [Obsolete("Use Autodesk.Map.IM.Exception.BackgroundThreadException instead.", true)]
    public class BackgroundThreadException : Exception.BackgroundThreadException
    {
        /// <summary>
        /// The obsolete attribute has error set to true, so any code that references this type
        /// fails to compile. It is kept only for deserialization.
        /// </summary>
        internal BackgroundThreadException(System.Exception ex)
            : base(Properties.Resources.ExceptionInBackgroundThread, ex)
        { }

        /// <summary>
        /// Supports exception serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected BackgroundThreadException(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
