using System;

namespace Autodesk.Connectivity.WebServices
{
    // The files of one request.
    public partial class FileArray
    {
        public File[] Files { get; set; }
    }
}
