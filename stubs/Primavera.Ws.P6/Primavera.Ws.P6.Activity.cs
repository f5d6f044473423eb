// Stands in for the scheduling server's activity service proxy (see ServiceStandIn). An activity
// carries each date as a value and a ...Specified flag, as the service's messages do.
using System;
using System.ComponentModel;

namespace Primavera.Ws.P6.Activity
{
    public partial class Activity
    {
        public int ObjectId { get; set; }
        public int? WBSObjectId { get; set; }
        public string Name { get; set; }
        public string GUID { get; set; }
        public DateTime StartDate { get; set; }
        public bool StartDateSpecified { get; set; }
        public DateTime FinishDate { get; set; }
        public bool FinishDateSpecified { get; set; }
    }

    public enum ActivityFieldType
    {
        ActualFinishDate,
        ActualStartDate,
        BaselineFinishDate,
        BaselineStartDate,
        CalendarName,
        EarlyFinishDate,
        EarlyStartDate,
        FinishDate,
        GUID,
        Id,
        LateFinishDate,
        LateStartDate,
        LevelingPriority,
        Name,
        NotesToResources,
        ObjectId,
        PercentComplete,
        PlannedFinishDate,
        PlannedStartDate,
        PrimaryResourceName,
        ProjectId,
        ProjectObjectId,
        ReviewStatus,
        StartDate,
        Status,
        Type,
        WBS,
        WBSCode,
        WBSName,
        WBSObjectId,
    }

    public partial class ReadActivities
    {
        public string Filter { get; set; }
        public ActivityFieldType[] Field { get; set; }
    }

    public partial class ReadActivitiesCompletedEventArgs : AsyncCompletedEventArgs
    {
        public ReadActivitiesCompletedEventArgs(Activity[] result, Exception error) : base(error, false, null) { Result = result; }
        /// <summary>
        /// Reading Result when Error is set gives null here, whereas a generated proxy's Result
        /// first calls RaiseExceptionIfNecessary and so throws.
        /// </summary>
        public Activity[] Result { get; private set; }
    }

    public delegate void ReadActivitiesCompletedEventHandler(object sender, ReadActivitiesCompletedEventArgs e);

    public partial class ActivityPortBinding : ServiceStandIn
    {
        public event ReadActivitiesCompletedEventHandler ReadActivitiesCompleted;

        public void ReadActivitiesAsync(ReadActivities request)
        {
            // The event fires synchronously, before this call returns, and the request is ignored.
            ReadActivitiesCompleted?.Invoke(this, new ReadActivitiesCompletedEventArgs(null, Unreachable()));
        }
    }
}
