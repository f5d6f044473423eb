/*
 * Registers the TBCONNECTIVITY map command for a document and uses it to open or refocus the
 * desktop connectivity fly-in. The fly-in plug-in is looked up on every call. A hidden fly-in is
 * only switched to fly-in mode. Otherwise the panel shows a newly picked feature, then the current
 * root feature, then an empty state, in that order of preference. If the plug-in is missing, a
 * message is written to the map command line.
 */
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.Properties;
using static Autodesk.Map.IM.Map.MapLogic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.FlyIn
{
  public class FlyInMapCommands : DocumentMapCommands
  {
    /// <summary>
    /// Name under which the command is registered; it is also the first TBCommand argument below.
    /// </summary>
    public const string MapCommandTBConnectivity = "TBCONNECTIVITY";

    internal FlyInMapCommands([NotNull] Document document) : base(document)
    {
    }

    private ConnectivityFlyInDesktop FlyInDesktop
    {
      get
      {
        var plugIn = Document.PlugIns.Item(
          typeof(ConnectivityFlyInDesktop));
        if (plugIn != null)
          return plugIn.PlugInObject as ConnectivityFlyInDesktop;

        return null;
      }
    }

    /// <summary>
    /// Empty override: exceptions passed here get no further handling in this class.
    /// </summary>
    protected override void UnhandledException(UnhandledExceptionEventArgs args)
    {
    }

    [TBCommand(MapCommandTBConnectivity, "MapCommandTBConnectivity0", TBCommandFlags.CMD_DOCLEVEL, "{1E269CD3-1857-4cf9-B080-050AEF8F427A}", MapCommandFlags.UsePickSet | MapCommandFlags.Session | MapCommandFlags.NoUndoMarker, false)]
    public void TBConnectivity([CanBeNull] params object[] parameters)
    {
      var flyInPlugIn = FlyInDesktop;
      if (flyInPlugIn != null)
      {
        // When the panel is hidden, the call only makes it visible and asks for no feature.
        if (flyInPlugIn.FlyInMode == FlyInMode.Hidden)
        {
          flyInPlugIn.FlyInMode = FlyInMode.FlyIn;
          return;
        }

        var rootFeature = flyInPlugIn.RootFeature;

        Feature lastSelectedFeature;
        // The pick is offered only when the SelectFeature map member is valid. A cancelled pick or
        // null result falls back to the root feature, which was read before the pick.
        if (Document.Map.IsValid(Members.SelectFeature) && flyInPlugIn.SelectFeatureToExplore(out lastSelectedFeature) && lastSelectedFeature != null)
        {
          flyInPlugIn.ShowFlyIn(lastSelectedFeature);
        }
        else if (rootFeature != null)
        {
          flyInPlugIn.ShowFlyIn(rootFeature);
        }
        else
        {
          flyInPlugIn.ShowNoFeatureSelected();
        }
      }
      else
      {
        Document.Map.WriteMessage(
          Resources.CLI_Prompt_ConnectifiyManagerNotFound);
      }
    }
  }
}
