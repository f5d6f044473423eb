using System;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Thrown if a coordinate system is locked to be disposed.
    /// </summary>
    [Serializable]
    public class DisposeLockedException : CoordinateSystemException
    {
        /// <summary>Initializes a new instance of the <see cref="DisposeLockedException">DisposeLockedException</see> class.</summary>
        public DisposeLockedException()
            : base()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="DisposeLockedException">DisposeLockedException</see> class.</summary>
        /// <param name="message">A message that describes the error.</param>
        public DisposeLockedException(string message)
            : base(message)
        {
        }
    }
}
