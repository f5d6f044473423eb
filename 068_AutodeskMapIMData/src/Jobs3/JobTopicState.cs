/*
 * Models one record that links a job topic to a job state, with a selection flag and a lazily
 * loaded update date and user. All values are kept as named attributes on the base entry and read
 * back with typed defaults. The two-argument constructor records both ids. When the entry is
 * inserted, OnInserting overwrites the topic id with the id of the owning list's topic.
 */
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using System;
using System.Diagnostics;

namespace Autodesk.Map.IM.Data.Jobs3
{
    /// <summary>
    /// Represents a job topic state entry.
    /// </summary>
    [DebuggerDisplay("JOB_TOPIC_ID = {JOB_TOPIC_ID}, JOB_STATE_ID = {JOB_STATE_ID}")]
    [Field("ID", typeof(long), IsReadOnly = true)]
    [Field("JOB_STATE_ID", typeof(long))]
    [Field("JOB_TOPIC_ID", typeof(long), IsReadOnly = true)]
    [Field("SELECTED", typeof(bool))]
    [Field("DATE_UPDATED", typeof(DateTime), IsLazy = true)]
    [Field("USER_UPDATED", typeof(string), IsLazy = true)]
    public class JobTopicState : MetaDataEntry
    {
        #region Constants

        /// <summary>
        /// Attribute keys for the base entry's values, matching the Field declarations on the
        /// class.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_JOB_STATE_ID = "JOB_STATE_ID";
        public const string ATTR_JOB_TOPIC_ID = "JOB_TOPIC_ID";
        public const string ATTR_SELECTED = "SELECTED";
        public const string ATTR_DATE_UPDATED = "DATE_UPDATED";
        public const string ATTR_USER_UPDATED = "USER_UPDATED";

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every value unset, so the getters return their fallbacks: ID -1, JobTopicID and
        /// JobStateID 0, Selected false.
        /// </summary>
        public JobTopicState() { }

        public JobTopicState(JobTopic jobTopic, JobState jobState)
        {
            if (jobTopic == null)
            {
                throw new ArgumentNullException("jobTopic");
            }
            if (jobState == null)
            {
                throw new ArgumentNullException("jobState");
            }
            // JOB_TOPIC_ID is declared read-only, so it goes through SetReadOnlyValue, while the
            // writable JOB_STATE_ID uses the indexer.
            SetReadOnlyValue(ATTR_JOB_TOPIC_ID, jobTopic.ID);
            this[ATTR_JOB_STATE_ID] = jobState.ID;
        }
        #endregion

        #region Properties

        public long ID
        {
            // Returns -1 when no ID value is stored, which differs from the 0 fallback of the
            // other id properties.
            get { return GetValueType<long>(ATTR_ID, -1); }
        }

        /// <summary>
        /// JOB_TOPIC_ID of the job topic state.
        /// </summary>
        [AttributeValidationRule("TB_JOB_TOPIC_STATE", "JOB_TOPIC_ID")]
        public long JobTopicID
        {
            get { return GetValueType<long>(ATTR_JOB_TOPIC_ID, 0); }
            internal set
            {
                // Only negative ids are rejected; 0, the getter's fallback, is accepted.
                if (value < 0)
                {
                    throw new ArgumentException("value is not a valid job topic id.", "value");
                }
                this[ATTR_JOB_TOPIC_ID] = value;
            }
        }

        /// <summary>
        /// JOB_STATE_ID of the job topic state.
        /// </summary>
        [AttributeValidationRule("TB_JOB_TOPIC_STATE", "JOB_STATE_ID")]
        public long JobStateID
        {
            get { return GetValueType<long>(ATTR_JOB_STATE_ID, 0); }
            internal set
            {
                if (value < 0)
                {
                    throw new ArgumentException("value is not a valid job state id.", "value");
                }
                this[ATTR_JOB_STATE_ID] = value;
            }
        }

        /// <summary>
        /// A Boolean flag which indicates whether this job topic state is selected by user to do job post check.
        /// </summary>
        [AttributeValidationRule("TB_JOB_TOPIC_STATE", "SELECTED")]
        public bool Selected
        {
            // Assumes no selection when the flag has no stored value.
            get { return GetValueType<bool>(ATTR_SELECTED, false); }
            internal set { this[ATTR_SELECTED] = value; }
        }

        /// <summary>
        /// Gets or sets the value indicates the job topic state finish time.
        /// </summary>
        [AttributeValidationRule("TB_JOB_TOPIC_STATE", "DATE_UPDATED")]
        public DateTime DateUpdated
        {
            get { return GetValueType<DateTime>(ATTR_DATE_UPDATED, new DateTime()); }
            set
            {
                // The default DateTime is written as null rather than stored, so an unset date and
                // the getter's fallback look the same to callers.
                if (value.Equals(new DateTime()))
                {
                    this[ATTR_DATE_UPDATED] = null;
                }
                else
                {
                    this[ATTR_DATE_UPDATED] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the user who updated the job topic state.
        /// </summary>
        [AttributeValidationRule("TB_JOB_TOPIC_STATE", "USER_UPDATED")]
        public string UserUpdated
        {
            get { return GetObject<string>(ATTR_USER_UPDATED); }
            // Null is passed straight to the indexer with no check.
            set { this[ATTR_USER_UPDATED] = value; }
        }

        #endregion

        /// <inheritdoc />
        protected internal override void OnInserting()
        {
            // The cast throws InvalidCastException if the owning collection is not a
            // JobTopicStateList.
            JobTopicStateList c = (JobTopicStateList)Collection;
            // Ties the topic id to the list's topic, replacing any id set earlier in the
            // constructor.
            this.SetReadOnlyValue(ATTR_JOB_TOPIC_ID, c.JobTopic.ID);
        }
    }
}
