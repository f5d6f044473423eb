/*
 * Creates a topic, drops it, or refreshes its label texts by calling stored procedures in a Topic
 * package under the schema of the user on the system connection. Each method reads that user name
 * from the system connection's identifier, builds a stored-procedure command on the topic's own
 * connection, binds the topic name and executes it. Create also binds the caption and parent name
 * and returns the id the procedure hands back. Drop then clears the connection's cached schema
 * info.
 */
using Autodesk.Map.IM.Data.DAL.Structure.Common;
using Autodesk.Map.IM.Data.Provider;
using System.Data;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Structure
{
    /// <summary>
    /// Oracle-specific implementation of <see cref="CommonTopic"/>
    /// </summary>
    public class OracleTopic : CommonTopic
    {
        #region Consructors

        /// <summary>
        /// Initializes the OracleTopic object.
        /// </summary>
        /// <param name="connection">Connection <see cref="TBConnection"/> to the database.</param>
        /// <param name="topic">topic to operate on.</param>
        public OracleTopic(TBConnection connection, Topic topic)
            : base(connection, topic)
        {
        }

        #endregion Consructors

        #region Public Methods

        /// <summary>
        /// Create the topic on the database.
        /// </summary>
        /// <returns>The topic id.</returns>
        public override long Create()
        {
            // The cast throws InvalidCastException if the system connection's identifier is not
            // the Oracle type, before any command is built.
            Provider.ConnectionIdentifier.Oracle oracleIdentifier = (Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;
            using (Command cmd = new Command(oracleIdentifier.UserName + ".Topic.CreateTopic", TBConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                DataParameter dpTopicName = new DataParameter(
                    "TopicName", DbDataType.String, Topic.Name, ParameterDirection.Input);
                cmd.Parameters.Add(dpTopicName);
                // A null or empty caption is replaced by the name and written back onto the Topic
                // object, so the change sticks even if the procedure call later fails.
                if (string.IsNullOrEmpty(Topic.Caption))
                {
                    Topic.Caption = Topic.Name;
                }
                DataParameter dpTopicCaption = new DataParameter(
                    "Caption", DbDataType.String, Topic.Caption, ParameterDirection.Input);
                cmd.Parameters.Add(dpTopicCaption);
                if (Topic.ParentTopic != null)
                {
                    DataParameter dpParentTopicName = new DataParameter(
                        "ParentTopicName", DbDataType.String, Topic.ParentTopic.Name,
                        ParameterDirection.Input);
                    cmd.Parameters.Add(dpParentTopicName);
                }
                else
                {
                    // A root topic binds DBNull so the procedure still receives the
                    // ParentTopicName parameter, as SQL NULL.
                    DataParameter dpParentTopicName = new DataParameter(
                        "ParentTopicName", DbDataType.String, System.DBNull.Value, ParameterDirection.Input);
                    cmd.Parameters.Add(dpParentTopicName);
                }
                // The procedure's return value is the new topic id, read back through this
                // parameter once the command has run.
                DataParameter dpResult = new DataParameter("RESULT", DbDataType.Int64, ParameterDirection.ReturnValue);
                cmd.Parameters.Add(dpResult);
                cmd.ExecuteNonQuery();
                // Convert.ToInt64 turns whatever numeric type the provider placed in the return
                // parameter into the long the method returns.
                long iResult = System.Convert.ToInt64(dpResult.Value);
                return iResult;
            }
        }

        /// <summary>
        /// Drop the underlying topic data from the database.
        /// </summary>
        public override void Drop()
        {
            Provider.ConnectionIdentifier.Oracle oracleIdentifier = (Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;
            using (Command cmd = new Command(oracleIdentifier.UserName + ".Topic.DropTopic", TBConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                DataParameter dp = new DataParameter(
                    "TopicName", DbDataType.String, Topic.Name, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                cmd.ExecuteNonQuery();
            }
            // This runs only after the drop procedure succeeds; if it throws, the cached schema
            // info is left untouched.
            TBConnection.ClearCachedSchemaInfo();
        }

        /// <summary>
        /// Update all label texts.
        /// </summary>
        public override void UpdateLabelTexts()
        {
            Provider.ConnectionIdentifier.Oracle oracleIdentifier = (Provider.ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;
            using (Command cmd = new Command(oracleIdentifier.UserName + ".Topic.UpdateLabelText", TBConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                DataParameter dp = new DataParameter(
                    "TopicName", DbDataType.String, Topic.Name, ParameterDirection.Input);
                cmd.Parameters.Add(dp);
                // Unlike Drop, this leaves the cached schema info as it is.
                cmd.ExecuteNonQuery();
            }
        }

        #endregion Public Methods
    }
}
