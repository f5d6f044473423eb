/*
 * Joins several selected line features into one and stores the result through the document's
 * connection. PerformJoinLine first requires the CoGo data model, then lets the user pick a target
 * feature and the features to join, using a 2D or 3D selection depending on the connection's
 * default dimension. The join runs inside a draw burst, a topology burst on the target's feature
 * class and a transaction. Features of utility line classes are joined through the utility line
 * API, and other features through a new feature of the target's class. Exceptions that the
 * connection marks as abort actions are reported as map messages, and all others are rethrown.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Utilities.App;
using System;
using System.Collections.Generic;
using System.Linq;
using IMException = Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// Provides ability to create new join lines.
    /// </summary>
    public partial class JoinLineFeatures
    {
        /// <summary>
        /// Document whose connection, application object and map operations are used for the whole
        /// join; it is set only by the constructor.
        /// </summary>
        private Document _doc;

        /// <summary>
        /// Initializes a new instance of <see cref="JoinLineFeatures"/> class.
        /// </summary>
        /// <param name="document">The current <see cref="Document"/> object.</param>
        public JoinLineFeatures(Document document)
        {
            _doc = document;
        }

        /// <summary>
        /// Performs Join Line operation
        /// </summary>
        public void PerformJoinLine()
        {
            using (var mapOps = new MapOperations(_doc))
            {
                // The boolean passed in is forwarded to the check; when it reports false, the
                // method stops before any selection takes place.
                if (!mapOps.EnsureCoGoDataModel(true))
                {
                    return;
                }

                // Define the objects we need for the join feature
                Feature targetFeature = null;
                FeatureList joinFeatures = new FeatureList();

                // Get the feature and select the joining points
                LineString joinedLine = null;
                // Every default dimension other than 3, including 2, uses the 2D selection path;
                // both helpers fill the target feature and join list through their ref parameters.
                if (_doc.Connection.DefaultDimension != 3)
                {
                    joinedLine = Select2DFeature(mapOps, ref targetFeature, ref joinFeatures);
                }
                else
                {
                    joinedLine = Select3DFeature(mapOps, ref targetFeature, ref joinFeatures);
                }

                // A null line means no usable joined geometry came back from the selection, so
                // nothing is created and no burst or transaction is opened.
                if (joinedLine == null)
                {
                    return;
                }

                try
                {
                    using (mapOps.MapLogic.InitiateDrawBurst())
                    {
                        using (_doc.Connection.StartTopologyBurst(targetFeature.FeatureClass))
                        {
                            // Create a feature and store the new joined line feature in it
                            using (Transaction transaction = _doc.Connection.BeginTransaction())
                            {
                                var utilityFeautreClass = Autodesk.Map.IM.Utilities.UtilityFeatureClassFactory.GetInstance(targetFeature);
                                // The generic path is taken when no utility class is found for the
                                // target or when that class's geometry type is not LineString.
                                if (utilityFeautreClass == null || utilityFeautreClass.GeometryType != FeatureClassType.LineString)
                                {
                                    // The new feature is created from the target and given the
                                    // joined geometry before JoinFeatures runs on the join list.
                                    Feature newFeature = targetFeature.FeatureClass.CreateFeature(targetFeature);
                                    newFeature.Geometry = joinedLine;

                                    // A false result shows an error, rolls the transaction back
                                    // and returns, so the selection is kept on the map.
                                    if (!newFeature.FeatureClass.JoinFeatures(joinFeatures, ref newFeature, false, false))
                                    {
                                        _doc.ApplicationObject.ShowErrorMessage(null, Construct.Properties.Resources.TitleJoinLines, Construct.Properties.Resources.FailedToJoinLines);
                                        transaction.Rollback();
                                        return;
                                    }
                                }
                                else
                                {
                                    var targetUtilityFeature = (Autodesk.Map.IM.Utilities.UtilityLine)(object)utilityFeautreClass.GetUtilityFeature(targetFeature);
                                    var joinUtilityFeatures = new List<Autodesk.Map.IM.Utilities.UtilityLine>(joinFeatures.Count);

                                    foreach (Feature feature in joinFeatures)
                                    {
                                        var joinTargetFeature = (Autodesk.Map.IM.Utilities.UtilityLine)(object)utilityFeautreClass.GetUtilityFeature(feature);
                                        // The target itself is left out so it is not passed to its
                                        // own Join call.
                                        if (!joinTargetFeature.Equals(targetUtilityFeature))
                                        {
                                            joinUtilityFeatures.Add(joinTargetFeature);
                                        }
                                    }

                                    string errMsg;
                                    // The first out value of Join is discarded; only the success
                                    // flag and the error message are used.
                                    if (!targetUtilityFeature.Join(out _, out errMsg, joinUtilityFeatures.ToArray()))
                                    {
                                        _doc.ApplicationObject.ShowErrorMessage(null, Construct.Properties.Resources.TitleJoinLines, Construct.Properties.Resources.FailedToJoinLines);
                                        transaction.Rollback();
                                        return;
                                    }

                                    // Join can succeed yet still return a message; that message is
                                    // thrown as a cancellation, so Commit and the selection
                                    // clearing are skipped and the catch below handles it.
                                    if (!string.IsNullOrEmpty(errMsg))
                                        throw new IMException.OperationCanceledException(errMsg);
                                }

                                // The selection is cleared only after a commit, once the bursts
                                // have closed.
                                transaction.Commit();
                            }
                        }

                        // Remove all the selection features
                        mapOps.RemoveAllFeatures();
                    }
                }
                catch (System.Exception e)
                {
                    var exception = e.CanHandleException(_doc.Connection);
                    // If the handled response does not include AbortAction, the original exception
                    // is rethrown with its stack intact.
                    if (exception.Response.Test(IMException.Response.AbortAction) == false)
                    {
                        throw;
                    }

                    var msg = exception.GetMessageFor(IMException.Response.AbortAction);
                    // An aborted action with an empty message ends quietly, with nothing written.
                    if (string.IsNullOrEmpty(msg) == false)
                    {
                        mapOps.MapLogic.WriteMessage(msg);
                    }
                }
            }
        }
    }
}
