/*
 * String constants that name document events, each with a value equal to its own name. The private
 * constructor means the class is never instantiated and serves only as a holder for these
 * identifiers.
 */
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Common.Events.Documents
{
    public class DocumentEventIdentifier
    {
        /// <summary>
        /// These values are const, so they are compiled into each caller's code. Changing a value
        /// requires rebuilding the code that uses it.
        /// </summary>
        public const string SectionsAdded = "SectionsAdded";
        public const string SectionsDeleted = "SectionsDeleted";
        public const string SectionsDeleting = "SectionsDeleting";
        public const string SectionsReplace = "SectionsReplace";
        public const string SectionActivating = "SectionActivating";
        public const string SectionActivated = "SectionActivated";
        public const string FolderActivating = "FolderActivating";
        public const string FolderActivated = "FolderActivated";
        public const string FocusedElementChanged = "FocusedElementChanged";
        public const string SelectionChanged = "SelectionChanged";
        public const string Updating = "Updating";
        public const string Updated = "Updated";
        public const string PropertiesChanged = "PropertiesChanged";
        public const string Reordered = "Reordered";
        public const string FolderCreated = "FolderCreated";
        public const string ComparisonResultCreated = "ComparisonResultCreated";
        public const string ComparisonResultDeleted = "ComparisonResultDeleted";
        public const string ComparisonResultModified = "ComparisonResultModified";
        public const string ComparisonResultSelected = "ComparisonResultSelected";
        public const string SectionNamesChanged = "SectionNamesChanged";
        public const string SectionsImported = "SectionsImported";

        /// <summary>
        /// Because this is the only constructor and it is private, the class can be neither
        /// instantiated nor subclassed from outside.
        /// </summary>
        private DocumentEventIdentifier(){}
    }//DocumentEventIdentifier	

}
