using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
	/// <summary>
	/// This is a sub-class for data saving for command context
	/// </summary>
	public class CreateComparisonCmdContext : CmdContext
	{
        /// <summary>
        /// Set once in the constructor and exposed read-only. It may be null, since the constructor
        /// does not check it.
        /// </summary>
        private IDocumentElement mCompareDocument;

        /// <summary>
        /// Constructor of this class
        /// </summary>
        /// <param name="document">the document that to be compared</param>
        public CreateComparisonCmdContext(IDocumentElement document)
		{
			mCompareDocument = document;
		}

        /// <summary>
        /// Property of compare document
        /// </summary>
        public IDocumentElement CompareDocument
		{
            get 
            {
                return mCompareDocument;
            }
		}
	}
}
