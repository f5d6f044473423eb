using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    /// <summary>
    /// This interface is created for implementing the core handling all the 
    /// delegate fired under data process in the doc manager
    /// </summary>
    public interface IDocumentDataProcessor
    {
        /// <summary>
        /// Doing the node reorder for the given source nodes
        /// </summary>
        /// <param name="reorderNodes"></param>
        /// <param name="dropTargetNode"></param>
        /// <param name="addStyle"></param>
        /// <returns></returns>
        /// 
        bool Reorder(IEnumerable<IDocumentElement> reorderNodes, IDocumentElement dropTargetNode, PasteStyle addStyle);

        /// <summary>
        /// Deleted the selected node list in documents
        /// </summary>
        /// <param name="deleteNodes"></param>
        /// <returns></returns>
        bool Delete(IEnumerable<IDocumentElement> deleteNodes);

        /// <summary>
        /// add a new folder to the target node
        /// </summary>
        /// <param name="targetNode"></param>
        /// <param name="newFolderName"></param>
        /// <returns></returns>
        bool CreateNewFolder(IDocumentElement targetNode, string newFolderName);

        /// <summary>
        /// Deactivates all active sections.
        /// </summary>
        bool DeselectNodes();

        /// <summary>
        /// Selects the specified node.
        /// </summary>
        /// <param name="targetNode">The target node.</param>
        /// <returns></returns>
        bool SelectNode(IDocumentElement targetNode);

        /// <summary>
        /// Activates the specified node.
        /// </summary>
        /// <param name="activateNode">The activate node.</param>
        /// <returns></returns>
        bool Activate(IDocumentElement activateNode);

        /// <summary>
        /// Imports the given file list into documents
        /// Get the normalized path of file list
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="targetNode"></param>
        /// <param name="addStyle"></param>
        /// <returns></returns>
        bool ImportFiles(IEnumerable<string> fileList, IDocumentElement targetNode, PasteStyle addStyle);

        /// <summary>
        /// Import password-protected dwfx files (but be notified that no max limit of retry
        /// to the same archive is await in this method)
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="targetNode"></param>
        /// <param name="addStyle"></param>
        /// <param name="passwordList"></param>
        bool ImportFilesWithPassword(IEnumerable<string> fileList, IDocumentElement targetNode, PasteStyle addStyle, IEnumerable<TakeoffFileInfo> passwordList);
        
        /// <summary>
        /// Imports the files without create a new folder
        /// </summary>
        /// <param name="fileList">The file list.</param>
        /// <param name="targetNode">The target node.</param>
        /// <param name="addStyle">The add style.</param>
        /// <returns></returns>
        bool AddFilesWithoutFolder(IEnumerable<string> fileList, IDocumentElement targetNode, PasteStyle addStyle);

        /// <summary>
        /// Validates the title.
        /// </summary>
        /// <param name="targetNode">The node to be renamed</param>
        /// <param name="desiredTitle">The new name</param>
        /// <returns></returns>
        bool ValidateTitle(IDocumentElement targetNode, string desiredTitle);

        /// <summary>
        /// Cut and copy go through a named file, and paste reads the same file name back, so both
        /// sides of the operation must pass matching names.
        /// </summary>
        bool CutNodes(IEnumerable<IDocumentElement> cutNodes, string fileName);
        
        bool CopyNodes(IEnumerable<IDocumentElement> copyNodes, string fileName);
        
        bool PasteNodesTo(IDocumentElement targetNode, PasteStyle addStyle, string fileName);

        bool IsReport(IDocumentElement targetNode);
        bool IsRaster(IDocumentElement targetNode);

        /// <summary>
        /// Gets the value of the specific property node from the xml file of the section
        /// </summary>
        /// <param name="getNode">the target node</param>
        /// <param name="propertyType">the TAKEOFF document property node</param>
        /// <returns></returns>
        object GetNodeValue(IDocumentElement getNode, TakeoffDocumentProperties propertyType);

        /// <summary>
        /// Sets to the specific property node of the node and its xml file
        /// </summary>
        /// <param name="setNode">the target node</param>
        /// <param name="propertyType">the TAKEOFF document property node</param>
        /// <param name="setValue">the value to be set</param>
        /// <returns></returns>
        bool SetNodeValue(IDocumentElement setNode, TakeoffDocumentProperties propertyType, object setValue);

        /// <summary>
        /// At times when rename, reorder, activate happens
        /// the desire time of modification would be updated
        /// </summary>
        /// <param name="updateNode"></param>
        void UpdateModifiedDate(IDocumentElement updateNode);

        /// <summary>
        /// Gets or sets the precision.
        /// </summary>
        /// <value>The precision.</value>
        int Precision { get; set; }

        /// <summary>
        /// Dimension units and display units are separate properties, each with its own get and set
        /// for a node.
        /// </summary>
        bool SetDimUnitsProperty(IDocumentElement pNode, UnitOfMeasurement dimUnits);
        UnitOfMeasurement GetDimUnitsProperty(IDocumentElement pNode);

        bool SetUnitsProperty(IDocumentElement pNode, UnitOfMeasurement units);
        UnitOfMeasurement GetUnitsProperty(IDocumentElement pNode);
    }
}
