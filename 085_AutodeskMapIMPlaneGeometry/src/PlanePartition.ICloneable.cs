/*
 * Clones through the private copying constructor, which builds new line parts with cloned key
 * containers but reuses each Line2D geometry.
 */
namespace Autodesk.Map.IM.PlaneGeometry
{
  public partial class PlanePartition<T>
  {
    /// <summary>
    /// Clones this instance
    /// </summary>
    public PlanePartition<T> Clone()
    {
      return new PlanePartition<T>(this);
    }

    #region ICloneable Members
    object System.ICloneable.Clone()
    {
      return this.Clone();
    }
    #endregion
  }
}
