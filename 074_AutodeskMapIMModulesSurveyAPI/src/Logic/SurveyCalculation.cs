/*
 * Runs each stage of a survey calculation project inside its own database transaction on the
 * connection of the project's feature class, and records the reached stage in the project's
 * CurrentCalculationStep. Most stages first check that the stored step is at least a prerequisite
 * step, comparing CalculationSteps values by their numeric order, and advance the step only after
 * the work has been saved. A SurveyDataException is stored as an error entry on the project, the
 * step is set back to a prerequisite and the transaction is committed before the exception is
 * rethrown. A thread abort rolls back and reloads the project, and any other exception rolls back
 * and rethrows. The three point searches delegate to one shared SurveySearches instance, while the
 * two coordinate stages load a ProProject through PointCalculationData and write its results back.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.PointCalculation;
using Autodesk.Map.IM.Modules.Survey.PointCalculation.Exceptions;
using Autodesk.Map.IM.Tools.Localization;
using log4net;
using SurveyPointCalculation = Autodesk.Map.IM.Modules.Survey.API.PointCalculation;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    /// <summary>
    /// Survey Calculation
    /// </summary>
    public class SurveyCalculation
    {
        #region Fields

        /// <summary>
        /// The project whose step, flags, reset methods and Save every stage drives; its
        /// FeatureClass also supplies the connection used for all transactions.
        /// </summary>
        private SurveyCalculationProject surveyCalcProject;
        /// <summary>
        /// Taken from the project's feature class, so transactions, error entries and result writes
        /// all run on the same connection as the project's own saves.
        /// </summary>
        private TBConnection connection;
        /// <summary>
        /// Created once in the constructor with the same connection, documents and project;
        /// FindConnectingPoints, FindIdenticalPoints and FindExistingPoints delegate to it.
        /// </summary>
        private SurveySearches pointSearches;
        /// <summary>
        /// Handed to SurveySearches and to PointCalculationData.LoadProject for both the
        /// approximation and the compensation load.
        /// </summary>
        private Documents documents;

        #endregion Fields
        #region Constructors

        /// <summary>
        /// Both arguments are required; a null one throws ArgumentNullException before any field is
        /// assigned.
        /// </summary>
        public SurveyCalculation(SurveyCalculationProject project, Documents documents)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project", Resources.NullSurveyCalculationProject);
            }
            if (documents == null)
            {
                throw new ArgumentNullException("documents");
            }

            surveyCalcProject = project;
            connection = surveyCalcProject.FeatureClass.Connection;
            this.documents = documents;
            // Must come after connection and documents are assigned, because SurveySearches
            // receives both of them.
            pointSearches = new SurveySearches(connection, this.documents, surveyCalcProject);
        }

        #endregion Constructors
        #region BasicMethods

        public void FindConnectingPoints(out int totalConnectedPoints, out ICollection<SurveyConnectingPointMeta> notConnectedPoints)
        {
            Transaction currTransaction = null;
            try
            {
                // Begun inside the try, so if BeginTransaction itself throws, currTransaction
                // stays null and the rollback, commit and dispose calls below are skipped by their
                // null checks.
                currTransaction = connection.BeginTransaction();

                // This stage has no step precondition. The reset and the search both write inside
                // this transaction, so a rollback in the abort or generic handlers discards them
                // together.
                surveyCalcProject.ResetBeforeConnectingPointSearch();
                List<SurveyConnectingPointMeta> connectingPointList;
                // totalConnectedPoints is filled directly by the search; the list is only handed
                // to the caller after the commit succeeds.
                pointSearches.FindConnectingPoints(out totalConnectedPoints, out connectingPointList);

                // The step is advanced only once the search has returned, and Save puts it in the
                // same transaction, so the commit stores the search results and the new step
                // together.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.SearchConnectingPoints;
                surveyCalcProject.Save();

                currTransaction.Commit();

                // set connecting point list to save return value
                notConnectedPoints = connectingPointList;
            }
            catch (System.Threading.ThreadAbortException)
            {
                // The rollback sits in its own try that swallows errors, so a failing rollback
                // cannot replace the abort; Reload then brings the in-memory project back in line
                // with the stored data.
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }

                //Reload the survey calculation
                surveyCalcProject.Reload();

                throw;
            }
            catch (SurveyDataException err)
            {
                // Unlike other failures, a data error is committed rather than rolled back, so
                // anything this transaction wrote before the exception is committed together with
                // the step reset to None and the error entry.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.None;

                // add error log entry
                try
                {
                    // A failure to add the error entry is ignored, so it cannot stop the step
                    // reset from being saved.
                    SurveyLogic.AddErrorMessageToSurveyCalculationProject(connection, surveyCalcProject, err.Message, CalculationSteps.SearchConnectingPoints);
                }
                catch
                { /* do nothing */ }

                try
                {
                    // If saving or committing fails, that failure is only logged; the original
                    // SurveyDataException is still rethrown and the uncommitted transaction is
                    // disposed in finally.
                    surveyCalcProject.Save();
                    if (currTransaction != null)
                    { currTransaction.Commit(); }
                }
                catch (Exception ex)
                {
                    ILog log = LogManager.GetLogger(typeof(SurveyCalculation));
                    log.Error(
                        string.Format(Resources.LogSaveCalculationProjectAfterFindConnectingPointsFailed, surveyCalcProject.Name, surveyCalcProject.FID), ex);
                }
                throw;
            }
            catch
            {
                // Any other exception rolls the transaction back, ignoring rollback errors, and
                // rethrows unchanged without reloading the project.
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }

                throw;
            }
            finally
            {
                if (currTransaction != null)
                {
                    // Runs on every path, after a commit, a rollback or neither.
                    currTransaction.Dispose();
                }
            }
        }

        public void FindIdenticalPoints(FieldCodeDiffersHandler handler, AddCriticalPointPairHandler addCriticalPointPairHandler)
        {
            // Requires the approximation stage to have run; for example, with the step still at
            // SearchConnectingPoints an UnexpectedException is thrown before any transaction is
            // begun.
            if (surveyCalcProject.CurrentCalculationStep < CalculationSteps.ApproximateCoordinates)
            {
                throw new UnexpectedException(
                    string.Format(Resources.ExceptionMsgCanNotRunCalculationStep, EnumLocalize.GetEnumDescription(CalculationSteps.SearchIdenticalPoints),
                        EnumLocalize.GetEnumDescription(CalculationSteps.ApproximateCoordinates)));
            }

            Transaction currTransaction = null;
            try
            {
                currTransaction = connection.BeginTransaction();

                // The reset is saved before the search and the new step after it; both saves share
                // this transaction, so a rollback undoes both.
                surveyCalcProject.ResetBeforeIdenticalPointSearch();
                surveyCalcProject.Save();

                // Both handlers are passed straight to the search.
                pointSearches.FindIdenticalPoints(handler, addCriticalPointPairHandler);

                surveyCalcProject.CurrentCalculationStep = CalculationSteps.SearchIdenticalPoints;
                surveyCalcProject.Save();

                currTransaction.Commit();
            }
            catch (FindIdenticalPointsAbortException)
            {
                // An abort of the identical point search is handled like a thread abort: rolled
                // back and reloaded, with no error entry written.
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }

                //Reload calculation
                surveyCalcProject.Reload();

                throw;
            }
            catch (System.Threading.ThreadAbortException)
            {
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }

                //Reload calculation
                surveyCalcProject.Reload();

                throw;
            }
            catch (SurveyDataException err)
            {
                // Falls back to the prerequisite step, which still satisfies this method's
                // precondition, so the search can be retried without repeating earlier stages.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.ApproximateCoordinates;

                // add error log entry
                try
                {
                    // The entry is tagged with the failed stage, SearchIdenticalPoints, not with
                    // the step the project falls back to.
                    SurveyLogic.AddErrorMessageToSurveyCalculationProject(connection, surveyCalcProject, err.Message, CalculationSteps.SearchIdenticalPoints);
                }
                catch
                { /* do nothing */ }
                try
                {
                    surveyCalcProject.Save();
                    if (currTransaction != null)
                    { currTransaction.Commit(); }
                }
                catch (Exception ex)
                {
                    ILog log = LogManager.GetLogger(typeof(SurveyCalculation));
                    log.Error(
                        string.Format(Resources.LogSaveCalculationProjectAfterFindIdenticalPointsFailed, surveyCalcProject.Name, surveyCalcProject.FID), ex);
                }
                // Rethrown after the commit attempt, so the caller still sees the data error even
                // though the fallback step was stored.
                throw;
            }
            catch
            {
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }
                throw;
            }
            finally
            {
                if (currTransaction != null)
                {
                    currTransaction.Dispose();
                }
            }
        }

        public void FindExistingPoints(AddCriticalPointPairHandler addCriticalPointPairHandler)
        {
            // Requires the identical point search; with the step at ApproximateCoordinates an
            // UnexpectedException is thrown and nothing is written.
            if (surveyCalcProject.CurrentCalculationStep < CalculationSteps.SearchIdenticalPoints)
            {
                throw new UnexpectedException(
                    string.Format(Resources.ExceptionMsgCanNotRunCalculationStep, EnumLocalize.GetEnumDescription(CalculationSteps.SearchExistingPoints),
                        EnumLocalize.GetEnumDescription(CalculationSteps.SearchIdenticalPoints)));
            }

            Transaction currTransaction = null;
            try
            {
                currTransaction = connection.BeginTransaction();

                // As in the identical point search, the reset is saved before searching so both
                // saves belong to one transaction.
                surveyCalcProject.ResetBeforeExistingPointSearch();
                surveyCalcProject.Save();

                // Only the critical point pair handler is passed on; no field code handler is used
                // here.
                pointSearches.FindExistingPoints(addCriticalPointPairHandler);

                surveyCalcProject.CurrentCalculationStep = CalculationSteps.SearchExistingPoints;
                surveyCalcProject.Save();

                currTransaction.Commit();
            }
            catch (System.Threading.ThreadAbortException)
            {
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }

                //Reload calculation
                surveyCalcProject.Reload();

                throw;
            }
            catch (SurveyDataException err)
            {
                // Falls back to SearchIdenticalPoints, the prerequisite of this stage.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.SearchIdenticalPoints;

                try
                {
                    SurveyLogic.AddErrorMessageToSurveyCalculationProject(connection, surveyCalcProject, err.Message, CalculationSteps.SearchExistingPoints);
                }
                catch
                { /* do nothing */ }
                try
                {
                    surveyCalcProject.Save();
                    if (currTransaction != null)
                    { currTransaction.Commit(); }
                }
                catch (Exception ex)
                {
                    ILog log = LogManager.GetLogger(typeof(SurveyCalculation));
                    log.Error(
                        string.Format(Resources.LogSaveCalculationProjectAfterFindExistingPointsFailed, surveyCalcProject.Name, surveyCalcProject.FID), ex);
                }
                // The data error reaches the caller after the fallback step and error entry have
                // been committed.
                throw;
            }
            catch
            {
                // Any exception not caught above rolls back and rethrows without reloading the
                // project.
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }
                throw;
            }
            finally
            {
                if (currTransaction != null)
                {
                    currTransaction.Dispose();
                }
            }
        }

        public void CalculateApproximate()
        {
            // Requires the connecting point search; a project whose step is None cannot be
            // approximated.
            if (surveyCalcProject.CurrentCalculationStep < CalculationSteps.SearchConnectingPoints)
            {
                throw new UnexpectedException(
                    string.Format(Resources.ExceptionMsgCanNotRunCalculationStep, EnumLocalize.GetEnumDescription(CalculationSteps.ApproximateCoordinates),
                        EnumLocalize.GetEnumDescription(CalculationSteps.SearchConnectingPoints)));
            }

            // Declared outside the try so the PointCalculateDataException handler can tell whether
            // the project was loaded and read its messages.
            ProProject calculationProject = null;
            Transaction currTransaction = null;
            try
            {
                currTransaction = connection.BeginTransaction();

                // Reset runs before loading so the load sees the project in its reset state within
                // this transaction.
                surveyCalcProject.ResetBeforeApproximation();
                // Loaded in Approximation mode; the load and ValidateStrict below can throw before
                // any approximation runs, in which case calculationProject may still be null or
                // already loaded.
                calculationProject = SurveyPointCalculation.PointCalculationData.LoadProject(connection, surveyCalcProject, SurveyPointCalculation.PointCalculationData.Calculation.Approximation, documents);

                //Throws an exception if project is not valid, for example one or more critical points are not defined
                calculationProject.ValidateStrict();

                // When both flags are set, positions are approximated first and heights second on
                // the same loaded project; when neither is set, only messages are read and the
                // step is advanced.
                if (surveyCalcProject.CalculatePlanimetry)
                {
                    // ReduceDistances equal to true selects the map variant; any other value
                    // selects the plane variant.
                    Determinations det;
                    //Determine the way the algorithm calculates the initial point coords.
                    if (surveyCalcProject.ReduceDistances == true)
                    {
                        det = Determinations.ApproximatePositionsMap;
                    }
                    else
                    {
                        det = Determinations.ApproximatePositionsPlane;
                    }

                    calculationProject.Approximate(det);

                    // The final true marks these as planimetry results; the heights branch below
                    // passes false.
                    SurveyPointCalculation.PointCalculationData.GetProjectApproximationResults(connection, calculationProject, surveyCalcProject, true);
                }
                if (surveyCalcProject.CalculateHeights)
                {
                    Determinations det;
                    //Determine the way the algorithm calculates the initial point coords.
                    if (surveyCalcProject.ReduceDistances == true)
                    {
                        det = Determinations.ApproximateHeightsMap;
                    }
                    else
                    {
                        // Plane variant for heights, chosen whenever ReduceDistances is not true.
                        det = Determinations.ApproximateHeightsPlane;
                    }
                    
                    calculationProject.Approximate(det);

                    // Writes the height approximation results back, flagged with false.
                    SurveyPointCalculation.PointCalculationData.GetProjectApproximationResults(connection, calculationProject, surveyCalcProject, false);
                }

                // Messages are copied once, after all enabled approximations have run.
                SurveyPointCalculation.PointCalculationData.GetProjectMessages(connection, calculationProject, surveyCalcProject, CalculationSteps.ApproximateCoordinates);

                // The step is only advanced after results and messages are written, and the commit
                // stores them together.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.ApproximateCoordinates;
                surveyCalcProject.Save();

                currTransaction.Commit();
            }
            catch (PointCalculateDataException err)
            {
                // add error log entry
                try
                {
                    // Messages produced by the calculation are stored before the error entry when
                    // the project got far enough to be loaded; any failure here is swallowed.
                    if (calculationProject != null)
                    {
                        SurveyPointCalculation.PointCalculationData.GetProjectMessages(connection, calculationProject, surveyCalcProject, CalculationSteps.ApproximateCoordinates);
                    }
                    SurveyLogic.AddErrorMessageToSurveyCalculationProject(connection, surveyCalcProject, err.Message, CalculationSteps.ApproximateCoordinates);
                }
                catch
                { /* do nothing */ }

                // Falls back to SearchConnectingPoints, which still allows this stage to be rerun.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.SearchConnectingPoints;

                try
                {
                    // The fallback step and the stored messages are committed; a failure here is
                    // only logged.
                    surveyCalcProject.Save();
                    if (currTransaction != null)
                    { currTransaction.Commit(); }
                }
                catch (Exception ex)
                {
                    ILog log = LogManager.GetLogger(typeof(SurveyCalculation));
                    log.Error(
                        string.Format(Resources.LogSaveCalculationProjectAfterApproximateCalculateFailed, surveyCalcProject.Name, surveyCalcProject.FID), ex);
                }

                // The calculation error is wrapped in PointCalculationException with the original
                // as inner exception, unlike data errors, which are rethrown as they are.
                throw new PointCalculationException(Resources.ExceptionMsgCalculateApproximateCoordinatesFailed, err);
            }
            catch (System.Threading.ThreadAbortException)
            {
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }

                //Reload calculation
                surveyCalcProject.Reload();

                throw;
            }
            catch (SurveyDataException err)
            {
                // Same fallback step as a calculation error, but the exception is rethrown
                // unwrapped.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.SearchConnectingPoints;
                // add error log entry
                try
                {
                    SurveyLogic.AddErrorMessageToSurveyCalculationProject(connection, surveyCalcProject, err.Message, CalculationSteps.ApproximateCoordinates);
                }
                catch
                { /* do nothing */ }

                try
                {
                    surveyCalcProject.Save();
                    if (currTransaction != null)
                    { currTransaction.Commit(); }
                }
                catch (Exception ex)
                {
                    ILog log = LogManager.GetLogger(typeof(SurveyCalculation));
                    log.Error(
                        string.Format(Resources.LogSaveCalculationProjectAfterApproximateCalculateFailed, surveyCalcProject.Name, surveyCalcProject.FID), ex);
                }
                throw;
            }
            catch
            {
                // Rolls back without reloading, so the in-memory project may still hold changes
                // made before the failure.
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }
                throw;
            }
            finally
            {
                if (currTransaction != null)
                {
                    currTransaction.Dispose();
                }
            }
        }

        public void CalculateCompensation()
        {
            // Needs only the identical point search, so it can run whether or not the existing
            // point search has been done.
            if (surveyCalcProject.CurrentCalculationStep < CalculationSteps.SearchIdenticalPoints)
            {
                throw new UnexpectedException(
                    string.Format(Resources.ExceptionMsgCanNotRunCalculationStep, EnumLocalize.GetEnumDescription(CalculationSteps.CalculateProject),
                        EnumLocalize.GetEnumDescription(CalculationSteps.SearchIdenticalPoints)));
            }

            ProProject calculationProject = null;
            Transaction currTransaction = null;
            try
            {
                currTransaction = connection.BeginTransaction();

                // Reset and load in Compensation mode happen inside the transaction, before
                // validation.
                surveyCalcProject.ResetBeforeCompensation();
                calculationProject = SurveyPointCalculation.PointCalculationData.LoadProject(connection, surveyCalcProject, SurveyPointCalculation.PointCalculationData.Calculation.Compensation, documents);

                //Throws an exception if project is not valid, for example one or more critical points are not defined
                calculationProject.ValidateStrict();

                // For each enabled dimension an approximation runs first and then the compensation
                // of the same dimension, positions before heights.
                if (surveyCalcProject.CalculatePlanimetry)
                {
                    Determinations det;
                    //Determine the way the algorithm calculates the initial point coords.
                    if (surveyCalcProject.ReduceDistances == true)
                    {
                        // Map variant when ReduceDistances is true, as in CalculateApproximate.
                        det = Determinations.ApproximatePositionsMap;
                    }
                    else
                    {
                        det = Determinations.ApproximatePositionsPlane;
                    }

                    calculationProject.Approximate(det);

                    // true compensates planimetry; the heights branch passes false.
                    ResCompensation res = calculationProject.Compensate(true);

                    // Each dimension's compensation result is written as soon as it is computed.
                    SurveyPointCalculation.PointCalculationData.GetProjectCompensationResults(connection, res, surveyCalcProject);

                    // Unlike CalculateApproximate, messages are read after each dimension, so with
                    // both flags set they are read twice.
                    SurveyPointCalculation.PointCalculationData.GetProjectMessages(connection, calculationProject, surveyCalcProject, CalculationSteps.CalculateProject);
                }
                if (surveyCalcProject.CalculateHeights)
                {
                    Determinations det;
                    //Determine the way the algorithm calculates the initial point coords.
                    if (surveyCalcProject.ReduceDistances == true)
                    {
                        det = Determinations.ApproximateHeightsMap;
                    }
                    else
                    {
                        det = Determinations.ApproximateHeightsPlane;
                    }

                    calculationProject.Approximate(det);

                    // Compensates heights on the project just approximated for heights.
                    ResCompensation res = calculationProject.Compensate(false);

                    SurveyPointCalculation.PointCalculationData.GetProjectCompensationResults(connection, res, surveyCalcProject);

                    SurveyPointCalculation.PointCalculationData.GetProjectMessages(connection, calculationProject, surveyCalcProject, CalculationSteps.CalculateProject);
                }

                // Reached only when every enabled dimension finished, so a failure in the heights
                // part leaves the step unadvanced.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.CalculateProject;
                surveyCalcProject.Save();

                currTransaction.Commit();
            }
            catch (PointCalculateDataException err)
            {
                // add error log entry
                try
                {
                    // Messages are harvested only if loading succeeded; failures while recording
                    // are swallowed.
                    if (calculationProject != null)
                    {
                        SurveyPointCalculation.PointCalculationData.GetProjectMessages(connection, calculationProject, surveyCalcProject, CalculationSteps.CalculateProject);
                    }
                    SurveyLogic.AddErrorMessageToSurveyCalculationProject(connection, surveyCalcProject, err.Message, CalculationSteps.CalculateProject);
                }
                catch
                { /* do nothing */ }

                // Falls back to SearchIdenticalPoints, the prerequisite checked at the start.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.SearchIdenticalPoints;

                try
                {
                    surveyCalcProject.Save();
                    if (currTransaction != null)
                    {
                        currTransaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    ILog log = LogManager.GetLogger(typeof(SurveyCalculation));
                    log.Error(
                        string.Format(Resources.LogSaveCalculationProjectAfterCalculateCompensationFailed, surveyCalcProject.Name,
                            surveyCalcProject.FID), ex);
                }

                // Wraps the calculation error with the original as inner exception after the
                // fallback was committed.
                throw new PointCalculationException(Resources.ExceptionMsgCalculateCoordinatesFailed, err);
            }
            catch (System.Threading.ThreadAbortException)
            {
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }

                //Reload calculation
                surveyCalcProject.Reload();

                throw;
            }
            catch (SurveyDataException err)
            {
                // A data error uses the same fallback step but is rethrown unwrapped.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.SearchIdenticalPoints;

                // add error log entry
                try
                {
                    SurveyLogic.AddErrorMessageToSurveyCalculationProject(connection, surveyCalcProject, err.Message, CalculationSteps.CalculateProject);
                }
                catch
                { /* do nothing */ }

                try
                {
                    surveyCalcProject.Save();
                    if (currTransaction != null)
                    {
                        currTransaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    ILog log = LogManager.GetLogger(typeof(SurveyCalculation));
                    log.Error(
                        string.Format(Resources.LogSaveCalculationProjectAfterCalculateCompensationFailed, surveyCalcProject.Name,
                            surveyCalcProject.FID), ex);
                }
                throw;
            }
            catch
            {
                // Rollback errors are ignored so the original exception is the one rethrown.
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }
                throw;
            }
            finally
            {
                if (currTransaction != null)
                {
                    currTransaction.Dispose();
                }
            }
        }

        /// Build the netplan
        public void BuildNetPlan(Autodesk.Map.IM.Data.Util.IStatusDisplay progressForm)
        {
            // Builds the net plan with no step precondition: accuracy ellipses, reliability
            // rectangles and then the plan itself, all in one transaction, and advances the step
            // to BuildNetplan on success.
            Transaction currTransaction = null;
            try
            {
                currTransaction = connection.BeginTransaction();

                // The ellipse and rectangle builders receive only the project FID and connection;
                // only Build gets the project object and the progress display.
                SurveyNetPlan.BuildAccuracyEllipses(surveyCalcProject.FID, connection);
                SurveyNetPlan.BuildReliabilityRectangles(surveyCalcProject.FID, connection);
                SurveyNetPlan.Build(surveyCalcProject, connection, progressForm);

                surveyCalcProject.CurrentCalculationStep = CalculationSteps.BuildNetplan;
                surveyCalcProject.Save();

                currTransaction.Commit();
            }
            catch (System.Threading.ThreadAbortException)
            {
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }

                //Reload calculation
                surveyCalcProject.Reload();

                throw;
            }
            catch (SurveyDataException err)
            {
                // On a data error the step is set to CalculateProject whatever its value was
                // before this call.
                surveyCalcProject.CurrentCalculationStep = CalculationSteps.CalculateProject;

                // add error log entry
                try
                {
                    // The entry is tagged BuildNetplan, the stage that failed.
                    SurveyLogic.AddErrorMessageToSurveyCalculationProject(connection, surveyCalcProject, err.Message, CalculationSteps.BuildNetplan);
                }
                catch
                { /* do nothing */ }

                try
                {
                    // A save or commit failure here is logged and the original data error is still
                    // rethrown.
                    surveyCalcProject.Save();
                    if (currTransaction != null)
                    { 
                        currTransaction.Commit(); 
                    }
                }
                catch (Exception ex)
                {
                    ILog log = LogManager.GetLogger(typeof(SurveyCalculation));
                    log.Error(
                        string.Format(Resources.LogSaveCalculationProjectAfterBuildNetplanFailed, surveyCalcProject.Name, surveyCalcProject.FID), ex);
                }

                throw;
            }
            catch
            {
                // Other failures roll back everything built so far and rethrow.
                if (currTransaction != null)
                { try { currTransaction.Rollback(); } catch { } }

                throw;
            }
            finally
            {
                if (currTransaction != null)
                {
                    currTransaction.Dispose();
                }
            }
        }
        #endregion Basic Methods
    }
}
