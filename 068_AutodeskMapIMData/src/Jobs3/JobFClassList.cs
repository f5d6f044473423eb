/*
 * JobFClass is one row of TB_JOB_FCLASS linking a job topic to a feature class, and JobFClassList
 * holds those rows for one topic. The list loads through a join to TB_JOB_TOPIC filtered on the
 * topic's job, so one query returns rows for every topic of that job. GetMultipleInstances maps
 * each topic ID to its topic's list, keyed by JOB_TOPIC_ID, for distributing those rows. On insert
 * an entry takes its JOB_TOPIC_ID from the owning list's topic and its ID from the TB_JOB_FCLASS_S
 * sequence.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Jobs3;

[System.Diagnostics.DebuggerDisplay("JOB_TOPIC_ID = {JOB_TOPIC_ID}, F_CLASS_ID = {F_CLASS_ID}")]
[Field(ATTR_ID, typeof(long), IsReadOnly = true)]
[Field(ATTR_JOB_TOPIC_ID, typeof(long), IsReadOnly = true)]
[Field(ATTR_F_CLASS_ID, typeof(long))]
public sealed class JobFClass : MetaDataEntry
{
  #region Attributes

  public const string ATTR_ID = "ID";
  public const string ATTR_JOB_TOPIC_ID = "JOB_TOPIC_ID";
  public const string ATTR_F_CLASS_ID = "F_CLASS_ID";

  #endregion

  /// <summary>
  /// Starts with F_CLASS_ID 0, the same value FeatureClassID reports by default.
  /// </summary>
  public JobFClass()
  {
    this[ATTR_F_CLASS_ID] = 0;
  }

  public JobFClass(FeatureClass featureClass)
  {
    if (featureClass == null)
    {
      throw new ArgumentNullException("featureClass");
    }

    this[ATTR_F_CLASS_ID] = featureClass.ID;
  }

  public long ID
  {
    get { return GetValueType<long>(ATTR_ID, -1); }
  }

  [DataValidation.AttributeValidationRule("TB_JOB_FCLASS", ATTR_JOB_TOPIC_ID)]
  public long JobTopicID
  {
    get { return GetValueType<long>(ATTR_JOB_TOPIC_ID, -1); }
  }

  [DataValidation.AttributeValidationRule("TB_JOB_FCLASS", ATTR_F_CLASS_ID)]
  public long FeatureClassID
  {
    get { return GetValueType<long>(ATTR_F_CLASS_ID, 0); }
    set { this[ATTR_F_CLASS_ID] = value; }
  }

  protected internal override void OnInserting()
  {
    // JOB_TOPIC_ID is read-only, so this hook is where it is set; the cast requires the entry to
    // belong to a JobFClassList.
    SetReadOnlyValue(ATTR_JOB_TOPIC_ID, ((JobFClassList) Collection).JobTopic.ID);
  }
}

#region JobFClassList

public class JobFClassList : MetaDataList<JobFClass>
{
  private readonly JobTopic jobTopic;

  internal JobFClassList(JobTopic jobTopic)
    : base(() => new JobFClass())
  {
    if (jobTopic == null)
    {
      throw new ArgumentNullException("jobTopic");
    }

    this.jobTopic = jobTopic;
  }

  public new JobFClass this[int index]
  {
    [Exception.DelegationMethod]
    get { return GetItemByIndex(index); }
  }

  /// <summary>
  /// A linear scan returning the first match or null. An int argument selects the positional
  /// indexer above, so pass a long to search by feature class ID.
  /// </summary>
  public JobFClass this[long featureClassId]
  {
    get {
      foreach (var item in this)
      {
        if (item.FeatureClassID == featureClassId)
        {
          return item;
        }
      }

      return null;
    }
  }

  internal JobTopic JobTopic => jobTopic;

  /// <summary>
  /// True when the topic is not in a list, or when its list's job is not in a collection.
  /// </summary>
  public override bool WorkDisconnected =>
    jobTopic.Collection == null || ((JobTopicList) jobTopic.Collection).Job.Collection == null;

  protected override Table Table => jobTopic.Connection.Jobs.JobFClassTable;

  protected override bool LoadMultipleListsAtOnce => true;

  protected override QTable[] GetJoinTables(IList<FieldAttribute> fields,
    ref QTable table, out Condition joinCondition)
  {
    // Aliases the list table as "f" and joins TB_JOB_TOPIC as "t" on f.JOB_TOPIC_ID = t.ID.
    table = table.Aliased("f");
    var jobTopicTable = new QTable("TB_JOB_TOPIC", "t");
    var joinField = new QField(table, JobFClass.ATTR_JOB_TOPIC_ID);
    var topicIdField = new QField(jobTopicTable, "ID");
    joinCondition = joinField == topicIdField;

    return new[] { jobTopicTable };
  }

  protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
  {
    var jobIdField = new QField(joinTables[0], "JOB_ID");

    // joinTables[0] is the topic table from GetJoinTables; the filter is on the job ID, not the
    // topic ID, so sibling topics' rows come back too.
    return jobIdField == (object) jobTopic.JobID;
  }

  protected override ICollection<KeyValuePair<object, MetaDataList<JobFClass>>>
    GetMultipleInstances(out string keyName)
  {
    keyName = JobFClass.ATTR_JOB_TOPIC_ID;
    // Starts with this list under its own topic ID, then puts each topic of the same JobTopicList
    // under its ID; topics 5 and 6 of a job give keys 5 and 6.
    var residentInstances = new HashMap<object, MetaDataList<JobFClass>> { { jobTopic.ID, this } };

    var jobTopics = (JobTopicList) jobTopic.Collection;
    foreach (var topic in jobTopics)
    {
      residentInstances.Put(topic.ID, topic.JobFClasses);
    }

    return residentInstances;
  }

  protected override object GetPrimaryKeyValue(JobFClass entry)
  {
    // The entry is ignored; every insert draws the next value of the sequence.
    return jobTopic.Connection.GetNextID("TB_JOB_FCLASS_S");
  }
}

#endregion
