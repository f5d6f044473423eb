using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Intersection warehouse.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Managed code only.")]
    public class Intersections : MetaData.MetaDataList<Intersection>
    {
        /// <summary>TB_INTERSECTION Tablename</summary>
        public const string TABLE_NAME = "TB_INTERSECTION";

        private readonly TBConnection connection;
        /// <summary>
        /// Initializes a new instance of the <see cref="Autodesk.Map.IM.Data.Intersections"/> class.
        /// </summary>
        internal Intersections([NotNull] TBConnection connection) :
            base(() => new Intersection(connection))
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
        }

        /// <summary>
        /// Gets the TB connection.
        /// </summary>
        /// <value>
        /// The TB connection.
        /// </value>
        [NotNull]
        public TBConnection TBConnection
        {
            get { return this.connection; }
        }

        private DBTable table;
        /// <summary>
        /// Access to the TB_INTERSECTION database table.
        /// </summary>
        protected override Table Table
        {
            get
            {
                // This uses the same lazy, thread-racing setup as the job-state list. Whichever
                // DBTable is published first is the one used from then on.
                DBTable current = this.table;
                if (current == null)
                {
                    current = new DBTable(this.TBConnection, TABLE_NAME);
                    DBTable existing = Interlocked.CompareExchange(ref this.table, current, null);
                    if (existing != null)
                    {
                        current = existing;
                    }
                }
                return current;
            }
        }

        #region Public indexer

        /// <summary>
        /// Fast access to the intersection with index.
        /// </summary>
        /// <value>The <see cref="Autodesk.Map.IM.Data.Intersection"/> with the specified index.</value>
        [CanBeNull]
        public Intersection this[int index]
        {
            get
            {
                // if index parameter is out of range, return null
                if (index >= this.Count || index < 0)
                {
                    return null;
                }
                else
                {
                    return this.GetItemByIndex(index);
                }
            }
        }

        /// <summary>
        /// Fast access to the intersection with the given index for the intersection ID.
        /// </summary>
        /// <value>The <see cref="Autodesk.Map.IM.Data.Intersection"/> with the specified intersection ID.</value>
        [CanBeNull]
        public Intersection this[long intersectionID]
        {
            get
            {
                Intersection intersection;
                // The lookup goes through the unique "ID" index. If the ID is not found, the out
                // value stays null, and that null is returned.
                this.TryGetWithIndex("ID", intersectionID, out intersection);

                return intersection;
            }
        }

        /// <summary>
        /// Fast access to the intersection with the given index for the intersection name column.
        /// </summary>
        /// <value>
        /// The Intersection with the specified Intersection name; or <c>null</c> if none with the given name exists.
        /// </value>
        [CanBeNull]
        public Intersection this[[NotNull] string intersectionName]
        {
            get
            {
                // An empty name is rejected with ArgumentNullException as well as a null one.
                // Contains and IndexOf(string) pass through here, so they reject empty names the
                // same way.
                if (string.IsNullOrEmpty(intersectionName))
                {
                    throw new ArgumentNullException("intersectionName");
                }

                Intersection intersection;
                // The lookup goes through the "NAME" index. If no entry has that name, the result
                // is null.
                this.TryGetWithIndex("NAME", intersectionName, out intersection);

                return intersection;
            }
        }

        /// <summary>
        /// Access to all intersections the given feature class is involved in.
        /// </summary>
        /// <value>
        /// Access to all intersections the given feature class is involved in; never returns <c>null</c>.
        /// If no intersection uses the class, an empty list of intersections is returned.
        /// </value>
        [NotNull]
        public List<Intersection> this[[NotNull] FeatureClass featureClass]
        {
            get
            {
                if (featureClass == null)
                {
                    throw new ArgumentNullException("featureClass");
                }

                // A new list is built on every call, so callers may change it without affecting
                // the warehouse.
                List<Intersection> listIntersections = new List<Intersection>();

                // This is a linear scan, and matches keep warehouse order. One intersection is
                // added at most once, even if the class fills more than one role in it.
                foreach (Intersection intersection in this)
                {
                    // The primary and secondary classes are compared directly. The intersection
                    // feature class is optional, so it is checked for null before its ID is read.
                    if (intersection.PrimaryFeatureClass.ID == featureClass.ID || intersection.SecondaryFeatureClass.ID == featureClass.ID ||
                        ((intersection.IntersectionFeatureClass != null) && (intersection.IntersectionFeatureClass.ID == featureClass.ID)))
                    {
                        listIntersections.Add(intersection);
                    }
                }

                return listIntersections;
            }
        }

        #endregion

        #region Overridden data manipulation methods

        /// <summary>
        /// Inserts an intersection into the database by using db.TBIntersection.
        /// </summary>
        protected override void InsertInDatabase(Intersection entry)
        {
            // The database-side object is created first. The row is only written when Create()
            // returns true, so a failed create leaves no entry row behind.
            IIntersection iIntersection = Factory.GetInstance(this.TBConnection).CreateIntersection(entry);

            if (iIntersection.Create())
            {
                base.InsertInDatabase(entry);
            }
        }

        /// <summary>
        /// Updates a intersection in the database by using db.TBIntersection.
        /// </summary>
        protected override void UpdateInDatabase(Intersection entry)
        {
            // The row is written before the database-side object is updated, so Update() works
            // from the already-saved entry values.
            base.UpdateInDatabase(entry);

            IIntersection iIntersection = Factory.GetInstance(this.TBConnection).CreateIntersection(entry);
            iIntersection.Update();
        }

        /// <summary>
        /// Removes a intersection in the database by using db.TBIntersection.
        /// </summary>
        protected override void DeleteFromDatabase(Intersection entry)
        {
            // The database-side object is dropped before its row is deleted. If the drop throws,
            // the row stays in place.
            IIntersection iIntersection = Factory.GetInstance(this.TBConnection).CreateIntersection(entry);
            iIntersection.Drop();

            base.DeleteFromDatabase(entry);
        }
        #endregion

        #region public methods

        /// <summary>
        /// Determines whether the specified Intersection is within the warehouse.
        /// </summary>
        /// <param name="intersectionName">Name of the Intersection in question.</param>
        /// <returns>Result of the function.<vl><li><c>true</c> if the feature class could be found within the warehouse; otherwise <c>false</c>.</li></vl></returns>
        [BlameCallerForException(typeof(ArgumentNullException))]
        public bool Contains([NotNull] string intersectionName)
        {
            // An empty or null name throws here, because the string indexer throws, instead of
            // returning false.
            return this[intersectionName] != null;
        }

        /// <summary>
        /// Gets the index of the Intersection witch contains the given name.
        /// </summary>
        /// <param name="intersectionName">The name of the intersection to get the index of within the warehouse.</param>
        /// <returns>The index of the intersection or -1 if the intersection could not be found within the warehouse.</returns>
        public int IndexOf([NotNull] string intersectionName)
        {
            // Only null is checked here. An empty name still ends in an ArgumentNullException,
            // raised by the string indexer.
            if (intersectionName == null)
            {
                throw new ArgumentNullException("intersectionName");
            }

            Intersection intersection = this[intersectionName];
            // Index lookup goes through the name first, so a missing name gives -1 without a list
            // search.
            return intersection != null ?
                this.IndexOf(intersection) :
                -1;
        }

        /// <summary>
        /// Gets the index of the Intersection witch contains the given name.
        /// </summary>
        /// <param name="intersectionName">The name of the intersection to get the index of within the warehouse.</param>
        /// <returns>The index of the intersection or -1 if the intersection could not be found within the warehouse.</returns>
        public int IndexOf(long intersectionID)
        {
            // A missing ID gives -1, because the ID indexer returns null rather than throwing.
            Intersection intersection = this[intersectionID];
            return intersection != null ?
                this.IndexOf(intersection) :
                -1;
        }

        /// <summary>
        /// Adds a specified Intersection to this collection.
        /// </summary>
        /// <param name="intersection">The value to be added to this collection.</param>
        /// <returns>The index where the value has been added.</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "It seems more useful for a generic List to do a conversion if needed.")]
        public int Add([NotNull]Intersection intersection)
        {
            if (intersection == null)
            {
                throw new ArgumentNullException("intersection");
            }

            // The return value is looked up again after adding. -1 means the entry is not in the
            // list after the add.
            base.Add(intersection);
            return this.IndexOf(intersection);
        }

        /// <summary>
        /// Adds a new Intersection to the warehouse and the database.
        /// </summary>
        /// <param name="name">Always 16 characters, consisting of TB_A_1234567-890. The fourth character from the end must be "_"</param>
        /// <param name="caption">The caption of the intersection.</param>
        /// <param name="primaryFCName">The name of the primary feature class.</param>
        /// <param name="secondaryFCName">The name of the secondary feature class.</param>
        /// <param name="intersectionFCName">The name of the intersection feature class.</param>
        /// <param name="intersectionFCCaption">The caption of the intersection feature class.</param>
        /// <param name="whereClausePrimFC">The where clause of the primary feature class.</param>
        /// <param name="whereClauseSecFC">The where clause of the secondary feature class.</param>
        /// <param name="AdjustSecondFC">flag which specifies if adjust area of the intersected results within the second feature class should be calculated.</param>
        /// <param name="ToleranceAdjustAreaNominal">specifies the nominal tolerance of adjusting area.</param>
        /// <param name="WhereClauseExclude">Specifies the The where clause to use for exclusion in the second feature class</param>
        /// <param name="primJobID">The job of the primary feature class.</param>
        /// <param name="secJobID">The job of the secondary feature class.</param>
        /// <param name="storeGeometry">specifies if the intersected geometry should be saved within the intersected feature class</param>
        /// <param name="jobStates">The job state collection that should be assigned to the intersection (null if none).</param>
        /// <param name="updateStatementPrimFC">The update statement to use update the attribute of a geometry within the primary feature class</param>
        /// <param name="updateStatementSecFC">The update statement to use update the attribute of a geometry within the secondary feature class</param>
        /// <param name="bufferSelectionPrimFC">The buffer in meters which is added to any geometry of the primary feature class which is currently selected within the map (0.5 as minimum). </param>
        /// <returns>The new Intersection, or<b>null</b> if some parameter is invalid.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.DBException" caption="Convert Error">Error when converting data to XML format.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.DBException" caption="Database error">A Database error occured.</exception>
        /// <exception cref="System.ArgumentNullException" caption="Wrong Parameter">Recognized when a Intersection name is wrong.</exception>
        /// <includesecurity capability="Database table" identifier="TB_INTERSECTION" modifier="Insert" />
        /// <includesecurity capability="Database table" identifier="TB_STATE_INTERSECTION" modifier="Insert" />
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Convinience")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Added [NotNull] attribute to string parameters.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Added [NotNull] attribute to string parameters.")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Collection-, List- and MetaDataCollection are complicated to implement as ArgumentException.")]
        [CanBeNull]
        public Intersection Add([CanBeNull]String name, [CanBeNull]String caption, [NotNull]String primaryFCName, [NotNull]String secondaryFCName, [CanBeNull]String intersectionFCName, [CanBeNull]String intersectionFCCaption,
                                [CanBeNull]string whereClausePrimFC,[CanBeNull]string whereClauseSecFC, bool AdjustSecondFC, double ToleranceAdjustAreaNominal, [CanBeNull] string WhereClauseExclude,
                                Int64 primJobID, Int64 secJobID, bool storeGeometry, [CanBeNull] ICollection<long> jobStates,[CanBeNull] string updateStatementPrimFC, [CanBeNull] string updateStatementSecFC, double bufferSelectionPrimFC)
        {  
            // All checks on the arguments happen in the Intersection constructor or in the add
            // step. This method itself validates nothing.
            Intersection intersection = new Intersection(this.TBConnection, name, caption, primaryFCName, secondaryFCName, intersectionFCName, intersectionFCCaption,
                                                         whereClausePrimFC, whereClauseSecFC, AdjustSecondFC, ToleranceAdjustAreaNominal, WhereClauseExclude,
                                                         primJobID, secJobID, storeGeometry, jobStates, updateStatementPrimFC,updateStatementSecFC,bufferSelectionPrimFC);

            // Any result of -1 from Add turns into a null return, which matches the documented
            // "null if some parameter is invalid".
            if (this.Add(intersection) == -1)
                return null;

            return intersection;

        }

        /// <summary>
        /// Updates an intersection.
        /// </summary>
        /// <param name="intersection">The intersection to update (must be non-null).</param>
        /// <param name="intersectionCaption">The caption of the intersection.</param>
        /// <param name="adjustSecondFC">flag which specifies if adjust area of the intersected results within the second feature class should be calculated.</param>
        /// <param name="whereClauseExclude">Specifies the where clause to use for exclusion in the second feature class</param>
        /// <param name="toleranceAdjustAreaNominal">specifies the nominal tolerance of adjusting area.</param>
        /// <param name="whereClauseSecFC">The where clause of the secondary feature class.</param>
        /// <param name="whereClausePrimFC">The where clause of the primary feature class.</param>
        /// <param name="storeGeometry">specifies if the intersected geometry should be saved within the intersected feature class</param>
        /// <param name="updateStatementPrimFC">The update statement to use update the attribute of a geometry within the primary feature class</param>
        /// <param name="updateStatementSecFC">The update statement to use update the attribute of a geometry within the secondary feature class</param>
        /// <param name="bufferSelectionPrimFC">The buffer in meters which is added to any geometry of the primary feature class which is currently selected within the map (0.5 as minimum).</param>
        /// <param name="jobStates">All job states that should be assigned to the intersection (may be null).</param>
        /// <param name="primJobId">The primary job id of the intersection.</param>
        /// <param name="secJobId">The secondary job id of the intersection.</param>
        /// <returns>The modified intersection.</returns>
        /// <includesecurity capability="Database table" identifier="TB_INTERSECTION" modifier="Update" />
        /// <includesecurity capability="Database table" identifier="TB_STATE_INTERSECTION" modifier="Insert" />
        /// <includesecurity capability="Database table" identifier="TB_STATE_INTERSECTION" modifier="Delete" />
        /// <exception cref="Autodesk.Map.IM.Data.DBException" caption="Convert Error">Error when converting data to XML format.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.DBException" caption="Database Error">A Database Error occured.</exception>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Convinience")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Added [NotNull] attribute to string parameters.")]
        public void Update([NotNull]Intersection intersection, [NotNull]String intersectionCaption, bool adjustSecondFC, [CanBeNull] string whereClauseExclude, double toleranceAdjustAreaNominal, [CanBeNull] string whereClauseSecFC, [CanBeNull] string whereClausePrimFC,
                           bool storeGeometry, [CanBeNull] string updateStatementPrimFC, [CanBeNull] string updateStatementSecFC, double bufferSelectionPrimFC, [CanBeNull]long[] jobStates, Int64 primJobId, Int64 secJobId)
        {
            // Preconditions
            if (intersection == null)
            {
                // The null check comes before any property is assigned, so a null argument never
                // leaves part of the values set.
                throw new ArgumentNullException("intersection");
            }

            // Change proerties
            intersection.Caption = intersectionCaption;
            // Every value is set on the in-memory intersection before anything is saved. Nothing
            // reaches the database until Update() runs below, so the job states and the other
            // fields are saved together.
            intersection.IsAdjustArea = adjustSecondFC;
            intersection.WhereClauseExclude = whereClauseExclude;
            intersection.ToleranceAdjustAreaNominal = toleranceAdjustAreaNominal;
            intersection.WhereClauseSecFC = whereClauseSecFC;
            intersection.WhereClausePrimFC = whereClausePrimFC;
            intersection.IsStoreGeometry = storeGeometry;
            intersection.UpdateStatementPrimFC = updateStatementPrimFC;
            intersection.UpdateStatementSecFC = updateStatementSecFC;
            intersection.BufferSelectionPrimFC = bufferSelectionPrimFC;
            // A null array is passed on unchanged. What it means for the stored job states depends
            // on the JobStates setter.
            intersection.JobStates = jobStates;
            intersection.PrimJobID = primJobId;
            intersection.SecJobID = secJobId;

            // Commit
            intersection.Update();
        }

        /// <summary>
        /// Removes an Intersection; the database table will also be deleted.
        /// </summary>
        /// <param name="intersectionName">The name of the Intersection, that should be removed.</param>
        /// <exception cref="Autodesk.Map.IM.Data.DBException" caption="Database error">Database error.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Added [NotNull] attribute to string parameters.")]
        public void Remove([NotNull] string intersectionName)
        {
            if (intersectionName == null)
            {
                throw new ArgumentNullException("intersectionName");
            }

            // An unknown name is ignored rather than treated as an error. An empty name still
            // throws in the indexer.
            Intersection intersection = this[intersectionName];

            // Remove only if found
            if (intersection != null)
            {
                // Remove from warehouse and database
                this.Remove(intersection);
            }
        }
        #endregion
    }
}
