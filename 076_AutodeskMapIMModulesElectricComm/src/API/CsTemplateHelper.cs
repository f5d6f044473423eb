/*
 * Extends the generic template helper with rules for cross-section templates. The asymmetry flag
 * is read once from the template's single EL_CS_ORIGIN feature. That flag decides how assigned
 * position numbers map to snap point order. The helper also validates a template, maps duct
 * positions to duct model FIDs, and, through the static CheckCompatibleTemplate, decides whether a
 * segment's existing ducts and conductors fit a candidate template before it is switched. Both
 * lazy properties are cached per instance and never reset, so a new helper is needed if the
 * template changes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// This class provide additional APIs for CS template.
    /// </summary>
    public class CsTemplateHelper : TemplateHelper
    {
        /// <summary>
        /// The is asymmetric
        /// </summary>
        private bool? isAsymmetric;

        /// <summary>
        /// The position number to order map
        /// </summary>
        private Dictionary<long, long> positionNumberToOrderMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="CsTemplateHelper"/> class.
        /// </summary>
        /// <param name="template">The template, mast not null.</param>
        /// <param name="connection">The connection, mast not null.</param>
        public CsTemplateHelper([NotNull] Template template, [NotNull] TBConnection connection)
            : base(template, connection)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsTemplateHelper"/> class.
        /// </summary>
        /// <param name="fidTemplate">The template fid.</param>
        /// <param name="connection">The connection.</param>
        public CsTemplateHelper(long fidTemplate, [NotNull] TBConnection connection)
            : base(fidTemplate, connection)
        {
        }

        /// <summary>
        /// Gets a value indicating if is asymmetric.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is asymmetric; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="InvalidCrossSectionTemplateException"></exception>
        public bool IsAsymmetric
        {
            // Computed once, then served from the nullable field; if the origin count is wrong,
            // the exception leaves the cache unset, so every later call retries and throws again.
            get
            {
                if (this.isAsymmetric.HasValue)
                {
                    return this.isAsymmetric.Value;
                }

                List<TemplateFeature> originTemplates = this.GetTemplateFeatures(this.Connection.FeatureClasses.Get("EL_CS_ORIGIN"));

                // A cross-section template needs exactly one origin feature; zero or several fail
                // here instead of falling back to a default.
                if (originTemplates.Count != 1)
                {
                    throw new InvalidCrossSectionTemplateException(string.Format(Resources.InvalidCsTemplate0WrongOrignNumber, this.Template.ID));
                }

                Attribute isAssymmetric = this.GetReferenceAttribute(originTemplates[0], "IS_ASYMMETRIC");

                // A missing attribute, a DB null or true all count as asymmetric, so only an
                // explicit false makes the template symmetric.
                if (isAssymmetric == null || isAssymmetric.IsDBNull || isAssymmetric.ValueBool)
                {
                    this.isAsymmetric = true;
                }
                else
                {
                    this.isAsymmetric = false;
                }

                return this.isAsymmetric.Value;
            }
        }

        /// <summary>
        /// Gets the position number to (snap point) order map.
        /// The dictionary key is position number, the item is the order number of related snap point.
        /// </summary>
        /// <exception cref="InvalidCrossSectionTemplateException"></exception>
        public Dictionary<long, long> PositionNumberToOrderMap
        {
            // Built on first access and cached in the field; this also forces IsAsymmetric, so it
            // can throw the same invalid-template exception.
            get
            {
                if (this.positionNumberToOrderMap != null)
                {
                    return this.positionNumberToOrderMap;
                }

                // The capacity is only a size hint taken from the base cache; the entries come
                // from the assigned position numbers below.
                this.positionNumberToOrderMap = new Dictionary<long, long>(this.PositionNumberCache.Count);

                List<long> positionNumbers = this.GetAssignedPositionNumbers();

                // An asymmetric template keeps each number in its own slot, e.g. 1003 maps to
                // 1003.
                if (this.IsAsymmetric)
                {
                    foreach (long pnum in positionNumbers)
                    {
                        this.positionNumberToOrderMap.Add(pnum, pnum);
                    }

                    return this.positionNumberToOrderMap;
                }

                Dictionary<long, List<long>> pns_By_RingNumber = new Dictionary<long, List<long>>();
                foreach (long pnum in positionNumbers)
                {
                    // Integer division groups numbers by thousands, e.g. 1002 and 1999 fall in
                    // ring 1 and 2005 in ring 2.
                    long ringNumber = pnum/1000;
                    if (pns_By_RingNumber.ContainsKey(ringNumber))
                    {
                        pns_By_RingNumber[ringNumber].Add(pnum);
                    }
                    else
                    {
                        pns_By_RingNumber.Add(ringNumber, new List<long>(new[] { pnum }));
                    }
                }

                foreach (KeyValuePair<long, List<long>> pair in pns_By_RingNumber)
                {
                    // Sorting ascending lets index i pair with index count-1-i, mirroring each
                    // ring: for 1001, 1002 and 1003 the map is 1001→1003, 1002→1002, 1003→1001.
                    pair.Value.Sort();
                    int count = pair.Value.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Dictionary.Add needs each position number to appear only once in the
                        // assigned list.
                        this.positionNumberToOrderMap.Add(pair.Value[i], pair.Value[count - 1 - i]);
                    }
                }

                return this.positionNumberToOrderMap;
            }
        }

        /// <summary>
        /// Validates the template.
        /// </summary>
        /// <param name="errorMsg">The error message.</param>
        /// <returns>True if the template is a valid cross section template, otherwise false.</returns>
        public override bool ValidateTemplate(out string errorMsg)
        {
            // Base rules run first, and their message is passed on unchanged.
            if (!base.ValidateTemplate(out errorMsg))
            {
                return false;
            }

            FeatureClass segmentModelFc = this.Connection.FeatureClasses.Get("EL_SEGMENT_MODEL");
            // The filter text reads e.g. "FID_TEMPLATE=42", so only segment models that point at
            // this template are counted.
            string filter = string.Format("{0}={1}", "FID_TEMPLATE", this.Template.ID);
            FeatureList segmentModels = segmentModelFc.GetFeatures(false, filter);
            // A template no segment model uses is reported as unsuitable.
            if (segmentModels.Count < 1)
            {
                errorMsg = string.Format(Resources.FeatureRuleWarningTemplateIsNotSegmentModelSuitable, this.Template.ID);
                return false;
            }

            // The same single-origin rule as IsAsymmetric, but reported through errorMsg instead
            // of an exception.
            List<TemplateFeature> originTemplates = this.GetTemplateFeatures(this.Connection.FeatureClasses.Get("EL_CS_ORIGIN"));
            if (originTemplates.Count != 1)
            {
                errorMsg = string.Format(Resources.InvalidCsTemplate0WrongOrignNumber, this.Template.ID);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the unassigned position numbers.
        /// </summary>
        /// <returns>The unassigned position numbers.</returns>
        public List<long> GetUnassignedPositionNumbers()
        {
            return this.GetPositionNumbers(false);
        }

        /// <summary>
        /// Gets the assigned position numbers.
        /// </summary>
        /// <returns>The assigned position numbers.</returns>
        public List<long> GetAssignedPositionNumbers()
        {
            return this.GetPositionNumbers(true);
        }

        /// <summary>
        /// Gets the duct information of the cross section.
        /// The key is the position number, the item is the duct model fid or null.
        /// </summary>
        /// <returns>The duct information.</returns>
        [NotNull]
        public HashMap<long, long?> GetCsDuctInfo()
        {
            // Keys are snappoint position numbers; a null value marks a CS duct that names no duct
            // model.
            HashMap<long, long?> ductInfo = new HashMap<long, long?>(this.PositionNumberCache.Count);
            FeatureClass csDuctFc = this.Connection.FeatureClasses.Get("EL_CS_DUCT");
            List<TemplateFeature> csDucts = this.GetTemplateFeatures(csDuctFc);

            foreach (TemplateFeature csDuct in csDucts)
            {
                long? ductModelFid = null;
                long parsedFid;
                // UserFlag is read as a duct model FID, e.g. "57" gives 57; an empty or
                // non-numeric flag leaves the value null.
                if (!string.IsNullOrEmpty(csDuct.UserFlag) && long.TryParse(csDuct.UserFlag, out parsedFid))
                {
                    ductModelFid = parsedFid;
                }

                FeatureClass snappointFc = this.Connection.FeatureClasses.Get("EL_SNAPPOINT");
                foreach (TemplateRelation relation in this.Template.Relations)
                {
                    // Only the first relation whose child is this CS duct and whose parent is a
                    // snappoint is used; a duct with no such parent gets no entry.
                    if (csDuct.ID == relation.ChildFeatureID && relation.ParentFeature.FeatureClassID == snappointFc.ID)
                    {
                        long positionNumber = this.GetSnappointPositionNumber(relation.ParentFeature);
                        ductInfo.Add(positionNumber, ductModelFid);
                        break;
                    }
                }
            }

            return ductInfo;
        }

        /// <summary>
        /// Checks the compatible template.
        /// </summary>
        /// <param name="segment">The segment.</param>
        /// <param name="template">The template, if is null, that means is changing a new empty template.</param>
        /// <param name="errorMsg">The error message.</param>
        /// <returns>True if the new template is compatible, otherwise false.</returns>
        public static bool CheckCompatibleTemplate([NotNull] ISegment segment, [CanBeNull] Template template, out string errorMsg)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("segment");
            }

            TBConnection con = segment.FeatureClass.Connection;

            errorMsg = string.Empty;
            // No change needed when both sides lack a template, or when the IDs match; every other
            // case falls through to the detailed checks.
            if (ReferenceEquals(segment.Template, null))
            {
                if (ReferenceEquals(template, null))
                {
                    return true;
                }
            }
            else if (!ReferenceEquals(template, null) && template.ID == segment.Template.ID)
            {
                return true;
            }

            FeatureItemCollection<SegmentDuct> ducts = segment.GetSegmentDucts();
            FeatureItemCollection<SegmentConductor> conductors = segment.GetSegmentConductors();

            // A null template means an empty one, which is allowed only while the segment has no
            // ducts and no conductors.
            if (ReferenceEquals(template, null))
            {
                //A null template means changing a template to a new empty template.
                //we have connected ducts, can't to a new empty template.
                if (ducts.Count + conductors.Count > 0)
                {
                    // The message names the segment model class and the class of the first duct,
                    // or the first conductor when there are no ducts.
                    errorMsg = string.Format(Resources.CanntChange0SegmentHasConnected1,
                                             con.FeatureClasses.Get("EL_SEGMENT_MODEL").Caption,
                                             ducts.Count > 0 ? ducts[0].FeatureClass.Caption : conductors[0].FeatureClass.Caption);
                    return false;
                }

                return true;
            }

            CsTemplateHelper newHelper = new CsTemplateHelper(template, con);

            // ValidateTemplate sets errorMsg, which is returned as is on failure.
            if (!newHelper.ValidateTemplate(out errorMsg))
            {
                return false;
            }

            List<long> unFilledPNs = newHelper.GetUnassignedPositionNumbers();
            List<long> assignedPNs = newHelper.GetAssignedPositionNumbers();
            // Despite its name, this holds the positions where the new template places a CS duct,
            // as built by GetCsDuctInfo.
            HashMap<long, long?> withoutDuctPNs = newHelper.GetCsDuctInfo();

            int unfilledCount = unFilledPNs.Count;
            // Quick capacity check: e.g. 3 ducts plus 2 conductors against 2 unassigned plus 2
            // assigned positions (5 > 4) fails at once.
            if (conductors.Count + ducts.Count > unfilledCount + assignedPNs.Count)
            {
                errorMsg = Resources.exception_theNewFidModelHasNoEnoughSpace;
                return false;
            }

            foreach (SegmentDuct duct in ducts)
            {
                // Every duct needs a position number before it can be placed.
                if (!duct.PositionNumber.HasValue)
                {
                    errorMsg = string.Format(Resources.exception_PositionNumberIsNull01, duct.FeatureClass.Caption, duct.FID);
                    return false;
                }
                long pn = duct.PositionNumber.Value;
                bool contained = segment.GetLogicalCrossSection().IsAssignedPositionNumber(pn);
                // A duct whose number is not assigned in the current logical cross section takes
                // one free slot of the new template; with one free slot, the first such duct
                // leaves 0 and the second drives the count to -1 and fails.
                if (!contained)
                {
                    unfilledCount--;
                    if (unfilledCount >= 0)
                    {
                        continue;
                    }

                    errorMsg = Resources.exception_theNewFidModelHasNoEnoughSpace;
                    return false;
                }

                // A duct already on an assigned position must find that same number among the new
                // template's assigned positions.
                if (!assignedPNs.Contains(pn))
                {
                    errorMsg = string.Format(Resources.exception_thePositionNumber0NotFound, pn);
                    return false;
                }
            }

            // Conductors continue the same countdown, so ducts and conductors draw from one pool
            // of free slots.
            foreach (SegmentConductor conductor in conductors)
            {
                if (!conductor.PositionNumber.HasValue)
                {
                    errorMsg = string.Format(Resources.exception_PositionNumberIsNull01, conductor.FeatureClass.Caption, conductor.FID);
                    return false;
                }
                long pn = conductor.PositionNumber.Value;
                bool contained = segment.GetLogicalCrossSection().IsAssignedPositionNumber(pn);
                if (!contained)
                {
                    unfilledCount--;
                    if (unfilledCount >= 0)
                    {
                        continue;
                    }

                    errorMsg = Resources.exception_theNewFidModelHasNoEnoughSpace;
                    return false;
                }

                if (!assignedPNs.Contains(pn))
                {
                    errorMsg = string.Format(Resources.exception_thePositionNumber0NotFound, pn);
                    return false;
                }

                // A conductor cannot keep a position at which the new template puts a CS duct.
                if (withoutDuctPNs.ContainsKey(pn))
                {
                    errorMsg = string.Format(Resources.ErrorMsg_PositionNumberOccupied, pn);
                    return false;
                }
            }

            // Duct model templates are compared only when the segment has ducts.
            if (ducts.Count > 0 && !newHelper.CheckCompatibleDuctTemplate(segment, template, out errorMsg))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check whether duct is compatible
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="template"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool CheckCompatibleDuctTemplate(ISegment segment, Template template, out string errorMsg)
        {
            // Returns true with an empty message when the new template has no CS ducts.
            errorMsg = string.Empty;
            HashMap<long, long?> withoutDuctPNs = this.GetCsDuctInfo();
            if (withoutDuctPNs.Count == 0)
            {
                return true;
            }

            FeatureClass ductModelFc = this.Connection.FeatureClasses.Get("EL_DUCT_MODEL");

            foreach (KeyValuePair<long, long?> pair in withoutDuctPNs)
            {
                Template ductTemplate = null;
                long? newDuctTemplateFid = null;
                // Looks up the duct model, then its FID_TEMPLATE, then the template itself; with
                // no model FID or no model feature, both stay null and the check below compares
                // against no template.
                if (pair.Value.HasValue)
                {
                    Feature ductModel = ductModelFc.GetFeature(pair.Value.Value);
                    if (ductModel != null)
                    {
                        Attribute attribute = ductModel.Attributes.Get("FID_TEMPLATE");
                        newDuctTemplateFid = attribute.ValueLong;
                        ductTemplate = this.Connection.Templates[newDuctTemplateFid.Value];
                    }
                }

                // Without a logical cross section there are no existing ducts to compare, so the
                // position is skipped.
                if (!ReferenceEquals(segment.LogicalCrossSection, null))
                {
                    IDuct duct = segment.GetLogicalCrossSection().GetDuctOnPositionNumber(pair.Key);
                    if (duct != null)
                    {
                        // if IDuct.TemplateFID is different with newDuctTemplateFID, judge the constraint and remind the user.
                        if (!Equals(duct.TemplateFID, newDuctTemplateFid) && !DuctTemplateHelper.CheckCompatibleTemplate(duct, ductTemplate, out errorMsg))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Gets all cs template ids.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        public static List<long> GetAllCsTemplateID(TBConnection connection)
        {
            // IDs from EL_SEGMENT are collected first, then those from EL_SEGMENT_MODEL, into the
            // same list.
            List<long> result = new List<long>();
            var fc = connection.FeatureClasses.Get("EL_SEGMENT");
            GetTemplateIDs(fc, result, "FID_TEMPLATE");

            fc = connection.FeatureClasses.Get("EL_SEGMENT_MODEL");
            GetTemplateIDs(fc, result, "FID_TEMPLATE");

            return result;
        }

        /// <summary>
        /// Gets the decoration points.
        /// </summary>
        /// <param name="template">The templte.</param>
        /// <param name="connection">The connection.</param>
        /// <returns>The decoration points</returns>
        /// <exception cref="ArgumentNullException">template</exception>
        [NotNull]
        public static List<TemplateFeature> GetDecorationPoints([NotNull] Template template, [NotNull] TBConnection connection)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            List<TemplateFeature> templateFeatures = new List<TemplateFeature>(template.Features.Count);
            // The list is sized for all template features, though only decoration points are kept.
            FeatureClass fcDecoration = connection.FeatureClasses.Get("EL_CS_DECORATION");

            foreach (TemplateFeature feature in template.Features)
            {
                if (feature.FeatureClassID == fcDecoration.ID)
                {
                    // Decoration features with a geometry other than a point are left out.
                    if (feature.RelativeGeometry is Graphic.Point)
                    {
                        templateFeatures.Add(feature);
                    }
                }
            }

            return templateFeatures;
        }
    }
}
