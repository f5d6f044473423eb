/*
 * Holds the name and caption typed for a new feature class and revalidates each one as soon as it
 * is assigned. The name is checked against the rules declared for FeatureClass and, through
 * TableExistenceValidation, against the tables on the held connection. IExposeConnection hands
 * that connection to the table check.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// Validation rules for new featureclasses
    /// </summary>
    class FeatureClassValidator : ValidationBaseNotify, IExposeConnection
    {
        readonly Connection connection;

        public FeatureClassValidator([NotNull] Connection connection)
        {
            // Rejected up front because the table-existence rule reads this connection on every
            // validation.
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
            // The name starts as an empty string, not null.
            this.name = "";
            // On by default; when false, the table-existence rule accepts every name without
            // querying the database.
            TableExistenceValidationEnabled = true;
        }
        
        string name;

        [UnderlyingLayerValidationRule(typeof (FeatureClass), "Name")]
        [TableExistenceValidation]
        public string NameProperty
        {
            get { return name; }
            set {
                name = value;
                // The field is assigned before NotifyAndValidate so the rules see the new value.
                NotifyAndValidate("NameProperty");
            }
        }

        string caption;

        [UnderlyingLayerValidationRule(typeof (FeatureClass), "Caption")]
        public string CaptionProperty
        {
            get { return caption; }
            set
            {
                caption = value;
                NotifyAndValidate("CaptionProperty");
            }
        }

        public bool TableExistenceValidationEnabled { get; set;}

        #region IExposeConnection Members

        public Connection Connection
        {
            get { return connection; }
        }

        #endregion
    }
}
