// Stand-in for the report engine's designer runtime (craxddrt, COM interop ThirdParty.craxddrt20). Reports
// are not rendered: a report definition is kept in memory (areas, sections, their text and field objects,
// groups, summary, formula and parameter fields, data tables and links) and SaveAs writes it out as text.
// No OLE DB provider is here: a data table's fields are read from the schema that the ADOX stand-in made
// on the same connection string.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace ThirdParty.craxddrt20
{
    /// <summary>
    /// Keeps a report definition as a tree of plain objects. A Report owns an ordered list of
    /// Areas, each Area owns numbered Sections, and each Section holds the text, field and
    /// subreport objects placed in it. A field object keeps only the name string of the field it
    /// shows, so nothing links it back to a definition. A subreport's inner Report is created on
    /// its first OpenSubreport call and is written out inside its parent's dump. The area kinds and
    /// other option values are fixed here, not asked of any engine.
    /// </summary>
    public enum CRAreaKind { crReportHeader = 1, crPageHeader = 2, crGroupHeader = 3, crDetail = 4, crGroupFooter = 5, crPageFooter = 7, crReportFooter = 8 }
    public enum CRAlignment { crDefaultAlign = 0, crLeftAlign = 1, crHorCenterAlign = 2, crRightAlign = 3 }
    public enum CRSortDirection { crAscendingOrder = 0, crDescendingOrder = 1 }
    public enum CRGroupCondition { crGCAnyValue = 0 }
    public enum CRSummaryType { crSTSum = 0, crSTMaximum = 4, crSTMinimum = 5 }
    public enum CRHierarchicalSummaryType { crHierarchicalSummaryNone = 0 }
    public enum CRLineStyle { crLSNoLine = 0 }
    public enum CRLinkJoinType { crJTEqual = 4 }
    public enum CRLinkLookUpType { crLTLookupParallel = 1 }
    public enum CRFieldValueType { crNumberField = 7 }
    public enum CRCurrencySymbolType { crCSTNoSymbol = 0, crCSTFixedSymbol = 1, crCSTFloatingSymbol = 2 }
    public enum CRPaperOrientation { crPortrait = 1, crLandscape = 2 }
    public enum CRReportFileFormat { cr80FileFormat = 2 }
    public enum CRSectionAreaFormatConditionFormulaType
    {
        crSectionAreaSuppressConditionFormulaType = 0,
        crSectionAreaSuppressConditionFormula = 0,
        crSectionAreaNewPageBeforeConditionFormulaType = 1,
        crSectionAreaNewPageAfterConditionFormulaType = 2
    }
    public enum CRNumericFieldFormatConditionFormulaType { crNFFCurrencySymbolFixedString = 0 }
    public enum CRFontColorConditionFormulaType { crFontStyleConditionFormulaType = 0 }

    public interface IFieldDefinition
    {
        string Name { get; }
    }

    public class Application
    {
        public Report NewReport()
        {
            return new Report();
        }
    }

    public class Report
    {
        public Report()
        {
            foreach (CRAreaKind kind in new[] { CRAreaKind.crReportHeader, CRAreaKind.crPageHeader, CRAreaKind.crDetail,
                CRAreaKind.crReportFooter, CRAreaKind.crPageFooter })
            {
                Areas.Insert(Areas.Count, new Area(this, kind, null));
            }
        }

        public Areas Areas { get; } = new Areas();
        public Database Database { get; } = new Database();
        public string RecordSelectionFormula { get; set; } = string.Empty;
        public CRPaperOrientation PaperOrientation { get; set; } = CRPaperOrientation.crPortrait;
        public SummaryFieldDefinitions SummaryFields { get; } = new SummaryFieldDefinitions();
        public SortFields GroupSortFields { get; } = new SortFields();
        public RunningTotalFieldDefinitions RunningTotalFields { get; } = new RunningTotalFieldDefinitions();
        public FormulaFieldDefinitions FormulaFields { get; } = new FormulaFieldDefinitions();
        public ParameterFieldDefinitions ParameterFields { get; } = new ParameterFieldDefinitions();

        /// <summary>The printable width of a section in twips: 7.5 inches upright, 10 inches across.</summary>
        internal int SectionWidth
        {
            // These two fixed widths apply whatever the paper size or margins, where the library
            // takes a section's width from the printer's page and margins; a section copies this
            // value only when it is created, so changing PaperOrientation afterwards leaves
            // existing sections as they were.
            get { return PaperOrientation == CRPaperOrientation.crLandscape ? 14400 : 10800; }
        }

        /// <summary>Adds a group header and footer pair; level 0 is the outermost, nearest the page header.</summary>
        public void AddGroup(short groupNumber, object conditionField, CRGroupCondition condition, CRSortDirection sortDirection)
        {
            int detail = Areas.IndexOf(CRAreaKind.crDetail);
            int headers = 0;
            foreach (Area a in Areas)
            {
                if (a.Kind == CRAreaKind.crGroupHeader) headers++;
            }
            int level = Math.Min(groupNumber, headers);
            int firstHeader = detail - headers;
            Areas.Insert(firstHeader + level, new Area(this, CRAreaKind.crGroupHeader, conditionField) { SortDirection = sortDirection });
            Areas.Insert(Areas.IndexOf(CRAreaKind.crDetail) + 1 + (headers - level), new Area(this, CRAreaKind.crGroupFooter, conditionField));
        }

        /// <summary>
        /// fileFormat is not used, and the same text is written for any value, where the library
        /// writes a report file in the format it is given.
        /// </summary>
        public void SaveAs(string fileName, CRReportFileFormat fileFormat)
        {
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                Write(writer, string.Empty);
            }
        }

        /// <summary>Writes the definition, a subreport's inside its object, one more step in.</summary>
        private void Write(TextWriter writer, string indent)
        {
            writer.WriteLine(indent + "orientation " + PaperOrientation);
            foreach (DatabaseTable table in Database.Tables)
            {
                writer.WriteLine(indent + "table " + table.Name + " " + table.ConnectionString);
            }
            writer.WriteLine(indent + "select " + RecordSelectionFormula);
            foreach (Area area in Areas)
            {
                writer.WriteLine(indent + "area " + area.Kind + (area.Suppress ? " suppressed" : string.Empty));
                foreach (Section section in area.Sections)
                {
                    writer.WriteLine(indent + "  section " + section.Name + " " + section.Height + (section.Suppress ? " suppressed" : string.Empty));
                    foreach (object item in section.ReportObjects)
                    {
                        writer.WriteLine(indent + "    " + item);
                        SubreportObject subreport = item as SubreportObject;
                        if (subreport != null && subreport.mSubreport != null)
                        {
                            subreport.mSubreport.Write(writer, indent + "      ");
                        }
                    }
                }
            }
        }
    }

    public class Areas : IEnumerable
    {
        private readonly List<Area> mAreas = new List<Area>();

        public int Count { get { return mAreas.Count; } }

        public Area this[int index] { get { return mAreas[index - 1]; } }

        internal void Insert(int position, Area area) { mAreas.Insert(position, area); }

        internal int IndexOf(CRAreaKind kind) { return mAreas.FindIndex(a => a.Kind == kind); }

        public IEnumerator GetEnumerator() { return mAreas.ToArray().GetEnumerator(); }
    }

    public class Area
    {
        internal Area(Report report, CRAreaKind kind, object groupConditionField)
        {
            Report = report;
            Kind = kind;
            GroupConditionField = groupConditionField;
            Sections = new Sections(this);
            Sections.Add(kind.ToString().Substring(2) + "Section");
        }

        internal Report Report { get; }
        public CRAreaKind Kind { get; }
        public bool Suppress { get; set; }
        public Sections Sections { get; }
        public object GroupConditionField { get; }
        public CRSortDirection SortDirection { get; set; }
        public bool EnableHierarchicalGroupSorting { get; set; }
        public object InstanceIDField { get; private set; }
        public object ParentIDField { get; private set; }

        public void SetInstanceIDField(object field) { InstanceIDField = field; }

        public void SetParentIDField(object field) { ParentIDField = field; }
    }

    public class Sections : IEnumerable
    {
        private readonly Area mArea;
        private readonly List<Section> mSections = new List<Section>();

        internal Sections(Area area) { mArea = area; }

        public int Count { get { return mSections.Count; } }

        /// <summary>Sections are numbered from 1.</summary>
        public Section this[int index] { get { return mSections[index - 1]; } }

        public Section Add(string name)
        {
            Section section = new Section(mArea, name);
            mSections.Add(section);
            return section;
        }

        public IEnumerator GetEnumerator() { return mSections.GetEnumerator(); }
    }

    public class Section
    {
        private readonly Dictionary<CRSectionAreaFormatConditionFormulaType, string> mFormulas = new Dictionary<CRSectionAreaFormatConditionFormulaType, string>();

        internal Section(Area parent, string name)
        {
            Parent = parent;
            Name = name;
            Width = parent.Report.SectionWidth;
            Height = 240;
        }

        public Area Parent { get; }
        public string Name { get; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Suppress { get; set; }
        public bool NewPageAfter { get; set; }
        public List<object> ReportObjects { get; } = new List<object>();

        public void set_ConditionFormula(CRSectionAreaFormatConditionFormulaType formulaType, string formula)
        {
            mFormulas[formulaType] = formula;
        }

        public TextObject AddTextObject(string text, int left, int top, object section)
        {
            TextObject textObject = new TextObject(this, text) { Left = left, Top = top };
            ReportObjects.Add(textObject);
            return textObject;
        }

        /// <summary>The field is a "{table.field}" name or a field definition of the report.</summary>
        public FieldObject AddFieldObject(object field, int left, int top)
        {
            IFieldDefinition definition = field as IFieldDefinition;
            FieldObject fieldObject = new FieldObject(this, definition != null ? definition.Name : (string)field) { Left = left, Top = top };
            ReportObjects.Add(fieldObject);
            return fieldObject;
        }

        public SubreportObject AddSubreportObject(string name, int left, int top)
        {
            SubreportObject subreport = new SubreportObject(this, name) { Left = left, Top = top };
            ReportObjects.Add(subreport);
            return subreport;
        }
    }

    public class Font
    {
        public bool Bold { get; set; }
    }

    public abstract class ReportObject
    {
        protected ReportObject(Section parent) { Parent = parent; }

        public Section Parent { get; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool CanGrow { get; set; }
        public bool Suppress { get; set; }
    }

    public class TextObject : ReportObject
    {
        internal TextObject(Section parent, string text) : base(parent) { Text = text; }

        public string Text { get; set; }
        public Font Font { get; } = new Font();
        public CRAlignment HorAlignment { get; set; }
        public int LeftIndent { get; set; }

        public override string ToString()
        {
            return string.Format("text \"{0}\" at {1},{2} width {3}", Text, Left, Top, Width);
        }
    }

    public class FieldObject : ReportObject
    {
        private readonly Dictionary<object, string> mFormulas = new Dictionary<object, string>();

        internal FieldObject(Section parent, string field) : base(parent) { Field = field; }

        public string Field { get; }
        public Font Font { get; } = new Font();
        public CRAlignment HorAlignment { get; set; }
        public int LeftIndent { get; set; }
        public string CurrencySymbol { get; set; }
        public CRCurrencySymbolType CurrencySymbolType { get; set; }

        public void set_ConditionFormula(object formulaType, string formula)
        {
            mFormulas[formulaType] = formula;
        }

        public override string ToString()
        {
            return string.Format("field {0} at {1},{2} width {3}", Field, Left, Top, Width);
        }
    }

    public class SubreportObject : ReportObject
    {
        internal Report mSubreport;

        internal SubreportObject(Section parent, string name) : base(parent) { Name = name; }

        public string Name { get; }
        public CRLineStyle TopLineStyle { get; set; }
        public CRLineStyle BottomLineStyle { get; set; }
        public CRLineStyle LeftLineStyle { get; set; }
        public CRLineStyle RightLineStyle { get; set; }
        public SubreportLinks Links { get; } = new SubreportLinks();

        public Report OpenSubreport()
        {
            return mSubreport ?? (mSubreport = new Report());
        }

        public override string ToString()
        {
            return "subreport " + Name;
        }
    }

    public class SubreportLinks : List<KeyValuePair<string, ParameterFieldDefinition>>
    {
        public void Add(string mainReportField, ParameterFieldDefinition parameterField)
        {
            Add(new KeyValuePair<string, ParameterFieldDefinition>(mainReportField, parameterField));
        }
    }

    public class Database
    {
        public DatabaseTables Tables { get; } = new DatabaseTables();
        public TableLinks Links { get; } = new TableLinks();

        public void AddOLEDBSource(string connectionString, string tableName)
        {
            DatabaseTable table = new DatabaseTable(tableName, connectionString);
            ADOX.Catalog catalog;
            ADOX.Table schema = ADOX.Catalog.Created.TryGetValue(connectionString, out catalog) ? catalog.Tables.Find(t => t.Name == tableName) : null;
            for (int i = 0; schema != null && i < schema.Columns.Count; i++)
            {
                table.Fields.Add(new DatabaseFieldDefinition(table, ((ADOX.Column)schema.Columns[i]).Name));
            }
            Tables.Add(table);
        }
    }

    public class DatabaseTables : IEnumerable
    {
        private readonly List<DatabaseTable> mTables = new List<DatabaseTable>();

        public int Count { get { return mTables.Count; } }

        /// <summary>Tables are numbered from 1.</summary>
        public DatabaseTable this[int index] { get { return mTables[index - 1]; } }

        internal void Add(DatabaseTable table) { mTables.Add(table); }

        public IEnumerator GetEnumerator() { return mTables.GetEnumerator(); }
    }

    public class DatabaseTable
    {
        internal DatabaseTable(string name, string connectionString)
        {
            Name = name;
            ConnectionString = connectionString;
        }

        public string Name { get; }
        public string ConnectionString { get; }
        public List<DatabaseFieldDefinition> Fields { get; } = new List<DatabaseFieldDefinition>();
    }

    public class DatabaseFieldDefinition : IFieldDefinition
    {
        public DatabaseFieldDefinition(DatabaseTable table, string fieldName)
        {
            Table = table;
            DatabaseFieldName = fieldName;
        }

        public DatabaseTable Table { get; }
        public string DatabaseFieldName { get; }
        public string Name { get { return "{" + Table.Name + "." + DatabaseFieldName + "}"; } }
    }

    public class TableLink
    {
        public DatabaseTable SourceTable { get; set; }
        public DatabaseTable DestinationTable { get; set; }
        public string SourceField { get; set; }
        public string DestinationField { get; set; }
        public CRLinkJoinType JoinType { get; set; }
    }

    public class TableLinks : List<TableLink>
    {
        /// <summary>
        /// lookUpType, partialMatch and indexInUse are dropped, so only the two tables, the two
        /// fields and the join type are kept, where the library keeps all of these on the link.
        /// </summary>
        public TableLink Add(DatabaseTable sourceTable, DatabaseTable destinationTable, string sourceField, string destinationField,
            CRLinkJoinType joinType, CRLinkLookUpType lookUpType, bool partialMatch, short indexInUse)
        {
            TableLink link = new TableLink { SourceTable = sourceTable, DestinationTable = destinationTable, SourceField = sourceField,
                DestinationField = destinationField, JoinType = joinType };
            Add(link);
            return link;
        }
    }

    public class SummaryFieldDefinition : IFieldDefinition
    {
        public short GroupNumber { get; set; }
        public string SummarizedField { get; set; }
        public CRSummaryType SummaryType { get; set; }
        public CRHierarchicalSummaryType HierarchicalSummaryType { get; set; }
        public string Name { get { return SummaryType + " of " + SummarizedField; } }
    }

    public class SummaryFieldDefinitions : List<SummaryFieldDefinition>
    {
        /// <summary>
        /// secondField is dropped, where the library uses it for summary types that take a second
        /// field, such as a weighted average.
        /// </summary>
        public SummaryFieldDefinition Add(short groupNumber, string summarizedField, CRSummaryType summaryType, object secondField)
        {
            SummaryFieldDefinition summary = new SummaryFieldDefinition { GroupNumber = groupNumber, SummarizedField = summarizedField, SummaryType = summaryType };
            Add(summary);
            return summary;
        }
    }

    public class SortField
    {
        public IFieldDefinition Field { get; set; }
        public CRSortDirection SortDirection { get; set; }
    }

    public class SortFields : List<SortField>
    {
        public SortField Add(IFieldDefinition field, CRSortDirection sortDirection)
        {
            SortField sort = new SortField { Field = field, SortDirection = sortDirection };
            Add(sort);
            return sort;
        }
    }

    public class RunningTotalFieldDefinition : IFieldDefinition
    {
        internal RunningTotalFieldDefinition(string name) { Name = "{#" + name + "}"; }

        public string Name { get; }
        public object SummarizedField { get; private set; }
        public CRSummaryType SummaryType { get; set; }
        public string EvaluateConditionFormula { get; set; } = string.Empty;

        public void SetSummarizedField(object field) { SummarizedField = field; }
    }

    public class RunningTotalFieldDefinitions : List<RunningTotalFieldDefinition>
    {
        public RunningTotalFieldDefinition Add(string name)
        {
            RunningTotalFieldDefinition total = new RunningTotalFieldDefinition(name);
            Add(total);
            return total;
        }
    }

    public class FormulaFieldDefinition : IFieldDefinition
    {
        internal FormulaFieldDefinition(string name, string text)
        {
            Name = "{@" + name + "}";
            Text = text;
        }

        public string Name { get; }
        public string Text { get; set; }

        /// <summary>Checks only that the formula's parentheses and braces pair up; there is no formula language here.</summary>
        public void Check(out bool isValid, out string errorMessage)
        {
            int depth = 0;
            foreach (char c in Text ?? string.Empty)
            {
                if (c == '(' || c == '{') depth++;
                else if ((c == ')' || c == '}') && --depth < 0) break;
            }
            isValid = depth == 0 && !string.IsNullOrEmpty(Text);
            errorMessage = isValid ? string.Empty : "The formula is empty or its brackets do not pair up.";
        }
    }

    public class FormulaFieldDefinitions : List<FormulaFieldDefinition>
    {
        public FormulaFieldDefinition Add(string name, string text)
        {
            FormulaFieldDefinition formula = new FormulaFieldDefinition(name, text);
            Add(formula);
            return formula;
        }
    }

    public class ParameterFieldDefinition : IFieldDefinition
    {
        internal ParameterFieldDefinition(string name, CRFieldValueType valueType)
        {
            Name = "{?" + name + "}";
            ValueType = valueType;
        }

        public string Name { get; }
        public CRFieldValueType ValueType { get; }
    }

    public class ParameterFieldDefinitions : List<ParameterFieldDefinition>
    {
        public ParameterFieldDefinition Add(string name, CRFieldValueType valueType)
        {
            ParameterFieldDefinition parameter = new ParameterFieldDefinition(name, valueType);
            Add(parameter);
            return parameter;
        }
    }
}
