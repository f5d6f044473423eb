/*
 * Validates cut, copy and paste requests for takeoff entities before they run. Each check collects
 * rule violations in a CCPErrMsgCollection and, if any check fails, shows them together in one
 * AlertCopyCutPasteErrMsgDlg. Cut runs its own lock check and then the copy checks, so a single
 * cut can report both kinds of message. Paste checks each EntityData against the active section
 * and the paste target, and may first ask the user to set units on the sheet. A false result
 * usually means the dialog has already been shown, but some paste paths return false without any
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.Assign;
using Autodesk.Takeoff.Core.Framework.UI;
using Autodesk.Takeoff.DataModel;

namespace Autodesk.Takeoff.Core.CCP {
    /// <summary>
    /// This class is using for Cut, Copy and Paste operations. It will check whether these operation are valid before actually performed.
    /// </summary> 
    internal class CCPErrorFilter {
        /// <summary>
        /// Check Cut Error Messages.
        /// </summary>
        internal static bool CheckCutError(IList<ITakeoffEntity> entityList, bool isCanvasCopy) {
            bool rs = true;
            CCPErrMsgCollection ccpErrorCollection = new CCPErrMsgCollection();
            // The initial true is overwritten at once; getCutErrors fills ccpErrorCollection as a
            // side effect, so the same collection must be passed to the dialog.
            rs = getCutErrors(entityList, isCanvasCopy, ccpErrorCollection);
            if(!rs) {
                AlertCopyCutPasteErrMsgDlg dlg = new AlertCopyCutPasteErrMsgDlg(ccpErrorCollection);
                // ShowDialog is modal, so the caller gets false only after the user has closed the
                // error list.
                dlg.ShowDialog();
            }
            return rs;
        }

        /// <summary>
        /// Check Copy Error Messages.
        /// </summary>
        internal static bool CheckCopyError(IList<ITakeoffEntity> entityList, bool isCanvasCopy) {
            bool rs = true;
            CCPErrMsgCollection ccpErrorCollection = new CCPErrMsgCollection();
            rs = getCopyErrors(entityList, isCanvasCopy, ccpErrorCollection);
            if(!rs) {
                AlertCopyCutPasteErrMsgDlg dlg = new AlertCopyCutPasteErrMsgDlg(ccpErrorCollection);
                dlg.ShowDialog();
            }
            return rs;
        }

        /// <summary>
        /// Check Paste Error Messages.
        /// </summary>
        internal static bool CheckPasteError(ITakeoffInstance takeoffInstance, ICollection<EntityData> entityList, bool isCanvasCopy, bool isCanvasPaste, ITakeoffEntity target) {
            bool rs = true;
            // A canvas copy can only be pasted on the canvas, and a tree copy only into the tree;
            // a mismatch is refused silently, with no message and no dialog.
            if(isCanvasCopy != isCanvasPaste) {
                return false;
            }
            CCPErrMsgCollection ccpErrorCollection = new CCPErrMsgCollection();
            foreach(EntityData entityData in entityList) {
                // hasManualObject searches the entity's subtree, so an entity made up only of
                // auto-takeoff objects skips both section checks below.
                if(hasManualObject(entityData.Entity)) {
                    Autodesk.Takeoff.Common.Interfaces.Documents.ISection section = takeoffInstance.ActiveProject.DocumentManager.ActivatedSection;
                    Autodesk.Takeoff.Common.Interfaces.Documents.ISheetSection sectionSheet = section as Autodesk.Takeoff.Common.Interfaces.Documents.ISheetSection;
                    // Notes can be pasted onto a sheet that is not set up for takeoff, so
                    // only other types prompt for units.
                    if(sectionSheet != null && !sectionSheet.TakeoffEnabled && entityData.Entity.Type != Common.Data.TakeoffEntityType.Note) {
                        // The units prompt is shown once for each qualifying entry, so pasting
                        // three manual non-note entities onto a sheet that is not takeoff-enabled
                        // can prompt up to three times unless the first prompt enables takeoff.
                        DialogResult dialogResult = SetUnitsMessageBox.ShowModelDialog(takeoffInstance.TakeoffForm.Form);
                        if(dialogResult == DialogResult.OK) {
                            if(takeoffInstance.ActiveProject.DocumentManager.ActivatedSection != null)
                                takeoffInstance.TakeoffForm.HContentBrowser.ShowProperties(takeoffInstance.ActiveProject.DocumentManager.ActivatedSection, 1);
                        }
                        // Go on only if the active sheet has been made takeoffable.
                        if(dialogResult != DialogResult.OK || !sectionSheet.TakeoffEnabled) {
                            // Returning here skips the dialog, so messages already gathered for
                            // earlier entries are never shown.
                            return false;
                        }
                    }
                    // Pasting manual objects onto the canvas of a model section is refused;
                    // a tree paste into these sections is not affected.
                    if((takeoffInstance.ActiveProject.DocumentManager.ActivatedSection).SectionType == Autodesk.Takeoff.Common.Interfaces.Documents.SectionType.Model)
                        if(isCanvasPaste) {
                            // The entry is not skipped, so the parent and assembly checks below
                            // still run and can add further messages for the same entity.
                            ccpErrorCollection.AddErrMsg(new CCPErrMSGPASTEENTITIESONNON2DSECTION());
                            rs = false;
                        }
                }
                if(isCanvasPaste) {
                    // For a canvas paste the entity goes back under its recorded parent, looked up
                    // by ParentDatabaseID; a null result means that parent is no longer in the
                    // project.
                    ITakeoffEntity parent = takeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(entityData.ParentDatabaseID);
                    if(null == parent) {
                        ccpErrorCollection.AddErrMsg(new CCPErrMSGMissingTarget());
                        rs = false;
                    }
                } else {
                    // For a tree paste only takeoff objects are checked against the target. The
                    // checks run in order: root, group, auto-takeoff, item type, object type. Each
                    // continue moves to the next entry and skips the assembly check for this one.
                    ITakeoffObject instance = entityData.Entity as ITakeoffObject;
                    if(null != instance) {
                        ITakeoffRoot root = target as ITakeoffRoot;
                        if(null != root) {
                            ccpErrorCollection.AddErrMsg(new CCPErrMSGInstancePasteIntoRoot());
                            rs = false;
                            continue;
                        }
                        ITakeoffGroup parent = target as ITakeoffGroup;
                        if(null != parent) {
                            ccpErrorCollection.AddErrMsg(new CCPErrMSGInstancePasteIntoGroup());
                            rs = false;
                            continue;
                        }
                        // Auto-takeoff objects bypass the type-match checks against an item or
                        // object target.
                        if(instance.IsAutoTakeoff) {
                            continue;
                        }
                        ITakeoffItem item = target as ITakeoffItem;
                        // The type must match exactly. For example, an object of one type pasted
                        // onto an item of another type gives a mismatch message.
                        if(null != item && item.Type != instance.Type) {
                            ccpErrorCollection.AddErrMsg(new CCPErrMSGDismathedInstancePasted());
                            rs = false;
                            continue;
                        }
                        ITakeoffObject obj = target as ITakeoffObject;
                        if(null != obj && obj.Type != instance.Type) {
                            ccpErrorCollection.AddErrMsg(new CCPErrMSGDismathedInstancePasted());
                            rs = false;
                            continue;
                        }
                    }
                }
                ITakeoffItem assemblyItem = entityData.Entity as ITakeoffItem;
                // Only items that have an assembly are checked; one component with a null
                // Reference is enough, and break keeps it to one message per item.
                if(null != assemblyItem && null != assemblyItem.Assembly) {
                    foreach(ITakeoffComponent assemblyComponent in assemblyItem.Assembly.Components) {
                        if(null == assemblyComponent.Reference) {
                            ccpErrorCollection.AddErrMsg(new CCPErrMSGPartOfAssemblyMissed());
                            rs = false;
                            break;
                        }
                    }
                }
            }

            // rs stays false once any entry fails, so the dialog lists messages from every entry
            // checked.
            if(!rs) {
                AlertCopyCutPasteErrMsgDlg dlg = new AlertCopyCutPasteErrMsgDlg(ccpErrorCollection);
                dlg.ShowDialog();
            }
            return rs;
        }

        /// <summary>
        /// A function to get copy operation's error messages' status.
        /// </summary>
        private static bool getCopyErrors(IList<ITakeoffEntity> entityList, bool isCanvasCopy, CCPErrMsgCollection ccpErrorCollection) {
            bool rs = true;
            // The mixed-type rule applies only to tree copies. The first takeoff object fixes
            // entityType and non-object entities are ignored; for objects of types A, A, B the
            // error is raised at B, and the scan stops.
            if(!isCanvasCopy) {
                TakeoffEntityType entityType = TakeoffEntityType.None;
                foreach(ITakeoffEntity entity in entityList) {
                    ITakeoffObject takeoffObject = entity as ITakeoffObject;
                    if(null != takeoffObject) {
                        if(entityType == TakeoffEntityType.None) {
                            entityType = takeoffObject.Type;
                        } else if(takeoffObject.Type != entityType) {
                            rs = false;
                            ccpErrorCollection.AddErrMsg(new CCPErrMSGMixedInstanceTypeSelected());
                            break;
                        }
                    }
                }
            }
            // This scan runs even if the mixed-type check failed, so both messages can appear; at
            // most one assigned-item message is added however many entities qualify.
            foreach(ITakeoffEntity entity in entityList) {
                if(AssignmentUtilities.HasAssignedCatalogItem(entity)) {
                    rs = false;
                    ccpErrorCollection.AddErrMsg(new CCPErrMSGAssignedItemSelected());
                    break;
                }
            }
            return rs;
        }

        /// <summary>
        /// A function to get cut operation's error messages' status.
        /// </summary>
        private static bool getCutErrors(IList<ITakeoffEntity> entityList, bool isCanvasCopy, CCPErrMsgCollection ccpErrorCollection) {
            bool rs = true;
            // Only the first locked entity is reported; the loop stops there.
            foreach(ITakeoffEntity entity in entityList) {
                if(entity.Locked) {
                    rs = false;
                    ccpErrorCollection.AddErrMsg(new CCPErrMSGItemLocked());
                    break;
                }
            }
            // The copy checks always run, even after a lock failure, and the conditional keeps rs
            // false if either stage failed.
            rs = getCopyErrors(entityList, isCanvasCopy, ccpErrorCollection) ? rs : false;
            return rs;
        }

        /// <summary>
        /// Returns true when the entity is a manual takeoff object, or when it is a container whose
        /// subtree holds one. The search is depth-first and stops at the first manual object found;
        /// a null entity counts as having none.
        /// </summary>
        private static bool hasManualObject(ITakeoffEntity entity) {
            if(null == entity) {
                return false;
            }
            ITakeoffObject obj = entity as ITakeoffObject;
            if(null != obj) {
                return !obj.IsAutoTakeoff;
            }
            // Only non-object entities are searched through their Children; an object's own
            // children are never visited because the method has already returned.
            foreach(ITakeoffEntity child in entity.Children) {
                if(hasManualObject((child)))
                    return true;
            }
            return false;
        }
    }
}
