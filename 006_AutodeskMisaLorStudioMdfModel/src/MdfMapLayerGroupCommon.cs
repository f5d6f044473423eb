/*
 * Wraps the native part that layer groups share. Each property reads straight from the native
 * group. Each setter reads the old value, writes the native field, then raises a property change
 * carrying that old value. Clone relies on the abstract Create so that a subclass gets a copy of
 * its own kind, and NewGroup lets subclass constructors allocate a named native group.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>What map layer groups and base map groups share: name, visibility and legend.</summary>
    public abstract partial class MdfMapLayerGroupCommon : MdfObject
    {
        public unsafe MdfMapLayerGroupCommon(MdfModel.MapLayerGroupCommon* pGroup) : base(pGroup)
        {
        }

        /// <summary>A group of the same kind (see Create) with the same name, visibility and legend.</summary>
        public override Object Clone()
        {
            // The name goes through Create so the new native group is named when it is allocated.
            // The other four values are copied with their setters, which raise change events on
            // the new group.
            MdfMapLayerGroupCommon g = Create(Name);
            g.Visible = Visible;
            g.ShowInLegend = ShowInLegend;
            g.ExpandInLegend = ExpandInLegend;
            g.LegendLabel = LegendLabel;
            return g;
        }

        /// <summary>Makes a new group of this group's kind.</summary>
        protected abstract MdfMapLayerGroupCommon Create(string name);

        public unsafe string Name
        {
            get
            {
                // new String copies the characters CStr yields into a managed string, so later
                // native changes do not alter a value already returned.
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetName(GetInternalMapLayerGroupCommon())));
            }
            set
            {
                // The old name is read before the native write so the event holds the previous
                // name; reading it after would report the new one.
                string old = Name;
                // fixed keeps the string from moving while its characters are copied.
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyName(GetInternalMapLayerGroupCommon(), s);
                RaisePropertyChanged("Name", old);
            }
        }

        public unsafe string LegendLabel
        {
            get
            {
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetLegendLabel(GetInternalMapLayerGroupCommon())));
            }
            set
            {
                string old = LegendLabel;
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyLegendLabel(GetInternalMapLayerGroupCommon(), s);
                RaisePropertyChanged("LegendLabel", old);
            }
        }

        public unsafe bool Visible
        {
            get
            {
                return MdfModel.UnmanagedDataManager.IsVisible(GetInternalMapLayerGroupCommon());
            }
            set
            {
                bool old = Visible;
                // This follows the same order as the other setters: old value, native write, then
                // the change event.
                MdfModel.UnmanagedDataManager.CopyVisible(GetInternalMapLayerGroupCommon(), value);
                RaisePropertyChanged("Visible", old);
            }
        }

        public unsafe bool ShowInLegend
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetShowInLegend(GetInternalMapLayerGroupCommon());
            }
            set
            {
                bool old = ShowInLegend;
                MdfModel.UnmanagedDataManager.CopyShowInLegend(GetInternalMapLayerGroupCommon(), value);
                RaisePropertyChanged("ShowInLegend", old);
            }
        }

        public unsafe bool ExpandInLegend
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetExpandInLegend(GetInternalMapLayerGroupCommon());
            }
            set
            {
                bool old = ExpandInLegend;
                MdfModel.UnmanagedDataManager.CopyExpandInLegend(GetInternalMapLayerGroupCommon(), value);
                RaisePropertyChanged("ExpandInLegend", old);
            }
        }

        internal unsafe MdfModel.MapLayerGroupCommon* GetInternalMapLayerGroupCommon()
        {
            return (MdfModel.MapLayerGroupCommon*)GetInternalObject();
        }

        /// <summary>A new native group of kind T with the given name.</summary>
        protected static unsafe T* NewGroup<T>(string name) where T : unmanaged
        {
            T* p = MdfModel.Native.New<T>();
            fixed (char* s = name)
                MdfModel.UnmanagedDataManager.CopyName(p, s);
            return p;
        }
    }
}
