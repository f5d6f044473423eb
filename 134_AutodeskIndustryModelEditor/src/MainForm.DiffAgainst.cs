using System.Windows.Forms;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.IndustryModelEditor
{
  public partial class MainForm
  {
    /// <summary>
    /// The Diff Against menu lists versions, each item holding its version in Tag: the
    /// differences between the editing version and the chosen one open in the item editor.
    /// </summary>
    private void mnuDiffAgainst_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      UpdateVersionNode other = e.ClickedItem.Tag as UpdateVersionNode;
      UpdateVersionNode editingVersion = this.EditingVersion;
      if (other == null || editingVersion == null)
        return;

      ItemEditorDialog dialog = new ItemEditorDialog(FilterShowAllChildren);
      dialog.Text = editingVersion.VersionElement + " - " + other.VersionElement;
      dialog.SelectedObject = editingVersion.Diff(other);
      dialog.ShowSubItems = true;
      dialog.ImageList = this.treeStructure.ImageList;
      dialog.DisableEdit = true;
      dialog.Show(this);
    }
  }
}
