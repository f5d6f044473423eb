using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Thrown if the requested conversion is not possible, e.g. the spatial context's projection cannot be converted.
    /// </summary>
    [Serializable]
    public class InvalidConversionException : CoordinateSystemException
    {
        private string csSourceName;
        private string csTargetName;

        /// <summary>Initializes a new instance of the <see cref="InvalidConversionException">InvalidConversionException</see> class.</summary>
        /// <param name="csSourceNameArg">The source coordinate system.</param>
        /// <param name="csTargetNameArg">The target coordinate system.</param>
        public InvalidConversionException( string csSourceNameArg, string csTargetNameArg )
        {
            InitArgs( csSourceNameArg, csTargetNameArg );
        }

        /// <summary>Initializes a new instance of the <see cref="InvalidConversionException">InvalidConversionException</see> class.</summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="csSourceNameArg">The source coordinate system.</param>
        /// <param name="csTargetNameArg">The target coordinate system.</param>
        public InvalidConversionException( string message, string csSourceNameArg, string csTargetNameArg )
            : base( message )
        {
            InitArgs( csSourceNameArg, csTargetNameArg );
        }

        /// <summary>Initializes a new instance of the <see cref="InvalidConversionException">InvalidConversionException</see> class.</summary>
        /// <param name="message">A message that describes the error that occurred.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        /// <param name="csSourceNameArg">The source coordinate system.</param>
        /// <param name="csTargetNameArg">The target coordinate system.</param>
        public InvalidConversionException( string message, string csSourceNameArg, string csTargetNameArg, System.Exception innerException )
            : base( message, innerException )
        {
            InitArgs( csSourceNameArg, csTargetNameArg );
        }

        private void InitArgs( string csSourceNameArg, string csTargetNameArg )
        {
            // The field is assigned before the check, so the source name is stored even when the
            // constructor then throws.
            if ( string.IsNullOrEmpty( csSourceName = csSourceNameArg ) )
            {
                // Throwing from inside an exception constructor means the caller receives this
                // ArgumentException instead of the conversion error.
                throw new ArgumentException( "Parameter must neither be null or an empty string", "csSourceNameArg" );
            }

            // Only reached when the source name passed, so the target name is checked second and
            // reported second.
            if ( string.IsNullOrEmpty( csTargetName = csTargetNameArg ) )
            {
                throw new ArgumentException( "Parameter must neither be null or an empty string", "csTargetNameArg" );
            }
        }

        #region Properties

        /// <summary>Gets the source coordinate system name of the conversion attempt.</summary>
        public string SourceCsName
        {
            get { return csSourceName; }
        }

        /// <summary>Gets the target coordinate system name of the conversion attempt.</summary>
        public string TargetCsName
        {
            get { return csTargetName; }
        }

        #endregion
    }
}
