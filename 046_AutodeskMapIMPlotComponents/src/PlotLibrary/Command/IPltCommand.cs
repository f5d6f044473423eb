namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
  /// <summary>
  /// An interface for commands that are used by the plot library view
  /// </summary>
  public interface IPltCommand
  {
    /// <summary>
    /// Executes the command.
    /// </summary>
    void Execute();

    /// <summary>
    /// Returns a value indicating whether the 
    /// action has been done successfully
    /// </summary>
    bool Succeeded { get; set; }

    /// <summary>
    /// Returns the command name.
    /// </summary>
    string CommandKey { get; }

    /// <summary>
    /// Returns the command text.
    /// </summary>
    string CommandText { get; }

    /// <summary>
    /// Returns a reference to the Plot Library.
    /// </summary>
    PltPlotLibrary PlotLibrary { get; }
  }
}
