using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
	/// <summary>
	/// Carries the comparison result that a delete command acts on.
	/// </summary>
	public class DeleteComparisonCmdContext : CmdContext
    {
        #region Properties
        private IComparisonResult mResult;
        /// <summary>
        /// Gets the comparison result
        /// </summary>
        public IComparisonResult ComparisonResult
        {
            get { return mResult; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="result">comparison result for the command</param>
        public DeleteComparisonCmdContext(IComparisonResult result)
        {
            mResult = result;
        }
        #endregion
    }
}
