namespace Autodesk.Map.IM.Data.DAL.DataChecker
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for registering and listing scheduled tasks.
    /// </summary>
    public interface IScheduledTaskManager
    {
        /// <summary>
        /// All registered data checker scheduled tasks.
        /// </summary>
        ICollection<string> ScheduledTaskNames { get; }

        /// <summary>
        /// Register a scheduled task for data checker. The registered script will call the autodesk.tb3.dc.user_rule.executeScheduledRule stored procedure with right parameter to execute all scheduled rules having the same schedule name and overlapped with input schedule repeat days at the time executing the script. Notice: Empty or <code>null</code> input schedule repeat names are not allowed. Repeatedly registrations will be overwritten.  
        /// Notice: 
        /// <list type="bullet">
        /// <item>Script name is designed the same as schedule name. If the schedule name has invalid characters for script name, exception will be thrown.</item>
        /// <item>Script language is DOS CMD for Windows and Shell for Insi.</item>
        /// <item>TBSYS must be connected as owner to register scheduled tasks, and the owner of container is the owner of the scheduled tasks.</item>
        /// <item>Script is available only for TBSYS with TB3 data model and the required package installed.</item>
        /// </list>
        /// </summary> 
        /// <param name="scheduledTaskName">Target schedule task name.</param> 
        /// <param name="startTime">Schedule start time in local time zone.</param> 
        /// <param name="weekdaysDb">Schedule availble weekdays database presented numbers.</param> 
        void RegisterDataCheckerScheduledTask(string scheduledTaskName, System.DateTime startTime, string weekdaysDb);
    }
}
