/*
 * Abstract base for objects that turn a UserCreatedStopCondition into a network search condition.
 * Subclasses supply the SQL through SqlStatement, and StopCondition wraps that SQL in a new
 * active, non-cost NetworkSearchCondition. AddStopConditionComment puts a block comment before the
 * SQL that records version, user id, feature class, attribute and values as semicolon-separated
 * key=value pairs, so the stored SQL text carries the condition's details.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition
{
	/// <summary>
	/// Sql generation is fairly complicated so again abstract approach. StopConditionCreater are
	/// peers of UserCreatedStopCondition.
	/// </summary>
	internal abstract class StopConditionCreater
	{
		#region Fields

        /// <summary>
        /// Version number written as the second field of the header comment.
        /// </summary>
        internal const int CurrentVersion = 1;
        /// <summary>
        /// Keys of the key=value pairs in the header comment.
        /// </summary>
        internal const string SqlUserId = "UserId";
        internal const string SqlFClassName = "FeatureClassName";
        internal const string SqlAttributeName = "AttributeName";
        internal const string SqlValues = "Values";

	    private readonly Document document;
	    private readonly UserCreatedStopCondition userStopCondition;

		#endregion

		internal StopConditionCreater(Document document, UserCreatedStopCondition userStopCondition)
		{
            this.document = document;
			this.userStopCondition = userStopCondition;
		}

		internal abstract string SqlStatement { get; }

		#region Properties

		internal UserCreatedStopCondition UserCreatedStopCondition
		{
			get { return userStopCondition; }
		}

		/// <summary>
		/// Builds a new object on every read, so SqlStatement is evaluated again each time.
		/// </summary>
		internal NetworkSearchCondition StopCondition
		{
			get
			{
				NetworkSearchCondition stopCondition = new NetworkSearchCondition();
				stopCondition.IsCost = false;
				stopCondition.Active = true;
				stopCondition.SqlStatement = SqlStatement;
				if (!string.IsNullOrEmpty(userStopCondition.Name))
				{
					stopCondition.Comment = Resources.TRStopCondionInlineWarningText;
				    string name = userStopCondition.Name;
                    // Neet to protect setting more than 255 character string to the name property of NetworkSearchCondition class.
                    // since the name property only accept a string of 255 or less character, otherwise the set operation will fail.
				    if (name.Length > 255)
				    {
				        name = name.Substring(0, 255);
				    }
					stopCondition.Name = name;
				}
				else
				{
					// Unnamed conditions get the temporary description and an empty name.
					stopCondition.Comment = Resources.TRStopConditionDescriptionTemp;
					stopCondition.Name = "";
				}
               
				return stopCondition;
			}
		}

		#endregion Properties

		#region Methods

		internal string AddStopConditionComment(string sql)
		{
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("/* ").Append(Resources.TRStopCondionInlineWarningText).Append("; ");
            stringBuilder.Append(CurrentVersion).Append("; ");
            stringBuilder.Append(SqlUserId).Append('=').Append(document.ApplicationObject.UserId).Append("; ");
            stringBuilder.Append(SqlFClassName).Append('=').Append(userStopCondition.AttrFeatureClass.Name).Append("; ");
            stringBuilder.Append(SqlAttributeName).Append('=').Append(userStopCondition.Attribute.Name).Append("; ");
            stringBuilder.Append(SqlValues).Append('=');
			if (userStopCondition.DomainEntries != null)
			{
				if (userStopCondition.DomainEntries.Count > 0)
				{
					foreach(DomainEntry domainEntry in userStopCondition.DomainEntries)
					{
                        stringBuilder.Append(domainEntry.ID).Append(',');
					}
                    // Drops the trailing comma; an empty entry list leaves nothing after
                    // "Values=".
                    stringBuilder.Length--;
				}
			}
			else
			{
                stringBuilder.Append(userStopCondition.AttrCondition);
			}
            stringBuilder.Append(';').AppendLine(" */").Append(sql);

			return stringBuilder.ToString();
		}

		#endregion Methods
	}
}
