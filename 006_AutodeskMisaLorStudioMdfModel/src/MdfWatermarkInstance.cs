/*
 * Wraps a native WatermarkInstance, which holds a name, a resource ID, a usage value and optional
 * appearance and position overrides. Name and ResourceId read and write the native object and
 * raise change events with the old value. Usage is read-only and cast from the native value. The
 * two overrides are held in managed fields, and Clone copies the name and resource ID natively,
 * then clones each override that is present.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfWatermarkInstance : MdfObject
    {
        /// <summary>
        /// The overrides are kept in these fields only. Their setters below do not pass them to the
        /// native instance.
        /// </summary>
        private MdfWatermarkAppearance m_pAppearanceOverride;
        private MdfWatermarkPosition m_pPositionOverride;

        public override unsafe Object Clone()
        {
            MdfWatermarkInstance mwi = new MdfWatermarkInstance();
            MdfModel.WatermarkInstance* pNewWatermark = mwi.GetInternalWatermarkInstance();
            MdfModel.WatermarkInstance* pOldWatermark = GetInternalWatermarkInstance();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyName(pNewWatermark, MdfModel.UnmanagedDataManager.GetName(pOldWatermark));
            MdfModel.UnmanagedDataManager.CopyResourceId(pNewWatermark, MdfModel.UnmanagedDataManager.GetResourceId(pOldWatermark));

            // A missing override is skipped instead of cloned. A present one is cloned and
            // assigned through its setter, which raises a change event on the copy.
            if (null != AppearanceOverride)
                mwi.AppearanceOverride = (MdfWatermarkAppearance)AppearanceOverride.Clone();
            if (null != PositionOverride)
                mwi.PositionOverride = (MdfWatermarkPosition)PositionOverride.Clone();
            return mwi;
        }

        public unsafe string Name
        {
            get
            {
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetName(GetInternalWatermarkInstance())));
            }
            set
            {
                // The old name is read first so the event can carry it. The string is pinned only
                // for the native copy, and a null value becomes a null pointer.
                string old = Name;
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyName(GetInternalWatermarkInstance(), s);
                RaisePropertyChanged("Name", old);
            }
        }

        public unsafe string ResourceId
        {
            get
            {
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetResourceId(GetInternalWatermarkInstance())));
            }
            set
            {
                string old = ResourceId;
                fixed (char* s = value)
                    MdfModel.UnmanagedDataManager.CopyResourceId(GetInternalWatermarkInstance(), s);
                RaisePropertyChanged("ResourceId", old);
            }
        }

        public unsafe MdfUsage Usage
        {
            get
            {
                // The native usage value is cast straight to MdfUsage with no check, so a value
                // outside 1 to 3 comes back as an enum value with no name.
                return (MdfUsage)MdfModel.UnmanagedDataManager.GetUsage(GetInternalWatermarkInstance());
            }
        }

        public MdfWatermarkAppearance AppearanceOverride
        {
            get
            {
                return m_pAppearanceOverride;
            }
            set
            {
                MdfWatermarkAppearance old = m_pAppearanceOverride;
                // The old override is kept so the change event can pass it on. No native adopt
                // call is made here, unlike the style setters in the grid wrappers.
                m_pAppearanceOverride = value;
                RaisePropertyChanged("AppearanceOverride", old);
            }
        }

        public MdfWatermarkPosition PositionOverride
        {
            get
            {
                return m_pPositionOverride;
            }
            set
            {
                MdfWatermarkPosition old = m_pPositionOverride;
                m_pPositionOverride = value;
                RaisePropertyChanged("PositionOverride", old);
            }
        }

        internal unsafe MdfModel.WatermarkInstance* GetInternalWatermarkInstance()
        {
            return (MdfModel.WatermarkInstance*)GetInternalObject();
        }

        /// <summary>
        /// The values are explicit: WMS is 1 and Viewer is 2. All is 3, which equals 1 | 2
        /// numerically. The enum has no Flags attribute.
        /// </summary>
        public enum MdfUsage
        {
            Viewer = 2,
            WMS = 1,
            All = 3,
        }
    }
}
