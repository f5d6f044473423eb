using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// This is the document plug-in which shoud be added to the master document to support commands in the client application.
    /// </summary>
    public class CommandRegistryDocumentPlugIn : DocumentPlugIn
    {
        /// <summary>
        /// Called when the plug-in is loaded
        /// <seealso cref="DocumentPlugIn.OnLoad"/>
        /// </summary>
        /// <param name="sender">Sender object that triggered the load callback.</param>
        /// <param name="e">Event arguments for the callback.</param>
        public override void OnLoad(object sender, EventArgs e)
        {
            // Writes every document-level command into this document's functional items on load,
            // and only when the user may add or edit them. The plug-in's base load runs afterwards
            // either way.
            FunctionalItemList functionalItemList = Document.Connection.FunctionalItems;
            if (functionalItemList.IsDatabaseOperationAllowed(PrivilegeType.Insert, PrivilegeType.Update))
            {
                List<TBCommand> commands = TBCommands.ExtractCommands(TBCommandFlags.CMD_DOCLEVEL);
                foreach (TBCommand cmd in commands)
                    functionalItemList.Add(cmd.GUID, cmd.GlobalCommandName, cmd.LocalCommandName);
            }
            base.OnLoad(sender, e);
        }
    }
}
