/*
 * Holds an editable view of one feature class's relation settings (type, split mode and merge
 * mode) that can be turned on or off, and notifies listeners through INotifyPropertyChanged.
 * Enabling copies the values from the existing Relation or fills in defaults, and disabling clears
 * them. The three value setters ignore writes while disabled. Modified compares the edited state
 * against Relation, and UpdateRelation writes the edited values back and persists them, which
 * needs an existing Relation and Enabled set to true.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Administrator
{
    [DebuggerDisplay(
        "{Enabled}, FC: {FeatureClass.Name}, Type: {RelationType}, Split: {RelationSplitMode}, Merge: {RelationMergeMode}, Relation Exists: {!ReferenceEquals(null, Relation)}")]
    public class RelationSetting : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Since enabled starts false, a non-null relation flips Enabled to true and loads its
        /// values through SetSettings; with a null relation the values stay null.
        /// </summary>
        public RelationSetting(FeatureClass featureClass, Relation relation)
        {
            FeatureClass = featureClass;
            Relation = relation;
            Enabled = relation != null;
        }
        private bool enabled;

        public bool Enabled
        {
            get => enabled;
            set
            {
                if (enabled == value)
                    return;
                // The field must be set before SetSettings runs, because the value setters it
                // calls drop every write while enabled is false.
                enabled = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Enabled)));
                SetSettings(value);
            }
        }

        private void SetSettings(bool enable)
        {
            if (enable)
            {
                if (Relation != null)
                {
                    RelationType = Relation.RelationType;
                    RelationSplitMode = Relation.SplitMode;
                    RelationMergeMode = Relation.MergeMode;
                }
                else
                {
                    // Without a relation, the settings get type "D" and the enums' default
                    // members.
                    RelationType = "D";
                    RelationSplitMode = default(Autodesk.Map.IM.Data.RelationSplitMode);
                    RelationMergeMode = default(Autodesk.Map.IM.Data.RelationMergeMode);
                }
            }
            else
            {
                // The fields are written directly because the property setters would ignore the
                // writes once disabled; each clear still raises its own change notification.
                relationType = null;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(RelationType)));
                relationSplitMode = null;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(RelationSplitMode)));
                relationMergeMode = null;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(RelationMergeMode)));
            }
        }

        public string FeatureClassCaption
        {
            get { return FeatureClass.Caption; }
        }

        [Browsable(false)]
        public FeatureClass FeatureClass { get; private set; }

        [Browsable(false)]
        public Relation Relation { get; private set; }

        private string relationType;

        public string RelationType
        {
            get => relationType;
            set
            {
                if (!enabled)
                    return;
                relationType = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(RelationType)));
            }
        }

        private RelationSplitMode? relationSplitMode;

        public RelationSplitMode? RelationSplitMode
        {
            get => relationSplitMode;
            set
            {
                if (!enabled)
                    return;
                relationSplitMode = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(RelationSplitMode)));
            }
        }

        private RelationMergeMode? relationMergeMode;

        public RelationMergeMode? RelationMergeMode
        {
            get => relationMergeMode;
            set
            {
                if (!enabled)
                    return;
                relationMergeMode = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(RelationMergeMode)));
            }
        }

        public bool Modified
        {
            get
            {
                // Example: no Relation and Enabled true means a relation is to be created, so
                // Modified is true.
                if (Relation == null) // if there was no relation the modification is if the relation is enabled.
                    return Enabled;
                if (!Enabled) // if there is a relation
                    return true; // and the we disable it no matter what then something is modified
                // The modes are compared as nullable values, so a null mode never equals the
                // Relation's mode and counts as modified.
                return !(String.Equals(Relation.RelationType, RelationType) &&
                         Relation.SplitMode == RelationSplitMode &&
                         Relation.MergeMode == RelationMergeMode);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var eventHandler = PropertyChanged;
            eventHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Works only on an existing relation and throws instead of creating or deleting one.
        /// </summary>
        internal void UpdateRelation()
        {
            if (Relation == null)
                throw new InvalidOperationException("Relation is null");
            if (!Enabled)
                throw new InvalidOperationException("Item is not enabled");

            // Copies the edited values onto Relation, then Update through the MetaDataEntry cast
            // stores them.
            Relation.RelationType = RelationType;
            Relation.SplitMode = RelationSplitMode.Value;
            Relation.MergeMode = RelationMergeMode.Value;
            ((MetaDataEntry)Relation).Update();
        }

        public object Clone()
        {
            // This is a shallow copy, so the clone shares FeatureClass, Relation and the current
            // PropertyChanged subscribers.
            return MemberwiseClone();
        }
    }
}
