using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Command event arguments for a file; the inputs are copies of the caller's.
    /// </summary>
    [XmlType]
    [Serializable]
    public sealed class AddFileCommandEventArgs : WebServiceCommandEventArgs
    {
        public readonly long FolderId;
        public readonly string FileName;
        public readonly string Comment;
        public readonly DateTime LastWrite;
        public readonly FileAssocParam[] Associations;
        public readonly BOM Bom;
        public readonly FileClassification FileClassification;
        public readonly bool Hidden;
        public File ReturnValue { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public AddFileCommandEventArgs(long folderId, string fileName, string comment, DateTime lastWrite, FileAssocParam[] associations, BOM bom, FileClassification fileClass, bool hidden)
        {
            this.FolderId = folderId;
            this.FileName = fileName;
            this.Comment = comment;
            this.LastWrite = lastWrite;
            this.Associations = Util.DeepCopy(associations);
            this.Bom = Util.DeepCopy(bom);
            this.FileClassification = fileClass;
            this.Hidden = hidden;
        }

        internal override void SetReturnValue(object[] results)
        {
            this.ReturnValue = Util.DeepCopy((File)results[0]);
        }
    }

    /// <summary>
    /// Command event arguments for a folder; the inputs are copies of the caller's.
    /// </summary>
    [XmlType]
    [Serializable]
    public sealed class AddFolderCommandEventArgs : WebServiceCommandEventArgs
    {
        public readonly string FolderName;
        public readonly long ParentFolderId;
        public readonly bool IsLibraryFolder;
        public Folder ReturnValue { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public AddFolderCommandEventArgs(string name, long parentId, bool isLibrary)
        {
            this.FolderName = name;
            this.ParentFolderId = parentId;
            this.IsLibraryFolder = isLibrary;
        }

        internal override void SetReturnValue(object[] results)
        {
            this.ReturnValue = Util.DeepCopy((Folder)results[0]);
        }
    }

    /// <summary>
    /// Command event arguments for an item; the inputs are copies of the caller's.
    /// </summary>
    [XmlType]
    [Serializable]
    public sealed class AddItemCommandEventArgs : WebServiceCommandEventArgs
    {
        public readonly long CategoryId;
        public Item ReturnValue { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public AddItemCommandEventArgs(long categoryId)
        {
            this.CategoryId = categoryId;
        }

        internal override void SetReturnValue(object[] results)
        {
            this.ReturnValue = Util.DeepCopy((Item)results[0]);
        }
    }

    /// <summary>
    /// Command event arguments for items deleted; the inputs are copies of the caller's.
    /// </summary>
    [XmlType]
    [Serializable]
    public sealed class DeleteItemCommandEventArgs : WebServiceCommandEventArgs
    {
        public readonly long[] ItemMasterIds;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public DeleteItemCommandEventArgs(long[] itemMasterIds)
        {
            this.ItemMasterIds = Util.DeepCopy(itemMasterIds);
        }
    }

    /// <summary>
    /// Command event arguments for items opened for editing; the inputs are copies of the caller's.
    /// </summary>
    [XmlType]
    [Serializable]
    public sealed class EditItemCommandEventArgs : WebServiceCommandEventArgs
    {
        public readonly long[] ItemRevisionIds;
        public Item[] ReturnValue { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public EditItemCommandEventArgs(long[] itemRevisionIds)
        {
            this.ItemRevisionIds = Util.DeepCopy(itemRevisionIds);
        }

        internal override void SetReturnValue(object[] results)
        {
            this.ReturnValue = Util.DeepCopy((Item[])results[0]);
        }
    }

    /// <summary>
    /// Command event arguments for items committed; the inputs are copies of the caller's.
    /// </summary>
    [XmlType]
    [Serializable]
    public sealed class CommitItemCommandEventArgs : WebServiceCommandEventArgs
    {
        public readonly long[] ItemRevisionIds;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public CommitItemCommandEventArgs(long[] itemRevisionIds)
        {
            this.ItemRevisionIds = Util.DeepCopy(itemRevisionIds);
        }
    }

    /// <summary>
    /// Command event arguments for item life cycle states; the inputs are copies of the caller's.
    /// </summary>
    [XmlType]
    [Serializable]
    public sealed class UpdateItemLifeCycleStateCommandEventArgs : WebServiceCommandEventArgs
    {
        public readonly long[] ItemMasterIds;
        public readonly long[] ToStateIds;
        public readonly string Comment;
        public Item[] ReturnValue { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public UpdateItemLifeCycleStateCommandEventArgs(long[] itemMasterIds, long[] toStateIds, string comment)
        {
            this.ItemMasterIds = Util.DeepCopy(itemMasterIds);
            this.ToStateIds = Util.DeepCopy(toStateIds);
            this.Comment = comment;
        }

        internal override void SetReturnValue(object[] results)
        {
            this.ReturnValue = Util.DeepCopy((Item[])results[0]);
        }
    }

    /// <summary>
    /// Command event arguments for items promoted; the inputs are copies of the caller's.
    /// </summary>
    [XmlType]
    [Serializable]
    public sealed class PromoteItemCommandEventArgs : WebServiceCommandEventArgs
    {
        public readonly long[] ItemRevisionIds;
        public readonly long[] FileIds;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PromoteItemCommandEventArgs(long[] itemRevisionIds, long[] fileIds)
        {
            this.ItemRevisionIds = Util.DeepCopy(itemRevisionIds);
            this.FileIds = Util.DeepCopy(fileIds);
        }
    }

    /// <summary>
    /// Command event arguments for custom entity life cycle states; the inputs are copies of the caller's.
    /// </summary>
    [XmlType]
    [Serializable]
    public sealed class UpdateCustomEntityLifeCycleStateCommandEventArgs : WebServiceCommandEventArgs
    {
        public readonly long[] CustomEntityIds;
        public readonly long[] ToStateIds;
        public readonly string Comment;
        public CustEnt[] ReturnValue { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public UpdateCustomEntityLifeCycleStateCommandEventArgs(long[] customEntityIds, long[] toStateIds, string comment)
        {
            this.CustomEntityIds = Util.DeepCopy(customEntityIds);
            this.ToStateIds = Util.DeepCopy(toStateIds);
            this.Comment = comment;
        }

        internal override void SetReturnValue(object[] results)
        {
            this.ReturnValue = Util.DeepCopy((CustEnt[])results[0]);
        }
    }
}
