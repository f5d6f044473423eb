/*
 * Changes the calculation role of survey field points between new, fix and moveable fixpoint, and
 * keeps the moveable fixpoint coordinate measures of a calculation project in step with those
 * changes. Each public setter checks its arguments and the list type, updates the points, then
 * calls removeCoordMeasures or addCoordMeasures, and finally saves the project and commits when a
 * transaction was requested. addCoordMeasures reads each point's source feature from its owning
 * document and fills the measure through FillCoordinateMeasure, converting lengths between
 * document units. Further static helpers toggle measurement active flags by SQL, compute distance
 * standard deviations, attach error messages and normalise document placeholders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Forms;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    using Exception = System.Exception;

    /// <summary>
    /// Summary description for SurveyLogic.
    /// </summary>
    public sealed class SurveyLogic
    {
        /// <summary>
        /// Private, so the class cannot be instantiated; every member is static and is called
        /// through the type name.
        /// </summary>
        private SurveyLogic()
        {
        }

        #region Handle field point as new points

        #region SetFieldPointAsNewPoints

        /// <summary>
        /// Sets all the given orientation field points as new point.
        /// </summary>
        /// <param name="inTransaction">
        /// If set to true all modifications will be stored in one transaction.
        /// In this if a error occurs all changes will be rolled back.
        /// </param>
        /// <param name="fieldPointList">A list of SurveyFieldPoint objects.</param>
        /// <param name="currentFieldPointType">
        /// Specifies the type of the given list. <paramref name="fieldPointList"/> must not contain field points, which do not match to <paramref name="currentFieldPointType"/>.
        /// </param>
        /// <param name="surCalculationProject">The calculation project.</param>
        /// <param name="connection">An open connection of the current opened survey document.</param>
        public static void SetFieldPointAsNewPoints(
            bool inTransaction,
            IList fieldPointList,
            SurveyFieldPointsTypeList currentFieldPointType,
            SurveyCalculationProject surCalculationProject,
            TBConnection connection)
        {
            // All arguments are checked before a transaction is opened, so a null argument throws
            // without touching the database.
            if (fieldPointList == null)
            {
                throw new ArgumentNullException(nameof(fieldPointList));
            }

            if (surCalculationProject == null)
            {
                throw new ArgumentNullException(nameof(surCalculationProject));
            }

            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            // An empty list does nothing at all: no transaction is begun, no point is saved and
            // the calculation project is not saved either.
            if (fieldPointList.Count > 0)
            {
                // Stays null when inTransaction is false. That null is what makes the catch block
                // skip the rollback and the finally block skip disposal in that mode.
                Transaction transaction = null;
                try
                {
                    if (inTransaction)
                    {
                        // Begun on the caller's connection before any point is changed, so every
                        // point save and the project save below run inside it.
                        transaction = connection.BeginTransaction();
                    }

                    // The list type is validated once, before the loop. The six active planimetry
                    // and altimetry lists are accepted; any other value throws with the "new"
                    // label, because the exception's first flag is true.
                    switch (currentFieldPointType)
                    {
                        case SurveyFieldPointsTypeList.PlanimetryNewActive:
                        case SurveyFieldPointsTypeList.PlanimetryFixActive:
                        case SurveyFieldPointsTypeList.PlanimetryMoveableActive:
                        case SurveyFieldPointsTypeList.AltimetryNewActive:
                        case SurveyFieldPointsTypeList.AltimetryFixActive:
                        case SurveyFieldPointsTypeList.AltimetryMoveableActive:
                            break;
                        default:
                            throw new UnexpectedFieldPointTypeListException(
                                currentFieldPointType, true, false, false);
                    }

                    // Only points that were moveable fixpoints go into these lists, one per
                    // dimension, so coordinate measures are removed for them and for no other
                    // point.
                    List<SurveyFieldPoint> listMoveableFieldPointsPlani =
                        new List<SurveyFieldPoint>();
                    List<SurveyFieldPoint> listMoveableFieldPointsAlti =
                        new List<SurveyFieldPoint>();
                    // The foreach casts each element to SurveyFieldPoint, so an element of another
                    // type throws InvalidCastException; inside a transaction this rolls back the
                    // points already saved.
                    foreach (SurveyFieldPoint actualFieldPoint in fieldPointList)
                    {
                        // Fix and moveable points get the New type in the matching dimension.
                        // Points from the two New lists match no case and are only saved again.
                        // Moveable points are also collected for measure removal after the loop.
                        switch (currentFieldPointType)
                        {
                            case SurveyFieldPointsTypeList.PlanimetryFixActive:
                                actualFieldPoint.PlaniType =
                                    PointCalcType.New;
                                break;
                            case SurveyFieldPointsTypeList.AltimetryFixActive:
                                actualFieldPoint.AltiType =
                                    PointCalcType.New;
                                break;
                            case SurveyFieldPointsTypeList.PlanimetryMoveableActive:
                                listMoveableFieldPointsPlani.Add(actualFieldPoint);
                                actualFieldPoint.PlaniType =
                                    PointCalcType.New;
                                break;
                            case SurveyFieldPointsTypeList.AltimetryMoveableActive:
                                listMoveableFieldPointsAlti.Add(actualFieldPoint);
                                actualFieldPoint.AltiType =
                                    PointCalcType.New;
                                break;
                        }

                        // Saved once per point inside the loop, so without a transaction an
                        // exception leaves the earlier points already stored with their new type.
                        actualFieldPoint.Save();
                    }

                    // Measures are cleared only after every point has been switched. The last
                    // argument picks the part: true clears E and N, false clears H.
                    if (listMoveableFieldPointsPlani.Count > 0)
                    {
                        removeCoordMeasures(
                            listMoveableFieldPointsPlani,
                            surCalculationProject,
                            connection,
                            true);
                    }

                    if (listMoveableFieldPointsAlti.Count > 0)
                    {
                        removeCoordMeasures(
                            listMoveableFieldPointsAlti,
                            surCalculationProject,
                            connection,
                            false);
                    }

                    // The project is saved after the measure changes and before the commit, so
                    // with a transaction the points, the measures and the project are stored
                    // together or rolled back together.
                    surCalculationProject.Save();

                    if (inTransaction)
                    {
                        transaction.Commit();
                    }
                }
                catch
                {
                    // A rollback is attempted only if a transaction was opened. Rollback errors
                    // are swallowed so that the bare throw rethrows the original exception with
                    // its stack trace.
                    if (transaction != null)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch
                        {
                            // Ignore exceptions on rollback
                        }
                    }

                    throw;
                }
                finally
                {
                    // Runs after commit as well as after rollback, so the transaction is disposed
                    // in every outcome when one was opened.
                    if (inTransaction && transaction != null)
                    {
                        transaction.Dispose();
                    }
                }
            }
        }

        #endregion

        #region SetFieldPointAsFixPoints

        /// <summary>
        /// Sets all the given fieldpoints as fix point.
        /// </summary>
        /// <param name="inTransaction">
        /// If set to true all modifications will be stored in one transaction.
        /// In this if a error occurs all changes will be rolled back.
        /// </param>
        /// <param name="fieldPointList">A list of SurveyFieldPoint objects.</param>
        /// <param name="currentFieldPointType">
        /// Specifies the type of the given list.
        /// <paramref name="fieldPointList"/> must not contain field points, which do not match to <paramref name="currentFieldPointType"/>.
        /// </param>
        /// <param name="surCalculationProject">The calculation project.</param>
        /// <param name="connection">An open connection of the current opened survey document.</param>
        public static void SetFieldPointAsFixPoints(
            bool inTransaction,
            IList fieldPointList,
            SurveyFieldPointsTypeList currentFieldPointType,
            SurveyCalculationProject surCalculationProject,
            TBConnection connection)
        {
            if (fieldPointList == null)
            {
                throw new ArgumentNullException(nameof(fieldPointList));
            }

            if (surCalculationProject == null)
            {
                throw new ArgumentNullException(nameof(surCalculationProject));
            }

            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (fieldPointList.Count > 0)
            {
                Transaction transaction = null;
                try
                {
                    if (inTransaction)
                    {
                        transaction = connection.BeginTransaction();
                    }

                    bool checkNewPointPlani = false;
                    bool checkNewPointAlti = false;
                    // The list type decides which reference compatibility check runs: any
                    // planimetry list checks IsPlaniReferenceCompatible, any altimetry list checks
                    // IsAltiReferenceCompatible. Any other value throws with the "fix" label,
                    // taken from the exception's third flag.
                    switch (currentFieldPointType)
                    {
                        case SurveyFieldPointsTypeList.PlanimetryNewActive:
                        case SurveyFieldPointsTypeList.PlanimetryFixActive:
                        case SurveyFieldPointsTypeList.PlanimetryMoveableActive:
                            checkNewPointPlani = true;
                            break;
                        case SurveyFieldPointsTypeList.AltimetryNewActive:
                        case SurveyFieldPointsTypeList.AltimetryFixActive:
                        case SurveyFieldPointsTypeList.AltimetryMoveableActive:
                            checkNewPointAlti = true;
                            break;
                        default:
                            throw new UnexpectedFieldPointTypeListException(
                                currentFieldPointType, false, false, true);
                    }

                    List<SurveyFieldPoint> listMoveableFieldPointsPlani =
                        new List<SurveyFieldPoint>();
                    List<SurveyFieldPoint> listMoveableFieldPointsAlti =
                        new List<SurveyFieldPoint>();
                    foreach (SurveyFieldPoint actualFieldPoint in fieldPointList)
                    {
                        // Checked point by point inside the loop, so one incompatible point aborts
                        // the call. With a transaction the earlier points are rolled back; without
                        // one they stay saved as fixpoints.
                        if ((checkNewPointPlani &&
                            !actualFieldPoint.IsPlaniReferenceCompatible)
                            || (checkNewPointAlti &&
                            !actualFieldPoint.IsAltiReferenceCompatible))
                        {
                            throw new FieldPointNotFixCompatibleException(
                                actualFieldPoint);
                        }

                        // Moveable and New points become Fixpoint in their dimension; points from
                        // a Fix list match no case and are only saved again. Moveable points are
                        // also collected so their coordinate measures are removed after the loop.
                        switch (currentFieldPointType)
                        {
                            case SurveyFieldPointsTypeList.PlanimetryMoveableActive:
                                listMoveableFieldPointsPlani.Add(actualFieldPoint);
                                actualFieldPoint.PlaniType =
                                    PointCalcType.Fixpoint;
                                break;
                            case SurveyFieldPointsTypeList.AltimetryMoveableActive:
                                listMoveableFieldPointsAlti.Add(actualFieldPoint);
                                actualFieldPoint.AltiType = PointCalcType.Fixpoint;
                                break;
                            case SurveyFieldPointsTypeList.PlanimetryNewActive:
                                actualFieldPoint.PlaniType =
                                    PointCalcType.Fixpoint;
                                break;
                            case SurveyFieldPointsTypeList.AltimetryNewActive:
                                actualFieldPoint.AltiType =
                                    PointCalcType.Fixpoint;
                                break;
                        }

                        actualFieldPoint.Save();
                    }

                    // Example: three points from PlanimetryMoveableActive all land in the
                    // planimetric list; removeCoordMeasures then blanks E and N of each of their
                    // measures, or deletes a measure outright when it has no height either.
                    if (listMoveableFieldPointsPlani.Count > 0)
                    {
                        removeCoordMeasures(
                            listMoveableFieldPointsPlani,
                            surCalculationProject,
                            connection,
                            true);
                    }

                    if (listMoveableFieldPointsAlti.Count > 0)
                    {
                        removeCoordMeasures(
                            listMoveableFieldPointsAlti,
                            surCalculationProject,
                            connection,
                            false);
                    }

                    surCalculationProject.Save();

                    if (inTransaction)
                    {
                        transaction.Commit();
                    }
                }
                catch
                {
                    // Same rollback-and-rethrow handling as in SetFieldPointAsNewPoints: rollback
                    // errors are ignored and the original exception propagates.
                    if (transaction != null)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch
                        {
                            // Ignore exceptions on rollback
                        }
                    }

                    throw;
                }
                finally
                {
                    if (inTransaction && transaction != null)
                    {
                        transaction.Dispose();
                    }
                }
            }
        }

        #endregion

        #region SetFieldPointAsMoveablePoints

        /// <summary>
        /// Sets all the given field points as moveable points.
        /// </summary>
        /// <param name="inTransaction">
        /// If set to true all modifications will be stored in one transaction.
        /// In this if a error occurs all changes will be rolled back.
        /// </param>
        /// <param name="fieldPointList">A list of SurveyFieldPoint objects.</param>
        /// <param name="currentFieldPointType">
        /// Specifies the type of the given list.
        /// <paramref name="fieldPointList"/> must not contain field points, which do not match to <paramref name="currentFieldPointType"/>.
        /// </param>
        /// <param name="surCalculationProject">The calculation project.</param>
        /// <param name="connection">An open connection of the current opened survey document.</param>
        /// <param name="documents">The documents.</param>
        public static void SetFieldPointAsMoveablePoints(
            bool inTransaction,
            IList fieldPointList,
            SurveyFieldPointsTypeList currentFieldPointType,
            SurveyCalculationProject surCalculationProject,
            TBConnection connection,
            Documents documents)
        {
            if (fieldPointList == null)
            {
                throw new ArgumentNullException(nameof(fieldPointList));
            }

            if (surCalculationProject == null)
            {
                throw new ArgumentNullException(nameof(surCalculationProject));
            }

            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            // Documents is needed here, unlike in the other two setters, because addCoordMeasures
            // opens the document that owns each field point's source feature.
            if (documents == null)
            {
                throw new ArgumentNullException(nameof(documents));
            }

            if (fieldPointList.Count > 0)
            {
                Transaction transaction = null;
                try
                {
                    if (inTransaction)
                    {
                        transaction = connection.BeginTransaction();
                    }

                    bool checkNewPointPlani = false;
                    bool checkNewPointAlti = false;

                    // Exactly one of the two flags ends up true, since every other list type
                    // throws, here with the "moveable" label from the exception's second flag.
                    switch (currentFieldPointType)
                    {
                        case SurveyFieldPointsTypeList.PlanimetryNewActive:
                        case SurveyFieldPointsTypeList.PlanimetryFixActive:
                        case SurveyFieldPointsTypeList.PlanimetryMoveableActive:
                            checkNewPointPlani = true;
                            break;
                        case SurveyFieldPointsTypeList.AltimetryNewActive:
                        case SurveyFieldPointsTypeList.AltimetryFixActive:
                        case SurveyFieldPointsTypeList.AltimetryMoveableActive:
                            checkNewPointAlti = true;
                            break;
                        default:
                            throw new UnexpectedFieldPointTypeListException(
                                currentFieldPointType, false, true, false);
                    }

                    List<SurveyFieldPoint> listMoveableFieldPointsPlani =
                        new List<SurveyFieldPoint>();
                    List<SurveyFieldPoint> listMoveableFieldPointsAlti =
                        new List<SurveyFieldPoint>();
                    // This loop only validates and sorts. Point types are not changed here but
                    // inside addCoordMeasures, one point at a time, and every point goes into the
                    // single list matching the flag.
                    foreach (SurveyFieldPoint actualFieldPoint in fieldPointList)
                    {
                        if ((checkNewPointPlani &&
                            !actualFieldPoint.IsPlaniReferenceCompatible)
                            || (checkNewPointAlti &&
                            !actualFieldPoint.IsAltiReferenceCompatible))
                        {
                            // Validation covers the whole list before any measure is added, so one
                            // incompatible point aborts the call before any point or measure has
                            // been changed.
                            throw new FieldPointNotMoveableCompatibleException(actualFieldPoint);
                        }

                        if (checkNewPointPlani)
                        {
                            listMoveableFieldPointsPlani.Add(actualFieldPoint);
                        }
                        else if (checkNewPointAlti)
                        {
                            listMoveableFieldPointsAlti.Add(actualFieldPoint);
                        }
                    }

                    // The inner try separates data errors for a single point from other failures.
                    // addCoordMeasures undoes only the failing point, so the points handled before
                    // it are already moveable fixpoints with filled measures. The handler saves
                    // the project and commits so that this partial result persists.
                    try
                    {
                        if (listMoveableFieldPointsPlani.Count > 0)
                        {
                            addCoordMeasures(
                                listMoveableFieldPointsPlani,
                                surCalculationProject,
                                connection,
                                documents,
                                true);
                        }

                        if (listMoveableFieldPointsAlti.Count > 0)
                        {
                            addCoordMeasures(
                                listMoveableFieldPointsAlti,
                                surCalculationProject,
                                connection,
                                documents,
                                false);
                        }
                    }
                    catch (SurveyDataException)
                    {
                        // move already calculated points, because another exception occured.
                        surCalculationProject.Save();
                        if (inTransaction)
                        {
                            transaction.Commit();
                        }

                        // Rethrown after the commit. The outer SurveyDataException handler catches
                        // it and only rethrows, so the committed work is not rolled back and the
                        // finally block still disposes the transaction.
                        throw;
                    }

                    // Normal path: the project is saved and the transaction committed only after
                    // every point has received its measure.
                    surCalculationProject.Save();

                    if (inTransaction)
                    {
                        transaction.Commit();
                    }
                }
                catch (SurveyDataException)
                {
                    // rethrow exception, because this exception must be catch and move the points,
                    // which are already calculated.
                    throw;
                }
                catch
                {
                    // Only failures other than SurveyDataException reach this rollback, because
                    // the handler above already passed survey data errors on unchanged.
                    if (transaction != null)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch
                        {
                            // Ignore exceptions on rollback
                        }
                    }

                    throw;
                }
                finally
                {
                    if (inTransaction && transaction != null)
                    {
                        transaction.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Removes all fp measures for the movable fixpoints and the new points, if they exist.
        /// </summary>
        /// <param name="fieldPoints">The field points.</param>
        /// <param name="surCalculationProject">The sur calculation project.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="plani">if set to <c>true</c> [plani].</param>
        private static void removeCoordMeasures(
            IList fieldPoints,
            SurveyCalculationProject surCalculationProject,
            TBConnection connection,
            bool plani)
        {
            // Works on a measure collection built from the project's moveable points session.
            // Double.MinValue marks an absent coordinate or height throughout this class.
            if (fieldPoints.Count > 0)
            {
                SurveySession movedPointsSession =
                    surCalculationProject.MoveablePointsSession;
                SurveyMoveableFixpointMeasures measures =
                    new SurveyMoveableFixpointMeasures(
                    movedPointsSession, connection, true, true);

                foreach (SurveyFieldPoint actFieldPoint in fieldPoints)
                {
                    // A point without a measure is skipped, so for that point the call has no
                    // effect.
                    SurveyMoveableFixpointMeasure measure =
                        measures.GetMoveablePointMeasure(actFieldPoint.FID);
                    if (measure != null)
                    {
                        // A measure can hold a planimetric part, an altimetric part or both.
                        // Removing one part deletes the whole measure when the other part is
                        // already absent, and otherwise blanks only the requested part. Example:
                        // E=10, N=20, H=MinValue with plani true removes the measure; E=10, N=20,
                        // H=5 keeps it with E and N set to MinValue.
                        if (plani)
                        {
                            if (measure.H == Double.MinValue)
                            {
                                measures.Remove(measure);
                            }
                            else
                            {
                                measure.E = Double.MinValue;
                                measure.N = Double.MinValue;
                            }
                        }
                        else
                        {
                            // For the altimetric case a missing E or a missing N counts as no
                            // planimetric part, so the measure is removed instead of being left
                            // with no values at all.
                            if (measure.E == Double.MinValue
                                || measure.N == Double.MinValue)
                            {
                                measures.Remove(measure);
                            }
                            else
                            {
                                measure.H = Double.MinValue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the coord measures.
        /// </summary>
        /// <param name="fieldPoints">The field points.</param>
        /// <param name="surCalculationProject">The sur calculation project.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="documents">The documents.</param>
        /// <param name="plani">if set to <c>true</c> [plani].</param>
        private static void addCoordMeasures(
            IList<SurveyFieldPoint> fieldPoints,
            SurveyCalculationProject surCalculationProject,
            TBConnection connection,
            Documents documents,
            bool plani)
        {
            if (fieldPoints.Count > 0)
            {
                SurveySession movedPointsSession =
                    surCalculationProject.MoveablePointsSession;
                SurveyMoveableFixpointMeasures measures =
                    new SurveyMoveableFixpointMeasures(
                    movedPointsSession, connection, true, true);
                // Holds the point's type from before the conversion so it can be written back if
                // filling the measure fails. It is reassigned for every point.
                PointCalcType oldType = PointCalcType.None;

                foreach (SurveyFieldPoint actFieldPoint in fieldPoints)
                {
                    // The source feature is reached through the field point's DocumentName, then
                    // FeatureClassName, then SourceFID. Each missing link throws its own exception
                    // before the point's type is touched, so there is nothing to undo at that
                    // stage.
                    Document existingPointOwnerDocument =
                        documents[actFieldPoint.DocumentName];
                    if (existingPointOwnerDocument == null)
                    {
                        throw new NoDocumentForFieldPointException(
                            actFieldPoint);
                    }

                    TBConnection documentConnection =
                        existingPointOwnerDocument.Connection;

                    FeatureClass existingPointFC =
                        documentConnection.FeatureClasses[
                        actFieldPoint.FeatureClassName];
                    if (existingPointFC == null)
                    {
                        throw
                            new NoFeatureClassFoundForFieldPointException(
                            actFieldPoint);
                    }

                    Feature existingPoint =
                        existingPointFC.GetFeature(
                        actFieldPoint.SourceFID, false, false);
                    if (existingPoint == null)
                    {
                        throw
                            new NoFeatureFoundForFieldPointException(
                            actFieldPoint);
                    }

                    // All three attribute columns are checked up front. FillCoordinateMeasure
                    // reads the point number for its error messages and the two accuracy columns
                    // for the standard deviations.
                    string pointnumberColumnName = "TB_POINTNUMBER";
                    if (!existingPoint.Attributes.Contains(
                        pointnumberColumnName))
                    {
                        throw
                            new FeatureMissingAttributeException(
                            pointnumberColumnName,
                            actFieldPoint.FeatureClassName,
                            actFieldPoint.DocumentName);
                    }

                    string accuracyPositionColumnName = "TB_ACCURACY_POSITION";
                    if (!existingPoint.Attributes.Contains(
                        accuracyPositionColumnName))
                    {
                        throw
                            new FeatureMissingAttributeException(
                            accuracyPositionColumnName,
                            actFieldPoint.FeatureClassName,
                            actFieldPoint.DocumentName);
                    }

                    string accuracyHeightColumnName = "TB_ACCURACY_HEIGHT";
                    if (!existingPoint.Attributes.Contains(
                        accuracyHeightColumnName))
                    {
                        throw
                            new FeatureMissingAttributeException(
                            accuracyHeightColumnName,
                            actFieldPoint.FeatureClassName,
                            actFieldPoint.DocumentName);
                    }

                    // The first unit is the length unit of the document that owns the existing
                    // point, the second that of the survey connection. FillCoordinateMeasure
                    // converts from the first to the second when they differ.
                    MeasuringUnit fieldPointDocumentUnit =
                        existingPointOwnerDocument.Connection.GetUnit(MeasuringUnitType.Length);
                    MeasuringUnit existingDocumentUnit =
                        connection.GetUnit(MeasuringUnitType.Length);

                    if (plani)
                    {
                        oldType = actFieldPoint.PlaniType;
                    }
                    else
                    {
                        oldType = actFieldPoint.AltiType;
                    }

                    // The type is switched before the measure is looked up, created or filled,
                    // which is why a data error inside this block has to restore it.
                    try
                    {
                        if (plani)
                        {
                            actFieldPoint.PlaniType = PointCalcType.MoveableFixpoint;
                        }
                        else
                        {
                            actFieldPoint.AltiType = PointCalcType.MoveableFixpoint;
                        }

                        // Add CM
                        SurveyMoveableFixpointMeasure measure =
                            measures.GetMoveablePointMeasure(actFieldPoint.FID);

                        // An existing measure for this FID is reused, so a point that already has
                        // an altimetric measure can gain a planimetric part in the same record,
                        // and the other way round.
                        if (measure == null)
                        {
                            measure = SurveyMoveableFixpointMeasure.Create(
                                connection, surCalculationProject, actFieldPoint);
                            measures.Add(measure);
                        }

                        // Exactly one of the two fill flags is true, matching the plani argument,
                        // so only the requested part of the measure is written.
                        FillCoordinateMeasure(
                            ref measure,
                            existingPoint,
                            plani,
                            !plani,
                            pointnumberColumnName,
                            accuracyPositionColumnName,
                            accuracyHeightColumnName,
                            fieldPointDocumentUnit,
                            existingDocumentUnit);

                        measure.UpdateAttributesFieldPoint();
                    }
                    catch (SurveyDataException)
                    {
                        // On a data error only this point is undone: its part of the measure goes
                        // through removeCoordMeasures and its previous type is written back.
                        // Points from earlier iterations keep their new state.
                        removeCoordMeasures(
                            new List<SurveyFieldPoint>(1)
                                {
                                    actFieldPoint
                                },
                            surCalculationProject,
                            connection,
                            plani);
                        
                        // restore old type
                        if (oldType != PointCalcType.None)
                        {
                            // When the earlier type was None it is not written back, and the point
                            // keeps the MoveableFixpoint type.
                            if (plani)
                            {
                                actFieldPoint.PlaniType = oldType;
                            }
                            else
                            {
                                actFieldPoint.AltiType = oldType;
                            }
                        }

                        // Rethrown so that SetFieldPointAsMoveablePoints can save and commit the
                        // points that succeeded before this one.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the coordinate measure. For exceptions see planimetry and altimetry documentation.
        /// </summary>
        /// <param name="cm">The coordinate measure, which will be filled.</param>
        /// <param name="existingPoint">The existing point, which the coordinate measure belongs to.</param>
        /// <param name="planimetry">If set to true, the planimetry part will be filled.</param>
        /// <param name="altimetry">if set to true, the altimetry part will be filled.</param>
        /// <param name="pointnumberColumnName">Name of the pointnumber column.</param>
        /// <param name="accuracyPositionColumnName">Name of the accuracy position column.</param>
        /// <param name="accuracyHeightColumnName">Name of the accuracy height column.</param>
        /// <param name="featureDocumentUnit">The feature document unit.</param>
        /// <param name="surveyDocumentUnit">The survey document unit.</param>
        internal static void FillCoordinateMeasure(
            ref SurveyMoveableFixpointMeasure cm,
            Feature existingPoint,
            bool planimetry,
            bool altimetry,
            string pointnumberColumnName,
            string accuracyPositionColumnName,
            string accuracyHeightColumnName,
            MeasuringUnit featureDocumentUnit,
            MeasuringUnit surveyDocumentUnit)
        {
            // The measure is filled in place: it is passed by ref, but only its properties are
            // assigned and the reference itself is never replaced.
            if (cm == null)
            {
                throw new ArgumentNullException(nameof(cm));
            }

            if (existingPoint == null)
            {
                throw new ArgumentNullException(nameof(existingPoint));
            }

            // conversion known? Not same units?
            bool convert = featureDocumentUnit != surveyDocumentUnit;

            // Read values from existing point and add to CM
            #region Planimetry

            if (planimetry)
            {
                // Units are compared once above; when the feature document and the survey document
                // use different length units, coordinates go through Conversion.FromUnitToUnit,
                // otherwise they are copied as they are. The geometry is cast to a point, so a
                // feature with other geometry throws InvalidCastException.
                Graphic.Point featurePoint =
                    (Graphic.Point)existingPoint.Geometry;

                if (convert)
                {
                    cm.E = Conversion.FromUnitToUnit(
                        featurePoint.X,
                        featureDocumentUnit,
                        surveyDocumentUnit);
                }
                else
                {
                    cm.E = featurePoint.X;
                }

                // Position accuracy is required. A missing attribute or a DB null throws, with the
                // point's number in the error.
                Attribute accuracyPositionAttribute =
                    existingPoint.Attributes[accuracyPositionColumnName];
                if (accuracyPositionAttribute == null
                    || accuracyPositionAttribute.IsDBNull)
                {
                    throw new FeaturePlaniAccuracyNullException(
                        existingPoint,
                        existingPoint.Attributes[pointnumberColumnName].
                        ValueString);
                }

                // The attribute's own unit wins when it is known; the document unit applies only
                // if the attribute unit is Unknown and the two document units differ. Example: a
                // value of 5 with unit Unknown and equal document units stays 5.
                double sE = accuracyPositionAttribute.ValueDouble;
                if (accuracyPositionAttribute.Unit.Unit
                    != MeasuringUnit.Unknown)
                {
                    sE = Conversion.FromUnitToUnit(
                        sE,
                        accuracyPositionAttribute.Unit.Unit,
                        surveyDocumentUnit);
                }
                else if (convert)
                {
                    sE = Conversion.FromUnitToUnit(
                        sE,
                        featureDocumentUnit,
                        surveyDocumentUnit);
                }

                // An accuracy at or below zero after conversion is handled like a missing one and
                // throws the same exception.
                if (sE <= 0d)
                {
                    throw new FeaturePlaniAccuracyNullException(
                        existingPoint,
                        existingPoint.Attributes[pointnumberColumnName].
                        ValueString);
                }

                cm.StdE = sE;

                if (convert)
                {
                    cm.N = Conversion.FromUnitToUnit(
                        featurePoint.Y,
                        featureDocumentUnit,
                        surveyDocumentUnit);
                }
                else
                {
                    cm.N = featurePoint.Y;
                }

                // The single position accuracy serves for both axes, so StdN always equals StdE.
                cm.StdN = cm.StdE;
            }

            #endregion

            #region Altimetry

            if (altimetry)
            {
                double height = Double.MinValue;

                // The height source depends on the dimension. A 3D class takes Z from the
                // geometry, where a Z of exactly 0 counts as no height; a 2D class takes a
                // non-null Z column if one exists.
                if (existingPoint.FeatureClass.Dimensions > 2)
                {
                    // 3D feature class means, that we must read the z-coordinate from the
                    // coordinate. Don't read it from the Z-Column, because this is not
                    // synchronized with the coordinate.
                    // We must read this, if we have a 3D feature class.
                    Graphic.Point point =
                        (Graphic.Point)existingPoint.Geometry;
                    if (point.Z != 0d)
                    {
                        height = point.Z;
                    }
                }
                else if (existingPoint.Attributes.Contains("Z") && existingPoint.Attributes["Z"].Value != DBNull.Value)
                {
                    // In 2D feature classes read the z-coordinate from the Z-Column of
                    // the feature class.
                    height = existingPoint.Attributes["Z"].ValueDouble;
                }

                // Set only the height, if the height is not MinValue.
                // (If the point is not 3D and does not have the Z-Column,
                // we don't have height measurements).
                if (height != Double.MinValue)
                {
                    if (convert)
                    {
                        cm.H = Conversion.FromUnitToUnit(
                             height,
                             featureDocumentUnit,
                             surveyDocumentUnit);
                    }
                    else
                    {
                        cm.H = height;
                    }

                    // H has already been assigned when this check runs. If the height accuracy is
                    // rejected, addCoordMeasures calls removeCoordMeasures for the point before
                    // rethrowing.
                    if (existingPoint.Attributes[accuracyHeightColumnName].IsDBNull)
                    {
                        throw new FeatureAltiAccuracyNullException(
                            existingPoint,
                            existingPoint.Attributes[pointnumberColumnName].
                            ValueString);
                    }

                    Attribute accuracyHeightAttribute =
                        existingPoint.Attributes[accuracyHeightColumnName];
                    if (accuracyHeightAttribute == null
                        || accuracyHeightAttribute.IsDBNull)
                    {
                        throw new FeatureAltiAccuracyNullException(
                            existingPoint,
                            existingPoint.Attributes[pointnumberColumnName].
                            ValueString);
                    }

                    // Units are resolved as for the position accuracy: the attribute's unit first,
                    // then the document unit when converting. A result at or below zero throws.
                    double sH = accuracyHeightAttribute.ValueDouble;
                    if (accuracyHeightAttribute.Unit.Unit
                        != MeasuringUnit.Unknown)
                    {
                        sH = Conversion.FromUnitToUnit(
                            sH,
                            accuracyHeightAttribute.Unit.Unit,
                            surveyDocumentUnit);
                    }
                    else if (convert)
                    {
                        sH = Conversion.FromUnitToUnit(
                            sH,
                            featureDocumentUnit,
                            surveyDocumentUnit);
                    }

                    if (sH <= 0d)
                    {
                        throw new FeatureAltiAccuracyNullException(
                            existingPoint,
                            existingPoint.Attributes[pointnumberColumnName].
                            ValueString);
                    }

                    cm.StdH = sH;
                }
                else
                {
                    // Reached when no height was found, that is a 2D feature with no Z column or a
                    // null Z, or a 3D feature whose Z is 0; the altimetric part then cannot be
                    // filled.
                    throw new FeatureHeightReliableNoHeightException(
                        existingPoint,
                        existingPoint.Attributes[pointnumberColumnName].
                        ValueString);
                }
            }

            #endregion
        }

        #endregion

        #endregion

        #region SetActiveStatusMeasurements

        /// <summary>
        /// Activates all detail point measurements for the given surveycalculation project.
        /// </summary>
        /// <param name="calcProjectFID">The calc project FID.</param>
        /// <param name="connection">The connection.</param>
        public static void SetActiveAllDetailPointMeasurements(
            long calcProjectFID, TBConnection connection)
        {
            // Detail points also trigger the control distance update inside
            // setActiveStatusMeasurements.
            setActiveStatusMeasurements(
                true, SurveyPointType.DetailPoint,
                calcProjectFID, connection);
        }

        /// <summary>
        /// Deactivates all detail point measurements for the given surveycalculation project.
        /// </summary>
        /// <param name="calcProjectFID">The calc project FID.</param>
        /// <param name="connection">The connection.</param>
        public static void SetInActiveAllDetailPointMeasurements(
            long calcProjectFID, TBConnection connection)
        {
            setActiveStatusMeasurements(
                false, SurveyPointType.DetailPoint,
                calcProjectFID, connection);
        }

        /// <summary>
        /// Sets the status of the active flag of all field point measurements for a given type.
        /// </summary>
        /// <param name="active">If set to true all measurements will be activated (otherwise deactivated).</param>
        /// <param name="pointType">Only field points with this type are affected.</param>
        /// <param name="calcProjectFID">The calc project FID.</param>
        /// <param name="connection">The TBSurveyUser instance you want to use to connect to the database.</param>
        private static void setActiveStatusMeasurements(
            bool active, SurveyPointType pointType,
            long calcProjectFID, TBConnection connection)
        {
            // Int64.MinValue is the marker for an unset FID and is rejected before any SQL is
            // built.
            if (calcProjectFID == Int64.MinValue)
            {
                throw new ArgumentNullException(
                    nameof(calcProjectFID), "CalculationProject FID is not acceptable.");
            }

            if (connection == null)
            {
                throw new ArgumentNullException(
                    nameof(connection), Properties.Resources.NullTBSurveyUserForConnecting);
            }

            try
            {
                // The subquery walks from field point to measure to measure element, keeps only
                // sessions of the project and elements that have an observation, and filters by
                // the field point's type id. Only the elements found this way get the new flag.
                string toggleActiveStatement =
                    "UPDATE TB_SUR_MEASURE_ELEMENT SET ACTIVE={0} WHERE FID IN (\r\n" +
                    "SELECT me.FID FROM\r\n" +
                    "TB_SUR_FIELD_POINT fpm,\r\n" +
                    "TB_SUR_MEASURE m,\r\n" +
                    "TB_SUR_MEASURE_ELEMENT me,\r\n" +
                    "TB_SUR_SESSION s\r\n" +
                    "WHERE\r\n" +
                    "fpm.FID = m.FID_FIELD_POINT AND\r\n" +
                    "m.FID = me.FID_MEASURE AND\r\n" +
                    "m.FID_SESSION = s.FID AND\r\n" +
                    "fpm.ID_TYPE = {1} AND\r\n" +
                    "me.OBSERVATION_MEAS IS NOT NULL AND\r\n" +
                    "s.FID_PROJECT = {2})";

                // Placeholders are filled in order: ACTIVE as 1 or 0, the point type as its
                // integer enum value, then the project FID. Example: active true and project 42
                // give ACTIVE=1 and s.FID_PROJECT = 42.
                toggleActiveStatement = string.Format(
                    toggleActiveStatement,
                    active ? "1" : "0",
                    (int)pointType,
                    calcProjectFID);

                // No transaction is opened here; the statement runs on the caller's connection as
                // it is.
                using (Command cmd = new Command(toggleActiveStatement, connection))
                {
                    cmd.ExecuteNonQuery();
                }

                // Controldistanzen müssen ebenfalls mitgesetzt werden
                if (pointType == SurveyPointType.DetailPoint)
                {
                    // This second update sets every control distance of the project, without the
                    // point type and observation filters of the first statement.
                    string toggleActiveStatementControlDistances =
                        "UPDATE TB_SUR_CONTROL_DISTANCE SET ACTIVE={0} WHERE FID_PROJECT={1}";

                    toggleActiveStatementControlDistances = string.Format(
                        toggleActiveStatementControlDistances,
                        active ? "1" : "0",
                        calcProjectFID);
                    using (
                        Command cmd =
                            new Command(toggleActiveStatementControlDistances, connection)
                        )
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                // SurveyExceptionUtil.IsNoCritical decides the outcome: exceptions it does not
                // classify as non-critical propagate unchanged, and the rest are wrapped together
                // with the active flag and the point type.
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw;
                }

                throw new SetActiveStatusMeasurementsException(ex, active, pointType);
            }
        }

        #endregion

        /// <summary>
        /// Calculates the standard deviation for a given distance.
        /// </summary>
        /// <param name="distance">The distance.</param>
        /// <param name="paramA">The param A.</param>
        /// <param name="paramB">The param B.</param>
        /// <param name="paramC">The param C.</param>
        /// <returns>The calculated standard deviation.</returns>
        internal static double CalculateDistanceStandardDeviation(
            double distance,
            double paramA,
            double paramB,
            double paramC)
        {
            // Double.MinValue stands for a missing value, so a missing distance yields a missing
            // result rather than a number.
            if (distance == Double.MinValue)
            {
                return Double.MinValue;
            }

            // The result is A + B·0.001·d + C·0.001·d², with each missing term dropped and missing
            // A treated as 0. Example: d=100, A=2, B=3, C missing gives 2 + 0.3 = 2.3; d=100, A
            // missing, B=0, C=1 gives 0.001·10000 = 10.
            double stdDistance = 0;
            if (paramA != Double.MinValue)
            {
                stdDistance = paramA;
            }
            else
            {
                stdDistance = 0d;
            }

            if (paramB != Double.MinValue && paramB != 0d)
            {
                stdDistance += paramB * 0.001 * distance;
            }

            if (paramC != Double.MinValue && paramC != 0d)
            {
                stdDistance += paramC * 0.001 * (distance * distance);
            }

            return stdDistance;
        }

        /// <summary>
        /// Adds a messages to the message collection of the given calculationproject.
        /// </summary>
        /// <param name="connection">
        /// The connection.
        /// If null or closed no message will be added.
        /// </param>
        /// <param name="surveyCalculationProject">
        /// The survey calculation project.
        /// If null no message will be added.
        /// </param>
        /// <param name="errorMessage">
        /// The error message.
        /// If empty no message will be added.
        /// </param>
        /// <param name="calculationStep">
        /// The calculation step.
        /// </param>
        internal static void AddErrorMessageToSurveyCalculationProject(TBConnection connection, SurveyCalculationProject surveyCalculationProject,
                                                                       string errorMessage,
                                                                       CalculationSteps calculationStep)
        {
            // Every condition has to hold or the call does nothing and raises no error. The
            // message is created on the connection and added to the project's collection, but
            // nothing is saved here.
            if (connection != null && connection.IsOpen && surveyCalculationProject != null && !string.IsNullOrEmpty(errorMessage))
            {
                SurveyMessage surveyMsg = SurveyMessage.Create(connection);
                surveyMsg.Message = errorMessage;
                surveyMsg.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
                surveyMsg.CalculationStep = calculationStep;
                surveyCalculationProject.Messages.Add(surveyMsg);
            }
        }

        /// <summary>
        /// Returns a valid survey document placeholder. If value is <c>null</c> or string.Empty, <c>null</c> will be returned.
        /// </summary>
        /// <param name="value">The SurveyDocumentPlaceholder.</param>
        /// <returns>A valid SurveyDocumentPlaceholder.</returns>
        internal static string ValidateDocPlaceholder(string value)
        {
            // Null or empty input returns null. A whitespace-only string passes this check and
            // becomes "{}" once it has been trimmed.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // The value is uppercased and trimmed before any brace is added. Examples: " doc1 "
            // becomes "{DOC1}", "{abc" becomes "{ABC}", and "{X}" stays unchanged.
            value = value.ToUpperInvariant().Trim();

            if (!value.StartsWith("{", StringComparison.Ordinal))
            {
                value = "{" + value;
            }

            if (!value.EndsWith("}", StringComparison.Ordinal))
            {
                value = value + "}";
            }

            return value;
        }
    }

    /// <summary>
    /// Thrown if the list of field points contains points with unexpexted type.
    /// </summary>
    public class UnexpectedFieldPointTypeListException : Exceptions.SurveyException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnexpectedFieldPointTypeListException" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="toNewPoints">if set to <c>true</c> [to new points].</param>
        /// <param name="toMoveablePoints">if set to <c>true</c> [to moveable points].</param>
        /// <param name="toFixPoints">if set to <c>true</c> [to fix points].</param>
        public UnexpectedFieldPointTypeListException(
            SurveyFieldPointsTypeList type,
            bool toNewPoints, bool toMoveablePoints, bool toFixPoints)
            : base(
            Autodesk.Map.IM.Modules.Survey.API.Properties.
            Resources.UnexpectedPointTypeToSet,
            new string[]
            {
                type.ToString(),
                toNewPoints ? "new" : (toFixPoints ? "fix" : "moveable")
            })
        {
        }
    }
}
