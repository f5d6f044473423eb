/*
 * Pastes copied sections, and the takeoff entities drawn on them, from the clipboard into the
 * active project. OnCommand checks that the clipboard holds section data from this same project,
 * has the document manager paste the section nodes from a file, and captures the resulting map
 * from old to new section hrefs through the SectionNamesChanged event. That map is used to repoint
 * copied markups to the new sections. A DesignReviewCommand, a PasteSectionCmd and the
 * entity-paste commands are then gathered into one undoable block and pushed. A SectionsAdded
 * listener uses the same map to carry each source section's legend visibility over to its copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CCP;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Commands.Undoable.CCPCmd;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Utilities.Controls;



namespace Autodesk.Takeoff.Core.CommandHandlers.SectionHandler
{
    internal class PasteSectionCmdHandler : CmdHandler
    {
        /// <summary>
        /// Maps each source section href to the href of its pasted copy. It is set from
        /// SectionNamesChanged while PasteNodesTo runs, and both the markup rewriting and the
        /// legend transfer read it.
        /// </summary>
        private IDictionary<string, string> mSectionHrefMap;
        /// <summary>
        /// Legend visibility per source section href, taken from the clipboard's LEGENDSHOWN entry;
        /// null when no legend transfer is pending.
        /// </summary>
        private Dictionary<string, bool> mLegendShowDic;
        /// <summary>
        /// Number of legend entries already transferred. When it reaches the count of
        /// mLegendShowDic, the SectionsAdded handler detaches.
        /// </summary>
        private int mCount;

        #region Constructors
        public PasteSectionCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }
        #endregion

        /// <summary>
        /// For each added section, finds the source href whose mapped value equals the new href (a
        /// reverse lookup). If that source has a legend flag, the flag is recorded under the new
        /// href. All matches from one event go out in a single UpdateSheetLegend notification. For
        /// example, with three legend entries, an event adding two matching sections leaves mCount
        /// at 2 and the handler attached; a later event adding the third raises it to 3, so the
        /// handler detaches and resets.
        /// </summary>
        private void DocumentEventManager_SectionsAdded(object sender, SectionsEventArgs e)
        {
            if (mLegendShowDic != null)
            {
                var dic = new Dictionary<string, bool>();               
                foreach (ISection section in e.Sections)
                {
                    string sourceHref = string.Empty;
                    foreach (var keyValuePair in mSectionHrefMap)
                    {
                        if (keyValuePair.Value == section.Href)
                        {
                            sourceHref = keyValuePair.Key;
                            break;
                        }
                    }

                    //left size are the new sections.
                    if (!string.IsNullOrEmpty(sourceHref) && mLegendShowDic.ContainsKey(sourceHref))
                    {
                        dic.Add(section.Href, mLegendShowDic[sourceHref]);
                        mCount++;
                    }
                }
                if (dic.Count > 0)
                {
                    TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("UpdateSheetLegend",
                                                                           new UpdateSheetLegendEventArgs(dic));
                    
                }               
            }
            // If SectionsAdded arrives while mLegendShowDic is null, for instance before OnCommand
            // has read it from the clipboard, the handler detaches at once.
            if (mLegendShowDic == null || mCount == mLegendShowDic.Count)
            {
                TakeoffInstance.TakeoffCore.DocumentEventManager.SectionsAdded -= new EventHandler<SectionsEventArgs>(DocumentEventManager_SectionsAdded);
                mLegendShowDic = null;
                mCount = 0;
            }
        }

        #region Public Methods
        public override void OnCommand(CmdContext context)
        {
            CopyPasteCmdContext copyPasteCmdContext = context as CopyPasteCmdContext;
            IDocumentElement docElement = null;
            if (copyPasteCmdContext != null && copyPasteCmdContext.DocumentElements.Count > 0)
            {
                // Only the first element in the context is used as the paste target. Without a
                // CopyPasteCmdContext, or with no elements, the target stays null.
                docElement = copyPasteCmdContext.DocumentElements[0];
            }

            TakeoffInstance.TakeoffCore.DocumentEventManager.SectionsAdded += new EventHandler<SectionsEventArgs>(DocumentEventManager_SectionsAdded);
            mCount = 0;
            IDataObject data = Clipboard.GetDataObject();
            if (data == null)
            {
                return;
            }

            // Diff the takeoff instance
            ITakeoffProject sourceProject = data.GetData("TAKEOFFINSTANCEIDENTIFIER") as ITakeoffProject;
            // Pasting is allowed only into the same project the data was copied from. A missing or
            // different project identifier ends the command without any message.
            if (sourceProject == null || !sourceProject.Equals(TakeoffInstance.ActiveProject))
            {
                return;
            }
            
            UndoableCommandBlock commandBlock = new UndoableCommandBlock();
            List<ITakeoffEntity> reSelectionList = new List<ITakeoffEntity>();
            if (data.GetDataPresent("SECTIONCONTAINS"))
            {
                // The section nodes arrive as a file whose path is on the clipboard. If that file
                // no longer exists, the user is told and nothing is pasted.
                string fileName = (string)data.GetData("OUTPUTSECTIONFILENAME");

                if (!File.Exists(fileName))
                {
                    MessageBox.Show(Resources.STR_CCPERRMSGPASTEFILEMISSED);
                    return;
                }

                // A folder target receives the sections as children; any other target, or no
                // target, receives them as siblings.
                PasteStyle style = PasteStyle.AsBrother;
                if (docElement != null && docElement.SectionType == SectionType.Folder)
                {
                    style = PasteStyle.AsChild;
                }

                // SectionNamesChanged is listened to only around PasteNodesTo, which is where
                // mSectionHrefMap gets filled. PasteSectionCmd and PrePasteSectionEntity both
                // depend on that map, so this order has to stay. If PasteNodesTo reports failure,
                // the command ends with nothing pushed.
                TakeoffInstance.TakeoffCore.DocumentEventManager.SectionNamesChanged += new EventHandler<SectionNamesChangedEventArgs>(DocumentEventManager_SectionNamesChanged);
                if (!TakeoffInstance.ActiveProject.DocumentManager.DataProcessor.PasteNodesTo(docElement, style, fileName))
                {
                    return;
                }
                TakeoffInstance.TakeoffCore.DocumentEventManager.SectionNamesChanged -= new EventHandler<SectionNamesChangedEventArgs>(DocumentEventManager_SectionNamesChanged);
                // From this point the SectionsAdded handler has legend flags to transfer; events
                // raised before this line find the dictionary null.
                mLegendShowDic = (Dictionary<string, bool>)data.GetData("LEGENDSHOWN");
                // DesignReviewCommand enters the block ahead of PasteSectionCmd, and any entity
                // commands added below follow both.
                DesignReviewCommand dsvCommand = new DesignReviewCommand(TakeoffInstance, false, true, false);
                commandBlock.AddCommand(dsvCommand);
                PasteSectionCmd sectionCmd = new PasteSectionCmd(TakeoffInstance, mSectionHrefMap);
                commandBlock.AddCommand(sectionCmd);
            }
            else
            {
                // It is not copying/cutting from the sections node/sections 
                return;
            }

            try
            {
                if (data.GetDataPresent("ENTITIESCONTAINS"))
                {
                    // Entities are stored as a binary-serialized Collection<EntityData> in a
                    // MemoryStream. The streaming context passes this takeoff instance into
                    // deserialization.
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Context = new StreamingContext(StreamingContextStates.All, new CopyPasteStreamContext(TakeoffInstance, true));
                    MemoryStream stream = data.GetData("TAKEOFFENTITIES") as MemoryStream;
                    Collection<EntityData> entityList = (Collection<EntityData>)formatter.Deserialize(stream);
                    if (entityList != null && entityList.Count > 0)
                    {
                        Collection<EntityData> manualEntities = new Collection<EntityData>();
                        Dictionary<Markup, ITakeoffObject> autoEntities = new Dictionary<Markup, ITakeoffObject>();
                        // Pre-paste takeoff entities
                        PrePasteSectionEntity(entityList, manualEntities, autoEntities, reSelectionList);
                        // Auto-takeoff markups become an AddMarkupViewCmd and manual entities
                        // become a PasteCmd. Each command is added only when it has something to
                        // add.
                        if (autoEntities.Count > 0)
                        {
                            AddMarkupViewCmd addMarkupViewCmd = new AddMarkupViewCmd(TakeoffInstance, autoEntities);
                            commandBlock.AddCommand(addMarkupViewCmd);
                        }
                        if (manualEntities.Count > 0)
                        {
                            PasteCmd pasteCmd = new PasteCmd(TakeoffInstance, null, manualEntities, true, true);
                            commandBlock.AddCommand(pasteCmd);
                        }
                    }
                }
            }
            catch (SerializationException)
            {
                // A deserialization, security or null-argument failure ends the command before the
                // block is pushed, after PasteNodesTo has already run.
                return;
            }
            catch (SecurityException)
            {
                return;
            }
            catch (ArgumentNullException)
            {
                return;
            }

            // An empty block is not pushed.
            if (commandBlock.CommandList.Count > 0)
            {
                PushCommand(commandBlock);
            }
        }

        /// <summary>
        /// Replaces the map with the one carried by the event. This handler is attached only while
        /// PasteNodesTo runs.
        /// </summary>
        void DocumentEventManager_SectionNamesChanged(object sender, SectionNamesChangedEventArgs e)
        {
            mSectionHrefMap = e.ChangedSectionsName;
        }
        #endregion
        #region Non-Public Methods
        /// <summary>
        /// Sorts deserialized entities into auto-takeoff markups (autoEntities) and manual entities
        /// (manualEntities). Each kept markup's URI is rewritten from the source section href to
        /// the pasted copy's href, and each kept object is added to selectionList. The flag is set
        /// when a markup has no takeoff object or a manual entity's parent no longer exists, and it
        /// triggers a single missing-parent message after the loop.
        /// </summary>
        private void PrePasteSectionEntity(ICollection<EntityData> entityList, ICollection<EntityData> manualEntities, IDictionary<Markup, ITakeoffObject> autoEntities, IList<ITakeoffEntity> selectionList)
        {
            bool isCopiedEntityValid = false;
            foreach (EntityData eData in entityList)
            {
                // Put auto takeoff object in autoEntities
                if (eData.Entity.IsAutoTakeoff)
                {
                    ITakeoffObject takeoffObject = eData.Entity as ITakeoffObject;

                    if (takeoffObject == null)
                    {
                        continue;
                    }
                    // Example: with mSectionHrefMap {A: B}, a markup on A is rewritten to B and
                    // kept, a markup on C is skipped, and a markup with no object sets the flag
                    // and stops the scan of this object's markups.
                    foreach (Markup markup in takeoffObject.MarkupInstanceBrokerList)
                    {
                        if (markup.TakeoffObject == null)
                        {
                            // Must have object assigned
                            isCopiedEntityValid = true;
                            break;
                        }
                        else
                        {
                            //Omit the invalid markup(new added section url is invalid)
                            if (mSectionHrefMap.ContainsKey(markup.URI))
                            {
                                markup.URI = mSectionHrefMap[markup.URI];
                                autoEntities.Add(markup, markup.TakeoffObject);
                                if (!selectionList.Contains(markup.TakeoffObject))
                                {
                                    selectionList.Add(markup.TakeoffObject as ITakeoffEntity);
                                }
                            }
                        }
                    }
                    // The object's own markup list is emptied; the kept markups now exist only as
                    // keys in autoEntities.
                    takeoffObject.MarkupInstanceBrokerList.Clear();
                }
                // Put manual entities in manualEntities
                else
                {
                    // A manual entity needs its parent to still exist in the project, looked up by
                    // the stored ParentDatabaseID.
                    ITakeoffEntity parent = TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(eData.ParentDatabaseID);
                    if (parent == null)
                    {
                        isCopiedEntityValid = true;
                    }
                    else
                    {
                        // Only manual objects with exactly one markup, whose source href maps to a
                        // non-empty new href, are pasted and selected. All other manual objects
                        // are left out without a message.
                        ITakeoffObject takeoffObject = eData.Entity as ITakeoffObject;
                        //Omit the invalid markup(new added section url is invalid)
                        if (takeoffObject != null && takeoffObject.MarkupInstanceBrokerList.Count == 1 && mSectionHrefMap.ContainsKey(takeoffObject.MarkupInstanceBrokerList[0].URI) && !string.IsNullOrEmpty(mSectionHrefMap[takeoffObject.MarkupInstanceBrokerList[0].URI]))
                        {
                            takeoffObject.MarkupInstanceBrokerList[0].URI = mSectionHrefMap[takeoffObject.MarkupInstanceBrokerList[0].URI];
                            manualEntities.Add(eData);
                            if (!selectionList.Contains(eData.Entity))
                            {
                                selectionList.Add(eData.Entity);
                            }
                        }
                    }
                }
            }
            if (isCopiedEntityValid)
            {
                //logic check:the copied entities cannot be pasted into the destination
                ErrMsgReporter.ShowExcliamMsgBox(Resources.STR_CCPERRMSGMISSINGPARENT);
            }
        }
        #endregion
    }
}
