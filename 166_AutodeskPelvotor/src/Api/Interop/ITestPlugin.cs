/*
 * Plugin contract exposing a single parameterless Run entry point with no result.
 */
namespace Autodesk.Pelvotor.Api.Interop;
#pragma warning disable

public interface ITestPlugin : IPlugin
{
  void Run();
}
