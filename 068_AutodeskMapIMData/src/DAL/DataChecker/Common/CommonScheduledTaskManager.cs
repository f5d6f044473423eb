/*
 * Default scheduled-task manager: it keeps the connection for subclasses, reports no task names
 * and ignores registration requests. Its members are virtual so subclasses can replace this no-op
 * behavior.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.DataChecker;

namespace Autodesk.Map.IM.Data.DAL.DataChecker.Common {
	public class CommonScheduledTaskManager : IScheduledTaskManager {
		private TBConnection connection;

		public CommonScheduledTaskManager(TBConnection connection) {
			this.connection = connection;
		}

		/// <summary>
		/// Returns a new empty list on each call.
		/// </summary>
		public virtual ICollection<string> ScheduledTaskNames { get { return new List<string>(); } }

		public virtual void RegisterDataCheckerScheduledTask(string scheduledTaskName, DateTime startTime, string weekdaysDb) { }

		protected TBConnection TbConnection { get { return connection; } }
	}
}
