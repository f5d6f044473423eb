/*
 * Builds the runtime content of one report section from its definition and then lays that content
 * out on pages. ReadContent either reads rows from a database, plug-in or in-memory table, or
 * creates a single record, and fills each record with zones and elements. Their texts have brace
 * placeholders resolved by InsertParameters. Placeholders that depend on paging are left in the
 * text and resolved by InsertParameters2 when CreatePagesRecord copies elements onto the current
 * page. PreScan must run before ReadContent for SUM and AVG to work: it registers columns in the
 * parent group's Sum table, PreProcess adds each row's values to them, and FunSum and FunAvg read
 * the totals. mSqlBuffer caches SQL-expression results and is cleared at the start of each
 * ReadContent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using log4net;

namespace Autodesk.Map.IM.Forms.Report.Content
{
    class Section
    {
        /// <summary>
        /// Signature of handlers told about each placed text element whose control has
        /// SuppressDuplicates set; the element passed is the page copy, already added to the page.
        /// </summary>
        public delegate void SuppressDuplicatesReportItemCreatedEventHandler(Element reportItem);

        /// <summary>
        /// Static backing field, so one invocation list serves every Section instance; a subscriber
        /// hears about elements placed by all sections, not just one.
        /// </summary>
        private static SuppressDuplicatesReportItemCreatedEventHandler SuppressDuplicatesReportItemCreatedEvent;
        /// <summary>
        /// Custom add and remove accessors that update the static delegate without a lock, using a
        /// compare-and-swap retry loop.
        /// </summary>
        public static event SuppressDuplicatesReportItemCreatedEventHandler SuppressDuplicatesReportItemCreated
        {
            add
            {
                // Holds the snapshot the new list is built from; the loop repeats until the field
                // still equals it at swap time.
                SuppressDuplicatesReportItemCreatedEventHandler suppressDuplicatesReportItemCreatedEvent;
                SuppressDuplicatesReportItemCreatedEventHandler suppressDuplicatesReportItemCreatedEvent2 = SuppressDuplicatesReportItemCreatedEvent;
                do
                {
                    suppressDuplicatesReportItemCreatedEvent = suppressDuplicatesReportItemCreatedEvent2;
                    // Delegate.Combine returns a new list, so the shared field is only changed
                    // through the CompareExchange below.
                    SuppressDuplicatesReportItemCreatedEventHandler suppressDuplicatesReportItemCreatedEvent3 = (SuppressDuplicatesReportItemCreatedEventHandler)Delegate.Combine(suppressDuplicatesReportItemCreatedEvent, value);
                    // CompareExchange stores the combined list only if no other thread replaced
                    // the field since the snapshot; it returns the value actually found, which
                    // drives the retry test.
                    suppressDuplicatesReportItemCreatedEvent2 = System.Threading.Interlocked.CompareExchange(ref SuppressDuplicatesReportItemCreatedEvent, suppressDuplicatesReportItemCreatedEvent3, suppressDuplicatesReportItemCreatedEvent);
                }
                while (suppressDuplicatesReportItemCreatedEvent2 != suppressDuplicatesReportItemCreatedEvent);
            }
            remove
            {
                // Mirror of the add accessor, taking a snapshot before removing the handler.
                SuppressDuplicatesReportItemCreatedEventHandler suppressDuplicatesReportItemCreatedEvent;
                SuppressDuplicatesReportItemCreatedEventHandler suppressDuplicatesReportItemCreatedEvent2 = SuppressDuplicatesReportItemCreatedEvent;
                do
                {
                    suppressDuplicatesReportItemCreatedEvent = suppressDuplicatesReportItemCreatedEvent2;
                    // Delegate.Remove on a list without the handler returns the list unchanged, so
                    // removing an unknown handler just swaps in an equal list.
                    SuppressDuplicatesReportItemCreatedEventHandler suppressDuplicatesReportItemCreatedEvent3 = (SuppressDuplicatesReportItemCreatedEventHandler)Delegate.Remove(suppressDuplicatesReportItemCreatedEvent, value);
                    suppressDuplicatesReportItemCreatedEvent2 = System.Threading.Interlocked.CompareExchange(ref SuppressDuplicatesReportItemCreatedEvent, suppressDuplicatesReportItemCreatedEvent3, suppressDuplicatesReportItemCreatedEvent);
                }
                while (suppressDuplicatesReportItemCreatedEvent2 != suppressDuplicatesReportItemCreatedEvent);
            }
        }

        /// <summary>
        /// Group that owns this section; its Sum table holds the SUM and AVG totals, and its chain
        /// of ParentGroup links is walked to find the readers of enclosing rows.
        /// </summary>
        private Group mParentGroup;

        /// <summary>
        /// Records created by ReadContent; Records.Sql also keeps the last resolved query, which
        /// error messages quote.
        /// </summary>
        private Records mRecords;

        /// <summary>
        /// Static layout for the section: zones, controls, section type, glue flag and the owning
        /// group's query settings.
        /// </summary>
        private Autodesk.Map.IM.Forms.Report.Definition.Section mDefinition;

        /// <summary>
        /// Cache that maps a resolved SQL-expression statement to its formatted result, so the same
        /// statement is queried once per ReadContent. It is cleared when it grows past 5000
        /// entries.
        /// </summary>
        private Hashtable mSqlBuffer;

        public Autodesk.Map.IM.Forms.Report.Definition.Section Definition
        {
            get
            {
                return mDefinition;
            }
        }

        public Group ParentGroup
        {
            get
            {
                return mParentGroup;
            }
        }

        public Records Records
        {
            get
            {
                return mRecords;
            }
        }

        /// <summary>
        /// The records collection is created here and tied to this section; no rows are read until
        /// ReadContent is called.
        /// </summary>
        public Section(Group parentGroup, Autodesk.Map.IM.Forms.Report.Definition.Section definition)
        {
            mRecords = new Records(this);
            mSqlBuffer = new Hashtable();
            mParentGroup = parentGroup;
            mDefinition = definition;
        }

        /// <summary>
        /// Rebuilds Records from scratch. A body section with a group query creates one record per
        /// row read. Any other section, or a body with an empty query, creates exactly one record
        /// resolved against the enclosing row. Nested groups are read inside each record, so they
        /// always see the row that is current here.
        /// </summary>
        public void ReadContent()
        {
            // Flags passed by reference to every InsertParameters call. Each call resets them
            // first, so an element's Parameter flag reflects only the call that produced its text.
            bool parameterExpression = default(bool);
            bool colorExpression = default(bool);
            mSqlBuffer.Clear();
            // Zones are reset and their control heights refreshed before any record measures its
            // area.
            Definition.Zones.Reset();
            Definition.Zones.RefreshControlsMaxHeight();
            // BeforeQuery is resolved with no reader and its result is thrown away; only the side
            // effects of its placeholders matter, such as running SQL, FUN or PLUGIN items and
            // recording errors.
            string beforeQuery = Definition.Group.BeforeQuery;
            string beforeFormat = "";
            bool beforeSqlExpression = false;
            bool rc = false;
            InsertParameters(null, beforeQuery, beforeFormat, beforeSqlExpression, ref rc);
            // StrCmp against "" is greater than zero only for a non-empty query, so a body without
            // SQL takes the single-record branch below.
            if (Definition.SectionType == Autodesk.Map.IM.Forms.Report.Definition.SectionType.Body && StringType.StrCmp(Definition.Group.Sql, "", false) > 0)
            {
                Autodesk.Map.IM.Forms.Report.Definition.DataSource sqlSource = Definition.Group.SqlSource;
                Autodesk.Map.IM.Data.Tools.IRecordReader recordReader;
                // Chooses the reader by data source. Each source that fails to load adds an error
                // and returns early, which leaves Records empty and skips AfterQuery.
                switch (sqlSource)
                {
                    case Autodesk.Map.IM.Forms.Report.Definition.DataSource.Database:
                        recordReader = new RecordReader(Definition.Report.ReportEngine.DataConnection);
                        break;
                    case Autodesk.Map.IM.Forms.Report.Definition.DataSource.PlugIn:
                        {
                            // GetPlugInTable has already reported a missing plug-in, so a null
                            // result here adds a second, more specific error.
                            DataTable plugInTable = GetPlugInTable();
                            if (plugInTable == null)
                            {
                                Definition.Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.PlugInNotFound + "\r\nSql:" + Definition.Group.Sql);
                                return;
                            }
                            recordReader = new Autodesk.Map.IM.Data.Tools.DataTableReader(plugInTable);
                            break;
                        }
                    case Autodesk.Map.IM.Forms.Report.Definition.DataSource.Memory:
                        {
                            DataTable dataTable = null;
                            string text = "";
                            string sql = "";
                            // The three splits keep only the table name between " FROM " and any "
                            // WHERE " or " ORDER BY ". For "SELECT * FROM Pipes WHERE A=1" the key
                            // becomes "PIPES", looked up in the engine's in-memory DataSources.
                            text = Definition.Group.Sql;
                            ToolsEx.StrSplit(ref text, ref sql, " FROM ");
                            ToolsEx.StrSplit(ref sql, ref text, " WHERE ");
                            ToolsEx.StrSplit(ref sql, ref text, " ORDER BY ");
                            sql = sql.Trim().ToUpper();
                            dataTable = (DataTable)Definition.Report.ReportEngine.DataSources[sql];
                            if (dataTable == null)
                            {
                                Definition.Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.MemoryTableNotFound + "\r\nSql:" + Definition.Group.Sql);
                                return;
                            }
                            recordReader = new Autodesk.Map.IM.Data.Tools.DataTableReader(dataTable);
                            break;
                        }
                    default:
                        // An unrecognised source leaves the reader null, so the Open call below
                        // fails inside the try and ends up as a reported error.
                        recordReader = null;
                        break;
                }

                // The reader is stored on the group so nested sections can reach this row through
                // PARENT placeholders and the ParentGroup walk.
                ParentGroup.RecordReader = recordReader;
                // The enclosing row's reader sits two ParentGroup steps up, the same walk as
                // RecordReaderParentGroup. It stays null when the chain is shorter, and
                // placeholders against it are then kept unresolved.
                Autodesk.Map.IM.Data.Tools.IRecordReader parentReader = null;
                Group parentGroup = ParentGroup;
                if (parentGroup != null)
                {
                    parentGroup = parentGroup.ParentGroup;
                    if (parentGroup != null)
                    {
                        parentGroup = parentGroup.ParentGroup;
                        if (parentGroup != null)
                        {
                            parentReader = parentGroup.RecordReader;
                        }
                    }
                }
                try
                {
                    // The query is resolved in SQL mode, so field values are quoted or normalised
                    // for SQL. Records.Sql is assigned before Open so the error message can show
                    // the text that failed.
                    Records.Sql = InsertParameters(parentReader, ParentGroup.Definition.Sql, "", true, ref parameterExpression);
                    recordReader.Open(Records.Sql);
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Definition.Report.AddError("Sql:" + Records.Sql + "\r\nError:" + ex.Message);
                    ProjectData.ClearProjectError();
                    return;
                }
                // One record per row; nested groups are read at the end of each pass while this
                // reader still points at that row.
                while (recordReader.Read())
                {
                    // When no Win32 handles are left, reading stops. The out-of-handles error is
                    // added only if the report does not already have it, so nested sections
                    // hitting the same limit do not repeat it.
                    if (!ReportHelper.HandleAvailable())
                    {
                        if (Definition.Report.AllErrors.Contains(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorOutOfWin32Handles))
                        {
                            break;
                        }
                        Definition.Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorOutOfWin32Handles);
                        Definition.Report.AddError("Sql:" + Records.Sql);
                        break;
                    }
                    // Cancel can be set by the report or by GetRecordValue after a failed field
                    // read, which stops the loop at the next row.
                    if (Definition.Report.Cancel)
                    {
                        break;
                    }
                    // Running totals are updated before the record's texts are resolved, so a SUM
                    // placeholder in this row already includes this row's value.
                    PreProcess(recordReader);
                    Record record = new Record(Records);
                    Records.Add(record);
                    foreach (Autodesk.Map.IM.Forms.Report.Definition.Zone zone in Definition.Zones)
                    {
                        string left;
                        bool suppressZone;
                        // A zone's Suppress expression is resolved against the row and then
                        // against record-level REPORT items. The zone is dropped when the result
                        // is TRUE, -1, 1 or empty. For example, "{STATUS}" with an empty STATUS
                        // hides the zone.
                        if (StringType.StrCmp(zone.Suppress, "", false) > 0)
                        {
                            left = InsertParameters(recordReader, zone.Suppress, "", false, ref parameterExpression);
                            left = InsertParameters2(record, left, ref parameterExpression);
                            left = left.Trim().ToUpper();
                            suppressZone = StringType.StrCmp(left, "TRUE", false) == 0 || StringType.StrCmp(left, "-1", false) == 0 || StringType.StrCmp(left, "1", false) == 0 || StringType.StrCmp(left, "", false) == 0;
                        }
                        else
                        {
                            suppressZone = false;
                        }
                        if (!suppressZone)
                        {
                            // areaHeight starts at the zone's designed text height and can only
                            // grow, when a dynamic multi-line text reaches below it.
                            Zone zoneContent = new Zone(record, zone);
                            bool hasElements = false;
                            int areaHeight = zone.TextAreaHeight;
                            record.Zones.Add(zoneContent);
                            foreach (Autodesk.Map.IM.Forms.Report.Definition.Control control in zone.Controls)
                            {
                                bool suppressControl;
                                if (StringType.StrCmp(control.Suppress, "", false) > 0)
                                {
                                    left = InsertParameters(recordReader, control.Suppress, "", false, ref parameterExpression);
                                    left = InsertParameters2(record, left, ref parameterExpression);
                                    left = left.Trim().ToUpper();
                                    // Unlike zones, an empty result does not suppress a control,
                                    // so "{STATUS}" with an empty STATUS still shows the control.
                                    suppressControl = StringType.StrCmp(left, "TRUE", false) == 0 || StringType.StrCmp(left, "-1", false) == 0 || StringType.StrCmp(left, "1", false) == 0;
                                }
                                else
                                {
                                    suppressControl = false;
                                }
                                if (!suppressControl)
                                {
                                    Element element = new Element(control);
                                    zoneContent.Elements.Add(element);
                                    hasElements = true;
                                    switch (control.ContentType)
                                    {
                                        case Autodesk.Map.IM.Forms.Report.Definition.ContentType.Text:
                                            {
                                                Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text textControl = (Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text)control;
                                                left = textControl.Content;
                                                // The control's Format applies to every field
                                                // placeholder without its own format in parentheses.
                                                left = InsertParameters(recordReader, left, textControl.Format, false, ref parameterExpression);
                                                // The colour is resolved only when it differs from
                                                // the literal "Black", compared case-sensitively;
                                                // otherwise the element keeps its own default.
                                                if (StringType.StrCmp(textControl.ForeColor, "Black", false) != 0)
                                                {
                                                    element.ForeColor = InsertParameters(recordReader, textControl.ForeColor, "", false, ref colorExpression);
                                                }
                                                if (StringType.StrCmp(textControl.FillColor, "", false) != 0)
                                                {
                                                    element.FillColor = InsertParameters(recordReader, textControl.FillColor, "", false, ref colorExpression);
                                                }
                                                // Wrapping runs before the multi-line test, so CR/LF
                                                // pairs inserted by CreateWordWrap make a dynamic
                                                // control grow.
                                                if (textControl.WordWrap)
                                                {
                                                    left = CreateWordWrap(left, textControl);
                                                }
                                                element.Text = left;
                                                // Parameter is true when a REPORT placeholder other
                                                // than SUM or AVG is still in the text;
                                                // CreatePagesRecord then resolves it per page
                                                // through InsertParameters2.
                                                element.Parameter = parameterExpression;
                                                // Only text that actually contains a line break is
                                                // measured. With Height 120 and Top 50 the element
                                                // ends at 170, so an area of 150 grows to 170, in
                                                // tenths of a millimetre.
                                                if (textControl.DynamicMultiLine && (Strings.InStr(left, "\n", CompareMethod.Binary) > 0 || Strings.InStr(left, "\r", CompareMethod.Binary) > 0))
                                                {
                                                    element.Height = GetTextHeight(left, textControl);
                                                    int elementBottom = checked(element.Height + textControl.Top);
                                                    if (elementBottom > areaHeight)
                                                    {
                                                        areaHeight = checked(element.Height + textControl.Top);
                                                    }
                                                }
                                                break;
                                            }
                                        case Autodesk.Map.IM.Forms.Report.Definition.ContentType.Picture:
                                            // The picture path may contain placeholders; the
                                            // resolved path is kept in Text.
                                            left = ((Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Picture)control).PictureFile;
                                            left = InsertParameters(recordReader, left, "", false, ref parameterExpression);
                                            element.Text = left;
                                            element.Parameter = parameterExpression;
                                            break;
                                        case Autodesk.Map.IM.Forms.Report.Definition.ContentType.Chart:
                                            {
                                                Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Chart chart = (Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Chart)control;
                                                // The chart query is resolved against the current
                                                // row, then used both to load data and as input to
                                                // the chart's script.
                                                left = chart.Sql;
                                                left = InsertParameters(recordReader, left, "", false, ref parameterExpression);
                                                element.Text = left;
                                                element.Parameter = parameterExpression;
                                                Autodesk.Map.IM.Chart.Chart chartControl = new Autodesk.Map.IM.Chart.Chart();
                                                try
                                                {
                                                    // Steps run in order: defaults, then the XML
                                                    // template, then data from the report connection,
                                                    // then the control's script with this section as
                                                    // context.
                                                    chartControl.InitializeWithDefaultSettings();
                                                    chartControl.LoadTemplateXML(chart.TemplateDataValue);
                                                    chartControl.LoadData(chart.Zone.Report.Connection, element.Text);
                                                    chart.RunScript(chartControl, element.Text, this);
                                                }
                                                catch (Autodesk.Map.IM.Chart.Exception.InvalidSqlException ex)
                                                {
                                                    ProjectData.SetProjectError(ex);
                                                    chart.Zone.Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ChartInvalidSql + "\r\n\r\n" + element.Text + "\r\n" + ex.Message);
                                                    ProjectData.ClearProjectError();
                                                }
                                                catch (Autodesk.Map.IM.Chart.Exception.InvalidChartDataException ex)
                                                {
                                                    ProjectData.SetProjectError(ex);
                                                    chart.Zone.Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ChartInvalidData + "\r\n\r\n" + element.Text + "\r\n" + ex.Message);
                                                    ProjectData.ClearProjectError();
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    ProjectData.SetProjectError(ex);
                                                    chart.Zone.Report.AddError(ex.Message + "\r\n\r\n" + element.Text);
                                                    ProjectData.ClearProjectError();
                                                }
                                                element.ChartControl = chartControl;
                                                break;
                                            }
                                    }
                                }
                            }
                            // A zone whose controls were all suppressed keeps the area height
                            // given by the Zone constructor; this code does not set it.
                            if (hasElements)
                            {
                                zoneContent.AreaHeight = areaHeight;
                            }
                        }
                    }
                    // Nested groups read now, so their PARENT placeholders and parent reader
                    // resolve against this row.
                    record.Groups.ReadContent();
                }
            }
            else
            {
                // Single-record branch: placeholders resolve against the enclosing row's reader,
                // there is no PreProcess, no word wrap and no dynamic height.
                var record = new Record(Records);
                Records.Add(record);
                Autodesk.Map.IM.Data.Tools.IRecordReader parentReader = null;
                Group parentGroup = ParentGroup;
                if (parentGroup != null)
                {
                    parentGroup = parentGroup.ParentGroup;
                    if (parentGroup != null)
                    {
                        parentGroup = parentGroup.ParentGroup;
                        if (parentGroup != null)
                        {
                            parentReader = parentGroup.RecordReader;
                        }
                    }
                }
                // Zone and control suppression follow the same rules as in the row loop, with an
                // empty result hiding zones but not controls.
                foreach (Autodesk.Map.IM.Forms.Report.Definition.Zone zone in Definition.Zones)
                {
                    string left;
                    bool suppressZone;
                    if (StringType.StrCmp(zone.Suppress, "", false) > 0)
                    {
                        left = InsertParameters(parentReader, zone.Suppress, "", false, ref parameterExpression);
                        left = InsertParameters2(record, left, ref parameterExpression);
                        left = left.Trim().ToUpper();
                        suppressZone = StringType.StrCmp(left, "TRUE", false) == 0 || StringType.StrCmp(left, "-1", false) == 0 || StringType.StrCmp(left, "1", false) == 0 || StringType.StrCmp(left, "", false) == 0;
                    }
                    else
                    {
                        suppressZone = false;
                    }
                    if (!suppressZone)
                    {
                        Zone zoneContent = new Zone(record, zone);
                        record.Zones.Add(zoneContent);
                        foreach (Autodesk.Map.IM.Forms.Report.Definition.Control control in zone.Controls)
                        {
                            bool suppressControl;
                            if (StringType.StrCmp(control.Suppress, "", false) > 0)
                            {
                                left = InsertParameters(parentReader, control.Suppress, "", false, ref parameterExpression);
                                left = InsertParameters2(record, left, ref parameterExpression);
                                left = left.Trim().ToUpper();
                                suppressControl = StringType.StrCmp(left, "TRUE", false) == 0 || StringType.StrCmp(left, "-1", false) == 0 || StringType.StrCmp(left, "1", false) == 0;
                            }
                            else
                            {
                                suppressControl = false;
                            }
                            if (!suppressControl)
                            {
                                Element element = new Element(control);
                                zoneContent.Elements.Add(element);
                                switch (control.ContentType)
                                {
                                    case Autodesk.Map.IM.Forms.Report.Definition.ContentType.Text:
                                        {
                                            Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text textControl = (Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text)control;
                                            left = textControl.Content;
                                            left = InsertParameters(parentReader, left, textControl.Format, false, ref parameterExpression);
                                            if (StringType.StrCmp(textControl.ForeColor, "Black", false) != 0)
                                            {
                                                element.ForeColor = InsertParameters(parentReader, textControl.ForeColor, "", false, ref colorExpression);
                                            }
                                            if (StringType.StrCmp(textControl.FillColor, "", false) != 0)
                                            {
                                                element.FillColor = InsertParameters(parentReader, textControl.FillColor, "", false, ref colorExpression);
                                            }
                                            element.Text = left;
                                            element.Parameter = parameterExpression;
                                            break;
                                        }
                                    case Autodesk.Map.IM.Forms.Report.Definition.ContentType.Picture:
                                        left = ((Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Picture)control).PictureFile;
                                        left = InsertParameters(parentReader, left, "", false, ref parameterExpression);
                                        element.Text = left;
                                        element.Parameter = parameterExpression;
                                        break;
                                    case Autodesk.Map.IM.Forms.Report.Definition.ContentType.Chart:
                                        {
                                            Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Chart chart = (Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Chart)control;
                                            left = chart.Sql;
                                            left = InsertParameters(parentReader, left, "", false, ref parameterExpression);
                                            element.Text = left;
                                            element.Parameter = parameterExpression;
                                            Autodesk.Map.IM.Chart.Chart chartControl = new Autodesk.Map.IM.Chart.Chart();
                                            try
                                            {
                                                chartControl.InitializeWithDefaultSettings();
                                                chartControl.LoadTemplateXML(chart.TemplateDataValue);
                                                chartControl.LoadData(chart.Zone.Report.Connection, element.Text);
                                                chart.RunScript(chartControl, element.Text, this);
                                            }
                                            catch (Autodesk.Map.IM.Chart.Exception.InvalidSqlException ex)
                                            {
                                                ProjectData.SetProjectError(ex);
                                                chart.Zone.Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ChartInvalidSql + "\r\n\r\n" + element.Text + "\r\n" + ex.Message);
                                                ProjectData.ClearProjectError();
                                            }
                                            catch (Autodesk.Map.IM.Chart.Exception.InvalidChartDataException ex)
                                            {
                                                ProjectData.SetProjectError(ex);
                                                chart.Zone.Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ChartInvalidData + "\r\n\r\n" + element.Text + "\r\n" + ex.Message);
                                                ProjectData.ClearProjectError();
                                            }
                                            catch (System.Exception ex)
                                            {
                                                ProjectData.SetProjectError(ex);
                                                chart.Zone.Report.AddError(ex.Message + "\r\n\r\n" + element.Text);
                                                ProjectData.ClearProjectError();
                                            }
                                            element.ChartControl = chartControl;
                                            break;
                                        }
                                }
                            }
                        }
                        // Here the area height is always the designed one, even when every control
                        // was suppressed.
                        zoneContent.AreaHeight = zone.TextAreaHeight;
                    }
                }
                // A body section without a query still gets one pass over its nested groups; head
                // and foot sections never read nested groups.
                if (Definition.SectionType == Autodesk.Map.IM.Forms.Report.Definition.SectionType.Body)
                {
                    record.Groups.ReadContent();
                }
            }
            // AfterQuery is resolved the same way as BeforeQuery, with the result discarded. It
            // runs only when ReadContent did not return early.
            string afterQuery = Definition.Group.AfterQuery;
            string afterFormat = "";
            bool afterSqlExpression = false;
            rc = false;
            InsertParameters(null, afterQuery, afterFormat, afterSqlExpression, ref rc);
        }

        /// <summary>
        /// Measures text with the control's font on a 1x1 scratch bitmap. MeasureString works in
        /// display units of 1/100 inch, which are converted to tenths of a millimetre, so 100 units
        /// become 254.
        /// </summary>
        private int GetTextHeight(string @out, Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text textControl)
        {
            using Bitmap dummyImage = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var size = default(SizeF);
            Font font = new Font(textControl.FontName, (float)textControl.FontSize);
            Graphics dummyGraphics = Graphics.FromImage(dummyImage);
            size = dummyGraphics.MeasureString(@out, font);
            int height = PrinterUnitConvert.Convert(checked((int)Math.Round(size.Height)), PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
            dummyGraphics.Dispose();
            dummyImage.Dispose();
            return height;
        }

        /// <summary>
        /// Greedy word wrap. Words are split on single spaces and added one by one. A CR/LF is
        /// inserted before a word when the line with that word would be wider than the control. A
        /// word wider than the control still stays alone on its line.
        /// </summary>
        private string CreateWordWrap(string @out, Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text textControl)
        {
            using Bitmap bitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var size = default(SizeF);
            Font font = new Font(textControl.FontName, (float)textControl.FontSize);
            Graphics graphics = Graphics.FromImage(bitmap);
            string[] words = @out.Split(" ", StringSplitOptions.None);
            StringBuilder wrapped = new StringBuilder();
            StringBuilder line = new StringBuilder();
            string text;
            // Control width is converted from tenths of a millimetre to display units, so 500
            // becomes about 197.
            double maxWidth = PrinterUnitConvert.Convert(textControl.Width, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
            foreach (string word in words)
            {
                text = word;
                // The candidate is measured without the trailing space that each appended word
                // gets, so every output line except possibly the last ends with a space.
                string candidate = line.ToString() + text;
                size = graphics.MeasureString(candidate, font);
                // The line-length check stops an empty line from being flushed, so the first word
                // of each line is always accepted.
                if (checked((int)Math.Round(size.Width)) > maxWidth && line.Length > 0)
                {
                    wrapped.Append(line.ToString());
                    wrapped.Append("\r\n");
                    line = new StringBuilder();
                }
                line.Append(text);
                line.Append(" ");
            }

            // The last partial line is appended with no break after it.
            wrapped.Append(line.ToString());
            graphics.Dispose();
            bitmap.Dispose();
            return wrapped.ToString();
        }

        /// <summary>
        /// Places this section's records on pages. On a page in BodyMode, a body section places
        /// only the report's BodyRecord, while head and foot sections still place all of their own
        /// records.
        /// </summary>
        public void CreatePages()
        {
            if (!Definition.Report.PagesContent.CurrentPage.BodyMode)
            {
                foreach (Record record in Records)
                {
                    CreatePagesRecord(record);
                }
            }
            else if (Definition.SectionType == Autodesk.Map.IM.Forms.Report.Definition.SectionType.Body)
            {
                CreatePagesRecord(Definition.Report.BodyRecord);
            }
            else
            {
                foreach (Record record2 in Records)
                {
                    CreatePagesRecord(record2);
                }
            }
        }

        /// <summary>
        /// Places one record zone by zone at page.CurrentTop. It starts new body pages when needed
        /// and re-fetches CurrentPage after every call that may have changed it.
        /// </summary>
        private void CreatePagesRecord(Record recordItem)
        {
            var page = Definition.Report.PagesContent.CurrentPage;
            // With Glue, a record that would fit on an empty page area but not in the space left
            // starts a new page. For MinTop 200, MaxTop 2700, CurrentTop 2500 and AreaHeight 300:
            // 300 < 2500 and 2800 > 2700, so a new page is made. A record taller than the whole
            // area is not moved.
            bool ifondition = this.Definition.Glue && !page.BodyMode
                              && recordItem.AreaHeight < page.MaxTop - page.MinTop
                              && page.CurrentTop + recordItem.AreaHeight > page.MaxTop;
            if (ifondition)
            {
                page.Definition.Content.CreateBodyPage(page.Definition);
                page = this.Definition.Report.PagesContent.CurrentPage;
            }

            // A record without zones places nothing, and its nested groups are not placed either,
            // because that happens only after the last zone.
            if (recordItem.Zones.Count <= 0) return;
            Zone lastZone = recordItem.Zones.Item(checked(recordItem.Zones.Count - 1));
            foreach (Zone zone in recordItem.Zones)
            {
                // A forced break is taken only when the page already has elements beyond its body
                // elements, so an empty body page is never followed by another.
                if (zone.Definition.PageBreakBefore && page.Elements.Count > page.BodyElementCount && !page.BodyMode)
                {
                    page.Definition.Content.CreateBodyPage(page.Definition);
                    page = this.Definition.Report.PagesContent.CurrentPage;
                }
                // Same fit test per zone. After a break in a body section, the heads of ancestor
                // groups marked RepeatHeadOnNewPage are placed again, starting with this section's
                // own group.
                if (zone.AreaHeight < page.MaxTop - page.MinTop && page.CurrentTop + zone.AreaHeight > page.MaxTop && !page.BodyMode)
                {
                    page.Definition.Content.CreateBodyPage(page.Definition);
                    page = this.Definition.Report.PagesContent.CurrentPage;
                    if (Definition.SectionType == Autodesk.Map.IM.Forms.Report.Definition.SectionType.Body)
                    {
                        var collection = new ArrayList();
                        var ancestor = ParentGroup;
                        while (ancestor != null)
                        {
                            if (ancestor.Definition.RepeatHeadOnNewPage)
                            {
                                collection.Add(ancestor);
                            }
                            ancestor = ancestor.ParentGroup;
                        }
                        // Ancestors were collected from the innermost outward, so walking
                        // backwards places the outermost head first.
                        for (int j = collection.Count - 1; j >= 0; j--)
                        {
                            var group = (Group)collection[j];
                            group.HeadSection.CreatePages();
                        }
                    }
                }

                // Each placed element is a new copy positioned on the page, with its top offset by
                // CurrentTop. The chart control is the same instance as in the content element.
                foreach (Element source in zone.Elements)
                {
                    var placed = new Element(source.Definition);
                    placed.Top = checked(source.Definition.Top + page.CurrentTop);
                    placed.Left = source.Definition.Left;
                    placed.Height = source.Height;
                    placed.Text = source.Text;
                    placed.Parameter = source.Parameter;
                    placed.ForeColor = source.ForeColor;
                    placed.FillColor = source.FillColor;
                    placed.ChartControl = source.ChartControl;
                    // Placeholders deferred in ReadContent, such as the page index, are resolved
                    // now because only placement knows the page.
                    if (placed.Parameter)
                    {
                        bool parameter = placed.Parameter;
                        string resolvedText = InsertParameters2(recordItem, placed.Text, ref parameter);
                        placed.Parameter = parameter;
                        placed.Text = resolvedText;
                    }

                    page.Elements.Add(placed);
                    // Subscribers are told about SuppressDuplicates text elements only after they
                    // are on the page.
                    if (placed.Definition is Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text && ((Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text)placed.Definition).SuppressDuplicates)
                    {
                        SuppressDuplicatesReportItemCreatedEventHandler suppressDuplicatesReportItemCreatedEvent = SuppressDuplicatesReportItemCreatedEvent;
                        suppressDuplicatesReportItemCreatedEvent?.Invoke(placed);
                    }
                }

                // CurrentTop advances by the zone's area height, not by the heights of its
                // elements.
                page.CurrentTop = checked(page.CurrentTop + zone.AreaHeight);
                // After the last zone, nested groups are placed below the record. The page is
                // re-read because they may have started new pages.
                if (!page.BodyMode && zone == lastZone)
                {
                    recordItem.Groups.CreatePages();
                    page = this.Definition.Report.PagesContent.CurrentPage;
                }
            }
        }

        /// <summary>
        /// Resolves REPORT items that depend on the record or the print run, and keeps every other
        /// placeholder as braces for later passes. rc is overwritten by each REPORT placeholder, so
        /// it ends with the value from the last one.
        /// </summary>
        private string InsertParameters2(Record recordItem, string @out, ref bool rc)
        {
            rc = false;
            string result;
            if (Strings.InStr(@out, "{", CompareMethod.Binary) == 0)
            {
                result = @out;
            }
            else
            {
                // Uses the same brace-to-split parity as InsertParameters. Here the dot is split
                // first and the parenthesised argument only in the dotted part.
                @out = @out.Replace("}", "{");
                string[] parts = Strings.Split(@out, "{", -1, CompareMethod.Binary);
                @out = "";
                bool isLiteral = false;
                foreach (string part in parts)
                {
                    string text = part;
                    isLiteral = !isLiteral;
                    if (isLiteral)
                    {
                        @out += text;
                        continue;
                    }

                    string objectName = text.Trim();
                    string itemName = "";
                    string argument = "";
                    ToolsEx.StrSplit(ref objectName, ref itemName, ".");
                    var hasNoDot = StringType.StrCmp(itemName, "", false) == 0;
                    // A placeholder without a dot has no object name, so it can never match REPORT
                    // and is emitted unchanged.
                    if (hasNoDot)
                    {
                        itemName = objectName;
                        objectName = "";
                    }
                    else
                    {
                        ToolsEx.StrSplit(ref itemName, ref argument, "(");
                        if (StringType.StrCmp(argument, "", false) > 0)
                        {
                            argument = argument.Trim();
                            if (StringType.StrCmp(Strings.Right(argument, 1), ")", false) == 0)
                            {
                                argument = Strings.Left(argument, checked(Strings.Len(argument) - 1));
                                argument = argument.Trim();
                            }
                        }
                    }

                    objectName = objectName.Trim().ToUpper();
                    itemName = itemName.Trim().ToUpper();
                    // Items handled: PAGEINDEX gives the virtual page index, RECORDCOUNT the
                    // number of records, RECORDINDEX the 1-based position (the third record gives
                    // "3"), RECORDNOTFIRST gives "-1" for every record but the first and "0" for
                    // the first, and PRINTDATE and PRINTTIME the current short date and time.
                    if (StringType.StrCmp(objectName, "REPORT", false) == 0)
                    {
                        if (StringType.StrCmp(itemName, "PAGEINDEX", false) != 0)
                        {
                            if (StringType.StrCmp(itemName, "RECORDCOUNT", false) != 0)
                            {
                                if (StringType.StrCmp(itemName, "RECORDINDEX", false) != 0)
                                {
                                    if (StringType.StrCmp(itemName, "RECORDNOTFIRST", false) != 0)
                                    {
                                        if (StringType.StrCmp(itemName, "PRINTDATE", false) != 0)
                                        {
                                            if (StringType.StrCmp(itemName, "PRINTTIME", false) != 0)
                                            {
                                                // An unknown REPORT item is re-emitted in upper
                                                // case, such as "{REPORT.TOTAL}", and rc is set so
                                                // the caller knows text is still pending.
                                                @out = @out + "{" + objectName + "." + itemName + "}";
                                                rc = true;
                                            }
                                            else
                                            {
                                                @out += DateAndTime.Now.ToShortTimeString();
                                                rc = false;
                                            }
                                        }
                                        else
                                        {
                                            @out += DateAndTime.Now.ToShortDateString();
                                            rc = false;
                                        }
                                    }
                                    else
                                    {
                                        @out += Conversions.ToString(-(Records.IndexOf(recordItem) != 0 ? 1 : 0));
                                        rc = false;
                                    }
                                }
                                else
                                {
                                    @out += Conversions.ToString(checked(Records.IndexOf(recordItem) + 1));
                                    rc = false;
                                }
                            }
                            else
                            {
                                @out += Conversions.ToString(Records.Count);
                                rc = false;
                            }
                        }
                        else
                        {
                            @out += Conversions.ToString(Definition.Report.PagesContent.VirtualPageIndex);
                            rc = false;
                        }
                    }
                    else
                    {
                        // Non-REPORT placeholders keep their original text and spacing.
                        @out = @out + "{" + text + "}";
                    }
                }

                result = @out;
            }

            return result;
        }

        /// <summary>
        /// Group Sql for a plug-in source is "PlugInName.FunctionName"; without a function part,
        /// the plug-in's default FunctionName is used. It returns null and adds an error when no
        /// plug-in of that name exists.
        /// </summary>
        private DataTable GetPlugInTable()
        {
            DataTable result;
            string plugInName = Definition.Group.Sql;
            string functionName = "";
            ToolsEx.StrSplit(ref plugInName, ref functionName, ".");
            plugInName = plugInName.Trim();
            functionName = functionName.Trim();
            Autodesk.Map.IM.Forms.Report.Definition.PlugInFunction plugInFunction = Definition.Report.PlugInFunctions.Item(plugInName);
            if (plugInFunction == null)
            {
                result = null;
                Definition.Report.AddError("DataSource " + Definition.Group.Sql + " is nothing");
            }
            else
            {
                if (StringType.StrCmp(functionName, "", false) == 0)
                {
                    functionName = plugInFunction.FunctionName;
                }

                result = plugInFunction.GetDataTable(this, functionName);
            }

            return result;
        }

        /// <summary>
        /// Main placeholder resolver. Each {PREFIX.ITEM(argument)} is dispatched on its prefix.
        /// With sqlExpression set, values are shaped for use inside SQL. rc becomes true only when
        /// a REPORT item other than SUM or AVG is left for InsertParameters2.
        /// </summary>
        private string InsertParameters(Autodesk.Map.IM.Data.Tools.IRecordReader recordreader, string sql, string sformat, bool sqlExpression, ref bool rc)
        {
            bool statementRc = default(bool);
            rc = false;
            string result;
            if (Strings.InStr(sql, "{", CompareMethod.Binary) != 0)
            {
                // Turning every "}" into "{" makes Split alternate between literal text at even
                // positions and placeholder bodies at odd positions. isLiteral tracks the parity. For
                // example, "a{X}b" becomes "a", "X", "b". Nested braces are not supported.
                sql = sql.Replace("}", "{");
                string[] parts = Strings.Split(sql, "{", -1, CompareMethod.Binary);
                sql = "";
                bool isLiteral = false;
                foreach (string part in parts)
                {
                    string text = part;
                    isLiteral = !isLiteral;
                    if (isLiteral)
                    {
                        sql += text;
                        continue;
                    }

                    string prefix = text.Trim();
                    string itemName = "";
                    string argument = "";
                    // The argument is split off first, so dots inside it survive.
                    // "{REPORT.SUM(A.B)}" gives the argument "A.B", then the prefix "REPORT" and
                    // the item "SUM".
                    ToolsEx.StrSplit(ref prefix, ref argument, "(");
                    if (StringType.StrCmp(argument, "", false) > 0)
                    {
                        argument = argument.Trim();
                        if (StringType.StrCmp(Strings.Right(argument, 1), ")", false) == 0)
                        {
                            argument = Strings.Left(argument, checked(Strings.Len(argument) - 1));
                            argument = argument.Trim();
                        }
                    }

                    ToolsEx.StrSplit(ref prefix, ref itemName, ".");
                    // Without a dot the whole name is the item and the prefix is empty, which the
                    // switch treats as a field of the current row.
                    if (StringType.StrCmp(itemName, "", false) == 0)
                    {
                        itemName = prefix;
                        prefix = "";
                    }

                    prefix = prefix.Trim().ToUpper();
                    itemName = itemName.Trim().ToUpper();
                    switch (prefix)
                    {
                        case "":
                        case "THIS":
                            {
                                // Field lookup passes the original text, so a missing field is
                                // kept as the original placeholder.
                                sql += GetRecordValue(recordreader, text, itemName, argument, sformat, sqlExpression);
                                continue;
                            }
                        case "GEOM":
                            {
                                // Geometry items need the concrete database RecordReader; the
                                // value is cast without a check.
                                sql += GetRecordGeomValue((Autodesk.Map.IM.Data.Tools.RecordReader)recordreader, text, itemName, argument, sformat, sqlExpression);
                                continue;
                            }
                        case "PARENT":
                            {
                                itemName = itemName.Trim().ToUpper();
                                // "{PARENT.PARENT.NAME}" gives the item "PARENT.NAME", which
                                // splits into "" and "NAME". The upper bound 1 means two climbs of
                                // two ParentGroup steps each, while "{PARENT.NAME}" climbs once.
                                string[] parents = Strings.Split(itemName, "PARENT.", -1, CompareMethod.Binary);
                                itemName = parents[Information.UBound(parents, 1)];
                                Group readerGroup = ParentGroup;
                                int upperBound = Information.UBound(parents, 1);
                                for (int i = 0; i <= upperBound; i = checked(i + 1))
                                {
                                    readerGroup = RecordReaderParentGroup(readerGroup);
                                }
                                if (readerGroup == null)
                                {
                                    // If the climb runs out of groups, nothing is appended and the
                                    // placeholder disappears from the output.
                                    continue;
                                }
                                Autodesk.Map.IM.Data.Tools.IRecordReader parentReader = readerGroup.RecordReader;
                                sql += GetRecordValue(parentReader, text, itemName, argument, sformat, sqlExpression);
                                continue;
                            }
                        case "REPORT":
                            {
                                // SUM and AVG resolve here from the parent group's running totals;
                                // other REPORT items are deferred.
                                if (StringType.StrCmp(itemName, "SUM", false) == 0)
                                {
                                    sql += FunSum(argument, text, sformat);
                                }
                                else if (StringType.StrCmp(itemName, "AVG", false) == 0)
                                {
                                    sql += FunAvg(argument, text, sformat);
                                }
                                else
                                {
                                    sql = sql + "{" + text + "}";
                                    rc = true;
                                }
                                continue;
                            }
                        case "PARAMETER":
                            {
                                // An undefined parameter adds an error and yields an empty
                                // insertion. In SQL mode the value goes through ToSqlStrValue, and
                                // unlike field values no quotes are added here.
                                Autodesk.Map.IM.Forms.Report.Definition.Parameter parameter = Definition.Report.Parameters.Item(itemName);
                                if (parameter == null)
                                {
                                    Definition.Report.AddError("Undefined Parameter '" + itemName + "'");
                                }
                                else if (sqlExpression)
                                {
                                    sql += Definition.Report.DataConnectionTools.ToSqlStrValue(Conversions.ToString(parameter.Value));
                                }
                                else
                                {
                                    sql += parameter.Value;
                                }

                                continue;
                            }
                        case "FUN":
                        case "FUNCTION":
                            {
                                // Function names that are not declared in FunctionCodes are left
                                // as placeholders.
                                if (Definition.Report.FunctionCodes.Item(itemName) == null)
                                {
                                    sql = sql + "{" + text + "}";
                                    continue;
                                }

                                if (Definition.Report.FunctionCodes.ScriptClass != null)
                                {
                                    // The script object is shared, so the section and the
                                    // parameter list are set right before each call. The method is
                                    // then invoked by name without arguments and reads its inputs
                                    // from FunctionParameters.
                                    Definition.Report.FunctionCodes.ScriptClass.SetSection = this;
                                    System.Collections.ArrayList functionParameters = Definition.Report.FunctionCodes.ScriptClass.FunctionParameters;
                                    functionParameters.Clear();
                                    AddParameters(functionParameters, argument);
                                    try
                                    {
                                        // The name was upper-cased above, and
                                        // Type.GetMethod(string) matches case-sensitively, so the
                                        // script method must be found under that upper-case name.
                                        string functionResult = Conversions.ToString(Definition.Report.FunctionCodes.ScriptClass.GetType().GetMethod(itemName).Invoke(Definition.Report.FunctionCodes.ScriptClass, null));
                                        if (StringType.StrCmp(sformat, "", false) > 0)
                                        {
                                            // Numeric results are formatted as numbers through
                                            // Val, others as strings.
                                            if (Versioned.IsNumeric(functionResult))
                                            {
                                                functionResult = Strings.Format(Conversion.Val(functionResult), sformat);
                                            }
                                            else
                                            {
                                                functionResult = Strings.Format(functionResult, sformat);
                                            }
                                        }

                                        sql += functionResult;
                                    }
                                    catch (TargetInvocationException ex)
                                    {
                                        ProjectData.SetProjectError(ex);
                                        LogManager.GetLogger(GetType()).Error(string.Format("Error occurred in custom method '{0}'.", itemName), ex);
                                        Definition.Report.AddError(string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorInFunction, itemName) + " " + ex.InnerException.Message);
                                        sql = sql + "{" + text + "}";
                                        ProjectData.ClearProjectError();
                                    }
                                    catch (System.Exception ex)
                                    {
                                        ProjectData.SetProjectError(ex);
                                        LogManager.GetLogger(GetType()).Error(string.Format("Error occurred when trying to call custom method '{0}'.", itemName), ex);
                                        Definition.Report.AddError(string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorInFunction, itemName) + " " + ex.Message);
                                        sql = sql + "{" + text + "}";
                                        ProjectData.ClearProjectError();
                                    }
                                }
                                else
                                {
                                    sql = sql + "{" + text + "}";
                                }

                                continue;
                            }
                        case "UNIT":
                            {
                                // Unit symbols need a TBConnection. With another connection the
                                // output is braces around the bare item name.
                                if (Definition.Report.Connection is Autodesk.Map.IM.Data.TBConnection connection)
                                {
                                    if (StringType.StrCmp(itemName, "ATTRIBUTE", false) == 0)
                                    {
                                        string featureClassName = "";
                                        string attributeName = "";
                                        string unitTypeName = "";
                                        // ATTRIBUTE takes "class, attribute, unit type", each
                                        // stripped of quotes. A missing class or attribute appends
                                        // nothing.
                                        featureClassName = argument;
                                        ToolsEx.StrSplit(ref featureClassName, ref attributeName, ",");
                                        ToolsEx.StrSplit(ref attributeName, ref unitTypeName, ",");
                                        featureClassName = featureClassName.Replace("\"", "").Trim();
                                        attributeName = attributeName.Replace("\"", "").Trim();
                                        unitTypeName = unitTypeName.Replace("\"", "").Trim();
                                        if (!connection.FeatureClasses.Contains(featureClassName))
                                        {
                                            continue;
                                        }
                                        Autodesk.Map.IM.Data.FeatureClass featureClass = connection.FeatureClasses[featureClassName];
                                        if (!((Autodesk.Map.IM.Data.Table)featureClass).Attributes.Contains(attributeName))
                                        {
                                            continue;
                                        }
                                        Autodesk.Map.IM.Data.Attribute attribute = ((Autodesk.Map.IM.Data.Table)featureClass).Attributes[attributeName];
                                        Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit measuringUnit = (Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit)Conversions.ToInteger(Enum.Parse(typeof(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit), Conversions.ToString(attribute.UnitID)));
                                        // The attribute's own unit wins when it is non-zero or
                                        // when no unit type was given; otherwise the connection's
                                        // unit for the named type is used.
                                        if (measuringUnit != 0 || unitTypeName.Length == 0)
                                        {
                                            Autodesk.Map.IM.Data.UnitSupport.UnitDefinition unitDefinition = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef(measuringUnit);
                                            sql += unitDefinition.DefaultSymbol;
                                            continue;
                                        }
                                        Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType measuringUnitType;
                                        if (IsEnumDefined(typeof(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType), unitTypeName))
                                        {
                                            measuringUnitType = (Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType)Conversions.ToInteger(Enum.Parse(typeof(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType), unitTypeName, true));
                                        }
                                        else
                                        {
                                            // An unknown unit type adds an error and falls back to
                                            // type 0.
                                            Definition.Report.AddError(string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorMeasureAttribute, unitTypeName));
                                            measuringUnitType = 0;
                                        }
                                        measuringUnit = connection.GetUnit(measuringUnitType);
                                        Autodesk.Map.IM.Data.UnitSupport.UnitDefinition unitDefinition2 = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef(measuringUnit);
                                        sql += unitDefinition2.DefaultSymbol;
                                        continue;
                                    }

                                    if (StringType.StrCmp(itemName, "ITEM", false) == 0)
                                    {
                                        // ITEM takes a unit member name in quotes, matched without
                                        // regard to case; an unknown name adds an error and
                                        // appends nothing.
                                        argument = argument.Replace("\"", "");
                                        argument = argument.Trim();
                                        if (IsEnumDefined(typeof(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit), argument))
                                        {
                                            Autodesk.Map.IM.Data.UnitSupport.UnitDefinition unitDefinition4 = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef((Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit)Conversions.ToInteger(Enum.Parse(typeof(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit), argument, true)));
                                            sql += unitDefinition4.DefaultSymbol;
                                        }
                                        else
                                        {
                                            Definition.Report.AddError(string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorMeasureItem, argument));
                                            sql = sql ?? "";
                                        }

                                        continue;
                                    }

                                    if (StringType.StrCmp(itemName, "FIELD", false) == 0)
                                    {
                                        string fieldName = "";
                                        fieldName = argument;
                                        fieldName = fieldName.Replace("\"", "");
                                        fieldName = fieldName.Trim();
                                        string unitName = "";
                                        // FIELD reads the unit name from a field of the current
                                        // row and resolves it like ITEM.
                                        unitName = GetRecordValue(recordreader, fieldName, fieldName, "", sformat, sqlExpression);
                                        if (IsEnumDefined(typeof(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit), unitName))
                                        {
                                            Autodesk.Map.IM.Data.UnitSupport.UnitDefinition unitDefinition5 = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef((Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit)Conversions.ToInteger(Enum.Parse(typeof(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit), unitName, true)));
                                            sql += unitDefinition5.DefaultSymbol;
                                        }
                                        else
                                        {
                                            Definition.Report.AddError(string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorMeasureField, unitName));
                                            sql = sql ?? "";
                                        }

                                        continue;
                                    }

                                    // Any other item is taken as a unit type name, and the
                                    // connection's unit for that type is used; an unknown name
                                    // falls back to type 0.
                                    Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType unitType;
                                    if (IsEnumDefined(typeof(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType), itemName))
                                    {
                                        unitType = (Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType)Conversions.ToInteger(Enum.Parse(typeof(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType), itemName, true));
                                    }
                                    else
                                    {
                                        unitType = 0;
                                    }
                                    Autodesk.Map.IM.Data.UnitSupport.UnitDefinition unitDefinition6 = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef(connection.GetUnit(unitType));
                                    sql += unitDefinition6.DefaultSymbol;
                                    continue;
                                }

                                sql = sql + "{" + itemName + "}";
                                continue;
                            }
                        case "PLUGIN":
                        case "PLG":
                            {
                                // Upper-cased "PlugIn.Function" is split, so the plug-in lookup
                                // receives the upper-case name. The full placeholder text is
                                // passed to GetValue.
                                string functionName = "";
                                ToolsEx.StrSplit(ref itemName, ref functionName, ".");
                                itemName = itemName.Trim();
                                functionName = functionName.Trim();
                                Autodesk.Map.IM.Forms.Report.Definition.PlugInFunction plugInFunction = Definition.Report.PlugInFunctions.Item(itemName);
                                if (plugInFunction == null)
                                {
                                    sql = sql + "{" + text + "}";
                                }
                                else
                                {
                                    if (StringType.StrCmp(functionName, "", false) == 0)
                                    {
                                        functionName = plugInFunction.FunctionName;
                                    }

                                    sql += plugInFunction.GetValue(this, functionName, text);
                                }

                                continue;
                            }
                        case "SQL":
                            {
                                // A named SQL expression has its own placeholders resolved in SQL
                                // mode against the same reader, with a separate rc, before it is
                                // run.
                                Autodesk.Map.IM.Forms.Report.Definition.SqlExpression sqlExpressionItem = Definition.Report.SqlExpressions.Item(itemName);
                                if (sqlExpressionItem == null)
                                {
                                    Definition.Report.AddError("Undefined Sql '" + itemName + "'");
                                    continue;
                                }
                                string statement = sqlExpressionItem.Text;
                                statement = InsertParameters(recordreader, statement, "", true, ref statementRc);
                                string value;
                                // The cache key is the resolved statement alone, and the stored
                                // value already has sformat applied.
                                if (mSqlBuffer.ContainsKey(statement))
                                {
                                    value = Conversions.ToString(mSqlBuffer[statement]);
                                }
                                else
                                {
                                    try
                                    {
                                        // Only statements starting with SELECT are run; anything
                                        // else is reported and yields "#Error#".
                                        if (StringType.StrCmp(Strings.Left(statement.ToUpper().Trim(), 6), "SELECT", false) == 0)
                                        {
                                            value = Definition.Report.ConnectionTools.StrValue(statement);
                                            if (StringType.StrCmp(sformat, "", false) > 0)
                                            {
                                                if (Versioned.IsNumeric(value))
                                                {
                                                    value = Strings.Format(Conversion.Val(value), sformat);
                                                }
                                                else
                                                {
                                                    value = Strings.Format(value, sformat);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Definition.Report.AddError(statement + "-> " + Autodesk.Map.IM.Forms.Report.My.Resources.Resources.InvalidSelectStatement);
                                            value = "#Error#";
                                        }
                                    }
                                    catch (Autodesk.Map.IM.Exception.IMException ex)
                                    {
                                        ProjectData.SetProjectError(ex);
                                        // The Err description read here is the exception just
                                        // registered by SetProjectError.
                                        Definition.Report.AddError(statement + "-> " + Information.Err().Description);
                                        value = "#Error#";
                                        ProjectData.ClearProjectError();
                                    }
                                    catch (NullReferenceException ex)
                                    {
                                        ProjectData.SetProjectError(ex);
                                        value = "#Error#";
                                        // A NullReferenceException is reported as an invalid
                                        // statement unless the text starts with "SELECT "
                                        // including the space, in which case it is rethrown to the
                                        // caller.
                                        if (StringType.StrCmp(Strings.Left(statement.ToUpper().Trim(), 7), "SELECT ", false) != 0)
                                        {
                                            Definition.Report.AddError(statement + "-> " + Autodesk.Map.IM.Forms.Report.My.Resources.Resources.InvalidSelectStatement);
                                        }
                                        else
                                        {
                                            throw;
                                        }
                                        ProjectData.ClearProjectError();
                                    }
                                    // Error results are cached too, so a failing statement is not
                                    // run again in the same pass.
                                    if (mSqlBuffer.Count > 5000)
                                    {
                                        mSqlBuffer.Clear();
                                    }
                                    mSqlBuffer.Add(statement, value);
                                }
                                sql += value;
                                continue;
                            }
                        default:
                            {
                                sql = sql + "{" + text + "}";
                                continue;
                            }
                    }
                }

                result = sql;
            }
            else
            {
                result = sql;
            }

            return result;
        }

        /// <summary>
        /// Splits a function argument list into FunctionParameters. Double quotes toggle quoting
        /// and are dropped, commas inside quotes stay in the token, numeric tokens are added as
        /// numbers and the rest as strings. For example, "a,b",3 gives the string a,b and the
        /// number 3.
        /// </summary>
        private void AddParameters(System.Collections.ArrayList parameters, string value)
        {
            bool inQuotes = false;
            string character = "";
            string token = "";
            // The trailing comma makes the last token flush like the others. An empty argument
            // therefore yields one empty-string parameter.
            value += ",";
            while (true)
            {
                if (StringType.StrCmp(value, "", false) == 0)
                {
                    break;
                }

                character = Strings.Left(value, 1);
                value = Strings.Mid(value, 2);
                if (StringType.StrCmp(character, "\"", false) == 0)
                {
                    inQuotes = !inQuotes;
                    character = "";
                    continue;
                }

                if (StringType.StrCmp(character, ",", false) == 0)
                {
                    if (inQuotes)
                    {
                        token += character;
                        continue;
                    }

                    if (Versioned.IsNumeric(token))
                    {
                        parameters.Add(ToolsEx.ToNumber(token));
                    }
                    else
                    {
                        if (StringType.StrCmp(Strings.Left(token, 1), "\"", false) == 0)
                        {
                            token = Strings.Mid(token, 2);
                            if (StringType.StrCmp(Strings.Right(token, 1), "\"", false) == 0)
                            {
                                token = Strings.Left(token, checked(token.Length - 1));
                            }
                        }

                        parameters.Add(token);
                    }

                    token = "";
                    continue;
                }

                token += character;
            }
        }

        /// <summary>
        /// Returns one field of the current row as text. A null reader, an unknown field or any
        /// read error keeps the placeholder as "{item}". A read error also adds an error and sets
        /// Cancel, which ends the ReadContent loop.
        /// </summary>
        private string GetRecordValue(Autodesk.Map.IM.Data.Tools.IRecordReader recordreader, string item, string itemName, string itemParameter, string sformat, bool sqlExpression)
        {
            string result;
            try
            {
                if (recordreader != null)
                {
                    if (recordreader.Contains(itemName))
                    {
                        string format;
                        // A format in parentheses overrides the control's format, as in
                        // {AMOUNT(0.00)}.
                        if (StringType.StrCmp(itemParameter, "", false) > 0)
                        {
                            format = itemParameter;
                        }
                        else
                        {
                            format = sformat;
                        }

                        if (sqlExpression)
                        {
                            var dataType = recordreader.DataType(itemName);
                            if (dataType == Autodesk.Map.IM.Data.DataType.Number)
                            {
                                // In SQL mode numbers are inserted bare, with an empty value
                                // becoming 0 and a comma decimal separator becoming a dot, so
                                // "3,5" becomes 3.5. Other types are passed through ToSqlStrValue
                                // and wrapped in single quotes.
                                string value = recordreader.StrValue(itemName);
                                if (StringType.StrCmp(value, "", false) == 0)
                                {
                                    value = "0";
                                }

                                value = value.Replace(",", ".");
                                result = value;
                            }
                            else
                            {
                                result = "'" + Definition.Report.DataConnectionTools.ToSqlStrValue(recordreader.StrValue(itemName)) + "'";
                            }
                        }
                        else
                        {
                            Autodesk.Map.IM.Data.DataType dataType = recordreader.DataType(itemName);
                            switch (dataType)
                            {
                                case Autodesk.Map.IM.Data.DataType.Number:
                                    if (StringType.StrCmp(format, "", false) > 0)
                                    {
                                        result = Strings.Format(recordreader.DblValue(itemName), format);
                                    }
                                    else
                                    {
                                        result = recordreader.StrValue(itemName);
                                    }

                                    break;
                                // Null-typed columns and null dates become empty text instead of a
                                // formatted value.
                                case Autodesk.Map.IM.Data.DataType.Null:
                                    result = "";
                                    break;
                                case Autodesk.Map.IM.Data.DataType.Date:
                                    if (recordreader.IsDBNull(itemName))
                                    {
                                        result = "";
                                    }
                                    else if (StringType.StrCmp(format, "", false) > 0)
                                    {
                                        result = Strings.Format(recordreader.DateValue(itemName), format);
                                    }
                                    else
                                    {
                                        result = recordreader.StrValue(itemName);
                                    }

                                    break;
                                default:
                                    if (StringType.StrCmp(format, "", false) > 0)
                                    {
                                        result = Strings.Format(recordreader.StrValue(itemName), format);
                                    }
                                    else
                                    {
                                        result = recordreader.StrValue(itemName);
                                    }

                                    break;
                            }
                        }
                    }
                    else
                    {
                        result = "{" + item + "}";
                    }
                }
                else
                {
                    result = "{" + item + "}";
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                result = "{" + item + "}";
                Definition.Report.AddError("Sql:" + Records.Sql + "\r\nError:" + ex.Message);
                Definition.Report.Cancel = true;
                ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Returns a bounds value of the row's GEOM geometry. X, Y and Z are the centre, and WIDTH
        /// and HEIGHT the extent: bounds 10 to 30 in X give X = 20 and WIDTH = 20. A missing
        /// geometry gives zeros, and an unknown item keeps the placeholder.
        /// </summary>
        private string GetRecordGeomValue(Autodesk.Map.IM.Data.Tools.RecordReader recordreader, string item, string itemName, string itemParameter, string sformat, bool sqlExpression)
        {
            double value = default(double);
            string result;
            string format;
            if (StringType.StrCmp(itemParameter, "", false) > 0)
            {
                format = itemParameter;
            }
            else
            {
                format = sformat;
            }

            if (recordreader != null)
            {
                Autodesk.Map.IM.Graphic.Geometry geometry = recordreader.GeometryValue("GEOM");
                double centerX;
                double centerY;
                double centerZ;
                double width;
                double height;
                double minX;
                double maxX;
                double minY;
                double maxY;
                if (geometry == null)
                {
                    centerX = 0.0;
                    centerY = 0.0;
                    centerZ = 0.0;
                    width = 0.0;
                    height = 0.0;
                    minX = 0.0;
                    maxX = 0.0;
                    minY = 0.0;
                    maxY = 0.0;
                }
                else
                {
                    geometry = recordreader.GeometryValue("GEOM");
                    centerX = (geometry.Bounds.MinX + geometry.Bounds.MaxX) / 2.0;
                    centerY = (geometry.Bounds.MinY + geometry.Bounds.MaxY) / 2.0;
                    centerZ = (geometry.Bounds.MinZ + geometry.Bounds.MaxZ) / 2.0;
                    width = geometry.Bounds.MaxX - geometry.Bounds.MinX;
                    height = geometry.Bounds.MaxY - geometry.Bounds.MinY;
                    minX = geometry.Bounds.MinX;
                    maxX = geometry.Bounds.MaxX;
                    minY = geometry.Bounds.MinY;
                    maxY = geometry.Bounds.MaxY;
                }

                string unresolved = "";
                string left = itemName.ToUpper();
                switch (left)
                {
                    case "MINX":
                        value = minX;
                        break;
                    case "MAXX":
                        value = maxX;
                        break;
                    case "MINY":
                        value = minY;
                        break;
                    case "MAXY":
                        value = maxY;
                        break;
                    case "X":
                        value = centerX;
                        break;
                    case "Y":
                        value = centerY;
                        break;
                    case "Z":
                        value = centerZ;
                        break;
                    case "WIDTH":
                        value = width;
                        break;
                    case "HEIGHT":
                        value = height;
                        break;
                    default:
                        unresolved = "{" + item + "}";
                        break;
                }

                if (StringType.StrCmp(unresolved, "", false) > 0)
                {
                    result = unresolved;
                }
                else if (StringType.StrCmp(format, "", false) > 0)
                {
                    // A comma in the output is turned into a dot, so the value also works as a SQL
                    // literal in a comma-decimal locale.
                    result = Strings.Format(value, format).Replace(",", ".");
                }
                else
                {
                    result = Conversions.ToString(value).Replace(",", ".");
                }
            }
            else
            {
                result = "{" + item + "}";
            }

            return result;
        }

        /// <summary>
        /// One PARENT climb: two ParentGroup steps, or null when either step is missing.
        /// </summary>
        private Group RecordReaderParentGroup(Group group)
        {
            Group group2 = group;
            if (group2 != null)
            {
                Group parentGroup = group2.ParentGroup;
                group2 = parentGroup?.ParentGroup;
            }

            return group2;
        }

        /// <summary>
        /// Adds the current row's value to each running total registered in the parent group's Sum
        /// table. A column that is missing or not numeric adds an error on every row.
        /// </summary>
        public void PreProcess(Autodesk.Map.IM.Data.Tools.IRecordReader reader)
        {
            if (mParentGroup == null) return;
            // New totals are collected first and written back after enumeration, because changing
            // a Hashtable while enumerating it throws.
            Hashtable hashtable = new Hashtable();
            IDictionaryEnumerator enumerator = mParentGroup.Sum.GetEnumerator();
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                DictionaryEntry dictionaryEntry = (current == null) ? default(DictionaryEntry) : (DictionaryEntry)current;
                if (reader.Contains(Conversions.ToString(dictionaryEntry.Key)))
                {
                    double sum = Conversions.ToDouble(dictionaryEntry.Value);
                    var dataType = reader.DataType(dictionaryEntry.Key.ToString());
                    if (dataType == Autodesk.Map.IM.Data.DataType.Number)
                    {
                        sum += reader.DblValue(dictionaryEntry.Key.ToString());
                        hashtable.Add(RuntimeHelpers.GetObjectValue(dictionaryEntry.Key), sum);
                    }
                    else
                    {
                        Definition.Report.AddError(string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.UseNumericColumnForSumAndAvrg, RuntimeHelpers.GetObjectValue(dictionaryEntry.Key)));
                    }
                }
                else
                {
                    Definition.Report.AddError(string.Format(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ColumnXyNotFoundInSum, RuntimeHelpers.GetObjectValue(dictionaryEntry.Key)));
                }
            }

            IDictionaryEnumerator enumerator2 = hashtable.GetEnumerator();
            while (enumerator2.MoveNext())
            {
                object current2 = enumerator2.Current;
                DictionaryEntry dictionaryEntry2 = (current2 == null) ? default(DictionaryEntry) : (DictionaryEntry)current2;
                mParentGroup.Sum[RuntimeHelpers.GetObjectValue(dictionaryEntry2.Key)] = RuntimeHelpers.GetObjectValue(dictionaryEntry2.Value);
            }
        }

        /// <summary>
        /// Registers the columns used by REPORT.SUM and REPORT.AVG in text controls before any row
        /// is read, so PreProcess knows which totals to keep.
        /// </summary>
        public void PreScan()
        {
            foreach (Autodesk.Map.IM.Forms.Report.Definition.Zone zone in Definition.Zones)
            {
                foreach (Autodesk.Map.IM.Forms.Report.Definition.Control control in zone.Controls)
                {
                    if (control is Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text content)
                    {
                        PreScanControl(content);
                    }
                }
            }
        }

        /// <summary>
        /// Parses placeholders like InsertParameters2, dot first and then the argument in
        /// parentheses. The upper-cased argument becomes a Sum key starting at 0. ContainsKey stops
        /// a column used twice from being added twice.
        /// </summary>
        private void PreScanControl(Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Text controlItem)
        {
            string content = controlItem.Content;
            if (Strings.InStr(content, "{", CompareMethod.Binary) != 0)
            {
                content = content.Replace("}", "{");
                string[] parts = Strings.Split(content, "{", -1, CompareMethod.Binary);
                content = "";
                bool isLiteral = false;
                foreach (string part in parts)
                {
                    string segment = part;
                    isLiteral = !isLiteral;
                    if (!isLiteral)
                    {
                        string function = segment.Trim();
                        string itemName = "";
                        string argument = "";
                        ToolsEx.StrSplit(ref function, ref itemName, ".");
                        if (StringType.StrCmp(itemName, "", false) == 0)
                        {
                            itemName = function;
                            function = "";
                        }
                        else
                        {
                            ToolsEx.StrSplit(ref itemName, ref argument, "(");
                            if (StringType.StrCmp(argument, "", false) > 0)
                            {
                                argument = argument.Trim();
                                if (StringType.StrCmp(Strings.Right(argument, 1), ")", false) == 0)
                                {
                                    argument = Strings.Left(argument, checked(Strings.Len(argument) - 1));
                                    argument = argument.Trim();
                                }
                            }
                        }

                        function = function.Trim().ToUpper();
                        itemName = itemName.Trim().ToUpper();
                        if (StringType.StrCmp(function, "REPORT", false) == 0 && (StringType.StrCmp(itemName, "SUM", false) == 0 || StringType.StrCmp(itemName, "AVG", false) == 0))
                        {
                            argument = argument.ToUpper();
                            if (mParentGroup != null && !mParentGroup.Sum.ContainsKey(argument))
                            {
                                mParentGroup.Sum.Add(argument, 0.0);
                            }
                        }
                    }
                    else
                    {
                        content += segment;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the running total for a registered column, formatted if a format is given. An
        /// unregistered column returns the placeholder text without braces, such as
        /// REPORT.SUM(AMOUNT).
        /// </summary>
        private string FunSum(string itemParameter, string item, string sformat)
        {
            itemParameter = itemParameter.ToUpper();
            string result = item;
            if (mParentGroup != null && mParentGroup.Sum.ContainsKey(itemParameter))
            {
                result = Conversions.ToString(mParentGroup.Sum[itemParameter]);
                if (StringType.StrCmp(sformat, "", false) > 0)
                {
                    result = Strings.Format(Conversion.Val(result), sformat);
                }
            }

            return result;
        }

        /// <summary>
        /// Divides the running total by the number of records the group's body section holds so
        /// far, so a total of 90 over 3 records gives 30; with no records the result is 0.
        /// </summary>
        private string FunAvg(string itemParameter, string item, string sformat)
        {
            itemParameter = itemParameter.ToUpper();
            string result = item;
            if (mParentGroup != null && mParentGroup.Sum.ContainsKey(itemParameter))
            {
                double average = Conversions.ToDouble(mParentGroup.Sum[itemParameter]);
                if (mParentGroup.BodySection.Records.Count == 0)
                {
                    average = 0.0;
                }
                else
                {
                    average /= mParentGroup.BodySection.Records.Count;
                }

                result = Conversions.ToString(average);
                if (StringType.StrCmp(sformat, "", false) > 0)
                {
                    result = Strings.Format(Conversion.Val(result), sformat);
                }
            }

            return result;
        }

        /// <summary>
        /// The section's height is the height of its records, taken from the records collection.
        /// </summary>
        public int AreaHeight
        {
            get
            {
                return Records.AreaHeight;
            }
        }

        /// <summary>
        /// Tests a name against an enum without regard to case. Enum.Parse with IsDefined also
        /// accepts numeric strings that match a defined value and rejects undefined numbers such as
        /// "999". A parse failure is swallowed and the code falls back to comparing the upper-cased
        /// member names.
        /// </summary>
        private bool IsEnumDefined(System.Type enumType, string name)
        {
            try
            {
                Enum value = (Enum)Enum.Parse(enumType, name, true);
                if (Enum.IsDefined(enumType, value))
                {
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            name = name.ToUpper();
            string[] names = Enum.GetNames(enumType);
            for (int i = 0; i < names.Length; i = checked(i + 1))
            {
                if (StringType.StrCmp(names[i].ToUpper(), name, false) == 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
