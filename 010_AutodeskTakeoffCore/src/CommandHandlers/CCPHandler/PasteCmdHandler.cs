using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CCP;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Common;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Commands.Undoable.CCPCmd;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Core.CommandHandlers.CCPHandler
{
    internal class PasteCmdHandler : CmdHandler
    {
        //Pasted entities that are selected once the paste is done
        List<ITakeoffEntity> mSelectionList;

        public PasteCmdHandler( ITakeoffInstance takeoffInstance)
            :base(takeoffInstance)
        { }

        public override void OnCommand(Common.Interfaces.CmdContext context)
        {
            bool isCanvasOperation = false;
            CopyPasteCmdContext cpContext = context as CopyPasteCmdContext;
            if (cpContext != null)
            {
                isCanvasOperation = cpContext.IsCanvasOperation;
            }

            IDataObject clipboardObject = Clipboard.GetDataObject();
            if (clipboardObject == null)
            {
                return;
            }

            //Identifie the source of the clipboard data, only accept the instance of the same source
            if (clipboardObject.GetData("TAKEOFFINSTANCEIDENTIFIER") == null ||
                    !((ITakeoffProject)clipboardObject.GetData("TAKEOFFINSTANCEIDENTIFIER")).Equals(TakeoffInstance.ActiveProject))
            {
                return;
            }

            UndoableCommandBlock cmd = new UndoableCommandBlock();
            //Create a new list to store the select all the pasted entity
            mSelectionList = new List<ITakeoffEntity>();
            //Handle takeoff data
            PasteCmd pasteCommand = null;
            try
            {
                if (clipboardObject.GetDataPresent("ENTITIESCONTAINS"))
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Context = new System.Runtime.Serialization.StreamingContext(
                        System.Runtime.Serialization.StreamingContextStates.Clone , 
                        new CopyPasteStreamContext(this.TakeoffInstance, false));

                    object dataObject = clipboardObject.GetData("TAKEOFFENTITIES");

                    System.IO.Stream stream = dataObject as System.IO.Stream;
                    if (stream == null)
                    {   //This is the tmp file case
                        string fileName = dataObject as string;
                        if (System.IO.File.Exists(fileName))
                        {
                            stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
                        }
                    }
                    
                    Collection<EntityData> pasteTakeoffItems = (Collection<EntityData>)(formatter.Deserialize(stream));
                    //Close the file stream once the load is finished
                    if (stream is System.IO.FileStream)
                    {
                        stream.Close();
                    }

                    if (pasteTakeoffItems != null && pasteTakeoffItems.Count != 0)
                    {
                        //Get the current active tree node as the paste target
                        ITakeoffEntity target = GetPasteTarget();
                        bool copyCanvas = (bool)clipboardObject.GetData(CCPProcessor.CANVASCOPY);

                        if (!CCPErrorFilter.CheckPasteError(TakeoffInstance, pasteTakeoffItems, copyCanvas
                            , isCanvasOperation, target))
                        {
                            return;
                        }

                        foreach (EntityData data in pasteTakeoffItems)
                        {
                            mSelectionList.Add(data.Entity);
                        }

                        pasteCommand =
                            new PasteCmd(TakeoffInstance, target, pasteTakeoffItems, isCanvasOperation, false);
                        pasteCommand.ItemRedifined += new EventHandler<RedefinedInPasteEventArgs>(pasteCommand_ItemRedifined);
                        cmd.AddCommand(pasteCommand);
                    }
                }
                
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                return;
            }
            catch (System.Security.SecurityException)
            {
                return;
            }
            catch (ArgumentNullException)
            {
                return;
            }

            //Handle design review data
            {
                if (clipboardObject.GetDataPresent("ADRMARKUPCONTAINS"))
                {
                    DesignReviewCommand designReveiwCommand = 
                        new DesignReviewCommand(TakeoffInstance, false, true, false);
                    cmd.AddCommand(designReveiwCommand);
                    TakeoffInstance.TakeoffCore.MarkupCCPProcessor.Paste(clipboardObject);
                }

                if (cmd.CommandList.Count > 0)
                {
                    PushCommand(cmd);
                }

                if (pasteCommand != null)
                {
                    pasteCommand.ItemRedifined -= new EventHandler<RedefinedInPasteEventArgs>(pasteCommand_ItemRedifined);
                }

                //Perform the selection if something is pasted
                if (mSelectionList.Count > 0)
                {
                    TakeoffInstance.TakeoffCore.SelectionSet.Select(mSelectionList);
                }
            }
        }

        /// <summary>
        /// Handle the selection list if any of the object is redifined during the paste operation. For example,
        /// in redefined item scenario, the new item is created and put in the active node, then the original item
        /// that will be the source for the redefining is deleted. That will make us lose the original item in the
        /// selection list. We use this handler to make sure the selection list is properly updated.
        /// </summary>
        private void pasteCommand_ItemRedifined(object sender, RedefinedInPasteEventArgs e)
        {
            //if the new entity is not in the selected node, the selection list will contain 
            //the old entity. Otherwise, it will contain the new one. So the e.OldEntity here means
            //the entity that is passed in in the redefined command, which doesn't really matter, since
            //pasting node is not checking for redefine rule.
            if (this.mSelectionList.Contains(e.OldEntity))
            {
                this.mSelectionList.Remove(e.OldEntity);
                this.mSelectionList.Add(e.NewEntity);
            }
        }

        private ITakeoffEntity GetPasteTarget()
        {
            ReadOnlyCollection<ITakeoffEntity> seletedNodes = this.TakeoffInstance.TakeoffCore.SelectionSet.SelectedEntity;
            if (seletedNodes.Count == 1)
            {
                return seletedNodes[0];
            }
            else
            {
                return this.TakeoffInstance.ActiveProject.EntityProcessor.RootEntity;
            }
        }
    }
}
