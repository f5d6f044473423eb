// Stand-in for the map platform's (OSGeo.MisaLor) exception family.
using System;

namespace OSGeo.MisaLor
{
    public partial class MgException : Exception
    {
        public MgException(string message) : base(message)
        {
        }

        public string GetExceptionMessage()
        {
            return Message;
        }
    }

    public partial class MgUnclassifiedException : MgException
    {
        public MgUnclassifiedException(string message) : base(message)
        {
        }
    }

    public partial class MgApplicationException : MgException
    {
        public MgApplicationException(string message) : base(message)
        {
        }
    }

    public partial class MgIoException : MgException
    {
        public MgIoException(string message) : base(message)
        {
        }
    }

    public partial class MgCoordinateSystemLoadFailedException : MgException
    {
        public MgCoordinateSystemLoadFailedException(string message) : base(message)
        {
        }
    }

    public partial class MgCoordinateSystemConversionFailedException : MgException
    {
        public MgCoordinateSystemConversionFailedException(string message) : base(message)
        {
        }
    }

    public partial class MgInvalidCoordinateSystemException : MgException
    {
        public MgInvalidCoordinateSystemException(string message) : base(message)
        {
        }
    }

    public partial class MgCoordinateSystemInitializationFailedException : MgException
    {
        public MgCoordinateSystemInitializationFailedException(string message) : base(message)
        {
        }
    }

    public partial class MgCoordinateSystemTransformFailedException : MgException
    {
        public MgCoordinateSystemTransformFailedException(string message) : base(message)
        {
        }
    }
}
