namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// One model item's appearance override in a saved viewpoint: its colour, its transparency, or both
  /// (a value the override does not hold stays at its default).
  /// </summary>
  public class MaterialOverride
  {
    /// <summary>
    /// The model item overridden.
    /// </summary>
    public ModelItem Item { get; set; }

    /// <summary>
    /// The colour given to the item, or null.
    /// </summary>
    public Color Color { get; set; }

    /// <summary>
    /// The transparency given to the item.
    /// </summary>
    public double Transparency { get; set; }
  }
}
