using System;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Common.Events.Documents
{
	/// <summary>
	/// Events for sections, folders, sheet comparisons and document updates.
	/// </summary>
	public interface IDocumentEventManager : IEventNotifier
	{
        /// <summary>
        /// Fired by TakeoffProject.CreateSection(object baseTag, bool bCreateNewFolderForDesignImport).
        /// </summary>
        event EventHandler<SectionsEventArgs> SectionsAdded;

        /// <summary>
        /// Fires before SectionsDeleted and takes separate deleting arguments.
        /// </summary>
        event EventHandler<SectionsDeletingEventArgs> SectionsDeleting;

        /// <summary>
        /// Fired by TakeoffProject.DeleteSectionCore(TakeoffSectionImpl).
        /// </summary>
        event EventHandler<SectionsEventArgs> SectionsDeleted;

        /// <summary>
        /// Fired by TakeoffProject.ReplaceSection(TakeoffSectionImpl pSection).
        /// </summary>
        event EventHandler<SectionsEventArgs> SectionsReplace;

        /// <summary>
        /// Fired by the IContentBrowser.SelectDocumentElement(object node, DocumentViewType documentViewType).
        /// </summary>
        event EventHandler<SectionEventArgs> SectionActivated;
        /// <summary>
        /// Cancellable counterpart fired before SectionActivated.
        /// </summary>
        event EventHandler<SectionCancelEventArgs> SectionActivating;

        event EventHandler<SectionEventArgs> FolderActivated;
        /// <summary>
        /// Cancellable counterpart fired before FolderActivated.
        /// </summary>
        event EventHandler<SectionCancelEventArgs> FolderActivating;

        event EventHandler<SectionsEventArgs> SelectionChanged;

        event EventHandler<SectionEventArgs> FocusedElementChanged;

        /// <summary>
        /// Fired by TakeoffProject.UpdateDocument(bool bIgnoreHold)
        /// </summary>
        event EventHandler<DocumentEventArgs> Updating;
        event EventHandler<DocumentEventArgs> Updated;

        /// <summary>
        /// Fired by TakeoffProject.ApplyDocumentPropertiesEdit(Common.Interfaces.TIPResultData resultData).
        /// </summary>
        event EventHandler<SectionPropertyChangedEventArgs> PropertiesChanged;

        /// <summary>
        /// Fired by the IContentBrowser when sections are reordered by user drag and drop operations
        /// </summary>
        event EventHandler<SectionsEventArgs> Reordered;        

        event EventHandler<SectionEventArgs> FolderCreated;

        /// <summary>
        /// Sheet comparison lifecycle and selection.
        /// </summary>
        event EventHandler<ComparisonResultEventArgs> SheetComparisonCreated;
        event EventHandler<ComparisonResultEventArgs> SheetComparisonDeleted;
        event EventHandler<ComparisonResultEventArgs> SheetComparisonModified;
        event EventHandler<ComparisonResultEventArgs> SheetComparisonSelected; 

        event EventHandler<SectionNamesChangedEventArgs> SectionNamesChanged;

        event EventHandler<SectionsEventArgs> SectionsImported;
	}
}
