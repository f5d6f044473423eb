using System;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Survey.API;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    using Exception = System.Exception;
    /// <summary>
    /// Gets a list of the surveydocumnetdistributions for a project and a surveyfieldcodelist.
    /// This object serves as an in-memory setting for specifying survey reference documents create via a fieldcodelist.
    /// </summary>
    public class SurveyDocumentDistributions
        : StateLayerListBase<SurveyDocumentDistribution>
    {        
        /// <summary>
        /// Instance of the TBConnection that was used when initializing this instance
        /// </summary>
        private TBConnection connection;
        
        /// <summary>
        /// Keeps track of what FIDProject was used when initializing
        /// </summary>
        private long fidProject;

        /// <summary>
        /// A surveyfieldcodelist object for initializing the collection of surveydocumentdistribuitons
        /// </summary>
        private SurveyFieldCodeList surFieldCodeList;

        /// <summary>
        /// Creates a new instance of the SurveyDocumentDistributions
        /// </summary>
        /// <param name="connection">TBConnection the connection to use.</param>
        /// <param name="fidProject">long value identifying the Survey project.</param>
        /// <param name="surFieldCodeList">SurveyFieldCodeList the distributions are loaded for.</param>
        public SurveyDocumentDistributions(
            TBConnection connection,
            long fidProject,
            SurveyFieldCodeList surFieldCodeList)
        {
            // Fields are assigned before their checks. Since the constructor throws on bad input,
            // no half-initialized instance escapes.
            this.connection = connection;
            // A closed connection is rejected with the same exception as a null one, because
            // loading below queries the database at once.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException(
                    "connection",
                    Resources.NullTBSurveyUserForConnecting);
            }
            this.fidProject = fidProject;
            // long.MinValue is the sentinel for "no project"; any other value, including zero, is
            // accepted.
            if ( fidProject == long.MinValue)
            {
                throw new System.ArgumentException(Resources.EmptySurveyprojectFID);
            }
            this.surFieldCodeList = surFieldCodeList;
            if (surFieldCodeList == null)
            {
                throw new System.ArgumentNullException(
                    "surFieldCodeList",
                    Resources.NullSurveyFieldCodeList);
            }
            // Loading runs last, because it needs connection, fidProject and surFieldCodeList
            // already set.
            loadDocDistributionElements();
        }

        /// <summary>
        /// Gets the FID of the SurveyProject
        /// </summary>
        public long FIDProject
        {
            get
            {
                return fidProject;
            }
        }

        /// <summary>
        /// Gets the FID of the Surveyfieldcodelist
        /// </summary>
        public long FIDFieldCodeList
        {
            get
            {
                if (surFieldCodeList != null)
                {
                    return surFieldCodeList.FID;
                }
                // long.MinValue is returned as the "no field code list" sentinel, matching the one
                // used for fidProject.
                return long.MinValue;
            }
        }

        /// <summary>
        /// Loads the objects
        /// </summary>
        private void loadDocDistributionElements()
        {
            try
            {
                // The list is emptied first, so a repeated load replaces entries instead of
                // duplicating them.
                Clear();

                SurveyFieldCodeDistributions surFieldCodeDistributions =
                    new SurveyFieldCodeDistributions(connection, surFieldCodeList);

                SurveyPointDistributionSettings objectPointDistSettings =
                    new SurveyPointDistributionSettings(connection, fidProject);

                foreach (SurveyFieldCodeDistribution fcd in surFieldCodeDistributions)
                {
                    // Only field code distributions that have a point distribution object become
                    // entries. Others are skipped silently, so the list can be shorter than the
                    // field code distributions or empty.
                    if (fcd.PointDistributionObject != null)
                    {
                        // The setting is looked up by the point distribution FID among the
                        // settings of this project.
                        SurveyPointDistributionSetting pds=
                            objectPointDistSettings.SurveyPointDistributionSetting(fcd.PointDistributionFid);

                        SurveyDocumentDistribution docDist =
                            new SurveyDocumentDistribution(connection, fcd, pds);

                        // Parent is set before Add, although OnInsertComplete would set it too.
                        docDist.Parent = this;
                        Add(docDist);
                    }
                }
            }
            catch(Exception ex)
            {
                // Non-critical errors are wrapped in LoadLayerObjectsException naming this layer.
                // Critical ones are rethrown unchanged so their type and stack are kept.
                if(SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw new LoadLayerObjectsException(ex, "SurveyDocumentDistribution");
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Saving all objects of the collection in a transaction
        /// </summary>
        public virtual void SaveInTransaction()
        {
            Transaction tr = null;
            try
            {
                // All entries are saved under one transaction, so either every change is committed
                // or, on an unexpected error, none is.
                tr = connection.BeginTransaction();

                Save();

                tr.Commit();
            }
            catch(SurveyDataException)
            {
                // On a SurveyDataException the transaction is committed rather than rolled back.
                // Any error from that commit is only logged, and the SurveyDataException is then
                // rethrown.
                try
                {
                    if (tr != null)
                    {
                        tr.Commit();
                    }
                }
                catch (Exception ex)
                {
                    log4net.LogManager.GetLogger(typeof(SurveyDocumentDistributions)).Error(Resources.LogSaveCollectionDocumentDistributionsFailed, ex);
                }

                throw;
            }
            catch
            {
                // A failed rollback is swallowed so that the bare throw below rethrows the
                // original save exception, not the rollback error.
                if (tr != null)
                {
                    try
                    {
                        tr.Rollback();
                    }
                    catch 
                    { }
                }
                throw;
            }
        }

        /// <summary>
        /// Gets a value indicating if it is allowed to remove rows to the list
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                // The list reports that rows cannot be removed.
                return false;
            }
        }

        /// <summary>
        /// Updates the documents that have been inserted
        /// </summary>
        /// <param name="index">int insert index</param>
        /// <param name="value">SurveyDocumentDistribution value inserted</param>
        protected override void OnInsertComplete(int index, SurveyDocumentDistribution value)
        {
            // Each inserted entry is tied to this list and to its project, so entries added from
            // outside save under the same project as loaded ones.
            if (value.Parent != this)
            {
                value.Parent = this;
            }
            // The long.MinValue guard keeps a sentinel project FID from overwriting the entry's
            // own value.
            if (fidProject != long.MinValue && value.FIDProject != fidProject)
            {
                value.FIDProject = fidProject;
            }
            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// Updates the documents that have been set
        /// </summary>
        /// <param name="index">int index to set</param>
        /// <param name="oldValue">SurveyDocumentDistribution value to replace</param>
        /// <param name="newValue">SurveyDocumentDistribution value replacing</param>
        protected override void OnSetComplete(int index, SurveyDocumentDistribution oldValue, SurveyDocumentDistribution newValue)
        {
            // Replaced entries get the same Parent and project binding as inserted ones.
            if (newValue.Parent != this)
            {
                newValue.Parent = this;
            }
            if (fidProject != long.MinValue && newValue.FIDProject != fidProject)
            {
                newValue.FIDProject = fidProject;
            }
            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// Updates the documents that have been removed
        /// </summary>
        /// <param name="index">int index of the value that has been removed</param>
        /// <param name="value">SurveyDocumentDistribution value that has been removed</param>
        protected override void OnRemoveComplete(int index, SurveyDocumentDistribution value)
        {
            // Removing an entry only flags its linked point distribution and setting as deleted.
            // The database rows change when the collection is next saved.
            if (value.PointDistributionObject != null)
            {
                value.PointDistributionObject.SetDeleted();
            }
            if (value.PointDistributionSettingObject != null)
            {
                value.PointDistributionSettingObject.SetDeleted();
            }
            base.OnRemoveComplete(index, value);
        }
    }
}
