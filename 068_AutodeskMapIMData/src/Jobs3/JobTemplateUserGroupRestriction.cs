using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Jobs3
{
	/// <summary>
	/// MAP 3D data base model entry
	/// </summary>
	[Field("ID", typeof(long), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
	[Field("JOB_TEMPLATE_ID", typeof(long))]
	[Field("USER_GROUP_ID", typeof(string), HasIndex = true, IndexIsUnique = true)]
	[System.Diagnostics.DebuggerDisplay("JobTemplateId = {JobTemplateId}, UserGroupId = {UserGroupId}")]
	public class JobTemplateUserGroupRestriction : MetaDataEntry
	{
        /// <summary>
        ///  "ID" Attribute (Visible)
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        ///  "JOB_TEMPLATE_ID" Attribute (Visible)
        /// </summary>
        public const string ATTR_JOB_TEMPLATE_ID = "JOB_TEMPLATE_ID";

        /// <summary>
        ///  "USER_GROUP_ID" Attribute (Visible)
        /// </summary>
        public const string ATTR_USER_GROUP_ID = "USER_GROUP_ID";

		/// <summary>
		/// Internal identifier for the record. 
		/// A <see langword="null"/> value means that this is a new record.
		/// </summary>
		/// <value>Internal identifier</value>
		public long? ID
        {
            get { return GetNullable<long>(ATTR_ID); }
		}

        /// <summary>
        /// Identifier of the job template this restriction belongs to.
        /// </summary>
        [AttributeValidationRule("TB_JOB_TEMPLATE_UG_RESTR", ATTR_JOB_TEMPLATE_ID)]
        public long JobTemplateId
        {
            // Minus one is returned while no template id has been stored, for example before
            // insert.
            get { return GetValueType<long>(ATTR_JOB_TEMPLATE_ID, -1); }
            private set { this[ATTR_JOB_TEMPLATE_ID] = value; }
        }

        [AttributeValidationRule("TB_JOB_TEMPLATE_UG_RESTR", ATTR_USER_GROUP_ID)]
        public Guid UserGroupId
        {
            get
            {
                string result = GetObject<string>(ATTR_USER_GROUP_ID);
                // Throws if the stored value is null or is not a GUID string.
                return new Guid(result);
            }
            set
            {
                // Stored as the default "D" format string so that the Guid constructor above can
                // read it back.
                this[ATTR_USER_GROUP_ID] = value.ToString();
            }
        }

        protected internal override void OnInserting()
        {
            // The template id is taken from the owning list at insert time, which is why the
            // setter is private. An entry with no owning list keeps whatever id it already had.
            var collection = (JobTemplateUserGroupRestrictionList)Collection;
            if (collection != null)
            {
                this.JobTemplateId = collection.JobTemplate.ID;
            }
        }
	}
}
