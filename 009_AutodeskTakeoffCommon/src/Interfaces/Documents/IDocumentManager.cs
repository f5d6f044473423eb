using System.Collections.Generic;

using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    /// <summary>
    /// The interface which implements the base of the full documents structure
    /// both including both Folder and Section
    /// </summary>
    public interface IDocumentManager
    {
        /// <summary>
        /// The list of all the element managed by the documents manager
        /// </summary>
        IList<IDocumentElement> Elements
        {
            get;
        }

        /// <summary>
        /// All the sections maintained by DocumentManager
        /// </summary>
        IEnumerable<ISection> Sections
        {
            get;
        }

        /// <summary>
        /// All the section managed by DocumentManager
        /// </summary>
        IList<IDocumentElement> Selection
        {
            get;
            set;
        }

        /// <summary>
        /// The currently activated section
        /// </summary>
        ISection ActivatedSection
        {
            get;
            set;
        }

        /// <summary>
        /// The current focused element
        /// </summary>
        IDocumentElement FocusedElement
        {
            get;
            set;
        }

        /// <summary>
        /// Activates the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        void Activate(IDocumentElement element);

        /// <summary>
        /// Activates the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        void ActivateAndWait(IDocumentElement element);

        /// <summary>
        /// Imports the files.
        /// </summary>
        /// <param name="fileList">The file list.</param>
        /// <param name="infolder">if set to <c>true</c> [in folder].</param>
        void ImportFiles(IEnumerable<string> fileList, bool infolder);
        
        /// <summary>
        /// Imports the files.
        /// </summary>
        /// <param name="fileList">The file list.</param>
        /// <param name="targetElement">The target element.</param>
        /// <param name="addStyle">The add style.</param>
        /// <param name="inFolder">if set to <c>true</c> [in folder].</param>
        void ImportFiles(IEnumerable<string> fileList, IDocumentElement targetElement, PasteStyle addStyle, bool inFolder);

        /// <summary>
        /// Adds the element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="parent">The parent.</param>
        void AddElement(IDocumentElement element, IDocumentElement parent);

        /// <summary>
        /// Deletes the elements.
        /// </summary>
        /// <param name="elements">The elements to be deleted.</param>
        void DeleteElements(IEnumerable<IDocumentElement> elements);

        /// <summary>
        /// Finds the section with the given href.
        /// </summary>
        /// <param name="href"></param>
        /// <returns></returns>
        ISection FindSection(string href);

        /// <summary>
        /// Creates the new folder.
        /// </summary>
        /// <param name="parent">The element that will contain the new folder.</param>
        /// <param name="name">The name of the folder.</param>
        void CreateNewFolder(IDocumentElement parent, string name);

        /// <summary>
        /// The display unit of the drawing tab.
        /// </summary>
        UnitOfMeasurement DisplayUnit
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is ready for any file operation. Added for drag and drop.
        /// </summary>
        /// <value><c>true</c> if this instance is ready; otherwise, <c>false</c>.</value>
        bool IsReady
        {
            get;
        }

        /// <summary>
        /// Low-level node operations sit behind this processor; the manager methods work at element
        /// level.
        /// </summary>
        IDocumentDataProcessor DataProcessor
        {
            get;
        }
    }
}
