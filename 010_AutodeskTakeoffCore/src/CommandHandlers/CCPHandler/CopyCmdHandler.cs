/*
 * Copies the current selection of takeoff entities, plus markup on some sections, onto the Windows
 * clipboard as one DataObject. OnCommand picks the entities, screens them with CCPErrorFilter,
 * then fills the DataObject through DoCopyEntity and DoCopyADRMarkup. Those two are internal
 * static so other clipboard handlers can share them, and the overload taking cmdBlock also queues
 * delete commands, as a cut needs. Entities travel as a binary-serialized Collection<EntityData>,
 * either in memory or, if memory runs out, in a file whose path goes on the clipboard instead.
 * Flag entries tell the paste side what the DataObject holds and whether it came from a canvas
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CCP;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Common.Events;
using System.Collections.ObjectModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Autodesk.Takeoff.Core.CommandHandlers.CCPHandler
{
   /// <summary> 
   /// Copy command handler is a simple class that when executed performs the copy operation to the 
   /// clipboard.  Also, this command does not require special implementation of an undo type action,
   /// since no data is changed upon execution of the command.
   /// </summary>
   class CopyCmdHandler : CmdHandler
   {
      public CopyCmdHandler(ITakeoffInstance takeoffInstance)
         : base(takeoffInstance)
      {
      }

      /// <summary>
      /// Executes the copy command.  
      /// </summary>
      public override void OnCommand(Autodesk.Takeoff.Common.Interfaces.CmdContext context)
      {
         // A context of any other type, or null, counts as a non-canvas copy, so the entities come
         // from the whole selection rather than from the current section.
         CopyPasteCmdContext copyCtx = context as CopyPasteCmdContext;
         bool isCanvasCopy = false;
         if (copyCtx != null)
         {
            isCanvasCopy = copyCtx.IsCanvasOperation;
         }

         DataObject dataObject = new DataObject();
         IList<ITakeoffEntity> takeoffEntityList = GetCopyingEntities(isCanvasCopy);

         // A failed check or a failed serialization ends the command before the clipboard is
         // touched and before the EntitiesCopied event is raised.
         if (!CCPErrorFilter.CheckCopyError(takeoffEntityList, isCanvasCopy))
         {
            return;
         }

         if (!DoCopyEntity(TakeoffInstance, takeoffEntityList, isCanvasCopy, false, dataObject))
         {
            return;
         }
         DoCopyADRMarkup(TakeoffInstance, dataObject);
         // The clipboard is replaced only when entities or markup were stored; with an empty
         // selection off an ePlot section, the old clipboard contents stay.
         if (dataObject.GetDataPresent("ADRMARKUPCONTAINS")
            || dataObject.GetDataPresent("ENTITIESCONTAINS"))
         {
            dataObject.SetData("CANVASCOPY", isCanvasCopy);
            dataObject.SetData("TAKEOFFINSTANCEIDENTIFIER", TakeoffInstance.ActiveProject);
            // Passing false keeps the data on the clipboard only while this application runs.
            Clipboard.SetDataObject(dataObject, false);
         }

         // Raised even when nothing went onto the clipboard, as long as neither early return was
         // taken.
         TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("EntitiesCopied", new EntitiesCopiedEventArgs(takeoffEntityList));
      }

      /// <summary>
      /// Gets the entities to be copied according to the selection
      /// </summary>
      private IList<ITakeoffEntity> GetCopyingEntities(bool isCanvasCopy)
      {
       IList<ITakeoffEntity> entities = null;
         // A canvas copy asks the selection provider only for selected objects on the section the
         // editor shows; otherwise every selected takeoff entity is taken. Both calls fill the
         // list through the ref argument, so the result is whatever the provider sets, starting
         // from null.
         if (isCanvasCopy)
         {
            TakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideSelectedObjectsOnSection(TakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref, ref entities);
         }
         else
         {
            TakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffEntity(TakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref entities);
         }
         return entities;
      }

      /// <summary>
      /// Store takeoff entity data in the data object for a copy/cut operation
      /// </summary>
      /// <returns>true if any entity is put in the data object</returns>
      internal static bool DoCopyEntity(ITakeoffInstance takeoffInstance, IList<ITakeoffEntity> takeoffEntityList, 
         bool isCanvasCopy, bool isSectionCopy, IDataObject obj, UndoableCommandBlock cmdBlock)
      {
         // An empty list skips all work and still returns true, so the caller goes on to copy
         // markup; false comes only from the caught serialization failures below.
         if (takeoffEntityList.Count > 0)
         {
            Stream entityStream = new MemoryStream();
            // The streaming context carries the instance and the section-copy flag to any
            // serialization callbacks of the entities.
            BinaryFormatter formatter = new BinaryFormatter(null, 
               new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.All, new CopyPasteStreamContext(takeoffInstance, isSectionCopy)));
            Dictionary<ITakeoffEntity, ITakeoffEntity> originalParentMapping = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
            
            Collection<EntityData> copiedData = new Collection<EntityData>();

            try
            {
               foreach (ITakeoffEntity entity in takeoffEntityList)
               {
                  // Each original parent is recorded before it is cleared, so the finally block
                  // can put every parent back, including when a catch returns false early.
                  originalParentMapping.Add(entity, entity.Parent);
                  // The parent's database ID is saved beside the entity, since the parent link
                  // itself is cut before serializing.
                  copiedData.Add(new EntityData(entity, entity.Parent.DatabaseID));
                  entity.Parent = null;   // Temporarily remove the owner item to avoid serializing the whole owner item into the memory stream
               }

               if (copiedData.Count > 0)
               {
                  // The path points into a folder named by the application's instance identifier
                  // under the user's application data folder, with a random file name; the file is
                  // written only if memory runs out.
                  string strFilename = Application.UserAppDataPath;
                  strFilename = System.IO.Path.Combine(strFilename, takeoffInstance.TakeoffApplication.InstanceIdentifier);
                  strFilename = System.IO.Path.Combine(strFilename, System.IO.Path.GetRandomFileName());
                  try
                  {
                     // The first attempt serializes into the MemoryStream; each of the three
                     // caught failures closes it and reports that nothing was copied.
                     formatter.Serialize(entityStream, copiedData);
                  }
                  catch (System.Runtime.Serialization.SerializationException)
                  {
                     entityStream.Close();
                     return false;
                  }
                  catch (System.Security.SecurityException)
                  {
                     entityStream.Close();
                     return false;
                  }
                  catch (ArgumentNullException)
                  {
                     entityStream.Close();
                     return false;
                  }
                  catch (System.OutOfMemoryException)
                  {
                     entityStream.Close();
                     // After a forced collection the same data is serialized again, this time into
                     // the file, which the finally below closes.
                     GC.Collect();
                     entityStream = new FileStream(strFilename, System.IO.FileMode.Create);
                     try
                     {
                        formatter.Serialize(entityStream, copiedData);
                     }
                     catch (System.OutOfMemoryException)
                     {
                        MessageBox.Show(Resources.STR_ERR_NOT_ENOUGH_MEMORY);
                        return false;
                     }
                     catch (ArgumentException)
                     {
                        // The stream is not writable
                        return false;
                     }
                     catch (System.Runtime.Serialization.SerializationException)
                     {
                        return false;
                     }
                     catch (System.Security.SecurityException)
                     {
                        return false;
                     }
                     finally
                     {
                        entityStream.Close();
                     }
                  }
                  // The file exists only after the out-of-memory path, so its path is stored
                  // instead of a stream; otherwise the MemoryStream itself goes on the DataObject.
                  if (File.Exists(strFilename))
                  {
                     obj.SetData("TAKEOFFENTITIES", strFilename);
                     obj.SetData("ENTITIESCONTAINS", true);
                  }
                  else if (entityStream != null)
                  {
                     // Paste reads the stream as the clipboard hands it on, so it is handed on from its start.
                     entityStream.Position = 0;
                     obj.SetData("TAKEOFFENTITIES", entityStream);
                     obj.SetData("ENTITIESCONTAINS", true);
                  }

                  // A non-null block means the caller is cutting. The entity delete and any
                  // geometry delete are added to the block only after the data was stored, and
                  // nothing is deleted here.
                  if (cmdBlock != null)
                  {
                     DeleteTakeoffEntityCmd cmd = new DeleteTakeoffEntityCmd(takeoffInstance, takeoffEntityList);
                     cmdBlock.AddCommand(cmd);
                     DeleteTakeoffGeomCommand deleteGeomCmd = DeleteEntityCmdHandler.DeleteGeometryData(takeoffInstance, takeoffEntityList);
                     if (deleteGeomCmd != null)
                     {
                        cmdBlock.AddCommand(deleteGeomCmd);
                     }
                  }
               }
            }
            finally
            {
               foreach (KeyValuePair<ITakeoffEntity, ITakeoffEntity> entry in originalParentMapping)
               {
                  // Parents are restored whatever happened above, which leaves the entities as
                  // they were before the copy.
                  entry.Key.Parent = entry.Value;
               }
               GC.Collect();
            }
         }
         return true;
      }

      internal static bool DoCopyEntity(ITakeoffInstance takeoffInstance, IList<ITakeoffEntity> takeoffEntityList,
         bool isCanvasCopy, bool isSectionCopy, IDataObject obj)
      {
         // A plain copy without a command block, so no delete commands are queued.
         return DoCopyEntity(takeoffInstance, takeoffEntityList, isCanvasCopy, isSectionCopy, obj, null);
      }

      internal static void DoCopyADRMarkup(ITakeoffInstance takeoffInstance, IDataObject obj)
      {
         // Markup is copied only when the current section's href contains "ePlot"; OnCommand then
         // checks for the ADRMARKUPCONTAINS entry to tell whether markup was added.
         if (takeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref.Contains("ePlot"))
         {
            takeoffInstance.TakeoffCore.MarkupCCPProcessor.Copy(obj);
         }
      }
   }
}
