using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport;

/// <summary>
/// Abstract base class for import/export handlers.
/// </summary>
/// <remarks>
/// You may not inherit from this class but instead must use one of the predefined specialisations.
/// </remarks>
public abstract class AbstractHandler
{
  #region Fields

  /// <summary>
  /// Set once by the constructor and never reassigned, so every handler stays bound to the root
  /// node handler it was created for.
  /// </summary>
  private readonly ExportRootNodeHandler rootNodeHandler;

  #endregion

  #region Constructor

  /// <summary>
  /// Initializes a new instance of the <see cref="AbstractHandler"/> class.
  /// </summary>
  /// <param name="rootNodeHandler">Handler of the owning <see cref="RootNode"/>.</param>
  internal AbstractHandler(ExportRootNodeHandler rootNodeHandler)
  {
    this.rootNodeHandler = rootNodeHandler;
  }

  #endregion

  #region Properties

  /// <summary>
  /// The connection and the root node are both reached through this handler, so a specialisation
  /// holds no state of its own for them.
  /// </summary>
  internal ExportRootNodeHandler RootHandler => this.rootNodeHandler;

  /// <summary>
  /// Gets the <see cref="TBConnection"/> that is being used to export the <see cref="RootNode"/>.
  /// </summary>
  /// <value>The <see cref="TBConnection"/> that is being used to export the <see cref="RootNode"/>.</value>
  public Data.TBConnection TBConnection => RootHandler.TBConnection;

  /// <summary>
  /// Gets a value indicating if information is available.
  /// </summary>
  /// <value>
  /// <c>true</c> if there is a validated source to get information from, <c>false</c> otherwise.
  /// </value>
  public abstract bool InformationAvailable
  {
    get;
  }

  #endregion
}
