// Stands in for the scheduling server's project and WBS service proxies (see ServiceStandIn).
using System;
using System.ComponentModel;

namespace Primavera.Ws.P6.Project
{
    public partial class Project
    {
        public int ObjectId { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public string GUID { get; set; }
    }

    public enum ProjectFieldType
    {
        ObjectId,
        Id,
        Name,
        Status,
    }

    public partial class ReadProjects
    {
        public string Filter { get; set; }
        public ProjectFieldType[] Field { get; set; }
    }

    public partial class ReadProjectsCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ReadProjectsCompletedEventArgs(Project[] result, Exception error) : base(error, false, null) { Result = result; }
        /// <summary>
        /// Result gives null when Error is set, whereas a generated proxy's Result throws instead.
        /// ReadWBSCompletedEventArgs behaves the same way.
        /// </summary>
        public Project[] Result { get; private set; }
    }

    public delegate void ReadProjectsCompletedEventHandler(object sender, ReadProjectsCompletedEventArgs e);

    public partial class ProjectPortBinding : ServiceStandIn
    {
        public event ReadProjectsCompletedEventHandler ReadProjectsCompleted;

        public void ReadProjectsAsync(ReadProjects request)
        {
            // The event fires synchronously, before this call returns, and the request is ignored,
            // as ReadWBSAsync also does.
            ReadProjectsCompleted?.Invoke(this, new ReadProjectsCompletedEventArgs(null, Unreachable()));
        }
    }

    public partial class WBS
    {
        public int ObjectId { get; set; }
        public int? ParentObjectId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
    }

    public enum WBSFieldType
    {
        Code,
        Name,
        Status,
    }

    public partial class ReadWBS
    {
        public string Filter { get; set; }
        public WBSFieldType[] Field { get; set; }
    }

    public partial class ReadWBSCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ReadWBSCompletedEventArgs(WBS[] result, Exception error) : base(error, false, null) { Result = result; }
        public WBS[] Result { get; private set; }
    }

    public delegate void ReadWBSCompletedEventHandler(object sender, ReadWBSCompletedEventArgs e);

    public partial class WBSPortBinding : ServiceStandIn
    {
        public event ReadWBSCompletedEventHandler ReadWBSCompleted;

        public void ReadWBSAsync(ReadWBS request)
        {
            ReadWBSCompleted?.Invoke(this, new ReadWBSCompletedEventArgs(null, Unreachable()));
        }
    }
}
