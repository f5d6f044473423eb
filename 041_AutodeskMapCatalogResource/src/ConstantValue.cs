/*
 * Holds shared catalog names: three localized folder names read from ResourceRes when the class is
 * first used, plus fixed separator and location labels.
 */
namespace Autodesk.Map.Catalog.Resource
{
  public class ConstantValue
  {
    public ConstantValue()
    {
    }

    public static string MAPSRESOURCES = ResourceRes.MAPSRESOURCES;
    public static string FEATURERESOURCES = ResourceRes.FEATURERESOURCES;
    public static string OBJECTCLASSES = ResourceRes.OBJECTCLASSES;
    public const string PATHSEPERATOR = "/";
    public const string LOCAL = "Local";
    public const string MAPSESSION = "MapSession";
  }
}
