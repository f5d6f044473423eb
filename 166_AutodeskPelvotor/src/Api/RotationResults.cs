namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The rotations around the fixed x, y and z axes that Rotation3D.ToEulerAngles gives.
  /// </summary>
  public class EulerAngleResult
  {
    public double X { get; set; }

    public double Y { get; set; }

    public double Z { get; set; }
  }

  /// <summary>
  /// The axis and the angle around it that Rotation3D.ToAxisAndAngle gives.
  /// </summary>
  public class AxisAndAngleResult
  {
    public UnitVector3D Axis { get; set; }

    public double Angle { get; set; }
  }
}
