using System;

using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3
{
    /// <summary>
    /// When UncoveredJobAreaCreation is used the resulting features are either created in the RevisedDataLayer, the PermanentDataLayer or
    /// not at all. Depending on both the attribution the reason why there
    /// might not be a piece isn't always clear. Using different perimeters you can
    /// ensure that resulting features are created in corresponding Data Layers.
    /// </summary>
    public class JobPerimeterTypes:MetaDataList<JobPerimeterType>
    {
        /// <summary>
        /// Internal so other types in this namespace can refer to the type table by name.
        /// </summary>
        internal const string TABLE_NAME = "TB_JOB_PERIMETER_TYPE";

        private Table _table;
        private readonly TBConnection _tbConnection;

        /// <summary>
        /// Creates a new instance of <see cref="JobPerimeterTypes"/>.
        /// </summary>
        /// <param name="tbConnection">Connection to create the <see cref="JobPerimeterTypes"/> for.</param>
        public JobPerimeterTypes(TBConnection tbConnection)
            : base(() => new JobPerimeterType(tbConnection))
        {
            _tbConnection = tbConnection;
        }

        [NotNull]
        protected override Table Table
        {
            get
            {
                // The table is created lazily on first access and then reused for the life of the
                // list.
                if (_table == null)
                {
                    _table = new DBTable(_tbConnection, TABLE_NAME);
                }
                return _table;
            }
        }

        /// <summary>
        /// Return the <see cref="JobPerimeterType"/> objects with the given id from this collection.
        /// </summary>
        /// <param name="aJobPerimeterTypeId">Id of the <see cref="JobPerimeterType"/>.</param>
        /// <returns>The <see cref="JobPerimeterType"/> with the given id.</returns>
        public JobPerimeterType this[long aJobPerimeterTypeId]
        {
            get
            {
                JobPerimeterType jobPerimeterType;
                // The result of the lookup is ignored, so an unknown ID gives null instead of an
                // exception.
                TryGetWithIndex("ID", aJobPerimeterTypeId, out jobPerimeterType);
                return jobPerimeterType;
            }
        }

        /// <summary>
        /// This method finds the JobPerimeterType for a specific PerimeterType.
        /// </summary>
        /// <param name="aPerimeterType">
        /// <para> PerimeterType for which to find the JobPerimeterType. </para> </param>
        /// <returns>
        /// <para> null is returned if no JobPerimeterType for this PerimeterType can be found. </para>
        /// <para> JobPerimeterType if one has been found for the given PerimeterType. </para></returns>
        public JobPerimeterType this[PerimeterType aPerimeterType]
        {
            get
            {
                // Linear search that returns the first match, so if several rows share one
                // PerimeterType, only the first is ever returned.
                foreach (JobPerimeterType currentPerimeterType in this)
                {
                    if (currentPerimeterType.Type == aPerimeterType)
                        return currentPerimeterType;
                }
                return null;
            }
        }
    }
}
