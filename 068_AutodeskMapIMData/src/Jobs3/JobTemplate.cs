/*
 * A stored job template finds its feature classes in the connection's shared definition list,
 * indexed by template ID, and adding or removing one writes definition rows there.
 * JobTemplateInMemory overrides these three members to keep the classes in a private list instead.
 * The two list classes bind metadata lists to their tables and draw new keys from sequences. The
 * restriction list filters its table by the template's ID and reports disconnected work while the
 * template is unstored or held in memory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3
{
    /// <summary>
    /// A named set of feature classes a new job is made for (TB_JOB_TEMPLATE), with the user
    /// groups kept from using it; the feature classes are kept in TB_JOB_TEMPLATE_DEF.
    /// </summary>
    [DebuggerDisplay("ID = {ID}, Name = {Name}")]
    [Field(ATTR_ID, typeof(long), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
    [Field(ATTR_NAME, typeof(string), HasIndex = true, IndexIsUnique = true)]
    public class JobTemplate : MetaDataEntry
    {
        public const string ATTR_ID = "ID";
        public const string ATTR_NAME = "NAME";

        private readonly TBConnection connection;
        /// <summary>
        /// Created on first access of UserGroupRestrictionList, one per template instance.
        /// </summary>
        private JobTemplateUserGroupRestrictionList userGroupRestrictionList;

        public JobTemplate([NotNull] TBConnection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        [NotNull]
        public TBConnection Connection
        {
            get { return connection; }
        }

        public long ID
        {
            // The ID is -1 until stored; FeatureClasses and RemoveFeatureClass treat any negative
            // ID as having no definitions.
            get { return GetValueType(ATTR_ID, -1L); }
        }

        [AttributeValidationRule(Jobs.JOB_TEMPLATE_TABLE_NAME, ATTR_NAME)]
        public string Name
        {
            get { return GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        /// <summary>The feature classes of the template.</summary>
        [NotNull]
        public virtual IList<FeatureClass> FeatureClasses
        {
            get
            {
                ICollection<JobTemplateDefinition> definitions;
                // A negative ID or no definition rows gives a new empty list. Each call builds a
                // fresh list, so changing it does not change the template.
                if (ID < 0 || !connection.JobTemplatesDefinitions.TryGetWithIndex(JobTemplateDefinition.ATTR_JOB_TEMPLATE_ID, ID, out definitions))
                    return new List<FeatureClass>();
                // Definitions whose class ID is not found in the connection are dropped. For
                // example, three definitions with one unknown class give two feature classes.
                return definitions.Select(d => connection.FeatureClasses[d.FeatureClassId]).Where(fc => fc != null).ToList();
            }
        }

        public virtual void AddFeatureClass([NotNull] FeatureClass featureClass)
        {
            if (featureClass == null) throw new ArgumentNullException("featureClass");
            // The check reads FeatureClasses, which re-reads the definitions. A class whose ID is
            // already present is not added twice.
            if (FeatureClasses.Any(fc => fc.ID == featureClass.ID))
                return;
            connection.JobTemplatesDefinitions.Add(new JobTemplateDefinition(ID, featureClass.ID));
        }

        public virtual void RemoveFeatureClass([NotNull] FeatureClass featureClass)
        {
            if (featureClass == null) throw new ArgumentNullException("featureClass");
            ICollection<JobTemplateDefinition> definitions;
            if (ID < 0 || !connection.JobTemplatesDefinitions.TryGetWithIndex(JobTemplateDefinition.ATTR_JOB_TEMPLATE_ID, ID, out definitions))
                return;
            // The matches are copied first, so removing them does not change the sequence being
            // iterated. Every definition with that class ID is removed; with none, nothing
            // happens.
            foreach (JobTemplateDefinition definition in definitions.Where(d => d.FeatureClassId == featureClass.ID).ToList())
                connection.JobTemplatesDefinitions.Remove(definition);
        }

        /// <summary>The user groups that may not make jobs from the template.</summary>
        [NotNull]
        public JobTemplateUserGroupRestrictionList UserGroupRestrictionList
        {
            get
            {
                if (userGroupRestrictionList == null)
                    userGroupRestrictionList = new JobTemplateUserGroupRestrictionList(this);
                return userGroupRestrictionList;
            }
        }
    }

    /// <summary>
    /// A job template that is not stored: its feature classes are held in memory (used to copy a
    /// job's structure).
    /// </summary>
    public class JobTemplateInMemory : JobTemplate
    {
        /// <summary>
        /// Holds the template's classes, with duplicates by ID kept out by AddFeatureClass.
        /// </summary>
        private readonly List<FeatureClass> featureClasses = new List<FeatureClass>();

        public JobTemplateInMemory([NotNull] TBConnection connection)
            : base(connection)
        {
        }

        public override IList<FeatureClass> FeatureClasses
        {
            // A read-only wrapper over the live list: it shows later adds and removes but rejects
            // changes made through it.
            get { return featureClasses.AsReadOnly(); }
        }

        /// <summary>
        /// Only the in-memory list changes; no definition rows are written.
        /// </summary>
        public override void AddFeatureClass(FeatureClass featureClass)
        {
            if (featureClass == null) throw new ArgumentNullException("featureClass");
            if (!featureClasses.Any(fc => fc.ID == featureClass.ID))
                featureClasses.Add(featureClass);
        }

        public override void RemoveFeatureClass(FeatureClass featureClass)
        {
            // Removes every entry with the same ID; when no entry matches, the list is left
            // unchanged.
            featureClasses.RemoveAll(fc => fc.ID == featureClass.ID);
        }
    }

    /// <summary>
    /// The job templates of a document.
    /// </summary>
    public class JobTemplateList : MetaDataList<JobTemplate>
    {
        private readonly TBConnection connection;
        private DBTable table;

        /// <summary>
        /// The factory lambda gives each new entry the same connection.
        /// </summary>
        public JobTemplateList([NotNull] TBConnection connection)
            : base(() => new JobTemplate(connection))
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        protected override Table Table
        {
            // The table object is created on first use and then reused.
            get { return table ?? (table = new DBTable(connection, Jobs.JOB_TEMPLATE_TABLE_NAME)); }
        }

        protected override object GetPrimaryKeyValue(JobTemplate entry)
        {
            // Each new entry takes the next value of the template sequence; the entry itself is
            // not read.
            return connection.GetNextID(Jobs.TB_JOB_TEMPLATE_SEQUENCE_NAME);
        }

        public JobTemplate this[long id]
        {
            get
            {
                JobTemplate result;
                // Returns null when no template has this ID.
                return TryGetWithIndex(JobTemplate.ATTR_ID, id, out result) ? result : null;
            }
        }

        public JobTemplate this[string name]
        {
            get
            {
                JobTemplate result;
                // A null name returns null without an index lookup.
                return name != null && TryGetWithIndex(JobTemplate.ATTR_NAME, name, out result) ? result : null;
            }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }
    }

    /// <summary>
    /// One feature class of a job template (TB_JOB_TEMPLATE_DEF).
    /// </summary>
    [DebuggerDisplay("JobTemplateId = {JobTemplateId}, FeatureClassId = {FeatureClassId}")]
    [Field(ATTR_ID, typeof(long), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
    [Field(ATTR_JOB_TEMPLATE_ID, typeof(long), HasIndex = true)]
    [Field(ATTR_F_CLASS_ID, typeof(long))]
    public class JobTemplateDefinition : MetaDataEntry
    {
        public const string ATTR_ID = "ID";
        public const string ATTR_JOB_TEMPLATE_ID = "JOB_TEMPLATE_ID";
        public const string ATTR_F_CLASS_ID = "F_CLASS_ID";

        public JobTemplateDefinition()
        {
        }

        /// <summary>
        /// Sets both indexed columns, so the new row can be found by template ID.
        /// </summary>
        public JobTemplateDefinition(long jobTemplateId, long featureClassId)
        {
            JobTemplateId = jobTemplateId;
            FeatureClassId = featureClassId;
        }

        public long JobTemplateId
        {
            // The template ID is -1 when unset, and the class ID below is -1 likewise.
            get { return GetValueType(ATTR_JOB_TEMPLATE_ID, -1L); }
            set { this[ATTR_JOB_TEMPLATE_ID] = value; }
        }

        public long FeatureClassId
        {
            get { return GetValueType(ATTR_F_CLASS_ID, -1L); }
            set { this[ATTR_F_CLASS_ID] = value; }
        }
    }

    /// <summary>
    /// The feature classes of all job templates of a document.
    /// </summary>
    public class JobTemplateDefinitionList : MetaDataList<JobTemplateDefinition>
    {
        private readonly TBConnection connection;
        private DBTable table;

        public JobTemplateDefinitionList([NotNull] TBConnection connection)
            : base(() => new JobTemplateDefinition())
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        protected override Table Table
        {
            get { return table ?? (table = new DBTable(connection, Jobs.JOB_TEMPLATE_DEF_TABLE_NAME)); }
        }

        /// <summary>
        /// Each new definition takes the next value of its own sequence.
        /// </summary>
        protected override object GetPrimaryKeyValue(JobTemplateDefinition entry)
        {
            return connection.GetNextID(Jobs.TB_JOB_TEMPLATE_DEF_SEQUENCE_NAME);
        }
    }

    /// <summary>
    /// The user groups kept from using a job template (TB_JOB_TEMPLATE_UG_RESTR).
    /// </summary>
    public class JobTemplateUserGroupRestrictionList : MetaDataList<JobTemplateUserGroupRestriction>
    {
        private readonly JobTemplate jobTemplate;
        private DBTable table;

        public JobTemplateUserGroupRestrictionList([NotNull] JobTemplate jobTemplate)
            : base(() => new JobTemplateUserGroupRestriction())
        {
            // A null template throws at construction.
            if (jobTemplate == null) throw new ArgumentNullException("jobTemplate");
            this.jobTemplate = jobTemplate;
        }

        [NotNull]
        public JobTemplate JobTemplate
        {
            get { return jobTemplate; }
        }

        protected override Table Table
        {
            // Created on first use from the template's connection.
            get { return table ?? (table = new DBTable(jobTemplate.Connection, Jobs.JOB_TEMPLATE_UG_RESTR_TABLE_NAME)); }
        }

        protected override Condition GetFilterCondition(DAL.Queries.QTable table, DAL.Queries.QTable[] joinTables)
        {
            // Restricts the loaded rows to the restrictions of this template's ID.
            return new DAL.Queries.QField(table, JobTemplateUserGroupRestriction.ATTR_JOB_TEMPLATE_ID) == jobTemplate.ID;
        }

        public override bool WorkDisconnected
        {
            // True while the template has no stored ID or is an in-memory template.
            get { return jobTemplate.ID < 0 || jobTemplate is JobTemplateInMemory; }
        }

        /// <summary>
        /// True if one of <paramref name="userGroups"/> is among the restrictions.
        /// </summary>
        public bool ContainsUserGroup([NotNull] IEnumerable<Sys.UserGroup> userGroups)
        {
            if (userGroups == null) throw new ArgumentNullException("userGroups");
            // For each group, the restrictions are scanned for its ID. For example, groups 3 and 5
            // against a restriction for group 5 give true, and an empty group sequence gives
            // false.
            return userGroups.Any(g => this.Any(r => r.UserGroupId == g.ID));
        }
    }
}
