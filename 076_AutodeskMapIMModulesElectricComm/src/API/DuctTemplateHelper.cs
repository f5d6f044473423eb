/*
 * Checks whether a template is usable as a duct template: the template must be referenced from
 * EL_DUCT_MODEL and all of its snappoints must be unassigned. It also checks whether a duct may
 * switch to a new template. ValidateTemplate adds duct-model checks on top of the base snappoint
 * checks. CheckCompatibleTemplate builds a helper for the new template, runs that validation, then
 * compares the template's feature count with the duct's conductors and inner ducts.
 * GetAllDuctTemplateID gathers the template IDs used by ducts and duct models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    public class DuctTemplateHelper : TemplateHelper
    {
        public DuctTemplateHelper(Template template,TBConnection connection)
            : base(template,connection)
        {
        }

        public DuctTemplateHelper(long fidTemplate,TBConnection connection)
            :base(fidTemplate,connection)
        {
        }

        public override bool ValidateTemplate(out string errorMsg)
        {
            // The base checks run first; once they pass, every snappoint has a unique
            // POSITION_NUMBER and a non-null IS_ASSIGNED, so GetPositionNumbers below cannot throw
            // for those reasons.
            if (!base.ValidateTemplate(out errorMsg))
                return false;

            FeatureClass ductModelFeatureClass = Connection.FeatureClasses.Get("EL_DUCT_MODEL");
            // A missing EL_DUCT_MODEL class ends in an exception rather than a false result with a
            // message.
            if (ductModelFeatureClass == null) throw new FeatureClassNotFoundException("EL_DUCT_MODEL");

            // Builds a filter such as FID_TEMPLATE=42, so only duct models using this template are
            // read.
            string queryString = string.Format("{0}={1}", "FID_TEMPLATE", Template.ID);

            FeatureList featureList = ductModelFeatureClass.GetFeatures(false, queryString);

            // A template that no duct model refers to is rejected.
            if (featureList.Count < 1)
            {
                errorMsg = string.Format(Resources.FeatureRuleWarningTemplateIsNotDuctModelSuitable, Template.ID);
                return false;
            }

            // Any snappoint with IS_ASSIGNED true makes the template unusable for ducts.
            List<long> assignedSnappoints = GetPositionNumbers(true);
            if (assignedSnappoints.Count > 0)
            {
                errorMsg = string.Format(Resources.InvalidDuctTemplate0SnappointsMustBeUnassigned, Template.ID);
                return false;
            }

            return true;
        }

        public List<long> GetUnassignedPositionNumber()
        {
            return GetPositionNumbers(false);
        }

        /// <summary>
        /// Get all duct template id without repeated.
        /// </summary>
        public static List<long> GetAllDuctTemplateID(TBConnection connection)
        {
            // One list is filled by both queries; GetTemplateIDs skips IDs already present, so an
            // ID used by both a duct and a duct model appears once, in the order first met.
            List<long> resultTemplateID = new List<long>();

            #region Query Duct table.
            FeatureClass fcDuct = connection.FeatureClasses.Get("EL_DUCT");

            GetTemplateIDs(fcDuct, resultTemplateID, "FID_TEMPLATE");
            #endregion

            #region Query Duct Model table.
            FeatureClass fcDuctModel = connection.FeatureClasses.Get("EL_DUCT_MODEL");

            GetTemplateIDs(fcDuctModel, resultTemplateID, "FID_TEMPLATE");
            #endregion

            return resultTemplateID;
        }

        /// <summary>
        /// 验证断面金与断面金包是否兼容。
        /// </summary>
        public static bool CheckCompatibleTemplate(IDuct duct, Template ductTemplate, out string errorMsg)
        {
            if (duct == null)
                throw new ArgumentNullException("duct");

            // The message starts empty so every true result leaves it empty; a duct without a
            // current template accepts any new template, even null, without further checks.
            errorMsg = "";
            //if the duct has no template, it is compatible.
            if (duct.Template == null)
                return true;

            FeatureItemCollection<DuctConductor> ductConductors = duct.GetDuctConductors();
            FeatureItemCollection<DuctDuct> ductDucts = duct.GetDuctDucts();
            if (ductTemplate == null) //update ductTemplate = null,but there are duct conductors or duct ducts.
            {
                // Removing the template is allowed only when the duct holds no conductors and no
                // inner ducts.
                if ((ductConductors.Count + ductDucts.Count) > 0)
                {
                    errorMsg = Resources.CanntUpdateDuctTemplateNoEnoughSpace;
                    return false;
                }
            }
            else
            {
                DuctTemplateHelper newTemplateHelper = new DuctTemplateHelper(ductTemplate, duct.Connection);
                // Validation runs before the same-template check, so an invalid template reports
                // its validation message even when it is the one already applied.
                if (!newTemplateHelper.ValidateTemplate(out errorMsg))
                    return false;

                //old == new
                if (ductTemplate.ID == duct.Template.ID)
                {
                    errorMsg = Resources.ErrorMsg_ModelAlreadyApplied;
                    return false;
                }

                //old > new
                if (ductTemplate.Features.Count < (ductConductors.Count + ductDucts.Count))
                {
                    // The new template needs at least one feature per conductor and inner duct,
                    // counting all its template features: 4 features against 3 conductors and 2
                    // ducts gives 4 < 5 and fails.
                    errorMsg = Resources.CanntUpdateDuctTemplateNoEnoughSpace;
                    return false;
                }
            }

            return true;
        }
    }
}
