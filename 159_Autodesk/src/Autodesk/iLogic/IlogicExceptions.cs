/*
 * Exception types for iLogic: InventorHostException and its subclass carry a message, while
 * GeometryIntentHelperException and its two subclasses take none, so catching a base type also
 * catches its subclasses.
 */
using System;

namespace Autodesk.iLogic
{
    public class InventorHostException : Exception
    {
        public InventorHostException(string msg)
            : base(msg)
        {
        }
    }

    public class GeometryIntentHelperException : Exception
    {
        public GeometryIntentHelperException()
        {
        }
    }

    public class NoDrawingCurvesException : GeometryIntentHelperException
    {
        public NoDrawingCurvesException()
        {
        }
    }

    public class UnSupportedEntityTypeException : GeometryIntentHelperException
    {
        public UnSupportedEntityTypeException()
        {
        }
    }

    public class UnsupportedDrawingEntityException : InventorHostException
    {
        public UnsupportedDrawingEntityException(string msg)
            : base(msg)
        {
        }
    }
}
