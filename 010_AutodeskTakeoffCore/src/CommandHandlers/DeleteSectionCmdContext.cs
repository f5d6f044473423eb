/*
 * Holds the document elements that a delete-sections command acts on. The constructor stores the
 * given list by reference and NodeList returns that same list, so the caller and any reader share
 * one instance.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Delete sections
    /// </summary>
    public class DeleteSectionCmdContext : CmdContext
    {
        #region Constructors

        public DeleteSectionCmdContext(IList<IDocumentElement> nodeList)
        {
            // No null check or copy is made, so a null list comes back from NodeList as null.
            mNodeList = nodeList;
        }

        #endregion

        public IList<IDocumentElement> NodeList
        {
            get
            {
                return mNodeList;
            }
        }

        private IList<IDocumentElement> mNodeList; 
    }
}
