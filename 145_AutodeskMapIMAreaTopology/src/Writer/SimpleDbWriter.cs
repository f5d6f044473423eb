/*
 * Writes area-topology results (centroids, polygons, islands and links) as features into the
 * database feature classes that the topology names. Each public method follows the same pattern.
 * It looks up the target FeatureClass through the connection by the topology's class ID, builds a
 * Feature from the data object, and then inserts, updates or deletes it. Any exception is passed
 * on inside a DbWriterException. Insert commands are prepared once per feature class, cached in
 * _prepared for all later inserts, and disposed only by Dispose. Polygon writes add a fallback:
 * when the database rejects a geometry that validation confirms is broken, the polygon is stored
 * without geometry and the shape goes to the error-polygon class.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.Writer;

/// <summary>
/// Implements IDbWriter by issuing each write straight to the connection; WaitForCompletion has an
/// empty body, so callers get nothing extra from it here.
/// </summary>
public class SimpleDbWriter : IDbWriter, IDisposable
{
    /// <summary>
    /// Shared by every method for feature-class lookup and job selection, so SetJob affects all
    /// later writes.
    /// </summary>
    TBConnection _connection;

    Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology _topology;

    Tolerance _tolerance;

    Autodesk.Map.IM.Data.DAL.FidGetter _fidGetter;

    /// <summary>
    /// Keyed by feature class; an entry is added the first time a class receives an insert and is
    /// never removed, so each class is prepared at most once per writer.
    /// </summary>
    HashMap<FeatureClass, IInsertCommand> _prepared;

    /// <summary>
    /// Stores the arguments as given without null checks; the cache starts empty and fills lazily
    /// on the first insert into each class.
    /// </summary>
    public SimpleDbWriter(TBConnection connection, Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology, Tolerance tolerance, Autodesk.Map.IM.Data.DAL.FidGetter fidGetter)
    {
        _connection = connection;
        _topology = topology;
        _tolerance = tolerance;
        _fidGetter = fidGetter;
        _prepared = new HashMap<FeatureClass, IInsertCommand>();
    }

    public void AddCentroid(CentroidData data)
    {
        try
        {
            // The class is looked up on every call rather than stored, so each call reads the
            // topology's current mapping-class ID.
            FeatureClass centroidClass = _connection.FeatureClasses[_topology.CentroidMappingClass.ID];
            Feature centroid = data.CreateCentroidFeature(centroidClass);

            IInsertCommand cmd;
            // On the first centroid insert the command is prepared and cached; later calls reuse
            // it, which is why Dispose must run after the last insert.
            if (!_prepared.TryGetValue(centroidClass, out cmd))
            {
                cmd = centroidClass.PrepareInsert();

                _prepared.Add(centroidClass, cmd);
            }

            centroidClass.InsertFeature(ref centroid, cmd, false, false);
        }
        catch (System.Exception ex)
        {
            // Every failure, including a missing feature class, reaches the caller as a
            // DbWriterException built from the caught exception.
            throw new DbWriterException(ex);
        }
    }

    /// <summary>
    /// Unlike the Add methods, updates call UpdateFeature directly and use no prepared command.
    /// </summary>
    public void UpdateCentroid(CentroidData data)
    {
        try
        {
            FeatureClass centroidClass = _connection.FeatureClasses[_topology.CentroidMappingClass.ID];
            Feature centroid = data.CreateCentroidFeature(centroidClass);

            centroidClass.UpdateFeature(ref centroid, false, true, false);
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    public void DeleteCentroid(CentroidData data)
    {
        try
        {
            FeatureClass centroidClass = _connection.FeatureClasses[_topology.CentroidMappingClass.ID];

            // Only the FID of the data is used; nothing else in the centroid data matters for a
            // delete.
            centroidClass.DeleteFeature(data.Fid);
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    public void AddPolygon(PolygonData data)
    {
        try
        {
            FeatureClass polygonClass = _connection.FeatureClasses[_topology.PolygonClass.ID];
            FeatureClass errorsClass = _connection.FeatureClasses[_topology.ErrorPolygonClass.ID];
            Feature errorFeature;
            // Besides the polygon, this may return an error feature through errorFeature, or null;
            // whether it is null decides which of the three error-record branches below runs.
            Feature polygon = data.CreatePolygonFeature(polygonClass, errorsClass, _fidGetter, _tolerance, out errorFeature);

            // Captured before the insert because the fallback path sets polygon.Geometry to null
            // and still needs the original shape for the error feature.
            Geometry brokenGeometry = polygon.Geometry;

            // Get insert method for polygon features
            IInsertCommand insert;
            if (!_prepared.TryGetValue(polygonClass, out insert))
            {
                insert = polygonClass.PrepareInsert();

                _prepared.Add(polygonClass, insert);
            }

            // Try to insert polygon feature
            try
            {
                polygonClass.InsertFeature(ref polygon, insert, false, false);
            }
            // If fails because the geometry is broken
            catch (IMException ioe)
            {
                // Starting at NoErrors means the exception is rethrown unchanged unless the
                // validator below reports a real problem.
                PolygonState validationState = PolygonState.NoErrors;

                // and we know the geometry was broken
                if (brokenGeometry != null
                    && (ioe is Autodesk.Map.IM.Exception.DbException.FeatureIsInvalidException || ioe is Autodesk.Map.IM.Exception.DbException.SpatialException) //some database generated the ISqlException while others use custom exceptions
                )
                {
                    // validate it
                    try
                    {
                        // Validation runs only for the two geometry-related exception types and a
                        // non-null geometry; the validator is disposed as soon as it returns.
                        using (GeometryValidator validator = new GeometryValidator(_connection))
                        {
                            validationState = validator.ValidateGeometryOfFeature(polygon);
                        }
                    }
                    catch (System.Exception)
                    {
                        // Don't let an internal error in the validator make us hide the original exception
                    }
                }

                // if the validation didn't detect any errors on the geometry,
                // then it's some other problem and we rethrow the exception.
                if (validationState == PolygonState.NoErrors)
                {
                    // Rethrows the original IMException with its stack; the outer catch then wraps
                    // it in DbWriterException.
                    throw;
                }

                // if the geometry really is broken then we insert it with a NULL geometry
                // and store the broken geometry in the errors feature class.

                // clear the geometry and write the error state onto the feature
                polygon.Geometry = null;
                // The STATE attribute receives the numeric value of the validation result, so a
                // reader can tell why the geometry is missing.
                polygon.Attributes["STATE"].Value = (int)validationState;

                // The same cached command is reused for the retry; if this insert also fails, the
                // outer catch wraps that second exception.
                polygonClass.InsertFeature(ref polygon, insert, false, false);

                if (errorFeature == null)
                {
                    // A blank error feature is created when CreatePolygonFeature supplied none, so
                    // a broken geometry always has a record to go into.
                    errorFeature = errorsClass.CreateFeature();
                }

                // write the geometry and the polygon reference to the error feature
                errorFeature.Geometry = brokenGeometry;
                // FID is read after the insert, which takes the polygon by ref, so the error
                // record points at the stored polygon.
                errorFeature.Attributes["FID_TSUR"].Value = polygon.FID;
            }

            // Delete old trouble feature if exists
            if (errorFeature == null)
            {
                // FidTser of 0 means no earlier error record exists. The cases are: no error
                // feature and FidTser 12 deletes record 12; an error feature and FidTser 12
                // rewrites record 12; an error feature and FidTser 0 inserts a new one.
                if (data.FidTser != 0)
                {
                    errorsClass.DeleteFeature(data.FidTser);
                }
            }
            // If old trouble feature exists (we're updating it)
            else if (data.FidTser != 0)
            {
                // Reusing the old FID makes the update overwrite the existing error record instead
                // of creating a second one.
                errorFeature.FID = data.FidTser;
                errorsClass.UpdateFeature(ref errorFeature, false, true, false);
            }
            // Insert new trouble feature
            else
            {
                // The error class gets its own cached insert command, prepared on the first new
                // error record.
                IInsertCommand errorsInsert;
                if (!_prepared.TryGetValue(errorsClass, out errorsInsert))
                {
                    errorsInsert = errorsClass.PrepareInsert();

                    _prepared.Add(errorsClass, errorsInsert);
                }

                errorsClass.InsertFeature(ref errorFeature, errorsInsert, false, false);
            }
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    /// <summary>
    /// Follows the same steps as AddPolygon, but it updates the polygon and error features instead
    /// of inserting them.
    /// </summary>
    public void UpdatePolygon(PolygonData data)
    {
        try
        {
            FeatureClass polygonClass = _connection.FeatureClasses[_topology.PolygonClass.ID];
            FeatureClass errorsClass = _connection.FeatureClasses[_topology.ErrorPolygonClass.ID];
            Feature errorFeature;
            // As in AddPolygon, a null errorFeature here, unless the fallback creates one, leads
            // to deleting any old error record.
            Feature polygon = data.CreatePolygonFeature(polygonClass, errorsClass, _fidGetter, _tolerance, out errorFeature);

            Geometry brokenGeometry = polygon.Geometry;

            // Try to update polygon feature
            try
            {
                // The first update uses the four-argument overload; the fallback update below uses
                // the two-argument overload.
                polygonClass.UpdateFeature(ref polygon, false, true, false);
            }
            // If fails because the geometry is broken
            catch (IMException ioe)
            {
                PolygonState validationState = PolygonState.NoErrors;

                // and we know the geometry was broken
                if (brokenGeometry != null
                    && (ioe is Autodesk.Map.IM.Exception.DbException.FeatureIsInvalidException || ioe is Autodesk.Map.IM.Exception.DbException.SpatialException) //some database generated the ISqlException while others use custom exceptions
                )
                {
                    // validate it
                    try
                    {
                        using (GeometryValidator validator = new GeometryValidator(_connection))
                        {
                            validationState = validator.ValidateGeometryOfFeature(polygon);
                        }
                    }
                    catch (System.Exception)
                    {
                        // Don't let an internal error in the validator make us hide the original exception
                    }
                }

                // if the validation didn't detect any errors on the geometry,
                // then it's some other problem and we rethrow the exception.
                if (validationState == PolygonState.NoErrors)
                {
                    // Any failure not confirmed as broken geometry leaves this method as a
                    // DbWriterException built from the original exception.
                    throw;
                }

                // if the geometry really is broken then we update it with a NULL geometry
                // and store the broken geometry in the errors feature class.

                // clear the geometry and write the error state onto the feature
                polygon.Geometry = null;
                polygon.Attributes["STATE"].Value = (int)validationState;

                // Stores the polygon without geometry and with the STATE value so that its row
                // still reflects the current polygon.
                polygonClass.UpdateFeature(ref polygon, false, false);

                if (errorFeature == null)
                {
                    errorFeature = errorsClass.CreateFeature();
                }

                // write the geometry and the polygon reference to the error feature
                errorFeature.Geometry = brokenGeometry;
                // Links the error record to the polygon being updated through its FID.
                errorFeature.Attributes["FID_TSUR"].Value = polygon.FID;
            }

            // Delete old trouble feature if exists
            if (errorFeature == null)
            {
                // Clears a stale error record when the new polygon data carries none.
                if (data.FidTser != 0)
                {
                    errorsClass.DeleteFeature(data.FidTser);
                }
            }
            // If old trouble feature exists (we're updating it)
            else if (data.FidTser != 0)
            {
                // Targets the existing error record so that it is replaced in place.
                errorFeature.FID = data.FidTser;
                errorsClass.UpdateFeature(ref errorFeature, false, true, false);
            }
            // Insert new trouble feature
            else
            {
                IInsertCommand errorsInsert;
                // The prepared command is shared with AddPolygon, since both use the same cache
                // entry for the error class.
                if (!_prepared.TryGetValue(errorsClass, out errorsInsert))
                {
                    errorsInsert = errorsClass.PrepareInsert();

                    _prepared.Add(errorsClass, errorsInsert);
                }

                errorsClass.InsertFeature(ref errorFeature, errorsInsert, false, false);
            }
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    /// <summary>
    /// Takes plain FIDs rather than a data object; fidTser of 0 means there is no error record to
    /// remove.
    /// </summary>
    public void DeletePolygon(long fid, long fidTser)
    {
        try
        {
            FeatureClass polygonClass = _connection.FeatureClasses[_topology.PolygonClass.ID];

            // The polygon is deleted first; if this throws, the error record is left untouched.
            polygonClass.DeleteFeature(fid);

            if (fidTser != 0)
            {
                FeatureClass errorsClass = _connection.FeatureClasses[_topology.ErrorPolygonClass.ID];
                errorsClass.DeleteFeature(fidTser);
            }
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    public void AddIsland(IslandData data)
    {
        try
        {
            FeatureClass islandClass = _connection.FeatureClasses[_topology.IslandClass.ID];
            // The tolerance is passed on to the island data when it builds the feature.
            Feature island = data.CreateIslandFeature(islandClass, _tolerance);

            IInsertCommand insert;
            // The island class gets its own cached command on the first insert.
            if (!_prepared.TryGetValue(islandClass, out insert))
            {
                insert = islandClass.PrepareInsert();

                _prepared.Add(islandClass, insert);
            }

            islandClass.InsertFeature(ref island, insert, false, false);
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    public void UpdateIsland(IslandData data)
    {
        try
        {
            FeatureClass islandClass = _connection.FeatureClasses[_topology.IslandClass.ID];
            Feature island = data.CreateIslandFeature(islandClass, _tolerance);

            islandClass.UpdateFeature(ref island, false, true, false);
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    public void DeleteIsland(long fid)
    {
        try
        {
            FeatureClass islandClass = _connection.FeatureClasses[_topology.IslandClass.ID];

            islandClass.DeleteFeature(fid);
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    public void AddLink(LinkData data)
    {
        try
        {
            // Links are stored in the topology's edge class.
            FeatureClass linkClass = _connection.FeatureClasses[_topology.EdgeClass.ID];
            Feature link = data.CreateLinkFeature(linkClass);

            IInsertCommand insert;
            // The command is prepared once for the edge class and reused for every later link
            // insert.
            if (!_prepared.TryGetValue(linkClass, out insert))
            {
                insert = linkClass.PrepareInsert();

                _prepared.Add(linkClass, insert);
            }

            linkClass.InsertFeature(ref link, insert, false, false);
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    public void UpdateLink(LinkData data)
    {
        try
        {
            FeatureClass linkClass = _connection.FeatureClasses[_topology.EdgeClass.ID];
            Feature link = data.CreateLinkFeature(linkClass);

            // Like the other updates, this bypasses the prepared-command cache.
            linkClass.UpdateFeature(ref link, false, true, false);
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    public void DeleteLink(LinkData data)
    {
        try
        {
            FeatureClass linkClass = _connection.FeatureClasses[_topology.EdgeClass.ID];

            // Only the FID of the link data is used for the delete.
            linkClass.DeleteFeature(data.Fid);
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    /// <summary>
    /// Changes the selected job on the shared connection, which every other method of this writer
    /// uses.
    /// </summary>
    public void SetJob(long jobId)
    {
        try
        {
            // An unknown jobId reaches the caller as a DbWriterException.
            _connection.Jobs.Selected = _connection.Jobs[jobId];
        }
        catch (System.Exception ex)
        {
            throw new DbWriterException(ex);
        }
    }

    /// <summary>
    /// Returns at once; there is nothing queued in this writer to wait for.
    /// </summary>
    public void WaitForCompletion()
    {
    }

    #region Properties
    /// <summary>
    /// Returns the topology passed to the constructor, whose class IDs choose every target feature
    /// class.
    /// </summary>
    public Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology Topology {
        get {
            return _topology;
        }
    }

    /// <summary>
    /// Returns the tolerance given to polygon and island feature creation.
    /// </summary>
    public Tolerance Tolerance {
        get {
            return _tolerance;
        }
    }

    /// <summary>
    /// Returns the FID source passed to CreatePolygonFeature.
    /// </summary>
    public Autodesk.Map.IM.Data.DAL.FidGetter FidGetter {
        get {
            return _fidGetter;
        }
    }
    #endregion

    #region IDisposable Members

    public void Dispose()
    {
        // Releases the cached insert commands; call it after the last Add, because later inserts
        // reuse the cached commands.
        Dispose(true);
    }

    /// <summary>
    /// Disposes each cached command regardless of the disposing flag.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        foreach (var insert in _prepared.Values)
        {
            if (insert != null)
            {
                insert.Dispose();
            }
        }
    }

    #endregion
}
