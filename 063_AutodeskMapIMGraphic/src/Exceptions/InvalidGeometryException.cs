/*
 * Defines geometry-validation exceptions whose messages come from resources. The base type holds
 * the constructors and fixes the response to fatal. Each subtype for a geometry kind (point, line
 * string, polygon, compound) only supplies its own resource message, with or without a details
 * string, through the protected constructor.
 */
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic.Properties;

namespace Autodesk.Map.IM.Graphic.Exceptions
{
  // ReSharper disable once InconsistentNaming
  public class InvalidGeometryException : IndustryModelException
  {
    /// <summary>
    /// Lets subclasses supply their own message; the parameters are passed on with it to the base
    /// exception.
    /// </summary>
    protected InvalidGeometryException(string message, params string[] parameters)
      : base(message, parameters)
    {
    }

    public InvalidGeometryException()
      : base(Resources.InvalidGeometry)
    {
    }

    /// <summary>
    /// Details, possibly null, become the single parameter of the additional-info message.
    /// </summary>
    public InvalidGeometryException([CanBeNull] string details)
      : base(Resources.InvalidGeometryAdditionalInfo, details)
    {
    }

    public InvalidGeometryException([CanBeNull] string details, [CanBeNull] System.Exception inner)
      : base(Resources.InvalidGeometryAdditionalInfo, inner, details)
    {
    }

    /// <summary>
    /// Every subtype inherits this, so all these geometry errors report a fatal response.
    /// </summary>
    protected override Response? FixedResponse { get { return Response.Fatal; } }
  }

  // ReSharper disable InconsistentNaming
  public class InvalidPointGeometryException : InvalidGeometryException
  {
    /// <summary>
    /// The empty array makes overload resolution pick the protected params constructor. A lone
    /// string would bind to the public details constructor and use the resource text as details.
    /// </summary>
    public InvalidPointGeometryException()
      : base(Resources.InvalidPointGeometry, new string[0])
    {
    }

    /// <summary>
    /// Two strings bind to the protected constructor, because the public two-argument constructor
    /// expects an Exception second.
    /// </summary>
    public InvalidPointGeometryException([CanBeNull] string details)
      : base(Resources.InvalidPointGeometryAdditionalInfo, details)
    {
    }
  }

  public class InvalidLineStringGeometryException : InvalidGeometryException
  {
    public InvalidLineStringGeometryException()
      : base(Resources.InvalidLineStringGeometry, new string[0])
    {
    }

    public InvalidLineStringGeometryException([CanBeNull] string details)
      : base(Resources.InvalidLineStringGeometryAdditionalInfo, details)
    {
    }
  }

  public class InvalidPolygonGeometryException : InvalidGeometryException
  {
    public InvalidPolygonGeometryException()
      : base(Resources.InvalidPolygonGeometry, new string[0])
    {
    }

    public InvalidPolygonGeometryException([CanBeNull] string details)
      : base(Resources.InvalidPolygonGeometryAdditionalInfo, details)
    {
    }
  }

  public class InvalidCompoundGeometryException : InvalidGeometryException
  {
    public InvalidCompoundGeometryException()
      : base(Resources.InvalidCompoundGeometry, new string[0])
    {
    }

    public InvalidCompoundGeometryException([CanBeNull] string details)
      : base(Resources.InvalidCompoundGeometryAdditionalInfo, details)
    {
    }
  }
  // ReSharper restore InconsistentNaming
}
