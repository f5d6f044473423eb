/*
 * Describes a plugin's command layout: command and help files, a command count, and per-index
 * command, parent, category and help identifiers.
 */
namespace Autodesk.Pelvotor.Api.Interop;
#pragma warning disable

public interface ICommandLayoutPlugin : IPlugin
{
  string CommandFile { get; }
  string HelpFile { get; }
  int CmdCount { get; }
  string CmdId(int ndx);
  string ParentCmdId(int ndx);
  string Category(int ndx);
  string HelpID(int ndx);
}
