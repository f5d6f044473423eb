/*
 * Database-level support for the data model: user privileges, named sequences, spatial metadata
 * and spatial indexes per geometry column, mapping between SRIDs and coordinate systems, job
 * support and grants. TBRelationsTable draws its relation ids from GetSequenceValueAndIncrement.
 * The spatial methods take the geometry column as an IAttribute; DropSpatialMetaData can also take
 * a whole table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.Data.DAL.Structure
{
    /// <summary>
    /// What the data model asks of the provider's StructureSupport.
    /// </summary>
    public interface IStructureSupport
    {
        /// <summary>The operations the connected user is granted on the named object.</summary>
        ICollection<PrivilegeType> GetPrivileges(string objectName);
        /// <summary>
        /// value sets the value the new sequence starts from.
        /// </summary>
        void CreateSequence(string name, long value);
        void DropSequence(string name);
        bool ExistsSequence(string name);
        System.Collections.Generic.ICollection<string> GetSequenceNames();
        /// <summary>
        /// Returns the current value and advances the sequence in one call, so two callers never
        /// get the same id from one read-then-write.
        /// </summary>
        long GetSequenceValueAndIncrement(string name);
        /// <summary>
        /// minValue is the value the sequence is reset to.
        /// </summary>
        void ResetSequence(string name, long minValue);
        bool HasSpatialMetaData { get; }
        void CreateOrReplaceSpatialMetaData(IAttribute attribute);
        /// <summary>
        /// The overloads differ in whether per-dimension min/max pairs are given; the one-argument
        /// form takes only the column.
        /// </summary>
        void CreateOrReplaceSpatialMetaData(IAttribute attribute, int numberOfDimensions, System.Collections.Generic.KeyValuePair<double, double>[] minMaxValues, ICsDescription coordinateSystem, decimal tolerance);
        void CreateOrReplaceSpatialMetaData(IAttribute attribute, int numberOfDimensions, ICsDescription coordinateSystem, decimal tolerance);
        void DropSpatialMetaData(ITable table);
        void DropSpatialMetaData(IAttribute attribute);
        bool HasSpatialIndex(IAttribute attribute);
        void CreateOrReplaceSpatialIndex(IAttribute attribute);
        void DropSpatialIndex(IAttribute attribute);
        /// <summary>
        /// GetCoordinateSystem and GetSrid map in opposite directions between SRIDs and coordinate
        /// systems.
        /// </summary>
        ICsDescription GetCoordinateSystem(long srid);
        long GetSrid(ICsDescription coordinateSystem);
        bool SupportJobs();
        /// <summary>
        /// The grants are made through a separate DBA connection, not through the support object's
        /// own.
        /// </summary>
        void CreateGrants(Connection dbaConnection);
    }
}
