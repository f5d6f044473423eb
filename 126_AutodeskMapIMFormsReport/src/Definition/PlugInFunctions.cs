/*
 * Keeps a report's plug-in function definitions in a hashtable keyed by name, and moves them to
 * and from the tb_rpt_plugin table. Load clears the list and reads the rows for the report id.
 * Save deletes those rows and inserts one row per entry. GetDataTable and GetValue load the
 * entry's class from an assembly and cache the instance on the report under an
 * assembly#namespace#class key. Each call hands the instance the section and report, then reads a
 * named property by late binding. Failures are recorded on the report instead of being thrown.
 */
using System;
using System.Collections;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.Content;
using Autodesk.Map.IM.Config;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Map.IM.Forms.Report.Scripting;
using System.IO;


namespace Autodesk.Map.IM.Forms.Report.Definition
{
    public class PlugInFunctions : System.Collections.IEnumerable
    {
        /// <summary>
        /// Keys are trimmed, upper-cased names, so lookups ignore case and surrounding spaces: "
        /// sum " and "Sum" both reach the entry stored as "SUM".
        /// </summary>
        private Hashtable mItems;
        private Report mReport;

        internal PlugInFunctions(Report report)
        {
            mItems = new Hashtable();
            mReport = report;
        }

        internal Report Report
        {
            get { return mReport; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return mItems.Values.GetEnumerator();
        }

        internal void Clear()
        {
            mItems.Clear();
            // The report id is joined straight into the delete text handed to UpdateMemory, and
            // the report is then flagged as changed.
            this.Report.UpdateMemory("delete from tb_rpt_plugin where report_id=" + Conversions.ToString(Report.Id));
            this.Report.HasChanged = true;
        }

        public PlugInFunction Add(string name)
        {
            // Normalizing before Contains makes the duplicate check match the stored key, so
            // adding "abc" after "ABC" throws.
            name = name.Trim().ToUpper();
            if (this.Contains(name))
            {
                throw new System.Exception("PluginFunction with that Name already exists");
            }
            else
            {
                // The new function enters the list through the internal Add.
                PlugInFunction item = new PlugInFunction(this) { Name = name };
                this.Add(item);
                return item;
            }
        }

        internal void Add(PlugInFunction item)
        {
            item.Name = item.Name.Trim().ToUpper();
            // Hashtable.Add throws ArgumentException if the normalized name already exists; this
            // overload does no Contains check of its own.
            mItems.Add(item.Name, item);
            this.Report.HasChanged = true;
        }

        internal void Remove(PlugInFunction item)
        {
            mItems.Remove(item.Name);
            this.Report.HasChanged = true;
        }

        public bool Contains(string name)
        {
            return mItems.ContainsKey(name.Trim().ToUpper());
        }

        public PlugInFunction Item(string name)
        {
            // The Hashtable indexer yields null for an unknown name, so callers get null rather
            // than an exception.
            return (PlugInFunction)mItems[name.Trim().ToUpper()];
        }

        internal void Load()
        {
            // Clear also sends the delete for this report and sets HasChanged, so loading marks
            // the report as changed.
            Clear();
            RecordReader reader = new RecordReader(mReport.Connection);

            reader.Open("select * from tb_rpt_plugin where report_id=:p1", mReport.Id);
            while (reader.Read())
            {
                PlugInFunction item = new PlugInFunction(this);
                reader.ReadProperties(item);
                // Names read from the table are stored as read, without trimming or upper-casing,
                // and a repeated name makes Hashtable.Add throw.
                mItems.Add(item.Name, item);
            }
            reader.Close();
           

        }

        internal void Save()
        {
            // Saving rewrites rather than updates: all rows for the report are deleted first, then
            // every entry is inserted again.
            this.Report.ConnectionTools.ExecuteNonQuery("delete from tb_rpt_plugin where report_id=:p1", this.Report.Id);

            PlugInFunction item;
            RecordWriter writer = new RecordWriter(this.Report.Connection, "tb_rpt_plugin");


			foreach (var c in mItems.Values) {
                item = (PlugInFunction)c;
                // Clearing the writer before each row keeps values from the previous item out of
                // the next insert.
                writer.Clear();

                writer.WriteNext("ID");
                writer.Write("REPORT_ID", this.Report.Id);
                writer.WriteProperties(item);
                writer.Insert();
            }
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        internal DataTable? GetDataTable(PlugInFunction item, string functionName, Content.Section section)
        {
            DataTable? table = null;
            string ns;
            string name;
            ScriptingBase? instance = null;

            // For assembly "Ext.dll", namespace "My.Ns" and class "Calc" the key is
            // "EXT.DLL#MY.NS#CALC", so all functions of one class share one cached instance per
            // report.
            name = item.AssemblyName + "#" + item.ClassNamespace + "#" + item.ClassName;
            name = name.ToUpper();


            table = null;

            try
            {

                if (mReport.ExternalAssemblies.ContainsKey(name))
                {
                    instance = (ScriptingBase)mReport.ExternalAssemblies[name];
                }
                else
                {
                    // BinDirectory is joined with no separator added; if no file exists there, the
                    // vertical bin directory is tried instead.
                    string path = mReport.BinDirectory() + item.AssemblyName;
                    if (!File.Exists(path))
                    {
                        path = Path.Combine(InstallationInfo.VerticalBinDirectory.FullName, item.AssemblyName);
                    }
                    Assembly curAssembly = Assembly.LoadFrom(path);

                    ns = item.ClassNamespace + "." + item.ClassName;
                    // GetType is called with throwOnError and ignoreCase both true, so a missing
                    // type throws into the catch below and the class name matches in any case.
                    instance = (ScriptingBase)Activator.CreateInstance(curAssembly.GetType(ns, true, true));
                    mReport.ExternalAssemblies.Add(name, instance);
                }

                // Section and report are set on every call because the cached instance is reused
                // across calls and sections.
                instance.SetSection = section;
                instance.SetReport = mReport;
                // CallType.Get reads a property named functionName on the instance, and the result
                // is cast to DataTable.
                table = (DataTable)Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(instance, functionName, CallType.Get);
            }
            catch (System.Exception ex)
            {
                // After any failure the error is added to the report and the method returns null.
                this.Report.AddError("PlugIn Function " + item.Name + "." + functionName + ":" + ex.Message);
            }

            return table;
        }

        internal string GetValue(PlugInFunction item, string functionName, string itemName, Content.Section section)
        {
            string ret;
            string ns;
            string name;
            ScriptingBase? instance = null;

            name = item.AssemblyName + "#" + item.ClassNamespace + "#" + item.ClassName;
            name = name.ToUpper();

            ret = "";

            try
            {

                if (mReport.ExternalAssemblies.ContainsKey(name))
                {
                    instance = (ScriptingBase)mReport.ExternalAssemblies[name];
                }
                else
                {
                    string path = mReport.BinDirectory() + item.AssemblyName;
                    if (!File.Exists(path))
                    {
                        path = Path.Combine(InstallationInfo.VerticalBinDirectory.FullName, item.AssemblyName);
                    }
                    Assembly curAssembly = Assembly.LoadFrom(path);
                    ns = item.ClassNamespace + "." + item.ClassName;
                    instance = (ScriptingBase)Activator.CreateInstance(curAssembly.GetType(ns, true, true));
                    mReport.ExternalAssemblies.Add(name, instance);
                }

                instance.SetSection = section;
                instance.SetReport = mReport;

                // The property value is turned into text with Conversions.ToString.
                ret = Conversions.ToString(Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(instance, functionName, CallType.Get));
            }
            catch (System.Exception ex)
            {
                this.Report.AddError("PlugIn Function " + item.Name + "." + functionName + ":" + ex.Message);
                // On failure the item name in braces is returned, for example "{Total}", so the
                // output shows which item could not be filled.
                ret = "{" + itemName + "}";
            }

            return ret;
        }
    }
}
