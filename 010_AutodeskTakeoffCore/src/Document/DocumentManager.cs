/*
 * Keeps an in-memory tree of document elements (sections and folders) in step with a hierarchical
 * content browser mediator, and reports each change through the core's document event manager.
 * Mediator handlers map browser nodes to elements through the section builder. They change
 * mElements or folder children while notifications are suspended, then raise one batch event.
 * Activation happens in two steps: Activate raises a cancelable "SectionActivating". The section
 * becomes ActivatedSection only when the mediator reports activation, which also refreshes the
 * sheet's scale, units, thumbnail and size and sets IsReady. If no mediator exists at
 * construction, wiring and creation of the data processor wait for the core's initialized event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Commands.UI;
using Autodesk.Takeoff.Core.Documents;
using Autodesk.Takeoff.Core.Document.Sections;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Document
{
    /// <summary>
    /// DataProcessor and mMediator stay null until a composite viewer with a mediator is found,
    /// either in the constructor or when the core is initialized. Members that call DataProcessor
    /// depend on that wiring having happened first.
    /// </summary>
    internal class DocumentManager : IDocumentManager, IDisposable
    {
        #region Fields

        /// <summary>
        /// Holds only top-level elements; nested elements live in their IFolder parent. The field
        /// initializer is replaced by a fresh list in InitializeFields.
        /// </summary>
        private List<IDocumentElement> mElements = new List<IDocumentElement>();
        /// <summary>
        /// The Selection setter copies new items into this same list, so a read-only view handed
        /// out earlier shows later selections too.
        /// </summary>
        private List<IDocumentElement> mSelectedElements = new List<IDocumentElement>();

        private ITakeoffInstance mTakeoffInstance;

        /// <summary>
        /// Maps browser nodes to document elements (FindElement, Build) and is told when a node's
        /// element is removed or restored.
        /// </summary>
        private SectionBuilder mSectionBuilder;

        private Hashtable mNodesHash = new Hashtable();

        /// <summary>
        /// Elements removed by the browser delete event, keyed by their node. If the same node is
        /// added back, the added handler restores the existing element instead of building a new
        /// one. Cleared when the whole content is replaced.
        /// </summary>
        private Dictionary<HierarchicalContentBrowserNode, IDocumentElement> mDeletedNodes = new Dictionary<HierarchicalContentBrowserNode, IDocumentElement>();

        /// <summary>
        /// Set only through the ActivatedSection setter, which the mediator activated handler
        /// calls.
        /// </summary>
        private ISection mActivatedSection;

        /// <summary>
        /// When null, FocusedElement falls back to the activated section.
        /// </summary>
        private IDocumentElement mFocusedElement;

        private IDocumentDataProcessor mDataProcessor;

        private HierarchicalContentBrowserMediator mMediator;

        /// <summary>
        /// Cleared by Activate for a section and set again only once the mediator reports the
        /// activation, so it is false while an activation is in progress.
        /// </summary>
        private bool mIsReady;

        /// <summary>
        /// True while ActivateAndWait is pumping messages. The activated handler clears it, and so
        /// does a cancelled section activation.
        /// </summary>
        private bool mWaiting;

        /// <summary>
        /// Set by ImportFiles; the next added event reports it in its SectionsAdded arguments and
        /// then clears it.
        /// </summary>
        private bool mIsImporting;

        private AdrDataChangeAdapter mADRAdapter;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instance"></param>
        public DocumentManager(ITakeoffInstance instance)
        {
            // Must run first: it sets mTakeoffInstance and mMediator, and the check below reads
            // mMediator.
            InitializeFields(instance);
            
            // Disposed in Dispose before the event handlers are unhooked.
            mADRAdapter = new AdrDataChangeAdapter(instance.TakeoffCore);

            // This list of subscriptions is repeated in TakeoffCore_TakeoffCoreInitialized and
            // undone in Dispose(bool), so a new handler has to be added in each of those places.
            if (mMediator != null)
            {
                mMediator.OnHierarchicalContentReplace += mediator_OnHierarchicalContentReplace;
                mMediator.OnHierarchicalContentActivated += mediator_OnHierarchicalContentActivated;
                mMediator.OnHierarchicalContentAdded += mediator_OnHierarchicalContentAdded;
                mMediator.OnHierarchicalContentReordered += mediator_OnHierarchicalContentReordered;
                mMediator.OnHierarchicalContentFolderNewed += mediator_OnHierarchicalContentFolderNewed;
                mMediator.OnSectionsNameChanged += mMediator_OnSectionsNameChanged;
                mMediator.OnHierarchicalContentDeleted += mediator_OnHierarchicalContentDeleted;
                mMediator.OnHierarchicalContentPropertiesUpdated += mMediator_OnHierarchicalContentPropertiesUpdated;
                mMediator.OnSectionNodesAdded += mediator_OnSectionNodesAdded;
            }
            else
            {
                // With no mediator yet, wiring is deferred until the core reports it is
                // initialized.
                instance.TakeoffCore.TakeoffCoreInitialized += TakeoffCore_TakeoffCoreInitialized;
            }
        }

        #endregion

        #region IDocumentManager

        /// <summary>
        /// Activates the given document.
        /// </summary>
        /// <param name="element">DocumentElement to activate</param>
        public void Activate(IDocumentElement element)
        {
            // For a section, only the cancelable "SectionActivating" event is raised here, and
            // IsReady drops to false. ActivatedSection, IsReady and "SectionActivated" change
            // later, in mediator_OnHierarchicalContentActivated.
            ISection section = element as ISection;
            if (section != null)
            {
                mIsReady = false;
                var args = new SectionCancelEventArgs(section, this);
                EventManager.Notify("SectionActivating", args);
                if (args.Cancel)
                {
                    // A veto ends any ActivateAndWait loop at once, because no activation event
                    // will follow.
                    mWaiting = false;
                }
            }
            else
            {
                // Folders activate synchronously: "FolderActivated" follows straight after
                // "FolderActivating" unless a listener cancels. Elements that are neither a
                // section nor a folder are ignored.
                IFolder folder = element as IFolder;
                if (folder != null)
                {
                    var e = new SectionCancelEventArgs(folder, this);
                    EventManager.Notify("FolderActivating", e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    EventManager.Notify("FolderActivated", new SectionEventArgs(folder, this));
                }
            }
        }

        /// <summary>
        /// Activates the given document.
        /// </summary>
        /// <param name="element">DocumentElement to activate</param>
        public void ActivateAndWait(IDocumentElement element)
        {
            // The flag is set before Activate runs so that a cancellation inside Activate can
            // clear it. For a folder the flag is false and the loop below never runs.
            mWaiting = element is ISection;
            Activate(element);
            // Pumps Windows messages until mediator_OnHierarchicalContentActivated clears
            // mWaiting. Only a section waits, and a cancelled activation clears the flag, so
            // otherwise the caller is blocked until a browser activation event arrives.
            while (mWaiting)
            {
                Application.DoEvents();
            }
        }

        #endregion

        #region ImportFiles

        public void ImportFiles(IEnumerable<string> fileList, bool infolder)
        {
            // Imports at the document's top level (null target) as children.
            ImportFiles(fileList, null, PasteStyle.AsChild, infolder);
        }

        public void ImportFiles(IEnumerable<string> fileList, IDocumentElement targetElement, PasteStyle addStyle, bool inFolder)
        {
            if (inFolder)
            {
                // The validated list is a lazy iterator, so the file checks run only when the data
                // processor enumerates it, and they run again on each enumeration.
                DataProcessor.ImportFilesWithPassword(fileList, targetElement, addStyle, GetValidatedFilePathListWithPassword(fileList));
            }
            else
            {
                DataProcessor.AddFilesWithoutFolder(fileList, targetElement, addStyle);
            }
            // Set after the processor call returns. The next mediator added event reads the flag
            // and resets it.
            mIsImporting = true;
        }

        /// <summary>
        /// Iterator method: nothing executes until it is enumerated. A null list, or no takeoff
        /// instance, yields nothing.
        /// </summary>
        private IEnumerable<TakeoffFileInfo> GetValidatedFilePathListWithPassword(IEnumerable<string> filePathList)
        {
            if (filePathList != null)
            {
                ITakeoffFileImport fileImport = null;
                if (mTakeoffInstance != null)
                {
                    fileImport = mTakeoffInstance.TakeoffCore.TakeoffFileImport;
                }
                foreach (string fileName in filePathList)
                {
                    if (fileImport != null)
                    {
                        string szReadPassword = string.Empty;
                        string szMessage = string.Empty;
                        double fVersion = 0;

                        // szReadPassword is passed by ref and may be filled in. szMessage comes
                        // back and is used below as the path of the file to check.
                        FileImportResult iValidity = fileImport.VerifyFileValidity(fileName, ref szReadPassword, false, false, out szMessage, out fVersion);

                        // This version's check has no wrong-password results: only valid files
                        // are listed, any other file is skipped.
                        if (iValidity != FileImportResult.OK)
                            continue;
                        // An empty message falls back to the original name; for example, "a.pdf"
                        // with no message is checked for existence as "a.pdf" itself.
                        if (string.IsNullOrEmpty(szMessage))
                            szMessage = fileName;

                        // Files whose resolved path does not exist on disk are skipped silently.
                        if (!System.IO.File.Exists(szMessage))
                        {
                            continue;
                        }

                        // Carries the requested name, the resolved path and the read password to
                        // the data processor.
                        TakeoffFileInfo info = new TakeoffFileInfo(fileName, szMessage, szReadPassword);
                        yield return info;
                    }
                }
            }
        }

        #endregion

        #region Section Manager

        /// <summary>
        /// Adds an <see cref="IDocumentElement"/> element to the end of the collection.
        /// </summary>
        /// <param name="element">The element added to the collection.</param>
        /// <param name="parent">The parent element of the element</param>
        public void AddElement(IDocumentElement element, IDocumentElement parent)
        {
            // Any parent that is not an IFolder, including null or a sheet, places the element at
            // the top level.
            IFolder parentFolder = parent as IFolder;
            if (parentFolder == null)
            {
                mElements.Add(element);
                // A null Parent marks a top-level element; DeleteElements relies on this to decide
                // whether to remove it from mElements or from a folder.
                element.Parent = null;
            }
            else
            {
                parentFolder.Add(element);
            }
            // Skipped while notifications are suspended; for example, the content replace handler
            // adds every root child through here and then sends a single "SectionsReplace".
            if (!EventManager.Suspended)
            {
                List<IDocumentElement> newElements = new List<IDocumentElement>();
                newElements.Add(element);
                EventManager.Notify("SectionsAdded", new SectionsEventArgs(newElements.AsReadOnly(), this));
            }
        }

        public void CreateNewFolder(IDocumentElement parent, string name)
        {
            IFolder parentFolder = parent as IFolder;
            // A non-folder parent is swapped for its own parent folder, so a new folder requested
            // on a sheet inside folder F is created in F. A null parent passes a null folder to
            // the data processor.
            if (parent != null && (parent.SectionType != SectionType.Folder))
            {
                parentFolder = parent.Parent as IFolder;
            }
            DataProcessor.CreateNewFolder(parentFolder, name);
        }

        /// <summary>
        /// Find takeoff sheet by name.
        /// </summary>
        /// <param name="href">name</param>
        /// <returns>Require sheet. If can't find, return null.</returns>
        public ISection FindSection(string href)
        {
            // Linear search over Sections using an exact, case-sensitive string comparison of
            // Href; the first match wins.
            foreach (ISection section in Sections)
            {
                if (section.Href == href)
                    return section;
            }
            return null;
        }

        /// <summary>
        /// Gets the collection of elements.
        /// </summary>
        public IList<IDocumentElement> Elements
        {
            get
            {
                // Read-only wrapper over the top-level list only; nested elements are reached
                // through their folders.
                return mElements.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the collection of sheets in this document.
        /// </summary>
        public IEnumerable<ISection> Sections
        {
            get
            {
                // Recomputed from mElements by SectionsLeveler on every access, so callers that
                // enumerate it more than once repeat that work.
                return SectionsLeveler.LevelSections(mElements);
            }
        }

        /// <summary>
        /// Gets or sets the currently focused document element.
        /// </summary>
        public IDocumentElement FocusedElement
        {
            get
            {
                return mFocusedElement != null ? mFocusedElement : mActivatedSection;
            }

            set
            {
                // Reference comparison: assigning the element that is already focused raises no
                // event. Assigning null makes the getter fall back to the activated section.
                if (mFocusedElement != value)
                {
                    mFocusedElement = value;
                    EventManager.Notify("FocusedElementChanged", new SectionEventArgs(mFocusedElement, this));
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of selected document elements.
        /// </summary>
        public IList<IDocumentElement> Selection
        {
            get
            {
                return mSelectedElements.AsReadOnly();
            }
            set
            {
                // The private list is never handed out, so any list assigned here is a different
                // reference: its items are copied in and "SelectionChanged" is raised each time.
                if (mSelectedElements != value)
                {
                    mSelectedElements.Clear();
                    mSelectedElements.AddRange(value);

                    // The event arguments wrap the live list, not a snapshot.
                    EventManager.Notify("SelectionChanged", new SectionsEventArgs(mSelectedElements, this));
                }
            }
        }

        public ISection ActivatedSection
        {
            get { return mActivatedSection; }
            set
            {
                // Marks the section visited and raises "SectionActivating" with plain
                // SectionEventArgs. Listeners can therefore receive this event both from Activate
                // (cancelable arguments) and from here.
                if (mActivatedSection != value)
                {
                    mActivatedSection = value;
                    if (mActivatedSection != null)
                    {
                        mActivatedSection.Visited = true;
                    }
                    EventManager.Notify("SectionActivating", new SectionEventArgs(ActivatedSection, this));
                }
            }
        }

        public UnitOfMeasurement DisplayUnit
        {
            get
            {
                // Starts at 0 and is cast to the enum after the settings call has filled it.
                // Requires an active project.
                int displayUnits = 0;
                mTakeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("DISPLAY_UNIT", ref displayUnits);
                return (UnitOfMeasurement)displayUnits;
            }
            set
            {
                // The change is a no-op when the stored setting already equals the value.
                if (DisplayUnit != value)
                {
                    mTakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("DISPLAY_UNIT", (int)value, true);

                    // Only sheet sections take display units, so the other sections are filtered
                    // out before the command is built.
                    IEnumerable<ISection> sections = SectionsLeveler.LevelSections(mElements);

                    IList<ISheetSection> sheets = new List<ISheetSection>();

                    foreach (ISection section in sections)
                    {
                        ISheetSection sheet = section as ISheetSection;
                        if (sheet != null)
                        {
                            sheets.Add(sheet);
                        }
                    }

                    // With no sheets, no command is sent, but the current viewer is still
                    // refreshed below.
                    if (sheets.Count > 0)
                    {
                        ModifyDisplayUnitsCommand command = new ModifyDisplayUnitsCommand(mTakeoffInstance, sheets, value);
                        mTakeoffInstance.TakeoffCore.OnCommandEvent(command);
                    }

                    // update current viewer
                    UpdateCanvasMeasurementCommand cmd = new UpdateCanvasMeasurementCommand(mTakeoffInstance, mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref);
                    cmd.Execute();
                }
            }
        }

        /// <summary>
        /// Deletes the given sections from tree.
        /// </summary>
        /// <param name="elements">The collection of elements to delete.</param>
        public void DeleteElements(IEnumerable<IDocumentElement> elements)
        {
            // Listeners get the sections of the requested elements through "SectionsDeleting".
            // They can cancel everything, or keep single sections by setting their entry in
            // DeletingSections to false.
            IEnumerable<ISection> sections = SectionsLeveler.LevelSections(elements);

            if (sections != null)
            {
                SectionsDeletingEventArgs e = new SectionsDeletingEventArgs(sections);
                EventManager.Notify("SectionsDeleting", e);

                if (e.Cancel)
                {
                    return;
                }

                // Notifications are suppressed while elements are removed, so listeners see only
                // the single "SectionsDeleted" sent afterwards.
                EventManager.Suspended = true;

                List<IDocumentElement> removedElements = new List<IDocumentElement>();
                foreach (IDocumentElement element in elements)
                {
                    ISection section = element as ISection;

                    bool shouldDelete = true;
                    // Elements that are not sections, and sections missing from the dictionary,
                    // are deleted. For example, a section mapped to false stays and is left out of
                    // removedElements.
                    if (section != null && e.DeletingSections.ContainsKey(section))
                    {
                        shouldDelete = e.DeletingSections[section];
                    }
                    if (shouldDelete)
                    {
                        // A null Parent means the element sits in mElements (see AddElement).
                        if (element.Parent == null)
                        {
                            mElements.Remove(element);
                        }
                        else
                        {
                            IFolder folder = element.Parent as IFolder;
                            if (folder != null)
                            {
                                folder.Delete(element);
                            }
                        }
                        removedElements.Add(element);
                    }
                }

                EventManager.Suspended = false;

                EventManager.Notify("SectionsDeleted", new SectionsEventArgs(removedElements, this));
            }
        }

        /// <summary>
        /// True between the mediator's activation of a section and the next call to Activate for a
        /// section.
        /// </summary>
        public bool IsReady
        {
            get { return mIsReady; }
        }
	
        #endregion

        #region Data Processor

        /// <summary>
        /// Null until a mediator has been found.
        /// </summary>
        public IDocumentDataProcessor DataProcessor
        {
            get
            {
                return mDataProcessor;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Applies browser-side edits of title, description and modification date to the matching
        /// elements. Each change is recorded with its old and new value, and one
        /// "PropertiesChanged" event is sent for the whole batch.
        /// </summary>
        private void mMediator_OnHierarchicalContentPropertiesUpdated(object sender, HierarchicalContentNodePropertiesUpdateEventArgs e)
        {
            if (e.NodeProperties == null)
                return;

            EventManager.Suspended = true;
            List<PropertyChangedData> changedProperties = new List<PropertyChangedData>();
            foreach (NodePropertyPair pair in e.NodeProperties)
            {
                // Nodes with no known element are skipped without a record.
                IDocumentElement tempEl = mSectionBuilder.FindElement(pair.ManagedNode);
                if (tempEl != null)
                {
                    // TakeoffPropertyType is a flag set, so one pair can update several
                    // properties; each flag is tested separately.
                    if ((pair.TakeoffPropertyType & TakeoffDocumentProperties.Title) != 0)
                    {
                        // The old value is captured before the assignment below overwrites it.
                        PropertyChangedData data = new PropertyChangedData(tempEl, TakeoffDocumentProperties.Title, tempEl.Title, ((ATreeNode)pair.ManagedNode).Title);
                        changedProperties.Add(data);
                        tempEl.Title = ((ATreeNode)pair.ManagedNode).Title;
                    }
                    if ((pair.TakeoffPropertyType & TakeoffDocumentProperties.Description) != 0)
                    {
                        PropertyChangedData data = new PropertyChangedData(tempEl, TakeoffDocumentProperties.Description, tempEl.Description, pair.ManagedNode.Description);
                        changedProperties.Add(data);
                        tempEl.Description = pair.ManagedNode.Description;
                    }
                    if ((pair.TakeoffPropertyType & TakeoffDocumentProperties.DateModified) != 0)
                    {
                        PropertyChangedData data = new PropertyChangedData(tempEl, TakeoffDocumentProperties.DateModified, tempEl.DateModified, pair.ManagedNode.DateModified);
                        changedProperties.Add(data);
                        // The element sets its own date through UpdateDateModified, while the
                        // change record carries the node's date as the new value.
                        tempEl.UpdateDateModified();
                    }
                }
            }
            EventManager.Suspended = false;
            // Sent even when no element matched and the list is empty; only a null NodeProperties
            // returns without an event.
            EventManager.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(changedProperties));
        }

        /// <summary>
        /// Removes the elements for the browser's deleted nodes from their folder or from the top
        /// level. It keeps each one in mDeletedNodes so a later add of the same node can restore
        /// it, then raises one "SectionsDeleted".
        /// </summary>
        private void mediator_OnHierarchicalContentDeleted(object sender, HierarchicalContentNodeListEventArgs e)
        {
            EventManager.Suspended = true;

            List<IDocumentElement> removedElements = new List<IDocumentElement>();
            foreach (HierarchicalContentBrowserNode node in e.HierarchicalContentBrowserNodeList)
            {
                IDocumentElement element = mSectionBuilder.FindElement(node);
                if (element != null)
                {
                    IFolder parent = element.Parent as IFolder;
                    if (parent != null)
                    {
                        parent.Delete(element);
                    }
                    else
                    {
                        mElements.Remove(element);
                    }

                    mDeletedNodes.Add(node, element);

                    // The builder forgets the element; the added handler re-registers it with
                    // Builder.AddElement if the node comes back.
                    Builder.RemoveElement(element);

                    removedElements.Add(element);
                }
            }

            EventManager.Suspended = false;

            EventManager.Notify("SectionsDeleted", new SectionsEventArgs(removedElements.AsReadOnly(), this));
        }

        /// <summary>
        /// Turns added browser nodes into elements, restoring deleted ones or building new ones,
        /// and places them under the target folder or at the top level. It then applies the project
        /// display unit to sheets, sends "SectionsAdded", and finally activates the first sheet
        /// added.
        /// </summary>
        private void mediator_OnHierarchicalContentAdded(object sender, HierarchicalContentNodeAddedEventArgs e)
        {
            EventManager.Suspended = true;

            // add child node under folder

            List<IDocumentElement> newElements = new List<IDocumentElement>();

            IDocumentElement newActive = null;
            foreach (HierarchicalContentBrowserNode node in e.HierarchicalContentBrowserNodeList)
            {
                IDocumentElement element = null;

                // A node deleted earlier gets its old element back, so its data and identity
                // survive a delete-then-add of the same node.
                if (mDeletedNodes.ContainsKey(node))
                {
                    element = mDeletedNodes[node];
                    mDeletedNodes.Remove(node);
                    Builder.AddElement(node, element);
                }
                else
                {
                    element = mSectionBuilder.Build(node);
                }

                // Looked up once per node. A target that is missing or is not a folder puts the
                // element at the top level.
                IFolder folder = mSectionBuilder.FindElement(e.TargetManagedNode) as IFolder;
                if (folder != null)
                {
                    folder.Add(element);
                }
                else
                {
                    mElements.Add(element);
                }

                // Only directly added elements are checked, and the first sheet wins; for example,
                // adding [folder, sheetA, sheetB] activates sheetA, while sheets nested inside an
                // added folder are never picked.
                if (newActive == null && element.SectionType == SectionType.Sheet)
                {
                    newActive = element;
                }
                newElements.Add(element);
            }

            var sheets = SectionsLeveler.LevelSections(newElements);
            foreach (var section in sheets)
            {
                ISheetSection sheet = section as ISheetSection;
                if (sheet != null)
                {
                    // New sheets take the project-wide display unit, whatever unit they carried
                    // before.
                    sheet.DisplayUnit = DisplayUnit;
                }

                Builder.UpdateSectionData(section);
            }

            EventManager.Suspended = false;

            // The import flag tells listeners whether these elements came from ImportFiles; it is
            // cleared right after, so only the first added event following an import carries it.
            EventManager.Notify("SectionsAdded", new SectionsEventArgs(newElements.AsReadOnly(), this, mIsImporting));

            if (mIsImporting)
            {
                mIsImporting = false;
            }

            if (newActive != null)
            {
                // Called after the notification and with events resumed, so "SectionActivating"
                // reaches listeners. The actual switch still waits for the mediator's activation
                // event.
                Activate(newActive);
            }
        }

        /// <summary>
        /// Completes an activation: it sets ActivatedSection, refreshes a sheet's properties in a
        /// fixed order, updates the builder's data and sets IsReady before "SectionActivated".
        /// mWaiting is cleared even when the node maps to no section, so any activation event ends
        /// ActivateAndWait.
        /// </summary>
        private void mediator_OnHierarchicalContentActivated(object sender, HierarchicalContentNodeEventArgs e)
        {
            // Paired with the Pop at the end of this method; an exception in between would leave
            // the timer pushed.
            MetricMonitor.Instance.Push(new MonitorItemTimer("mediator_OnHierarchicalContentActivated: "));
            ISection section = mSectionBuilder.FindElement(e.HierarchicalContentBrowserNode) as ISection;
            if (section != null)
            {
                bool containsSection = mElements.Contains(section);
                ActivatedSection = section;

                ISheetSection sheet = section as ISheetSection;
                if (sheet != null)
                {
                    // Precision is set before the unit updates, which read and write values
                    // through the data processor.
                    DataProcessor.Precision = 3;
                    UpdateScale(sheet);
                    UpdateDrawingUnits(sheet);
                    UpdateDisplayUnits(sheet);
                    UpdateThumbnails(e.HierarchicalContentBrowserNode, sheet);
                    UpdateSize(e.HierarchicalContentBrowserNode, sheet);
                }

                Builder.UpdateSectionData(section);

                mIsReady = true;
                EventManager.Notify("SectionActivated", new SectionEventArgs(section, this));
            }

            if (mWaiting)
            {
                mWaiting = false;
            }
            MetricMonitor.Instance.Pop();
        }

        /// <summary>
        /// Rebuilds the whole element tree from a new browser root. Clearing happens before the
        /// null check, so a null root leaves an empty document and raises no "SectionsReplace".
        /// </summary>
        private void mediator_OnHierarchicalContentReplace(object sender, HierarchicalContentEventArgs e)
        {
            mElements.Clear();
            mSectionBuilder.ClearHistory();
            mDeletedNodes.Clear();

            if (e.HierarchicalContentBrowserRoot == null)
            {
                return;
            }

            EventManager.Suspended = true;

            foreach (HierarchicalContentBrowserNode node in e.HierarchicalContentBrowserRoot.Children)
            {
                IDocumentElement element = mSectionBuilder.Build(node);
                // With a null parent, AddElement adds each child at the top level and clears its
                // Parent; its own "SectionsAdded" is suppressed by the suspension above.
                AddElement(element, null);
            }

            DataProcessor.Precision = 3;

            EventManager.Suspended = false;

            EventManager.Notify("SectionsReplace", new SectionsEventArgs(mElements.AsReadOnly(), this));
        }

        private void mMediator_OnSectionsNameChanged(object sender, SectionsNameChangedEventArgs e)
        {
            EventManager.Notify("SectionNamesChanged", new SectionNamesChangedEventArgs(e.ChangedSectionsName, e.IsCopyPasteNodes, this));
        }

        /// <summary>
        /// Reached only when the constructor found no mediator; it performs the same wiring and
        /// creates the data processor once the viewer exists.
        /// </summary>
        private void TakeoffCore_TakeoffCoreInitialized(object sender, EventArgs e)
        {
            CompositeViewer cViewer = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (cViewer != null)
            {
                mMediator = cViewer.HierarchicalContentBrowserMediator;
                if (mMediator != null)
                {
                    mMediator.OnHierarchicalContentReplace += mediator_OnHierarchicalContentReplace;
                    mMediator.OnHierarchicalContentActivated += mediator_OnHierarchicalContentActivated;
                    mMediator.OnHierarchicalContentAdded += mediator_OnHierarchicalContentAdded;
                    mMediator.OnHierarchicalContentReordered += mediator_OnHierarchicalContentReordered;
                    mMediator.OnHierarchicalContentFolderNewed += mediator_OnHierarchicalContentFolderNewed;
                    mMediator.OnSectionsNameChanged += mMediator_OnSectionsNameChanged;
                    mMediator.OnHierarchicalContentDeleted += mediator_OnHierarchicalContentDeleted;
                    mMediator.OnHierarchicalContentPropertiesUpdated += mMediator_OnHierarchicalContentPropertiesUpdated;
                    mMediator.OnSectionNodesAdded += mediator_OnSectionNodesAdded;

                    mDataProcessor = new DocumentDataProcessor(mTakeoffInstance.TakeoffCore, this, mMediator);
                }
            }
        }

        /// <summary>
        /// Moves each known element out of its current folder or the top level and appends it to
        /// the target folder, or to the end of mElements when there is no folder target. Unknown
        /// nodes are skipped, and the moved elements are reported in one "Reordered" event.
        /// </summary>
        private void mediator_OnHierarchicalContentReordered(object sender, HierarchicalContentNodeAddedEventArgs e)
        {
            EventManager.Suspended = true;

            // add child node under folder

            List<IDocumentElement> newElements = new List<IDocumentElement>();

            IFolder folder = Builder.FindElement(e.TargetManagedNode) as IFolder;
            foreach (HierarchicalContentBrowserNode node in e.HierarchicalContentBrowserNodeList)
            {
                IDocumentElement element = Builder.FindElement(node);

                if (element != null)
                {
                    // Leaving the old location first keeps an element from appearing twice; for
                    // example, a top-level sheet moved with no folder target is removed and
                    // re-appended at the end.
                    IFolder f = element.Parent as IFolder;
                    if (f != null)
                    {
                        f.Delete(element);
                    }
                    else if (mElements.Contains(element))
                    {
                        mElements.Remove(element);
                    }

                    if (folder != null)
                    {
                        folder.Add(element);
                    }
                    else
                    {
                        mElements.Add(element);
                    }
                    newElements.Add(element);
                }
            }

            EventManager.Suspended = false;

            EventManager.Notify("Reordered", new SectionsEventArgs(newElements.AsReadOnly(), this));
        }

        private void mediator_OnHierarchicalContentFolderNewed(object sender, HierarchicalContentNodeFolderNewedEventArgs e)
        {
            // Only the first node is used, so the list must contain at least one node.
            HierarchicalContentBrowserNode node = e.HierarchicalContentBrowserNodeList[0];
            IDocumentElement element = Builder.FindElement(node);
            if (element != null)
            {
                EventManager.Notify("FolderCreated", new SectionEventArgs(element, this));
            }
        }

        /// <summary>
        /// Makes no structural change: it only reports, as "SectionsImported", the nodes for which
        /// the builder already holds an element.
        /// </summary>
        private void mediator_OnSectionNodesAdded(object sender, HierarchicalContentNodeListEventArgs e)
        {
            EventManager.Suspended = true;

            List<IDocumentElement> newElements = new List<IDocumentElement>();
            foreach (HierarchicalContentBrowserNode node in e.HierarchicalContentBrowserNodeList)
            {
                IDocumentElement element = mSectionBuilder.FindElement(node);

                if (element != null)
                {
                    newElements.Add(element);
                }
            }

            EventManager.Suspended = false;

            EventManager.Notify("SectionsImported", new SectionsEventArgs(newElements.AsReadOnly(), this));
        }

        #endregion

        #region Core Implementations

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        /// <param name="instance">Partition instance</param>
        private void InitializeFields(ITakeoffInstance instance)
        {
            // Stored first because the builder and the viewer lookups below go through the
            // instance's core.
            mTakeoffInstance = instance;

            mElements = new List<IDocumentElement>();
            // The builder shares this manager and the same event manager that EventManager
            // returns.
            mSectionBuilder = new SectionBuilder(this, instance.TakeoffCore.DocumentEventManager);

            CompositeViewer cViewer = instance.TakeoffCore.ViewerControl as CompositeViewer;
            // The mediator and data processor exist only when the viewer is a composite viewer
            // exposing a mediator; otherwise both stay null here.
            if (cViewer != null)
            {
                mMediator = cViewer.HierarchicalContentBrowserMediator;
                if (mMediator != null)
                {
                    mDataProcessor = new DocumentDataProcessor(instance.TakeoffCore, this, mMediator);
                }
            }
        }
        #endregion

        public ITakeoffInstance TakeOffInstance
        {
            get { return mTakeoffInstance; }
        }

        /// <summary>
        /// Saves and restores the project's dirty flag so that refreshing a sheet on activation
        /// does not mark the project as modified.
        /// </summary>
        private void UpdateDisplayUnits(ISheetSection sheet)
        {
            if (sheet == null)
                return;
            var originalDirty = mTakeoffInstance.ActiveProject.IsDirty;

            // A sheet without a unit takes the project unit. The data processor and node are then
            // set to the project unit in every case, not to the sheet's own.
            if (sheet.DisplayUnit == UnitOfMeasurement.Undefined)
            {
                sheet.DisplayUnit = DisplayUnit;
            }

            DataProcessor.SetDimUnitsProperty(sheet, DisplayUnit);
            DataProcessor.SetNodeValue(sheet, TakeoffDocumentProperties.DisplayUnits, DisplayUnit);

            mTakeoffInstance.ActiveProject.IsDirty = originalDirty;
        }

        /// <summary>
        /// Reconciles the sheet's units property with the node's drawing-unit value, keeping the
        /// project's dirty flag unchanged.
        /// </summary>
        private void UpdateDrawingUnits(ISheetSection sheet)
        {
            if (sheet == null)
                return;
            var originalDirty = mTakeoffInstance.ActiveProject.IsDirty;

            UnitOfMeasurement units = DataProcessor.GetUnitsProperty(sheet);
            UnitOfMeasurement drawingUnit = (UnitOfMeasurement)DataProcessor.GetNodeValue(sheet, TakeoffDocumentProperties.DrawingUnits);

            // An undefined or -1 property is filled from the node value, and the node is rewritten
            // with that same value.
            if (units == UnitOfMeasurement.Undefined || units == (UnitOfMeasurement)(-1))
            {
                DataProcessor.SetUnitsProperty(sheet, drawingUnit);
                DataProcessor.SetNodeValue(sheet, TakeoffDocumentProperties.DrawingUnits, drawingUnit);
            }
            else
            {
                // Otherwise the property is written to the node and read back. For example, if the
                // property is Feet and reading back gives Feet, the sheet uses Feet; if it gives
                // something else, the node's earlier value is kept.
                DataProcessor.SetNodeValue(sheet, TakeoffDocumentProperties.DrawingUnits, units);
                UnitOfMeasurement dataUnit = (UnitOfMeasurement)DataProcessor.GetNodeValue(sheet, TakeoffDocumentProperties.DrawingUnits);
                if (dataUnit == units)
                {
                    drawingUnit = units;
                }
            }
            // An undefined result never overwrites the sheet's current drawing unit.
            if (drawingUnit != UnitOfMeasurement.Undefined)
            {
                sheet.DrawingUnit = drawingUnit;
            }

            mTakeoffInstance.ActiveProject.IsDirty = originalDirty;
        }

        /// <summary>
        /// Fills in a sheet's scale only while it is still NaN: from the published flag if that is
        /// set, otherwise from a numeric scale value. Scales already set are kept, and the dirty
        /// flag is restored.
        /// </summary>
        private void UpdateScale(ISheetSection sheet)
        {
            if (sheet == null)
                return;
            var originalDirty = mTakeoffInstance.ActiveProject.IsDirty;

            if (sheet.Scale.Equals(SectionScaleProperties.NaN))
            {
                object isPublished = DataProcessor.GetNodeValue(sheet, TakeoffDocumentProperties.IsPublishScale);
                // Published mode
                if (isPublished != null && (bool)isPublished)
                {
                    sheet.Scale = SectionScaleProperties.Published;
                }
                else
                {
                    object szScale = null;
                    try
                    {
                        // An ArgumentException from reading the value leaves szScale null, so the
                        // scale simply stays NaN.
                        szScale = DataProcessor.GetNodeValue(sheet, TakeoffDocumentProperties.Scale);
                    }
                    catch (ArgumentException)
                    { }

                    // Only a boxed double is parsed; any other value leaves the scale NaN.
                    if (szScale != null && szScale is double)
                    {
                        sheet.Scale = SectionScaleParser.Parse((double)szScale);
                    }
                }
            }

            mTakeoffInstance.ActiveProject.IsDirty = originalDirty;
        }

        private void UpdateSize(HierarchicalContentBrowserNode hierarchicalContentBrowserNode, ISheetSection sheet)
        {
            if (hierarchicalContentBrowserNode == null)
                return;

            // Only TakeoffSection instances get a size; other sheet types are left as they are.
            TakeoffSection takeoffSection = sheet as TakeoffSection;

            if (takeoffSection != null)
            {
                takeoffSection.Size = SectionSizeParser.Parse(hierarchicalContentBrowserNode.Size);
            }
        }

        private void UpdateThumbnails(HierarchicalContentBrowserNode hierarchicalContentBrowserNode, ISheetSection sheet)
        {
            if (hierarchicalContentBrowserNode == null)
                return;

            // As with UpdateSize, only TakeoffSection instances get a thumbnail.
            TakeoffSection takeoffSection = sheet as TakeoffSection;

            if (takeoffSection != null)
            {
                takeoffSection.Thumbnail = hierarchicalContentBrowserNode.Thumbnail;
            }
        }

        internal SectionBuilder Builder
        {
            get { return mSectionBuilder; }
        }

        /// <summary>
        /// Resolved through the instance on every access rather than cached.
        /// </summary>
        private IDocumentEventManager EventManager
        {
            get { return mTakeoffInstance.TakeoffCore.DocumentEventManager; }
        }

        #region IDisposable methods

        /// <summary>
        /// Unhooks from the mediator if one was found, otherwise from the core's initialized event,
        /// matching whichever subscription the constructor made.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Free any other managed objects here.
                if (mMediator != null)
                {
                    mMediator.OnHierarchicalContentReplace -= mediator_OnHierarchicalContentReplace;
                    mMediator.OnHierarchicalContentActivated -= mediator_OnHierarchicalContentActivated;
                    mMediator.OnHierarchicalContentAdded -= mediator_OnHierarchicalContentAdded;
                    mMediator.OnHierarchicalContentReordered -= mediator_OnHierarchicalContentReordered;
                    mMediator.OnHierarchicalContentFolderNewed -= mediator_OnHierarchicalContentFolderNewed;
                    mMediator.OnSectionsNameChanged -= mMediator_OnSectionsNameChanged;
                    mMediator.OnHierarchicalContentDeleted -= mediator_OnHierarchicalContentDeleted;
                    mMediator.OnSectionNodesAdded -= mediator_OnSectionNodesAdded;
                }
                else
                {
                    mTakeoffInstance.TakeoffCore.TakeoffCoreInitialized -= TakeoffCore_TakeoffCoreInitialized;
                }
            }
        }

        public void Dispose()
        {
            // The adapter is disposed before the event handlers are unhooked.
            if (mADRAdapter != null)
            {
                mADRAdapter.Dispose();
            }
            Dispose(true);
            GC.SuppressFinalize(true);
        }

        #endregion
    }
}
