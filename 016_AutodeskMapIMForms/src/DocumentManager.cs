/*
 * Opens the TB_FEATURE_DOCUMENT dialog for one parent feature. It also provides a
 * DocumentManagerItems collection that reads and writes rows of that same table. The collection is
 * built with a back-reference to this manager and reaches the document's connection through it.
 */
namespace Autodesk.Map.IM.Forms;

#region " Class DocumentManager "

/// <summary>
/// Manager for documents attached to features.
/// </summary>
public class DocumentManager
{
    #region " Declaration "
    private Document mDocument;
    private DocumentManagerItems mItems;
    private Autodesk.Map.IM.Data.DBTable mTable;
    #endregion
    #region " Lifetime "
    public DocumentManager(Document document)
    {
        mItems = new DocumentManagerItems(this);
        mDocument = document;
    }
    #endregion
    #region " Properties "
    /// <summary>
    /// Associated imap.Document.
    /// </summary>
    public Document Document
    {
        get
        {
            return mDocument;
        }
    }

    public DocumentManagerItems Items
    {
        get
        {
            return mItems;
        }
    }
    #endregion
    #region " Methods "
    /// <summary>
    /// Shows the default document management interface for the associated feature.
    /// </summary>
    public void ShowDialog(long fid)
    {
        // The dialog definition is adjusted at most when needed. If FILENAME lacks file selection,
        // it is switched on, COMMENTARY is made multi-line, and the definition is saved and its
        // layout refreshed before showing. Later calls find FILENAME already set and skip this
        // block.
        var dialog = mDocument.Dialogs.Item("TB_FEATURE_DOCUMENT");

        var item = (Autodesk.Map.IM.Forms.DialogControls.TextBox)dialog.Controls.Item("FILENAME");
        if (item.FileSelection == false)
        {
            item.FileSelection = true;
            item = (Autodesk.Map.IM.Forms.DialogControls.TextBox)dialog.Controls.Item("COMMENTARY");
            item.MultiLine = true;

            dialog.Save();
            dialog.RefreshLayout();
        }

        // The dialog opens filtered on FID_PARENT, and the FID_PARENT control then gets the same
        // fid as its reference value. For example, fid 42 opens with the filter FID_PARENT=42.
        dialog.Show("FID_PARENT=" + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(fid));
        dialog.Controls.Item("FID_PARENT").ValueReference = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(fid);
    }
    #endregion
}
#endregion
