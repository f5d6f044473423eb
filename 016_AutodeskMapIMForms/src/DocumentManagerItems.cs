namespace Autodesk.Map.IM.Forms;

#region " DocumentManagerItem "

/// <summary>
/// Information about a file attached to a feature.
/// </summary>
public class DocumentManagerItem
{
    #region " Declaration "
    private string mFilename;
    private string mTitle;
    private string mAuthor;
    private string mCommentary;
    /// <summary>
    /// Stored in column FID_PARENT through the attribute on Fid; the other serializable properties
    /// use their own names as column names.
    /// </summary>
    private long mFid;
    private long mId;
    #endregion
    #region " Lifetime "
    public DocumentManagerItem()
    {
        mFilename = "";
        mTitle = "";
        mAuthor = "";
        mCommentary = "";
        mFid = 0L;
        mId = 0L;
    }

    /// <summary>
    /// Only fid and filename are set; title, author and commentary stay empty and Id stays 0.
    /// </summary>
    public DocumentManagerItem(long fid, string filename)
    {
        mFilename = "";
        mTitle = "";
        mAuthor = "";
        mCommentary = "";
        mFid = 0L;
        mId = 0L;
        mFid = fid;
        mFilename = filename;
    }
    #endregion
    #region " Properties "
    /// <summary>
    /// Not serializable: filled from the ID column in GetItems and used as the key by Update and
    /// Remove(item); 0 for items never read.
    /// </summary>
    internal long Id
    {
        get
        {
            return mId;
        }
        set
        {
            mId = value;
        }
    }

    /// <summary>
    /// Field FID_PARENT
    /// </summary>
    [Autodesk.Map.IM.Data.Tools.DbSerializable("FID_PARENT")]
    public long Fid
    {
        get
        {
            return mFid;
        }
        set
        {
            mFid = value;
        }
    }

    /// <summary>
    /// Field FILENAME
    /// </summary>
    [Autodesk.Map.IM.Data.Tools.DbSerializable()]
    public string Filename
    {
        get
        {
            return mFilename;
        }
        set
        {
            mFilename = value;
        }
    }

    /// <summary>
    /// Field TITLE
    /// </summary>
    [Autodesk.Map.IM.Data.Tools.DbSerializable()]
    public string Title
    {
        get
        {
            return mTitle;
        }
        set
        {
            mTitle = value;
        }
    }

    /// <summary>
    /// Field AUTHOR
    /// </summary>
    [Autodesk.Map.IM.Data.Tools.DbSerializable()]
    public string Author
    {
        get
        {
            return mAuthor;
        }
        set
        {
            mAuthor = value;
        }
    }

    /// <summary>
    /// Field COMMENTARY
    /// </summary>
    [Autodesk.Map.IM.Data.Tools.DbSerializable()]
    public string Commentary
    {
        get
        {
            return mCommentary;
        }
        set
        {
            mCommentary = value;
        }
    }
    #endregion
}
#endregion

#region " Class DocumentManagerItems "

/// <summary>
/// The collection of managed files.
/// </summary>
public class DocumentManagerItems
{
    #region " Declaration "
    private DocumentManager mDocumentManager;
    #endregion
    #region " Lifetime "
    internal DocumentManagerItems(DocumentManager documentManager)
    {
        mDocumentManager = documentManager;
    }
    #endregion
    #region " Properties "
    /// <summary>
    /// Associated imap.Document
    /// </summary>
    public Document Document
    {
        get
        {
            return mDocumentManager.Document;
        }
    }
    #endregion
    #region " Methods "
    /// <summary>
    /// Adds a new managed file.
    /// </summary>
    /// <param name="item"></param>
    public void Add(DocumentManagerItem item)
    {
        var writer = new Autodesk.Map.IM.Data.Tools.RecordWriter(this.Document.Connection, "TB_FEATURE_DOCUMENT");

        // ID comes from sequence TB_FEATURE_DOCUMENT_S1; item.Id is not updated, so read the item
        // back with GetItems before Update or Remove.
        writer.WriteNext("TB_FEATURE_DOCUMENT_S1", "ID");
        writer.WriteProperties(item);
        writer.Insert();
    }

    /// <summary>
    /// Adds a new managed file.
    /// </summary>
    /// <param name="fid">File parent feature</param>
    /// <param name="filename">File to associate</param>
    /// <param name="title">File title</param>
    public void Add(long fid, string filename, string title)
    {
        // Author and commentary are written as empty strings.
        var item = new DocumentManagerItem();
        item.Fid = fid;
        item.Filename = filename;
        item.Title = title;

        var writer = new Autodesk.Map.IM.Data.Tools.RecordWriter(this.Document.Connection, "TB_FEATURE_DOCUMENT");

        writer.WriteNext("TB_FEATURE_DOCUMENT_S1", "ID");
        writer.WriteProperties(item);
        writer.Insert();
    }

    /// <summary>
    /// Updates a managed file record.
    /// </summary>
    /// <param name="item"></param>
    public void Update(DocumentManagerItem item)
    {
        var writer = new Autodesk.Map.IM.Data.Tools.RecordWriter(this.Document.Connection, "TB_FEATURE_DOCUMENT");

        // The row is matched on item.Id, so the item must come from GetItems.
        writer.WriteKey("ID", item.Id);
        writer.WriteProperties(item);
        writer.Update();
    }

    /// <summary>
    /// Removes all references to a file.
    /// </summary>
    /// <param name="fid"></param>
    public void Remove(long fid)
    {
        // Deletes every attachment row of the feature; only database rows are removed.
        this.Document.ConnectionTools.ExecuteNonQuery("delete from TB_FEATURE_DOCUMENT where fid_parent=:p1", fid);
    }

    /// <summary>
    /// Removes the specified associated file.
    /// </summary>
    /// <param name="item"></param>
    public void Remove(DocumentManagerItem item)
    {
        this.Document.ConnectionTools.ExecuteNonQuery("delete from TB_FEATURE_DOCUMENT where id=:p1", item.Id);
    }

    /// <summary>
    /// Shows the associated file using the default wrapper.
    /// </summary>
    /// <param name="item"></param>
    public void ShowFile(DocumentManagerItem item)
    {
        // Filename is passed unchanged, so it may hold a path or a URL.
        this.Document.ApplicationObject.OpenUrl(item.Filename);
    }

    /// <summary>
    /// Gets a collection of DocumentManagerItem for a specific feature.
    /// </summary>
    /// <param name="fid"></param>
    /// <returns>An ArrayList with DocumentManagerItem</returns>
    public System.Collections.ArrayList GetItems(long fid)
    {
        var items = new System.Collections.ArrayList();

        var reader = new Autodesk.Map.IM.Data.Tools.RecordReader(this.Document.Connection);
        // Returns an empty list when the feature has no attachments.
        reader.Open("select * from TB_FEATURE_DOCUMENT where fid_parent=:p1", fid);
        while (reader.Read())
        {
            var item = new DocumentManagerItem();
            reader.ReadProperties(item);
            // Id is set separately because ReadProperties fills only serializable properties.
            item.Id = reader.LngValue("id");
            items.Add(item);
        }
        reader.Close();

        return items;
    }
    #endregion
}
#endregion
