using System;
using System.Data;

using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3
{
    /// <summary>
    /// Class represents the job perimeter for a job. The job perimeter defines an area for various jobs. The area can be used to clip
    /// geometries at fetch time to the area. It can also be used for external applications like Autodesk® DataMapper and Autodesk® HOM
    /// to directly edit, add or remove the area.
    /// </summary>
    public class JobPerimeter
    {
        #region private static consts
        /// <summary>
        /// Internal because other types in this namespace look up perimeter rows by these column
        /// names.
        /// </summary>
        internal const string cJobID = "JOB_ID";
        internal const string cFeatureClassID = "F_CLASS_ID";
        private const string cID = "ID";
        private const string cJobPerimeterTypeID = "JOB_PERIMETER_TYPE_ID";
        private const string cTopologyID = "TOPO_ID";
        private const string cGeometry = "GEOM";
        /// <summary>
        /// constant for the name of the identifier sequence
        /// </summary>
        public const string cSequenceName = "TB_JOB_PERIMETER_S";
        #endregion

        #region private inner fields

        private readonly JobPerimeterType mJobPerimeterType;
        private readonly TBConnection mConnection;
        private Row mRow;

        #endregion

        #region constructor

        internal JobPerimeter(TBConnection aConnection, Row aRow)
        {
            if (aConnection == null)
                throw new ArgumentNullException("aConnection");
            if (!aConnection.IsOpen)
                throw new ArgumentException("aConnection has to be open.", "aConnection");
            if (aRow == null)
                throw new ArgumentNullException("aRow");

            mConnection = aConnection;
            mRow = aRow;

            // The type is resolved once at construction, so later changes to the type column do
            // not update JobPerimeterType.
            mJobPerimeterType = mConnection.JobPerimeterTypes[mRow.Attributes.Get(cJobPerimeterTypeID).ValueLong];
        }

        /// <summary>
        /// Constructs a new <see cref="JobPerimeter" />. This perimeter is not stored within the database until you call Create.
        /// </summary>
        /// <param name="aConnection">
        /// <para> Connection for the JobPerimeter. </para> </param>
        /// <param name="geom">
        /// <para> Geometry, which makes up the JobPerimeter. Has to be a <see cref="Polygon"/> or a <see cref="MultiPolygon"/>. </para>
        /// </param>
        /// <param name="jobPerimeterType">
        /// <para> The JobPerimetertype. No locking of <see cref="Job"/> will be performed by this constructor.
        /// This has to be done by using statement or some other mechanism called before this. </para>
        /// </param>
        /// <param name="topo">
        /// <para> The topology, which is associated with a specific <see cref="JobTopologyState"/> and which defines attribute
        /// requirements. </para></param>
        /// <param name="perimeterFC"> 
        /// <para> FeatureClass of the perimeter feature, which is going to be created when the job is closed. The feature class is used
        /// to set the attribution of the resulting features and has to be of the same class as the topology as set in parameter 'topo'. </para>
        /// </param>
        /// <exception cref="ArgumentNullException"><para><paramref name="aConnection"/> is null.</para></exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para><paramref name="jobPerimeterType"/> is not one of the <see cref="PerimeterType"/> values.</para></exception>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="geom"/> is not of polygon type. </para></exception>
        public JobPerimeter(TBConnection aConnection, Geometry geom, PerimeterType jobPerimeterType, Topology topo, FeatureClass perimeterFC)
        {
            if (aConnection == null)
                throw new ArgumentNullException("aConnection");
            // Geometry may be null and can be set later through the Geometry property, but when
            // given it must be a polygon or multipolygon.
            if (geom != null && !(geom is Polygon) && !(geom is MultiPolygon))
                throw new ArgumentException(Resources.InvalidGeometryType, "geom");
            // Rejects casted integers that are not named PerimeterType members, because the value
            // is stored as the type ID.
            if (!Enum.IsDefined(typeof (PerimeterType), jobPerimeterType))
                throw new ArgumentOutOfRangeException("jobPerimeterType", jobPerimeterType, Resources.InvalidEnumValue);

            mConnection = aConnection;
            // The ID is drawn from the sequence right away, so constructing the object uses up an
            // ID even if Create is never called.
            mRow = new Row(mConnection.Jobs.JobPerimeterTable, mConnection.GetNextID(cSequenceName));

            // The perimeter always belongs to the job selected at construction time, so a JobLock
            // should be held when another job is meant.
            mRow.Attributes.Get(cJobID).Value = mConnection.Jobs.Selected.ID;
            mRow.Attributes.Get(cJobPerimeterTypeID).Value = (long)jobPerimeterType;
            if (topo != null)
            {
                mRow.Attributes.Get(cTopologyID).Value = topo.ID;
            }
            if (perimeterFC != null)
            {
                mRow.Attributes.Get(cFeatureClassID).Value = perimeterFC.ID;
            }
            if (geom != null)
                mRow.Attributes.Get(cGeometry).Value = geom;

            // May be null when the type table has no row for this ID, because the indexer returns
            // null instead of throwing.
            mJobPerimeterType = mConnection.JobPerimeterTypes[mRow.Attributes.Get(cJobPerimeterTypeID).ValueLong];
        }

        #endregion

        #region public read-only properties

        /// <summary>
        /// Id of the <see cref="JobPerimeter"/>.
        /// </summary>
        public long ID
        {
            get { return mRow.Attributes.Get(cID).ValueLong; }
        }

        /// <summary>
        /// Id of the <see cref="Job"/> this perimeter belongs to.
        /// </summary>
        public long JobID
        {
            get { return mRow.Attributes.Get(cJobID).ValueLong; }
        }

        /// <summary>
        /// The <see cref="Job"/> this perimeter belongs to.
        /// </summary>
        public Job Job
        {
            get { return mConnection.Jobs[JobID]; }
        }

        /// <summary>
        /// The <see cref="JobPerimeterType"/> for this perimeter.
        /// </summary>
        public JobPerimeterType JobPerimeterType
        {
            get { return mJobPerimeterType; }
        }

        /// <summary>
        /// Gets or Sets the Geometry of the perimeter.
        /// This is mainly a polygon (or multipolygon). When editing with e.g. the DataMapper.
        /// </summary>
        public Geometry Geometry
        {
            get { return mRow.Geometry; }
            set { mRow.Geometry = value; }
        }

        /// <summary>
        /// The FeatureClass which will be used while creating the perimeter feature.
        /// </summary>
        public FeatureClass FeatureClass
        {
            get
            {
                // -1 marks a DB null feature class, as returned by FeatureClassID.
                if (FeatureClassID == -1L)
                    return null;
                else
                    return mConnection.FeatureClasses[FeatureClassID];
            }
        }

        /// <summary>
        /// ID of the <see cref="FeatureClass"/> associated with this <see cref="JobPerimeter"/>.
        /// </summary>
        public long FeatureClassID
        {
            get
            {
                if (mRow.Attributes.IsDBNull(cFeatureClassID))
                    return -1;
                else
                    return mRow.Attributes.Get(cFeatureClassID).ValueLong;
            }
        }

        /// <summary>
        /// ID of the <see cref="Topologies.Topology"/> associated with this <see cref="JobPerimeter"/>.
        /// </summary>
        public long TopologyID
        {
            get
            {
                if (mRow.Attributes.IsDBNull(cTopologyID))
                    return -1;
                else
                    return mRow.Attributes.Get(cTopologyID).ValueLong;
            }
        }

        #endregion

        #region internal functions

        internal void Drop()
        {
            Drop(true);
        }

        /// <summary>
        /// A row that does not belong to a DBTable is ignored, so nothing is deleted from memory
        /// tables.
        /// </summary>
        internal void Drop(bool disableTriggerProcessing)
        {
            if (mRow.Table is DBTable)
            {
                // The previous trigger state is captured, so only a state that was actually on is
                // switched back on.
                bool triggerProcessingOn = false;

                if(disableTriggerProcessing)
                {
                    ConnectionIdentifier identifier = mConnection.TBSysConnection.Identifier;
                    triggerProcessingOn = JobSupport.IsTriggerProcessingOn(mConnection, identifier);
                }
                
                try
                {
                    if (disableTriggerProcessing)
                    {
                        ConnectionIdentifier identfier = mConnection.TBSysConnection.Identifier;
                        JobSupport.TriggerProcessingOff(mConnection, identfier);
                    }
                    DBTable table = mRow.Table as DBTable;
                    table.DeleteRow(mRow);
                }
                finally
                {
                    // Runs even when the delete fails; if processing was off beforehand, it stays
                    // off.
                    if (triggerProcessingOn)
                    {
                        ConnectionIdentifier identifier = mConnection.TBSysConnection.Identifier;
                        JobSupport.TriggerProcessingOn(mConnection, identifier);
                    }
                }
            }
        }

        #endregion

        #region public functions

        /// <summary>
        /// For TopologyMemoryTable the row is already inserted by the constructor call. In this case this function will only update the instance
        /// of JobPerimeter.
        /// </summary>
        public void Create()
        {
            try
            {
                // The row is passed by ref because the insert can replace it, and later reads of
                // ID use the replaced row.
                mConnection.Jobs.JobPerimeterTable.InsertRow(ref mRow);
            }
            finally
            {
                // The selected job's perimeter cache is cleared even when the insert throws, so it
                // is reloaded from the table next time.
                mConnection.Jobs.Selected.ResetJobPerimeters();
            }
        }

        /// <summary>
        /// This function will only work after a <see cref="A:Create()"/> command has been executed. This ensures, that the Row has
        /// a valid ID. It is mainly used when trying to edit the geometry to update the tables. This action can be triggered for instance
        /// by using the DataMapper. Else this function will only modify the local instance of the row.
        /// </summary>
        public void Update()
        {
            try
            {
                mConnection.Jobs.JobPerimeterTable.UpdateRow(ref mRow);
            }
            finally
            {
                // Cache reset follows the same rule as in Create, since the changed row may belong
                // to the selected job.
                mConnection.Jobs.Selected.ResetJobPerimeters();
            }
        }

        #endregion
    }
}
