/*
 * Builds a read-only, flat list of every stored distribution record for one calculation project.
 * For each calculation point of the project it loads that point's distribution records and adds
 * one SurveyDistributedInfo per record. Loading happens once, in the constructor. Non-critical
 * load errors are wrapped in LoadLayerObjectsException, and critical ones pass through. The Allow*
 * overrides report that binding clients may not edit, add or remove items.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    public class SurveyDistributedInfos : BindingListBase<SurveyDistributedInfo>
    {
        #region Attributes
        TBConnection connection;
        long fidCalcProject;
        #endregion Attributes
        
        #region Constructors
        public SurveyDistributedInfos(TBConnection connection, long fidCalcProject)
        {
            // The field is assigned before the check, but a bad connection still aborts
            // construction with ArgumentNullException.
            this.connection = connection;

            if (connection == null || connection.State != ConnectionState.Open) throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);

            this.fidCalcProject = fidCalcProject;

            // The list is filled immediately, so a constructed instance already holds all records
            // for fidCalcProject.
            LoadDistributionsElements();
        }
        #endregion Constructors

        #region Methods
        private void LoadDistributionsElements()
        {
            try
            {
                // Clearing first means a repeated load replaces the items instead of appending
                // duplicates.
                Clear();
                SurveyCalculationPoints calculationPoints = new SurveyCalculationPoints(connection, fidCalcProject);
                foreach (SurveyCalculationPoint calculationPoint in calculationPoints)
                {
                    // One query runs per calculation point. A point with no distribution records
                    // contributes no items, so the list can be empty.
                    SurveyDistributeds surDistributeds = new SurveyDistributeds(connection, calculationPoint.FID);
                    foreach (SurveyDistributed distributed in surDistributeds)
                    {
                        Add(new SurveyDistributedInfo(connection, calculationPoint, distributed));
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Critical exceptions are rethrown unchanged. Anything SurveyExceptionUtil classes
                // as non-critical is wrapped with the type name.
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw;
                }

                throw new LoadLayerObjectsException(ex, "SurveyDistributedInfo");                
            }
        }
        #endregion Methods

        /// <summary>
        /// These three overrides return false so data-bound grids show the records as fixed,
        /// view-only rows.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }
    }
}
