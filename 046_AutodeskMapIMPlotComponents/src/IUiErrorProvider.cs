using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// Common interface for UI error providers, e.g. icon and label presenting error state of UI (dialog) controllers.
  /// </summary>
  public interface IUiErrorProvider
  {
    /// <summary>
    /// Return the error currently shown - if any - or null.
    /// </summary>
    /// <returns>current error message.</returns>
    [CanBeNull]
    string GetError();
    
    /// <summary>
    /// Set the error currently shown - clears if null.
    /// </summary>
    /// <param name="errorMessage"></param>
    void ShowError([CanBeNull] string errorMessage);
  }
}
