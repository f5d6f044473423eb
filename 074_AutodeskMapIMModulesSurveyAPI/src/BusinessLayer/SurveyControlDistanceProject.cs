/*
 * Ties a calculation project to its control-distance measures so they can be edited as one unit.
 * The constructor checks its inputs and builds a SurveyControlDistanceMeasures list from the
 * project. The changed flag, Save and Reset cover both the project record and that list. The
 * tolerance is stored on the project, while Operator is handed to the list, which copies it onto
 * every measure. SaveInTransaction runs Save inside a transaction on the project's connection, and
 * deleting is refused.
 */
using System;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API.Logic;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    using Data;
    using Properties;
    using Util.Layers;
    using Data.Provider;
    using Exceptions;
    using DataLayer;

    public class SurveyControlDistanceProject : ExposeConnectionBase
    {
        [NotNull]
        private readonly SurveyCalculationProject surCalculationProject;

        [NotNull]
        private readonly SurveyControlDistanceMeasures surControlDistanceMeasures;

        /// <summary>
        /// The connection must be non-null and open, and the project and documents must be
        /// non-null; otherwise ArgumentNullException is thrown.
        /// </summary>
        [BlameCallerForException(typeof(ArgumentNullException))]
        public SurveyControlDistanceProject(TBConnection connection, SurveyCalculationProject surCalculationProject, [NotNull] Documents documentsOfWorkspace) : base(connection)
        {
            if ((connection == null) || (connection.State != System.Data.ConnectionState.Open))
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            if ((this.surCalculationProject = surCalculationProject) == null)
            {
                throw new ArgumentNullException("surCalculationProject");
            }
            if (documentsOfWorkspace == null)
            {
                throw new ArgumentNullException("documentsOfWorkspace");
            }

            // The list is built on the project's own connection, not on the connection argument.
            surControlDistanceMeasures = new SurveyControlDistanceMeasures(surCalculationProject.Connection, surCalculationProject, documentsOfWorkspace);
        }

        public SurveyCalculationProject SurveyCalculationProject
        {
            get { return surCalculationProject; }
        }

        public SurveyControlDistanceMeasures SurveyControlDistanceMeasures
        {
            get
            {
                return surControlDistanceMeasures;
            }
        }

        public override bool Changed
        {
            // Reports a change even when only the measures list is modified. Deleted and New, by
            // contrast, reflect the project alone.
            get { return SurveyCalculationProject.Changed || SurveyControlDistanceMeasures.Modified; }
        }

        public override bool Deleted
        {
            get { return SurveyCalculationProject.Deleted; }
        }

        public override bool New
        {
            get { return SurveyCalculationProject.New; }
        }

        [UnderlyingLayerValidationRule(typeof(SurveyCalculationProject), "ControlDistanceTolerance")]
        public double ControlDistanceTolerance
        {
            get { return surCalculationProject.ControlDistanceTolerance; }
            set
            {
                if (ControlDistanceTolerance != value)
                {
                    surCalculationProject.ControlDistanceTolerance = value;
                    NotifyAndValidate("ControlDistanceTolerance");
                }
            }
        }

        
        public SurveyOperator Operator
        {
            get { return SurveyControlDistanceMeasures.Operator; }
            set
            {
                // Only a real change reaches the list, whose setter then rewrites each measure's
                // OperatorFID.
                if (Operator != value)
                {
                    SurveyControlDistanceMeasures.Operator = value;
                    NotifyAndValidate("Operator");
                }
            }
        }

        /// <summary>
        /// Handles the transaction the same way as the list's SaveInTransaction: commit on success;
        /// commit and rethrow on SurveyDataException, logging any commit error; roll back and
        /// rethrow otherwise. Unlike the list version, it always opens a transaction.
        /// </summary>
        public virtual void SaveInTransaction()
        {
            TBConnection connection = surCalculationProject.Connection;
            Transaction txn = null;

            try
            {
                txn = connection.BeginTransaction();
                Save();

                txn.Commit();
            }
            catch (SurveyDataException)
            {
                try
                {
                    if (txn != null)
                    {
                        txn.Commit();
                    }
                }
                catch (System.Exception ex)
                {
                    LogManager.GetLogger(typeof(SurveyControlDistanceProject)).Error(String.Format(Resources.LogSaveFeatureFailed, "SurveyControlDistanceMeasure"), ex);
                }

                throw;
            }
            catch
            {
                if (txn != null)
                {
                    try
                    {
                        txn.Rollback();
                    }
                    catch
                    {
                    }
                }

                throw;
            }
        }

        public override void Save()
        {
            // The project and its measures are saved in one call, so inside SaveInTransaction they
            // share a transaction; the project record is written first.
            surCalculationProject.Save();

            SurveyControlDistanceMeasures.Save();
        }

        public override void Reset()
        {
            surCalculationProject.Reset();

            SurveyControlDistanceMeasures.Reset();
        }

        public override void SetDeleted()
        {
            // Always throws NotSupportedException, so the project cannot be deleted through this
            // wrapper.
            throw new NotSupportedException("It is not allowed to delete this layer.");
        }
    }
}
