/*
 * Holds the editable measures of one calculation project and keeps them in step with the project's
 * ControlDistances list. Loading wraps each stored record, and the insert, replace and remove
 * hooks copy each list change into that project list. Loading also takes the operator from the
 * first record that has one. It then creates the SurveyControlDistanceLogic that each measure's
 * validation rule uses and lets it connect all records to their end points, saving at once if only
 * that connecting changed them. The Operator setter pushes one operator FID onto every item, and
 * SaveInTransaction wraps the inherited Save in a transaction.
 */
using System;
using JetBrains.Annotations;
using System.ComponentModel;
using System.Collections.Generic;
using log4net;

using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    using Data;
    using Util;
    using Data.Provider;
    using Logic;
    using Properties;
    using Exceptions;
    using DataLayer;

    public class SurveyControlDistanceMeasures : StateLayerListBase<SurveyControlDistanceMeasure>
    {
        [NotNull]
        private readonly TBConnection connection;
        
        [NotNull]
        private readonly SurveyCalculationProject surCalculationProject;

        /// <summary>
        /// The operator given to new items and pushed onto all items. LoadList sets it from the
        /// first loaded record that has an OperatorFID.
        /// </summary>
        [CanBeNull]
        private SurveyOperator surOperator;
        
        [NotNull]
        private readonly Documents documentsOfWorkspace;

        /// <summary>
        /// Created in LoadList. Measures reach it through Parent.ControlDistanceLogic while they
        /// are being validated.
        /// </summary>
        [NotNull]
        private SurveyControlDistanceLogic controlDistanceLogic;
        
        public SurveyControlDistanceMeasures([NotNull] TBConnection connection, [NotNull] SurveyCalculationProject surCalculationProject, [NotNull] Documents documentsOfWorkspace)
        {
            // Each argument is stored at the moment it is tested, and LoadList needs all three.
            if ((this.connection = connection) == null)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            if ((this.surCalculationProject = surCalculationProject) == null)
            {
                throw new ArgumentNullException("surCalculationProject");
            }
            if ((this.documentsOfWorkspace = documentsOfWorkspace) == null)
            {
                throw new ArgumentNullException("documentsOfWorkspace");
            }

            LoadList();
        }

        public SurveyOperator Operator
        {
            get { return surOperator; }
            set
            {
                if (surOperator != value)
                {
                    surOperator = value;
                    // long.MinValue stands for "no operator", which matches the value LoadList
                    // treats as a record without one.
                    var operatorFID = (surOperator != null) ? surOperator.FID : long.MinValue;

                    foreach (var controlDistance in this)
                    {
                        // The value is compared first because the item's OperatorFID setter
                        // notifies on every assignment.
                        if (controlDistance.OperatorFID != operatorFID)
                        {
                            controlDistance.OperatorFID = operatorFID;
                        }
                    }
                }
            }
        }

        [NotNull]
        internal SurveyControlDistanceLogic ControlDistanceLogic { get { return controlDistanceLogic; } }

        public virtual void SaveInTransaction()
        {
            TBConnection connection = null;
            // The connection is taken from the first current item or, failing that, from the first
            // removed item. With neither, there is nothing to save and no transaction is opened.
            if (Count > 0)
            {
                var controlDistance = this[0];
                connection = controlDistance.Connection;
            }
            else if (RemovedItems != null && RemovedItems.Count > 0)
            {
                var controlDistance = RemovedItems[0];
                connection = controlDistance.Connection;
            }
            else
            {
                return;
            }

            Transaction txn = null;

            try
            {
                txn = connection.BeginTransaction();
                Save();

                txn.Commit();
            }
            catch (SurveyDataException)
            {
                // A SurveyDataException still commits whatever Save wrote before the exception is
                // rethrown. A failure of that commit is only logged, so the original exception is
                // the one that propagates.
                try
                {
                    if (txn != null)
                    {
                        txn.Commit();
                    }
                }
                catch (System.Exception ex)
                {
                    LogManager.GetLogger(typeof(StateLayerListBase<SurveyControlDistanceMeasure>)).Error(String.Format(Resources.LogSaveFeatureCollectionFailed, "SurveyControlDistanceMeasure"), ex);
                }

                throw;
            }
            catch
            {
                // Any other failure rolls the transaction back. Rollback errors are swallowed so
                // that the original exception is rethrown.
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

        /// <summary>
        /// Sets Active to false on each active item. For an item whose record then reports Changed,
        /// it raises ItemChanged with that item's index so bound views refresh.
        /// </summary>
        public void SetDetailPointInactive()
        {
            for (var i = 0; i < Count; i++)
            {
                var surControlDist = this[i];
                if (surControlDist.Active)
                {
                    surControlDist.Active = false;

                    if (surControlDist.Changed)
                        OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, i));
                }
            }
        }

        /// <summary>
        /// Works the same way as SetDetailPointInactive, but switches inactive items on.
        /// </summary>
        public void SetDetailPointActive()
        {
            for (var i = 0; i < Count; i++)
            {
                var surControlDist = this[i];
                if (!surControlDist.Active)
                {
                    surControlDist.Active = true;

                    if (surControlDist.Changed)
                        OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, i));
                }
            }
        }

        private void LoadList()
        {
            try
            {
                Clear();

                //surSessionOperatorFID can not be used when list is refreshed, because of that first loaded operator is used.
                var operatorFound = false;

                var surControlDists = surCalculationProject.ControlDistances;               
                foreach (SurveyControlDistance surControlDist in surControlDists)
                {
                    // The search stops at the first record whose OperatorFID is set; records after
                    // it never change the operator.
                    if (!operatorFound)
                    {
                        //The operator filter is only set when ControlDist contains a valid Operator.
                        if (surControlDist.OperatorFID != long.MinValue)
                        {
                            surOperator = new SurveyOperator(connection, surControlDist.OperatorFID);
                        }

                        if (surOperator != null)
                        {
                            operatorFound = true;
                        }
                    }

                    var surControlDistMeas = new SurveyControlDistanceMeasure(connection, surControlDist);
                    // Add fires OnInsertComplete, which makes this list the item's Parent. The
                    // record is already in the project list, so it is not added there again.
                    Add(surControlDistMeas);
                }

                // Created after all items are added. The measures' validation rule reads it
                // through Parent.
                controlDistanceLogic = new SurveyControlDistanceLogic(connection, documentsOfWorkspace, surCalculationProject);

                // Remembers whether the records were already modified before connecting. If they
                // were clean before ConnectMeasure and modified after it, the connection results
                // are saved at once. Edits that were already pending are left unsaved.
                bool dirty = (surControlDists).Modified;
                controlDistanceLogic.ConnectMeasure(surControlDists);
                if (!dirty && (surControlDists).Modified)
                    (surControlDists).Save();
            }
            catch (System.Exception ex)
            {
                // Exceptions that SurveyExceptionUtil rates as non-critical are wrapped in
                // LoadLayerObjectsException with the layer name. All others are rethrown
                // unchanged.
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                    throw;
                else
                    throw new LoadLayerObjectsException(ex, "SurveyControlDistanceMeasure");
            }
        }

        #region CollectionBase
        public override bool AllowNew
        {
            get { return true; }
        }

        /// <summary>
        /// Creates a new row for a binding source, using the project and the current operator. The
        /// row is flagged through IsAddNew so that CancelEdit can remove it, then added, which also
        /// copies it into the project list.
        /// </summary>
        protected override SurveyControlDistanceMeasure AddNew()
        {
            var surControlDistMeas = SurveyControlDistanceMeasure.Create(connection, surCalculationProject, surOperator);
            surControlDistMeas.IsAddNew(this);
            Add(surControlDistMeas);
                
            return surControlDistMeas;
        }

        protected override void OnInsertComplete(int index, SurveyControlDistanceMeasure value)
        {
            base.OnInsertComplete(index, value);

            // Keeps a Parent that was already set; for example, IsAddNew sets it before Add runs.
            if (value.Parent == null)
            {
                value.Parent = this;
            }

            // This check prevents a duplicate when the record came from the project list during
            // LoadList.
            if (!surCalculationProject.ControlDistances.Contains(value.ControlDistance))
            {
                surCalculationProject.ControlDistances.Add(value.ControlDistance);
            }
        }

        protected override void OnSetComplete(int index, SurveyControlDistanceMeasure oldValue, SurveyControlDistanceMeasure newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);

            if (newValue.Parent == null)
            {
                newValue.Parent = this;
            }

            // Writes to the same index in the project list, so it relies on both lists holding
            // their records in the same order.
            surCalculationProject.ControlDistances[index] = newValue.ControlDistance;
        }

        protected override void OnRemoveComplete(int index, SurveyControlDistanceMeasure value)
        {
            base.OnRemoveComplete(index, value);
            // Removes the record from the project list by value, not by index.
            surCalculationProject.ControlDistances.Remove(value.ControlDistance);
        }
        #endregion
    }
}
