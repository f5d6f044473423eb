namespace Autodesk.Takeoff.Core.Assign
{
    /// <summary>
    /// This class contains an assignment record with model item path 
    /// and TORApi combined with template item ID.
    /// </summary>
    internal class AssignmentRecord
    {
        private string mModelItemPath;
        private string mTemplateItemID;

        /// <summary>
        /// Private default constructor to prevent initialization of this class with zero arguments.
        /// </summary>
        private AssignmentRecord()
        {
        }
	
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="modelItemPath">The model item path of the record</param>
        /// <param name="templateItemID">The template item ID of the record</param>
        public AssignmentRecord(string modelItemPath, string templateItemID)
        {
            mModelItemPath = modelItemPath;
            mTemplateItemID = templateItemID;
        }

        /// <summary>
        /// Gets the full path of the model item associated with this assignment.
        /// </summary>
        public string ModelItemPath
        {
            get { return mModelItemPath; }
        }
        
        /// <summary>
        /// Gets the ID of the item associated with the model item in this assignment.
        /// </summary>
        public string TemplateItemID
        {
            get { return mTemplateItemID; }
        }
    }
}
