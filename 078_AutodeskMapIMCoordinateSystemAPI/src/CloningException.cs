using System;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Thrown if a error while cloning occurs.
    /// </summary>
    [Serializable]
    public class CloningException : CoordinateSystemException
    {
        /// <summary>Initializes a new instance of the <see cref="CloningException">CloningException</see> class.</summary>
        public CloningException()
            : base()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="CloningException">CloningException</see> class.</summary>
        /// <param name="message">A message that describes the error.</param>
        public CloningException(string message)
            : base(message)
        {
        }
    }
}
