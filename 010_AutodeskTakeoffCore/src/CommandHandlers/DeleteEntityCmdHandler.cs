/*
 * Deletes the selected takeoff entities and their drawing markup as one undoable step. OnCommand
 * reads options from an optional TakeoffEntityDeleteCmdContext and cancels the whole delete if any
 * selected entity is locked. It may ask the user to confirm through ShowAlertDlg. It then trims
 * the selected ADR markup with RemoveLegendMarkup and turns zone markup into a geometry delete
 * with GetDeleteZoneMarkup. Markup, entity and geometry delete commands all go into one
 * UndoableCommandBlock, which is pushed only when it holds at least one command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.CCP;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// deletes an entity
    /// </summary>
	public class DeleteEntityCmdHandler : CmdHandler
	{

			/// <summary>
			/// constructor
			/// </summary>
			/// <param name="takeoffInstance"></param>
			public DeleteEntityCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
			{            
			}

			/// <summary>
			/// IF user clicked ok to delete an entity - delete an
			/// entity from the active document's model space
			/// and remove it from the database
			/// </summary>
			public override void OnCommand(CmdContext context)
			{
				// The cast yields null for any other context type, and the defaults below then
				// apply: the alert is shown and the other options are false.
				TakeoffEntityDeleteCmdContext deleteContext = context as TakeoffEntityDeleteCmdContext;

                ReadOnlyCollection<Observable> observableObjs = SelectionSet.SelectedObservable;

				bool isDeleteADRMarkup = false;
                bool bOnlyDeleteOnCurrentSection = false;
                bool bShowAlert = true;
                if (deleteContext != null)
                {
                    isDeleteADRMarkup = deleteContext.IsDeleteADRMarkup;
                    bOnlyDeleteOnCurrentSection = deleteContext.IsOnlyDeleteOnCurrentSection;
                    bShowAlert = deleteContext.IsShowDialog;
                }
				

                IList<ITakeoffEntity> selectedEntities = null;
                // The provider fills selectedEntities through the ref argument; a null result ends
                // the command with nothing changed.
                SelectionSet.Provider.ProvideTakeoffEntity(observableObjs, ref selectedEntities);

                if (selectedEntities == null) return;

                bool result = true;
                CCPErrMsgCollection errMsgCollection = new CCPErrMsgCollection();
                // One locked entity cancels the whole delete. A single locked-item message is
                // recorded and the scan stops at the first hit, so the dialog shows one message
                // however many entities are locked.
                foreach (ITakeoffEntity te in selectedEntities)
                {
                    if (te.Locked)
                    {
                        errMsgCollection.AddErrMsg(new CCPErrMSGItemLocked());
                        result = false;
                        break;
                    }

                }

                if (!result)
                {
                    AlertCopyCutPasteErrMsgDlg msg = new AlertCopyCutPasteErrMsgDlg(errMsgCollection);
                    msg.ShowDialog();
                    return;
                }

                // A false answer from ShowAlertDlg (cancel, or a null list) ends the command
                // before any command is built.
                if (bShowAlert && !ShowAlertDlg(selectedEntities))
                    return;

				// Every delete goes into this one block, so a single undo restores markup,
				// entities and geometry together.
				UndoableCommandBlock block = new UndoableCommandBlock();
	        
 
				IList<IADRMarkup> adrMarkupList = null;
				// Legend markup is removed from the list before the markup delete commands are
				// built, so a selected legend is kept.
				if (SelectionSet.Provider.ProvideADRMarkup(observableObjs, ref adrMarkupList))
				{
					RemoveLegendMarkup(adrMarkupList);
				}

                // Zone markup gets its own geometry delete, queued ahead of the other commands;
                // null means no zone in the list had markup.
                DeleteTakeoffGeomCommand zoneCmd = GetDeleteZoneMarkup(adrMarkupList);
                if(zoneCmd != null)
                    block.AddCommand(zoneCmd);

				if (adrMarkupList.Count > 0)
				{
					// DesignReviewCommand is queued before DeleteADRMarkupCmd, so it runs first
					// when the block executes.
					DesignReviewCommand branding = new DesignReviewCommand(TakeoffInstance, false, true, false);
					block.AddCommand(branding);

					DeleteADRMarkupCmd cmd = new DeleteADRMarkupCmd(TakeoffInstance);
					block.AddCommand(cmd);
				}
                


				#region delete from database
				// Entity records and their geometry are deleted as two commands in that order; the
				// geometry command is left out when the entities have no markup.
				if (selectedEntities.Count > 0)
				{
					// create a takeoff entity delete command
					DeleteTakeoffEntityCmd delEntityCmd = new DeleteTakeoffEntityCmd(TakeoffInstance, selectedEntities);
					// add it to the block
					block.AddCommand(delEntityCmd);

					// delete the geometry data too
                    DeleteTakeoffGeomCommand delGeomCmd = DeleteGeometryData(TakeoffInstance, selectedEntities);
                    if(delGeomCmd != null)
					    block.AddCommand(delGeomCmd);
				}
				#endregion delete from database

				if (block.CommandList.Count > 0)
				{
					PushCommand(block);
				}
			}

            /// <summary>
            /// Returns true to proceed and false to cancel. Null cancels. An empty list, the alert
            /// setting turned off, or no entity for which HasObject is true all proceed without
            /// showing a dialog.
            /// </summary>
            private bool ShowAlertDlg(IList<ITakeoffEntity> entities)
            {
                if (entities == null)
                    return false;

                if (entities.Count == 0)
                    return true; 

                if (!TakeoffInstance.TakeoffSettings.ShowAlertForDeletingInstance)
                    return true;

                bool canBeDeleted = false;
                foreach (ITakeoffEntity entity in entities)
                {
                    if (TakeoffEntityProcessor.HasObject(entity))
                    {
                        canBeDeleted = true;
                        continue;
                    }                    
                }

                if (!canBeDeleted)
                    return true;
                
                string msg = Properties.Resources.STR_ALERT_DELETETAKEOFF;
                AlertDlgWithShowAgainOption dlg = new AlertDlgWithShowAgainOption();
                try
                {
                    dlg.Text = Properties.Resources.STR_ASERRTDELETEENTITY;
                    dlg.AlertMessage = msg;
                    // Only OK proceeds, and it also stores the dialog's ShowThisDlgAgain choice in
                    // the settings, which controls later prompts. Any other result returns false
                    // after the dialog is disposed in finally.
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        TakeoffInstance.TakeoffSettings.ShowAlertForDeletingInstance = dlg.ShowThisDlgAgain;
                        return true;
                    }
                }
                finally
                {
                    if(dlg != null)
                        dlg.Dispose();
                }
                return false;
            }

			/// <summary>
			/// Delete geometry data
			/// </summary>
			/// <param name="takeoffInstance"></param>
			/// <param name="selectedEntities"></param>
            internal static DeleteTakeoffGeomCommand DeleteGeometryData(ITakeoffInstance takeoffInstance, IList<ITakeoffEntity> selectedEntities)
			{
				// Gathers the markup behind every takeoff object of the given entities, skipping
				// null objects and null markup. The Contains check lists a shared markup only
				// once: objects A{m1,m2} and B{m2} give [m1,m2]. Returns null when nothing is
				// found, so callers add no command.
				IList<ITakeoffObject> takeoffObjList = takeoffInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(selectedEntities);
                IList<Markup> markup = new List<Markup>();
				foreach (ITakeoffObject to in takeoffObjList)
				{
					if (to != null)
					{
						foreach (Markup m in to.MarkupInstanceBrokerList)
						{
							if (m != null && !markup.Contains(m))
							{
								markup.Add(m);
							}
						}
					}
				}
                if (markup.Count > 0)
                {
                    return new DeleteTakeoffGeomCommand(markup, takeoffInstance.TakeoffCore.GeometryProcessor);
                }
				return null;
			}

            private void RemoveLegendMarkup(IList<IADRMarkup> adrMarkupList)
            {
                // Only the first LegendMarkup found is removed; the break ends the foreach right
                // after the Remove, so the changed list is not enumerated further.
                foreach (IADRMarkup markup in adrMarkupList)
                {
                    if (markup is LegendMarkup)
                    {
                        adrMarkupList.Remove(markup);
                        break;
                    }
                }
            }

            private DeleteTakeoffGeomCommand GetDeleteZoneMarkup(IList<IADRMarkup> adrMarkupList)
            {
                IList<Markup> markup = new List<Markup>();
                IList<IADRMarkup> removeMarkup = new List<IADRMarkup>();

                // Each IZone whose Markup is set adds that markup to one geometry delete; an empty
                // list or a list without such zones returns null.
                foreach (IADRMarkup adrMarkup in adrMarkupList)
                {
                    IZone zone = adrMarkup as IZone;
                    if (zone != null && zone.Markup != null)
                    {
                        markup.Add(zone.Markup);
                    }
                }

                foreach (IADRMarkup adrMarkup in removeMarkup)
                {
                    if (adrMarkupList.Contains(adrMarkup))
                        adrMarkupList.Remove(adrMarkup);
                }

                if (markup.Count > 0)
                {
                    return new DeleteTakeoffGeomCommand(markup, TakeoffInstance.TakeoffCore.GeometryProcessor);
                }
                return null;
            }
	}
}
