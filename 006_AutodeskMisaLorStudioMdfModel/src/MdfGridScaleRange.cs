/*
 * Wraps a native GridScaleRange, which holds a minimum and maximum map scale, a rebuild factor,
 * and an optional surface style and colour style. The constructor wraps whichever styles the
 * native range has, subscribes OnModelChanged to each, and calls Destroy if either step throws.
 * The scalar properties read and write the native object directly and raise a change event with
 * the previous value. The style properties keep a managed wrapper in a field and have the native
 * range adopt that wrapper's native object.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfGridScaleRange : MdfObject
    {
        /// <summary>
        /// Each field is null when the native range has no style of that kind.
        /// </summary>
        private MdfGridColorStyle m_pColorStyle;
        private MdfGridSurfaceStyle m_pSurfaceStyle;

        public unsafe MdfGridScaleRange(MdfModel.GridScaleRange* pScaleRange) : base(pScaleRange)
        {
            bool bSuccess = false;
            try
            {
                // The colour style is wrapped before the surface style. If the surface style step
                // throws, Destroy runs with the colour style already created and subscribed.
                m_pColorStyle = CreateMdfGridColorStyle(MdfModel.UnmanagedDataManager.GetColorStyle(GetInternalGridScaleRange()));
                m_pSurfaceStyle = CreateMdfGridSurfaceStyle(MdfModel.UnmanagedDataManager.GetSurfaceStyle(GetInternalGridScaleRange()));
                bSuccess = true;
            }
            finally
            {
                if (false == bSuccess)
                    Destroy();
            }
        }

        /// <summary>
        /// Min and max scale and the rebuild factor are copied; surface and colour style are
        /// cloned when present.
        /// </summary>
        public override Object Clone()
        {
            MdfGridScaleRange g = new MdfGridScaleRange();
            // Values are copied through the public setters, so each step writes to the new native
            // range and raises a change event on the new object.
            g.MinScale = MinScale;
            g.MaxScale = MaxScale;
            g.RebuildFactor = RebuildFactor;
            if (null != SurfaceStyle)
                g.SurfaceStyle = (MdfGridSurfaceStyle)SurfaceStyle.Clone();
            if (null != ColorStyle)
                g.ColorStyle = (MdfGridColorStyle)ColorStyle.Clone();
            return g;
        }

        public unsafe double MinScale
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetMinScale(GetInternalGridScaleRange());
            }
            set
            {
                // The old value is read before the native write, so the change event carries the
                // replaced value. The value is written as given; this setter does not compare it
                // with MaxScale.
                double old = MinScale;
                MdfModel.UnmanagedDataManager.CopyMinScale(GetInternalGridScaleRange(), value);
                RaisePropertyChanged("MinScale", old);
            }
        }

        public unsafe double MaxScale
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetMaxScale(GetInternalGridScaleRange());
            }
            set
            {
                // Same read-old, write-native, notify order as MinScale, with no comparison
                // against MinScale.
                double old = MaxScale;
                MdfModel.UnmanagedDataManager.CopyMaxScale(GetInternalGridScaleRange(), value);
                RaisePropertyChanged("MaxScale", old);
            }
        }

        public unsafe MdfGridSurfaceStyle SurfaceStyle
        {
            get
            {
                return m_pSurfaceStyle;
            }
            set
            {
                MdfGridSurfaceStyle old = m_pSurfaceStyle;
                m_pSurfaceStyle = value;
                // The native range adopts the new style's native object, or a null pointer when
                // value is null. The field is set first, so a handler sees the new style.
                MdfModel.UnmanagedDataManager.AdoptSurfaceStyle(GetInternalGridScaleRange(), value == null ? null : value.GetInternalGridSurfaceStyle());
                RaisePropertyChanged("SurfaceStyle", old);
            }
        }

        public unsafe MdfGridColorStyle ColorStyle
        {
            get
            {
                return m_pColorStyle;
            }
            set
            {
                MdfGridColorStyle old = m_pColorStyle;
                m_pColorStyle = value;
                // Same adopt-then-notify pattern as SurfaceStyle, applied to the colour style.
                MdfModel.UnmanagedDataManager.AdoptColorStyle(GetInternalGridScaleRange(), value == null ? null : value.GetInternalGridColorStyle());
                RaisePropertyChanged("ColorStyle", old);
            }
        }

        public unsafe double RebuildFactor
        {
            get
            {
                return MdfModel.UnmanagedDataManager.GetRebuildFactor(GetInternalGridScaleRange());
            }
            set
            {
                // Same pattern as MinScale: read the old value, write natively, then notify.
                double old = RebuildFactor;
                MdfModel.UnmanagedDataManager.CopyRebuildFactor(GetInternalGridScaleRange(), value);
                RaisePropertyChanged("RebuildFactor", old);
            }
        }

        internal unsafe new MdfModel.GridScaleRange* GetInternalGridScaleRange()
        {
            return (MdfModel.GridScaleRange*)GetInternalObject();
        }

        /// <summary>
        /// Returns null for a null native pointer, so a range without a surface style keeps
        /// SurfaceStyle null. Otherwise the wrapper's ModelChanged is routed to this range's
        /// OnModelChanged.
        /// </summary>
        unsafe private MdfGridSurfaceStyle CreateMdfGridSurfaceStyle(MdfModel.GridSurfaceStyle* pUmSurfaceStyle)
        {
            MdfGridSurfaceStyle mss = null;
            if (null != pUmSurfaceStyle)
            {
                mss = new MdfGridSurfaceStyle(pUmSurfaceStyle);
                mss.ModelChanged += new MapDefinitionChangedEventHandler(OnModelChanged);
            }
            return mss;
        }

        /// <summary>
        /// Does the same for the colour style: null in gives null out, and otherwise a subscribed
        /// wrapper.
        /// </summary>
        unsafe private MdfGridColorStyle CreateMdfGridColorStyle(MdfModel.GridColorStyle* pUmColorStyle)
        {
            MdfGridColorStyle mcs = null;
            if (null != pUmColorStyle)
            {
                mcs = new MdfGridColorStyle(pUmColorStyle);
                mcs.ModelChanged += new MapDefinitionChangedEventHandler(OnModelChanged);
            }
            return mcs;
        }

        #region Constants
        /// <summary>
        /// Holds 1e12 under the name MAX_MAP_SCALE. The field is static but not readonly, so it can
        /// be reassigned.
        /// </summary>
        private static double MAX_MAP_SCALE = 1e12;
        #endregion
    }
}
