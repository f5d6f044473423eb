/*
 * Finds invalid database objects of the kinds the enum lists (views, triggers, packages, package
 * bodies, procedures and functions) and has them handled on fix. All database work is done by an
 * IInvalidDatabaseObjects implementation that ChecksFactory picks for the current Connection.
 * Analyze takes one progress step and then passes this check to a new implementation, which fills
 * Results and Messages. Fix and IsSupported each create their own implementation the same way.
 */
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
	public class InvalidDatabaseObjects : DatabaseCheck, IFixable
	{
		#region OracleObjectType Enum
	    /// <summary>
	    /// Internal, so only code in this assembly can use these kinds. Each value carries a
	    /// localization key through its attribute.
	    /// </summary>
	    internal enum OracleObjectType
		{
			[LRKeyDescription("InvalidObjectsIssueView")]
			View,
			[LRKeyDescription("InvalidObjectsIssueTrigger")]
			Trigger,
			[LRKeyDescription("InvalidObjectsIssuePackage")]
			Package,
			[LRKeyDescription("InvalidObjectsIssuePackageBody")]
			PackageBody,
			[LRKeyDescription("InvalidObjectsIssueProcedure")]
			Procedure,
			[LRKeyDescription("InvalidObjectsIssueFunction")]
			Function
		}
		#endregion

		#region constructor -----------------------------------------------
		public InvalidDatabaseObjects()
		{
            ResultsTitle = new string[1] { Resources.ResultColumnObjectName };
		}
		#endregion

		#region public override properties --------------------------------
		public override string Title
		{
            get { return Resources.InvalidObjectsTitle; }
		}
		public override string Description
		{
            get { return Resources.InvalidObjectsDescription; }
		}
        public override bool IsSupported
        {
            get
            {
                IInvalidDatabaseObjects invalidDatabaseObjects = ChecksFactory.Create(Connection).CreateInvalidDatabaseObjects();
                return invalidDatabaseObjects.IsSupported(Connection);
            }
        }
        #endregion
		#region public overrideed functions --------------------------------
		public override void Analyze(IStatusDisplay statusDisplay)
		{
			// The whole analysis counts as one step, taken before the work starts, so the bar is
			// already at its maximum while the implementation runs.
			statusDisplay.Maximum = 1;
            statusDisplay.Status = Resources.InvalidObjectsStatusAnalyzing;
			statusDisplay.PerformStep();

			GetInvalidObjects(statusDisplay);
		}

        #endregion
        #region private helper functions --------------------------------
		/// <summary>
		/// Creates a fresh implementation for the current Connection on each call.
		/// </summary>
		private void GetInvalidObjects(IStatusDisplay statusDisplay)
		{
            IInvalidDatabaseObjects invalidDatabaseObjects = ChecksFactory.Create(Connection).CreateInvalidDatabaseObjects();
            invalidDatabaseObjects.Analyze(this, statusDisplay);
		}
		#endregion
		#region IFixable Members

		public int? FixedIssues
		{
			get;
			set;
		}

		/// <summary>
		/// Another new implementation is created here, so nothing carries over from Analyze except
		/// what is stored on this check.
		/// </summary>
		public void Fix(IStatusDisplay statusDisplay)
		{
            IInvalidDatabaseObjects invalidDatabaseObjects = ChecksFactory.Create(Connection).CreateInvalidDatabaseObjects();
            invalidDatabaseObjects.Fix(this, statusDisplay);
		}
		#endregion
	}
}
