using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception.DbException;
using log4net;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Sys
{
    /// <summary>
    /// A bridge for connecting the current user's setting database with centrally hosted settings database.
    /// Changles updates etc are only connected in one direction. That is warm updates of the settings in use.
    /// </summary>
    internal class SettingBridge
    {
        /// <summary>
        /// Number of retries when the target database is busy.
        /// </summary>
        private const int DBBUSY_NUM_TIMEOUT = 3;

        /// <summary>
        /// Milliseconds to wait before retrying when the target database is busy.
        /// </summary>
        private const int DBBUSY_WAIT_MS = 10;

        private readonly TbSettingList tbsysFileSettingList;
        private readonly TbSettingsCollectionList tbsysFileSettingsCollectionList;

        /// <summary>
        /// Gets the connection whose setting we bind to.
        /// </summary>
        [PublicAPI]
        public SysConnection Source
        {
            get; 
            private set;
        }

        /// <summary>
        /// Gets the connection whose setting get updated.
        /// </summary>
        [PublicAPI]
        public Data.Provider.Connection Target
        {
            get; 
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingBridge"/> class.
        /// </summary>
        /// <param name="source">The data source to bind to, must not be null. Must core and user schema metadata loaded.</param>
        /// <param name="target">The data target to update on change, must not be null.</param>
        public SettingBridge([NotNull]SysConnection source, [NotNull]Data.Provider.Connection target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // Both connections must already be open, since the handlers start writing as soon as
            // the bridge subscribes to source events.
            if (source.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentException("Source connection must be open", "source");
            }

            if (target.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentException("Target connection must be open", "target");
            }

            // The source tables must be loaded because the bridge subscribes to their events and
            // resolves parent settings through them.
            if (source.TbSettings == null)
            {
                throw new ArgumentException("Source connection must have meta data loaded, TbSettings might not be null", "source");
            }

            if (source.TbSettingCollections == null)
            {
                throw new ArgumentException("Source connection must have meta data loaded, TbSettingCollections might not be null", "source");
            }

            this.Source = source;
            this.Target = target;

            // These lists read and write the target, while event subscriptions are made on the
            // source's tables.
            this.tbsysFileSettingList = new TbSettingList(this.Target);
            this.tbsysFileSettingsCollectionList = new TbSettingsCollectionList(this.Target);

            // Connectivy and error handling
            this.Source.Closed += this.OnConnectionClosed;
            this.Target.Closed += this.OnConnectionClosed;

            // Handlers are attached last, after Source, Target and both target lists are set,
            // because a source change can fire them right away.
            this.AttachTbSettingEventHanders();
        }

        /// <summary>
        /// Activities when the attached connection is closing.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Unused.</param>
        private void OnConnectionClosed(object sender, EventArgs e)
        {
            // Closing either connection unhooks the bridge from both connections and from the
            // source tables. Once that happens, no further sync takes place for this instance.
            this.Source.Closed -= this.OnConnectionClosed;
            this.Target.Closed -= this.OnConnectionClosed;

            this.DetachTbSettingEventHandlers();
        }

        /// <summary>
        /// Attaches event handlers to allow updating settings for a given user.
        /// </summary>
        private void AttachTbSettingEventHanders()
        {
            // Connect events such that entries can be updated when needed.
            this.Source.TbSettings.AfterAdd += this.TbSettings_AfterAddOrUpdate;
            // Add and update share one handler because it already falls back to insert or update
            // depending on what the target holds.
            this.Source.TbSettings.AfterUpdate += this.TbSettings_AfterAddOrUpdate;
            this.Source.TbSettings.AfterRemove += this.TbSettings_AfterRemove;

            this.Source.TbSettingCollections.AfterAdd += this.TbSettingCollections_AfterAdd;
            this.Source.TbSettingCollections.AfterUpdate += this.TbSettingCollections_AfterUpdate;
            this.Source.TbSettingCollections.AfterRemove += this.TbSettingCollections_AfterRemove;
        }

        /// <summary>
        /// Detach event handlers that was used to keep settings in sync.
        /// </summary>
        private void DetachTbSettingEventHandlers()
        {
            // Disconnect events such that entries are no longer kept in sync.
            this.Source.TbSettings.AfterAdd -= this.TbSettings_AfterAddOrUpdate;
            this.Source.TbSettings.AfterUpdate -= this.TbSettings_AfterAddOrUpdate;
            this.Source.TbSettings.AfterRemove -= this.TbSettings_AfterRemove;

            this.Source.TbSettingCollections.AfterAdd -= this.TbSettingCollections_AfterAdd;
            this.Source.TbSettingCollections.AfterUpdate -= this.TbSettingCollections_AfterUpdate;
            this.Source.TbSettingCollections.AfterRemove -= this.TbSettingCollections_AfterRemove;
        }

        /// <summary>
        /// Updates the target settings whenever a setting is added or updated in the source.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Source of update.</param>
        private void TbSettings_AfterAddOrUpdate(object sender, MetaDataList<TbSetting>.MetaTableEventArgs e)
        {
            // The lock is static, so every bridge in the process serializes its target writes, not
            // only this instance.
            lock (TARGET_LOCK)
            {
                this.ExecuteMultiInstanceSafe(() =>
                {
                    // A setting is matched on theme, key, user and machine rather than on ID,
                    // because source and target IDs are assigned independently.
                    var f = this.tbsysFileSettingList.GetSetting(e.Entry.Theme, e.Entry.Key, e.Entry.UserId, e.Entry.MachineId);

                    // An update in the source for a setting the target lacks creates that setting,
                    // so the target catches up without a separate copy step.
                    if (f == null)
                    {
                        f = new TbSetting(e.Entry.Theme, e.Entry.Key, e.Entry.UserId, e.Entry.MachineId, e.Entry.Value);
                        this.tbsysFileSettingList.Add(f);
                    }
                    else
                    {
                        f.Value = e.Entry.Value;
                        f.Update();
                    }
                });
            }
        }

        /// <summary>
        /// Updates the target settings whenever a setting is removed in the source.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Source of removal.</param>
        private void TbSettings_AfterRemove(object sender, MetaDataList<TbSetting>.MetaTableEventArgs e)
        {
            lock (TARGET_LOCK)
            {
                this.ExecuteMultiInstanceSafe(() =>
                {
                    var f = this.tbsysFileSettingList.GetSetting(e.Entry.Theme, e.Entry.Key, e.Entry.UserId, e.Entry.MachineId);

                    // A setting missing from the target is treated as already removed.
                    if (f != null)
                    {
                        f.Remove();
                    }
                });
            }
        }

        /// <summary>
        /// Updates the target setting collections whenever a setting collection is added to the source.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Source of add.</param>
        private void TbSettingCollections_AfterAdd(object sender, MetaDataList<TbSettingsCollection>.MetaTableEventArgs e)
        {
            TbSetting parentSetting;
            // A collection entry whose parent setting is not known in the source cannot be mapped
            // to the target, so the change is ignored.
            if (!this.Source.TbSettings.TryGet(e.Entry.SettingId, out parentSetting))
            {
                return;
            }

            lock (TARGET_LOCK)
            {
                this.ExecuteMultiInstanceSafe(() =>
                {
                    // If the target has no matching parent setting, the entry is not added,
                    // because a collection row must point at an existing target setting.
                    var t = this.tbsysFileSettingList.GetSetting(parentSetting.Theme, parentSetting.Key, parentSetting.UserId, parentSetting.MachineId);

                    if (t == null)
                    {
                        return;
                    }

                    // The new row points at the target parent's ID, not at e.Entry.SettingId,
                    // because IDs differ between the two databases.
                    var u = new TbSettingsCollection(t.ID, e.Entry.Value, e.Entry.Priority);

                    this.tbsysFileSettingsCollectionList.Add(u);
                });
            }
        }

        /// <summary>
        /// Updates the target setting collections whenever a setting collection is updated in the source.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Source of update.</param>
        private void TbSettingCollections_AfterUpdate(object sender, MetaDataList<TbSettingsCollection>.MetaTableEventArgs e)
        {
            TbSetting parentSetting;
            if (!this.Source.TbSettings.TryGet(e.Entry.SettingId, out parentSetting))
            {
                return;
            }

            lock (TARGET_LOCK)
            {
                this.ExecuteMultiInstanceSafe(() =>
                {
                    var t = this.tbsysFileSettingList.GetSetting(parentSetting.Theme, parentSetting.Key, parentSetting.UserId, parentSetting.MachineId);

                    if (t == null)
                    {
                        return;
                    }

                    // Only priority is compared here, since the value is the part being changed.
                    // When two entries share a priority, the first one wins.
                    var u = this.tbsysFileSettingsCollectionList.GetSetting(t).FirstOrDefault(sc => sc.Priority == e.Entry.Priority);

                    if (u != null)
                    {
                        u.Value = e.Entry.Value;
                        u.Update();
                    }
                    //// else => significant error has happened (and will not be resolved by doing anything) => hence behave as if no change in source
                });
            }
        }

        /// <summary>
        /// Updates the target setting collections whenever a setting collection is removed in the source.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Source of activity.</param>
        private void TbSettingCollections_AfterRemove(object sender, MetaDataList<TbSettingsCollection>.MetaTableEventArgs e)
        {
            // The target setting ID is needed here because the collection rows are looked up by
            // SETTING_ID on the target.
            long parentSettingId;

            TbSetting parentSetting;
            if (this.Source.TbSettings.TryGet(e.Entry.SettingId, out parentSetting))
            {
                // This reuses the variable, so from here on it holds the target row with the same
                // theme, key, user and machine, not the source row.
                parentSetting = this.tbsysFileSettingList.GetSetting(parentSetting.Theme, parentSetting.Key, parentSetting.UserId, parentSetting.MachineId);
                if (parentSetting == null)
                {
                    // the removal is a consequense of the parent setting being removed => not a significant error => do not remove here
                    return;
                }

                parentSettingId = parentSetting.ID;
            }
            else
            {
                // parent setting was removed before the collection setting => its ID cannot be mapped to the target => do not remove here
                return;
            }

            lock (TARGET_LOCK)
            {
                this.ExecuteMultiInstanceSafe(() =>
                {
                    ICollection<TbSettingsCollection> settingCollection;
                    if (this.tbsysFileSettingsCollectionList.TryGetWithIndex("SETTING_ID", parentSettingId, out settingCollection))
                    {
                        // Collection entries have no shared key, so a row is matched on both
                        // priority and value. An entry whose value has already changed on the
                        // target is left in place.
                        var setting = settingCollection.FirstOrDefault(sc => sc.Priority == e.Entry.Priority && string.Equals(sc.Value, e.Entry.Value, StringComparison.InvariantCulture));

                        if (setting != null)
                        {
                            setting.Remove();
                        }
                        //// else => no setting for this user => no need to remove
                    }
                    //// else => no setting for this user => no need to remove
                });
            }
        }

        /// <summary>
        /// Executes an action in a multi-instance safe manner.
        /// </summary>
        /// <param name="action">Action to execute.</param>
        private void ExecuteMultiInstanceSafe(Action action)
        {
            var numTriesLeft = DBBUSY_NUM_TIMEOUT;

            while (true)
            {
                try
                {
                    action();
                }
                catch (DatabaseException dbe)
                {
                    // Busy and unique-constraint failures are retried at most 3 times, so the
                    // action runs up to 4 times, with 10 ms between tries. Any other database
                    // error, or a fourth failure, is rethrown to the source event's raiser.
                    if ((dbe is DatabaseBusyException || dbe is UniqueConstraintViolatedException) && (numTriesLeft-- > 0))
                    {
                        Thread.Sleep(DBBUSY_WAIT_MS);

                        // Both target lists are reset before a retry so the next attempt looks
                        // rows up again. A row added meanwhile by another instance is then found
                        // and updated instead of being added a second time.
                        this.tbsysFileSettingList.Reset();
                        this.tbsysFileSettingsCollectionList.Reset();

                        continue;
                    }

                    throw;
                }

                break;
            }
        }

        /// <summary>
        /// A lock object used to force serialize operation on the target.
        /// This is neccessary because the changes in the source db is independet and not possible to run in the same transaction.
        /// In this case there is only gain in performance by running in transactions.
        /// </summary>
        private static readonly object TARGET_LOCK = new object();
    }
}
