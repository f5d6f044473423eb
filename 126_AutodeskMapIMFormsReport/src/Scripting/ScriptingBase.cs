using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using Autodesk.Map.IM.Forms.Report.Content;
using Autodesk.Map.IM.Forms.Report.Definition;

namespace Autodesk.Map.IM.Forms.Report.Scripting
{
  /// <summary>
  /// Common members of all scripting classes.
  /// </summary> 
  public class ScriptingBase
  {
    /// <summary>
    /// SetReport and SetSection must be assigned before a script runs, because most members use
    /// these fields directly.
    /// </summary>
    private Autodesk.Map.IM.Forms.Report.Definition.Report mReport;
    private Autodesk.Map.IM.Forms.Report.Content.Section mSection;
    private Autodesk.Map.IM.Forms.Report.Tools mTools;
    private ArrayList mFunctionParameters;

    public ScriptingBase()
    {
      // Created in the constructor, so FunctionParameters is never null.
      this.mFunctionParameters = new ArrayList();
    }


    /// <summary> 
    /// Sets this.Report. 
    /// </summary>
    internal Autodesk.Map.IM.Forms.Report.Definition.Report SetReport
    {
      set
      {
        this.mReport = value;
      }
    }

    /// <summary>
    /// Returns the Report-object.
    /// </summary> 
    internal Autodesk.Map.IM.Forms.Report.Definition.Report Report
    {
      get
      {
        return this.mReport;
      }
    }

    /// <summary> 
    /// Sets the current Section-object.
    /// </summary>
    internal Autodesk.Map.IM.Forms.Report.Content.Section SetSection
    {
      set
      {
        this.mSection = value;
      }
    }

    protected Host Host
    {
      get
      {
        return this.mReport.Host;
      }
    }


    /// <summary>
    /// Reference to the ReportEngineBase.
    /// </summary>
    public ReportEngineBase ReportEngine
    {
      get
      {
        return this.mReport.ReportEngine;
      }
    }


    /// <summary> 
    /// Reference to the IRecordReader. 
    /// </summary>
    public IRecordReader Record
    {
      get
      {
        // Precondition: some ancestor group must have a reader. The loop stops only on a non-null
        // reader and has no other exit.
        if (this.mSection.ParentGroup.RecordReader == null)
        {
          // Is always false for old reports because they don't have zone group creators.
          IRecordReader recordReader = default(IRecordReader);
          int parentIndex = 0;

          do
          {
            parentIndex = checked(parentIndex + 1);
            recordReader = this[parentIndex];
          } while (recordReader == null);

          return recordReader;
        }
        else
        {
          return this.mSection.ParentGroup.RecordReader;
        }
      }
    }

    /// <summary>
    /// Reference to the IRecordReader of the parent group.<para/>
    /// Example: Parent of the primary record.
    /// </summary>
    public IRecordReader ParentRecord
    {
      get
      {
        // Climbs three ParentGroup levels, so this is the same reader as this[1].
        return this.mSection.ParentGroup.ParentGroup.ParentGroup.RecordReader;
      }
    }

    /// <summary>
    /// Reference to the IRecordReader of a group entitled by the passed hierarchical index.
    /// </summary>
    /// <param name="parentIndex"></param>
    public IRecordReader this[int parentIndex]
    {
      get
      {
        // Index 0, or any index below 1, returns this section's own group reader. Each step climbs
        // two ParentGroup levels, so index 2 climbs four.
        Autodesk.Map.IM.Forms.Report.Content.Group parentGroup = this.mSection.ParentGroup;
        {
          int index1 = 1;
          int lastIndex = parentIndex;
          for (int index2 = index1; index2 <= lastIndex; index2 = checked(index2 + 1))
            parentGroup = parentGroup.ParentGroup.ParentGroup;
        }
        return parentGroup.RecordReader;
      }
    }

    /// <summary>
    /// Returns trueValue if the content of the specified column is true. 
    /// If false the returned text equals falseValue.
    /// If the content of the specified column is null, then nullValue is returned.
    /// Used with the MemoField object.
    /// </summary>
    public string CheckBoxValue(string columnName, string trueValue, string falseValue, string nullValue)
    {
      // DBNull is checked first so BoolValue never reads a null column. Record is looked up again
      // on each access.
      if (this.Record.IsDBNull(columnName))
        return nullValue;
      else if (this.Record.BoolValue(columnName))
        return trueValue;
      else
        return falseValue;
    }

    /// <summary>
    /// The AddError() procedure can insert a new line into the Errors.log
    /// </summary>
    public void AddError(string text)
    {
      this.mReport.AddError(text);
    }


    /// <summary> 
    /// Reference to the Tools class. 
    /// </summary>
    public Autodesk.Map.IM.Forms.Report.Tools Tools
    {
      get
      {
        // Created on first access and then reused for the lifetime of this scripting object.
        if (this.mTools == null)
          this.mTools = new Autodesk.Map.IM.Forms.Report.Tools();
        return this.mTools;
      }
    }


    /// <summary> 
    /// Reference to the ReportParameter.
    /// </summary>
    /// <param name="name"></param>
    public string Parameter(string name)
    {
      // A missing parameter gives an empty string, so scripts cannot tell it from a parameter
      // whose value is empty.
      if (this.mReport.Parameters.Contains(name))
        return this.mReport.Parameters.Item(name).Value;
      else
        return "";
    }


    /// <summary>
    /// This list transmits the parameters to the UserFunction_x().<para/>
    /// Additional informations should be 'saved' in this collection instead of a (global) variable.
    /// </summary>
    /// <remarks>
    /// If a (global) variable is used it won't be deleted while rendering the report. Therefore the value is still there
    /// when the script gets executed the second time (e.g. with a preview).
    /// </remarks>
    public ArrayList FunctionParameters
    {
      get
      {
        return this.mFunctionParameters;
      }
    }

    public object GetProperty(string name)
    {
      return this.mReport.GetProperty(name);
    }
  }
}
