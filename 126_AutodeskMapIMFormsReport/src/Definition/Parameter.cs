using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report.Definition
{
    /// <summary>
    /// Represents a parameter in a report.
    /// A parameter has a name and a string value and can be parsed by report agents to respond accordingly.
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Table constant: Table name for report parameter table.
        /// </summary>
        internal const string TB_RPT_PARAMETER = "TB_RPT_PARAMETER";

        /// <summary>
        /// Table constant: NAME - type STRING(50).
        /// </summary>
        internal const string TB_RPT_PARAMETER_NAME = "NAME";

        /// <summary>
        /// Table constant: CONTENT - type STRING(50).
        /// </summary>
        internal const string TB_RPT_PARAMETER_CONTENT = "CONTENT";

        /// <summary>
        /// Field: parameter name.
        /// </summary>
        private string mName;

        /// <summary>
        /// Field: parameter value.
        /// </summary>
        private string mValue;


        /// <summary>
        /// Initializes a new Parameter instance.
        /// </summary>
        public Parameter() : base()
        {
            mName = "";
            mValue = "";
        }


        /// <summary>
        /// Name property.
        /// </summary>
        [AttributeValidationRule(TB_RPT_PARAMETER, TB_RPT_PARAMETER_NAME)]
        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgParameterNameIsRequired")]
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                // Names are trimmed and upper-cased, so lookups ignore surrounding spaces and
                // letter case. For example, " title " becomes "TITLE".
                mName = value.Trim().ToUpper();
            }
        }
        /// <summary>
        /// Value property.
        /// </summary>
        [AttributeValidationRule(TB_RPT_PARAMETER, TB_RPT_PARAMETER_CONTENT)]
        public string Value
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
            }
        }

        /// <summary>
        /// Returns a string representation of a Parameter instance (property Name).
        /// </summary>
        /// <returns>Value of the property.</returns>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Represents a collection of parameters within a report.
    /// A parameter has a name and a string value and can be parsed by report agents to respond accordingly.
    /// </summary>
    public class Parameters : System.Collections.IEnumerable
    {
        /// <summary>
        /// Field: parameters.
        /// </summary>
        private System.Collections.Hashtable mItems;

        /// <summary>
        /// Field: parent report of a Parameters collection.
        /// </summary>
        private Report mReport;

        /// <summary>
        /// Initializes a new Parameters instance.
        /// </summary>
        /// <param name="report">Report to be used (not null/nothing).</param>
        internal Parameters(Report report) : base()
        {
            mItems = new System.Collections.Hashtable();
            mReport = report;
        }
        /// <summary>
        /// Returns the parent report of a Parameters collection.
        /// </summary>
        internal Report Report
        {
            get
            {
                return mReport;
            }
        }


        /// <summary>
        /// Clears the Parameters collection.
        /// </summary>
        internal void Clear()
        {
            // Clearing empties the in-memory table and also queues deletion of every stored
            // parameter for this report.
            mItems.Clear();
            Report.UpdateMemory("delete from TB_RPT_PARAMETER where report_id=" + Conversions.ToString(Report.Id));
            Report.HasChanged = true;
        }
        /// <summary>
        /// Returns the amount of defined parameters.
        /// </summary>
        public int Count()
        {
            return mItems.Count;
        }

        /// <summary>
        /// Adds a parameter to the Parameters collection.
        /// </summary>
        internal void Add(Parameter item)
        {
            // The key is the already normalized Name. A duplicate name makes Hashtable.Add throw.
            mItems.Add(item.Name, item);
            Report.HasChanged = true;
        }

        /// <summary>
        /// Removes a parameter from the Parameters collection.
        /// </summary>
        /// <param name="item">Parameter to be removed (not null/nothing).</param>
        internal void Remove(Parameter item)
        {
            mItems.Remove(item.Name);
            Report.HasChanged = true;
        }

        /// <summary>
        /// Adds a new parameter and appends it to Parameters collection.
        /// </summary>
        public void Add(string name, string value)
        {
            // The name is normalized the same way as Parameter.Name. A duplicate name is ignored
            // silently and keeps the first value.
            name = name.Trim().ToUpper();
            if (!Contains(name))
            {
                Parameter item = new Parameter();
                item.Name = name;
                item.Value = value;
                mItems.Add(name, item);
                Report.HasChanged = true;
            }
        }
        /// <summary>
        /// Returns true, if the parameter is stored in the Parameters collection.
        /// </summary>
        /// <param name="name">Parameter name (upper cased!).</param>
        public bool Contains(string name)
        {
            // Callers may pass any case or spacing, because the lookup key is normalized here as
            // well.
            return mItems.ContainsKey(name.Trim().ToUpper());
        }

        /// <summary>
        /// Returns a parameter instance.
        /// </summary>
        /// <param name="name">Parameter name (upper cased!).</param>
        public Parameter Item(string name)
        {
            // An unknown name returns null, not an exception, because the Hashtable indexer
            // returns null for a missing key.
            return (Parameter)(mItems[name.Trim().ToUpper()]);
        }

        /// <summary>
        /// For each ... in ... support.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Enumeration runs over the Hashtable values, so the order of the parameters is not
            // defined.
            return mItems.Values.GetEnumerator();
        }

        /// <summary>
        /// Restores a Parameters collection from the database.
        /// </summary>
        internal void Load()
        {
            // Clear also queues deletion of the stored rows and sets HasChanged, so even a plain
            // load marks the report as changed.
            Clear();
            RecordReader rr = new RecordReader(mReport.Connection);
            rr.Open("select * from tb_rpt_parameter where report_id=:p1", mReport.Id);
            while (rr.Read())
            {
                // Rows are added through the name-based Add, so a later duplicate name from the
                // table is dropped.
                Add(rr.StrValue(Parameter.TB_RPT_PARAMETER_NAME), rr.StrValue(Parameter.TB_RPT_PARAMETER_CONTENT));
            }
            rr.Close();
        }

        /// <summary>
        /// Saves a Parameters collection to the database (part of report).
        /// </summary>
        internal void Save()
        {
            // Saving replaces all stored rows: old ones are deleted and each current parameter is
            // inserted as a new row with a fresh ID.
            Report.ConnectionTools.ExecuteNonQuery("delete from tb_rpt_parameter where report_id=:p1", Report.Id);

            foreach (Parameter item in mItems.Values)
            {
                RecordWriter wr = new RecordWriter(Report.Connection, "tb_rpt_parameter");
                wr.Clear();
                wr.WriteNext("ID");
                wr.Write(Parameter.TB_RPT_PARAMETER_NAME, item.Name);
                wr.Write(Parameter.TB_RPT_PARAMETER_CONTENT, item.Value);
                wr.Write("REPORT_ID", Report.Id);
                wr.Insert();
            }
        }
    }
}
