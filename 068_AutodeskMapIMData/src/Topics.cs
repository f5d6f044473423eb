using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data
{
    /// <summary> A collection of topics in an Autodesk Topicbase connection.</summary>
    public class Topics : MetaDataList<Topic>
    {
        internal const string TABLE_NAME = "TB_TOPIC";

        private DBTable _table;
        private readonly TBConnection _tbConnection;

        /// <summary>Initializes a new instance of the <see cref="Topics" /> class.</summary>
        /// <param name="tbConnection">The connection.</param>
        public Topics([NotNull] TBConnection tbConnection) : base(() => new Topic(tbConnection))
        {
            // The constructor lambda passed to base captures tbConnection before this check runs,
            // but it is not invoked until an entry is created.
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            _tbConnection = tbConnection;
        }

        /// <summary>
        /// Removes the topic at the specified name.
        /// </summary>
        /// <param name="topicName">The topic name.</param>
        public void Remove(string topicName)
        {
            // An unknown name passes null on to Remove.
            Remove(this[topicName]);
        }

        /// <summary>
        /// Returns trueif the collection contains a <see cref="Topic"/> with the specified name.
        /// </summary>
        /// <param name="topicName">The topic name.</param>
        /// <returns></returns>
        public bool Contains(string topicName)
        {
            return this[topicName] != null;
        }

        /// <summary>
        /// Add a new <see cref="Topic"/> at the specified name.
        /// </summary>
        /// <param name="topicName">The topic name.</param>
        /// <returns></returns>
        public Topic Add(string topicName)
        {
            var topic = new Topic(_tbConnection, topicName);
            Add(topic);
            // The topic is looked up again by name rather than returning the local instance, so
            // the caller receives the entry the collection actually holds.
            return this[topicName];
        }

        /// <summary>
        /// Adds the specified topic name.
        /// </summary>
        /// <param name="topicName">The topic name.</param>
        /// <param name="topicCaption">The topic caption.</param>
        /// <returns></returns>
        public Topic Add(string topicName, string topicCaption)
        {
            var topic = new Topic(_tbConnection, topicName, topicCaption);
            Add(topic);
            return this[topicName];
        }

        /// <summary>
        /// Adds the specified topic name.
        /// </summary>
        /// <param name="topicName">The topic name.</param>
        /// <param name="topicCaption">The topic caption.</param>
        /// <param name="parentTopicID">The parent topic ID.</param>
        /// <returns></returns>
        public Topic Add(string topicName, string topicCaption, long parentTopicID)
        {
            var topic = new Topic(_tbConnection, topicName, topicCaption, parentTopicID);
            Add(topic);
            return this[topicName];
        }

        /// <summary>
        /// Gets the topic at the specified index.
        /// </summary>
        /// <value></value>
        public Topic this[int index]
        {
            get
            {
                Topic ret ;
                TryGetItemByIndex(index, out ret);
                return ret;
            }
        }

        /// <summary>
        /// Gets the topic with the specified topic ID.
        /// </summary>
        /// <value></value>
        public Topic this[long topicID]
        {
            get
            {
                Topic topic = null;
                // The lookup uses the unique ID index; the result is null when no topic matches.
                TryGetWithIndex("ID", topicID, out topic);
                return topic;
            }
        }


        /// <summary>
        /// Gets the topic with the specified topic name.
        /// </summary>
        /// <value></value>
        public Topic this[[NotNull] string topicName]
        {
            get
            {
                Topic topic = null;
                // The NAME index is declared with an invariant uppercase normalizer, so this
                // lookup ignores letter case.
                TryGetWithIndex("NAME", topicName, out topic);
                return topic;
            }
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array of topics.</param>
        /// <param name="index">The index from which to copy to the DBList.</param>
        /// <exception cref="ArgumentNullException">If the array is null.</exception>
        public void CopyTo([NotNull] Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            // The collection is first copied into a snapshot array, and that array is then copied
            // into the target.
            Topic[] topics = this.ToArray();
            topics.CopyTo(array, index);
        }

        /// <summary>
        /// Gets the DB table.
        /// </summary>
        /// <value>The DB table.</value>
        [NotNull]
        protected override Table Table
        {
            get
            {
                // The table is created on first use and then reused.
                if (_table == null)
                {
                    _table = new DBTable(_tbConnection, TABLE_NAME);
                }
                return _table;
            }
        }

        /// <summary>
        /// Saves a topic in the DB.
        /// </summary>
        /// <param name="entry">The topic to save in the DB.</param>
        protected override void InsertInDatabase(Topic entry)
        {
            var iTopic = Factory.GetInstance(_tbConnection).CreateTopic(_tbConnection, entry);
            // The database assigns the ID, and it is written back into the entry after the insert.
            entry.ID = iTopic.Create();
        }

        /// <summary>
        /// Updates a topic in the DB.
        /// </summary>
        /// <param name="entry">The topic to update in the DB.</param>
        protected override void UpdateInDatabase(Topic entry)
        {
            var iTopic = Factory.GetInstance(_tbConnection).CreateTopic(_tbConnection, entry);
            iTopic.Update();
        }

        /// <summary>
        /// Deletes a topic from the DB.
        /// </summary>
        /// <param name="entry">The topic to delete from the DB.</param>
        protected override void DeleteFromDatabase(Topic entry)
        {
            var iTopic = Factory.GetInstance(_tbConnection).CreateTopic(_tbConnection, entry);
            iTopic.Drop();
            // Unlike Topic.Drop, the topic cache is not reset here; the list itself manages
            // removal of the entry.
            _tbConnection.Relations.Reset();
            _tbConnection.FeatureClasses.Reset();
        }
    }
}
