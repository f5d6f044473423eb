/*
 * Repairs cross-section data and cross-section templates in the electric data model. The EL pass
 * runs three steps. It removes duct members and template-less snappoint members from the feature
 * groups of every cross-section template. It rewrites the horizontal and vertical offset
 * attributes of four relation classes. It then goes through the EL_CS_ORIGIN features, re-placing
 * each feature group and realigning ducts, snappoints, conductors and labels where the orientation
 * has drifted from the template's. The template pass gives the orientation-bearing template
 * features one shared relative orientation. During the cross-section walk, label regeneration and
 * move/rotate protection are switched off and then restored in finally blocks; progress goes to
 * info messages and failures to the logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Templates.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.BaseFeatureRules;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common.DataModel
{
    /// <summary>
    /// The work enters only through the two override hooks; every other member is a private helper
    /// called from them.
    /// </summary>
    public class CrossSectionIssuesUpdate : StructureUpdateUserData
    {
        public CrossSectionIssuesUpdate(DocumentStructure structure, string logfileName)
            : base(structure, logfileName) { }
        /// <summary>
        /// The passes run in this fixed order, so offsets are recomputed from cross sections before
        /// the last pass corrects the orientations of those cross sections.
        /// </summary>
        protected override void UpdateELDataOverride()
        {
            FixFeatureGroupErrors();
            FixHorVerErrors();
            FixErrorsInAllCrossSectoins();
        }
        protected override void UpdateTBDataOverride()
        {
            FixTemplateFeatureOrientation();
        }
        private void FixTemplateFeatureOrientation()
        {
            // A MathOrientation of PI/2 is converted to the document's orientation form and then
            // into relative form around the origin. The result becomes the one target value
            // written to every template feature touched below.
            var orientation = new MathOrientation(Math.PI / 2, false);
            GeometryTransformation geometryTransformation = GeometryTransformation.ToRelativeGeometry(new Point(0, 0), orientation);
            DocumentOrientation docOrientation = DocumentOrientation.FromMathOrientation(Connection, orientation);
            double relativeOrientation = geometryTransformation.TransformOrientation(docOrientation.Value, docOrientation.Unit);
            FeatureClass csOriginFc = Connection.FeatureClasses.Get("EL_CS_ORIGIN");
            Autodesk.Map.IM.Data.Attribute orientationAttr = csOriginFc.Attributes.Get("ORIENTATION");
            // Rounding to the ORIENTATION attribute's scale makes the target match what a stored
            // value can hold, so the equality test later can skip features that are already
            // correct. For example, a value of 1.570796 with a scale of 3 becomes 1.571.
            relativeOrientation = Math.Round(relativeOrientation, orientationAttr.Scale);
            // For each cross-section template, a template that cannot be resolved is logged and
            // skipped. The others get four feature classes realigned: origin, snappoint,
            // decoration and duct.
            List<long> templateIDs = CsTemplateHelper.GetAllCsTemplateID(Connection);
            foreach (var templateId in templateIDs)
            {
                var tmpHelper = new CsTemplateHelper(templateId, Connection);
                if (tmpHelper.Template == null)
                {
                    this.Logger.WriteToLogfile(string.Format(Resources.exception_InvalidTemplateID0, templateId));
                    continue;
                }

                // The csOriginFc variable is reused to hold each of the four feature classes in
                // turn; it does not always refer to EL_CS_ORIGIN.
                csOriginFc = Connection.FeatureClasses.Get("EL_CS_ORIGIN");
                UpdateTemplateFeaturesOrientation(tmpHelper.GetTemplateFeatures(csOriginFc), relativeOrientation);

                csOriginFc = Connection.FeatureClasses.Get("EL_SNAPPOINT");
                UpdateTemplateFeaturesOrientation(tmpHelper.GetTemplateFeatures(csOriginFc), relativeOrientation);

                csOriginFc = Connection.FeatureClasses.Get("EL_CS_DECORATION");
                UpdateTemplateFeaturesOrientation(tmpHelper.GetTemplateFeatures(csOriginFc), relativeOrientation);

                csOriginFc = Connection.FeatureClasses.Get("EL_CS_DUCT");
                UpdateTemplateFeaturesOrientation(tmpHelper.GetTemplateFeatures(csOriginFc), relativeOrientation);

                // The fixed message is sent for each valid template, even when none of its
                // features needed a change.
                DocumentStructure.SendUpdateInfoMessage(string.Format(Resources.UpdateMessageTemplate01ErrorFixed, tmpHelper.Template.ID, tmpHelper.Template.Name));

            }

            // Duct templates only carry snappoints that need realigning, so only EL_SNAPPOINT is
            // handled here.
            List<long> ductTemplateIDs = DuctTemplateHelper.GetAllDuctTemplateID(Connection);
            foreach (var templateId in ductTemplateIDs)
            {
                var tmpHelper = new DuctTemplateHelper(templateId, Connection);
                if (tmpHelper.Template == null)
                {
                    this.Logger.WriteToLogfile(string.Format(Resources.exception_InvalidTemplateID0, templateId));
                    continue;
                }
                csOriginFc = Connection.FeatureClasses.Get("EL_SNAPPOINT");
                UpdateTemplateFeaturesOrientation(tmpHelper.GetTemplateFeatures(csOriginFc), relativeOrientation);

                DocumentStructure.SendUpdateInfoMessage(string.Format(Resources.UpdateMessageTemplate01ErrorFixed, tmpHelper.Template.ID, tmpHelper.Template.Name));

            }
        }
        /// <summary>
        /// Writes the target orientation to each template feature and saves each changed feature on
        /// its own with Update.
        /// </summary>
        private void UpdateTemplateFeaturesOrientation(IEnumerable<Autodesk.Map.IM.Data.Doc.Templates.TemplateFeature> templateFeatures, double relativeOrientation)
        {
            foreach (var templateFeature in templateFeatures)
            {
                // double.Epsilon is the smallest positive double, so this test skips only features
                // whose value already equals the target exactly. That equality is possible because
                // the target was rounded to the attribute scale.
                if (Math.Abs(templateFeature.RelativeOrientation.Value - relativeOrientation) <= double.Epsilon)
                    continue;
                templateFeature.RelativeOrientation = relativeOrientation;
                templateFeature.Update();
            }
        }
        /// <summary>
        /// For the feature groups of every cross-section template, removes each member in
        /// EL_CS_DUCT, and each EL_SNAPPOINT member whose TemplateFeatureId is null. Snappoints
        /// that come from the template stay.
        /// </summary>
        private void FixFeatureGroupErrors()
        {
            FeatureClass csDuctFC = Connection.FeatureClasses.Get("EL_CS_DUCT");
            FeatureClass snappointFC = Connection.FeatureClasses.Get("EL_SNAPPOINT");
            List<long> templateIDs = CsTemplateHelper.GetAllCsTemplateID(Connection);
            var fgList = new FeatureGroupList(Connection);

            foreach (var templateId in templateIDs)
            {
                // A template ID that does not resolve is skipped silently here, unlike in the
                // orientation pass, which logs it.
                Autodesk.Map.IM.Data.Doc.Templates.Template tmp = Connection.Templates[templateId];
                if (tmp == null)
                    continue;
                var tmpFGs = fgList[tmp];
                foreach (var fg in tmpFGs)
                {
                    // Walking the list backwards means a Remove never shifts an entry that has not
                    // been visited yet.
                    for (int j = fg.Features.Count - 1; j >= 0; j--)
                    {
                        var fgFeature = fg.Features[j];
                        // The test skips a member when it is not a duct and either has a template
                        // feature or is not a snappoint. It therefore removes ducts and
                        // template-less snappoints. For example, a snappoint with
                        // TemplateFeatureId null is removed, and one with an ID is kept.
                        if (fgFeature.FeatureClassId != csDuctFC.ID &&
                            (fgFeature.TemplateFeatureId != null || fgFeature.FeatureClassId != snappointFC.ID))
                            continue;
                        fg.Features.Remove(fgFeature);
                    }
                }

            }

            // One summary message is sent after all templates, not one per template.
            DocumentStructure.SendUpdateInfoMessage(Resources.UpdateMessageErrorsInFeatureGroupFixed);
        }

        /// <summary>
        /// Moves a feature group to the given point and rebuilds its stored template values, but
        /// only when it is out of place.
        /// </summary>
        private void RecalculateFeatureGroupValues(FeatureGroup featureGroup, Point point)
        {

            FeatureClass csOriginFC = Connection.FeatureClasses.Get("EL_CS_ORIGIN");

            // A group with no geometry is always rebuilt. Otherwise X or Y must differ by more
            // than the EL_CS_ORIGIN tolerance. For example, with a tolerance of 0.001, a group at
            // (10, 5) and a point at (10.002, 5) trigger a rebuild.
            if (featureGroup.Geom == null || Math.Abs(featureGroup.Geom.X - point.X) > csOriginFC.Tolerance || Math.Abs(featureGroup.Geom.Y - point.Y) > csOriginFC.Tolerance)
            {
                var ti = TemplateInstance.GetTemplateInstance(Connection, ElectricHelper.GetInstance(Connection).Map, featureGroup);
                var geomTransformation = ti.CalculateGeometryTransformation();
                // The values are recomputed from the instance's own transformation against an
                // identity affine transformation, in the connection's length unit. Only after that
                // are the new geometry set and the group saved.
                geomTransformation.RecalculateFeatureGroupValues(new GeometryTransformation(new AffineTransformation()), featureGroup, Connection.GetUnit(MeasuringUnitType.Length) );
                featureGroup.Geom = point;
                featureGroup.Update();
            }
        }
        /// <summary>
        /// Each cross-section origin is checked in turn; valid ones get their feature group
        /// re-placed and their orientation errors fixed.
        /// </summary>
        private void FixErrorsInAllCrossSectoins()
        {
            
            FeatureClass csOriginFC = Connection.FeatureClasses.Get("EL_CS_ORIGIN");
            Autodesk.Map.IM.Data.FeatureList features = csOriginFC.GetFeatures();
            FeatureClass csConductorFC = Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
            FeatureClass csDuctFC = Connection.FeatureClasses.Get("EL_CS_DUCT");
            FeatureClass csSnappointFC = Connection.FeatureClasses.Get("EL_SNAPPOINT");

            // disable labels regeneration
            SetRegenerateLabelRules(new FeatureClass[] { csOriginFC, csConductorFC, csDuctFC, csSnappointFC }, false);

            // Each Suspend call returns the earlier protection state, and the finally block hands
            // that state back. An exception partway through therefore never leaves protection
            // switched off.
            CommonFeatureRules fr = CommonFeatureRules.GetFeatureRules(Connection);
            bool previousMoveProtected = fr.SuspendMoveInCrossSection();
            bool previousRotationProtected = fr.SuspendRotateCrossSection();
            try
            {
                Autodesk.Map.IM.Templates.TemplateRules templateRules = Autodesk.Map.IM.FeatureRules.Extensions.GetFeatureRulePlugIn<Autodesk.Map.IM.Templates.TemplateRules>(this.Connection);
                // current is incremented before any skip, so skipped features still count toward
                // the "current of total" figure in the progress messages.
                int total = features.Count;
                int current = 0;
                foreach (Feature feature in features)
                {
                    ++current;
                    CrossSection cs = new CrossSection(feature);
                    if (cs.SegmentFID == null)
                    {
                        // skip Lines from TableTeplates
                        continue;
                    }

                    // Cross sections with no feature group or no template are logged with the
                    // origin FID and left unchanged.
                    if (cs.FeatureGroup == null)
                    {
                        Logger.WriteToLogfile(string.Format(Resources.exception_FixErrors01FailedDetailInfo2, csOriginFC.Caption, feature.FID, Resources.exception_FeatureGroupNotFound));
                        continue;
                    }
                    if (cs.Template == null)
                    {
                        Logger.WriteToLogfile(string.Format(Resources.exception_FixErrors01FailedDetailInfo2, csOriginFC.Caption, feature.FID, Resources.exeception_CantFindCsTemplateDefinition));
                        continue;
                    }

                    // The feature group is brought to the origin's geometry before the orientation
                    // repair, which works on the group's template instance.
                    RecalculateFeatureGroupValues(cs.FeatureGroup, cs.Geometry);

                    FixCrossSectionErrors(cs, templateRules);
                    DocumentStructure.SendUpdateInfoMessage(string.Format(Resources.UpdateMessageFeature01Updated, csOriginFC.Caption, feature.FID, current, total));
                }
            }
            finally
            {
                fr.ResumeMoveInCrossSection(previousMoveProtected);
                fr.ResumeRotateCrossSection(previousRotationProtected);

                // enable labels regeneration
                SetRegenerateLabelRules(new FeatureClass[] { csOriginFC, csConductorFC, csDuctFC, csSnappointFC }, true);
            }
        }

        /// <summary>
        /// Turns the label-regeneration rule bases on or off for the given feature classes. Both
        /// rule definitions must exist; if either lookup returns null, nothing changes.
        /// </summary>
        private void SetRegenerateLabelRules(ICollection<FeatureClass> featureClasses, bool active)
        {
            var regenerateAU = Connection.RuleDefs["RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules"];
            var regenerateBU = Connection.RuleDefs["RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules"];

            if (regenerateAU == null || regenerateBU == null)
                return;

            foreach (FeatureClass featureClass in featureClasses)
            {
                var ruleBases = Connection.RuleBases[featureClass];
                
                foreach (var ruleBase in ruleBases)
                {
                    long ruleDefId = ruleBase.RuleDefId;
                    // Only rule bases bound to one of the two regenerate definitions are switched;
                    // other rules on the same classes keep their state.
                    if (ruleDefId != regenerateAU.ID && ruleDefId != regenerateBU.ID)
                        continue;
                    ruleBase.Active = active;
                    Connection.RuleBases.Update(ruleBase);
                }
   
            }
            // Reset runs after all updates, including the case where no rule base matched.
            Connection.RuleBases.Reset();
        }

        /// <summary>
        /// Realigns one cross section and all its parts to the orientation taken from its template.
        /// It returns early, without changes, when the orientation is already close enough or a
        /// duct has invalid links.
        /// </summary>
        private void FixCrossSectionErrors(CrossSection cs, Autodesk.Map.IM.Templates.TemplateRules templateRules)
        {
            // A missing scale defaults to 1; this value is written onto every duct later.
            double scale = cs.Scale.HasValue ? cs.Scale.Value : 1;
            double correctOrientation;
            if (cs.IsMirrored)
            {
                // When cross section is mirrored we need to get orientation for unmirrored cross section
                // Template orientation is in "relative deription", ToDocumentOrientation works only with "document description"
                // IS_MIRRORED == true -> use "+180"
                MathOrientation mValue = new MathOrientation(cs.TemplateOrientation.Value + Math.PI, false);
                // For a mirrored cross section, PI is added to the template orientation before
                // conversion. For example, a template orientation of 0 is treated as PI.
                correctOrientation = DocumentOrientation.FromMathOrientation(Connection, mValue).Value;
            }
            else
            {
                correctOrientation = DocumentOrientation.FromMathOrientation(Connection, cs.TemplateOrientation).Value;
            }

            // The threshold is 1 in document orientation units, and only a strict excess counts. A
            // cross section at 91 against a correct 90 is left alone; one at 92 is repaired.
            bool orientationError = Math.Abs(cs.Orientation - correctOrientation) > 1;
            if (!orientationError)
                return;

            var ducts = cs.GetCrossSectionDucts();

            var segmentDucts = new FeatureItemCollection<CrossSectionDuct>(this.Connection, ducts.Count);
            var ductDucts = new FeatureItemCollection<CrossSectionDuct>(this.Connection, ducts.Count);
            
            // Every duct must have exactly one of SegmentDuctFID or DuctDuctFID. If a duct has
            // both or neither, the whole cross section is logged and abandoned before anything is
            // written.
            foreach (CrossSectionDuct duct in ducts)
            {
                if (duct.SegmentDuctFID.HasValue && duct.DuctDuctFID.HasValue || !duct.SegmentDuctFID.HasValue && !duct.DuctDuctFID.HasValue)
                {
                    this.Logger.WriteToLogfile(string.Format(Resources.exception_FixErrors01FailedDetailInfo2, cs.FeatureClass.Caption, cs.FID, string.Format(Resources.exception_InvalidFeature01, duct.FeatureClass.Caption, duct.FID)));
                    return;
                }
                if (duct.SegmentDuctFID.HasValue)
                {
                    segmentDucts.Add(duct);
                }
                else
                {
                    ductDucts.Add(duct);
                }
            }

            // Ducts linked through DuctDuctFID are transformed before those linked through
            // SegmentDuctFID.
            foreach (CrossSectionDuct duct in ductDucts)
            {
                UpdateDuctTemplateInstance(cs, duct);
            }

            foreach (CrossSectionDuct duct in segmentDucts)
            {
                UpdateDuctTemplateInstance(cs, duct);
            }

            // the update of TI (splits of conductors in cross section) leads to recalculation of conductor orientation
            // therefore update has to be done before the recalculation
            var conductors = cs.GetCrossSectionConductors();

            var snappoints = cs.GetSnappoints();
            var labels = cs.GetCsOriginLabels();

            // The cross section, its snappoints, ducts and conductors are protected from template
            // rules while they are edited; labels are not in this list. The finally block always
            // removes the protection again.
            var fids = new List<long>();
            fids.Add(cs.FID);
            fids.AddRange(snappoints.GetFIDs());
            fids.AddRange(ducts.GetFIDs());
            fids.AddRange(conductors.GetFIDs());
            
            templateRules.ProtectFeatures(fids);

            try
            {
                // One list is reused for each batch and cleared after each save. Each batch is
                // saved through the feature class of its first entry, and every entry in a batch
                // comes from the same collection.
                List<Feature> updatedFeatures = new List<Feature>( snappoints.Count + ducts.Count + conductors.Count );
                foreach (Snappoint snappoint in snappoints)
                {
                    // A snappoint without POSITION_NUMBER is logged and left out of the batch, so
                    // its orientation is not corrected either.
                    if (snappoint.PositionNumber == null)
                    {
                        Logger.WriteToLogfile(string.Format(Resources.exception_InvalidFeature01Attr2CantBeNull, snappoint.FeatureClass.Caption, snappoint.FID, "POSITION_NUMBER"));
                        continue;
                    }

                    // PositionOrder is copied from PositionNumber on every snappoint, but the
                    // number text is refreshed only on snappoints flagged as assigned.
                    snappoint.PositionOrder = snappoint.PositionNumber.Value;
                    if (snappoint.IsAssigned.HasValue && snappoint.IsAssigned.Value)
                    {
                        snappoint.PositionNumberText = snappoint.PositionNumber.ToString();
                    }
                    snappoint.Orientation = correctOrientation;
                    updatedFeatures.Add(snappoint.Feature);
                }
                if(updatedFeatures.Count > 0)
                {
                    updatedFeatures[0].FeatureClass.UpdateFeatures(updatedFeatures, false, false);    
                    updatedFeatures.Clear();
                }
                

                // The cross-section class tolerance decides whether the origin itself and each
                // conductor are rewritten. Ducts, by contrast, always get the scale and
                // orientation.
                double tolerance = cs.FeatureClass.Tolerance;
                if (Math.Abs(cs.Orientation - correctOrientation) > tolerance)
                {
                    cs.Orientation = correctOrientation;
                    Feature csFeature = cs.Feature;
                    csFeature.FeatureClass.UpdateFeature(ref csFeature, false, false, false);
                }

                foreach (CrossSectionDuct duct in ducts)
                {
                    duct.Scale = scale;
                    duct.Orientation = correctOrientation;
                    updatedFeatures.Add(duct.Feature);
                }
                if (updatedFeatures.Count > 0)
                {
                    updatedFeatures[0].FeatureClass.UpdateFeatures(updatedFeatures, false, false);
                    updatedFeatures.Clear();
                }

                foreach (CrossSectionConductor conductor in conductors)
                {
                    if (Math.Abs(conductor.Orientation - correctOrientation) > tolerance)
                    {
                        conductor.Orientation = correctOrientation;
                        updatedFeatures.Add(conductor.Feature);
                    }
                }

                if (updatedFeatures.Count > 0)
                {
                    updatedFeatures[0].FeatureClass.UpdateFeatures(updatedFeatures, false, false);
                    updatedFeatures.Clear();
                }

                // Label orientations are shifted by the document value of a -PI/2 turn, and
                // negative results are wrapped by one full turn. For example, if the two turns
                // converted to 90 and 360, a label at 30 would become -60 and then 300.
                MathOrientation tangent = new MathOrientation(-Math.PI / 2, true);
                MathOrientation fullAngle = new MathOrientation(-2 * Math.PI, true);

                foreach (CrossSectionLabel label in labels)
                {
                    //Totally ignore the orientation on snippet moving, fix the invalid value created in version 2015,16,17
                    double newOrientation = label.Orientation - DocumentOrientation.FromMathOrientation(Connection, tangent).Value;
                    if (newOrientation < 0)
                        newOrientation += DocumentOrientation.FromMathOrientation(Connection, fullAngle).Value;
                    label.Orientation = newOrientation;
                    // The point is rebuilt from its own coordinates so that it is stored with
                    // fresh rounding; without this, geometry validation rejects the label edit.
                    if (label.Geometry != null)
                    {
                        // update geometry due to rounding, otherwise geometry validation prevents the edit
                        label.Geometry = new Point(label.Geometry.X, label.Geometry.Y, label.Geometry.Z); ;
                    }
                    updatedFeatures.Add(label.Feature);
                }
                if (updatedFeatures.Count > 0)
                {
                    // The label batch is the only one saved with the third argument set to true.
                    updatedFeatures[0].FeatureClass.UpdateFeatures(updatedFeatures, false, true);
                    updatedFeatures.Clear();
                }
            }
            finally
            {
                templateRules.UnProtectFeatures(fids);
            }
        }
        /// <summary>
        /// Moves one duct's template instance so that it follows the cross section's current
        /// placement. Null inputs and ducts without a feature group are ignored.
        /// </summary>
        private void UpdateDuctTemplateInstance(CrossSection cs, CrossSectionDuct csDuct)
        {
            if (cs == null || csDuct == null || csDuct.FeatureGroup == null)
                return;
            // The duct's feature group is first re-placed at the duct's own geometry, so the
            // transformation calculated next starts from that position.
            RecalculateFeatureGroupValues(csDuct.FeatureGroup, csDuct.Geometry);

            GeometryTransformation gt = csDuct.TemplateInstance.CalculateGeometryTransformation();

            AffineTransformation at = gt.AffineTransformation;
            // Reversing the instance's current transformation undoes its present placement. The
            // cross-section transformation, shifted by the vector from the origin point to the
            // duct point, then supplies the new one.
            at.Reverse();
            AffineTransformation at2 = cs.AffineTransformation;
            at2.TranslateBy(new Vector2D(cs.Geometry.ToPoint2D(), csDuct.Geometry.ToPoint2D()));

            at.CombineWith(at2);

            // The combined transformation is applied to the instance, with a set holding only this
            // duct's FID passed alongside it.
            csDuct.TemplateInstance.Transform(new GeometryTransformation(at), new Autodesk.Map.IM.Collections.Generic.HashSet<long>() { csDuct.FID });
        }
        /// <summary>
        /// The same OFFSET_HOR and OFFSET_VER attributes are refreshed on the four segment and duct
        /// relation classes, one class after another.
        /// </summary>
        private void FixHorVerErrors()
        {
            FeatureClass fc = Connection.FeatureClasses.Get("EL_SEGMENT_DUCT");
            UpdateHorVerValue(fc, "OFFSET_HOR", "OFFSET_VER");

            fc = Connection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR");
            UpdateHorVerValue(fc, "OFFSET_HOR", "OFFSET_VER");

            fc = Connection.FeatureClasses.Get("EL_DUCT_CONDUCTOR");
            UpdateHorVerValue(fc, "OFFSET_HOR", "OFFSET_VER");

            fc = Connection.FeatureClasses.Get("EL_DUCT_DUCT");
            UpdateHorVerValue(fc, "OFFSET_HOR", "OFFSET_VER");
        }

        /// <summary>
        /// Recomputes the stored offsets of every feature in the class and saves the changed ones
        /// in a single batch; the progress message is sent even when nothing changed.
        /// </summary>
        private void UpdateHorVerValue(FeatureClass fc, string attrNameHor, string attrNameVer)
        {
            Autodesk.Map.IM.Data.FeatureList duktList = fc.GetFeatures(false);
            List<Feature> toUpdate = new List<Feature>(duktList.Count);

            foreach (Feature feature in duktList)
            {
                Autodesk.Map.IM.Data.Attribute verAttr = feature.Attributes.Get(attrNameVer);
                // Features with either offset null are left alone, and so are features where both
                // offsets are zero.
                if (verAttr.IsDBNull)
                    continue;
          
                Autodesk.Map.IM.Data.Attribute horAttr = feature.Attributes.Get(attrNameHor);
                if (horAttr.IsDBNull)
                    continue;

                //preventing unnecessary updates
                if (Math.Abs(horAttr.ValueDouble) <= double.Epsilon && Math.Abs(verAttr.ValueDouble) <= double.Epsilon)
                    continue;

                Vector2D offset = CalculateOffset(feature);

                // The new values are written only when at least one of them differs from the
                // recomputed offset.
                if (Math.Abs(horAttr.ValueDouble - offset.X) <= double.Epsilon && Math.Abs(verAttr.ValueDouble - offset.Y) <= double.Epsilon)
                    continue;
 
                horAttr.Value = offset.X;
                verAttr.Value = offset.Y;
                toUpdate.Add(feature);
            }
            if (toUpdate.Count > 0)
                fc.UpdateFeatures(toUpdate, false);
            this.DocumentStructure.SendUpdateInfoMessage( string.Format(Resources.UpdateMessageHorVer0Updated, fc.Caption));
        }

        /// <summary>
        /// Derives the offset vector from the first cross-section element linked to the feature.
        /// The element type depends on which of the four feature classes the feature belongs to.
        /// </summary>
        private Vector2D CalculateOffset(Feature feature)
        {
            // With no linked cross-section element, or no cross section behind it, the result is
            // built from the stored values. Its X is the negated OffsetVer and its Y is OffsetHor.
            if (feature.FeatureClass == this.Connection.FeatureClasses.Get("EL_SEGMENT_DUCT"))
            {
                var segmentDuct = new SegmentDuct(feature);
                if (segmentDuct.GetCrossSectionDuctsCount() == 0)
                    return new Vector2D(-segmentDuct.OffsetVer.Value, segmentDuct.OffsetHor.Value); // return old ones when cannot compute
                var csDucts = segmentDuct.GetCrossSectionDucts();
                var csDuct = csDucts[0];
                var crossSection = csDuct.GetCrossSection();
                if (crossSection == null)
                    return new Vector2D(-segmentDuct.OffsetVer.Value, segmentDuct.OffsetHor.Value); // return old ones when cannot compute
                return crossSection.DetermineOffset(csDuct);
            }
            if (feature.FeatureClass == this.Connection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR"))
            {
                var segmentConductor = new SegmentConductor(feature);
                if (segmentConductor.GetCrossSectionConductorsCount() == 0)
                    return new Vector2D(-segmentConductor.OffsetVer.Value, segmentConductor.OffsetHor.Value); // return old ones when cannot compute
                var csConductors = segmentConductor.GetCrossSectionConductors();
                var csConductor = csConductors[0];
                var crossSection = csConductor.GetCrossSection();
                if (crossSection == null)
                    return new Vector2D(-segmentConductor.OffsetVer.Value, segmentConductor.OffsetHor.Value); // return old ones when cannot compute
                return crossSection.DetermineOffset(csConductor);
            }
            if (feature.FeatureClass == this.Connection.FeatureClasses.Get("EL_DUCT_CONDUCTOR"))
            {
                var ductConductor = new DuctConductor(feature);
                if (ductConductor.GetCsConductorsCount() == 0)
                    return new Vector2D(-ductConductor.OffsetVer.Value, ductConductor.OffsetHor.Value); // return old ones when cannot compute
                var csConductors = ductConductor.GetCsConductors();
                var csConductor = csConductors[0];
                var crossSection = csConductor.GetCrossSection();
                if (crossSection == null)
                    return new Vector2D(-ductConductor.OffsetVer.Value, ductConductor.OffsetHor.Value); // return old ones when cannot compute
                return crossSection.DetermineOffset(csConductor);
            }
            if (feature.FeatureClass == this.Connection.FeatureClasses.Get("EL_DUCT_DUCT"))
            {
                var ductDuct = new DuctDuct(feature);
                if (ductDuct.GetCrossSectionDuctsCount() == 0)
                    return new Vector2D(-ductDuct.OffsetVer.Value, ductDuct.OffsetHor.Value); // return old ones when cannot compute
                var csDucts = ductDuct.GetCrossSectionDucts();
                var csDuct = csDucts[0];
                var crossSection = csDuct.GetCrossSection();
                if (crossSection == null)
                    return new Vector2D(-ductDuct.OffsetVer.Value, ductDuct.OffsetHor.Value); // return old ones when cannot compute
                return crossSection.DetermineOffset(csDuct);
            }

            // A feature from any other feature class is rejected with an ArgumentException.
            throw new ArgumentException("Invalid FeatureClass feature", "feature");
        }

    }
}
