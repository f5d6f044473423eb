using System;

namespace Autodesk.Connectivity.WebServices
{
    // The folders of one request.
    public partial class FolderArray
    {
        public Folder[] Folders { get; set; }
    }
}
