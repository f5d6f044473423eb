using System;
using System.ComponentModel;
using System.Reflection;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report.Definition
{
    /// <summary>
    /// Represents a group in report as part of a definition for a report.
    /// A group has a name, a commentary and a sql query which generates a set of data records.
    /// A group is either a top-level group or a subgroup of another group.
    /// The Page itself is represented as a group.
    /// A group consists of a header section, a body section and a footer section.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public partial class Group : PropertyItem, ISqlEditor, IExposeConnection
    {
        /// <summary>
        /// Table constant: Table name for report group
        /// </summary>
        private const string TB_RPT_GROUP = "TB_RPT_GROUP";

        /// <summary>
        /// Field: ID.
        /// </summary>
        private long mId;

        /// <summary>
        /// Field: group name.
        /// </summary>
        private String mName;

        /// <summary>
        /// Field: group commentary.
        /// </summary>
        private String mCommentary;

        /// <summary>
        /// Field: group sql string.
        /// </summary>
        private String mSql;

        /// <summary>
        /// Subgroups of this group if existing.
        /// </summary>
        private Groups mGroups;

        /// <summary>
        /// Header section.
        /// </summary>
        private Section mHeadSection;

        /// <summary>
        /// Footer section.
        /// </summary>
        private Section mFootSection;

        /// <summary>
        /// Body section.
        /// </summary>
        private Section mBodySection;

        /// <summary>
        /// Field: nesting level; starting with 0 for the page group.
        /// </summary>
        private int mIntend;

        /// <summary>
        /// Field: parent group if existing.
        /// </summary>
        private Group? mParentGroup;

        /// <summary>
        /// Field: attached to its group or page.
        /// </summary>
        private bool mGlue;

        /// <summary>
        /// Field: suppress group if no records exist.
        /// </summary>
        private bool mSuppressIfNoRecords;

        /// <summary>
        /// Field: parallel.
        /// </summary>
        private bool mParallel;

        /// <summary>
        /// Field: repeat head on new page.
        /// </summary>
        private bool mRepeatHeadOnNewPage;

        /// <summary>
        /// Field: name of data source property in sql select statement
        /// </summary>
        private DataSource mSqlSource;

        /// <summary>
        /// Field: show head section
        /// </summary>
        private bool mShowHead;

        /// <summary>
        /// Field: show foot section
        /// </summary>
        private bool mShowFoot;

        /// <summary>
        /// Field: Query to be executed before executing Sql
        /// </summary>
        private String mBeforeQuery;

        /// <summary>
        /// Field: Query to be executed after executing Sql
        /// </summary>
        private String mAfterQuery;

        /// <summary>
        /// Field: SECTION RESET PAGECOUNTER
        /// </summary>
        private bool mResetPageCounter;
        private Page mPage;

        /// <summary>
        /// Field: SQL_ID
        /// </summary>
        private String mSqlId;

        /// <summary>
        /// Initializes a new group instance.
        /// </summary>
        /// <param name="page">Associated page.</param>
        /// <param name="parentGroup">Parent group; nothing for page group.</param>
        internal Group(Page page, Group? parentGroup) : base()
        {
            // Initialize data
            mSql = "";
            // Every new group starts at nesting level 0 and is suppressed when it has no records.
            // The level is only raised further down, once the parent is known.
            mIntend = 0;
            mGlue = false;
            mSuppressIfNoRecords = true;
            mParallel = false;
            mRepeatHeadOnNewPage = false;
            mSqlSource = DataSource.Database;
            mShowHead = true;
            mShowFoot = true;
            mBeforeQuery = "";
            mAfterQuery = "";
            mSqlId = "";

            // Data initialized, update fields!
            mPage = page;
            // The page and parent must be set before the sections are built, because each section
            // and the Groups collection receive this group as their owner.
            mParentGroup = parentGroup;
            mGroups = new Groups(this);
            mHeadSection = new Section(this, SectionType.Head);
            mFootSection = new Section(this, SectionType.Foot);
            mBodySection = new Section(this, SectionType.Body);
            // A group without a parent is the page group, so it stays at level 0 and does not
            // touch the page's maximum level.
            if (mParentGroup is null)
            {
                mIntend = 0;
                return;
            }
            // A subgroup is one level deeper than its parent. For example, a child of the page
            // group (level 0) gets level 1, and its own child gets level 2.
            mIntend = mParentGroup.Intend + 1;
            // The page's maximum level only grows (Page.MaxIntent), so after loading it holds the
            // largest level of all groups created.
            page.MaxIntent = mIntend;
        }


        /// <summary>
        /// Returns the next group inside the parent group, or null if last group in parent group.
        /// </summary>
        [Browsable(false)]
        internal Group? NextGroup
        {
            get
            {
                if (ParentGroup is null)
                {
                    return null;
                }
                // IndexOf returns -1 if this group is not in its parent's collection. Then index
                // becomes 0 and the parent's first group is returned.
                int index = ParentGroup.Groups.IndexOf(this) + 1;
                // Past the last index there is no following sibling, so null is returned instead
                // of reading out of range.
                if (index > ParentGroup.Groups.Count - 1)
                {
                    return null;
                }
                return ParentGroup.Groups.Item(index);
            }
        }

        /// <summary>
        /// Returns the associated page.
        /// </summary>
        [Browsable(false)]
        internal Page Page
        {
            get
            {
                return mPage;
            }
        }

        /// <summary>
        /// Returns the associated report.
        /// </summary>
        internal Report Report
        {
            get
            {
                return mPage.Report;
            }
        }

        /// <summary>
        /// Returns the connection.
        /// </summary>
        internal Connection Connection
        {
            get
            {
                return mPage.Report.DataConnection;
            }
        }

        /// <summary>
        /// Returns the editor connection.
        /// </summary>
        Connection ISqlEditor.Connection
        {
            get
            {
                return Connection;
            }
        }

        /// <summary>
        /// Returns the exposed connection.
        /// </summary>
        Connection IExposeConnection.Connection
        {
            get
            {
                return Connection;
            }
        }


        #region DB SERIALIZABLE VALIDATED PROPERTIES !

        /// <summary>
        /// Group identifier.
        /// </summary>
        [Browsable(false), DbSerializable("Id")]
        public long Id
        {
            get
            {
                return mId;
            }

            set
            {
                // In API mode the identifier cannot be changed, so assignments are ignored and the
                // stored ID is kept.
                if (!Report.IsApiMode)
                {
                    mId = value; 
                }
            }
        }

        /// <summary>
        /// If true, the groups are listed parallel in SQL selection.
        /// </summary>
        [DbSerializable("Parallel"), AttributeValidationRule(TB_RPT_GROUP, "PARALLEL")]
        public bool Parallel
        {
            get
            {
                return mParallel;
            }
            set
            {
                mParallel = value;
            }
        }

        /// <summary>
        /// Query performed before running the SQL query for this group
        /// </summary>
        [DbSerializable("BeforeQuery"), AttributeValidationRule(TB_RPT_GROUP, "BEFOREQUERY")]
        public string BeforeQuery
        {
            get
            {
                return mBeforeQuery;
            }
            set
            {
                mBeforeQuery = value;
            }
        }

        /// <summary>
        /// Query performed after running the SQL query for this group
        /// </summary>
        [DbSerializable("AfterQuery"), AttributeValidationRule(TB_RPT_GROUP, "AFTERQUERY")]
        public string AfterQuery
        {
            get
            {
                return mAfterQuery;
            }
            set
            {
                mAfterQuery = value;
            }
        }

        /// <summary>
        /// Group name.
        /// </summary>
        [Browsable(false), DbSerializable("Name"), AttributeValidationRule(TB_RPT_GROUP, "NAME")]
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        /// <summary>
        /// Translate the group name for standrad groups!
        /// </summary>
        /// <returns></returns>
        internal string Caption()
        {
            string result;
            // Only the fixed standard names are replaced by localized resource texts. Any other
            // name is shown exactly as stored.
            switch (Name)
            {
                case "Head":
                    result = My.Resources.Resources.ReportHead;
                    break;

                case "Body":
                    result = My.Resources.Resources.ReportBody;
                    break;

                case "Foot":
                    result = My.Resources.Resources.ReportFoot;
                    break;

                case "Detail":
                    result = My.Resources.Resources.ReportDetail;
                    break;

                case "Page":
                    result = My.Resources.Resources.ReportPage;
                    break;
                default:
                    result = Name;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Group commentary, optional.
        /// </summary>
        [Browsable(false), DbSerializable("Commentary"), AttributeValidationRule(TB_RPT_GROUP, "COMMENTARY")]
        public string Commentary
        {
            get
            {
                return mCommentary;
            }
            set
            {
                mCommentary = value;
            }
        }

        /// <summary>
        /// Group SqlId, optional.
        /// </summary>
        [Browsable(false), DbSerializable("SQL_ID"), AttributeValidationRule(TB_RPT_GROUP, "SQL_ID")]
        public string SqlId
        {
            get
            {
                return mSqlId;
            }
            set
            {
                mSqlId = value;
            }
        }

        /// <summary>
        /// Sql statement to produce the report (without WHERE clause!).
        /// </summary>
        public string Sql
        {
            get
            {
                return mSql;
            }
            set
            {
                // Changing the query also refreshes the body section's label, so the displayed
                // text stays in step with the SQL.
                mSql = value;
                BodySection.RefreshLabelText();
            }
        }

        /// <summary>
        /// Identificator for the source used in the SQL statement
        /// </summary>
        [DbSerializable("DataSource"), AttributeValidationRule(TB_RPT_GROUP, "DATASOURCE")]
        public DataSource SqlSource
        {
            get
            {
                return mSqlSource;
            }
            set
            {
                mSqlSource = value;
            }
        }

        /// <summary>
        /// Identificator for Repeat HEAD over pages.
        /// </summary>
        [DbSerializable("RepeatHeadOnNewPage"), AttributeValidationRule(TB_RPT_GROUP, "REPEATHEADONNEWPAGE")]
        public bool RepeatHeadOnNewPage
        {
            get
            {
                return mRepeatHeadOnNewPage;
            }
            set
            {
                mRepeatHeadOnNewPage = value;
            }
        }

        /// <summary>
        /// Identificator for group positioning.
        /// <para>True, if child group is output in the same line, false for new line.</para>
        /// <para>New line is also default for the first child in a row.</para>
        /// </summary>
        [DbSerializable("Glue"), AttributeValidationRule(TB_RPT_GROUP, "GLUE")]
        public bool Glue
        {
            get
            {
                return mGlue;
            }
            set
            {
                mGlue = value;
            }
        }

        /// <summary>
        /// True, if no records in the group should result in no output.
        /// </summary>
        [DbSerializable("SuppressIfNoRecords"), AttributeValidationRule(TB_RPT_GROUP, "SUPPRESSIFNORECORDS")]
        public bool SuppressIfNoRecords
        {
            get
            {
                return mSuppressIfNoRecords;
            }
            set
            {
                mSuppressIfNoRecords = value;
            }
        }

        /// <summary>
        /// true, if the head section should be shown.
        /// </summary>
        [DbSerializable("ShowHead"), AttributeValidationRule(TB_RPT_GROUP, "SHOWHEAD")]
        public bool ShowHead
        {
            get
            {
                return mShowHead;
            }
            set
            {
                mShowHead = value;
                // Showing or hiding the head changes which sections take part in layout, so the
                // whole report layout is reset.
                Report.ResetLayout();
            }
        }

        /// <summary>
        /// True, if the foot section should be shown.
        /// </summary>
        [DbSerializable("ShowFoot"), AttributeValidationRule(TB_RPT_GROUP, "SHOWFOOT")]
        public bool ShowFoot
        {
            get
            {
                return mShowFoot;
            }
            set
            {
                mShowFoot = value;
                // Showing or hiding the foot changes which sections take part in layout, so the
                // whole report layout is reset.
                Report.ResetLayout();
            }
        }

        /// <summary>
        /// True, if the page counter should be reset at the beginning of this group.
        /// </summary>
        [DbSerializable("ResetPageCounter"), AttributeValidationRule(TB_RPT_GROUP, "RESETPAGECOUNTER")]
        public bool ResetPageCounter
        {
            get
            {
                return mResetPageCounter;
            }
            set
            {
                mResetPageCounter = value;
            }
        }

        #endregion DB SERIALIZABLE VALIDATED PROPERTIES !


        /// <summary>
        /// Returns the subgroups of the group (if existing - may be empty).
        /// </summary>
        [Browsable(false)]
        public Groups Groups
        {
            get
            {
                return mGroups;
            }
        }

        /// <summary>
        /// Returns the parent group (if existing, else returns nothing).
        /// </summary>
        [Browsable(false)]
        internal Group? ParentGroup
        {
            get
            {
                return mParentGroup;
            }
        }

        /// <summary>
        /// Returns the header section.
        /// </summary>
        [Browsable(false)]
        public Section HeadSection
        {
            get
            {
                return mHeadSection;
            }
        }

        /// <summary>
        /// Returns the body section.
        /// </summary>
        [Browsable(false)]
        public Section BodySection
        {
            get
            {
                return mBodySection;
            }
        }

        /// <summary>
        /// Returns the foot section.
        /// </summary>
        [Browsable(false)]
        public Section FootSection
        {
            get
            {
                return mFootSection;
            }
        }

        /// <summary>
        /// Returns the nesting level.
        /// </summary>
        [Browsable(false)]
        internal int Intend
        {
            get
            {
                return mIntend;
            }
            set
            {
                mIntend = value;
            }
        }


        /// <summary>
        /// Refreshes the sections layout, including all groups within the group.
        /// </summary>
        internal void RefreshLayout()
        {
            // Adjust sections
            if (ShowHead)
            {
                // A hidden head is left out of layout. The order is head, body, nested groups,
                // then foot, which matches the nesting of the printed output.
                HeadSection.RefreshLayout();
            }

            BodySection.RefreshLayout();
            foreach (Group group in Groups)
            {
                group.RefreshLayout();
            }

            if (ShowFoot)
            {
                FootSection.RefreshLayout();
            }
        }


        /// <summary>
        /// Returns the report engine of the associated report.
        /// </summary>
        internal ReportEngineBase ReportEngine
        {
            get
            {
                return Report.ReportEngine;
            }
        }

        /// <summary>
        /// Returns whether validation is enabled; always false.
        /// </summary>
        internal bool IsValidationEnabled
        {
            get
            {
                // Validation is disabled here regardless of any other setting.
                return false;
            }
        }

        ReportEngineBase ISqlEditor.ReportEngine => ReportEngine;
        Report ISqlEditor.Report => Report;
        bool ISqlEditor.IsValidationEnabled => IsValidationEnabled;
    }

    /// <summary>
    /// Represents a collection of groups in a report.
    /// </summary>
    public class Groups : System.Collections.IEnumerable
    {
        /// <summary>
        /// Field: items of a Groups collection.
        /// </summary>
        private System.Collections.ArrayList mItems;

        /// <summary>
        /// Field: parent group of a Groups collection.
        /// </summary>
        private Group mParentGroup;

        /// <summary>
        /// Initializes a new Groups instance.
        /// </summary>
        /// <param name="parentGroup">Parent group of sections collection (not null/nothing).</param>
        internal Groups(Group parentGroup) : base()
        {
            mItems = new System.Collections.ArrayList();
            mParentGroup = parentGroup;
        }
        /// <summary>
        /// Returns the parent group of a Groups collection.
        /// </summary>
        internal Group ParentGroup
        {
            get
            {
                return mParentGroup;
            }
        }
        /// <summary>
        /// Returns the associated report.
        /// </summary>
        internal Report Report
        {
            get
            {
                return mParentGroup.Report;
            }
        }

        /// <summary>
        /// For each ... in ... support.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        /// <summary>
        /// Returns an index of a group in a Groups collection.
        /// </summary>
        /// <param name="group">Group to search for (not null/nothing).</param>
        /// <returns>Index of a group or -1, if not found.</returns>
        public int IndexOf(Group group)
        {
            return mItems.IndexOf(group);
        }

        /// <summary>
        /// Returns the amount of groups in a Groups collection.
        /// </summary>
        public int Count
        {
            get
            {
                return mItems.Count;
            }
        }

        /// <summary>
        /// Returns a group from a Groups collection by its index.
        /// </summary>
        /// <param name="index">Index of a group (0..Sections.Count - 1)</param>
        /// <returns>Requested group.</returns>
        public Group Item(int index)
        {
            return (Group)(mItems[index]);
        }

        /// <summary>
        /// Adds a group to a Groups collection. This method is internal.
        /// </summary>
        /// <param name="group">Group to be added (not null/nothing).</param>
        /// <returns>Added group.</returns>
        internal Group Add(Group group)
        {
            mItems.Add(group);
            Report.HasChanged = true;
            return group;
        }

        /// <summary>
        /// Adds a group to a Groups collection.
        /// </summary>
        /// <returns>Added group.</returns>
        public Group Add()
        {
            // A new group gets one zone in each of its head, body and foot sections, so every
            // section has at least one zone to edit.
            Group group = new Group(ParentGroup.Page, ParentGroup);
            group.HeadSection.Zones.Add();
            group.BodySection.Zones.Add();
            group.FootSection.Zones.Add();
            mItems.Add(group);
            Report.HasChanged = true;
            return group;
        }

        /// <summary>
        /// Moves the group up in a Groups collection.
        /// </summary>
        /// <param name="group">Group to be moved.</param>
        internal void MoveUp(Group group)
        {
            int index = mItems.IndexOf(group);
            // The first group cannot move further up. Reversing the two-element range [index-1,
            // index] swaps the group with the one before it.
            if (index != 0)
            {
                // Move to one left
                mItems.Reverse(index - 1, 2);
                Report.HasChanged = true;
            }
        }

        /// <summary>
        /// Moves the group down in a Groups collection.
        /// </summary>
        /// <param name="group">Group to be moved.</param>
        internal void MoveDown(Group group)
        {
            int index = mItems.IndexOf(group);
            // The last group cannot move down. Reversing [index, index+1] swaps the group with the
            // one after it.
            if (index < mItems.Count - 1)
            {
                // Move to one right
                mItems.Reverse(index, 2);
                Report.HasChanged = true;
            }
        }

        /// <summary>
        /// Removes a group from a Groups collection.
        /// </summary>
        /// <param name="group">Group to be removed.</param>
        internal void Remove(Group group)
        {
            // The delete is passed to the report's UpdateMemory instead of being run here. The
            // group's ID is appended directly to the statement.
            Report.UpdateMemory(
                "delete from tb_rpt_group where id=" + Conversions.ToString(group.Id));
            // Subgroups and sections are cleared before the group leaves the collection, so their
            // own database deletes are issued as well.
            group.Groups.Clear();   // to remove all sub-groups from database
            group.BodySection.Clear();
            group.HeadSection.Clear();
            group.FootSection.Clear();
            mItems.Remove(group);
            Report.HasChanged = true;
        }

        /// <summary>
        /// Clears a Groups collection and removes all groups from the database!
        /// </summary>
        internal void Clear()
        {
            // Each group's row deletion is queued, and its subgroups are cleared recursively
            // before the list itself is emptied.
            foreach (Group group in mItems)
            {
                Report.UpdateMemory(
                    "delete from tb_rpt_group where id=" + Conversions.ToString(group.Id));
                group.Groups.Clear();
                group.BodySection.Clear();
                group.HeadSection.Clear();
                group.FootSection.Clear();
            }
            mItems.Clear();
            Report.HasChanged = true;
        }

        /// <summary>
        /// Restores a Groups collection from the database.
        /// </summary>
        internal void Load()
        {
            RecordReader rrGroup = new RecordReader(Report.Connection);
            RecordReader rrSql = new RecordReader(Report.Connection);

            // Groups are read in their stored order, limited to this parent and this page. The
            // order_index written by Save decides their position.
            rrGroup.Open("select * from tb_rpt_group where parent_id=:p1 and page_id=:p2 order by order_index"
                , ParentGroup.Id,ParentGroup.Page.Id);
            while (rrGroup.Read())
            {
                Group group = new Group(ParentGroup.Page, ParentGroup);
                // The group is added before its properties are read, so later steps can already
                // find it in its parent's collection.
                mItems.Add(group);
                rrGroup.ReadProperties(group);
                group.Sql = rrGroup.StrValue("SQL");
                // A non-empty SQL_ID means the query was too long for the group row. The rest is
                // stored in tb_rpt_sql_code, split into chunks kept in order_index sequence.
                if (group.SqlId.Length > 0)
                {
                    string strSql = group.Sql;
                    rrSql.Open("select * from tb_rpt_sql_code where report_id=:p1 and SQL_ID=:p2 order by order_index"
                        , Report.Id, group.SqlId);
                    while (rrSql.Read())
                    { 
                        // The chunks are appended after the first part read from the group row.
                        // This rebuilds the full query in the order it was split.
                        strSql = strSql + rrSql.StrValue("SQL");
                    }
                    rrSql.Close();
                    // The full query is assigned through the Sql property, so the body section's
                    // label refreshes as well.
                    group.Sql = strSql;
                }

                group.HeadSection.Load();
                group.BodySection.Load();
                // Subgroups load between the body and foot sections. Each nested Load queries the
                // rows whose parent_id is this group's ID.
                group.Groups.Load();  // recursive
                group.FootSection.Load();
            }
            rrGroup.Close();
        }

        /// <summary>
        /// Saves a Groups collection to the database.
        /// </summary>
        internal void Save()
        {
            int sqlOrderIndex = 0;
            RecordWriter wr = new RecordWriter(Report.Connection, "tb_rpt_group");
            RecordWriter wrSql = new RecordWriter(Report.Connection, "tb_rpt_sql_code");
            int index = 0;
            string sql, sqlId;

            foreach (Group group in mItems)
            {
                // order_index starts at 1 and follows the current list order, so any MoveUp or
                // MoveDown is saved with the group.
                index = index + 1;
                if (group.Id == 0L)
                {
                    // A group with ID 0 has never been saved, so it takes the next value of the
                    // table's ID sequence before being written.
                    group.Id = Report.ConnectionTools.NextValue("tb_rpt_group", "ID");
                }

                wr.Clear();
                wr.WriteKey("ID", group.Id);
                wr.WriteProperties(group);

                sql = group.Sql;
                if (group.SqlId.Length > 0)
                {
                    // Any overflow chunks from an earlier save are deleted first. Save always
                    // inserts new chunks and never updates old ones, so this stops stale chunks
                    // from piling up.
                    Report.ConnectionTools.ExecuteNonQuery(
                        "delete from tb_rpt_sql_code where report_id=:p1 and SQL_ID=:p2", Report.Id, group.SqlId);
                }
                // Queries longer than 1000 characters keep their first 1000 in the group row; the
                // rest goes to tb_rpt_sql_code. For example, a 2500-character query stores 1000
                // here, then chunks of 1000 and 500.
                if (sql.Length > 1000)
                {
                    // An existing SQL_ID is reused, so the overflow rows keep the same key.
                    // Otherwise a new GUID string becomes the key.
                    if (group.SqlId.Length > 0)
                    {
                        sqlId = group.SqlId;
                    }
                    else
                    {
                        sqlId = Guid.NewGuid().ToString();
                    }
                    wr.Write("SQL",Strings.Left(sql,1000));
                    // Strings.Mid is 1-based, so position 1001 starts right after the 1000
                    // characters already written.
                    sql = Strings.Mid(sql, 1001);
                }
                else
                {
                    wr.Write("SQL",sql);
                    sql = "";
                    // A short query needs no overflow. The empty SQL_ID marks that Load must not
                    // look for extra chunks.
                    sqlId = "";
                }

                // The key is stored on the group as well, so the next save finds and deletes these
                // chunks first.
                group.SqlId = sqlId;
                wr.Write("SQL_ID",sqlId);
                wr.Write("order_index", index);
                wr.Write("page_id", ParentGroup.Page.Id);
                wr.Write("parent_id", ParentGroup.Id);
                wr.UpdateOrInsert();

                // extended sql code
                if (sql.Length > 0)
                {
                     sqlOrderIndex = 0;
                    // Each chunk holds up to 1000 characters, numbered from 1. The loop runs at
                    // least once, which is why it only starts when text is left over.
                    do 
                    {
                        sqlOrderIndex = sqlOrderIndex + 1;
                        wrSql.Clear();
                        wrSql.WriteNext("ID");
                        wrSql.Write("REPORT_ID", Report.Id);
                        wrSql.Write("SQL_ID",sqlId);
                        wrSql.Write("ORDER_INDEX", sqlOrderIndex);
                        wrSql.Write("SQL", Strings.Left(sql, 1000));
                        wrSql.Insert();

                        sql = Strings.Mid(sql, 1001);
                    }
                    while (sql.Length != 0);
                }

                // Subgroups are saved only after this group's row is written, because their
                // parent_id uses this group's ID, which may have just been assigned.
                group.Groups.Save();  // recursive
                group.HeadSection.Save();
                group.BodySection.Save();
                group.FootSection.Save();
            }
        }

        /// <summary>
        /// Deactivates the layout sections bextween load, save, delete operations.
        /// </summary>
        internal void Deactivate()
        {
            foreach (Group group in mItems)
            {
                group.HeadSection.Deactivate();
                group.FootSection.Deactivate();
                group.BodySection.Deactivate();
                group.Groups.Deactivate();
            }
        }
    }
}
