/*
 * Finds feature class attributes that are not found in TBAttribute, and on fix updates each
 * selected one. Analyze stores the feature class and the attribute as the two values of each
 * Result. Fix reads them back by position, so both methods depend on that order. Fix counts an
 * issue as fixed only when the attribute's Update returns true.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
	public class TBAttribute : DatabaseCheck, IFixable
	{
		#region public enums ----------------------------------------------
		public enum Issue
		{
			[LRKeyDescription("TBAttributeAttributeMissingInTbAttribute")]
			AttributeMissingInTbAttribute,
		}
		#endregion
		#region constructor -----------------------------------------------
		public TBAttribute()
		{
			ResultsTitle = new string[2] { Resources.ResultColumnFC, Resources.ResultColumnAttribute };
		}
		#endregion
		#region public override properties --------------------------------
		public override string Title
		{
			get { return Resources.TBAttributeTitle; }
		}
		public override string Description
		{
			get	{ return Resources.TBAttributeDescription; }
		}
		#endregion
		#region public overrideed functions --------------------------------
		public override void Analyze(IStatusDisplay statusDisplay)
		{
			// One step per feature class, including classes skipped below.
			statusDisplay.Maximum = Connection.FeatureClasses.Count;

			foreach (FeatureClass featureClass in Connection.FeatureClasses)
			{
				if (statusDisplay.CancelRequested) return;

				statusDisplay.Status = string.Format(Resources.TBAttributeStatusAnalyzing, featureClass.Name);
				statusDisplay.PerformStep();

				// Classes without a table or not valid on the database are skipped, so their
				// attributes are never checked.
				if ((featureClass.TableDoesNotExist == false) && featureClass.IsValidOnDb())
				{
					foreach (Attribute attribute in featureClass.Attributes)
					{
						if (attribute.IsFoundInTBAttribute == false)
						{
							Results.Add(new Result(Issue.AttributeMissingInTbAttribute, featureClass, attribute));
						}
					}
				}
			}
		}

		#endregion
		#region IFixable Members

		public int? FixedIssues
		{
			get;
			set;
		}

		public void Fix(IStatusDisplay statusDisplay)
		{
			// Set to zero before the loop, so a cancelled fix reports only the attributes updated
			// so far.
			FixedIssues = 0;

			statusDisplay.Maximum = Results.Count;

			foreach (Result result in Results)
			{
				if (statusDisplay.CancelRequested)
					return;

				statusDisplay.PerformStep();

                // Deselected results still take a progress step.
                if (result.IsSelected)
                {
					FeatureClass featureClass = result.Values[0] as FeatureClass;
					Attribute attribute = result.Values[1] as Attribute;

					// A result whose values are not a FeatureClass and an Attribute is skipped
					// without a message.
					if ((featureClass != null) && (attribute != null))
					{
						statusDisplay.Status = string.Format(Resources.TBAttributeStatusFixing, featureClass.Name, attribute.Name);

						// A false from Update adds no message and no count. It shows only as a gap
						// between FixedIssues and the result count, which GetFinishedStatus
						// reports as Information.
						if (attribute.Update() == true)
						{
							FixedIssues++;
							Messages.Add(new Message(string.Format(Resources.TBAttributeAttributeAdded, featureClass.Name, attribute.Name), Status.Information));
						}
					}
                }
			}
		}
		#endregion
	}
}
