using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.DataModel;

using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.CCP;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
	/// <summary>
	/// Summary description for DeleteSectionCmdHandler.
	/// </summary>
	internal class DeleteSectionCmdHandler : CmdHandler
	{
		public DeleteSectionCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
		{

		}

		/// <summary>
		/// Refuses the whole delete if any directly selected section holds a locked entity, showing
		/// one error dialog and pushing nothing.
		/// </summary>
		public override void OnCommand(CmdContext context)
		{
			DeleteSectionCmdContext deleteSectionContext = context as DeleteSectionCmdContext;
			if (null != deleteSectionContext)
			{
				IList<IDocumentElement> documentElements = deleteSectionContext.NodeList;
				if (ContainsLockedObjectOnSections(TakeoffInstance, documentElements))
				{
					CCPErrMsgCollection errMsgCollection = new CCPErrMsgCollection();
					errMsgCollection.AddErrMsg(new CCPSectionErrMSGItemLocked());
					AlertCopyCutPasteErrMsgDlg alertPastCopyCutErrMsgDlg = new AlertCopyCutPasteErrMsgDlg(errMsgCollection);
					alertPastCopyCutErrMsgDlg.ShowDialog();
					return;
				}
				
				// Undo commands are built and pushed before the document elements are deleted, so
				// the block captures entities while their sections still exist.
				UndoableCommandBlock cmdBlock = new UndoableCommandBlock();
				DeleteSectionCmdHandler.DoDelete(this.TakeoffInstance, documentElements, cmdBlock);
				this.PushCommand(cmdBlock);

				TakeoffInstance.ActiveProject.DocumentManager.DataProcessor.Delete(documentElements);
			}
		}

		/// <summary>
		/// Fills cmdBlock with the undoable steps for deleting the given sections and folders; a
		/// null or empty list adds nothing.
		/// </summary>
		public static void DoDelete(ITakeoffInstance takeoffInstance, IList<IDocumentElement> nodeList, UndoableCommandBlock cmdBlock)
		{
			if (null == nodeList || nodeList.Count == 0)
			{
				return;
			}

			IList<string> sectionsHref = new List<string>();
			foreach (IDocumentElement documentElement in nodeList)
			{
				IList<string> hrefs = GenerateHrefFromNodes(documentElement);
				if (null != hrefs)
				{
					foreach (string href in hrefs)
					{
						if (!string.IsNullOrEmpty(href))
						{
							sectionsHref.Add(href);
						}
					}
				}
			}

            IList<ITakeoffEntity> entitiesToBeDeleted = new List<ITakeoffEntity>();
			IList<ITakeoffEntity> entitiesToJustRemoveFromViews = new List<ITakeoffEntity>();
			{
				IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
				takeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntitiesFromSections(sectionsHref, ref entities);
				foreach (ITakeoffEntity entity in entities)
				{
					// Entities that are not takeoff objects are skipped and stay untouched.
					ITakeoffObject takeoffObject = entity as ITakeoffObject;
					if (null == takeoffObject)
					{
						continue;
					}

					// An entity is fully deleted only if every one of its markups lies in the
					// sections being deleted; otherwise only its views in those sections are
					// removed. An object with no markups counts as fully contained.
					bool sectionContainsAllMarkups = true;
					foreach (Markup markup in takeoffObject.MarkupInstanceBrokerList)
					{
						if (!sectionsHref.Contains(markup.URI))
						{
							sectionContainsAllMarkups = false;
							break;
						}
					}

					if (sectionContainsAllMarkups)
					{
						if (!entitiesToBeDeleted.Contains(entity))
						{
							entitiesToBeDeleted.Add(entity);
						}
					}
					else
					{
						if (!entitiesToJustRemoveFromViews.Contains(entity))
						{
							entitiesToJustRemoveFromViews.Add(entity);
						}
					}
				}
			}

			if (entitiesToBeDeleted.Count > 0)
			{
				DeleteTakeoffEntityNoMarkupCmd cmdRemove = new DeleteTakeoffEntityNoMarkupCmd(takeoffInstance, entitiesToBeDeleted);
				cmdBlock.AddCommand(cmdRemove);
			}

			if (entitiesToJustRemoveFromViews.Count > 0)
			{
				DeleteTakeoffEntityViewsCmd cmdRemove = new DeleteTakeoffEntityViewsCmd(takeoffInstance, entitiesToJustRemoveFromViews, sectionsHref);
				cmdBlock.AddCommand(cmdRemove);
			}
			{
				DesignReviewCommand drcmd = new DesignReviewCommand(takeoffInstance, false, true, false);
				{
					DeleteSectionCmd dsc = new DeleteSectionCmd(takeoffInstance, sectionsHref);
					cmdBlock.AddCommand(dsc);
					cmdBlock.AddCommand(drcmd);
				}
			}
		}
		
		/// <summary>
		/// Folders are walked recursively so a folder's nested sections are all collected; sections
		/// with an empty href contribute nothing.
		/// </summary>
		private static IList<string> GenerateHrefFromNodes(IDocumentElement node)
		{
			IList<string> retValue = new List<string>();
			ISection section = node as ISection;
			if (null != section && !string.IsNullOrEmpty(section.Href))
			{
				retValue.Add(section.Href);
				return retValue;
			}

			IFolder folder = node as IFolder;
			if (null != folder)
			{
				foreach (IDocumentElement childNode in folder.Children)
				{
					IList<string> childHrefs = GenerateHrefFromNodes(childNode);
					if (null != childHrefs)
					{
						foreach (string childHref in childHrefs)
						{
							retValue.Add(childHref);
						}
					}
				}
			}

			return retValue;
		}

		/// <summary>
		/// The function checks whether the current section/sections containing active entities
		/// </summary>
		/// <param name="nodes"></param>
		/// <returns></returns>
		internal static bool ContainsLockedObjectOnSections(ITakeoffInstance mTakeoffInstance, IList<IDocumentElement> nodes)
		{
			// Only sections directly in the list are checked; sections inside selected folders are
			// not looked at for locks.
			IList<string> refs = new List<string>();
			foreach (IDocumentElement element in nodes)
			{
				ISection section = element as ISection;
				if (null != section){
					refs.Add(section.Href);
				}
			}

			if (refs.Count == 0)
			{
				return false;
			}

			{
				IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
				mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntitiesFromSections(refs, ref entities);
				if (null == entities)
				{
					return false;
				}
				foreach (ITakeoffEntity entity in entities)
				{
					if (entity.Locked)
					{
						return true;
					}
				}
				return false;
			}
		}
	}
}
