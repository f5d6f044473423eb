/*
 * Keeps one helper per connection, stored as attached data, that blocks job-enabling of survey
 * feature classes and blocks emptying of a fixed set of survey tables. Setup attaches the helper
 * on first use and increments its reference count, and Release decrements it. When the count falls
 * to zero or below, the handlers are unsubscribed and a reset flag is set. The next increment
 * re-subscribes them, so Setup and Release calls must stay balanced.
 */
using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
    class SurveyStructurePlugInsHelper
    {
        private readonly TBConnection connection;

        private int references;
        private bool reset;
        /// <summary>
        /// Every assignment re-checks the count: at or below zero it unsubscribes, and above zero
        /// after a reset it subscribes again.
        /// </summary>
        private int References
        {
            get { return references; }
            set
            {
                references = value;

                if (references <= 0)
                {
                    Reset();
                }
                else if (reset)
                {
                    reset = false;
                    if (connection.FeatureClasses != null)
                    {
                        connection.FeatureClasses.JobEnableStateChanging += FeatureClasses_JobEnableStateChanging;
                        connection.FeatureClasses.Emptying += FeatureClasses_Emptying;
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes immediately while the count is still 0; Setup raises it to 1.
        /// </summary>
        private SurveyStructurePlugInsHelper([JetBrains.Annotations.NotNull] TBConnection connection)
        {
            this.connection = connection;
            if (connection.FeatureClasses != null)
            {
                connection.FeatureClasses.JobEnableStateChanging += FeatureClasses_JobEnableStateChanging;
                connection.FeatureClasses.Emptying += FeatureClasses_Emptying;
            }
        }

        internal static void Setup([JetBrains.Annotations.CanBeNull] TBConnection connection)
        {
            if (connection == null)
            {
                return;
            }

            object refObject;
            if (!connection.TryGetAttachedData(typeof(SurveyStructurePlugInsHelper), out refObject))
            {
                refObject = new SurveyStructurePlugInsHelper(connection);
                // If attaching fails, this instance's subscriptions are undone and the helper that
                // is already attached is read back instead.
                if (!connection.AttachData(refObject.GetType(), refObject, false))
                {
                    ((SurveyStructurePlugInsHelper)refObject).Reset();
                }

                // Returns without counting when no helper can be read back.
                if (!connection.TryGetAttachedData(typeof(SurveyStructurePlugInsHelper), out refObject))
                {
                    return;
                }
            }

            ((SurveyStructurePlugInsHelper)refObject).References++;
        }

        /// <summary>
        /// Does nothing when no helper is attached.
        /// </summary>
        internal static void Release([JetBrains.Annotations.CanBeNull] TBConnection connection)
        {
            if (connection == null)
            {
                return;
            }

            object refObject;
            if (!connection.TryGetAttachedData(typeof(SurveyStructurePlugInsHelper), out refObject))
            {
                return;
            }

            ((SurveyStructurePlugInsHelper)refObject).References--;
        }

        private void Reset()
        {
            reset = true;
            if (connection.FeatureClasses != null)
            {
                connection.FeatureClasses.JobEnableStateChanging -= FeatureClasses_JobEnableStateChanging;
                connection.FeatureClasses.Emptying -= FeatureClasses_Emptying;
            }
        }


        private void FeatureClasses_JobEnableStateChanging(object sender, Events.FeatureClassJobEnableStateChangeEventArgs e)
        {
            // Cancels only transitions to the job-enabled state, and only for survey classes.
            if (e.JobEnableFc && SurveyStructurePlugIn.IsSurveyFeatureClass(e.FeatureClass))
            {
                e.Cancel = true;
            }
        }

        private void FeatureClasses_Emptying(object sender, Events.FeatureClassCancelEventArgs e)
        {
            string[] lockedTables = new string[]{
                    "TB_SUR_INSTRUMENT", "TB_SUR_OPERATOR", "TB_SUR_SETTING",
                    "TB_SUR_DATAGRID_SETTING", "TB_SUR_FIELD_CODE_LIST", 
                    "TB_SUR_FIELD_CODE", "TB_SUR_POINT_DISTR"
                };

            foreach (string tableName in lockedTables)
            {
                FeatureClass fc = connection != null && connection.FeatureClasses != null ? connection.FeatureClasses[tableName] : null;
                // Cancels emptying when the class matches one of the listed tables; tables missing
                // from the connection are ignored.
                if (fc != null && fc.Equals(e.FeatureClass))
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
