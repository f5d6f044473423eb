namespace Autodesk.Pelvotor.Api.DocumentParts
{
  /// <summary>
  /// The clash part of a document (Document.Clash); the clash API (Autodesk.Pelvotor.Clash) attaches
  /// its DocumentClash when it starts for the document.
  /// </summary>
  public interface IDocumentClash
  {
  }

  /// <summary>
  /// The quantity takeoff part of a document (Document.Takeoff); the takeoff API
  /// (Autodesk.Pelvotor.Takeoff) attaches its DocumentTakeoff when it starts for the document.
  /// </summary>
  public interface IDocumentTakeoff
  {
  }
}

namespace Autodesk.Pelvotor.Api
{
  using Autodesk.Pelvotor.Api.DocumentParts;

  public partial class Document
  {
    /// <summary>
    /// The clash part, or null until the clash API has started for this document.
    /// </summary>
    public IDocumentClash Clash { get; internal set; }

    /// <summary>
    /// The quantity takeoff part, or null until the takeoff API has started for this document.
    /// </summary>
    public IDocumentTakeoff Takeoff { get; internal set; }
  }
}

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.DocumentParts;

  public static partial class ApplicationImpl
  {
    /// <summary>
    /// Attaches the clash part to a document, or takes it off with null.
    /// </summary>
    public static void SetClashPart(Document document, IDocumentClash clash)
    {
      document.Clash = clash;
    }

    /// <summary>
    /// Attaches the takeoff part to a document, or takes it off with null.
    /// </summary>
    public static void SetTakeoffPart(Document document, IDocumentTakeoff takeoff)
    {
      document.Takeoff = takeoff;
    }
  }
}
