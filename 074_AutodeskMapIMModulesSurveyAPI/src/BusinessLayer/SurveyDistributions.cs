using System;
using System.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// Flat list with one entry for each pairing of a calculation point and a point distribution of
    /// its field code. A point whose field code is unknown, or whose field code has no
    /// distributions, still gets exactly one entry with the missing parts left null, so every
    /// calculation point always appears at least once.
    /// </summary>
    public class SurveyDistributions : TypedListListBase<SurveyDistribution>
    {
        /// <summary>
        /// Connection object.
        /// </summary>
        private TBConnection connection = null;
        /// <summary>
        /// Calculation project object.
        /// </summary>
        private SurveyCalculationProject surCalculationProject = null;

        /// <summary>
        /// Initialized the distributions objects by calculation project
        /// </summary>
        public SurveyDistributions( TBConnection connection, SurveyCalculationProject surCalculationProject, SurveyProject surProject )
        {
            // The field is assigned before the check, so it holds the argument even when the
            // constructor then throws.
            this.connection = connection;
            // A closed connection is rejected the same way as a null one, with
            // ArgumentNullException, because loading below reads from the database straight away.
            if( connection == null || connection.State != ConnectionState.Open )
            {
                throw new ArgumentNullException( "connection", Properties.Resources.NullTBSurveyUserForConnecting );
            }

            if( surCalculationProject == null )
            {
                throw new ArgumentNullException( "surCalculationProject" );
            }

            if (surProject == null)
            {
                throw new ArgumentNullException("surProject");
            }

            // The calculation project must be a child of the given project. Field codes come from
            // the project's field code list, so a mismatched pair would join points with codes
            // from another list.
            if (surProject.FID != surCalculationProject.ParentFID)
            {
                throw new ArgumentException(Properties.Resources.ExceptionMsgCalculationProjectDoesNotBelongToTheProject);
            }
            this.surCalculationProject = surCalculationProject;
            // Loading runs inside the constructor, so a new instance already holds every
            // distribution and any load failure surfaces as a constructor exception.
            LoadDistributionsElements(surCalculationProject, surProject);
        }

        /// <summary>
        /// Gets the survey calculation project
        /// </summary>
        internal SurveyCalculationProject CalculationProject
        {
            get
            {
                return surCalculationProject;
            }
        }

        /// <summary>
        /// Loads the distributions elements.
        /// </summary>
        /// <param name="surCalcProj">The sur distributions proj.</param>
        private void LoadDistributionsElements(
            SurveyCalculationProject surCalcProj, 
            SurveyProject surProj )
        {
            try
            {
                // Clearing first means a repeated load rebuilds the list instead of appending
                // duplicates.
                Clear();

                // The field codes come from the project's field code list, while the settings
                // below come from the calculation project's ProjectFID. The two lookups are keyed
                // differently on purpose.
                SurveyFieldCodes surFieldCodes = new SurveyFieldCodes( connection, surProj.FieldCodeListFID );

                SurveyPointDistributionSettings surPointDistributionSettings = new SurveyPointDistributionSettings( connection, surCalcProj.ProjectFID );

                // just in case: check if calc points and field points are loaded
                if (!surCalcProj.IsFieldPointsLoaded)
                {
                    // The calculation points are iterated next, so any missing field points have
                    // to be loaded before the loop starts.
                    surCalcProj.LoadFieldPoints();
                }

                foreach (SurveyCalculationPoint surCalcPoint in surCalcProj.CalculationPoints)
                {
                    // The lookup is by the code text recorded on the point. A null result means
                    // the code does not exist in this project's list.
                    SurveyFieldCode surFieldCode = surFieldCodes[surCalcPoint.FieldCode];
                    if (surFieldCode != null)
                    {
                        SurveyPointDistributions surPointDistributions = surFieldCode.SurveyPointDistributions;
                        SurveyDistributeds surDistributeds =
                            new SurveyDistributeds(connection, surCalcPoint.FID);

                        foreach (SurveyPointDistribution surPointDistribution in surPointDistributions)
                        {
                            SurveyDistributed surDistributed = null; 
                            // The setting may be null when the project has no setting for this
                            // distribution. The distribution entry is still created, with a null
                            // setting.
                            SurveyPointDistributionSetting surPointDistributionSetting = surPointDistributionSettings.SurveyPointDistributionSetting( surPointDistribution.FID );

                            // search for a survey distribution using SurveyCalcPoints.FID and DistributionPoints.FeatureClassName (they are mandatory)
                            if (surPointDistributionSetting != null && surPointDistributionSetting.DocumentName != null
                                    && surPointDistribution != null && surPointDistribution.FeatureClassName != null)
                            {
                                // An existing distributed record is looked up only when both the
                                // document name and the feature class name are known. Otherwise
                                // surDistributed stays null and the entry counts as not yet
                                // distributed.
                                surDistributed = surDistributeds.GetSurveyDistributed(surCalcPoint.FID, surPointDistribution.FeatureClassName,
                                    surPointDistributionSetting.DocumentName);
                            }                           

                            SurveyDistribution surveyDistribution = new SurveyDistribution(this, connection, surCalcPoint, surFieldCode, surPointDistribution, surPointDistributionSetting, surDistributed);
                            Add( surveyDistribution );
                        }
                        // A field code with zero distributions still yields one placeholder entry,
                        // so the point is not dropped from the list.
                        if (surPointDistributions.Count == 0)
                        {
                            SurveyDistribution surveyDistribution = new SurveyDistribution(this, connection, surCalcPoint, surFieldCode, null, null, null);
                            Add(surveyDistribution);
                        }
                    }
                    else
                    {
                        // no field code found
                        SurveyDistribution surveyDistribution = new SurveyDistribution(this, connection, surCalcPoint, null, null, null, null);
                        // Field code, distribution, setting and distributed record are all null
                        // here. Consumers must cope with an entry that carries only the
                        // calculation point.
                        Add(surveyDistribution);
                    }
                }

            }
            catch( SurveyDataException )
            {
                // Survey data exceptions pass through unchanged, so callers can handle them
                // separately from load failures.
                throw;
            }
            catch( System.Exception ex )
            {
                // Critical exceptions are rethrown as they are. Only non-critical ones are wrapped
                // as a layer load failure.
                if( !SurveyExceptionUtil.IsNoCritical(ex) )
                {
                    throw;
                }
                throw new LoadLayerObjectsException( ex, "SurveyDistribution" );
            }
        }

        /// <summary>
        /// Gets/sets the value to indicate whether this
        /// list supports editing.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This list always supports editing.
        /// </para>
        /// </remarks>
        public override bool AllowEdit
        {
            // Entries can be edited in place, but the set of entries is fixed by the load, so
            // adding and removing are both disabled below.
            get { return true; }
        }

        /// <summary>
        /// Gets/sets the value to indicate whether this
        /// list supports insert.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This list never supports insert.
        /// </para>
        /// </remarks>
        public override bool AllowNew
        {
            get { return false; }
        }

        /// <summary>
        /// Gets/sets the value to indicate whether this
        /// list supports remove.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This list never supports removing elements.
        /// </para>
        /// </remarks>
        public override bool AllowRemove
        {
            get { return false; }
        }
    }
}
