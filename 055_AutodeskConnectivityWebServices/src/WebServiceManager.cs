namespace Autodesk.Connectivity.WebServices
{
    ///<summary>
    /// Command event arguments for UpdateFileLifeCycleStateCommand commands.
    ///</summary>
    [System.Xml.Serialization.XmlType]
    [System.Serializable]
    public sealed class UpdateFileLifeCycleStateCommandEventArgs : WebServiceCommandEventArgs
    {
        /// <summary>
        /// File master id used as input.
        /// </summary>
        public readonly long[] FileMasterIds;
        /// <summary>
        /// New life cycle state used as input.
        /// </summary>
        public readonly long[] ToStateIds;
        /// <summary>
        /// Comment used as input.
        /// </summary>
        public readonly string Comment;
        /// <summary>
        /// Pre-update state of the file(s) as output.
        /// </summary>
        public File[] ReturnValue { get; private set; }

        /// <summary>
        /// Constructor for UpdateFileLifeCycleStateCommandEventArgs.
        /// </summary>
        /// <param name="fileMasterIds">File master id used as input.</param>
        /// <param name="toStateIds">New life cycle state used as input.</param>
        /// <param name="comment">Comment used as input.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public UpdateFileLifeCycleStateCommandEventArgs(long[] fileMasterIds, long[] toStateIds, string comment)
        {
            // Arrays are copied so that later changes by the caller to its own arrays do not alter
            // what event handlers see.
            this.FileMasterIds = Util.DeepCopy(fileMasterIds);
            this.ToStateIds = Util.DeepCopy(toStateIds);
            this.Comment = comment;
            // Stays null until the call completes, and stays null if the server call fails.
            this.ReturnValue = null;
        }

        /// <summary>
        /// results[0] is the service call's return value, so it must be a File array.
        /// </summary>
        internal override void SetReturnValue(object[] results)
        {
            // Handlers receive a copy, so editing it cannot change the array the caller gets back.
            this.ReturnValue = Util.DeepCopy((File[])results[0]);
        }
    }

    ///<summary>
    /// Command event arguments for UpdateFolderLifeCycleStateCommand commands.
    ///</summary>
    [System.Xml.Serialization.XmlType]
    [System.Serializable]
    public sealed class UpdateFolderLifeCycleStateCommandEventArgs : WebServiceCommandEventArgs
    {
        /// <summary>
        /// Folder id used as input.
        /// </summary>
        public readonly long[] FolderIds;
        /// <summary>
        /// New life cycle state used as input.
        /// </summary>
        public readonly long[] ToStateIds;
        /// <summary>
        /// Comment used as input.
        /// </summary>
        public readonly string Comment;
        /// <summary>
        /// Pre-update state of the folder(s) as output.
        /// </summary>
        public Folder[] ReturnValue { get; private set; }

        /// <summary>
        /// Constructor for UpdateFolderLifeCycleStateCommandEventArgs.
        /// </summary>
        /// <param name="folderIds">Folder id used as input.</param>
        /// <param name="toStateIds">New life cycle state used as input.</param>
        /// <param name="comment">Comment used as input.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public UpdateFolderLifeCycleStateCommandEventArgs(long[] folderIds, long[] toStateIds, string comment)
        {
            // Arrays are copied so that later changes by the caller to its own arrays do not alter
            // what event handlers see.
            this.FolderIds = Util.DeepCopy(folderIds);
            this.ToStateIds = Util.DeepCopy(toStateIds);
            this.Comment = comment;
            this.ReturnValue = null;
        }

        /// <summary>
        /// results[0] is the service call's return value, so it must be a Folder array.
        /// </summary>
        internal override void SetReturnValue(object[] results)
        {
            // Handlers receive a copy, so editing it cannot change the array the caller gets back.
            this.ReturnValue = Util.DeepCopy((Folder[])results[0]);
        }
    }
}
