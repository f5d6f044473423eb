using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Structure.Common;

/// <summary>
/// Makes it possible to 'create', 'drop' and 'update' a topic.
/// </summary>
/// <remarks>
/// <para>
/// Topics are just logical groupings of feature classes. Their main purpose
/// is to help creating a subset of the data inside of a data set.
/// </para>
/// <para>
/// One common example is limiting the data to a certain jurisdiction.
/// </para>
/// </remarks>
public class CommonTopic : ITopic
{
	private readonly TBConnection tbConnection;

	private readonly Topic topic;

	/// <summary>
	/// Gets the <see cref="T:Autodesk.Map.IM.Data.TBConnection" />.
	/// </summary>
	protected TBConnection TBConnection => tbConnection;

	/// <summary>
	/// Gets the <see cref="T:Autodesk.Map.IM.Data.Topic" />.
	/// </summary>
	protected Topic Topic => topic;

	/// <summary>
	/// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.Data.DAL.Structure.Common.CommonTopic" /> class.
	/// </summary>
	/// <param name="connection">The <see cref="T:Autodesk.Map.IM.Data.TBConnection" />.</param>
	/// <param name="topic">The <see cref="T:Autodesk.Map.IM.Data.Topic" />.</param>
	/// <exception cref="T:System.ArgumentNullException"><paramref name="connection" /> is <c>null</c>.</exception>
	/// <exception cref="T:System.ArgumentNullException"><paramref name="topic" /> is <c>null</c>.</exception>
	public CommonTopic(TBConnection connection, Topic topic)
	{
		if (connection == null)
		{
			throw new ArgumentNullException("connection");
		}
		if (topic == null)
		{
			throw new ArgumentNullException("topic");
		}
		tbConnection = connection;
		this.topic = topic;
	}

	/// <summary>
	/// Create the database topic.
	/// </summary>
	/// <returns>
	/// The ID of the created topic or <c>-1</c> if the it could not be created.
	/// </returns>
	/// <exception cref="T:Autodesk.Map.IM.Exception.DbException.DbException">Database error occurred while creating the topic.</exception>
	public virtual long Create()
	{
		DBTable dBTable = new DBTable(tbConnection, "TB_TOPIC");
		// -1 is returned when no row can be created or the insert fails.
		long result = -1L;
		Row row = dBTable.CreateRow();
		if (row == null)
		{
			return result;
		}
		row.Attributes.Get("NAME").Value = topic.Name;
		row.Attributes.Get("CAPTION").Value = topic.Caption;
		// A topic without a parent stores DBNull in TOPIC_ID, which marks it as a root topic.
		row.Attributes.Get("TOPIC_ID").Value = (topic.HasParentTopic ? ((object)topic.ParentTopicID) : ((object)DBNull.Value));
		if (!dBTable.InsertRow(ref row))
		{
			return result;
		}
		// The ID is read back from the inserted row, so it is only valid after InsertRow has
		// succeeded.
		return row.Attributes.Get("ID").ValueLong;
	}

	/// <summary>
	/// Updates the database topic.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the topic was successfully updated; otherwise <c>false</c>.
	/// </returns>
	/// <exception cref="T:Autodesk.Map.IM.Exception.DbException.DbException">Database error occurred while updating the topic.</exception>
	public virtual bool Update()
	{
		DBTable dBTable = new DBTable(tbConnection, "TB_TOPIC");
		Row row = dBTable.GetRow(Topic.ID);
		if (row == null)
		{
			return false;
		}
		// NAME is not written on update, so a topic's name stays as it was created.
		row.Attributes.Get("CAPTION").Value = topic.Caption;
		row.Attributes.Get("TOPIC_ID").Value = (topic.HasParentTopic ? ((object)topic.ParentTopicID) : ((object)DBNull.Value));
		return dBTable.UpdateRow(ref row);
	}

	/// <summary>
	/// Update the label text for each feature class in a topic.
	/// </summary>
	/// <exception cref="T:Autodesk.Map.IM.Exception.DbException.DbException">Database error occurred while updating the topic.</exception>
	public virtual void UpdateLabelTexts()
	{
		foreach (FeatureClass featureClass in topic.FeatureClasses)
		{
			if (featureClass.Type == FeatureClassType.Label)
			{
				featureClass.UpdateLabelTexts();
			}
		}
	}

	/// <summary>
	/// Drops the database topic.
	/// </summary>
	/// <exception cref="T:Autodesk.Map.IM.Exception.DbException.DbException">Database error occurred while dropping the topic.</exception>
	public virtual void Drop()
	{
		DBTable dBTable = new DBTable(tbConnection, "TB_TOPIC");
		foreach (FeatureClass featureClass in topic.FeatureClasses)
		{
			// Only feature classes without a parent are dropped here.
			if (featureClass.ParentFeatureClass == null)
			{
				Factory.GetInstance(tbConnection).CreateFeatureClass(tbConnection, featureClass).Drop();
			}
		}
		// Feature classes are dropped first, then child topics, and the topic row last.
		foreach (Topic childTopic in topic.ChildTopics)
		{
			tbConnection.Topics.Delete(childTopic);
		}
		dBTable.DeleteRow(topic.ID);
	}
}
