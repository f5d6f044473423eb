/*
 * Holds the observation groups of one calculation project, identified by fidParent. The
 * constructor checks the connection and loads every row whose FID_CALCPROJECT matches. TryGetValue
 * finds a group by Key through a dictionary that is built on first use under a lock. That
 * dictionary is dropped whenever the list is cleared, an item is inserted or removed, or an item
 * is replaced by a different object. OnValidate keeps every item tied to this project.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    public class SurveyObservationGroups : RowWrapperListBase<SurveyObservationGroup, SurveyObservationGroup.DataColumnDefinition>
    {
        [NotNull]
        private readonly TBConnection connection;
        private readonly long fidParent;
        /// <summary>
        /// Static, so a single lock is shared by every instance of this class rather than one per
        /// list.
        /// </summary>
        [NotNull]
        private static readonly object lookObject = new object();

        //Lazy loaded - must be cleared regulary otherwise values out of date
        private Dictionary<SurveyObservationGroup.Key, SurveyObservationGroup> groupDictionary;

        public SurveyObservationGroups(TBConnection connection, long fidParent)
        {
            this.connection = connection;

            // The field is assigned before this check; a null connection and a connection that is
            // not open both raise ArgumentNullException, and nothing is loaded.
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            this.fidParent = fidParent;

            LoadList();
        }

        private void LoadList()
        {
            try
            {
                FeatureClass featureClass = connection.FeatureClasses["TB_SUR_OBSERVATIONGROUP"];
                // fidParent is placed into the filter as a number; for example, 15 gives
                // FID_CALCPROJECT = 15.
                FeatureList features = featureClass.GetFeatures(string.Format("FID_CALCPROJECT = {0}", fidParent));

                foreach (Feature feature in features)
                {
                    var group = new SurveyObservationGroup(connection, feature);
                    Add(group);
                }
            }
            catch (Exception ex)
            {
                // Exceptions for which IsNoCritical returns true are wrapped with the type name;
                // all others are rethrown with throw; so their original stack trace is kept.
                if (SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw new LoadLayerObjectsException(ex, "SurveyObservationGroup");
                }

                throw;
            }
        }

        private void loadDictionaryLazy()
        {
            if (groupDictionary == null)
            {
                //Thread save access access since we might be creating base data on in several threads
                lock (SurveyObservationGroups.lookObject)
                {
                    // Checked again inside the lock because another thread may have built the
                    // dictionary while this one was waiting.
                    if (groupDictionary != null)
                        return;

                    var dictionary = new Dictionary<SurveyObservationGroup.Key, SurveyObservationGroup>();
                    foreach (var s in this)
                    {
                        // Dictionary.Add throws ArgumentException if two groups share an
                        // instrument FID and type, so the lookup requires that pair to be unique
                        // in the list.
                        dictionary.Add(s.GroupKey, s);
                    }
                    // The field is assigned only once the dictionary is filled, so it points
                    // either to null or to a complete dictionary.
                    groupDictionary = dictionary;
                }
            }
        }

        internal bool TryGetValue([NotNull] SurveyObservationGroup.Key key, out SurveyObservationGroup value)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            loadDictionaryLazy();
            // On a miss, value comes back null, which equals SurveyObservationGroup.None.
            return groupDictionary.TryGetValue(key, out value);
        }

        
        protected override void OnValidate(SurveyObservationGroup value)
        {
            base.OnValidate(value);

            // Int64.MinValue means the group has no project yet, and it adopts this one; with
            // fidParent 7, a group holding 7 passes and a group holding 9 throws.
            if (value.CalcProjectFID == Int64.MinValue)
            {
                value.CalcProjectFID = fidParent;
            }
            else if (value.CalcProjectFID != fidParent)
            {
                throw new ArgumentException("Observation group does not belong to this calculationproject observation group collection.");
            }
        }

        //Invalidate dictionary since it might not be up to date
        #region Invalidate

        protected override void OnClearComplete()
        {
            base.OnClearComplete();

            groupDictionary = null;
        }

        protected override void OnInsertComplete(int index, SurveyObservationGroup value)
        {
            base.OnInsertComplete(index, value);
            groupDictionary = null;
        }

        protected override void OnRemoveComplete(int index, SurveyObservationGroup value)
        {
            base.OnRemoveComplete(index, value);
            groupDictionary = null;
        }

        protected override void OnSetComplete(int index, SurveyObservationGroup oldValue, SurveyObservationGroup newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);

            // Replacing an item with the same object keeps the dictionary, since its entry still
            // points at that object.
            if (!ReferenceEquals(oldValue, newValue))
                groupDictionary = null;
        }
        #endregion
       
    }
}
