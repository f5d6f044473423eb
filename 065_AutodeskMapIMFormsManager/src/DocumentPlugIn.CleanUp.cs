namespace Autodesk.Map.IM.Forms.Manager
{
  public partial class DocumentPlugIn
  {
    /// <summary>
    /// When the document cleans up its metatables, the form definitions that point at dropped
    /// tables, dropped columns or invalid relations go with them: the form check with all its
    /// removals on.
    /// </summary>
    private void DocumentPlugIn_MetatableCleanUp(object sender, System.EventArgs e)
    {
      var dialogCheck = new Autodesk.Map.IM.Forms.DialogCheck(Document);
      dialogCheck.RemoveControlsOfDroppedColumns = true;
      dialogCheck.RemoveDialogsOfDroppedTables = true;
      dialogCheck.RemoveInvalidTBRelationEntries = true;
      dialogCheck.RemoveInvalidControls = true;
      dialogCheck.Check();
    }
  }
}
