/*
 * Base type for generated scripts; Result returns null unless overridden.
 */
namespace Autodesk.Map.IM.Forms;

public class ScriptBase
{
  public ScriptBase()
  {
  }

  public virtual object Result()
  {
    object ret = null;
    return ret;
  }
}
