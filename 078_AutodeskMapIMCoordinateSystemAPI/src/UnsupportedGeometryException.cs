using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Thrown if a geometry type is not supported by the operation.
    /// </summary>
    [Serializable]
    public class UnsupportedGeometryException : CoordinateSystemException
    {
        private string topobaseGeometryType;
        private string fromName;
        private string toName;

        /// <summary>Initializes a new instance of the <see cref="UnsupportedGeometryException">UnsupportedGeometryException</see> class.</summary>
        public UnsupportedGeometryException()
            : base()
        {
        }

        /// <exception cref="ArgumentNullException">geom parameter cannot be null</exception>
        private static string GetExceptionMessage( Geometry geom )
        {
            if ( geom != null )
            {
                // The message names only the runtime type, e.g. "The geometry type Arc is not
                // supported".
                return "The geometry type " + geom.GetType().Name + " is not supported";
            }
            else
            {
                // error - throw exception
                throw new ArgumentNullException( "geom" );
            }
        }

        /// <summary>Initializes a new instance of the <see cref="UnsupportedGeometryException">UnsupportedGeometryException</see> class.</summary>
        /// <param name="geom">The unsupported geometry.</param>
        /// <param name="sourceCsName">Current coordinate system.</param>
        /// <param name="targetCsName">Requested coordinate system.</param>
        /// <exception cref="ArgumentNullException">geom parameter cannot be null</exception>
        /// <exception cref="ArgumentException">sourceCsName and targetCsName cannot be null or empty</exception>
        public UnsupportedGeometryException( Geometry geom, string sourceCsName, string targetCsName )
            : base( GetExceptionMessage( geom ) )
        {
            // This check never fires, because GetExceptionMessage has already thrown for null in
            // the base call.
            if ( geom == null )
            {
                throw new ArgumentNullException( "geom" );
            }
            // Both names must be present, so this exception cannot be raised for an unnamed
            // coordinate system.
            if ( string.IsNullOrEmpty( sourceCsName ) )
            {
                // An ArgumentException thrown here replaces the unsupported-geometry error at the
                // throw site.
                throw new ArgumentException( "Parameter must neither be null nor an empty string", "sourceCsName" );
            }
            if ( string.IsNullOrEmpty( targetCsName ) )
            {
                throw new ArgumentException( "Parameter must neither be null nor an empty string", "targetCsName" );
            }

            // The short type name is stored, without its namespace, to match the text of the
            // message.
            topobaseGeometryType = geom.GetType().Name;
            fromName = sourceCsName;
            toName = targetCsName;
        }

        #region Properties

        /// <summary>Gets the name of the unsupported geometry.</summary>
        public string GeometryType
        {
            get { return topobaseGeometryType; }
        }

        /// <summary>Gets the current coordinate system.</summary>
        public string SourceName
        {
            get { return fromName; }
        }

        /// <summary>Gets the requested coordinate system.</summary>
        public string TargetName
        {
            get { return toName; }
        }

        #endregion
    }
}
