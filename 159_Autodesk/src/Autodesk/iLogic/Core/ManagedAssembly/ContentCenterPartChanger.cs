/*
 * Brings an existing Content Center part in line with its table row. It generates a temporary part
 * from the row, opens it and copies whatever differs into the target document. Property values are
 * always copied. Feature and iMate suppression, work-feature visibility, and thread and
 * tapped-hole data are copied only for a changed row or changed custom values including booleans,
 * and only when the family has string or boolean columns outside the iProperties. Items are
 * matched by name, or by identifier for iMates, and items the target lacks are skipped. Mismatched
 * thread or tap kinds throw.
 */
using System;
using System.IO;
using static Autodesk.iLogic.Core.ForRuleCode.ContentCenterProvider;
using Autodesk.iLogic.Core.Resources;
using Inventor;
using iLogic;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    /// <summary>
    /// For now, this class expects that selector parameters have 
    /// the TableName as the visible name, and don't have units.
    /// </summary>
    internal class ContentCenterPartChanger
    {
        /// <summary>
        /// The status decides how much is synchronized. Every status gets the property copy, but
        /// only DifferentRow and DifferentCustomValuesIncludingBoolean also reach the feature-level
        /// copy. Exceptions from the copy steps reach the caller after the cleanup in the finally
        /// block.
        /// </summary>
        internal static void ChangePart(Document doc, CCComparisonStatus status, CCData ccData, NameValueMap customNamesAndValues, InventorServer server)
        {
            // First create a temporary part with the information in the spreadsheet
            string tempFile = Path.Combine(Path.GetTempPath(), "ContentCenter_" + Guid.NewGuid() + ".ipt");
            
            ContentCenterPartOperations.GenerateFile(ccData, tempFile, true, customNamesAndValues);
            
            Document tempDoc = null;

            try
            {
                // Assigned inside the try so the finally block can tell whether opening succeeded;
                // if Open throws, tempDoc stays null and only the file is deleted.
                tempDoc = server.Documents.Open(tempFile, false);

                // Copy the values over from the temp part to our part
                CopyValues(tempDoc, doc, ccData);

                if (status == CCComparisonStatus.DifferentRow || status == CCComparisonStatus.DifferentCustomValuesIncludingBoolean)
                    EnsureOtherThings(tempDoc, doc, ccData);
            }
            finally 
            {
                // The reference is released before the file is deleted, and both steps run even
                // when copying throws.
                if (tempDoc != null)
                    tempDoc.ReleaseReference();

                // Delete file
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Copy values from the given row to the given document
        /// </summary>
        internal static void CopyValues(Document sourceDoc, Document destDoc, CCData ccData)
        {
            ContentTableRow row = ccData.m_Row;

            // First the easy one, custom iProperties
            foreach (ContentTableColumn column in ccData.m_Family.TableColumns)
            {
                // Only columns flagged as iProperties are copied value by value. Non-iProperty
                // string columns and boolean columns instead decide, in OtherChangesMayBeRequired,
                // whether the feature-level copy runs.
                if (column.IsInvProperty)
                    ContentCenterPartOperations.CopyValueBetweenDocuments(sourceDoc, destDoc, column);
            }

            // Then the custom Content Center properties
            CopyCCPropertySet(sourceDoc, destDoc);
        }

        /// <summary>
        /// Walks the source's Content Center property set, looked up by the same GUID in both
        /// documents. A destination property is overwritten only when the string form of its value
        /// differs, and properties the destination lacks are not created.
        /// </summary>
        private static void CopyCCPropertySet(Document sourceDoc, Document destDoc)
        {
            PropertySet sourceSet = sourceDoc.PropertySets[ContentCenterPartOperations.CCPropSetGuid];
            PropertySet destSet = destDoc.PropertySets[ContentCenterPartOperations.CCPropSetGuid];

            foreach (Property sourceProperty in sourceSet)
            {
                Property destProperty = null;
                
                try
                {
                    // The indexer throws for an unknown name; the throw is swallowed, so that
                    // property is simply skipped.
                    destProperty = destSet[sourceProperty.Name];
                }
                catch
                {
                    // Do nothing
                }

                // Values are compared through ToString, so two values that print the same count as
                // equal and nothing is written.
                if (destProperty != null && destProperty.Value.ToString() != sourceProperty.Value.ToString())
                {
                    // The expression is written before the value, and only when the source has
                    // one; a null expression leaves the destination's expression as it is.
                    if (sourceProperty.Expression != null)
                        destProperty.Expression = sourceProperty.Expression;
                    destProperty.Value = sourceProperty.Value;
                }
            }
        }

        /// <summary>
        /// Copies features and such that is not exposed via custom iProperties
        /// </summary>
        private static void EnsureOtherThings(Document sourceDoc, Document destDoc, CCData ccData)
        {
            // A family with no non-iProperty string columns and no boolean columns returns here,
            // and no feature is touched.
            if (!OtherChangesMayBeRequired(ccData))
                return;

            // Both documents are treated as part documents from here on. The five copy steps run
            // in this order, so a throw from the thread step stops the hole step, while changes
            // already made by earlier steps remain.
            PartComponentDefinition sourceDef = (sourceDoc as PartDocument).ComponentDefinition;
            PartComponentDefinition destDef = (destDoc as PartDocument).ComponentDefinition;

            CopyFeatureSuppression(sourceDef, destDef);
            CopyiMateSuppression(sourceDef, destDef);
            CopyWorkFeatureVisibility(sourceDef, destDef);
            CopyThreadInfo(sourceDef, destDef);
            CopyHoleThreadInfo(sourceDef, destDef);
        }

        /// <summary>
        /// Features are matched by name through the destination's Features indexer. A missing name
        /// throws inside the try and leaves destFeature null, and suppression is written only when
        /// it differs.
        /// </summary>
        private static void CopyFeatureSuppression(PartComponentDefinition sourceDef, PartComponentDefinition destDef)
        {
            foreach (PartFeature sourceFeature in sourceDef.Features)
            {
                PartFeature destFeature = null;
                try
                {
                    destFeature = destDef.Features[sourceFeature.Name];
                }
                catch { }

                if (destFeature != null && sourceFeature.Suppressed != destFeature.Suppressed)
                    destFeature.Suppressed = sourceFeature.Suppressed;
            }
        }

        /// <summary>
        /// iMates are matched by Identifier, scanning the destination's definitions in order and
        /// taking the first match, so each source iMate costs one pass over the destination list.
        /// </summary>
        private static void CopyiMateSuppression(PartComponentDefinition sourceDef, PartComponentDefinition destDef)
        {
            foreach (iMateDefinition sourceDefinition in sourceDef.iMateDefinitions)
            {
                iMateDefinition destDefinition = null;

                foreach (iMateDefinition candidate in destDef.iMateDefinitions)
                {
                    if (candidate.Identifier == sourceDefinition.Identifier)
                    {
                        destDefinition = candidate;
                        break;
                    }
                }

                if (destDefinition != null && sourceDefinition.Suppressed != destDefinition.Suppressed)
                    destDefinition.Suppressed = sourceDefinition.Suppressed;
            }
        }

        /// <summary>
        /// Work planes, axes and points are handled in three separate passes, each matching by name
        /// and writing Visible only when it differs.
        /// </summary>
        private static void CopyWorkFeatureVisibility(PartComponentDefinition sourceDef, PartComponentDefinition destDef)
        {
            foreach (WorkPlane sourceWorkPlane in sourceDef.WorkPlanes)
            {
                WorkPlane destWorkPlane = null;

                try
                {
                    destWorkPlane = destDef.WorkPlanes[sourceWorkPlane.Name];
                }
                catch { }

                if (destWorkPlane != null && destWorkPlane.Visible != sourceWorkPlane.Visible)
                    destWorkPlane.Visible = sourceWorkPlane.Visible; 
            }

            foreach (WorkAxis sourceWorkAxis in sourceDef.WorkAxes)
            {
                WorkAxis destWorkAxis = null;

                try
                {
                    destWorkAxis = destDef.WorkAxes[sourceWorkAxis.Name];
                }
                catch { }

                if (destWorkAxis != null && destWorkAxis.Visible != sourceWorkAxis.Visible)
                    destWorkAxis.Visible = sourceWorkAxis.Visible;
            }

            foreach (WorkPoint sourceWorkPoint in sourceDef.WorkPoints)
            {
                WorkPoint destWorkPoint = null;

                try
                {
                    destWorkPoint = destDef.WorkPoints[sourceWorkPoint.Name];
                }
                catch { }

                if (destWorkPoint != null && destWorkPoint.Visible != sourceWorkPoint.Visible)
                    destWorkPoint.Visible = sourceWorkPoint.Visible;
            }
        }

        /// <summary>
        /// Each source thread feature is paired by name with a destination feature, and unmatched
        /// features are skipped. A pair whose info types differ aborts the whole change with an
        /// InvalidOperationException naming the feature and the document.
        /// </summary>
        private static void CopyThreadInfo(PartComponentDefinition sourceDef, PartComponentDefinition destDef)
        {
            foreach (ThreadFeature sourceFeature in sourceDef.Features.ThreadFeatures)
            {
                ThreadFeature destFeature = null;

                try
                {
                    destFeature = destDef.Features.ThreadFeatures[sourceFeature.Name];
                }
                catch
                {
                    // Do nothing
                }

                if (destFeature != null)
                {
                    ThreadInfo sourceInfo = sourceFeature.ThreadInfo;
                    ThreadInfoTypeEnum sourceInfoType = sourceFeature.ThreadInfoType;

                    ThreadInfo destInfo = destFeature.ThreadInfo;
                    ThreadInfoTypeEnum destInfoType = destFeature.ThreadInfoType;

                    if (sourceInfoType != destInfoType)
                        throw new InvalidOperationException(String.Format(ExceptionMsgs.ThreadTypeDoesNotMatch, destFeature.Name, CadDocUtil.DisplayNameExt(destDef.Document as Document)));

                    // Any info type other than standard thread info is handled as tapered.
                    if (sourceInfoType == ThreadInfoTypeEnum.kStandardThreadInfo)
                    {
                        EnsureEqualThreadInfo(sourceInfo as StandardThreadInfo, destFeature, destInfo as StandardThreadInfo, destDef.Features.ThreadFeatures);
                    }
                    else
                    {
                        EnsureEqualThreadInfo(sourceInfo as TaperedThreadInfo, destFeature, destInfo as TaperedThreadInfo, destDef.Features.ThreadFeatures);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the destination's standard thread info from the source when any compared
        /// attribute differs; when all of them match, the feature is left untouched. The
        /// replacement is created through the destination's ThreadFeatures collection and then
        /// assigned.
        /// </summary>
        private static void EnsureEqualThreadInfo(StandardThreadInfo sourceInfo, 
                                                  ThreadFeature destFeature, 
                                                  StandardThreadInfo destInfo,
                                                  ThreadFeatures threadFeatures)
        {
            if (sourceInfo.ThreadType != destInfo.ThreadType ||
                sourceInfo.ThreadDesignation != destInfo.ThreadDesignation ||
                sourceInfo.RightHanded != destInfo.RightHanded || 
                sourceInfo.Internal != destInfo.Internal ||
                sourceInfo.Metric != destInfo.Metric ||
                sourceInfo.Class != destInfo.Class)
            {
                StandardThreadInfo newInfo = threadFeatures.CreateStandardThreadInfo(sourceInfo.Internal, 
                                                                                     sourceInfo.RightHanded, 
                                                                                     sourceInfo.ThreadType, 
                                                                                     sourceInfo.ThreadDesignation, 
                                                                                     sourceInfo.Class);
                destFeature.ThreadInfo = newInfo as ThreadInfo;
            }
        }

        /// <summary>
        /// Follows the same pattern as the standard overload, but Class is not compared. The
        /// replacement is built from the internal flag, handedness, thread type and designation.
        /// </summary>
        private static void EnsureEqualThreadInfo(TaperedThreadInfo sourceInfo, 
                                                  ThreadFeature destFeature, 
                                                  TaperedThreadInfo destInfo,
                                                  ThreadFeatures threadFeatures)
        {
            if (sourceInfo.ThreadType != destInfo.ThreadType ||
                sourceInfo.ThreadDesignation != destInfo.ThreadDesignation ||
                sourceInfo.RightHanded != destInfo.RightHanded ||
                sourceInfo.Internal != destInfo.Internal ||
                sourceInfo.Metric != destInfo.Metric)
            {
                TaperedThreadInfo newInfo = threadFeatures.CreateTaperedThreadInfo(sourceInfo.Internal,
                                                                                   sourceInfo.RightHanded,
                                                                                   sourceInfo.ThreadType,
                                                                                   sourceInfo.ThreadDesignation);
                destFeature.ThreadInfo = newInfo as ThreadInfo;
            }
        }

        /// <summary>
        /// Hole features are paired by name, like thread features. A tapped-state mismatch within a
        /// matched pair throws, and untapped pairs need nothing further.
        /// </summary>
        private static void CopyHoleThreadInfo(PartComponentDefinition sourceDef, PartComponentDefinition destDef)
        {
            foreach (HoleFeature sourceFeature in sourceDef.Features.HoleFeatures)
            {
                HoleFeature destFeature = null;

                try
                {
                    destFeature = destDef.Features.HoleFeatures[sourceFeature.Name];
                }
                catch
                {
                    // Do nothing
                }

                if (destFeature != null)
                {
                    if (sourceFeature.Tapped != destFeature.Tapped)
                        throw new InvalidOperationException(String.Format(ExceptionMsgs.HoleTappedStateDoesNotMatch, destFeature.Name, CadDocUtil.DisplayNameExt(destDef.Document as Document)));

                    if (sourceFeature.Tapped == true)
                    {
                        // TapInfo is read as dynamic and its Type cast to ObjectTypeEnum to tell
                        // hole tap info from tapered thread info; any other type is left
                        // unchanged.
                        dynamic sourceInfo = sourceFeature.TapInfo;
                        ObjectTypeEnum sourceInfoType = (ObjectTypeEnum)sourceInfo.Type;

                        dynamic destInfo = destFeature.TapInfo;
                        ObjectTypeEnum destInfoType = (ObjectTypeEnum)destInfo.Type;

                        if (sourceInfoType != destInfoType)
                            throw new InvalidOperationException(String.Format(ExceptionMsgs.HoleThreadTypeDoesNotMatch, destFeature.Name, CadDocUtil.DisplayNameExt(destDef.Document as Document)));

                        // Hole tap info goes to the comparison that also checks tap depth and
                        // class.
                        if (sourceInfoType == ObjectTypeEnum.kHoleTapInfoObject) // HoleTapInfo
                        {
                            EnsureEqualHoleTapInfo(sourceInfo as HoleTapInfo, destFeature, destInfo as HoleTapInfo, destDef.Features.HoleFeatures);
                        }
                        else if (sourceInfoType == ObjectTypeEnum.kTaperedThreadInfoObject)
                        {
                            EnsureEqualTaperedThreadInfo(sourceInfo as TaperedThreadInfo, destFeature, destInfo as TaperedThreadInfo, destDef.Features.HoleFeatures);
                        }
                    }
                }
            }
        }

        private static void EnsureEqualHoleTapInfo(HoleTapInfo sourceInfo,
                                                   HoleFeature destFeature,
                                                   HoleTapInfo destInfo,
                                                   HoleFeatures holeFeatures)
        {
            // Depth is compared by expression only when the tap is not full depth; a full-depth
            // tap contributes null. Example: a source with expression "10 mm" that is not full
            // depth, against a full-depth destination, gives "10 mm" against null. A new tap info
            // with FullTapDepth false and depth "10 mm" is then assigned.
            string sourceDepth = null; 
            if (sourceInfo.FullTapDepth == false)
                sourceDepth = sourceInfo.ThreadDepth.Expression;

            string destDepth = null;
            if (destInfo.FullTapDepth == false)
                    destDepth = destInfo.ThreadDepth.Expression;

            if (sourceInfo.ThreadType != destInfo.ThreadType ||
                sourceInfo.ThreadDesignation != destInfo.ThreadDesignation ||
                sourceInfo.RightHanded != destInfo.RightHanded ||
                sourceInfo.Internal != destInfo.Internal ||
                sourceInfo.Metric != destInfo.Metric ||
                sourceInfo.FullTapDepth != destInfo.FullTapDepth ||
                sourceDepth != destDepth ||
                sourceInfo.Class != destInfo.Class)
            {
                HoleTapInfo newInfo = holeFeatures.CreateTapInfo(sourceInfo.RightHanded,
                                                                 sourceInfo.ThreadType,
                                                                 sourceInfo.ThreadDesignation,
                                                                 sourceInfo.Class,
                                                                 sourceInfo.FullTapDepth,
                                                                 sourceDepth);
                destFeature.TapInfo = newInfo;
            }
        }

        /// <summary>
        /// Mirrors the tapered thread overload, but creates the replacement through
        /// CreateTaperedTapInfo from handedness, thread type and designation, then assigns it as
        /// the hole's TapInfo.
        /// </summary>
        private static void EnsureEqualTaperedThreadInfo(TaperedThreadInfo sourceInfo,
                                                         HoleFeature destFeature,
                                                         TaperedThreadInfo destInfo,
                                                         HoleFeatures holeFeatures)
        {
            if (sourceInfo.ThreadType != destInfo.ThreadType ||
                sourceInfo.ThreadDesignation != destInfo.ThreadDesignation ||
                sourceInfo.RightHanded != destInfo.RightHanded ||
                sourceInfo.Internal != destInfo.Internal ||
                sourceInfo.Metric != destInfo.Metric)
            {
                TaperedThreadInfo newInfo = holeFeatures.CreateTaperedTapInfo(sourceInfo.RightHanded,
                                                                              sourceInfo.ThreadType,
                                                                              sourceInfo.ThreadDesignation);
                destFeature.TapInfo = newInfo;
            }
        }

        /// <summary>
        /// Gets a value indicating whether other changes that may be required exist in the given row,
        /// e.g. suppressed features and recalculations of thread features
        /// </summary>
        private static bool OtherChangesMayBeRequired(CCData ccData)
        {
            ContentTableRow row = ccData.m_Row;

            // Returns true at the first column that is either a non-iProperty string column or a
            // boolean column of any kind. Only column metadata is inspected, never the row's
            // values, so a family with no such columns, or with no columns at all, yields false.
            foreach (ContentTableColumn column in ccData.m_Family.TableColumns)
            {
                // You can't ask column.GetValueString(row) here because this method
                // will crash if a module is suppressed.
                if (!column.IsInvProperty && column.DataType == PartitionColumnDataTypeEnum.kStringDataType)
                    return true;

                if (column.DataType == PartitionColumnDataTypeEnum.kBooleanDataType)
                    return true;
            }

            return false;
        }
    }
}
