using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using log4net;
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// List of field code and setting pairs for one project. It holds one entry per field code in
    /// the list, with a setting where the project has one, and keeps every entry tied to this
    /// project and this field code list.
    /// </summary>
    public class SurveyDocumentCalculations : StateLayerListBase<SurveyDocumentCalculation>
    {
        #region Instance Variables.
        /// <summary>
        /// Connection object.
        /// </summary>
        private TBConnection connection = null;

        /// <summary>
        /// Project FID.
        /// </summary>
        private long fidProject = long.MinValue;

        /// <summary>
        /// SurveyFieldCodeList object.
        /// </summary>
        private SurveyFieldCodeList surFieldCodeList = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Initialize the documentCalculations objects.
        /// </summary>
        public SurveyDocumentCalculations(TBConnection connection, long fidProject, SurveyFieldCodeList surFieldCodeList)
        {
            this.connection = connection;
            // A closed connection is reported as ArgumentNullException, the same as a null one.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            this.fidProject = fidProject;
            // long.MinValue is the "no FID" marker, so it is rejected as a project id.
            if (this.fidProject == long.MinValue)
            {
                throw new ArgumentException(Resources.EmptySurveyprojectFID);
            }

            this.surFieldCodeList = surFieldCodeList;
            if (surFieldCodeList == null)
            {
                throw new ArgumentNullException("surFieldCodeList", Resources.NullSurveyFieldCodeList);
            }
            // Loading runs last because it needs the connection, the project id and the field code
            // list, all of which are checked above.
            loadDocCalculationElements();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Represents fidProject
        /// </summary>
        public long FIDProject
        {
            get
            {
                return fidProject;
            }
        }

        /// <summary>
        /// Represents fidFieldCodeList
        /// </summary>
        public long FIDFieldCodeList
        {
            get
            {
                if (surFieldCodeList != null)
                {
                    return surFieldCodeList.FID;
                }
                else
                {
                    return long.MinValue;
                }
            }
        }
        #endregion

        private void loadDocCalculationElements()
        {
            try
            {
                // Clearing first means a repeated load rebuilds the list instead of appending to
                // it.
                Clear();

                SurveyFieldCodeSettings surFieldCodeSettings = new SurveyFieldCodeSettings(connection, fidProject);

                foreach (SurveyFieldCode surFieldCode in surFieldCodeList.SurveyFieldCodes)
                {
                    // The lookup may return null when the project has no setting for this field
                    // code. The entry is still created.
                    SurveyFieldCodeSetting surDocCalcSetting = surFieldCodeSettings.SurveyFieldCodeSettingObject(surFieldCode.FID);

                    SurveyDocumentCalculation surDocumentCalcul = new SurveyDocumentCalculation(connection, surFieldCode, surDocCalcSetting);
                    // Parent is set before Add, so any setting created lazily later can read the
                    // project id from it.
                    surDocumentCalcul.Parent = this;
                    Add(surDocumentCalcul);
                }
            }
            catch (System.Exception ex)
            {
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw;
                }
                throw new LoadLayerObjectsException(ex, "SurveyDocumentCalculation");
            }
        }

        /// <summary>
        /// Saves all changes and commits all changed objects in the inner list.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method loops through all the nested child objects, saving
        /// each in turn.
        /// </para><para>
        /// All inserts, updates and deletes <b>must</b> occur in transactional
        /// (atomic) manner - either everything necessary for a persistent
        /// save must work, or the database updates in this method must have
        /// no net effect within a commit/rollback scope.
        /// </para><para>
        /// For instance, if an insert, an update, or delete is involved the
        /// operation <b>must</b> be wrapped inside a transaction. So the first
        /// step to implement in this method is to begin a transaction.
        /// For more information on transactions see the Multi Layer
        /// Oganizer documentation.
        /// </para><para>
        /// If any insert, update, or delete in this method fails,
        /// we need to <b>always</b> rollback any changes.
        /// </para><para>
        /// If every item was successful the transaction needs to be committed.
        /// </para>
        /// </remarks>
        public virtual void SaveInTransaction()
        {
            Autodesk.Map.IM.Data.Provider.Transaction transact = null;
            try
            {
                // The transaction is begun on the same connection the items use, so every save
                // inside Save() belongs to it.
                transact = connection.BeginTransaction();
                Save();
                transact.Commit();
            }
            // Survey Data Exception: SurveyDocumentCalculation & SurveyDocumentDistribution
            catch (SurveyDataException)
            {
                // For a survey data exception the transaction is committed, not rolled back, and
                // the exception is rethrown afterwards. A failure during that commit is only
                // logged.
                try
                {
                    if (transact != null)
                    {
                        transact.Commit();
                    }
                }
                catch (System.Exception rollbackException)
                {
                    ILog log = LogManager.GetLogger(typeof(SurveyDocumentCalculations));
                    log.Error(Resources.LogSaveCollectionDocumentCalculationsFailed, rollbackException);
                }
                throw;
            }
            catch
            {
                // For any other failure the changes are rolled back. A failure of the rollback
                // itself is ignored so that the original exception is the one rethrown.
                if (transact != null)
                {
                    try
                    {
                        transact.Rollback();
                    }
                    catch
                    {
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Gets/sets the value to indicate whether this
        /// list supports remove.
        /// </summary>
        public override bool AllowRemove
        {
            get { return false; }
        }

        #region Business Methods.
        /// <summary>
        /// Is called after a object has been inserted in the inner collection.
        /// </summary>
        /// <param name="index">Index of the layer object element that has been inserted.</param>
        /// <param name="value">The value of the object that has been inserted.</param>
        protected override void OnInsertComplete(int index, SurveyDocumentCalculation value)
        {
            // Inserted items are bound to this list's parent, project and field code list,
            // whatever values they carried before.
            if (value.Parent != this)
            {
                value.Parent = this;
            }

            // Writing FIDProject creates a setting for an item that has none, so every inserted
            // item ends up with a setting.
            if (this.fidProject != long.MinValue && value.FIDProject != this.fidProject)
            {
                value.FIDProject = this.fidProject;
            }

            if (surFieldCodeList != null && value.FIDFieldCodeList != surFieldCodeList.FID)
            {
                // This writes straight to the item's field code. It relies on the item having a
                // non-null field code.
                value.FIDFieldCodeList = surFieldCodeList.FID;
            }

            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// Is called after a object has been set in the inner collection.
        /// </summary>
        /// <param name="index">Index of the layer object element that has been set.</param>
        /// <param name="oldValue">The value of the object that was set previously.</param>
        /// <param name="newValue">The new value of the object that has been set.</param>
        protected override void OnSetComplete(int index, SurveyDocumentCalculation oldValue, SurveyDocumentCalculation newValue)
        {
            // Replaced items are bound to this list's parent, project and field code list in the
            // same way as inserted ones.
            if (newValue.Parent != this)
            {
                newValue.Parent = this;
            }

            if (this.fidProject != long.MinValue && newValue.FIDProject != this.fidProject)
            {
                newValue.FIDProject = this.fidProject;
            }

            if (surFieldCodeList != null && newValue.FIDFieldCodeList != surFieldCodeList.FID)
            {
                newValue.FIDFieldCodeList = surFieldCodeList.FID;
            }

            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// Is called after a object has been removed from the inner collection.
        /// </summary>
        /// <param name="index">Index of the layer object element that has been removed.</param>
        /// <param name="value">The value of the object that has been removed.</param>
        protected override void OnRemoveComplete(int index, SurveyDocumentCalculation value)
        {
            if (value.FieldCodeObject != null)
            {
                // Removal only marks the field code and the setting as deleted. The database rows
                // go away at the next save.
                value.FieldCodeObject.SetDeleted();
            }

            if (value.FieldCodeSettingObject != null)
            {
                value.FieldCodeSettingObject.SetDeleted();
            }

            base.OnRemoveComplete(index, value);
        }
        #endregion
    }
}
