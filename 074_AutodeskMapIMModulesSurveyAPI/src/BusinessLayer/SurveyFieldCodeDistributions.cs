using System;
using System.Data;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// Collection returning all fieldcode features of the underlying data storage
    /// </summary>
    public class SurveyFieldCodeDistributions : StateLayerListBase<SurveyFieldCodeDistribution>
    {
        private TBConnection connection;
        private SurveyFieldCodeList surFieldCodeList;

        /// <summary>
        /// Creates an instance of this class referring to the given connection for querying
        /// the underlying data storage.
        /// In case no valid connection is provided a System.ArgumentNullException is thrown.
        /// </summary>
        /// <param name="connection">The connection to work with.</param>
        public SurveyFieldCodeDistributions(TBConnection connection)
            : this(connection, null)
        {
        }

        /// <summary>
        /// Creates an instance of this class referring to the given connection for querying
        /// the underlying data storage.
        /// In case no valid connection is provided a System.ArgumentNullException is thrown.
        /// </summary>
        /// <param name="connection">The connection to work with.</param>
        /// <param name="surFieldCodeList">An existing fieldcode list object to get the parent referes from.</param>
        public SurveyFieldCodeDistributions(TBConnection connection, SurveyFieldCodeList surFieldCodeList)
        {
            // The connection is stored before the check, but the constructor throws when it is
            // null or not open, so no instance keeps an unusable connection.
            this.connection = connection;
            if (connection == null || connection.State != ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            // With no field code list, the collection stays empty, and records added to it cannot
            // create new field codes, since setExistingFieldCode needs the parent list.
            this.surFieldCodeList = surFieldCodeList;
            LoadDistributionsElements();
        }

        /// <summary>
        /// Returns the fieldcodelist where the surfieldcode elements should be parenting of.
        /// </summary>
        public SurveyFieldCodeList ParentSurveyFieldCodeList
        {
            get { return surFieldCodeList; }
        }

        /// <summary>
        /// Loads each fieldcode feature from the underlying data storage
        /// and creates the corresponding object model items.
        /// </summary>
        private void LoadDistributionsElements()
        {
            try
            {
                if (surFieldCodeList == null)
                {
                    return;
                }
                // Loading replaces the current contents; it produces one record per distribution
                // rule, so a code with three rules appears three times.
                Clear();
                foreach (SurveyFieldCode surFieldCode in surFieldCodeList.SurveyFieldCodes)
                {
                    if (surFieldCode.SurveyPointDistributions.Count > 0)
                    {
                        foreach (SurveyPointDistribution surPointDistribution in surFieldCode.SurveyPointDistributions)
                        {
                            SurveyFieldCodeDistribution surFieldCodeDistribution =
                                new SurveyFieldCodeDistribution(connection, surFieldCode, surPointDistribution);
                            surFieldCodeDistribution.Parent = this;
                            Add(surFieldCodeDistribution);
                        }
                    }
                    else
                    {
                        // A field code without rules still gets one record with a null rule, so
                        // every code in the list appears at least once.
                        SurveyFieldCodeDistribution surFieldCodeDistribution =
                            new SurveyFieldCodeDistribution(connection, surFieldCode, null);
                        surFieldCodeDistribution.Parent = this;
                        Add(surFieldCodeDistribution);
                    }
                }
            }
            catch (System.Exception e)
            {
                // Non-critical load errors are wrapped as LoadLayerObjectsException; critical ones
                // are rethrown unchanged.
                if (!SurveyExceptionUtil.IsNoCritical(e))
                {
                    throw;
                }
                throw new LoadLayerObjectsException(e, "SurveyFieldCodeDistribution");
            }
        }

        /// <summary>
        /// Returns a defined surveyfieldcode item ONLY by a valid fieldcode as argument .
        /// </summary>
        /// <param name="fieldCode">The fieldcode identifier.</param>
        /// <returns>The surveyfieldcode or <code>null</code> if none exists.</returns>
        public SurveyFieldCode SurveyFieldCodeItem(string fieldCode)
        {
            if (fieldCode == null || fieldCode == string.Empty)
            {
                throw new ArgumentNullException("fieldCode", Resources.NullOrEmptyFieldcode);
            }
            foreach (SurveyFieldCodeDistribution surFieldCodeDistribution in this)
            {
                // The comparison is ordinal, so it is case-sensitive; the first matching record
                // wins, which is fine because records with the same code share one field code
                // object.
                if (String.Compare(surFieldCodeDistribution.FieldCode, fieldCode, StringComparison.Ordinal) == 0)
                {
                    return surFieldCodeDistribution.FieldCodeObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates a new object with the expected initial state (New) and adds it to the collection.
        /// </summary>
        /// <returns>The created object.</returns>
        protected override SurveyFieldCodeDistribution AddNew()
        {
            SurveyFieldCodeDistribution distribution = SurveyFieldCodeDistribution.Create(connection);
            Add(distribution);
            return distribution;
        }

        /// <inheritdoc />
        protected override void OnRemoveComplete(int index, SurveyFieldCodeDistribution value)
        {
            base.OnRemoveComplete(index, value);
            // Removing a record only detaches its rule from the field code's list; the rule row is
            // not marked deleted here.
            if (value.PointDistributionObject != null)
            {
                // A record created but never given a field code has a null FieldCodeObject; if it
                // holds a rule, this access would throw. A rule cannot be created without a field
                // code, but one can be assigned through PointDistributionObject.
                if (value.FieldCodeObject.SurveyPointDistributions.Contains(value.PointDistributionObject))
                {
                    value.FieldCodeObject.SurveyPointDistributions.Remove(value.PointDistributionObject);
                }
            }
        }

        /// <inheritdoc />
        protected override void OnInsertComplete(int index, SurveyFieldCodeDistribution value)
        {
            base.OnInsertComplete(index, value);
            if (value != null)
            {
                // Every inserted record gets this collection as Parent, including records added by
                // AddNew, so FieldCode can find the parent list.
                value.Parent = this;
            }
        }
    }
}
