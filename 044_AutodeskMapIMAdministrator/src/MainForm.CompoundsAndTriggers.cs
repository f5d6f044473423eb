/*
 * Menu handlers of the main administrator form that act on the node selected in the tree: editing
 * and calculating intersections, converting feature classes to and from compound form, building
 * compounds, resetting the FID sequence, creating grants, setting environment variables,
 * recalculating lengths and areas, and switching triggers on or off. Most long operations share
 * one pattern: StateWorking, then a continuous StatusForm that runs the operation as a background
 * job while ShowDialog blocks, then any cache resets and a tree rebuild, with StateReady in a
 * finally block. Errors go first to HandleException with the menu item text as context, and only
 * unhandled ones reach the exception dialog. Background methods take their inputs from the
 * parameters array passed to SetParameters, return results through an ObjectContainer, and rethrow
 * whatever HandleException does not handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using System.IO.Compression;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Display;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Update.Forms;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.BaseFeatureRules;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Schematics.Core;
using System.Drawing;
using Autodesk.Map.IM.Exception;
using System.Xml.Linq;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Config;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;

namespace Autodesk.Map.IM.Administrator {
    public partial class MainForm : TBTreeForm {
        /// <summary>
        /// Opens the properties dialog for the selected intersection, writes its settings back on
        /// OK, and renames the intersection feature class, its error feature class and the parent
        /// topic only where a caption really changed. The null check covers only a null Tag.
        /// </summary>
        private void miPropertiesIntersection_Click(object sender, EventArgs e) {
            Intersection isn = (Intersection)TbtTreeView.SelectedNode.Tag; if (isn == null) { return; }

            // Captions are read before the dialog opens so that they can be compared with the
            // dialog's values after OK.
            string caption = isn.Caption;
            string captionIsnFc = isn.IntersectionFeatureClass.Caption;
            bool captionChanged = false;

            try {
                CreateIntersectionForm createIntersectionForm = new CreateIntersectionForm(Connection, isn);
                string s = string.Empty;

                // Warns when the primary feature class is job enabled, the intersection stores a
                // job ID above 0, and the freshly built form reports 0. The job is named by
                // Connection.Jobs when it still holds that ID, otherwise by the bare number. For
                // example, a stored ID 7 that is missing from Jobs is shown as "7".
                if (isn.PrimaryFeatureClass.IsJobEnabled && createIntersectionForm.PrimJobID==0 && isn.PrimJobID>0)
                {
                    s += string.Format(Resources.Job0OfPrimaryFcNotAllowedResetTo1,
                        Connection.Jobs.Contains(isn.PrimJobID) ? Connection.Jobs[isn.PrimJobID].Name : isn.PrimJobID.ToString(),
                        Resources.CurrentJob);
                    // Every warning ends with a newline, so a primary and a secondary warning
                    // appear on separate lines in one message box.
                    s += Environment.NewLine;
                }
                // Same check for the secondary feature class, using SecJobID and its own resource
                // text.
                if (isn.SecondaryFeatureClass.IsJobEnabled && createIntersectionForm.SecJobID == 0 && isn.SecJobID > 0)
                {
                    s += string.Format(Resources.Job0OfSecondaryFcNotAllowedResetTo1,
                        Connection.Jobs.Contains(isn.SecJobID) ? Connection.Jobs[isn.SecJobID].Name : isn.SecJobID.ToString(),
                        Resources.CurrentJob);
                    s += Environment.NewLine;
                }

                // The message box appears only if at least one warning was collected. It is shown
                // before the dialog, so the user can still cancel without saving anything.
                if (!string.IsNullOrEmpty(s)) 
                {
                    MessageBox.Show(s + Environment.NewLine + Resources.VerifyChangesOrCancelIntersectionDialogToLeaveUnchanged, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // The dialog is modal, so DialogResult holds the user's choice by the time the
                // next line runs.
                createIntersectionForm.ShowDialog();

                if (createIntersectionForm.DialogResult == DialogResult.OK) {
                    //update caption information
                    string captionIsn = string.IsNullOrEmpty(createIntersectionForm.IntersectionCaption) ? createIntersectionForm.IntersectionName : createIntersectionForm.IntersectionCaption;
                    string captionIsnFcForm = string.IsNullOrEmpty(createIntersectionForm.IntersectionFCCaption) ? createIntersectionForm.IntersectionFCName : createIntersectionForm.IntersectionFCCaption;

                    // All intersection settings, job IDs included, are written on every OK,
                    // whether or not a caption changed.
                    Connection.Intersections.Update(isn, captionIsn,
                        createIntersectionForm.AdjustSecondFC,
                        createIntersectionForm.WhereClauseExcludeAdjust,
                        createIntersectionForm.ToleranceAdjustAreaNominal,
                        createIntersectionForm.WhereClauseSecFC,
                        createIntersectionForm.WhereClausePrimFC,
                        createIntersectionForm.StoreGeometry,
                        createIntersectionForm.PrimUpdateStatement,
                        createIntersectionForm.SecUpdateStatement,
                        createIntersectionForm.BufferSelectionPrimFC,
                        createIntersectionForm.JobStates,
                        createIntersectionForm.PrimJobID,
                        createIntersectionForm.SecJobID);

                    // The comparison is case sensitive and culture invariant, so a change that
                    // only alters letter case still counts as a rename.
                    if (!string.Equals(captionIsnFc, captionIsnFcForm, StringComparison.InvariantCulture)) {
                        // The error feature class caption is built from the new caption plus the
                        // localized Error word, and is checked against the CAPTION column of
                        // TB_DICTIONARY.
                        isn.IntersectionFeatureClass.Caption = captionIsnFcForm;

                        string captionErrorIsnFc = string.Format("{0} {1}", captionIsnFcForm, Resources.Error);
                        Autodesk.Map.IM.Data.Attribute attrCaption = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(Connection, "TB_DICTIONARY", "CAPTION");
                        AttributeValidationResult validationResult = attrCaption.IsValid(captionErrorIsnFc);
                        if (validationResult == AttributeValidationResult.LengthError) {
                            // When the attribute reports no maximum length, GetValueOrDefault
                            // gives -1 and the untrimmed combined caption is kept.
                            int maximumLength = attrCaption.GetMaxLength().GetValueOrDefault(-1);
                            if (maximumLength != -1) {
                                // Trims the form caption by the overflow so caption plus the error
                                // suffix fits the column. Example: max 30 and combined length 34
                                // removes 34-30=4 characters from the caption. The Substring
                                // throws if the overflow exceeds the caption length.
                                string trimmedCaptionIsnFc = captionIsnFcForm.Substring(0, captionIsnFcForm.Length - (captionErrorIsnFc.Length - maximumLength));
                                captionErrorIsnFc = string.Format("{0} {1}", trimmedCaptionIsnFc, Resources.Error);
                            }
                        }
                        // Both feature classes are updated only after both captions are set, so
                        // each stored caption reflects the final values.
                        isn.IntersectionErrorFeatureClass.Caption = captionErrorIsnFc;
                        isn.IntersectionFeatureClass.Update();
                        isn.IntersectionErrorFeatureClass.Update();
                        captionChanged = true;
                    }
                    // The topic caption follows the intersection caption and is compared with the
                    // caption read before the dialog.
                    if (!string.Equals(caption, captionIsn, StringComparison.InvariantCulture)) {
                        isn.IntersectionFeatureClass.ParentTopic.Caption = captionIsn;
                        isn.IntersectionFeatureClass.ParentTopic.Update();
                        captionChanged = true;
                    }

                    // The tree is rebuilt only after a caption change, because edits to settings
                    // alone do not change any displayed text.
                    if (captionChanged) {
                        UpdateTBTree(true);
                    }
                }
            } catch (System.Exception ex) {
                // HandleException returns false when it does not deal with the exception, and only
                // then is the generic exception dialog shown.
                if (!ex.HandleException(Application, miPropertiesIntersection.Text)) {
                    Dialog.ShowExceptionDialog(this, ex);
                }
            }
        }

        /// <summary>
        /// Runs the intersection calculation for the selected intersection in the job currently
        /// selected in Connection.Jobs. Because of the as-cast, a node holding any other kind of
        /// object does nothing.
        /// </summary>
        private void miIntersectIntersection_Click(object sender, EventArgs e) {
            Intersection isn = TbtTreeView.SelectedNode.Tag as Intersection; if (isn == null) { return; }

            try {
                Connection.CalculateIntersections(isn, Connection.Jobs.Selected);
            } catch (System.Exception ex) {
                if (!ex.HandleException(Application, miIntersectIntersection.Text)) {
                    Dialog.ShowExceptionDialog(this, ex);
                }
            }
        }

        /// <summary>
        /// Converts a line or polygon feature class into a compound feature class once the user
        /// confirms. Other feature class types and non feature class nodes are ignored without a
        /// message.
        /// </summary>
        private void miConvertToCompoundInFC_Click(object sender, System.EventArgs e) {
            FeatureClass fc = TbtTreeView.SelectedNode.Tag as FeatureClass;
            if (fc != null) {
                if (fc.Type == FeatureClassType.LineString || fc.Type == FeatureClassType.Polygon) {
                    bool hasTopology = false;
                    // Conversion is refused if the class is the line class of any area topology or
                    // a defining class of any logical topology. The loop stops at the first match.
                    foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology top in Connection.Topologies) {
                        Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology areaTopology = top as Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
                        if (areaTopology != null && areaTopology.LineClass.ID == fc.ID) {
                            hasTopology = true; break;
                        }
                        Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology ldtTopology = top as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
                        // The cast to the base Topology type gives access to
                        // DefiningFeatureClasses.
                        if (ldtTopology != null && ((Autodesk.Map.IM.Data.Doc.Topologies.Topology)ldtTopology).DefiningFeatureClasses.Contains(fc)) {
                            hasTopology = true; break;
                        }
                    }
                    if (hasTopology) {
                        MessageBox.Show(Resources.CompoundConvertNotPossible, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    // Names the target type: a Polygon becomes CompoundPolygon and a LineString
                    // becomes CompoundLineString, both localized through EnumLocalize.
                    string confirmationMessage = string.Format(Resources.MainFormConvertToFeatureClass, fc.Type,
                        fc.Caption, fc.Type == FeatureClassType.Polygon ? EnumLocalize.GetEnumDescription(FeatureClassType.CompoundPolygon) : EnumLocalize.GetEnumDescription(FeatureClassType.CompoundLineString));
                    if (MessageBox.Show(confirmationMessage, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                        try 
                        {
                            StateWorking();
                            // GenericBackgroundJob wraps ConvertToCompoundFeatureClass so that it
                            // runs as the status form's job while ShowDialog blocks this handler.
                            StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(fc.ConvertToCompoundFeatureClass, this).BackgroundJob));
                            statusForm.Status = string.Format(Resources.MainFormConvertingFeatureClass, fc.Caption);
                            statusForm.ShowDialog();

                            // The feature class, relation and compound caches are reset before
                            // UpdateTBTree, so the rebuilt tree reads the converted structure and
                            // the new compound child.
                            Connection.FeatureClasses.Reset();
                            Connection.Relations.Reset();
                            Connection.Compounds.Reset();
                            UpdateTBTree(true);

                            // Selects the converted feature class again under the topics node
                            // after the rebuild.
                            FindObject(TopicsNode, fc);
                        } 
                        catch (System.Exception ex) 
                        {
                            if (!ex.HandleException(Application, miConvertToCompoundInFC.Text)) 
                            {
                                Dialog.ShowExceptionDialog(this, ex);
                            }
                        } 
                        finally 
                        {
                            StateReady();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a compound feature class back into a plain one by dropping its compound child,
        /// after a confirmation that names the child class. A CompoundPolygon returns to Polygon
        /// and anything else is described as LineString.
        /// </summary>
        private void miEliminateCompoundInFC_Click(object sender, System.EventArgs e) {
            FeatureClass fc = TbtTreeView.SelectedNode.Tag as FeatureClass;
            if (fc != null && fc.CompoundChildFeatureClass != null) {
                string confirmationMessage = string.Format(Resources.MainFormConvertToFeatureClassAttention, new object[] { fc.Type,
                    fc.Caption, fc.Type == FeatureClassType.CompoundPolygon ? EnumLocalize.GetEnumDescription(FeatureClassType.Polygon) : EnumLocalize.GetEnumDescription(FeatureClassType.LineString), Environment.NewLine, Environment.NewLine, fc.CompoundChildFeatureClass.Caption });
                if (MessageBox.Show(confirmationMessage, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                    try 
                    {
                        //compound fc data has to be deleted
                        StateWorking();
                        StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(EliminateCompoundInFcBackground));
                        statusForm.Status = string.Format(Resources.MainFormConvertingFeatureClass, fc.Caption);
                        // The parameter order, feature class first and container second, must
                        // match the indices read in EliminateCompoundInFcBackground. The container
                        // carries the reloaded feature class back from the job.
                        ObjectContainer container = new ObjectContainer();
                        statusForm.SetParameters(new object[] { fc, container });
                        statusForm.ShowDialog();
                        // The object taken from the container, and not the original fc, is the one
                        // selected after the tree rebuild.
                        FeatureClass newFc = (FeatureClass)container.O;

                        UpdateTBTree(true);
                        FindObject(TopicsNode, newFc);

                    } 
                    catch (System.Exception ex) 
                    {
                        if (!ex.HandleException(Application, miEliminateCompoundInFC.Text)) 
                        {
                            Dialog.ShowExceptionDialog(this, ex);
                        }
                    } 
                    finally 
                    {
                        StateReady();
                    }
                }
            }
        }

        /// <summary>
        /// Background part of removing a compound. It drops the child class, fetches the feature
        /// class again by name from Connection.FeatureClasses, and maps the compound type back to
        /// its plain type, leaving any other type unchanged.
        /// </summary>
        private void EliminateCompoundInFcBackground(IStatusDisplay form, params object[] parameters) {
            FeatureClass fc = (FeatureClass)parameters[0];
            // The child is read from fc before Drop runs, so the class being dropped is the one
            // linked when the job started.
            FeatureClass ccfc = fc.CompoundChildFeatureClass;
            ObjectContainer container = (ObjectContainer)parameters[1];
            try {
                ccfc.Drop();
                FeatureClass newFC = Connection.FeatureClasses[fc.Name];
                if (newFC.Type == FeatureClassType.CompoundLineString) {
                    newFC.Type = FeatureClassType.LineString;
                } else if (newFC.Type == FeatureClassType.CompoundPolygon) {
                    newFC.Type = FeatureClassType.Polygon;
                }
                // The INVALID_GEOMETRY_ERROR attribute is removed only if present, so a class
                // without it goes straight on to Update.
                if (newFC.Attributes.Contains("INVALID_GEOMETRY_ERROR")) {
                    newFC.Attributes.Remove(newFC.Attributes["INVALID_GEOMETRY_ERROR"]);
                }
                newFC.Update();
                // The result is stored only after Update succeeds. If an exception is handled, the
                // container is left as it was.
                container.O = newFC;
            } catch (System.Exception ex) {
                if (!ex.HandleException(Application, miEliminateCompoundInFC.Text)) {
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds the compounds of a compound feature class through its BuildCompounds method. The
        /// success message runs only if no exception reaches this handler while the status form is
        /// shown.
        /// </summary>
        private void miBuildCompoundsInFC_Click(object sender, System.EventArgs e) {
            FeatureClass fc = TbtTreeView.SelectedNode.Tag as FeatureClass;
            if (fc != null && fc.CompoundChildFeatureClass != null) {
                try {
                    StateWorking();
                    StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(fc.BuildCompounds, this).BackgroundJob));
                    statusForm.Status = Resources.MainFormBuildingCompounds;
                    statusForm.ShowDialog();
                    MessageBox.Show(Resources.MainFormCompoundsSuccessfullyBuilt, Resources.MainFormInfo, MessageBoxButtons.OK, MessageBoxIcon.Information);
                } catch (System.Exception ex) {
                    if (!ex.HandleException(Application, miBuildCompoundsInFC.Text)) {
                        Dialog.ShowExceptionDialog(this, ex);
                    }
                } finally {
                    StateReady();
                }
            }
        }

        /// <summary>
        /// Method for resetting the fid sequence
        /// </summary>
        private void miResetFIDSequence_Click(object sender, System.EventArgs e) {
            // Resets the FID sequence of the connection as a background job. No node selection is
            // needed.
            try {
                StateWorking();
                StatusForm<object> form = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(Connection.ResetFIDSequence, this).BackgroundJob));
                form.Status = Resources.MainFormResetingFIDSequence;
                form.ShowDialog();

            } catch (System.Exception ex) {
                if (!ex.HandleException(Application, miResetFIDSequence.Text)) {
                    Dialog.ShowExceptionDialog(this, ex);
                }
            } finally {
                StateReady();
            }
        }

        /// <summary>
        /// Method for creating grants
        /// </summary>
        private void miCreateGrants_Click(object sender, System.EventArgs e) {
            // Grants are created only when a system connection exists and is open. Otherwise the
            // click does nothing and shows no message.
            if (SysConnection != null && SysConnection.IsOpen) {
                try {
                    StateWorking();
                    // The SysConnection is passed through SetParameters and read at index 0 by
                    // CreateGrantsBackground.
                    StatusForm<object> form = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(CreateGrantsBackground));
                    form.Status = Resources.MainFormCreatingGrants;
                    form.SetParameters(new object[] { SysConnection });
                    form.ShowDialog();

                } catch (System.Exception ex) {
                    if (!ex.HandleException(Application, miCreateGrants.Text)) {
                        Dialog.ShowExceptionDialog(this, ex);
                    }
                } finally {
                    StateReady();
                }
            }
        }

        /// <summary>
        /// Background part of grant creation. It casts parameter 0 to SysConnection and passes it
        /// to Connection.CreateGrants.
        /// </summary>
        private void CreateGrantsBackground(IStatusDisplay form, params object[] parameters) {
            SysConnection sysConnection = (SysConnection)parameters[0];
            try {
                Connection.CreateGrants(sysConnection);
            } catch (System.Exception ex) {
                if (!ex.HandleException(Application, miCreateGrants.Text)) {
                    throw;
                }
            }
        }

        private void miSetEnvironmentVariables_Click(object sender, EventArgs e) {
            try {
                StateWorking();

                // Runs SetEnvironmentVariablesBackground, which needs no parameters, so
                // SetParameters is not called.
                StatusForm<object> form = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(SetEnvironmentVariablesBackground));
                form.Status = Resources.MainFormSettingEnvironmentVariables;
                form.ShowDialog();
            } catch (System.Exception ex) {
                if (!ex.HandleException(Application, miSetEnvironmentVariables.Text)) {
                    Dialog.ShowExceptionDialog(this, ex);
                }
            } finally {
                StateReady();
            }
        }

        /// <summary>
        /// Calls SetEnvironment with a null argument. Exceptions not handled by HandleException are
        /// rethrown to the background job.
        /// </summary>
        private void SetEnvironmentVariablesBackground(IStatusDisplay form, params object[] parameters) {
            try {
                Connection.SetEnvironment(null);
            } catch (System.Exception ex) {
                if (!ex.HandleException(Application, miSetEnvironmentVariables.Text)) {
                    throw;
                }
            }
        }

        /// <summary>
        /// Opens the intersection dialog for the selected feature class without blocking, so the
        /// form is not put into the working state.
        /// </summary>
        private void miIntersectInFeatureClass_Click(object sender, EventArgs e) {
            FeatureClass fc = TBTreeView.SelectedNode.Tag as FeatureClass; if (fc == null) { return; }

            try {
                DoIntersectionForm doIntersectionForm = new DoIntersectionForm(fc, Connection);
                // Places the dialog just below the selected node. The node's lower left corner,
                // given in tree view coordinates, is converted to screen coordinates for Location.
                doIntersectionForm.Location = TBTreeView.PointToScreen(new System.Drawing.Point(TBTreeView.SelectedNode.Bounds.Left, TBTreeView.SelectedNode.Bounds.Bottom));
                doIntersectionForm.Show();
            } catch (System.Exception ex) {
                if (!ex.HandleException(Application, miIntersectInFeatureClass.Text)) {
                    Dialog.ShowExceptionDialog(this, ex);
                }
            }
        }

        /// <summary>
        /// Recalculates the length attribute of the selected feature class in a background job.
        /// </summary>
        private void miUpdateLengthInFeatureClass_Click(object sender, System.EventArgs e) {
            if ((TbtTreeView.SelectedNode.Tag is FeatureClass)) {
                try {
                    StateWorking();
                    FeatureClass fc = (FeatureClass)(TbtTreeView.SelectedNode).Tag;
                    // The lambda returns the exception message for a
                    // MissingOrInvalidColumnNameException and null for every other exception.
                    // GenericBackgroundJob.Create receives it together with UpdateLengths.
                    StatusForm<object> form = StatusForm<object>.CreateContinuousForm(GenericBackgroundJob.Create(fc.UpdateLengths, this, exception => exception is Autodesk.Map.IM.Exception.DbException.MissingOrInvalidColumnNameException ? exception.Message : null));
                    form.Status = Resources.MainFormUpdatingLengthAttribute;
                    form.ShowDialog();
                } catch (System.Exception ex) {
                    if (!ex.HandleException(Application, miUpdateLengthInFeatureClass.Text)) {
                        Dialog.ShowExceptionDialog(this, ex);
                    }
                } finally {
                    StateReady();
                }
            }
        }

        /// <summary>
        /// Recalculates the area attribute of the selected feature class. Unlike the length update,
        /// it passes no exception selector.
        /// </summary>
        private void miUpdateAreaInFeatureClass_Click(object sender, System.EventArgs e) {
            if ((TbtTreeView.SelectedNode.Tag is FeatureClass)) {
                try {
                    StateWorking();
                    FeatureClass fc = (FeatureClass)(TbtTreeView.SelectedNode).Tag;
                    StatusForm<object> form = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(fc.UpdateAreas, this).BackgroundJob));
                    form.Status = Resources.MainFormUpdatingAreaAttribute;
                    form.ShowDialog();
                } catch (System.Exception ex) {
                    if (!ex.HandleException(Application, miUpdateAreaInFeatureClass.Text)) {
                        Dialog.ShowExceptionDialog(this, ex);
                    }
                } finally {
                    StateReady();
                }
            }
        }

        /// <summary>
        /// Enables every trigger of the connection after a Yes answer. StateReady in the finally
        /// block also runs after No, even though StateWorking was not called then.
        /// </summary>
        private void miEnableAllTriggers_Click(object sender, EventArgs e) {
            try {
                if (MessageBox.Show(Resources.MainFormEnableAllTriggersInTopobase, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    StateWorking();
                    StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(Connection.EnableTriggers, this).BackgroundJob));
                    statusForm.Status = Resources.MainFormEnableAllTriggers;
                    statusForm.ShowDialog();
                }
            } catch (System.Exception ex) {
                if (!ex.HandleException(Application, miEnableAllTriggers.Text)) {
                    Dialog.ShowExceptionDialog(this, ex);
                }
            } finally {
                StateReady();
            }
        }

        /// <summary>
        /// Disables every trigger of the connection after a Yes answer, with the same state
        /// handling as the enable handler.
        /// </summary>
        private void miDisableAllTriggers_Click(object sender, EventArgs e) {
            try {
                if (MessageBox.Show(Resources.MainFormDisableAllTriggersInTopobase, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    StateWorking();
                    StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(Connection.DisableTriggers, this).BackgroundJob));
                    statusForm.Status = Resources.MainFormDisableAllTriggers;
                    statusForm.ShowDialog();
                }
            } catch (System.Exception ex) {
                if (!ex.HandleException(Application, miDisableAllTriggers.Text)) {
                    Dialog.ShowExceptionDialog(this, ex);
                }
            } finally {
                StateReady();
            }
        }

        /// <summary>
        /// Enables the triggers of the selected feature class only. The caption appears in the
        /// status text.
        /// </summary>
        private void miEnableTriggers_Click(object sender, System.EventArgs e) {
            if ((TbtTreeView.SelectedNode.Tag is FeatureClass)) {
                try {
                    StateWorking();
                    FeatureClass fc = (FeatureClass)(TbtTreeView.SelectedNode).Tag;
                    StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(fc.EnableTriggers, this).BackgroundJob));
                    statusForm.Status = string.Format(Resources.MainFormEnableTriggersInFeatureClass, fc.Caption);
                    statusForm.ShowDialog();
                } catch (System.Exception ex) {
                    if (!ex.HandleException(Application, miEnableTriggers.Text)) {
                        Dialog.ShowExceptionDialog(this, ex);
                    }
                } finally {
                    StateReady();
                }
            }
        }

        /// <summary>
        /// Disables the triggers of the selected feature class only.
        /// </summary>
        private void miDisableTriggers_Click(object sender, System.EventArgs e) {
            if ((TbtTreeView.SelectedNode.Tag is FeatureClass)) {
                try {
                    StateWorking();
                    FeatureClass fc = (FeatureClass)(TbtTreeView.SelectedNode).Tag;
                    StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(fc.DisableTriggers, this).BackgroundJob));
                    statusForm.Status = string.Format(Resources.MainFormDisableTriggersInFeatureClass, fc.Caption);
                    statusForm.ShowDialog();
                } catch (System.Exception ex) {
                    if (!ex.HandleException(Application, miDisableTriggers.Text)) {
                        Dialog.ShowExceptionDialog(this, ex);
                    }
                } finally {
                    StateReady();
                }
            }
        }
        /// <summary>
        /// Enables the compound trigger on the compound child of the selected feature class.
        /// Classes without a child are skipped silently.
        /// </summary>
        private void miEnableCompoundTrigger_Click(object sender, System.EventArgs e) {
            if ((TbtTreeView.SelectedNode.Tag is FeatureClass)) {
                FeatureClass fc = (FeatureClass)(TbtTreeView.SelectedNode).Tag;
                if (fc.CompoundChildFeatureClass != null) {
                    try {
                        StateWorking();
                        StatusForm<object> statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(new GenericBackgroundJob(fc.CompoundChildFeatureClass.EnableCompoundTrigger, this).BackgroundJob));
                        statusForm.Status = string.Format(Resources.MainFormCheckingSpatialConfiguration, fc.Caption);
                        statusForm.ShowDialog();
                        // The rule base cache is reset after the job, so later reads pick up the
                        // rule configuration that may have changed when the trigger was enabled.
                        Connection.RuleBases.Reset();
                    } catch (System.Exception ex) {
                        if (!ex.HandleException(Application, miEnableCompoundTrigger.Text)) {
                            Dialog.ShowExceptionDialog(this, ex);
                        }
                    } finally {
                        StateReady();
                    }
                }
            }
        }
    }
}
