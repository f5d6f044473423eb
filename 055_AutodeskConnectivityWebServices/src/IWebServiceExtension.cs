/*
 * Contract for an extension that exposes a single OnLoad hook.
 */
namespace Autodesk.Connectivity.WebServices
{
  public interface IWebServiceExtension
  {
    void OnLoad();
  }
}
