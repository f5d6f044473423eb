/*
 * Declares the search-condition dialog as a document form and holds the state its other partial
 * half shares: the condition being edited, its topology and the feature classes offered for SQL
 * generation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Utilities;
using FeatureClass = Autodesk.Map.IM.Data.FeatureClass;
using Table = Autodesk.Map.IM.Data.Table;
using UtilityEntity = Autodesk.Map.IM.Data.UtilityEntity;
using Autodesk.Map.IM.Collections.Generic;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// The search condition form
    /// </summary>
    internal partial class SearchConditionForm : DocumentForm
    {
        #region Private Fields

        /// <summary>
        /// The bound controls, the error provider and the OK check all read and write the condition
        /// through this wrapper.
        /// </summary>
        private readonly DynamicValidationBaseNotifyWrapper<NetworkSearchCondition> conditionWrapper;
        /// <summary>
        /// Only logical topologies are handled; other types throw NotImplementedException while the
        /// form is built and loaded.
        /// </summary>
        private readonly Topology _topology;
        /// <summary>
        /// Kept in step with the clbFeatures items, so checked index i maps to the feature class at
        /// i; PopulateClbFeatures refills both together.
        /// </summary>
        private IList _featureClasses;

        #endregion

    }
}
