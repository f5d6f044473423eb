using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Core.Document.Sections;
using System.Globalization;
using System.Drawing;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Utilities.Parsers;
using UOM = Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Document {
    /// <summary>
    /// This class is responsible for all document section(s) and folders creation
    /// </summary>
    /// 
    internal class SectionBuilder {

        #region Private Fields...

        private IEventNotifier mEventNotifier;
        private IDocumentManager mDocumentManager;
        /// <summary>
        /// mElements and mNodes are parallel lists, so the node at index i belongs to the element
        /// at index i. Every add and remove must touch both lists at the same index, or the lookups
        /// return the wrong partner.
        /// </summary>
        private List<IDocumentElement> mElements = new List<IDocumentElement>();
        private List<HierarchicalContentBrowserNode> mNodes = new List<HierarchicalContentBrowserNode>();

        #endregion

        #region Constructor...

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="documentManager">A document manager</param>
        /// <param name="nofitier">An event nofitier.</param>
        public SectionBuilder(IDocumentManager documentManager, IEventNotifier nofitier) {
            this.mDocumentManager = documentManager;
            this.mEventNotifier = nofitier;
        }

        #endregion

        #region Helper Methods...

        /// <summary>
        /// Returns null when the manager is not a DocumentManager.
        /// </summary>
        IDocumentDataProcessor DataProcessor {
            get {
                DocumentManager manager = mDocumentManager as DocumentManager;
                if (manager != null) {
                    return manager.DataProcessor;
                }
                return null;
            }
        }

        /// <summary>
        /// Checks if this is a copy of the input name.
        /// This means that the input name is the old name, or the old name followed by a '(', a number and a ')'.
        /// </summary>
        /// <param name="numbers"></param>
        /// <param name="oldName"></param>
        /// <param name="inputName"></param>
        /// <param name="showingNumberOfCopy"></param>
        /// <returns></returns>
        private bool IsCopyOfInputName(IList<int> numbers, string oldName, string inputName, out int showingNumberOfCopy) {
            showingNumberOfCopy = 0;
            if (inputName == oldName) {
                showingNumberOfCopy = 1;
            }
            else if (inputName.StartsWith(oldName + "(")) {
                string numberString = inputName.Substring(oldName.Length + 1);
                if (numberString.EndsWith(")")) {
                    //Remove ')' from the end
                    numberString = numberString.Substring(0, numberString.Length - 1);
                    // This check runs before parsing, so an empty string or a sign character never
                    // reaches int.Parse. char.IsNumber also accepts non-ASCII digits, which
                    // int.Parse can reject; those cases fall into the catch blocks below and leave
                    // the number at zero.
                    if (IsAllNumeric(numberString)) {
                        try {
                            showingNumberOfCopy = int.Parse(numberString, CultureInfo.InvariantCulture);
                        }
                        catch (OverflowException) {
                            //Do nothing
                        }
                        catch (ArgumentException) {
                            //do nothing
                        }
                        catch (FormatException) {
                            //do nothing
                        }
                    }
                }
            }

            //Return true if this number is not taken .
            if (showingNumberOfCopy > 0 && !numbers.Contains(showingNumberOfCopy)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tells if the input string contains numbers only
        /// </summary>
        /// <param name="numberString"></param>
        /// <returns></returns>
        private bool IsAllNumeric(string numberString) {
            if (numberString == null) {
                return false;
            }
            for (int i = 0; i < numberString.Length; i++) {
                if (!char.IsNumber(numberString, i)) {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Methods...

        #region Creation...

        /// <summary>
        /// Creates a new IDocumentElement according to the type of the given node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        private IDocumentElement CreateElement(HierarchicalContentBrowserNode node, IFolder parent) {
            IDocumentElement element = null;
            if (node.NodeSectionType.Equals(eNodeSectionType.eNodeSectionType_ModelTab)) {
                element = new TakeoffModel(mEventNotifier);
            }
            else if (node.NodeSectionType.Equals(eNodeSectionType.eNodeSectionType_RasterSheetTab) || node.NodeSectionType.Equals(eNodeSectionType.eNodeSectionType_VectorSheetTab)) {
                element = new TakeoffSheet(mEventNotifier, mDocumentManager.DataProcessor);
            }
            else if (node.NodeSectionType.Equals(eNodeSectionType.eNodeSectionType_ReportTab)) {
                element = new TakeoffReport(mEventNotifier);
            }
            else if (node.NodeSectionType.Equals(eNodeSectionType.eNodeSectionType_Folder)) {
                element = new TakeoffFolder(mEventNotifier);
            }

            if (element != null && parent != null) {
                parent.Add(element);
            }

            return element;
        }

        #endregion

        #region Building...

        /// <summary>
        /// Fills the folder from the given node and builds the children of the folder node.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private IDocumentElement BuildFolder(IDocumentElement element, HierarchicalContentBrowserNode node) {
            // The element must be a TakeoffFolder; any other type makes the cast null and throws
            // at the next line.
            TakeoffFolder folder = element as TakeoffFolder;

            folder.Title = node.Title;
            folder.Description = node.Description;

            folder.DateCreated = GetDateTime(node.DateCreated);
            folder.DateModified = GetDateTime(node.DateModified);

            folder.InnerNode = node;

            // Children are built with this folder as parent, so CreateElement attaches each one
            // and the whole subtree is recorded in order.
            foreach (HierarchicalContentBrowserNode child in node.Children) {
                Build(child, folder);
            }

            return folder;
        }

        private IDocumentElement BuildReportSection(IDocumentElement element, HierarchicalContentBrowserNode node) {
            TakeoffReport reportSection = element as TakeoffReport;
            FillSectionData(reportSection, node);
            // Wider-than-tall sizes get the landscape icon, and all others, including square ones,
            // get the portrait icon. This replaces the thumbnail that FillSectionData copied from
            // the node.
            if (reportSection.Size != null) {
                if (reportSection.Size.Width > reportSection.Size.Height)
                    reportSection.Thumbnail = Autodesk.Takeoff.Core.Properties.Resources.HCB_Report_Landscape;
                else
                    reportSection.Thumbnail = Autodesk.Takeoff.Core.Properties.Resources.HCB_Report_Portrait;
            }

            return reportSection;
        }

        private IDocumentElement BuildSheetSection(IDocumentElement element, HierarchicalContentBrowserNode node) {
            TakeoffSheet sheetSection = element as TakeoffSheet;
            FillSectionData(sheetSection, node);
            // GetDisplayUnit and GetDrawingUnit dereference DataProcessor without a null check,
            // unlike the guarded use below.
            sheetSection.DisplayUnit = GetDisplayUnit(element);
            sheetSection.DrawingUnit = GetDrawingUnit(element);
            sheetSection.Scale = SectionScaleProperties.NaN;
            // The DataProcessor property is re-evaluated on every use, because it returns null
            // whenever the manager is not a DocumentManager.
            if(DataProcessor != null && DataProcessor.IsRaster(sheetSection)) {
                sheetSection.ChangeToRaster();
            }
            //default unit set
            DocumentManager manager = mDocumentManager as DocumentManager;
            if (manager != null) {
                ITakeoffProjectSettings settings = manager.TakeOffInstance.ActiveProject.ProjectSettings;
                // The project's default drawing unit replaces the sheet's own unit only when the
                // default option is checked, a default is set, and the two differ. The units
                // property is then updated to match.
                if (settings != null && settings.DrawingUnitsDefaultCheckBoxChecked) {
                    if (settings.DefaultUnitOfDrawingUnit != UOM.UnitOfMeasurement.Undefined) {
                        if (sheetSection.DrawingUnit != settings.DefaultUnitOfDrawingUnit) {
                            ModifySectionUnitsCommand cmd = new ModifySectionUnitsCommand(manager.TakeOffInstance, sheetSection, settings.DefaultUnitOfDrawingUnit, false, true);
                            cmd.Execute();
                            if (DataProcessor != null) {
                                DataProcessor.SetUnitsProperty(element, settings.DefaultUnitOfDrawingUnit);
                            }
                        }
                    }
                }

            }

            return sheetSection;
        }

        /// <summary>
        /// Get the drawing unit from the element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private UOM.UnitOfMeasurement GetDrawingUnit(IDocumentElement element) {
            UOM.UnitOfMeasurement unit = DataProcessor.GetUnitsProperty(element);
            // A value of -1 or None means the units property is unset, so the value is read from
            // the node instead. A valid node value is also written back as the units property, so
            // the next read finds it.
            if (unit == (UOM.UnitOfMeasurement)(-1) || unit == UOM.UnitOfMeasurement.Undefined) {
                object nodeValue = DataProcessor.GetNodeValue(element, TakeoffDocumentProperties.DrawingUnits);
                // Enum.IsDefined throws if nodeValue is null or is not of the enum's type or its
                // underlying type.
                if (Enum.IsDefined(typeof(UOM.UnitOfMeasurement), nodeValue)) {
                    unit = (UOM.UnitOfMeasurement)nodeValue;
                    DataProcessor.SetUnitsProperty(element, unit);
                }
                else {
                    unit = UOM.UnitOfMeasurement.Undefined;
                }
            }
            return unit;
        }

        /// <summary>
        /// Get the dim unit from the element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private UOM.UnitOfMeasurement GetDisplayUnit(IDocumentElement element) {
            UOM.UnitOfMeasurement unit = DataProcessor.GetDimUnitsProperty(element);
            // Works like GetDrawingUnit, except that the value read from the node is not written
            // back.
            if (unit == (UOM.UnitOfMeasurement)(-1) || unit == UOM.UnitOfMeasurement.Undefined) {
                object nodeValue = DataProcessor.GetNodeValue(element, TakeoffDocumentProperties.DisplayUnits);
                if (Enum.IsDefined(typeof(UOM.UnitOfMeasurement), nodeValue)) {
                    unit = (UOM.UnitOfMeasurement)nodeValue;
                }
                else {
                    unit = UOM.UnitOfMeasurement.Undefined;
                }
            }
            return unit;
        }

        private IDocumentElement BuildModelSection(IDocumentElement element, HierarchicalContentBrowserNode node) {
            TakeoffModel modelSection = element as TakeoffModel;
            FillSectionData(modelSection, node);
            return modelSection;
        }

        /// <summary>
        /// Fill the section data using the given node
        /// </summary>
        /// <param name="section"></param>
        /// <param name="node"></param>
        private void FillSectionData(TakeoffSection section, HierarchicalContentBrowserNode node) {
            section.Title = node.Title;
            section.Description = node.Description;

            section.DateCreated = GetDateTime(node.DateCreated);
            section.DateModified = GetDateTime(node.DateModified);

            section.Author = node.Author;
            section.Href = node.Href;
            section.Size = SectionSizeParser.Parse(node.Size);
            section.Thumbnail = node.Thumbnail;

            section.InnerNode = node;
        }

        /// <summary>
        /// Get the date time by using the input string
        /// </summary>
        /// <param name="innerDateStr">The inner date string.</param>
        /// <returns></returns>
        private DateTime GetDateTime(string innerDateStr) {
            DateTime dateTime = DateTime.Now;
            // This is the exact format tried first. When it fails, the general parse below runs.
            // Any input that both parsers reject, including null, falls back to the current time,
            // so dates are never left unset.
            if (DateTime.TryParseExact(innerDateStr, "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture,
                                       DateTimeStyles.None, out dateTime)) {
                return dateTime;
            }

            //if above way is wrong, we do this way.
            try {
                // The fallback parse treats a string without a zone as local time.
                dateTime = DateTime.Parse(innerDateStr, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
            }
            catch (ArgumentException) {
                dateTime = DateTime.Now;
            }
            catch (FormatException) {
                dateTime = DateTime.Now;
            }

            return dateTime;
        }

        /// <summary>
        /// Builds a new element based on the inner Data Element of the provided node.
        /// Returns null if the node does not contain an element.
        /// </summary>
        /// <param name="node">The HierarchicalContentBrowserNode</param>
        /// <returns>An Element</returns>
        public IDocumentElement Build(HierarchicalContentBrowserNode node) {
            return Build(node, null);
        }

        /// <summary>
        /// Builds a new element based on the inner Data Element of the provided node.
        /// Returns null if the node does not contain an element.
        /// </summary>
        /// <param name="node">The HierarchicalContentBrowserNode</param>
        /// <param name="parent">The parent folder</param>
        /// <returns>An IDocumentElement</returns>
        public IDocumentElement Build(HierarchicalContentBrowserNode node, IFolder parent) {

            if (node == null) {
                return null;
            }

            // CreateElement has already attached the element to the parent. An unknown section
            // type returns null before anything is attached or recorded.
            IDocumentElement element = CreateElement(node, parent);
            if (element == null) {
                return null;
            }

            // The pair is recorded before the type-specific build. For folders this puts the
            // parent ahead of its children, which are built recursively inside BuildFolder.
            mElements.Add(element);
            mNodes.Add(node);

            if (element.SectionType == SectionType.Model) {
                BuildModelSection(element, node);
            }
            else if (element.SectionType == SectionType.Sheet) {
                BuildSheetSection(element, node);
            }
            else if (element.SectionType == SectionType.Report) {
                BuildReportSection(element, node);
            }
            else if (element.SectionType == SectionType.Folder) {
                BuildFolder(element, node);
            }

            return element;
        }

        #endregion

        #region Helper...

        /// <summary>
        /// Builds a new folder. The name will change if duplicated (if parent is null, the parent will be the doc root)
        /// </summary>
        /// <param name="parent">The parent folder</param>
        /// <param name="name">The name of the folder</param>
        /// <returns>A new IFolder</returns>
        public IFolder BuildNewFolder(IFolder parent, string name) {
            TakeoffFolder folder = new TakeoffFolder(mEventNotifier);
            folder.Parent = parent;
            folder.Title = name;
            folder.DateCreated = DateTime.Now;
            folder.DateModified = DateTime.Now;

            // With no parent, every element ever built or added is searched, not only the root's
            // direct children, so names in subfolders also reserve copy numbers.
            IEnumerable<IDocumentElement> children = this.mElements;
            if (parent != null) {
                children = parent.Children;
            }
            if (children != null) {
                List<int> numbers = new List<int>();
                foreach (IDocumentElement child in children) {
                    int number = 0;
                    // Each number is recorded at most once, because IsCopyOfInputName refuses a
                    // number that is already in the list. That keeps the sorted list free of
                    // duplicates.
                    if (IsCopyOfInputName(numbers, name, child.Title, out number)) {
                        numbers.Add(number);
                    }
                }

                // The gap search below depends on ascending order.
                numbers.Sort();
                //For not taken number
                bool isFoundFlag = false;
                int i = 1;

                // Finds the lowest copy number not yet taken. Example: taken numbers {1,2,4} stop
                // at i=3, giving "name(3)"; {1,2,3} run past the end, giving i=4.
                for (i = 1; i <= numbers.Count; i++) {
                    if (numbers[i - 1] != i) {
                        isFoundFlag = true;
                        break;
                    }
                }

                //found all number from 1 to the counts;
                if (i > numbers.Count) {
                    isFoundFlag = true;
                }

                // An empty list means no child uses the name or any "name(n)" form, so the title
                // stays as given. A child named exactly like the base name counts as copy number
                // 1, which is why the first duplicate becomes "name(2)".
                if (isFoundFlag && numbers.Count != 0) { // 0 means that the base name is not duplicated
                    folder.Title = name + "(" + i.ToString(CultureInfo.InvariantCulture) + ")";
                }
            }
            return folder;
        }

        /// <summary>
        /// Returns the corresponding IDocumentElement from our History for the given node
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public IDocumentElement FindElement(HierarchicalContentBrowserNode node) {
            int elementIndex = mNodes.IndexOf(node);
            if (elementIndex != -1) {
                return mElements[elementIndex];
            }

            return null;
        }

        /// <summary>
        /// Returns the corresponding IDocumentElement from our History for the given href
        /// </summary>
        /// <param name="href"></param>
        /// <returns></returns>
        public IDocumentElement FindElement(string href) {
            foreach (IDocumentElement element in mElements) {
                ISection section = element as ISection;
                if (section != null && section.Href == href) {
                    return element;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the corresponding Node from our History for the given IDocumentElement
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public HierarchicalContentBrowserNode FindNode(IDocumentElement element) {
            int elementIndex = mElements.IndexOf(element);
            if (elementIndex != -1) {
                return mNodes[elementIndex];
            }

            return null;
        }

        /// <summary>
        /// Removes the given IDocumentElement from our History 
        /// </summary>
        /// <param name="element"></param>
        public void RemoveElement(IDocumentElement element) {
            if (element == null) {
                return;
            }

            int elementIndex = mElements.IndexOf(element);
            if (elementIndex != -1) {
                // Both entries are removed only when the node list reaches this index, so the two
                // lists stay aligned.
                if (mNodes.Count > elementIndex) {
                    mElements.RemoveAt(elementIndex);
                    mNodes.RemoveAt(elementIndex);
                }
            }
        }

        /// <summary>
        /// Adds the couple (node, element) to the history so we can use it later if necessary
        /// </summary>
        /// <param name="node"></param>
        /// <param name="element"></param>
        public void AddElement(HierarchicalContentBrowserNode node, IDocumentElement element) {
            if (element == null || node == null) {
                return;
            }

            // The pair is added only if neither side is already tracked, so no node or element
            // ever maps to two partners.
            if (!mElements.Contains(element) && !mNodes.Contains(node)) {
                mElements.Add(element);
                mNodes.Add(node);
            }
        }

        /// <summary>
        /// Clears all the history
        /// </summary>
        public void ClearHistory() {
            mNodes.Clear();
            mElements.Clear();
        }

        /// <summary>
        /// Update thumbnail...
        /// </summary>
        public void UpdateSectionData(ISection section) {
            TakeoffSection sectionObject = section as TakeoffSection;
            // Report thumbnails come from their page orientation, not from the node, so they are
            // left alone here.
            if (sectionObject != null && sectionObject.SectionType != SectionType.Report) {
                HierarchicalContentBrowserNode node = this.FindNode(section);
                if (node != null) {
                    // The node is told its thumbnail changed before it is read, so the section
                    // gets the current image.
                    node.ThumbnailChanged();
                    sectionObject.Thumbnail = node.Thumbnail;
                }
            }
        }
        #endregion

        #endregion
    }
}
