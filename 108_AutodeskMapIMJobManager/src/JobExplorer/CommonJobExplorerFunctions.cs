/*
 * Locks a selection of features for a job and checks in advance whether a feature class can be
 * locked at all. Attribute-table and geometry features are first widened to their paired utility
 * features and grouped by feature class. Each class is then checked for job eligibility and
 * existing locks, the surviving features are regrouped by job topic, and each topic locks its own
 * features. When some checks fail but lockable features remain, the user is asked first: desktop
 * uses a modal dialog, while the web form returns at once and the locking finishes in a static
 * handler that reads the grouped features back from the form's Tag.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.JobExplorer.Desktop;
using Autodesk.Map.IM.JobManager.Properties;
using Autodesk.Map.IM.Utilities;
using Web = Autodesk.Map.IM.JobManager.JobExplorer.Web;

namespace Autodesk.Map.IM.JobManager.JobExplorer;

#nullable enable
internal class CommonJobExplorerFunctions
{
    /// <summary>
    /// Supplies the connection for the privilege check, the owner of the web confirmation forms and
    /// the web message box.
    /// </summary>
    private readonly Document document;

    internal CommonJobExplorerFunctions(Document document)
    {
        this.document = document;
    }

    /// <summary>
    /// Classes that fail a check are left out and produce a message. Classes whose features are
    /// only partly locked by other jobs still lock their remaining features, so one call can both
    /// report problems and lock.
    /// </summary>
    internal void LockFeatures(Job job, ICollection<Feature> features)
    {
        // nur diejenigen featureclasses mit features sind von interesse
        // checken, ob alle featureclasses editierbar und für den job zugelassen sind
        // checken, ob die featureclasses orig-DB-FCs sind
        // evtl UFAttrtbl -> UFGeom.
        // weiterreichen an JobTopic
        var fcToTopicDic = new HashMap<FeatureClass, JobTopic>();
        // Lookup from feature class to a topic of the job that lists it. It is used later to find
        // the topic that performs the lock, and a class missing from it is reported as not in the
        // job.
        foreach (var topic in job.JobTopics)
        {
            foreach (var fc in topic.FeatureClasses)
            {
                fcToTopicDic.Put(fc, topic);
            }
        }

        // featureclasses der features durchsuchen
        var fcToFeatDic = new MultiHashMap<FeatureClass, Feature, List<Feature>>(ContainerManipulators.ListManipulator<Feature>.Instance);
        // Groups the requested features by their own feature class, so the conversion and the
        // checks below work once per class.
        foreach (var feature in features)
        {
            fcToFeatDic.AddValue(feature.FeatureClass, feature);
        }

        // #################### UFAttr-Features zu UFGeom wandeln ####################

        var keys = new List<FeatureClass>(fcToFeatDic.Keys);
        // Collects utility features built from both attribute and geometry features, so that the
        // other half of each pair can be added to the lock set.
        var uFGeomList = new List<UtilityFeature>();
        foreach (var featureClass in keys)
        {
            if (fcToFeatDic.TryGetValue(featureClass, out var featList))
            {
                // An attribute table maps to a single utility class, so all its features convert
                // in one call. Geometry features of one class can map to different utility
                // classes, so they are grouped per feature through the factory before conversion.
                if (featureClass.IsAttributeTable)
                {
                    var ufClass = UtilityFeatureClassFactory.GetInstance(featureClass);
                    if (ufClass != null)
                    {
                        uFGeomList.AddRange(ufClass.GetUtilityFeaturesFromAttrFeatures(featList));
                    }
                }
                else
                {
                    var temp = new MultiHashMap<UtilityFeatureClass, Feature, List<Feature>>(ContainerManipulators.ListManipulator<Feature>.Instance);
                    foreach (var feature in featList)
                    {
                        var ufClass = UtilityFeatureClassFactory.GetInstance(feature);
                        if (ufClass != null)
                        {
                            temp.AddValue(ufClass, feature);
                        }
                    }

                    foreach (var ufClass in temp.Keys)
                    {
                        if (temp.TryGetValue(ufClass, out var toConvert))
                        {
                            uFGeomList.AddRange(ufClass.GetUtilityFeaturesFromGeomFeatures(toConvert));
                        }
                    }
                }
            }
        }

        // Adds both halves of every utility feature back into the class grouping. For example,
        // selecting only a geometry feature also puts its attribute feature under the attribute
        // class, so the pair is checked and locked together.
        foreach (var uFGeom in uFGeomList)
        {
            if (uFGeom.AttrFeature != null)
            {
                fcToFeatDic.PutValue(uFGeom.AttrFeature.FeatureClass, uFGeom.AttrFeature);
            }

            if (uFGeom.GeomFeature != null)
            {
                fcToFeatDic.PutValue(uFGeom.GeomFeature.FeatureClass, uFGeom.GeomFeature);
            }
        }

        // #################### TOPICS UND FEATURES ERMITTELN ####################

        // In diesem Schritt überprüfen, welche von den gefundenen Topics Features locken
        // liegen zum Job passende Topics vor, zu denen Features gehören, welche gelockt werden sollen?
        // lege HashMap[Topic,List[Feature]] an
        var topicFeaturesDic = new MultiHashMap<JobTopic, Feature, List<Feature>>(ContainerManipulators.ListManipulator<Feature>.Instance);
        // Check, ob lockbar
        var errorMessages = new List<string>();

        // The checks run in order and the first failure adds one message and skips the class. A
        // class that is not job-enabled is therefore reported only for that and never reaches the
        // topic lookup.
        foreach (var fc in fcToFeatDic.Keys)
        {
            if (!fc.IsJobEnabled)
            {
                errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Resources.ErrMsgLockFcNotJobEnabled, fc.Caption));
                continue;
            }

            if (fc.FeatureLockingType != FeatureLockingType.PessimisticLocking)
            {
                errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Resources.ErrMsgLockWrongLockingType, fc.Caption));
                continue;
            }

            if (!fc.ModifiableInJob(job))
            {
                errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Resources.ErrMsgLockFcNotModifiableInJob, fc.Caption));
                continue;
            }

            if (!fcToTopicDic.TryGetValue(fc, out var topic))
            {
                errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Resources.ErrMsgLockFcNotInJob, fc.Caption));
                continue;
            }

            // A topic in a final state cannot take new locks, so every feature of this class is
            // dropped with a message.
            if (topic.InFinalState)
            {
                errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Resources.ErrMsgLockJobTopicFinalState, fc.Caption));
            }
            else
            {
                if (fcToFeatDic.TryGetValue(fc, out var toBeLocked))
                {
                    // The lock check works on feature IDs, not feature objects.
                    var featIds = new List<long>();
                    foreach (var feature in toBeLocked)
                    {
                        featIds.Add(feature.FID);
                    }

                    // The out dictionary maps each already locked FID to the job ID holding it.
                    // When it reports locks, only the features missing from the dictionary go on
                    // to be locked.
                    if (fc.CheckFeaturesLocked(job.ID, featIds, out var lockedFeatureAdminJobIdDict))
                    {
                        // With exactly one locked feature the message names its FID and job. The
                        // loop simply reads the single entry, so the -1 defaults are never shown.
                        // With more entries a single class-level message is used.
                        if (lockedFeatureAdminJobIdDict.Count == 1)
                        {
                            long fid = -1;
                            long adminJobId = -1;
                            foreach (var entry in lockedFeatureAdminJobIdDict)
                            {
                                fid = entry.Key;
                                adminJobId = entry.Value;
                            }

                            errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Resources.ErrMsgLockFeatureAlreadyLocked, fid, adminJobId));
                        }
                        else
                        {
                            errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Resources.ErrMsgLockFeaturesAlreadyLocked, fc.Caption));
                        }

                        foreach (var feature in toBeLocked)
                        {
                            if (!lockedFeatureAdminJobIdDict.ContainsKey(feature.FID))
                            {
                                topicFeaturesDic.PutValue(topic, feature);
                            }
                        }
                    }
                    else
                    {
                        topicFeaturesDic.PutValues(topic, toBeLocked);
                    }
                }
            }
        }

        // Joins the messages one per line. A null result means every class passed.
        string? errorMsg = null;
        if (errorMessages.Count > 0)
        {
            var sb = new System.Text.StringBuilder();
            foreach (var msg in errorMessages)
            {
                sb.AppendLine(msg);
            }

            errorMsg = sb.ToString();
        }

        // Four outcomes: lockable features and no errors lock at once; lockable features with
        // errors ask the user first; no lockable features but errors show an information box;
        // empty input, with no features and no errors, does nothing.
        if (topicFeaturesDic.Count > 0)
        {
            if (errorMsg != null)
            {
                // #################### POPUP FEATURES LOCKEN? ####################

                // fragen, ob Features gelockt werden sollen
                if (ProductInfo.CurrentlyRunning != Product.Web)
                {
                    // Desktop dialogs are modal, so the lock runs right after the user answers
                    // Yes.
                    var confirmBox = new LockFeaturesConfirmBox(LockFeaturesConfirmBox.Buttons.YesNo)
                    {
                        Message       = Resources.JEMessageLockFeatures,
                        ErrorMessage  = errorMsg
                    };

                    if (confirmBox.ShowDialog() == DialogResult.Yes)
                    {
                        LockFeaturesInDb(topicFeaturesDic);
                    }
                }
                else
                {
                    // The grouped features travel in Tag because the handler is static and runs
                    // after this method has returned.
                    var confirmBoxWeb = new Web.LockFeaturesConfirmFormWeb(document, Web.LockFeaturesConfirmFormWeb.Buttons.YesNo)
                    {
                        Message       = Resources.JEMessageLockFeatures,
                        ErrorMessage  = errorMsg,
                        Tag           = topicFeaturesDic
                    };
                    confirmBoxWeb.Confirmed += confirmBox_Confirmed;

                    // The message box is closed asynchronously in case of the web version
                    // so the actual work is done in the confirmBox_Confirmed method
                    // (the commands below will be executed immediately):
                    confirmBoxWeb.Show();

                    return; // exit lock features! This lock is only conditionally done if the user wants to lock these features. And the user might not want that...
                }
            }
            else
            {
                LockFeaturesInDb(topicFeaturesDic);
            }
        }
        else
        {
            // Info-Meldung: Problem, Features gelockt oder nicht lockbar
            if (errorMsg != null)
            {
                if (ProductInfo.CurrentlyRunning != Product.Web)
                {
                    var confirmBox = new LockFeaturesConfirmBox(LockFeaturesConfirmBox.Buttons.Ok)
                    {
                        Message      = Resources.JEMessageLockFeaturesNotPossible,
                        ErrorMessage = errorMsg
                    };
                    confirmBox.ShowDialog();
                }
                else
                {
                    var confirmBoxWeb = new Web.LockFeaturesConfirmFormWeb(document, Web.LockFeaturesConfirmFormWeb.Buttons.Ok)
                    {
                        Message       = Resources.JEMessageLockFeaturesNotPossible,
                        ErrorMessage  = errorMsg
                    };

                    // The message box is closed asynchronously in case of the web version
                    confirmBoxWeb.Show();
                }
            }
        }
    }

    /// <summary>
    /// Runs when the web YesNo form is answered. It locks only on Yes and quietly returns if the
    /// sender or its Tag is not of the expected type.
    /// </summary>
    private static void confirmBox_Confirmed(object sender, Forms.Events.ConfirmedEventArgs e)
    {
        // will only be executed once after the YesNo confirmation
        if (e.Result != DialogResult.Yes)
            return;

        var confirmBoxWeb = sender as Web.LockFeaturesConfirmFormWeb;
        if (confirmBoxWeb == null)
            return;

        var topicFeaturesDic = confirmBoxWeb.Tag as MultiHashMap<JobTopic, Feature, List<Feature>>;
        if (topicFeaturesDic == null)
            return;

        LockFeaturesInDb(topicFeaturesDic);
    }

    /// <summary>
    /// Returns false and shows a warning when the database refuses edits or the class, or its
    /// utility counterpart, has no Delete, Insert or Update privilege or is read-only. Otherwise it
    /// returns true without showing anything.
    /// </summary>
    internal bool IsLockPossible(FeatureClass featureClass)
    {
        string? errorMsg = null;

        // Both privilege values are passed to the database operation check together.
        var privEditTypes = new[] { default(PrivilegeType), PrivilegeType.Update };

        IList<UtilityFeatureClass>? ufClasses;
        // An attribute table belongs to at most one utility class, wrapped in an array or left
        // null. A geometry class can belong to several, so all of them are fetched.
        if (featureClass.IsAttributeTable)
        {
            var ufClass = UtilityFeatureClassFactory.GetInstance(featureClass);
            ufClasses = ufClass != null ? new [] { ufClass } : null;
        }
        else
        {
            ufClasses = UtilityFeatureClassFactory.GetInstances(featureClass);
        }

        // When the database operation is not allowed, errorMsg comes from the out parameter and
        // the privilege checks are skipped.
        if (document.Connection.UFID.IsDatabaseOperationAllowed(privEditTypes, out errorMsg))
        {
            // Without a utility class only the class itself is checked. Because && binds tighter
            // than ||, a read-only class fails even when it has privileges.
            if (ufClasses == null || ufClasses.Count == 0)
            {
                if (!featureClass.Privileges.Contains(PrivilegeType.Delete) &&
                    !featureClass.Privileges.Contains(PrivilegeType.Insert) &&
                    !featureClass.Privileges.Contains(PrivilegeType.Update) ||
                    featureClass.ReadOnly)
                {
                    errorMsg = string.Format(Resources.FeatureClassIsReadOnly, featureClass.Caption);
                }
            }
            else
            {
                if (!featureClass.Privileges.Contains(PrivilegeType.Delete) &&
                    !featureClass.Privileges.Contains(PrivilegeType.Insert) &&
                    !featureClass.Privileges.Contains(PrivilegeType.Update) ||
                    featureClass.ReadOnly)
                {
                    errorMsg = string.Format(Resources.FeatureClassIsReadOnly, featureClass.Caption);
                }

                else if (ufClasses[0].GeomFeatureClass.Equals(featureClass))
                {
                    // The class is the geometry side here, so every attribute class paired with it
                    // must be editable; the first that is not is reported and the loop stops.
                    foreach (var ufClass in ufClasses)
                    {
                        if (!ufClass.AttrFeatureClass.Privileges.Contains(PrivilegeType.Delete) &&
                            !ufClass.AttrFeatureClass.Privileges.Contains(PrivilegeType.Insert) &&
                            !ufClass.AttrFeatureClass.Privileges.Contains(PrivilegeType.Update) ||
                            ufClass.AttrFeatureClass.ReadOnly)
                        {
                            errorMsg = string.Format(Resources.FeatureClassIsReadOnly, ufClass.AttrFeatureClass.Caption);
                            break;
                        }
                    }
                }

                else if (!ufClasses[0].GeomFeatureClass.Privileges.Contains(PrivilegeType.Delete) &&
                         !ufClasses[0].GeomFeatureClass.Privileges.Contains(PrivilegeType.Insert) &&
                         !ufClasses[0].GeomFeatureClass.Privileges.Contains(PrivilegeType.Update) ||
                         ufClasses[0].GeomFeatureClass.ReadOnly)
                {
                    // Here the class is an attribute table, so its geometry partner from the first
                    // utility class must also be editable.
                    errorMsg = string.Format(Resources.FeatureClassIsReadOnly, ufClasses[0].GeomFeatureClass.Caption);
                }
            }
        }

        // Any message from either check ends in the same warning and a false result.
        if (!string.IsNullOrEmpty(errorMsg))
        {
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                System.Windows.Forms.MessageBox.Show(
                    string.Format(Resources.LockNotPossible, errorMsg),
                    Resources.lockFeatureTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            else
            {
                // The web version shows the bare message through the application object instead of
                // a Windows Forms box.
                document.ApplicationObject.MessageBox(errorMsg, ProductInfo.CurrentProductName);
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Each topic locks its own list of features, so locking stays within the topic that owns the
    /// feature class.
    /// </summary>
    private static void LockFeaturesInDb(MultiHashMap<JobTopic, Feature, List<Feature>> featuresToLock)
    {
        foreach (var topic in featuresToLock.Keys)
        {
            if (featuresToLock.TryGetValue(topic, out var features))
            {
                topic.LockFeatures(features);
            }
        }
    }
}
