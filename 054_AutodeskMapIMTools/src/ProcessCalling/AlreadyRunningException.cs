/*
 * Exception that reports an asynchronous operation already running; only this assembly can
 * construct it.
 */
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Tools.ProcessCalling
{
  public class AlreadyRunningException : IndustryModelException
  {
    internal AlreadyRunningException()
      : base("Asynchronous operation already running")
    {
    }
  }
}
