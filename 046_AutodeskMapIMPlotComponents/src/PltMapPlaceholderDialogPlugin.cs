/*
 * Drives the plot dialog for map placeholder records, which are features of the PLT_PLOT_MAP class
 * that belong to a parent plot and are identified there by their DRAWORDER index. On load it wires
 * up the display model and positioning controls. It also gives the shared plot update handler
 * callbacks, and that handler's updater only changes maps whose draw order matches the current
 * record. On each record move it finds the parent plot and the map, fills the positioning control,
 * and enables or locks attribute controls depending on whether the parent plot has a template.
 * Before a record is saved it checks the positioning values and writes offsets, alignments and a
 * rebuilt footprint polygon into the dialog.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Plot.Forms;
using DialogControl = Autodesk.Map.IM.Forms.DialogControls.Control;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Edits existing map placeholders only. The rules for which fields may change come from the
    /// parent plot's template and from the placeholder's draw order.
    /// </summary>
    public class PltMapPlaceholderDialogPlugin : PltFeatureClassDialogPlugin
    {
        /// <summary>
        /// Placeholders can't be added or removed through this dialog, and controls stay usable
        /// while the dialog moves between records.
        /// </summary>
        public PltMapPlaceholderDialogPlugin()
        {
            AllowRecordInsertion    = false;
            AllowRecordDeletion     = false;
            BlockControlsOnRecordMove = false;
        }

        /// <summary>
        /// Looks up the runtime controls on the dialog, and each lookup may return null. Every
        /// setup step is skipped when its control is absent.
        /// </summary>
        protected override void OnPltDialogPluginLoad()
        {
            PltDisplayModelInfo displayModelInfo =
                FrmControlRegistry.Instance.GetRuntimeControl(Dialog, typeof(FrmPlotDisplayModelControl), true) as PltDisplayModelInfo;
            if (null != displayModelInfo)
            {
                displayModelInfo.AllowDisplayModelUnset     = true;
                displayModelInfo.AllowRemoveDisplayModel    = true;
                displayModelInfo.DisplayModelCaption = global::Autodesk.Map.IM.Plot.Components.Properties.Resources.txt_MapDisplayModel;
                // Fills the display model choices from the plot connection before the record
                // events are hooked up.
                displayModelInfo.LoadValues(PlotConnection, false);
                // Ties the control to record moves and pending updates so it follows the active
                // record and takes part in saving.
                displayModelInfo.RegisterDialogRecordEvents(Dialog, RecordActions.RecordMoved | RecordActions.RecordUpdating);
                // Picking a display model puts the dialog into Update mode, so the change counts
                // as an edit that can be saved.
                displayModelInfo.DisplayModelSelected += (e, m) => { Dialog.Mode = DialogMode.Update; };
                displayModelInfo.SilentDisplayModelLoadErrorHandling = true;
            }

            PltPositioningControl positioningControl =
                FrmControlRegistry.Instance.GetRuntimeControl(Dialog, typeof(FrmPlotPositioningControl), true) as PltPositioningControl;
            if(null != positioningControl)  InitPositioningControl(positioningControl);

            // The handler keeps these delegates and calls them later, when plot updates are pushed
            // out from a template.
            PltDialogPlotUpdateHandler dummy      = GetPlotUpdateHandler();
            dummy.GetDisplayModelControls         = GetDisplayModelControls;
            dummy.InitDisplayModelUpdateDialog    = InitDisplayModelUpdateDialog;
            dummy.CreatePlotUpdater = (plotTemplate, currentFeature) =>
            {
                var plotUpdater                     = plotTemplate.CreatePlotUpdater();
                plotUpdater.UpdateMapDisplayModels  = true;
                plotUpdater.UpdateEmptyMapDisplayModels = true;
                // The current feature's draw order is read once, when the updater is created, and
                // the handler below compares against it. For example, with a value of 2, a plot
                // feature with DRAWORDER 0 is cancelled and one with DRAWORDER 2 goes ahead.
                long templateMapDrawOrderIndex      = currentFeature.GetPlotAttribute("DRAWORDER").ValueLong;
                plotUpdater.FeatureUpdating +=
                    (sender, eventArgs) =>
                        {
                            // An update already cancelled by another handler stays cancelled. This
                            // check can only add cancellations.
                            if (eventArgs.Cancel) return;
                            eventArgs.Cancel = (eventArgs.PlotFeature.GetPlotAttribute("DRAWORDER").ValueLong
                                                != templateMapDrawOrderIndex);
                        };
                return plotUpdater;
            };
        }

        /// <summary>
        /// Finds the parent plot through FID_PARENT_PLOT. Here a missing attribute and a DBNull
        /// value are both reported as a data model gap.
        /// </summary>
        protected override IPlotBase ResolvePlotBase(Feature currentFeature)
        {
            if (null == currentFeature)    throw new ArgumentNullException("currentFeature");
            Autodesk.Map.IM.Data.Attribute attrmphParentPlotId = currentFeature.Attributes["FID_PARENT_PLOT"];
            if(null == attrmphParentPlotId || attrmphParentPlotId.IsDBNull)
                throw new PlotDataModelMissingException(MissingDataModelPart.AttributeMissing, "PLT_PLOT_MAP", "FID_PARENT_PLOT");
            long mphParentPlotId = attrmphParentPlotId.ValueLong;
            return PlotConnection.Library.FindPlotBase(mphParentPlotId);
        }

        public override void OnRecordMoved(object sender, RecordMovedEventArgs e)
        {
            #region pre-checks...
            base.OnRecordMoved(sender, e);

            PltPositioningControl positioningControl;
            bool hasPositioningControl = TryGetPositioningControl(out positioningControl);
            // Clears the positioning control first, so that an early return leaves it empty
            // instead of showing the previous record's values.
            if(hasPositioningControl) positioningControl.LoadValues(null);

            IPlotConnection plotConnection;
            long fid;
            // With no active record or connection, the dialog is requeried and nothing else is
            // loaded.
            if (!VerifyActiveRecord(out plotConnection, out fid))
            {
                Dialog.Requery(true);
                return;
            }

            TBConnection connection = plotConnection.Connection;
            FeatureClass mphFc      = plotConnection.GetPlotFeatureClass("PLT_PLOT_MAP");
            Feature mphFeature      = mphFc.GetFeature(fid);
            if (null == mphFeature)
            {
                Dialog.Requery(true);
                return; 
            }
            Autodesk.Map.IM.Data.Attribute attrmphParentPlotId = mphFeature.Attributes["FID_PARENT_PLOT"];
            if(null == attrmphParentPlotId)
                throw new PlotDataModelMissingException(MissingDataModelPart.AttributeMissing, "PLT_PLOT_MAP", "FID_PARENT_PLOT");
            // DBNull becomes 0. That fails the > 0 test, so no lookup is made and the resulting
            // null parent raises the corrupted-data exception.
            long mphParentPlotId    = attrmphParentPlotId.IsDBNull ? 0 : attrmphParentPlotId.ValueLong;
            IPlotBase mphParentPlot = (mphParentPlotId > 0) ? plotConnection.Library.FindPlotBase(mphParentPlotId) : null;
            if (null == mphParentPlot)
            {
                throw new PlotDataCorruptedException(connection.DocumentName, mphFc.ID, fid,
                                                     string.Format(global::Autodesk.Map.IM.Plot.Components.Properties.Resources.error_parentPlotMissingForMapPlaceholder,
                                                                   fid, @"PLT_PLOT_MAP", mphParentPlotId));
            }
            // A parent that is not an IPlot, or a plot without a template, yields null, and the
            // record is then treated as having no template.
            IPlotTemplate mphParentPlotTemplate = (mphParentPlot as IPlot)?.PlotTemplate;
            Autodesk.Map.IM.Data.Attribute attrDrawOrder = mphFeature.Attributes["DRAWORDER"];
            if(null == attrDrawOrder)
                throw new PlotDataModelMissingException(MissingDataModelPart.AttributeMissing, "PLT_PLOT_MAP", "DRAWORDER");
            // DBNull becomes -1, which the next check rejects, so only non-negative draw orders
            // reach GetMap.
            long drawOrder          = attrDrawOrder.IsDBNull ? -1 : attrDrawOrder.ValueLong;
            if (drawOrder < 0)
                throw new PlotDataCorruptedException(string.Format(global::Autodesk.Map.IM.Plot.Components.Properties.Resources.error_NoMapDrawOrder,
                                                                   fid));
            // The map is found on the parent plot by draw order, not by the record's FID.
            IPlotMap plotmph = mphParentPlot.GetMap(drawOrder);
            if (null == plotmph)
            {
                Dialog.Requery(true);
                return;
            }
            #endregion

            #region update UI parts
            // Template-bound placeholders get their position from the template, so the positioning
            // control is loaded read-only in that case.
            bool hasTemplate    = null != mphParentPlotTemplate;
            // update UI parts...
            if (hasPositioningControl)
            {
                positioningControl.LoadValues(plotmph);
                positioningControl.Enabled   = !hasTemplate;
            }

            if (hasTemplate)
            {
                // template enforced values...
                SetControlsEnabled(DMConst.GetTemplateBlockedAttributes(@"PLT_PLOT_MAP"), false);

                // restore template defaults for template predefined INSTANCE INDEPENDENT attributes (only for undefined instance attributes)
                IPlotMap mphParentTemplate = mphParentPlotTemplate.GetMap(drawOrder);
                // If the template has no map at this draw order there are no defaults to fall back
                // on, so every predefined field is locked.
                if (null == mphParentTemplate)
                {
                    // no template defaults -> disable predefined attributes
                    SetControlsEnabled(DMConst.GetTemplatePredefinedAttributes(@"PLT_PLOT_MAP"), false);
                }
                else
                {
                    // The lock is decided field by field from the template map's feature, so which
                    // fields stay editable depends on what that feature leaves unset.
                    ICollection<string> predefinedAttributeFields   = DMConst.GetTemplatePredefinedAttributes(@"PLT_PLOT_MAP");
                    Feature mphTemplateFeature                      = mphParentTemplate.Feature;
                    // disable those that are set as instance defaults, and enable those that are not set...
                    SetControlsEnabledOnNull(predefinedAttributeFields, mphTemplateFeature);
                }
            }
            else
            {
                // Without a template, both attribute groups are editable again. This undoes any
                // locking left over from a previously shown templated record.
                SetControlsEnabled(DMConst.GetTemplateBlockedAttributes(@"PLT_PLOT_MAP"), true);
                SetControlsEnabled(DMConst.GetTemplatePredefinedAttributes(@"PLT_PLOT_MAP"), true);
            }
            // - grid cross definition fields
            bool enableGridCrossDefinitionFields = (0 == drawOrder);
            // Grid cross fields are editable only for the map with draw order 0 and no template.
            // For example, drawOrder 0 without a template enables them, while drawOrder 1, or any
            // templated plot, disables them.
            SetControlsEnabled(DMConst.GridCrossDefinitionAttributeNames,
                               enableGridCrossDefinitionFields && !hasTemplate);
            #endregion
        }

        /// <summary>
        /// Copies the positioning control's edits into the dialog record and cancels the save when
        /// the values are unusable.
        /// </summary>
        public override void OnRecordUpdating(object sender, RecordModifyCancelEventArgs e)
        {
            base.OnRecordUpdating(sender, e);
            // A cancellation from the base class is respected, and no further values are written.
            if(e.Cancel) return;

            // get map (and abort if no map is available)...
            IPlotConnection plotConnection; long fid;
            if (!VerifyActiveRecord(out plotConnection, out fid))
            {
                e.Cancel = true;
                return;
            }
            // Unlike a record move, this looks the map up directly by its FID. A missing map
            // cancels the save.
            IPlotMap plotMap = plotConnection.Library.FindPlotMap(fid);
            if (null == plotMap)
            {
                e.Cancel = true;
                return;
            }

            // get editor control for mph positioning
            PltPositioningControl positioningControl;
            // If there is no positioning control, or it has no changes, the method returns before
            // the geometry update at the end.
            if(!TryGetPositioningControl(out positioningControl) || !positioningControl.IsDirty) return;

            double width    = positioningControl.PaperSpaceWidth;
            double height   = positioningControl.PaperSpaceHeight;
            // Size is checked even when only the offset changed. Both sides must be finite and
            // positive, so a width of 0 or NaN cancels the save.
            if(double.IsNaN(height) || double.IsInfinity(height) || height <= 0
               || double.IsNaN(width) || double.IsInfinity(width) || width <= 0)
            {
                e.Cancel = true;
                return;
            }

            if(positioningControl.OffsetModified)
            {
                double offsetX   = positioningControl.HorizontalOffset;
                double offsetY   = positioningControl.VerticalOffset;
                if (double.IsNaN(offsetX) || double.IsInfinity(offsetX) ||
                    double.IsNaN(offsetY) || double.IsInfinity(offsetY))
                {
                    e.Cancel = true;
                    return;
                }
                // Offsets are written as text produced by ToString with the current culture.
                Dialog.Controls.Item("HORIZONTAL_OFFSET").Value = offsetX.ToString();
                Dialog.Controls.Item("VERTICAL_OFFSET").Value   = offsetY.ToString();

                DomainEntry horzOffsetAlignment = positioningControl.HorizontalOffsetAlignment;
                DomainEntry vertOffsetAlignment = positioningControl.VerticalOffsetAlignment;
                // When no alignment is selected, alignment ID 1 is stored.
                Dialog.Controls.Item("ID_HORIZONTAL_POSITION").Value    = (horzOffsetAlignment == null) ? 1.ToString() : horzOffsetAlignment.ID.ToString();
                Dialog.Controls.Item("ID_VERTICAL_POSITION").Value      = (vertOffsetAlignment == null) ? 1.ToString() : vertOffsetAlignment.ID.ToString();
            }

            IPlotBase parentPlot = plotMap.Parent;
            // The footprint is rebuilt only when the size changed. A change to the offset alone
            // leaves the geometry as it is.
            if (positioningControl.SizeModified)
            {
                TBConnection connection = plotConnection.Connection;
                Scale modelScale = parentPlot.PlotScale;
                MeasuringUnit paperUnit = positioningControl.PaperSpaceUnit;
                if (paperUnit == MeasuringUnit.UnknownUnit)
                {
                    e.Cancel = true;
                    return;
                }
                MeasuringUnit modelUnit = connection.GetUnit(MeasuringUnitType.Distance);
                // Converts the paper size to a model length using the parent plot's scale, going
                // from the control's paper unit to the connection's distance unit.
                double modelWidth       = modelScale.GetModelLength(width, paperUnit, modelUnit);
                double modelHeight      = modelScale.GetModelLength(height, paperUnit, modelUnit);

                // get current geometry
                Feature current         = plotMap.Feature;
                // A geometry that is not a Polygon makes the cast throw. Only a null geometry
                // reaches the corrupted-data check.
                Polygon currentPolygon  = (Polygon) current.Geometry;
                if(null == currentPolygon)
                {
                    throw new PlotDataCorruptedException(Document.Name, current.FeatureClass.ID, current.FID,
                                                         string.Format(global::Autodesk.Map.IM.Plot.Components.Properties.Resources.error_NoGeometryForMph,
                                                                       plotMap.DrawIndex,
                                                                       parentPlot.Name));
                }
                // The first vertex is the anchor: the new rectangle is built from it and rotated
                // around it, so that corner keeps its place.
                Point referencePoint        = currentPolygon[0];

                // create new mph polygon
                Polygon mphPolygon        = GeomUtils.BuildPolygon(referencePoint, modelWidth, modelHeight);

                double rotation       = parentPlot.Rotation;
                // A non-finite rotation is treated as no rotation, so the rectangle stays
                // axis-aligned.
                if(double.IsNaN(rotation) || double.IsInfinity(rotation)) rotation = 0;
                if(0 != rotation)
                {
                    MeasuringUnit angularUnit = connection.GetUnit(MeasuringUnitType.Angle);
                    // The rotation is stored in the connection's angle unit and must be converted
                    // before rotating. If that unit is degrees, 90 becomes about 1.5708 radians.
                    double radRotation = Conversion.FromUnitToUnit(rotation, angularUnit, MeasuringUnit.Angle_RAD);
                    mphPolygon        = GeomUtils.Rotate(referencePoint, mphPolygon, radRotation);
                }
                Dialog.Controls.Geometry = mphPolygon;
            }

            // Reached after the positioning values have been written, even when the size, and so
            // the geometry, did not change.
            Dialog.Record.ForceGeometryUpdate();
        }

        /// <summary>
        /// Returns the display model controls that are present, in order. Missing controls are
        /// skipped, so the sequence may be empty.
        /// </summary>
        private IEnumerable<DialogControl> GetDisplayModelControls()
        {
            DialogControl control = Dialog.Controls.Item("DISPLAYMODEL");
            if(null != control) yield return control;

            control = Dialog.Controls.Item("DISPLAYMODEL_MAP");
            if(null != control) yield return control;
        }

        private void InitPositioningControl(PltPositioningControl positioningControl)
        {
            if(null == positioningControl) throw new ArgumentNullException("positioningControl");
            // Offset and size edits switch the dialog to Update mode so that OnRecordUpdating runs
            // when the record is saved.
            positioningControl.MapPlaceHolderOffsetChanged += (e, m) => { Dialog.Mode = DialogMode.Update; };
            positioningControl.MapPlaceHolderSizeChanged += (e, m) => { Dialog.Mode = DialogMode.Update; };
        }

        private bool TryGetPositioningControl(out PltPositioningControl positioningControl)
        {
            // The control is looked up fresh on each call instead of being cached.
            positioningControl = FrmControlRegistry.Instance.GetRuntimeControl(Dialog,
                                                                       typeof(FrmPlotPositioningControl),
                                                                       true) as PltPositioningControl;
            return null != positioningControl;
        }

        /// <summary>
        /// Returns false only when there is no active record. It returns true even if both resource
        /// IDs end up null.
        /// </summary>
        private bool TryGetDisplayModelInfo(out string dmResourceId, out string dmMapResourceId)
        {
            dmResourceId = dmMapResourceId = null;

            IPlotConnection plotConnection;
            long fid;
            if (!VerifyActiveRecord(out plotConnection, out fid)) return false;

            PltDisplayModelInfo displayModelInfo =
                FrmControlRegistry.Instance.GetRuntimeControl(Dialog, typeof(FrmPlotDisplayModelControl), true) as PltDisplayModelInfo;
            // The display model control's values take priority. The raw dialog fields are read
            // only when that control is absent.
            if(null != displayModelInfo)
            {
                IPlotDisplayModelInfo display = displayModelInfo.DisplayModelInfo;
                if(null != display)
                {
                    dmResourceId    = display.DisplayModel;
                    dmMapResourceId = display.DisplayModelMap;
                }
            }
            else
            {
                DialogControl ctrlDm    = Dialog.Controls.Item("DISPLAYMODEL");
                DialogControl ctrlDmMap = Dialog.Controls.Item("DISPLAYMODEL_MAP");
                dmResourceId            = ctrlDm == null ? null : ctrlDm.Value;
                dmMapResourceId         = ctrlDmMap == null ? null : ctrlDmMap.Value;
            }

            return true;
        }

        /// <summary>
        /// Chooses the wording of the update prompt. An empty display model ID gives the texts for
        /// resetting the instance maps, and otherwise the texts for assigning the model, naming the
        /// template.
        /// </summary>
        private void InitDisplayModelUpdateDialog(IPlotTemplate plotTemplate, out string mainInstruction, out string updateAllButtonText, out string keepDmButtonText)
        {
            string templateName = plotTemplate.Name;
            string dmResourceId;
            string dmMapResourceId;
            // Needs an active record, since the display model IDs are read from it.
            if(!TryGetDisplayModelInfo(out dmResourceId, out dmMapResourceId)) throw new InvalidOperationException("[InitDisplayModelUpdateDialog] Method must not be called, if no record and/or connection is currently active");
            if (string.IsNullOrEmpty(dmResourceId))
            {
                mainInstruction = string.Format(global::Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_ResetDisplayModelOfTemplateMph, templateName);
                updateAllButtonText = global::Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_ResetPlotInstanceMphTaskDialogButton;
                keepDmButtonText = global::Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_KeepPlotInstanceMphDmTaskDialogButton;
            }
            else
            {
                mainInstruction = string.Format(global::Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_AssignDisplayModelToTemplateMph, templateName);
                updateAllButtonText = string.Format(global::Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_UpdatePlotInstanceMphTaskDialogButton, templateName);
                keepDmButtonText = string.Format(global::Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_DontUpdatePlotInstanceMphTaskDialogButton, templateName);
            }

        }
    }
}
