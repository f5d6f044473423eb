/*
 * Checks sequence values, reporting each sequence and its difference as the Issue and columns name
 * them. All database work is done by an ISequences implementation that ChecksFactory picks for the
 * current Connection. IsSupported, Analyze and Fix each create a new implementation and pass this
 * check in. That implementation then fills Results and Messages and sets FixedIssues.
 */
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
	public class Sequences : DatabaseCheck, IFixable
	{
		#region public enums ----------------------------------------------
		public enum Issue
		{
			[LRKeyDescription("SequencesValueNotCorrect")]
			ValueNotCorrect,
		}
		#endregion

		#region constructor -----------------------------------------------
		public Sequences()
		{
            // Results carry two values in column order: the sequence name, then the difference.
            ResultsTitle = new string[2] { Resources.SequencesColumnName, Resources.SequencesColumnDifference };
		}
		#endregion

		#region public override properties --------------------------------
		public override string Title
		{
            get { return Resources.SequencesTitle; }
		}
		
		public override string Description
		{
            get { return Resources.SequencesDescription; }
		}
        /// <summary>
        /// Support depends on the database behind Connection.
        /// </summary>
        public override bool IsSupported
        {
            get
            {
                ISequences sequences = ChecksFactory.Create(Connection).CreateSequences();
                return sequences.IsSupported(Connection);
            }
        }

        #endregion
		#region public overrideed functions --------------------------------
		public override void Analyze(IStatusDisplay statusDisplay)
		{
            ISequences sequences = ChecksFactory.Create(Connection).CreateSequences();
            sequences.Analyze(this, statusDisplay);
		}
		#endregion
		#region IFixable Members

		public int? FixedIssues
		{
			get;
			set;
		}

		/// <summary>
		/// The fix gets its own implementation, which receives this check and the Results from
		/// Analyze stored on it.
		/// </summary>
		public void Fix(IStatusDisplay statusDisplay)
		{
            ISequences sequences = ChecksFactory.Create(Connection).CreateSequences();
            sequences.Fix(this, statusDisplay);
		}
		#endregion
	}
}
