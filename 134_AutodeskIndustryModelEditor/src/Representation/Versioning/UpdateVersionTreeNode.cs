using System;
using System.Collections.Generic;
using System.Reflection;
using JetBrains.Annotations;
using Autodesk.IndustryModelEditor.Properties;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Tools.Extensions;
using Keys = System.Windows.Forms.Keys;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
  /// <summary>
  ///   Represents a single <see cref="UpdateVersionNode"/> as a tree node
  /// </summary>
  [Serializable]
  [UsedImplicitly]
  [System.Diagnostics.DebuggerDisplay("UpdateVersion {ShortText,nq}")]
  public class UpdateVersionTreeNode : GenericTreeNode<UpdateVersionNode>
  {
    /// <summary>
    ///   Creates a new instance of this class that represents the passed <paramref name="node" />.
    /// </summary>
    /// <param name="node">
    ///   The <see cref="UpdateVersionNode" /> this new tree node represents.
    /// </param>
    /// <param name="childrenFilter"> The <see cref="Func{T, TResult}" /> used to filter sub nodes. </param>
    public UpdateVersionTreeNode([NotNull] UpdateVersionNode node, [NotNull] Func<object, bool> childrenFilter)
      : base(node, childrenFilter, GetTreeRepresentation)
    {
      // The selected and unselected states share one icon, so the node looks the same whether or
      // not it is selected.
      int imageIndex = SelectedImageIndex = ImageListProvider.GetImageIndex(IconNames.StructureHistory.ToString());
      ImageIndex = imageIndex;
    }

    /// <summary>
    /// Passed to the base constructor as the text factory; the filter is accepted to match the
    /// delegate shape but is not used.
    /// </summary>
    [CanBeNull]
    static private string GetTreeRepresentation([NotNull] UpdateVersionNode node, [NotNull] Func<object, bool> filter)
    {
      // Example: with a prefix of "Version" and a version element of "2.1", the node reads
      // "Version 2.1".
      return Resources.DisplayTextPrefixForVersionGraph_Version + " " + node.VersionElement;
    }

    /// <summary>
    ///   Gets the sort order for <see cref="T:System.Windows.Forms.TreeView" /> drawing operations.
    /// </summary>
    public override int HierarchicalSortOrder
    {
      // Zero places version entries ahead of siblings with higher sort orders, such as the
      // utility-model list at 40.
      get { return 0; }
    }

    /// <summary>
    ///   A short text for use in menus in which a single <see cref="ISaveableValueObject" /> is referred too.
    /// </summary>
    /// <value> A short text. </value>
    public override string ShortText
    {
      get { return Item.VersionElement; }
    }

    /// <summary>
    ///   Returns whether this instance of <see cref="UpdateVersionNode" /> can paste objects into itself.
    /// </summary>
    /// <returns>
    ///   Always <c>false</c>.
    /// </returns>
    public override bool CanPaste()
    {
      return false;
    }

    /// <summary>
    ///   Pastes objects to this instance <see cref="UpdateVersionNode" />.
    /// </summary>
    /// <param name="sender"> The sender that requested this operation. </param>
    /// <param name="args"> Additional arguments </param>
    public override void Paste(object sender, MenuItemEventArgs args)
    {
      throw new InvalidOperationException();
    }

    /// <summary>
    /// Only the newest version may be deleted, so the history never gets a gap in the middle.
    /// </summary>
    [UsedImplicitly]
    public bool CanDelete()
    {
      // A version with no parent has no list to compare against and can never be deleted.
      if (Item.Parent != null)
      {
        var parent = Item.Parent;
        // Compares against the last entry of the parent's version list; an empty list would make
        // the index -1 and throw.
        return Item.Version == parent.UpdateVersions[parent.UpdateVersions.Count - 1].Version;
      }

      return false;
    }

    /// <summary>
    ///   Returns whether this instance can be cut.
    /// </summary>
    /// <returns> Always <c>false</c>. </returns>
    protected override bool CanCut()
    {
      return false;
    }

    /// <summary>
    ///   Cuts this instance from its current parent.
    /// </summary>
    /// <param name="sender"> The sender that requested this operation. </param>
    /// <param name="args"> Additional arguments </param>
    public override void Cut(object sender, MenuItemEventArgs args)
    {
      throw new InvalidOperationException();
    }

    [TreeNodeMenuItem(
      nameof(ExportToTextFile),
      nameof(Resources.MenuItem_ExportToTextFile),
      GroupName = "10000Export",
      ShortCutKeys = Keys.Control | Keys.E)]
    public void ExportToTextFile(object sender, MenuItemEventArgs args)
    {
      // During the enable-status query the item is always enabled, and its visibility is stored in
      // the developer menu setting; nothing is exported on this pass.
      if (args.DeclareEnableStatus)
      {
        args.EnableMenuItem = true;
        var settingsManager = new StandaloneSettingManager<App>();
        settingsManager.Set("ExtendedMenuItemsForDevelopers", args.VisibleMenuItem);
        return;
      }

      // The dialog is disposed when the block ends, whether or not a file was chosen.
      using (var fileDialog = new SaveFileDialog())
      {
        fileDialog.Title = Resources.DialogTitle_SelectFileToExportTheStructure;
        fileDialog.OverwritePrompt = true;
        fileDialog.Filter = "Structure info (*.strct)|*.strct";

        var dlgResult = fileDialog.ShowDialog();

        // Only Cancel stops the export; any other result continues with the chosen file name.
        if (dlgResult == DialogResult.Cancel)
          return;

        // Formats one line per object: one tab per stack entry for nesting depth, then the type
        // name unless the value is a string, then the default output.
        Func<object, Stack<object>, IList<PropertyInfo>, string> output = (x, y, z) =>
        {
          var name = string.Empty;
          // Reorders the property list in place before the default output reads it, so its order
          // decides the order of the written fields.
          SortProperties(z);
          if (!typeof(string).IsAssignableFrom(x.GetType()))
          {
            name = x.GetType().Name + "->";
          }
          // Example: a non-string object at depth 2 of type Foo produces two tabs followed by
          // "Foo->" and its default output.
          return "".PadLeft(y.Count, '\t') + name + ObjectExtensions.DefaultOutput(x, y, z);
        };

        Tag.ExportToTextFile(fileDialog.FileName, output, null, null);
      }
    }

    /// <summary>
    /// Moves name, id, value, infotext and text properties to the front of the list; matching
    /// ignores case. Returns whether any were moved.
    /// </summary>
    private bool SortProperties(IList<PropertyInfo> propertyInfos)
    {
      bool isSortTrue = true;
      bool hasSorted = false;
      for (int i = propertyInfos.Count - 1; i >= 0; i--)
      {
        var property = propertyInfos[i];
        var name = property.Name;
        switch (name.ToUpperInvariant())
        {
          case "NAME":
          case "ID":
          case "VALUE":
            // Decrementing the index here as well as in the loop skips the element that came
            // before the moved property.
            propertyInfos.RemoveAt(i--);
            propertyInfos.Insert(0, property);
            hasSorted = true;
            break;
          case "INFOTEXT":
          case "TEXT":
            propertyInfos.RemoveAt(i--);
            propertyInfos.Insert(0, property);
            // isSortTrue never changes, so this sets the flag exactly as the case above does.
            hasSorted |= isSortTrue;
            break;
        }
      }

      return hasSorted;
    }

    /// <summary>
    ///   Returns whether this instance can be copied.
    /// </summary>
    /// <returns>
    ///   Always <c>false</c>.
    /// </returns>
    protected override bool CanCopy()
    {
      return false;
    }

    /// <summary>
    ///   Copies this instance to the clipboard.
    /// </summary>
    /// <param name="sender"> The sender that requested this operation. </param>
    /// <param name="args"> Additional arguments </param>
    public override void Copy(object sender, MenuItemEventArgs args)
    {
      throw new InvalidOperationException();
    }
  }
}
