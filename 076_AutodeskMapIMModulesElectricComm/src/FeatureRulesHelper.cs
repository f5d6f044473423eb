/*
 * Keeps an electric network's segments, ducts, conductors, cross sections, snappoints and
 * structure points consistent when one of them is moved, deleted or given a new template. Most
 * edits are handled in two steps. A Check, Prepare or Save method validates the edit and stores
 * what will be needed, either in a per-FID dictionary or in the single moveSegmentHelper. A later
 * Move, Delete or Create method reads that stored state, applies the dependent changes and drops
 * the entry. Suspend/Resume flag pairs stop rules from re-entering while cascaded edits run.
 * Geometry helpers rebuild duct and conductor lines by joining their segments' geometries,
 * bridging gaps when discontinuous runs are allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Templates.Data;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Holds the pending state of the edit rules between the validating call and the applying call,
    /// so one instance must serve both calls of a pair for the stored plans to be found.
    /// </summary>
    public class FeatureRulesHelper
    {
        private readonly TBConnection connection;
        private readonly MapLogic mapLogic;
        /// <summary>
        /// Raised while a cross-section move, snappoint move or snappoint-driven reposition runs.
        /// Nested Prepare and Move calls triggered by the updates it makes then return early; read
        /// through IsMoveInCrossSectionSuspended.
        /// </summary>
        private bool suspendMoveInCrossSection;
        /// <summary>
        /// Public, as well as wrapped by SuspendDeleteSegment and ResumeDeleteSegment, so outside
        /// code can set it directly. While it is true, CheckDeleteSegment passes everything and the
        /// save and delete steps for segments do nothing.
        /// </summary>
        public bool suspendDeleteSegmentFeatureRule;
        /// <summary>
        /// Raised by MoveInDuct, MoveOutDuct, DeleteSegmentRelatedData and InstanitateDuctTemplate
        /// around their own deletions. While it is true, CheckDeleteDuct, SaveDuctRelatedData and
        /// DeleteDuctRelatedData return early.
        /// </summary>
        private bool suspendDeleteDuctFeatureRule;
        /// <summary>
        /// Conductor counterpart of the duct flag. While it is true, SaveConductorRelatedData and
        /// DeleteConductorRelatedData return early.
        /// </summary>
        public bool suspendDeleteConductorFeatureRule;
        /// <summary>
        /// Data captured by SaveDuctRelatedData, keyed by duct FID, then consumed and removed by
        /// DeleteDuctRelatedData. A second save for the same FID replaces the first.
        /// </summary>
        private readonly Dictionary<long, DeleteDuctHelper> deleteDuctHelpers = new Dictionary<long, DeleteDuctHelper>();
        /// <summary>
        /// Data captured by SaveConductorRelatedData, keyed by conductor FID, and removed by
        /// DeleteConductorRelatedData.
        /// </summary>
        private readonly Dictionary<long, DeleteConductorHelper> deleteConductorHelpers = new Dictionary<long, DeleteConductorHelper>();
        /// <summary>
        /// Data captured by SaveSegmentRelatedData, keyed by segment FID. DeleteSegmentRelatedData
        /// removes the entry in its finally block whatever happens.
        /// </summary>
        private readonly Dictionary<long, DeleteSegmentHelper> deleteSegmentHelpers = new Dictionary<long, DeleteSegmentHelper>();
        /// <summary>
        /// Move plans built by PrepareMoveDuct and PrepareMoveConductor, keyed by the FID of the
        /// cross-section duct or conductor. Plans are stored with Dictionary.Add, so preparing the
        /// same FID twice without the move running in between throws. MoveDuct and MoveConductor
        /// remove the entry once they execute it.
        /// </summary>
        private readonly Dictionary<long, MoveCsElementHelper> moveCsElementHelpers = new Dictionary<long, MoveCsElementHelper>();
        /// <summary>
        /// Only one segment move can be pending at a time: CheckMoveSegment overwrites this data
        /// and MoveAccordingSegment clears it after applying it.
        /// </summary>
        private readonly MoveSegmentHelper moveSegmentHelper = new MoveSegmentHelper();
        /// <summary>
        /// Internal features and decoration saved per structure FID by
        /// SaveStructurePointRelatedData, and removed by DeleteStucturePointRelatedData.
        /// </summary>
        private readonly Dictionary<long, DeleteStructurePointHelper> deleteStructureHelpers = new Dictionary<long, DeleteStructurePointHelper>();
        /// <summary>
        /// When true and AllowDiscontinuous is false, CheckMoveSegment rejects a move that would
        /// leave a duct or conductor running over non-consecutive segments.
        /// </summary>
        public readonly BoolFlag ValidateDiscontinuous = new BoolFlag(true);
        /// <summary>
        /// When true, the discontinuity check is skipped, and MoveAccordingSegment also rebuilds
        /// lines whose segments are not consecutive, bridging the gaps with straight pieces.
        /// </summary>
        public readonly BoolFlag AllowDiscontinuous = new BoolFlag(false);
        /// <summary>
        /// FIDs of segments queued through SaveCreateSegmentCrossSectionData for cross-section
        /// creation.
        /// </summary>
        internal readonly Autodesk.Map.IM.Collections.Generic.HashSet<long> segmentsToCreateCrossSection = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

        /// <summary>
        /// A null for either dependency throws ArgumentNullException at construction rather than
        /// failing later inside a rule; mapLogic is needed only for the keyword prompt in
        /// GetSegmentsToUpdate.
        /// </summary>
        public FeatureRulesHelper([NotNull] TBConnection connection, [NotNull] MapLogic mapLogic)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (mapLogic == null)
            {
                throw new ArgumentNullException("mapLogic");
            }
            this.connection = connection;
            this.mapLogic = mapLogic;
        }

        /// <summary>
        /// Asks the user which of an element's segments a position change should apply to, and
        /// returns that subset. A dialog form is used when there is no document, no application
        /// object, or the running product is not Product.Svy; otherwise a keyword prompt offers the
        /// same four choices. Cancel yields an empty collection, All returns the input unchanged,
        /// Current returns only currentSegment, and Selected returns the related segments whose FID
        /// matches an item selected in the explorer's Segment container.
        /// </summary>
        [NotNull]
        private IEnumerable<ISegment> GetSegmentsToUpdate([NotNull] IEnumerable<ISegment> allRelatedSegments, [NotNull] ISegment currentSegment, [NotNull] string updateMsg)
        {
            // Starts as Cancel, so choosing the Cancel keyword matches none of the branches below
            // and still ends as Cancel.
            SegmentUpdateOption result = SegmentUpdateOption.Cancel;
            var document = connection.GetDocument();
            if (document == null || document.ApplicationObject == null || ProductInfo.CurrentlyRunning != Product.Svy)
            {
                var form = new SegmentUpdateOptionsForm(connection.GetDocument())
                {
                    Message = updateMsg
                };
                form.Desktop.ShowDialog();
                result = form.Option;
            }
            else
            {
                var options = new[]
                {
                  Resources.SegmentUpdateOptionAll,
                  Resources.SegmentUpdateOptionCurrent,
                  Resources.SegmentUpdateOptionSelected,
                  Resources.SegmentUpdateOptionCancel
                };

                // GetKeyword returns an index into options, and -1 is treated as Cancel. Options
                // are matched by their resource text rather than by index.
                int i = mapLogic.GetKeyword(updateMsg, options);
                if (i == -1)
                {
                    result = SegmentUpdateOption.Cancel;
                }
                else if (options[i].Equals(Resources.SegmentUpdateOptionAll))
                {
                    result = SegmentUpdateOption.Update_All;
                }
                else if (options[i].Equals(Resources.SegmentUpdateOptionCurrent))
                {
                    result = SegmentUpdateOption.Update_Current;
                }
                else if (options[i].Equals(Resources.SegmentUpdateOptionSelected))
                {
                    result = SegmentUpdateOption.Update_Selected;
                }
            }

            if (result == SegmentUpdateOption.Cancel)
            {
                // An empty collection rather than null: CheckMoveInSegments then finds nothing to
                // reject, and the later move updates no segment.
                return new LineStringFeatureItemCollection<ISegment>(connection);
            }
            else if (result == SegmentUpdateOption.Update_All)
            {
                return allRelatedSegments;
            }
            else
            {
                var selectedSegments = new LineStringFeatureItemCollection<ISegment>(connection);
                if (result == SegmentUpdateOption.Update_Selected)
                {
                    var helper = ElectricHelper.GetInstance(connection);
                    var selectedFeatures = helper.ElectricExplorer.Containers["Segment"].SelectedItems;
                    // Only items bound to a feature count, and only those that are among
                    // allRelatedSegments. Selected segments outside the element's run are ignored,
                    // and the result follows the order of the explorer selection.
                    foreach (var item in selectedFeatures)
                    {
                        var featureItem = item as Autodesk.Map.IM.Forms.UserControls.DataBinding.FeaturePropertyItem;
                        if (featureItem != null)
                        {
                            foreach (var segment in allRelatedSegments)
                            {
                                if (segment.FID == featureItem.Feature.FID)
                                {
                                    selectedSegments.Add(segment);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    selectedSegments.Add(currentSegment);
                }

                return selectedSegments;
            }
        }

        /// <summary>
        /// Validates moving an element from srcSpt to desSpt and, on failure, sets errorMsg to the
        /// first rule that fails. The order is: destination occupancy, leaving the cross section,
        /// null IS_ASSIGNED on the destination and then the source, the cross-section duct rules,
        /// and finally null POSITION_NUMBER values. Callers read PositionNumber.Value only after
        /// this returns true.
        /// </summary>
        private static bool CheckMoveBetweenSnappoints([NotNull] Snappoint srcSpt, [NotNull] Snappoint desSpt,
            [CanBeNull] out string errorMsg)
        {
            if (srcSpt == null)
            {
                throw new ArgumentNullException("srcSpt");
            }
            if (desSpt == null)
            {
                throw new ArgumentNullException("desSpt");
            }

            // A destination is occupied only if it is not empty and also resolves to a feature.
            // When IsEmpty is false but GetFeature returns null, the checks continue.
            if (!desSpt.IsEmpty())
            {
                Feature desFet = desSpt.GetFeature();
                if (desFet != null)
                {
                    errorMsg = string.Format(Resources.exception_The01isAlreadyOnTheSnappoint,
                         desFet.FeatureClass.Caption, desFet.FID);
                    return false;
                }
            }

            // A source bound to a cross section may only move to a snappoint with the same
            // cross-section FID. A source with no cross-section FID skips this test.
            if (srcSpt.CrossSectionFID != null && srcSpt.CrossSectionFID != desSpt.CrossSectionFID)
            {
                errorMsg = Resources.exception_CannotMoveOutofCrossSection;
                return false;
            }
            if (desSpt.IsAssigned == null)
            {
                errorMsg = string.Format(Resources.exception_Feature01Attribute2CanntBeNull, desSpt.FeatureClass.Caption,
                  desSpt.FID, "IS_ASSIGNED");
                return false;
            }
            if (srcSpt.IsAssigned == null)
            {
                errorMsg = string.Format(Resources.exception_Feature01Attribute2CanntBeNull, srcSpt.FeatureClass.Caption,
                  srcSpt.FID, "IS_ASSIGNED");
                return false;
            }

            // Source and destination inside the same cross-section duct are rejected, with the
            // same message as a move between unassigned snappoints.
            if (srcSpt.CrossSectionDuctFID != null && srcSpt.CrossSectionDuctFID == desSpt.CrossSectionDuctFID)
            {
                errorMsg = Resources.exception_CannotMoveBetweenUnassignedSnappoints;
                return false;
            }
            // When neither snappoint lies in a cross-section duct, at least one must be assigned.
            // Reading .Value is valid here because null IS_ASSIGNED values were rejected above.
            if (srcSpt.CrossSectionDuctFID == null && desSpt.CrossSectionDuctFID == null)
            {
                if (!srcSpt.IsAssigned.Value && !desSpt.IsAssigned.Value)
                {
                    errorMsg = Resources.exception_CannotMoveBetweenUnassignedSnappoints;
                    return false;
                }
            }

            if (srcSpt.PositionNumber == null)
            {
                errorMsg = string.Format(Resources.exception_Feature01Attribute2CanntBeNull, srcSpt.FeatureClass.Caption,
                  srcSpt.FID, "POSITION_NUMBER");
                return false;
            }
            if (desSpt.PositionNumber == null)
            {
                errorMsg = string.Format(Resources.exception_Feature01Attribute2CanntBeNull, desSpt.FeatureClass.Caption,
                  desSpt.FID, "POSITION_NUMBER");
                return false;
            }

            errorMsg = string.Empty;
            return true;
        }
     
        /// <summary>
        /// Validates placing duct inside desDuct. It rejects a destination that is one of duct's
        /// own inner ducts. It requires every segment of desDuct to also carry duct. For each outer
        /// duct that currently holds duct, it rejects the move when that outer duct's segments lie
        /// partly within and partly outside desDuct's segments.
        /// </summary>
        private static bool CheckMoveInDuct([NotNull] IDuct duct, [NotNull] IDuct desDuct, [CanBeNull] out string errorMsg)
        {
            var desDucts = duct.GetInnerDucts(false);
            if (desDucts.Contains(desDuct))
            {
                errorMsg = string.Format(Resources.exception_CantMoveDuct0ToItsInnerDuct1, duct.FID, desDuct.FID);
                return false;
            }

            var desSegs = desDuct.GetSegments(false, false);
            var srcSegs = duct.GetSegments(false, false);
            // Containment goes one way only: desDuct may cover fewer segments than duct, but not a
            // segment duct lacks. Example: duct on segments 1, 2 and 3 with desDuct on 2 and 3
            // passes; desDuct on 3 and 4 fails at segment 4.
            foreach (var desSeg in desSegs)
            {
                if (!srcSegs.Contains(desSeg))
                {
                    errorMsg = string.Format(Resources.exception_CantMove01NotInSegment2, duct.FeatureClass.Caption, duct.FID,
                          desSeg.FID);
                    return false;
                }
            }

            var outerDuctDucts = duct.GetOuterDuctDucts();
            if (outerDuctDucts.Count > 0)
            {
                foreach (DuctDuct outerDuctDuct in outerDuctDucts)
                {
                    // A duct-duct row whose outer duct cannot be loaded is reported as a data
                    // error rather than skipped.
                    var ownerDuct = outerDuctDuct.GetOuterDuct();
                    if (ownerDuct == null)
                    {
                        errorMsg = string.Format(Resources.exception_DataErrorCantFind0AssociateWith12, "EL_DUCT",
                         outerDuctDuct.FeatureClass.Caption, outerDuctDuct.FID);
                        return false;
                    }
                    var segs = ownerDuct.GetSegments(false, false);
                    bool needMove = false;
                    bool noMove = false;
                    // Example: an outer duct on segments A and B, with desDuct on A only, sets
                    // both needMove (A) and noMove (B), so the move is rejected. With desDuct on A
                    // and B only needMove is set, and the check passes.
                    foreach (var seg in segs)
                    {
                        if (desSegs.Contains(seg))
                        {
                            needMove = true;
                        }
                        else
                        {
                            noMove = true;
                        }
                    }
                    if (noMove && needMove)
                    {
                        errorMsg = string.Format(Resources.exception_CantMove01ItsOuterDuct2IntersectDuct3, duct.FeatureClass.Caption, duct.FID, ownerDuct.FID, desDuct.FID);
                        return false;
                    }
                }
            }

            errorMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// Same checks as the duct overload, without the inner-duct test. The outer-duct test is
        /// applied to the ducts that currently hold the conductor through duct-conductor rows.
        /// </summary>
        private static bool CheckMoveInDuct([NotNull] IConductor conductor, [NotNull] IDuct desDuct, [CanBeNull] out string errorMsg)
        {
            var desSegs = desDuct.GetSegments(false, false);
            var srcSegs = conductor.GetSegments(false, false);
            foreach (var desSeg in desSegs)
            {
                if (!srcSegs.Contains(desSeg))
                {
                    errorMsg = string.Format(Resources.exception_CantMove01NotInSegment2, conductor.FeatureClass.Caption, conductor.FID, desSeg.FID);
                    return false;
                }
            }

            var ductConductors = conductor.GetDuctConductors();
            foreach (DuctConductor ductConductor in ductConductors)
            {
                var ownerDuct = ductConductor.GetDuct();
                if (ownerDuct == null)
                {
                    errorMsg = string.Format(Resources.exception_DataErrorCantFind0AssociateWith12, "EL_DUCT", ductConductor.FeatureClass.Caption, ductConductor.FID);
                    return false;
                }
                var segs = ownerDuct.GetSegments(false, false);
                bool needMove = false;
                bool noMove = false;
                foreach (var seg in segs)
                {
                    if (desSegs.Contains(seg))
                    {
                        needMove = true;
                    }
                    else
                    {
                        noMove = true;
                    }
                }
                if (noMove && needMove)
                {
                    errorMsg = string.Format(Resources.exception_CantMove01ItsOuterDuct2IntersectDuct3, conductor.FeatureClass.Caption, conductor.FID, ownerDuct.FID, desDuct.FID);
                    return false;
                }
            }
            errorMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// A positionNumber of -1 requires each segment to still have at least one unassigned
        /// position. Any other value must be unoccupied in every segment. The first segment that
        /// fails produces the error, and an empty sequence passes.
        /// </summary>
        private static bool CheckMoveInSegments([NotNull] IEnumerable<ISegment> segments, long positionNumber,
            [CanBeNull] out string errorMsg)
        {
            foreach (ISegment segment in segments)
            {
                if (positionNumber == -1)
                {
                    var positions = segment.GetLogicalCrossSection().GetUnassignedPositionNumbers(true);
                    if (positions.Length == 0)
                    {
                        errorMsg = string.Format(Resources.exception_CantMoveFeatureNoUnassignedSnappointIn01,
                            segment.FeatureClass.Caption, segment.FID);
                        return false;
                    }
                }
                else if (segment.GetLogicalCrossSection().IsPositionNumberOccupied(positionNumber))
                {
                    errorMsg = string.Format(Resources.exception_CantMoveFeaturePosition0OccupiedInSegment1,
                      positionNumber, segment.FID);
                    return false;
                }
            }

            errorMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// Moves duct inside desDuct over desDuct's segments. Per segment it collects the row that
        /// now places duct there, with that row's cross-section ducts: the segment-duct row, or
        /// else the duct-duct row to the duct found in the segment. It deletes those cross-section
        /// ducts with the delete rules suspended, bulk-deletes the collected rows, and inserts one
        /// duct-duct row under desDuct. Finally it registers that row in each segment's logical
        /// cross section and refreshes it.
        /// </summary>
        private void MoveInDuct([NotNull] IDuct duct, [NotNull] IDuct desDuct)
        {
            var desSegments = desDuct.GetSegments(false, false);
            var segList = new FeatureItemCollection<SegmentDuct>(connection, desSegments.Count);
            var ductDucts = new FeatureItemCollection<DuctDuct>(connection, desSegments.Count);
            var crossSectionDucts = new List<CrossSectionDuct>();
            foreach (ISegment segment in desSegments)
            {
                var segmentDuct = duct.GetSegmentDuct(segment, false);
                // The row found in the segment names either duct itself or another duct. In the
                // second case, the duct-duct row whose outer duct is that other duct is the one to
                // remove.
                if (segmentDuct.DuctFID == duct.FID)
                {
                    segList.Add(segmentDuct);
                    crossSectionDucts.AddRange(segmentDuct.GetCrossSectionDucts());
                }
                else
                {
                    var ductducts = duct.GetOuterDuctDucts();
                    foreach (DuctDuct ductduct in ductducts)
                    {
                        // The Contains guard stops a duct-duct row shared by several segments from
                        // being collected twice, which would also add its cross-section ducts
                        // twice.
                        if (ductduct.OuterDuctFID == segmentDuct.DuctFID && !ductDucts.Contains(ductduct))
                        {
                            ductDucts.Add(ductduct);
                            crossSectionDucts.AddRange(ductduct.GetCrossSectionDucts());
                            break;
                        }
                    }
                }
            }
            // Deleting cross-section ducts can fire the duct and conductor delete rules, so both
            // flags are raised to make those rules return early. The finally block restores the
            // previous states, so an outer caller that had already suspended them keeps them
            // suspended.
            bool baseSuspendDeleteDuctState = SuspendDeleteDuct();
            bool baseSuspendDeleteConductorState = SuspendDeleteConductor();
            try
            {
                foreach (var csDuct in crossSectionDucts)
                {
                    csDuct.Delete(true, true);
                }
            }
            finally
            {
                ResumeDeleteConductor(baseSuspendDeleteConductorState);
                ResumeDeleteDuct(baseSuspendDeleteDuctState);
            }

            // The Count check avoids indexing an empty collection; the bulk delete goes through
            // the feature class of the first row.
            if (segList.Count > 0)
            {
                segList[0].FeatureClass.DeleteFeatures(segList.GetFIDs());
            }

            if (ductDucts.Count > 0)
            {
                ductDucts[0].FeatureClass.DeleteFeatures(ductDucts.GetFIDs());
            }

            // One new row covers every segment of desDuct. It stores position -1 and zero offsets
            // as given.
            var newDuctDuct = DuctDuct.CreateNew(connection);
            newDuctDuct.OuterDuctFID = desDuct.FID;
            newDuctDuct.DuctFID = duct.FID;
            newDuctDuct.PositionNumber = -1;
            newDuctDuct.OffsetVer = 0;
            newDuctDuct.OffsetHor = 0;
            newDuctDuct.Insert();

            foreach (ISegment segment in desSegments)
            {
                // Each segment keeps its own logical cross section, so the new row is added and
                // the drawings refreshed once per segment.
                segment.GetLogicalCrossSection().AddDuct(newDuctDuct);
                segment.GetLogicalCrossSection().RefreshCrossSections(true);
            }
        }

        /// <summary>
        /// Conductor counterpart of the duct overload. From the conductor's segment-conductor rows
        /// it keeps only those on desDuct's segments, and from its duct-conductor rows only those
        /// whose duct lies directly in at least one of those segments. It bulk-deletes both sets
        /// and inserts one duct-conductor row under desDuct. Unlike the duct overload, it deletes
        /// no cross-section features and does not suspend the delete rules.
        /// </summary>
        private void MoveInDuct([NotNull] IConductor conductor, [NotNull] IDuct desDuct)
        {
            var desSegments = desDuct.GetSegments(false, false);
            var segList = conductor.GetSegmentConductors();
            // Iterates backwards so that Remove does not shift items still to be visited. Rows
            // with a null SegmentFID, or on segments outside desDuct, are dropped from the list
            // and therefore kept in the database.
            for (int i = segList.Count - 1; i >= 0; i--)
            {
                var segment = segList[i];
                if (segment.SegmentFID != null)
                {
                    if (desSegments.Contains(segment.SegmentFID.Value))
                    {
                        continue;
                    }
                }

                segList.Remove(segment);
            }

            var ductList = conductor.GetDuctConductors();
            for (int i = ductList.Count - 1; i >= 0; i--)
            {
                var ductConductor = ductList[i];
                var ownerDuct = ductConductor.GetDuct();
                // A true needRemove means the row stays in ductList and will be deleted. Rows
                // whose duct lies in none of desDuct's segments are dropped from the list and
                // survive.
                bool needRemove = false;
                foreach (ISegment segment in desSegments)
                {
                    var segmentDuct = ownerDuct.GetSegmentDuct(segment, false);
                    if (segmentDuct != null)
                    {
                        needRemove = true;
                        break;
                    }
                }

                if (!needRemove)
                {
                    ductList.Remove(ductConductor);
                }
            }

            if (segList.Count > 0)
            {
                segList[0].FeatureClass.DeleteFeatures(segList.GetFIDs());
            }

            if (ductList.Count > 0)
            {
                ductList[0].FeatureClass.DeleteFeatures(ductList.GetFIDs());
            }

            var newDuctConductor = DuctConductor.CreateNew(connection);
            newDuctConductor.DuctFID = desDuct.FID;
            newDuctConductor.ConductorFID = conductor.FID;
            newDuctConductor.PositionNumber = -1;
            newDuctConductor.OffsetVer = 0;
            newDuctConductor.OffsetHor = 0;
            newDuctConductor.Insert();

            foreach (ISegment segment in desSegments)
            {
                segment.GetLogicalCrossSection().AddConductor(newDuctConductor);
                segment.GetLogicalCrossSection().RefreshCrossSections(true);
            }
        }

        /// <summary>
        /// Reassigns duct to positionNumber in each given segment. It updates the segment-duct row
        /// with zero offsets, then, in every cross section of the segment, moves the matching
        /// cross-section duct onto that position's snappoint, copying geometry and snappoint FID.
        /// The row is updated first because the snappoint lookup reads the new PositionNumber back
        /// from it. Segments not in the sequence, for example after Current was chosen, keep their
        /// old position.
        /// </summary>
        private void MoveInSegments([NotNull] IDuct duct, [NotNull] IEnumerable<ISegment> segments, long positionNumber)
        {
            foreach (var segment in segments)
            {
                var segmentDuct = segment.GetLogicalCrossSection().GetSegmentDuct(duct);
                segmentDuct.PositionNumber = positionNumber;
                segmentDuct.OffsetHor = 0;
                segmentDuct.OffsetVer = 0;
                segmentDuct.Update();
                foreach (CrossSection crossSection in segment.GetLogicalCrossSection().CrossSections)
                {
                    var crossSectionDuct = crossSection.FindCrossSectionDuct(segmentDuct);
                    var snappoint = crossSection.GetSnappoint(segmentDuct.PositionNumber.Value);
                    crossSectionDuct.Geometry = snappoint.Geometry;
                    crossSectionDuct.SnappointFID = snappoint.FID;
                    crossSectionDuct.Update();
                }
                segment.GetLogicalCrossSection().RefreshCrossSections(false);
            }
        }

        /// <summary>
        /// Conductor counterpart of the duct overload, working on segment-conductor rows and
        /// cross-section conductors in the same order.
        /// </summary>
        private void MoveInSegments([NotNull] IConductor conductor, [NotNull] IEnumerable<ISegment> segments, long positionNumber)
        {
            foreach (var segment in segments)
            {
                var segmentConductor = segment.GetLogicalCrossSection().GetSegmentConductor(conductor);
                segmentConductor.PositionNumber = positionNumber;
                segmentConductor.OffsetHor = 0;
                segmentConductor.OffsetVer = 0;
                segmentConductor.Update();
                foreach (CrossSection crossSection in segment.GetLogicalCrossSection().CrossSections)
                {
                    var crossSectionConductor = crossSection.FindCrossSectionConductor(segmentConductor);
                    var snappoint = crossSection.GetSnappoint(segmentConductor.PositionNumber.Value);
                    crossSectionConductor.Geometry = snappoint.Geometry;
                    crossSectionConductor.SnappointFID = snappoint.FID;
                    crossSectionConductor.Update();
                }
                segment.GetLogicalCrossSection().RefreshCrossSections(false);
            }
        }

        /// <summary>
        /// Takes duct out of srcDuct and places it directly in each of srcDuct's segments at
        /// positionNumber. It finds the duct-duct row linking the two, deletes that row's
        /// cross-section ducts with the delete rules suspended, and then deletes the row. For every
        /// segment it then lets the logical cross section adjust the elements still inside srcDuct,
        /// and inserts and registers a new segment-duct row with zero offsets.
        /// </summary>
        private void MoveOutDuct([NotNull] IDuct duct, [NotNull] IDuct srcDuct, long positionNumber)
        {
            DuctDuct relatedDuctDuct = null;
            var ductDucts = srcDuct.GetDuctDucts();
            foreach (DuctDuct ductDuct in ductDucts)
            {
                if (ductDuct.DuctFID == duct.FID)
                {
                    relatedDuctDuct = ductDuct;
                    break;
                }
            }
            var ductList = relatedDuctDuct.GetCrossSectionDucts();
            bool baseSuspendDeleteDuctState = SuspendDeleteDuct();
            bool baseSuspendDeleteConductorState = SuspendDeleteConductor();
            try
            {
                foreach (CrossSectionDuct duct1 in ductList)
                {
                    duct1.Delete(true, true);
                }
            }
            finally
            {
                ResumeDeleteConductor(baseSuspendDeleteConductorState);
                ResumeDeleteDuct(baseSuspendDeleteDuctState);
            }

            relatedDuctDuct.Delete();
            var segments = srcDuct.GetSegments(false, false);
            foreach (ISegment segment in segments)
            {
                segment.GetLogicalCrossSection().AdjustElementsInDuct(srcDuct, false);
                var segmentDuct = SegmentDuct.CreateNew(connection);
                segmentDuct.SegmentFID = segment.FID;
                segmentDuct.DuctFID = duct.FID;
                segmentDuct.PositionNumber = positionNumber;
                segmentDuct.OffsetVer = 0;
                segmentDuct.OffsetHor = 0;
                segmentDuct.Insert();
                segment.GetLogicalCrossSection().AddDuct(segmentDuct);
            }
        }

        /// <summary>
        /// Conductor counterpart: deletes the duct-conductor row linking conductor to srcDuct and
        /// adds a segment-conductor row at positionNumber in every segment of srcDuct. No
        /// cross-section conductors are deleted here, and the delete flags are left as they are.
        /// </summary>
        private void MoveOutDuct([NotNull] IConductor conductor, [NotNull] IDuct srcDuct, long positionNumber)
        {
            DuctConductor relatedDuctConductor = null;
            var conductList = srcDuct.GetDuctConductors();
            foreach (DuctConductor duct in conductList)
            {
                if (duct.ConductorFID == conductor.FID)
                {
                    relatedDuctConductor = duct;
                    break;
                }
            }

            relatedDuctConductor.Delete();
            var segments = srcDuct.GetSegments(false, false);
            foreach (ISegment segment in segments)
            {
                segment.GetLogicalCrossSection().AdjustElementsInDuct(srcDuct, false);
                var segmentConductor = SegmentConductor.CreateNew(segment.FeatureClass.Connection);
                segmentConductor.SegmentFID = segment.FID;
                segmentConductor.ConductorFID = conductor.FID;
                segmentConductor.PositionNumber = positionNumber;
                segmentConductor.OffsetVer = 0;
                segmentConductor.OffsetHor = 0;
                segmentConductor.Insert();
                segment.GetLogicalCrossSection().AddConductor(segmentConductor);
            }
        }

        /// <summary>
        /// Handles a cross-section duct dropped on no other snappoint. The cross section computes
        /// the offset of the duct's current position, which is stored on its segment-duct row if it
        /// has one and otherwise on its duct-duct row. The duct is then moved to match in every
        /// cross section of the segment. A missing cross section, a missing segment or an undefined
        /// offset ends the method with no change.
        /// </summary>
        private void MoveToFreePosition(CrossSectionDuct csDuct)
        {
            var csCrossSection = csDuct.GetCrossSection();
            if (csCrossSection == null)
            {
                return;
            }

            var segment = csCrossSection.GetSegment();
            if (segment == null)
            {
                return;
            }

            var offset = csCrossSection.DetermineOffset(csDuct);
            if (offset.IsUndefined)
            {
                return;
            }

            if (csDuct.SegmentDuctFID != null)
            {
                var sD = csDuct.GetSegmentDuct();
                sD.SetOffset(offset.X, offset.Y);
                sD.Update();
                foreach (CrossSection cs in segment.GetLogicalCrossSection().CrossSections)
                {
                    cs.MoveDuct(sD);
                }
            }
            else
            {
                var dD = csDuct.GetDuctDuct();
                dD.SetOffset(offset.X, offset.Y);
                dD.Update();
                foreach (CrossSection cs in segment.GetLogicalCrossSection().CrossSections)
                {
                    cs.MoveDuct(dD);
                }
            }
        }

        /// <summary>
        /// Same as the duct version, except that a cross-section conductor with neither a
        /// segment-conductor nor a duct-conductor FID gets no offset and no move.
        /// </summary>
        private void MoveToFreePosition(CrossSectionConductor csConductor)
        {
            var csCrossSection = csConductor.GetCrossSection();
            if (csCrossSection == null)
            {
                return;
            }

            var segment = csCrossSection.GetSegment();
            if (segment == null)
            {
                return;
            }

            var offset = csCrossSection.DetermineOffset(csConductor);
            if (offset.IsUndefined)
            {
                return;
            }

            if (csConductor.SegmentConductorFID != null)
            {
                var sC = csConductor.GetSegmentConductor();
                sC.SetOffset(offset.X, offset.Y);
                sC.Update();
                foreach (CrossSection cs in segment.GetLogicalCrossSection().CrossSections)
                {
                    cs.MoveConductor(sC);
                }
            }
            else if (csConductor.DuctConductorFID != null)
            {
                var dC = csConductor.GetDuctConductor();
                dC.SetOffset(offset.X, offset.Y);
                dC.Update();
                foreach (CrossSection cs in segment.GetLogicalCrossSection().CrossSections)
                {
                    cs.MoveConductor(dC);
                }
            }
        }

        /// <summary>
        /// Gives the position of pointOnSegment along the segment's line, in 2D or 3D according to
        /// the connection's default dimension, using the tolerance of the segment's feature class.
        /// CheckMoveSegment stores this value so that UpdateCrossSectionGeometry can put the cross
        /// section at the same distance on the moved line.
        /// </summary>
        private double GetAbscissa([NotNull] ISegment segment, [NotNull] Point pointOnSegment)
        {
            Tolerance tolerance = Tolerance.CreateFromSDOTolerance(segment.FeatureClass.Tolerance);
            if (connection.DefaultDimension == 2)
            {
                var line = segment.Geometry.ToLine2D();
                return line.AbscissaOf(pointOnSegment.ToPoint2D(), tolerance);
            }
            else
            {
                var line = segment.Geometry.ToLine3D();
                return line.AbscissaOf(pointOnSegment.ToPoint3D(), tolerance);
            }
        }

        /// <summary>
        /// Chains the geometries of consecutive segments into one line with GetJoined, in the order
        /// given. The 2D branch skips segments whose geometry is missing or fails validation; the
        /// 3D branch skips only missing geometry. The result is cleaned with the plane tolerance,
        /// the uncleaned line is kept when cleaning returns null, and the line is converted back to
        /// a LineString.
        /// </summary>
        private LineString JoinLineStrings(IEnumerable<IFeatureItem> segments, Autodesk.Map.IM.PlaneGeometry.Settings planeGeometrySettings)
        {
            if (segments == null)
            {
                throw new ArgumentNullException("segments");
            }
            LineString result = null;

            if (connection.DefaultDimension == 2)
            {
                Line2D retVal = null;
                Line2D line2D = null;
                foreach (ISegment segment in segments)
                {
                    result = segment.Geometry;
                    if (result != null && result.ValidateGeometry(segment.Tolerance))
                    {
                        line2D = result.ToLine2D();
                        if (retVal == null)
                        {
                            retVal = line2D;
                        }
                        else
                        {
                            retVal = retVal.GetJoined(line2D, planeGeometrySettings);
                        }
                    }
                }
                Line2D cleaned = retVal.GetCleanedUp(planeGeometrySettings.Tolerance);
                if (cleaned != null)
                {
                    retVal = cleaned;
                }
                return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(retVal);
            }
            else
            {
                Line3D retVal = null;
                foreach (ISegment segment in segments)
                {
                    result = segment.Geometry;
                    if (result != null)
                    {
                        var line3D = result.ToLine3D();
                        if (retVal == null)
                        {
                            retVal = line3D;
                        }
                        else
                        {
                            retVal = retVal.GetJoined(line3D, planeGeometrySettings);
                        }
                    }
                }
                if (retVal != null)
                {
                    Line3D cleaned = retVal.GetCleanedUp(planeGeometrySettings.Tolerance);
                    if (cleaned != null)
                    {
                        retVal = cleaned;
                    }
                }
                return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(retVal);
            }
        }

        /// <summary>
        /// Builds one line from segments that need not touch. Missing or invalid geometries are
        /// dropped first. The line starts from the first remaining segment, then repeatedly takes
        /// the remaining segment with the endpoint nearest either end of the line so far and
        /// attaches it with Combine. Combine inserts a straight connecting piece when the gap
        /// exceeds the tolerance. The input order therefore decides only the starting segment.
        /// </summary>
        private LineString JoinLineStringsWithGaps(IEnumerable<IFeatureItem> segments, Autodesk.Map.IM.PlaneGeometry.Settings planeGeometrySettings)
        {
            if (segments == null)
            {
                throw new ArgumentNullException("segments");
            }

            var allSegments = new List<ISegment>();
            foreach (ISegment segment in segments)
            {
                var line = segment.Geometry;
                if (line != null && line.ValidateGeometry(segment.Tolerance))
                {
                    allSegments.Add(segment);
                }
            }

            if (connection.DefaultDimension == 2)
            {
                Line2D retVal = null;
                Line2D line2D = null;
                // Each pass removes one segment from allSegments, so the loop runs once per valid
                // segment.
                while (allSegments.Count > 0)
                {
                    line2D = GetClosestSegment(retVal, allSegments);
                    retVal = Combine(retVal, line2D, planeGeometrySettings);
                }
                Line2D cleaned = retVal.GetCleanedUp(planeGeometrySettings.Tolerance);
                if (cleaned != null)
                {
                    retVal = cleaned;
                }
                return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(retVal);

            }
            else
            {
                Line3D retVal = null;
                while (allSegments.Count > 0)
                {
                    var line3D = GetClosestSegment(retVal, allSegments);
                    retVal = Combine(retVal, line3D, planeGeometrySettings);
                }
                Line3D cleaned = retVal.GetCleanedUp(planeGeometrySettings.Tolerance);
                if (cleaned != null)
                {
                    retVal = cleaned;
                }
                return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(retVal);
            }
        }

        /// <summary>
        /// Picks the next segment to attach and removes it from the list. With no line yet, it
        /// takes the first segment. Otherwise it keeps the candidate with the smallest of the four
        /// squared endpoint distances to the line, and ties keep the earlier candidate because the
        /// comparison is strict. Example: for a line from (0,0) to (10,0), A from (12,0) to (20,0)
        /// scores 4 and B from (30,0) to (11,0) scores 1, so B is chosen.
        /// </summary>
        private Line2D GetClosestSegment(Line2D line2D, List<ISegment> segments)
        {
            double minDif = double.MaxValue;
            ISegment minSegment = null;
            Line2D retVal = null;
            foreach (ISegment segment in segments)
            {
                Line2D newLine = segment.Geometry.ToLine2D();
                if (line2D == null)
                {
                    minSegment = segment;
                    retVal = newLine;
                    break;
                }
                else
                {
                    // Squared distances avoid square roots and keep the same ordering.
                    double a = newLine.Start.SquaredDistanceTo(line2D.Start);
                    double b = newLine.Start.SquaredDistanceTo(line2D.End);
                    double c = newLine.End.SquaredDistanceTo(line2D.Start);
                    double d = newLine.End.SquaredDistanceTo(line2D.End);
                    double temp = Math.Min(Math.Min(a, b), Math.Min(c, d));
                    if (temp < minDif)
                    {
                        minDif = temp;
                        minSegment = segment;
                        retVal = newLine;
                    }
                }
            }
            segments.Remove(minSegment);
            return retVal;
        }

        /// <summary>
        /// 3D counterpart of the 2D version, comparing squared distances in space.
        /// </summary>
        private Line3D GetClosestSegment(Line3D line3D, List<ISegment> segments)
        {
            double minDif = double.MaxValue;
            ISegment minSegment = null;
            Line3D retVal = null;
            foreach (ISegment segment in segments)
            {
                Line3D newLine = segment.Geometry.ToLine3D();
                if (line3D == null)
                {
                    minSegment = segment;
                    retVal = newLine;
                    break;
                }
                else
                {
                    double a = newLine.Start.SquaredDistanceTo(line3D.Start);
                    double b = newLine.Start.SquaredDistanceTo(line3D.End);
                    double c = newLine.End.SquaredDistanceTo(line3D.Start);
                    double d = newLine.End.SquaredDistanceTo(line3D.End);
                    double temp = Math.Min(Math.Min(a, b), Math.Min(c, d));
                    if (temp < minDif)
                    {
                        minDif = temp;
                        minSegment = segment;
                        retVal = newLine;
                    }
                }
            }
            segments.Remove(minSegment);
            return retVal;
        }

        /// <summary>
        /// Attaches line1 to line0. A null on either side returns the other line. When the closest
        /// ends lie within tolerance, the lines are joined directly. Otherwise the bridge from
        /// SmallestGap is joined to line0 first and line1 to that result, so the output runs
        /// continuously across the gap.
        /// </summary>
        private Line2D Combine(Line2D line0, Line2D line1, Autodesk.Map.IM.PlaneGeometry.Settings planeGeometrySettings)
        {
            Line2D retVal = null;
            if (line0 == null)
            {
                retVal = line1;
            }
            else if (line1 == null)
            {
                retVal = line0;
            }
            else
            {
                var smallestLine = SmallestGap(line0, line1, planeGeometrySettings.Tolerance);
                if (smallestLine == null)
                {
                    retVal = line0.GetJoined(line1, planeGeometrySettings);
                }
                else
                {
                    retVal = smallestLine.GetJoined(line0, planeGeometrySettings);
                    retVal = retVal.GetJoined(line1, planeGeometrySettings);
                }
            }

            return retVal;
        }

        /// <summary>
        /// 3D counterpart of the 2D Combine, with the same null handling and bridging order.
        /// </summary>
        private Line3D Combine(Line3D line0, Line3D line1, Autodesk.Map.IM.PlaneGeometry.Settings planeGeometrySettings)
        {
            Line3D retVal = null;
            if (line0 == null)
            {
                retVal = line1;
            }
            else if (line1 == null)
            {
                retVal = line0;
            }
            else
            {
                var smallestLine = SmallestGap(line0, line1, planeGeometrySettings.Tolerance);
                if (smallestLine == null)
                {
                    retVal = line0.GetJoined(line1, planeGeometrySettings);
                }
                else
                {
                    retVal = smallestLine.GetJoined(line0, planeGeometrySettings);
                    retVal = retVal.GetJoined(line1, planeGeometrySettings);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns a one-piece straight line between the closest pair of endpoints of the two
        /// lines, or null when that pair is closer than the tolerance. Example with tolerance 0.01,
        /// whose ValueSquared is 0.0001: ends 3 apart give 9, which is not below 0.0001, so a
        /// bridge of length 3 is returned; ends 0.005 apart give 0.000025, which is below, so null
        /// is returned.
        /// </summary>
        private Line2D SmallestGap(Line2D line0, Line2D line1, Tolerance tolerance)
        {
            Point2D l0s = line0.Start;
            Point2D l0e = line0.End;
            Point2D l1s = line1.Start;
            Point2D l1e = line1.End;
            double a = l0s.SquaredDistanceTo(l1s);
            double b = l0s.SquaredDistanceTo(l1e);
            double c = l0e.SquaredDistanceTo(l1s);
            double d = l0e.SquaredDistanceTo(l1e);
            double temp = Math.Min(Math.Min(a, b), Math.Min(c, d));
            if (temp < tolerance.ValueSquared)
            {
                return null;
            }

            Point2D tmpStart;
            Point2D tmpEnd;
            // temp equals one of a to d exactly, so the equality tests identify the pair that
            // produced it. When two pairs tie, the first in the order a, b, c, d wins.
            if (temp == a)
            {
                tmpStart = l0s;
                tmpEnd = l1s;
            }
            else if (temp == b)
            {
                tmpStart = l0s;
                tmpEnd = l1e;
            }
            else if (temp == c)
            {
                tmpStart = l0e;
                tmpEnd = l1s;
            }
            else
            {
                tmpStart = l0e;
                tmpEnd = l1e;
            }
            return new Line2D(new LineSegment2D[] { new StraightSegment2D(tmpStart, tmpEnd) });
        }

        /// <summary>
        /// 3D counterpart of the 2D SmallestGap, with the same tolerance test and tie order.
        /// </summary>
        private Line3D SmallestGap(Line3D line0, Line3D line1, Tolerance tolerance)
        {
            Point3D l0s = line0.Start;
            Point3D l0e = line0.End;
            Point3D l1s = line1.Start;
            Point3D l1e = line1.End;
            double a = l0s.SquaredDistanceTo(l1s);
            double b = l0s.SquaredDistanceTo(l1e);
            double c = l0e.SquaredDistanceTo(l1s);
            double d = l0e.SquaredDistanceTo(l1e);
            double temp = Math.Min(Math.Min(a, b), Math.Min(c, d));
            if (temp < tolerance.ValueSquared)
            {
                return null;
            }

            Point3D tmpStart;
            Point3D tmpEnd;
            if (temp == a)
            {
                tmpStart = l0s;
                tmpEnd = l1s;
            }
            else if (temp == b)
            {
                tmpStart = l0s;
                tmpEnd = l1e;
            }
            else if (temp == c)
            {
                tmpStart = l0e;
                tmpEnd = l1s;
            }
            else
            {
                tmpStart = l0e;
                tmpEnd = l1e;
            }
            return new Line3D(new LineSegment3D[] { new StraightSegment3D(tmpStart, tmpEnd) });
        }

        /// <summary>
        /// Builds a cache key from the FIDs in order, each followed by a comma, so FIDs 5 and 7
        /// give "5,7,". Two collections share a key only when they list the same FIDs in the same
        /// order.
        /// </summary>
        private string GetFidString(List<long> fids)
        {
            StringBuilder result = new StringBuilder();
            foreach (long fid in fids)
            {
                result.Append(fid);
                result.Append(",");
            }
            return result.ToString();
        }

        /// <summary>
        /// Repositions a cross section after its segment moved, from data captured on the old
        /// segment. The target point is at the old abscissa on the new line. The cross section is
        /// rotated about the old closest point by the change in segment orientation, translated
        /// from that point to the target, and its document orientation is turned by the same angle.
        /// </summary>
        private void UpdateCrossSectionGeometry([NotNull] ISegment segment, [NotNull] CrossSection cs, [NotNull] CrossSectionInfo csInfo)
        {
            double abscissa = csInfo.Abscissa;
            Point closestPtOnSeg = csInfo.ClosestPtOnSeg;
            MathOrientation segOrientation = csInfo.SegOrientation;
            // Despite its name, csOffsetDistance holds the new line's length. When the line is not
            // longer than the old abscissa, its midpoint is used instead. Example: an abscissa of
            // 40 on a new line of length 30 gives the point at 15, while on a line of length 50 it
            // gives the point at 40.
            double csOffsetDistance = segment.Geometry.Length;
            Point movePoint;
            if (connection.DefaultDimension == 2)
            {
                Point2D tmp;
                var line2D = segment.Geometry.ToLine2D();
                if (csOffsetDistance <= abscissa)
                {
                    tmp = line2D.PointAt(csOffsetDistance / 2);
                }
                else
                {
                    tmp = line2D.PointAt(abscissa);
                }
                movePoint = GeomFactory.Default.BuildGeometry(tmp);
            }
            else
            {
                Point3D tmp;
                var line3D = segment.Geometry.ToLine3D();
                if (csOffsetDistance <= abscissa)
                {
                    tmp = line3D.PointAt(csOffsetDistance / 2);
                }
                else
                {
                    tmp = line3D.PointAt(abscissa);
                }
                movePoint = GeomFactory.Default.BuildGeometry(tmp);
            }
            // Translation and rotation use only the X and Y of the points, even on a 3D
            // connection.
            var csTranslationVector = new Vector2D(closestPtOnSeg.ToPoint2D(), movePoint.ToPoint2D());
            // The rotation is the new orientation at the target point minus the old orientation at
            // the closest point. For example, 30 minus 10 gives 20, which is added to the cross
            // section's current orientation.
            var csRotationAngle = (segment.GetOrientationAtPoint(movePoint)).Value -
                                  segOrientation.Value;
            var csOrientationAngle = (cs.DocumentOrientation.ToMathOrientation()).Value;
            var newCsOrientationAngle = new MathOrientation(csOrientationAngle + csRotationAngle, false);
            // Starts from the transformation built from the cross section's current geometry and
            // the old segment orientation. After rotating and then translating it, the image of
            // the origin (0,0) becomes the new cross-section point.
            var csAffineTransformation = GeometryTransformation.ToFeatureGeometry(cs.Geometry, segOrientation).AffineTransformation;
            csAffineTransformation.RotateBy(closestPtOnSeg.ToPoint2D(), csRotationAngle);
            csAffineTransformation.TranslateBy(csTranslationVector);
            var geometryTransformation = new GeometryTransformation(csAffineTransformation);
            cs.Geometry = geometryTransformation.Transform(new Point(0, 0));
            cs.DocumentOrientation = DocumentOrientation.FromMathOrientation(connection, newCsOrientationAngle);
            cs.Update();
        }
      
        public bool IsMoveInCrossSectionSuspended
        {
            get { return suspendMoveInCrossSection; }
        }

        /// <summary>
        /// Raises the flag and returns its previous value. The caller passes that value back to
        /// ResumeMoveInCrossSection, so a nested suspend/resume pair leaves an outer suspension in
        /// place.
        /// </summary>
        public bool SuspendMoveInCrossSection()
        {
            var retVal = suspendMoveInCrossSection;
            suspendMoveInCrossSection = true;
            return retVal;
        }

        /// <summary>
        /// A baseState of true means an outer caller still holds the suspension, so the flag stays
        /// raised.
        /// </summary>
        public void ResumeMoveInCrossSection(bool baseState)
        {
            if (baseState == false)
            {
                suspendMoveInCrossSection = false;
            }
        }

        /// <summary>
        /// First half of a cross-section duct move, called with the destination snappoint. It
        /// returns true without storing anything while moves are suspended, or when the cross
        /// section, segment, duct or source snappoint cannot be found. It rejects ducts that come
        /// from a cross-section template. Otherwise it stores one of four plans under the
        /// cross-section duct FID: free position, move within segments when neither snappoint is in
        /// a duct, move out of the source's duct, or move into the destination's duct.
        /// </summary>
        public bool PrepareMoveDuct( [NotNull] CrossSectionDuct csDuct, [CanBeNull] Snappoint desSpt, [CanBeNull] out string errorMsg)
        {
            if (csDuct == null)
            {
                throw new ArgumentNullException("csDuct");
            }

            errorMsg = string.Empty;

            // During a running move, nested prepares pass without storing a plan, so the matching
            // MoveDuct finds nothing and does nothing.
            if (IsMoveInCrossSectionSuspended)
            {
                return true;
            }

            var cs = csDuct.GetCrossSection();
            if (cs == null)
            {
                return true;
            }

            var seg = cs.GetSegment();
            if (seg == null)
            {
                return true;
            }

            var duct = csDuct.GetDuct();
            if (duct == null)
            {
                return true;
            }

            if (LogicalCrossSection.DoesDuctComeFromTemplate(duct))
            {
                errorMsg = Resources.CantMoveCsDuctFromCsTemplate;
                return false;
            }

            var srcSpt = csDuct.GetSnappoint();
            if (srcSpt == null)
            {
                return true;
            }

            // Dropping on no snappoint, or back on the same one, stores a free-position plan,
            // which MoveDuct turns into an offset on the existing placement row.
            if (desSpt == null || desSpt.FID == srcSpt.FID)
            {
                moveCsElementHelpers.Add(csDuct.FID, new MoveCsElementHelper(duct));
                return true;
            }

            // A cross-section duct cannot be dropped onto a snappoint that lies inside itself.
            if (desSpt.CrossSectionDuctFID == csDuct.FID)
            {
                errorMsg = Resources.CantMoveCsDuctToItsInternal;
                return false;
            }

            if (!CheckMoveBetweenSnappoints(srcSpt, desSpt, out errorMsg))
            {
                return false;
            }

            if (desSpt.CrossSectionDuctFID == null)
            {
                if (srcSpt.CrossSectionDuctFID == null)
                {
                    // Only when the duct runs over more than one segment is the user asked which
                    // segments take the new position; with a single segment the position applies
                    // directly.
                    var segsOrg = duct.GetSegments(false, true);
                    IEnumerable<ISegment> segs = segsOrg;
                    if (segsOrg.Count > 1)
                    {
                        var message = string.Format(Resources.SegmentUpdateMsgMoveDuct01, duct.FID,
                           desSpt.PositionNumber.Value);
                        segs = GetSegmentsToUpdate(segsOrg, seg, message);
                    }

                    if (!CheckMoveInSegments(segs, desSpt.PositionNumber.Value, out errorMsg))
                    {
                        return false;
                    }

                    // PositionNumber.Value is non-null here because CheckMoveBetweenSnappoints
                    // rejected null position numbers.
                    moveCsElementHelpers.Add(csDuct.FID, new MoveCsElementHelper(duct, segs, desSpt.PositionNumber.Value));
                }
                else
                {
                    // The source lies in a cross-section duct. The moved duct must be among that
                    // enclosing duct's inner ducts, and the target position must be free in all of
                    // the enclosing duct's segments, because MoveOutDuct places the duct in each
                    // of them.
                    var otherCsDuct = srcSpt.GetCrossSectionDuct();
                    if (otherCsDuct == null)
                    {
                        errorMsg = string.Format(Resources.exception_DataErrorCantFind01ReferredBy234, "EL_CS_DUCT",
                            srcSpt.CrossSectionDuctFID.Value, "FID_CS_DUCT", srcSpt.FeatureClass.Caption
                            , srcSpt.FID);
                        return false;
                    }
                    var otherDuct = otherCsDuct.GetDuct();
                    if (otherDuct == null)
                    {
                        errorMsg = string.Format(Resources.exception_DataErrorCantFind0AssociateWith12, "EL_DUCT",
                         otherCsDuct.FeatureClass.Caption, otherCsDuct.FID);
                        return false;
                    }
                    var innerDucts = otherDuct.GetInnerDucts(true);
                    if (!innerDucts.Contains(duct))
                    {
                        errorMsg = string.Format(Resources.exception_DataErrorCantFind0AssociateWith12, "EL_DUCT_DUCT",
                      duct.FeatureClass.Caption, duct.FID);
                        return false;
                    }
                    var segs = otherDuct.GetSegments(false, false);
                    if (!CheckMoveInSegments(segs, desSpt.PositionNumber.Value, out errorMsg))
                    {
                        return false;
                    }

                    moveCsElementHelpers.Add(csDuct.FID, new MoveCsElementHelper(duct, otherDuct, desSpt.PositionNumber.Value));
                }
            }
            else
            {
                // The destination lies in a cross-section duct, so the plan is to move into the
                // duct that owns it, subject to CheckMoveInDuct.
                var otherCsDuct = desSpt.GetCrossSectionDuct();
                if (otherCsDuct == null)
                {
                    errorMsg = string.Format(Resources.exception_DataErrorCantFind01ReferredBy234, "EL_CS_DUCT",
                        desSpt.CrossSectionDuctFID.Value, "FID_CS_DUCT", desSpt.FeatureClass.Caption
                        , srcSpt.FID);
                    return false;
                }

                var otherDuct = otherCsDuct.GetDuct();
                if (otherDuct == null)
                {
                    errorMsg = string.Format(Resources.exception_DataErrorCantFind0AssociateWith12, "EL_DUCT",
                        otherCsDuct.FeatureClass.Caption, otherCsDuct.FID);
                    return false;
                }

                if (!CheckMoveInDuct(duct, otherDuct, out errorMsg))
                {
                    return false;
                }

                moveCsElementHelpers.Add(csDuct.FID, new MoveCsElementHelper(duct, otherDuct));
            }

            return true;
        }

        /// <summary>
        /// Second half of the move: runs the plan stored by PrepareMoveDuct for this cross-section
        /// duct. With no stored plan it does nothing, and while moves are suspended it also does
        /// nothing but leaves the plan stored. The move flag is raised during execution so that
        /// features updated by the plan start no new prepare/move cycles. The finally block
        /// restores the flag and discards the plan, even when a step throws.
        /// </summary>
        public void MoveDuct([NotNull] CrossSectionDuct csDuct)
        {
            if (!moveCsElementHelpers.ContainsKey(csDuct.FID))
            {
                return;
            }

            if (IsMoveInCrossSectionSuspended)
            {
                return;
            }
            var baseSuspendMoveInCsState = SuspendMoveInCrossSection();
            try
            {
                var helper = moveCsElementHelpers[csDuct.FID];
                if (helper.Type == MoveCsElementHelper.MoveType.FreePosition)
                {
                    MoveToFreePosition(csDuct);
                }
                else if (helper.Type == MoveCsElementHelper.MoveType.MoveInSegments)
                {
                    MoveInSegments(helper.Duct, helper.Segments, helper.PositionNumber.Value);
                }
                else if (helper.Type == MoveCsElementHelper.MoveType.MoveOutDuct)
                {
                    MoveOutDuct(helper.Duct, helper.SrcDuct, helper.PositionNumber.Value);
                }
                else if (helper.Type == MoveCsElementHelper.MoveType.MoveInDuct)
                {
                    MoveInDuct(helper.Duct, helper.DesDuct);
                }
            }
            finally
            {
                ResumeMoveInCrossSection(baseSuspendMoveInCsState);
                moveCsElementHelpers.Remove(csDuct.FID);
            }
        }

        /// <summary>
        /// Conductor counterpart of PrepareMoveDuct, with the same early exits and the same four
        /// plans. It has no template check and no inside-itself test. When the source lies in a
        /// duct, the conductor must be among that duct's conductors.
        /// </summary>
        public bool PrepareMoveConductor([NotNull] CrossSectionConductor csConductor,
            [CanBeNull] Snappoint desSpt, [CanBeNull] out string errorMsg)
        {
            if (csConductor == null)
            {
                throw new ArgumentNullException("csConductor");
            }

            errorMsg = string.Empty;

            if (IsMoveInCrossSectionSuspended)
            {
                return true;
            }

            var cs = csConductor.GetCrossSection();
            if (cs == null)
            {
                return true;
            }

            var seg = cs.GetSegment();
            if (seg == null)
            {
                return true;
            }

            var conductor = csConductor.GetConductor();
            if (conductor == null)
            {
                return true;
            }

            var srcSpt = csConductor.GetSnappoint();
            if (srcSpt == null)
            {
                return true;
            }

            if (desSpt == null || desSpt.FID == srcSpt.FID)
            {
                moveCsElementHelpers.Add(csConductor.FID, new MoveCsElementHelper(conductor));
                return true;
            }

            if (!CheckMoveBetweenSnappoints(srcSpt, desSpt, out errorMsg))
            {
                return false;
            }

            if (desSpt.CrossSectionDuctFID == null)
            {
                if (srcSpt.CrossSectionDuctFID == null)
                {
                    var segsOrg = conductor.GetSegments(false, true);
                    IEnumerable<ISegment> segs = segsOrg;
                    if (segsOrg.Count > 1)
                    {
                        var message = string.Format(Resources.SegmentUpdateMsgMoveDuct01,
                            conductor.FID, desSpt.PositionNumber.Value);
                        segs = GetSegmentsToUpdate(segsOrg, seg, message);
                    }

                    if (!CheckMoveInSegments(segs, desSpt.PositionNumber.Value, out errorMsg))
                    {
                        return false;
                    }

                    moveCsElementHelpers.Add(csConductor.FID, new MoveCsElementHelper(conductor, segs, desSpt.PositionNumber.Value));
                }
                else
                {
                    var otherCsDuct = srcSpt.GetCrossSectionDuct();
                    if (otherCsDuct == null)
                    {
                        errorMsg = string.Format(Resources.exception_DataErrorCantFind01ReferredBy234, "EL_CS_DUCT",
                       srcSpt.CrossSectionDuctFID.Value, "FID_CS_DUCT", srcSpt.FeatureClass.Caption
                       , srcSpt.FID);
                        return false;
                    }
                    var otherDuct = otherCsDuct.GetDuct();
                    if (otherDuct == null)
                    {
                        errorMsg = string.Format(Resources.exception_DataErrorCantFind0AssociateWith12, "EL_DUCT",
                        otherCsDuct.FeatureClass.Caption, otherCsDuct.FID);
                        return false;
                    }
                    var innerDucts = otherDuct.GetConductors(true);
                    if (!innerDucts.Contains(conductor))
                    {
                        errorMsg = string.Format(Resources.exception_DataErrorCantFind0AssociateWith12, "EL_DUCT_CONDUCTOR",
                      conductor.FeatureClass.Caption, conductor.FID);
                        return false;
                    }
                    var segs = otherDuct.GetSegments(false, false);
                    if (!CheckMoveInSegments(segs, desSpt.PositionNumber.Value, out errorMsg))
                    {
                        return false;
                    }

                    moveCsElementHelpers.Add(csConductor.FID, new MoveCsElementHelper(conductor, otherDuct, desSpt.PositionNumber.Value));
                }
            }
            else
            {
                var otherCsDuct = desSpt.GetCrossSectionDuct();
                if (otherCsDuct == null)
                {
                    errorMsg = string.Format(Resources.exception_DataErrorCantFind01ReferredBy234, "EL_CS_DUCT",
                        desSpt.CrossSectionDuctFID.Value, "FID_CS_DUCT", desSpt.FeatureClass.Caption
                        , srcSpt.FID);
                    return false;
                }

                var otherDuct = otherCsDuct.GetDuct();
                if (otherDuct == null)
                {
                    errorMsg = string.Format(Resources.exception_DataErrorCantFind0AssociateWith12, "EL_DUCT",
                        otherCsDuct.FeatureClass.Caption, otherCsDuct.FID);
                    return false;
                }

                if (!CheckMoveInDuct(conductor, otherDuct, out errorMsg))
                {
                    return false;
                }

                moveCsElementHelpers.Add(csConductor.FID, new MoveCsElementHelper(conductor, otherDuct));
            }

            return true;
        }

        /// <summary>
        /// Same execution and cleanup pattern as MoveDuct, dispatching to the conductor overloads
        /// of the move methods.
        /// </summary>
        public void MoveConductor([NotNull] CrossSectionConductor csConductor)
        {
            if (!moveCsElementHelpers.ContainsKey(csConductor.FID))
            {
                return;
            }

            if (IsMoveInCrossSectionSuspended)
            {
                return;
            }
            var baseSuspendMoveInCsState = SuspendMoveInCrossSection();
            try
            {
                var helper = moveCsElementHelpers[csConductor.FID];
                if (helper.Type == MoveCsElementHelper.MoveType.FreePosition)
                {
                    MoveToFreePosition(csConductor);
                }
                else if (helper.Type == MoveCsElementHelper.MoveType.MoveInSegments)
                {
                    MoveInSegments(helper.Conductor, helper.Segments, helper.PositionNumber.Value);
                }
                else if (helper.Type == MoveCsElementHelper.MoveType.MoveOutDuct)
                {
                    MoveOutDuct(helper.Conductor, helper.SrcDuct, helper.PositionNumber.Value);
                }
                else if (helper.Type == MoveCsElementHelper.MoveType.MoveInDuct)
                {
                    MoveInDuct(helper.Conductor, helper.DesDuct);
                }
            }
            finally
            {
                ResumeMoveInCrossSection(baseSuspendMoveInCsState);
                moveCsElementHelpers.Remove(csConductor.FID);
            }
        }

        /// <summary>
        /// A snappoint move is allowed while moves are suspended, when the snappoint is not in a
        /// cross-section duct, or when that duct cannot be loaded. It is refused only when the
        /// snappoint's parent cross-section duct comes from a cross-section template.
        /// </summary>
        public bool CheckMoveSnappoint(Snappoint snappoint, out string errorMsg)
        {
            errorMsg = string.Empty;

            if (IsMoveInCrossSectionSuspended)
            {
                return true;
            }

            var csDuct = snappoint.GetCrossSectionDuct();
            if (csDuct == null)
            {
                return true;
            }

            var duct = csDuct.GetDuct();
            if (duct == null)
            {
                return true;
            }

            if (LogicalCrossSection.DoesDuctComeFromTemplate(duct))
            {
                errorMsg = Resources.CantMoveSnappointParentCsDuctFromCsTemplate;
                return false;
            }

            return true;
        }

        /// <summary>
        /// After a snappoint moves, repositions every cross-section duct and conductor attached to
        /// it. Each element keeps its stored horizontal and vertical offset, which ApplyOffset
        /// re-applies relative to the snappoint's new position and orientation. The move flag is
        /// raised throughout, so these updates do not trigger the prepare and move rules.
        /// </summary>
        public void MoveAccordingSnappoint([NotNull] Snappoint snappoint)
        {
            if (snappoint == null)
            {
                throw new ArgumentNullException("snappoint");
            }
            var baseSuspendMoveInCsState = SuspendMoveInCrossSection();
            try
            {
                var csDuctType = connection.FeatureClasses.Get("EL_CS_DUCT");
                var csConductorType = connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
                var types = new[] { csDuctType, csConductorType };
                string where = string.Format("{0}=:fidSnappoint",
                    "FID_SNAPPOINT");
                // The snappoint FID is bound as a parameter rather than formatted into the where
                // clause, and the same parameter object serves both feature class queries.
                var param = new DataParameter("fidSnappoint", DbDataType.Int64, snappoint.FID, System.Data.ParameterDirection.Input);
                foreach (var type in types)
                {
                    var features = type.GetFeatures(where, new[] { param });
                    foreach (var feature in features)
                    {
                        if (feature.FeatureClass.ID == csDuctType.ID)
                        {
                            var csDuct = new CrossSectionDuct(feature);
                            // Offsets stay zero when the element has neither a segment placement
                            // row nor a duct placement row.
                            double offsetHor = 0;
                            double offsetVer = 0;
                            if (csDuct.SegmentDuctFID != null)
                            {
                                var segmentDuct = csDuct.GetSegmentDuct();
                                segmentDuct.GetOffset(out offsetHor, out offsetVer);
                            }
                            else if (csDuct.DuctDuctFID != null)
                            {
                                var ductDuct = csDuct.GetDuctDuct();
                                ductDuct.GetOffset(out offsetHor, out offsetVer);
                            }

                            var csCrossSection = csDuct.GetCrossSection();
                            if (csCrossSection != null)
                            {
                                var isOrientationChanged = false;
                                // Orientation is compared against double.Epsilon, so any
                                // difference counts as a change. The duct is updated only when its
                                // orientation or geometry actually changed.
                                if (Math.Abs(csDuct.Orientation - snappoint.Orientation) > double.Epsilon)
                                {
                                    csDuct.Orientation = snappoint.Orientation;
                                    isOrientationChanged = true;
                                }

                                var originalGeom = csDuct.Geometry;
                                csCrossSection.ApplyOffset(csDuct, snappoint, new Vector2D(offsetHor, offsetVer));
                                if (!originalGeom.Equals(csDuct.Geometry) || isOrientationChanged)
                                {
                                    csDuct.Update();
                                }
                            }
                        }
                        else if (feature.FeatureClass.ID == csConductorType.ID)
                        {
                            var csConductor = new CrossSectionConductor(feature);
                            double offsetHor = 0;
                            double offsetVer = 0;
                            if (csConductor.SegmentConductorFID != null)
                            {
                                var segmentConductor = csConductor.GetSegmentConductor();
                                segmentConductor.GetOffset(out offsetHor, out offsetVer);
                            }
                            else if (csConductor.DuctConductorFID != null)
                            {
                                var ductConductor = csConductor.GetDuctConductor();
                                ductConductor.GetOffset(out offsetHor, out offsetVer);
                            }

                            var csCrossSection = csConductor.GetCrossSection();
                            if (csCrossSection != null)
                            {
                                // The old point is captured before ApplyOffset so it can be
                                // matched against the conductor's vertices below. Unlike the duct
                                // branch, the cross-section conductor is always updated.
                                var csConGeom = csConductor.Geometry;
                                csConductor.Orientation = snappoint.Orientation;
                                csCrossSection.ApplyOffset(csConductor, snappoint, new Vector2D(offsetHor, offsetVer));
                                csConductor.Update();

                                // Cross-section conductors with neither a pole conductor FID nor a
                                // tower conductor FID are finished here. For the others, the first
                                // vertex of the conductor line equal to the old point takes the
                                // new point's X, Y and Z, and the line is written back. If no
                                // vertex matches, the line is still reassigned and updated
                                // unchanged.
                                if (csConductor.PoleConductorFID == null && csConductor.TowerConductorFID == null)
                                {
                                    continue;
                                }
                                else
                                {
                                    var conductor = csConductor.GetConductor();
                                    if (conductor != null)
                                    {
                                        var conductorLS = conductor.Geometry;
                                        if (conductorLS != null)
                                        {
                                            foreach (var innerSpt in conductorLS)
                                            {
                                                if (innerSpt.Equals(csConGeom))
                                                {
                                                    var csSpt = csConductor.Geometry;
                                                    innerSpt.X = csSpt.X;
                                                    innerSpt.Y = csSpt.Y;
                                                    innerSpt.Z = csSpt.Z;
                                                    break;
                                                }
                                            }
                                            conductor.Geometry = conductorLS;
                                            conductor.Update();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                ResumeMoveInCrossSection(baseSuspendMoveInCsState);
            }
        }

        /// <summary>
        /// First half of a segment move, given the moved segment and its previous state; a segment
        /// without a logical cross section passes. The move is refused when update rights are
        /// missing on the cross sections, conductors or ducts, checked on the first of each. It is
        /// also refused when discontinuity is validated but not allowed and an element would run
        /// over non-consecutive segments. On success it saves the conductors, the ducts and the
        /// old-geometry data of each cross section for MoveAccordingSegment.
        /// </summary>
        public bool CheckMoveSegment([NotNull] ISegment newSegment, [NotNull] ISegment oldSegment)
        {
            if (newSegment.LogicalCrossSection == null)
            {
                return true;
            }

            var helper = ElectricHelper.GetInstance(connection);
            var crossSections = newSegment.GetLogicalCrossSection().CrossSections;
            if (crossSections.Count > 0 && !crossSections[0].IsDatabaseOperationAllowed(PrivilegeType.Update))
            {
                helper.ShowMessageToUser(Resources.exception_CannotMoveCrossSectionsInsufficientPrivileges, false);
                return false;
            }
            // Cross-section data is captured only when the old geometry is valid; otherwise the
            // list stays empty and MoveAccordingSegment repositions no cross section.
            var csInfos = new List<KeyValuePair<CrossSection, CrossSectionInfo>>(crossSections.Count);
            if (oldSegment.Geometry != null && oldSegment.Geometry.ValidateGeometry(oldSegment.Tolerance))
            {
                foreach (CrossSection cs in crossSections)
                {
                    var closestPtOnSeg = oldSegment.GetClosestPoint(cs.Geometry);
                    var segOrientation = oldSegment.GetOrientationAtPoint(closestPtOnSeg);
                    double abscissa = GetAbscissa(oldSegment, closestPtOnSeg);
                    var csInfo = new CrossSectionInfo
                    {
                        Abscissa = abscissa,
                        SegOrientation = segOrientation,
                        ClosestPtOnSeg = closestPtOnSeg
                    };
                    csInfos.Add(new KeyValuePair<CrossSection, CrossSectionInfo>(cs, csInfo));
                }
            }

            var conductors = newSegment.GetConductors(false);
            if (conductors.Count > 0)
            {
                if (!conductors[0].IsDatabaseOperationAllowed(PrivilegeType.Update))
                {
                    helper.ShowMessageToUser(string.Format(Resources.exception_CannotMoveConductorsInsufficientPrivileges, conductors[0].GeomFeatureClass.Name), false);
                    return false;
                }

                if ((bool)ValidateDiscontinuous && !(bool)AllowDiscontinuous)
                {
                    foreach (IConductor conductor in conductors)
                    {
                        var segs = conductor.GetSegments(false, false);
                        // Remove and then Add make the list hold the newSegment instance instead
                        // of the one GetSegments returned, before Sort and the Consecutive test
                        // run.
                        segs.Remove(newSegment);
                        segs.Add(newSegment);
                        segs.Sort();
                        if (!segs.Consecutive)
                        {
                            helper.ShowMessageToUser(Resources.exception_CannotMoveSegmentDiscontinuousConductors, false);
                            return false;
                        }
                    }
                }
            }

            var ducts = newSegment.GetDucts(false);
            if (ducts.Count > 0)
            {
                if (!ducts[0].IsDatabaseOperationAllowed(PrivilegeType.Update))
                {
                    helper.ShowMessageToUser(string.Format(Resources.exception_CannotMoveDuctsInsufficientPrivileges, ducts[0].GeomFeatureClass.Name), false);
                    return false;
                }

                if ((bool)ValidateDiscontinuous && !(bool)AllowDiscontinuous)
                {
                    foreach (IDuct duct in ducts)
                    {
                        var segs = duct.GetSegments(true);
                        segs.Remove(newSegment);
                        segs.Add(newSegment);
                        segs.Sort();
                        if (!segs.Consecutive)
                        {
                            helper.ShowMessageToUser(Resources.exception_CannotMoveSegmentDiscontinuousDucts, false);
                            return false;
                        }
                    }
                }
            }

            // Replaces any earlier saved data, so only the last checked segment move is kept.
            moveSegmentHelper.SaveData(conductors, ducts, csInfos);
            return true;
        }

        /// <summary>
        /// Second half of a segment move, using data saved by CheckMoveSegment. It rebuilds the
        /// line of each saved conductor and duct from its current segments, repositions the saved
        /// cross sections along the moved segment, and then clears the data. Lines are rebuilt only
        /// for consecutive runs, unless discontinuous runs are allowed, in which case gaps are
        /// bridged. Identical segment lists share one joined line through the dictionary keyed by
        /// FID string.
        /// </summary>
        public void MoveAccordingSegment([NotNull] ISegment segment)
        {
            if (!moveSegmentHelper.HasData())
            {
                return;
            }

            var line = segment.Geometry;
            if (line == null || !line.ValidateGeometry(segment.Tolerance))
            {
                // An invalid geometry throws before anything is changed, and the saved data stays
                // in place.
                throw new InvalidFeatureGeometryException(segment.Feature);
            }

            Tolerance tolerance = Tolerance.CreateFromSDOTolerance(segment.FeatureClass.Tolerance);
            Dictionary<string, LineString> dicFidLineString = new Dictionary<string, LineString>();

            var electricHelper = ElectricHelper.GetInstance(connection);
            bool keepVertexOnLine = electricHelper.GeneralAdminSettings.KeepVertexOnLine;
            // The second Settings argument is the inverse of the KeepVertexOnLine admin setting.
            Autodesk.Map.IM.PlaneGeometry.Settings planeGeometrySettings = new Autodesk.Map.IM.PlaneGeometry.Settings(tolerance, !keepVertexOnLine);

            if (moveSegmentHelper.Conductors != null)
            {
                foreach (IConductor conductor in moveSegmentHelper.Conductors)
                {
                    var segments = conductor.GetSegments(true, false);
                    if (segments.Consecutive || (bool)AllowDiscontinuous)
                    {
                        var fids = GetFidString(segments.GetFIDs());
                        LineString cashedLineString;
                        // A duct and the conductors it carries over the same segments produce the
                        // same key, so their line is joined once and then reused.
                        if (dicFidLineString.ContainsKey(fids))
                        {
                            cashedLineString = dicFidLineString[fids];
                        }
                        else
                        {
                            if (segments.Consecutive)
                            {
                                cashedLineString = JoinLineStrings(segments, planeGeometrySettings);
                            }
                            else
                            {
                                cashedLineString = JoinLineStringsWithGaps(segments, planeGeometrySettings);
                            }
                            dicFidLineString.Add(fids, cashedLineString);
                        }
                        conductor.Geometry = cashedLineString;
                        conductor.Update();
                    }
                }
            }

            if (moveSegmentHelper.Ducts != null)
            {
                foreach (IDuct duct in moveSegmentHelper.Ducts)
                {
                    var segments = duct.GetSegments(true);
                    if (segments.Consecutive || (bool)AllowDiscontinuous)
                    {
                        var fids = GetFidString(segments.GetFIDs());
                        LineString cashedLineString;
                        if (dicFidLineString.ContainsKey(fids))
                        {
                            cashedLineString = dicFidLineString[fids];
                        }
                        else
                        {
                            if (segments.Consecutive)
                            {
                                cashedLineString = JoinLineStrings(segments, planeGeometrySettings);
                            }
                            else
                            {
                                cashedLineString = JoinLineStringsWithGaps(segments, planeGeometrySettings);
                            }
                            dicFidLineString.Add(fids, cashedLineString);
                        }
                        duct.Geometry = cashedLineString;
                        duct.Update();
                    }
                }
            }

            if (moveSegmentHelper.CrossSections != null)
            {
                foreach (var pair in moveSegmentHelper.CrossSections)
                {
                    UpdateCrossSectionGeometry(segment, pair.Key, pair.Value);
                }
            }

            // Cleared only at the end of a successful run, so if a step throws, the saved data
            // remains.
            moveSegmentHelper.ClearData();
        }

        public bool IsDeleteSegmentSuspended
        {
            get { return suspendDeleteSegmentFeatureRule; }
        }

        /// <summary>
        /// Same nesting pattern as SuspendMoveInCrossSection, applied to the segment delete rules.
        /// </summary>
        public bool SuspendDeleteSegment()
        {
            var retVal = suspendDeleteSegmentFeatureRule;
            suspendDeleteSegmentFeatureRule = true;
            return retVal;
        }

        public void ResumeDeleteSegment(bool baseState)
        {
            if (baseState == false)
            {
                suspendDeleteSegmentFeatureRule = false;
            }
        }

        /// <summary>
        /// Allows deleting a segment only when every conductor and duct on it runs on that segment
        /// alone. The first one that runs through more than one segment blocks the delete and is
        /// named in the message. Everything passes while segment delete rules are suspended.
        /// </summary>
        public bool CheckDeleteSegment([NotNull] ISegment segment, out string errorMsg)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("segment");
            }

            errorMsg = string.Empty;

            if (IsDeleteSegmentSuspended)
            {
                return true;
            }

            var conductors = segment.GetConductors(false);
            foreach (IConductor conductor in conductors)
            {
                if (conductor.GetSegments(false, false).Count > 1)
                {
                    errorMsg = string.Format(Resources.CanntDeleteSegment01GoingThroughSeveralSegments,
                        conductor.FeatureClass.Caption, conductor.FID);
                    return false;
                }
            }

            var ducts = segment.GetDucts(false);
            foreach (IDuct duct in ducts)
            {
                if (duct.GetSegments(false).Count > 1)
                {
                    errorMsg = string.Format(Resources.CanntDeleteSegment01GoingThroughSeveralSegments,
                        duct.FeatureClass.Caption, duct.FID);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Before a segment is deleted, captures its ducts, conductors and cross sections so that
        /// DeleteSegmentRelatedData can remove them afterwards. Any earlier entry for the FID is
        /// dropped first. A segment without a logical cross section leaves no entry, so the later
        /// delete step does nothing for it.
        /// </summary>
        public void SaveSegmentRelatedData([NotNull] ISegment segment)
        {
            if (IsDeleteSegmentSuspended)
            {
                return;
            }

            if (deleteSegmentHelpers.ContainsKey(segment.FID))
            {
                deleteSegmentHelpers.Remove(segment.FID);
            }

            if (segment.LogicalCrossSection == null)
            {
                return;
            }

            var helper = new DeleteSegmentHelper();
            helper.SaveData(segment.GetDucts(false),
              segment.GetConductors(false),
              segment.GetLogicalCrossSection().CrossSections);
            deleteSegmentHelpers.Add(segment.FID, helper);
        }

        /// <summary>
        /// Deletes the cross sections, conductors and ducts saved for the segment, with the duct
        /// and conductor delete rules suspended so those rules return early for these deletions.
        /// Conductors and ducts are bulk-deleted through the first item's feature class. The
        /// finally block removes the entry even when nothing was saved or a delete throws.
        /// </summary>
        public void DeleteSegmentRelatedData(long fidSegment)
        {
            if (IsDeleteSegmentSuspended)
            {
                return;
            }

            bool baseSuspendDeleteDuctState = SuspendDeleteDuct();
            bool baseSuspendDeleteConductorState = SuspendDeleteConductor();
            try
            {
                DeleteSegmentHelper helper;
                if (!deleteSegmentHelpers.TryGetValue(fidSegment, out helper))
                {
                    return;
                }

                foreach (CrossSection cs in helper.CrossSections)
                {
                    cs.Delete(true);
                }

                if (helper.Conductors != null && helper.Conductors.Count > 0)
                {
                    helper.Conductors[0].FeatureClass.DeleteFeatures(helper.Conductors.GetFIDs());
                }

                if (helper.Ducts != null && helper.Ducts.Count > 0)
                {
                    helper.Ducts[0].FeatureClass.DeleteFeatures(helper.Ducts.GetFIDs());
                }
            }
            finally
            {
                ResumeDeleteDuct(baseSuspendDeleteDuctState);
                ResumeDeleteConductor(baseSuspendDeleteConductorState);
                deleteSegmentHelpers.Remove(fidSegment);
            }
        }

        public bool IsDeleteDuctSuspended
        {
            get { return suspendDeleteDuctFeatureRule; }
        }

        /// <summary>
        /// Same nesting pattern as SuspendMoveInCrossSection, applied to the duct delete rules.
        /// </summary>
        public bool SuspendDeleteDuct()
        {
            var retVal = suspendDeleteDuctFeatureRule;
            suspendDeleteDuctFeatureRule = true;
            return retVal;
        }

        public void ResumeDeleteDuct(bool baseState)
        {
            if (baseState == false)
            {
                suspendDeleteDuctFeatureRule = false;
            }
        }

        /// <summary>
        /// Refuses to delete a duct that comes from a cross-section template. Otherwise the delete
        /// is allowed only if the duct's contents can be moved out, as checked by
        /// CheckMoveDuctInnerElementsOut.
        /// </summary>
        public bool CheckDeleteDuct([NotNull] IDuct duct, [CanBeNull] out string errorMsg)
        {
            if (duct == null)
            {
                throw new ArgumentNullException("duct");
            }

            errorMsg = string.Empty;
            if (IsDeleteDuctSuspended)
            {
                return true;
            }

            if (LogicalCrossSection.DoesDuctComeFromTemplate(duct))
            {
                errorMsg = Resources.CanntDeleteDuctFromCsTemplate;
                return false;
            }

            return CheckMoveDuctInnerElementsOut(duct, out errorMsg);
        }

        /// <summary>
        /// Once the duct is gone its inner ducts and conductors need their own positions, so every
        /// segment of the duct must have at least as many unassigned positions as the duct has
        /// duct-duct and duct-conductor rows. Example: 2 inner ducts and 1 conductor need 3
        /// positions, so a segment with only 2 free positions blocks the delete. An empty duct
        /// passes at once.
        /// </summary>
        private static bool CheckMoveDuctInnerElementsOut([NotNull] IDuct duct, [CanBeNull] out string errorMsg)
        {
            if (duct == null)
            {
                throw new ArgumentNullException("duct");
            }

            errorMsg = string.Empty;
            var innerConductors = duct.GetDuctConductors();
            var innerDucts = duct.GetDuctDucts();
            int count = innerDucts.Count + innerConductors.Count;
            if (count == 0)
            {
                return true;
            }

            var segments = duct.GetSegments(false, false);
            foreach (ISegment segment in segments)
            {
                if (segment.GetLogicalCrossSection().GetUnassignedPositionNumbers(true).Length < count)
                {
                    errorMsg = string.Format(Resources.CantDeleteDuctNotEnoughUnassignedSnappoints,
                        segment.FID);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Captures, before deletion, the duct's segments, its inner ducts and conductors, and the
        /// feature groups of its cross-section ducts. Any earlier entry for the same FID is
        /// replaced.
        /// </summary>
        public void SaveDuctRelatedData([NotNull] IDuct duct)
        {
            if (duct == null)
            {
                throw new ArgumentNullException("duct");
            }

            if (IsDeleteDuctSuspended)
            {
                return;
            }

            var csDucts = duct.GetCrossSectionDucts();
            var featureGroups = new List<FeatureGroup>(csDucts.Count);
            if (csDucts.Count > 0)
            {
                foreach (CrossSectionDuct csDuct in csDucts)
                {
                    if (csDuct.FeatureGroup != null)
                    {
                        featureGroups.Add(csDuct.FeatureGroup);
                    }
                }
            }

            var helper = new DeleteDuctHelper();
            helper.SaveData(duct.GetSegments(false, false),
                duct.GetInnerDucts(true), duct.GetConductors(true), featureGroups);
            if (deleteDuctHelpers.ContainsKey(duct.FID))
            {
                deleteDuctHelpers.Remove(duct.FID);
            }
            deleteDuctHelpers.Add(duct.FID, helper);
        }

        /// <summary>
        /// After a duct is deleted, removes its saved feature groups from the connection's list and
        /// moves its former contents onto its segments. Each inner duct still in the database gets
        /// MoveTo onto the segments, and its conductors and nested ducts take its new geometry.
        /// Saved conductors that lie in no other duct are moved the same way. Finally the segments'
        /// cross sections are refreshed and the entry is removed.
        /// </summary>
        public void DeleteDuctRelatedData(long fidDuct)
        {
            if (IsDeleteDuctSuspended)
            {
                return;
            }

            DeleteDuctHelper helper;
            if (!deleteDuctHelpers.TryGetValue(fidDuct, out helper))
            {
                return;
            }

            var featureGroupList = connection.GetFeatureGroupList();
            if (helper.FeatureGroupList != null)
            {
                foreach (var item in helper.FeatureGroupList)
                {
                    featureGroupList.Remove(item);
                }
            }

            // With no saved segments there is nowhere to move the contents, so only the feature
            // groups are removed.
            if (helper.Segments == null)
            {
                deleteDuctHelpers.Remove(fidDuct);
                return;
            }

            var fcGeomConductor = Conductor.GetGeometryFeatureClass(connection);
            var fcDuct = connection.FeatureClasses.Get("EL_DUCT");
            // This SelectMany is lazy. MoveTo and the conductor updates inside it run only when
            // fcDuct.UpdateFeatures enumerates the sequence, so moving that call, or enumerating
            // the sequence twice, changes when or how often they run.
            var ducts = helper.Ducts.OfType<IDuct>().SelectMany(duct =>
            {
                if (!duct.IsInDatabase())
                {
                    return Enumerable.Empty<Feature>();
                }

                // Geometry is cleared only for ducts that have a geometry feature, before MoveTo
                // rebuilds the duct on the saved segments.
                if (duct.GeomFeature != null)
                {
                    duct.Geometry = null;
                }
                duct.MoveTo(helper.Segments);
                var conductLines = duct.GetConductors(false).OfType<IConductor>().Select(conductor =>
                {
                    conductor.Geometry = duct.Geometry;
                    return conductor.GeomFeature;
                });
                fcGeomConductor.UpdateFeatures(conductLines, true);
                var featureMerge = duct.GetInnerDucts(false).OfType<IDuct>().Select(innerDuct =>
                {
                    innerDuct.Geometry = duct.Geometry;
                    return innerDuct.GeomFeature;
                }).Concat(new[] { duct.GeomFeature });
                return featureMerge;
            }).Where(f => f != null);
            fcDuct.UpdateFeatures(ducts, true);

            // Also lazy: the filter and MoveTo run only when fcGeomConductor.UpdateFeatures
            // enumerates the sequence.
            var conductors = helper.Conductors.OfType<IConductor>().Select(conductor =>
            {
                if (!conductor.IsInDatabase() || !conductor.HasGeometry)
                {
                    return null;
                }

                // A conductor that still lies in a duct with any other FID is skipped and keeps
                // its geometry.
                foreach (var item in conductor.GetDucts())
                {
                    if (item.FID != fidDuct)
                    {
                        return null;
                    }
                }

                conductor.Geometry = null;
                conductor.MoveTo(helper.Segments);
                return conductor.GeomFeature;
            }).Where(c => c != null); 
            fcGeomConductor.UpdateFeatures(conductors, true);
            foreach (ISegment segment in helper.Segments)
            {
                segment.GetLogicalCrossSection().RefreshCrossSections(true);
            }
            deleteDuctHelpers.Remove(fidDuct);
        }

        public bool IsDeleteConductorSuspended
        {
            get { return suspendDeleteConductorFeatureRule; }
        }

        /// <summary>
        /// Same nesting pattern as SuspendMoveInCrossSection, applied to the conductor delete
        /// rules.
        /// </summary>
        public bool SuspendDeleteConductor()
        {
            var retVal = suspendDeleteConductorFeatureRule;
            suspendDeleteConductorFeatureRule = true;
            return retVal;
        }

        public void ResumeDeleteConductor(bool baseState)
        {
            if (baseState == false)
            {
                suspendDeleteConductorFeatureRule = false;
            }
        }

        /// <summary>
        /// Saves the conductor and its segments, replacing any earlier entry, so that the segments'
        /// cross sections can be refreshed once the conductor is deleted.
        /// </summary>
        public void SaveConductorRelatedData([NotNull] IConductor conductor)
        {
            if (conductor == null)
            {
                throw new ArgumentNullException("conductor");
            }

            if (IsDeleteConductorSuspended)
            {
                return;
            }

            var helper = new DeleteConductorHelper();
            helper.SaveData(conductor, conductor.GetSegments(false));
            if (deleteConductorHelpers.ContainsKey(conductor.FID))
            {
                deleteConductorHelpers.Remove(conductor.FID);
            }
            deleteConductorHelpers.Add(conductor.FID, helper);
        }

        /// <summary>
        /// Refreshes the cross sections of each saved segment and drops the entry; nothing else is
        /// deleted here.
        /// </summary>
        public void DeleteConductorRelatedData(long fidConductor)
        {
            if (IsDeleteConductorSuspended)
            {
                return;
            }

            DeleteConductorHelper helper;
            if (!deleteConductorHelpers.TryGetValue(fidConductor, out helper))
            {
                return;
            }

            if (helper.Segments != null && helper.Segments.Count > 0)
            {
                foreach (ISegment segment in helper.Segments)
                {
                    segment.GetLogicalCrossSection().RefreshCrossSections(true);
                }
            }
            deleteConductorHelpers.Remove(fidConductor);
        }

        /// <summary>
        /// Captures the structure's internal electric features and internal decoration before the
        /// structure is deleted, replacing any earlier entry for the same FID.
        /// </summary>
        public void SaveStructurePointRelatedData(StructuralNode structure)
        {
            if (deleteStructureHelpers.ContainsKey(structure.FID))
            {
                deleteStructureHelpers.Remove(structure.FID);
            }
            var elements = structure.GetInternalElectricFeatures();
            var strDeco = structure.GetInternalStructureDecoration();
            var helper = new DeleteStructurePointHelper(elements, strDeco);
            deleteStructureHelpers.Add(structure.FID, helper);
        }

        /// <summary>
        /// Deletes the saved internal features and decoration, and closes every open
        /// structure-internal document showing this structure; documents are left open when the
        /// running product is Product.Svy. Clears the active-structure user tag if it points at
        /// this structure, and removes the entry.
        /// </summary>
        public void DeleteStucturePointRelatedData(long structureFid)
        {
            if (!deleteStructureHelpers.ContainsKey(structureFid))
            {
                return;
            }

            // Read once at entry; when a transaction exists, documents are closed from its
            // Disposed event rather than immediately.
            CommonTransaction commonTransaction = connection.CommonConnection.Transaction;
            var features = deleteStructureHelpers[structureFid].InternalFeatureItems;
            foreach (var feature in features)
            {
                feature.Delete();
            }

            var deco = deleteStructureHelpers[structureFid].InternalDecoration;
            if (deco != null)
            {
                deco.Delete();
            }
            if (ProductInfo.CurrentlyRunning != Product.Svy)
            {
                foreach (var document in StructuralNode.GetStructureInternalDocuments(connection))
                {
                    if (document.Structure.FID == structureFid)
                    {
                        if (commonTransaction != null)
                        {
                            commonTransaction.Disposed += delegate { document.Close(true); };
                        }
                        else
                        {
                            document.Close(true);
                        }
                    }
                }
            }

            IStructuralNode actStructure;
            if (connection.UserTags.TryGetValue(StructuralNode.ActiveStructureUserTagKey, out actStructure))
            {
                if (actStructure.FID == structureFid)
                {
                    connection.UserTags.Remove(StructuralNode.ActiveStructureUserTagKey);
                }
            }
            deleteStructureHelpers.Remove(structureFid);
        }

        /// <summary>
        /// Adds the cross-section ducts of every duct nested at any depth inside duct, but not
        /// duct's own, walking the duct-duct rows depth-first.
        /// </summary>
        private void GetInnerCsDuctsRecursively(IDuct duct, FeatureItemCollection<CrossSectionDuct> returnValue)
        {
            var ducts = duct.GetDuctDucts();
            foreach (DuctDuct tmpDuct in ducts)
            {
                var childDuct = tmpDuct.GetDuct();
                var csDucts = childDuct.GetCrossSectionDucts();
                foreach (CrossSectionDuct csDuct in csDucts)
                {
                    returnValue.Add(csDuct);
                }
                GetInnerCsDuctsRecursively(childDuct, returnValue);
            }
        }

        /// <summary>
        /// Adds the cross-section conductors of conductors held by duct and by every nested duct,
        /// recursing through the duct-duct rows.
        /// </summary>
        private void GetInnerCsConductorRecursively(IDuct duct, FeatureItemCollection<CrossSectionConductor> returnValue)
        {
            var cons = duct.GetDuctConductors();
            foreach (DuctConductor con in cons)
            {
                var csCons = con.GetCsConductors();
                foreach (CrossSectionConductor csCon in csCons)
                {
                    returnValue.Add(csCon);
                }
            }
            var ducts = duct.GetDuctDucts();
            foreach (DuctDuct tmpDuct in ducts)
            {
                var childDuct = tmpDuct.GetDuct();
                GetInnerCsConductorRecursively(childDuct, returnValue);
            }
        }

        /// <summary>
        /// If csDuct belongs to a feature group in the template plug-in's list, deletes that
        /// group's other features and removes the group, while csDuct itself stays. The members are
        /// collected first as FID and class-ID pairs, then the group is removed, then each feature
        /// is deleted through its own feature class.
        /// </summary>
        private void DeleteExistingFeatureGroup(CrossSectionDuct csDuct, Autodesk.Map.IM.Templates.DocumentPlugIn templatePlugin)
        {
            var group = (templatePlugin.FeatureGroupList)
                    .GetFeatureGroupOfFeature(csDuct.FID, csDuct.FeatureClass.ID);
            if (group != null)
            {
                var toBeDeleted = new List<KeyValuePair<long, long>>(group.Features.Count);
                foreach (var feature in group.Features)
                {
                    if (feature.FeatureFid != csDuct.FID)
                    {
                        toBeDeleted.Add(new KeyValuePair<long, long>(feature.FeatureFid, feature.FeatureClassId));
                    }
                }

                (templatePlugin.FeatureGroupList).Remove(group);
                foreach (var item in toBeDeleted)
                {
                    var fc = connection.FeatureClasses.Get(item.Value);
                    fc.DeleteFeature(item.Key);
                }
            }
        }

        /// <summary>
        /// Delegates to DuctTemplateHelper and adds no checks of its own.
        /// </summary>
        public bool CheckCompatibleTemplate([NotNull] IDuct duct, Autodesk.Map.IM.Data.Doc.Templates.Template ductTemplate, out string errorMsg)
        {
            return DuctTemplateHelper.CheckCompatibleTemplate(duct, ductTemplate, out errorMsg);
        }

        /// <summary>
        /// Applies ductTemplate to every cross-section duct of duct. If duct already has a
        /// template, the earlier instance is torn down first. All cross-section ducts and
        /// conductors nested inside it are deleted with the delete rules suspended, and the feature
        /// groups of duct's own cross-section ducts lose their other members. A null ductTemplate
        /// therefore only removes the old content.
        /// </summary>
        public void InstanitateDuctTemplate(IDuct duct, Autodesk.Map.IM.Data.Doc.Templates.Template ductTemplate)
        {
            if (duct == null)
            {
                throw new ArgumentNullException("duct");
            }
            // Collected before the teardown. Duct's own cross-section ducts are not deleted, only
            // re-instantiated.
            var csDucts = duct.GetCrossSectionDucts();
            if (duct.Template != null)
            {
                var csDucts2 = new FeatureItemCollection<CrossSectionDuct>(connection);
                GetInnerCsDuctsRecursively(duct, csDucts2);
                var csConductors2 = new FeatureItemCollection<CrossSectionConductor>(connection);
                GetInnerCsConductorRecursively(duct, csConductors2);

                var baseSuspendDeleteDuctState = SuspendDeleteDuct();
                var baseSuspendDeleteConductorState = SuspendDeleteConductor();
                try
                {
                    var csDuctFc = connection.FeatureClasses.Get("EL_CS_DUCT");
                    csDuctFc.DeleteFeatures(csDucts2.GetFIDs());
                    var csConductorFc = connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
                    csConductorFc.DeleteFeatures(csConductors2.GetFIDs());
                    var plugin = connection.GetTemplatePlugIn();
                    foreach (CrossSectionDuct csDuct in csDucts)
                    {
                        DeleteExistingFeatureGroup(csDuct, plugin);
                    }
                }
                finally
                {
                    ResumeDeleteDuct(baseSuspendDeleteDuctState);
                    ResumeDeleteConductor(baseSuspendDeleteConductorState);
                }
            }
            if (ductTemplate != null)
            {
                foreach (CrossSectionDuct csDuct in csDucts)
                {
                    csDuct.InstantiateTemplate(ductTemplate);
                    csDuct.InitSubItems();
                }
            }
        }

        /// <summary>
        /// Creates the ducts that a segment's cross-section template calls for. At an occupied
        /// position, the existing duct's FID_TEMPLATE is set to the template's value when it
        /// differs. At a free position, a new EL_DUCT is inserted and placed there by a new
        /// segment-duct row. Only newly created duct features are returned, and an empty template
        /// list returns an empty list.
        /// </summary>
        private ICollection<Feature> CreateDuctFromTemplate(ISegment segment)
        {
            var csDuctInfos = segment.GetLogicalCrossSection().Templatehelper.GetCsDuctInfo();
            var resultList = new List<Feature>(csDuctInfos.Count);
            if (csDuctInfos.Count == 0)
            {
                return resultList;
            }

            var ductFc = connection.FeatureClasses.Get("EL_DUCT");
            var ductTmplFc = connection.FeatureClasses.Get("EL_DUCT_MODEL");
            foreach (var info in csDuctInfos)
            {
                // info.Key is used as the position number and info.Value as the optional FID of an
                // EL_DUCT_MODEL feature, whose FID_TEMPLATE is copied.
                long? fidTemplate = null;
                if (info.Value != null)
                {
                    var csDuctTmpl = ductTmplFc.GetFeature(info.Value.Value);
                    if (csDuctTmpl != null)
                    {
                        var attr = csDuctTmpl.Attributes.Get("FID_TEMPLATE");
                        fidTemplate = attr.ValueLong;
                    }
                }

                if (segment.GetLogicalCrossSection().IsPositionNumberOccupied(info.Key))
                {
                    var ductAtPos = segment.GetLogicalCrossSection().GetDuctOnPositionNumber(info.Key);
                    if (ductAtPos != null)
                    {
                        var ductTmplFid = ductAtPos.Feature.Attributes.Get("FID_TEMPLATE");
                        // The existing duct is updated only when the template supplies a value and
                        // that value differs; a null template value leaves the duct as it is.
                        if (fidTemplate != null && ductTmplFid.ValueLong != fidTemplate.Value)
                        {
                            ductAtPos.Feature.Attributes.Get("FID_TEMPLATE").Value = fidTemplate;
                            ductAtPos.Update();
                        }
                    }
                }
                else
                {
                    var newDuct = ductFc.CreateFeature();
                    if (info.Value != null && fidTemplate != null)
                    {
                        newDuct.Attributes.Get("FID_TEMPLATE").Value = fidTemplate.Value;
                    }

                    ductFc.InsertFeature(ref newDuct);
                    resultList.Add(newDuct);
                    var segDuct = FeatureItem.CreateNew<SegmentDuct>(connection, "EL_SEGMENT_DUCT");
                    segDuct.PositionNumber = info.Key;
                    segDuct.SegmentFID = segment.FID;
                    segDuct.DuctFID = newDuct.FID;
                    segDuct.Insert();
                }
            }
            return resultList;
        }

        /// <summary>
        /// Returns true only when the segment's template changed and the new one can be applied.
        /// Equal template IDs, including none on both sides, return false with a null message,
        /// meaning there is nothing to do. A new template requires the new segment to be valid, and
        /// the old segment must be compatible with the new template according to CsTemplateHelper.
        /// </summary>
        internal bool CheckCreateSegmentCrossSection(ISegment newSegment, ISegment oldSegment, out string errorMsg)
        {
            var oldTemplateId = oldSegment.Template == null ? (long?)null : oldSegment.Template.ID;
            var newTemplateId = newSegment.Template == null ? (long?)null : newSegment.Template.ID;
            if (oldTemplateId == newTemplateId)
            {
                errorMsg = null;
                return false;
            }

            if (newTemplateId != null)
            {
                if (!newSegment.IsValid(true, out errorMsg))
                {
                    return false;
                }
            }

            // Also reached when the template is removed, in which case newSegment.Template is
            // null.
            var isCompatible = CsTemplateHelper.CheckCompatibleTemplate(oldSegment, newSegment.Template, out errorMsg);
            if (isCompatible == false)
            {
                return false;
            }

            return true;
        }

        public void SaveCreateSegmentCrossSectionData(ISegment segment)
        {
            segmentsToCreateCrossSection.Put(segment.FID);
        }

        /// <summary>
        /// Rebuilds a segment's cross sections for its current template; invalid geometry throws.
        /// Without a template, all cross sections are deleted and null is returned. With a
        /// template, missing template ducts are created first. Each existing cross section is then
        /// recreated at the same place, orientation and scale, and its legend and origin labels are
        /// moved over. When there were none and autoPlace is set, a default cross section is
        /// created instead.
        /// </summary>
        public ICollection<Feature> CreateSegmentCrossSection(ISegment segment, bool autoPlace, bool autoPlaceConfirm, double autoPlaceThreshold, double crossSectionOffset,
            bool autoMirror, double scaleFactor, bool considerSegment, bool onRightSide)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("segment");
            }

            if (segment.Geometry == null || !segment.Geometry.ValidateGeometry(segment.Tolerance))
            {
                throw new InvalidFeatureGeometryException(segment.Feature);
            }

            var csList = segment.GetCrossSections();
            if (segment.Template == null)
            {
                foreach (CrossSection cs in csList)
                {
                    cs.Delete(true);
                }
                return null;
            }

            var csDuctFeatures = CreateDuctFromTemplate(segment);
            if (csList.Count > 0)
            {
                foreach (CrossSection cs in csList)
                {
                    var geom = cs.Geometry;
                    // A cross section without its own scale falls back to scaleFactor.
                    var scale = cs.Scale ?? scaleFactor;
                    // With a legend, the new cross section goes at the legend end farther from the
                    // segment. Example: start 2 and end 8 from the segment keeps the end, while
                    // start 8 and end 2 switches to the start.
                    if (cs.CsLegend != null)
                    {
                        geom = cs.CsLegend.End;
                        var sPoint = segment.GetClosestPoint(cs.CsLegend.Start);
                        var sDist = sPoint.Distance2D(cs.CsLegend.Start);

                        var ePoint = segment.GetClosestPoint(cs.CsLegend.End);
                        var eDist = ePoint.Distance2D(cs.CsLegend.End);
                        if (eDist < sDist)
                        {
                            geom = cs.CsLegend.Start;
                        }
                    }
                    var orientation = cs.DocumentOrientation.ToMathOrientation();
                    // An orientation stored on the cross section's feature group overrides the
                    // cross section's own, and is converted with the connection's angle unit.
                    if (cs.FeatureGroup != null)
                        orientation = new DocumentOrientation(cs.FeatureGroup.Orientation.Value, connection.GetUnit(MeasuringUnitType.Angle)).ToMathOrientation();
                    var newCs = segment.GetLogicalCrossSection().CreateNewCrossSection(geom, orientation, autoMirror, scale, considerSegment);
                    if (cs.CsLegend != null)
                    {
                        cs.CsLegend.CrossSectionFID = newCs.FID;
                        cs.CsLegend.Update();
                    }

                    // Origin labels generated with the new cross section are captured before the
                    // old labels are re-pointed to it.
                    var tmpOriginLabel = newCs.GetCsOriginLabels();

                    List<Feature> removeCsOriginLabels = new List<Feature>();
                    FeatureItemCollection<CrossSectionLabel> coLabels = cs.GetCsOriginLabels();
                    if (coLabels.Count > 0)
                    {
                        foreach (CrossSectionLabel coLabel in coLabels)
                        {
                            coLabel.CrossSectionFID = newCs.FID;
                            if (cs.Geometry != null && coLabel.Geometry != null && newCs.Geometry != null)
                            {
                                // Each old label keeps its offset from the cross-section point.
                                // Example: old cross section at (100,100), label at (105,98) and
                                // new cross section at (200,50) give the label (205,48).
                                var diffV = new Vector2D(cs.Geometry.ToPoint2D(), coLabel.Geometry.ToPoint2D());
                                var diffP2D = new Point2D(newCs.Geometry.ToPoint2D(), diffV);
                                coLabel.Geometry = diffP2D.ToPoint();
                            }
                        }
                        coLabels[0].FeatureClass.UpdateFeatures(coLabels.GetFeatures(), true);
                    }
                    cs.Delete(true);
                    // Generated labels that match a re-pointed old label under
                    // CrossSectionLabelComparer are deleted, so only the moved old label remains
                    // for each match.
                    removeCsOriginLabels.AddRange(tmpOriginLabel.GetFeatures().Intersect(coLabels.GetFeatures(), new CrossSectionLabelComparer()));
                    if (removeCsOriginLabels.Count != 0 && cs.FeatureClass.LabelFeatureClass != null)
                    {
                        cs.FeatureClass.LabelFeatureClass.DeleteFeatures(removeCsOriginLabels.ToFeatureList().FIDs);
                    }
                }
            }
            else if (autoPlace)
            {
                var confirmAutoPlace = true;
                // Confirmation is asked only when it is enabled and the segment is shorter than
                // autoPlaceThreshold; declining skips the default cross section.
                if (autoPlaceConfirm && segment.Geometry.Length < autoPlaceThreshold)
                {
                    var eHelper = ElectricHelper.GetInstance(connection);
                    confirmAutoPlace = eHelper.ShowConfirmMessageBox(Resources.CrossSectionAutoPlaceConfirmMessage);
                }
                if (confirmAutoPlace)
                {
                    var cs = segment.GetLogicalCrossSection().CreateDefaultCrossSection(autoMirror, scaleFactor, crossSectionOffset, onRightSide);
                    cs.UpdateCSLegend(false);
                }
            }

            return csDuctFeatures;
        }

        /// <summary>
        /// Move plan stored by the Prepare methods, with read-only properties set in the
        /// constructor. Each public constructor fixes the type: segments and a position for
        /// MoveInSegments, a source duct and a position for MoveOutDuct, a destination duct for
        /// MoveInDuct, and nothing for FreePosition. Duct overloads set Duct and leave Conductor
        /// null, and conductor overloads do the reverse.
        /// </summary>
        private class MoveCsElementHelper
        {
            public enum MoveType
            {
                MoveInSegments = 1,
                MoveOutDuct = 2,
                MoveInDuct = 3,
                FreePosition = 4
            }

            public IDuct Duct { get; private set; }

            public IConductor Conductor { get; private set; }

            public MoveType Type { get; private set; }

            public IEnumerable<ISegment> Segments { get; private set; }

            public IDuct SrcDuct { get; private set; }

            public IDuct DesDuct { get; private set; }

            /// <summary>
            /// Nullable because MoveInDuct and FreePosition plans carry no position; the Move
            /// methods read .Value only for the two types that set it.
            /// </summary>
            public long? PositionNumber { get; private set; }

            private MoveCsElementHelper([NotNull] IDuct duct, [NotNull] MoveType type,
                [CanBeNull] IEnumerable<ISegment> segments, [CanBeNull] IDuct srcDuct,
                [CanBeNull] IDuct desDust, [CanBeNull] long? positionNumber)
            {
                Duct = duct;
                Type = type;
                Segments = segments;
                SrcDuct = srcDuct;
                DesDuct = desDust;
                PositionNumber = positionNumber;
            }

            public MoveCsElementHelper([NotNull] IDuct duct, [NotNull] IEnumerable<ISegment> segments, [NotNull] long? positionNumber)
                : this(duct, MoveType.MoveInSegments, segments, null, null, positionNumber)
            {
            }

            public MoveCsElementHelper([NotNull] IDuct duct, [NotNull] IDuct srcDuct, [NotNull] long? positionNumber)
                : this(duct, MoveType.MoveOutDuct, null, srcDuct, null, positionNumber)
            {
            }

            public MoveCsElementHelper([NotNull] IDuct duct, [NotNull] IDuct desDuct)
                : this(duct, MoveType.MoveInDuct, null, null, desDuct, null)
            {
            }

            public MoveCsElementHelper([NotNull] IDuct duct)
                : this(duct, MoveType.FreePosition, null, null, null, null)
            {
            }

            private MoveCsElementHelper([NotNull] IConductor conductor, [NotNull] MoveType type,
                [CanBeNull] IEnumerable<ISegment> segments, [CanBeNull] IDuct srcDuct,
                [CanBeNull] IDuct desDust, [CanBeNull] long? positionNumber)
            {
                Conductor = conductor;
                Type = type;
                Segments = segments;
                SrcDuct = srcDuct;
                DesDuct = desDust;
                PositionNumber = positionNumber;
            }

            public MoveCsElementHelper([NotNull] IConductor conductor, [NotNull] IEnumerable<ISegment> segments, [NotNull] long? positionNumber)
                : this(conductor, MoveType.MoveInSegments, segments, null, null, positionNumber)
            {
            }

            public MoveCsElementHelper([NotNull] IConductor conductor, [NotNull] IDuct srcDuct, [NotNull] long? positionNumber)
                : this(conductor, MoveType.MoveOutDuct, null, srcDuct, null, positionNumber)
            {
            }

            public MoveCsElementHelper([NotNull] IConductor conductor, [NotNull] IDuct desDuct)
                : this(conductor, MoveType.MoveInDuct, null, null, desDuct, null)
            {
            }

            public MoveCsElementHelper([NotNull] IConductor conductor)
                : this(conductor, MoveType.FreePosition, null, null, null, null)
            {
            }
        }

        /// <summary>
        /// Data for the one pending segment move. HasData is true while any of the three lists is
        /// set, and ClearData resets all three.
        /// </summary>
        private class MoveSegmentHelper
        {
            public FeatureItemCollection<IConductor> Conductors { get; private set; }

            public FeatureItemCollection<IDuct> Ducts { get; private set; }

            public List<KeyValuePair<CrossSection, CrossSectionInfo>> CrossSections { get; private set; }

            public void SaveData(FeatureItemCollection<IConductor> conductors, FeatureItemCollection<IDuct> ducts,
                List<KeyValuePair<CrossSection, CrossSectionInfo>> crossSections)
            {
                Conductors = conductors;
                Ducts = ducts;
                CrossSections = crossSections;
            }

            public void ClearData()
            {
                Conductors = null;
                Ducts = null;
                CrossSections = null;
            }

            public bool HasData()
            {
                return Conductors != null || Ducts != null || CrossSections != null;
            }
        }

        /// <summary>
        /// Features captured before a segment delete. The helper is never cleared; its whole entry
        /// is dropped from the dictionary instead.
        /// </summary>
        private class DeleteSegmentHelper
        {
            public FeatureItemCollection<IDuct> Ducts { get; private set; }

            public FeatureItemCollection<IConductor> Conductors { get; private set; }

            public FeatureItemCollection<CrossSection> CrossSections { get; private set; }

            public void SaveData(FeatureItemCollection<IDuct> ducts,
                FeatureItemCollection<IConductor> conductors, FeatureItemCollection<CrossSection> crossSections)
            {
                Ducts = ducts;
                Conductors = conductors;
                CrossSections = crossSections;
            }
        }

        private class DeleteDuctHelper
        {
            public LineStringFeatureItemCollection<ISegment> Segments { get; private set; }

            public FeatureItemCollection<IConductor> Conductors { get; private set; }

            public FeatureItemCollection<IDuct> Ducts { get; private set; }

            public List<FeatureGroup> FeatureGroupList { get; set; }

            public void SaveData(LineStringFeatureItemCollection<ISegment> segments,
                FeatureItemCollection<IDuct> ducts, FeatureItemCollection<IConductor> conductors, List<FeatureGroup> featureGroupList)
            {
                if (segments != null)
                {
                    // The segments are sorted in place before being stored; DeleteDuctRelatedData
                    // later passes this sorted collection to MoveTo.
                    segments.Sort();
                }
                Segments = segments;
                Ducts = ducts;
                Conductors = conductors;
                FeatureGroupList = featureGroupList;
            }

            public void ClearData()
            {
                Segments = null;
                Ducts = null;
                Conductors = null;
                FeatureGroupList = null;
            }
        }

        private class DeleteConductorHelper
        {
            public IConductor Conductor { get; private set; }

            public FeatureItemCollection<ISegment> Segments { get; private set; }

            public void SaveData(IConductor conductor, FeatureItemCollection<ISegment> segments)
            {
                Conductor = conductor;
                Segments = segments;
            }

            public void ClearData()
            {
                Conductor = null;
                Segments = null;
            }
        }

        /// <summary>
        /// Internal features and decoration of a structure, captured at construction for deletion
        /// after the structure itself is removed.
        /// </summary>
        private class DeleteStructurePointHelper
        {
            public ICollection<IStructureInternalFeatureItem> InternalFeatureItems { get; private set; }

            public StructureDecoration InternalDecoration { get; private set; }

            public DeleteStructurePointHelper(ICollection<IStructureInternalFeatureItem> items, StructureDecoration strDeco)
            {
                InternalFeatureItems = items;
                InternalDecoration = strDeco;
            }
        }

        /// <summary>
        /// Values measured on the old segment geometry for one cross section: its abscissa, the
        /// segment orientation there and the closest point, all consumed by
        /// UpdateCrossSectionGeometry.
        /// </summary>
        private struct CrossSectionInfo
        {
            public double Abscissa;
            public MathOrientation SegOrientation;
            public Point ClosestPtOnSeg;
        }
    }
}
