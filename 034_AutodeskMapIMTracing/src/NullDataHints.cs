/*
 * Provides an IDataHints that does nothing, created once on the first access to Instance, for
 * callers that need hints but have none to give.
 */
namespace Autodesk.Map.IM.Tracing;

public class NullDataHints : IDataHints
{
  
  public static NullDataHints Instance
  {
    get
    {
      if (instance == null)
        instance = new NullDataHints();
      return instance;
    }
  }

  private static NullDataHints instance;

  private NullDataHints()
  {
  }

  public void PrecacheEdgesList(float priority, long id)
  {
  }

  public void PrecacheNode(long id)
  {
  }
}
