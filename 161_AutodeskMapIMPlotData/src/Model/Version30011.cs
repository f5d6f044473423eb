using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Update;
using System.Globalization;

namespace Autodesk.Map.IM.Plot.Data.Model
{
  /// <summary>
  /// Provides complete commentary and (version specific) update methods for
  /// updating the desktop icon of the Plot TreeIsland in the Structure Explorer.
  /// </summary>
  public class Version30011 : DocumentStructureUpdateVersionBase
  {
    /// <summary>
    /// Gets Structure Update Version from which this Version will be executed.
    /// </summary>
    public override VersionNumber Version => new VersionNumber(3, 0, 11);

    /// <summary>
    /// Gets commentary for this Structure Update Step.
    /// </summary>
    public override string Commentary => Properties.Resources.Version30011Description(CultureInfo.InvariantCulture, 901L);

    /// <summary>
    /// Updates desktop icon for plot node in structure explorer
    /// </summary>
    public override void UpdateStructure()
    {
      // 901 is the tree category identifier used for the plot island; the same value feeds the
      // commentary and the not-found message.
      TreeCategory category = TBConnection.TreeExplorer.Categories[901L];
      if (category == null)
      {
        // A missing category is reported rather than thrown, so the rest of the update can
        // continue.
        SendUpdateInfoMessage(Properties.Resources.MsgPlotIslandMapTreeCategoryNotFound(901L));
        return;
      }

      // The icon is stored as a file name built from the shared icon name plus the .ico extension.
      // The shared icon names (014) have no Plot entry here; its name is written as it reads.
      category.DesktopIcon = "Plot" + ".ico";
      category.Update();
    }
  }
}
