/*
 * Wraps a native GridColorStyle, the colour styling for a grid scale range. It holds contrast,
 * brightness, a transparency colour, an optional hill shade and a list of grid colour rules. The
 * constructor wraps the native hill shade, if there is one, subscribes OnModelChanged to it, and
 * calls Destroy if that throws. The three scalar settings are read-only here and come straight
 * from the native style on each access. Only HillShade can be replaced, through a setter that has
 * the native style adopt the new value.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridColorStyle : MdfFeatureTypeStyle
    {
        /// <summary>
        /// Null when the native style has no hill shade, because CreateMdfHillShade returns null
        /// for a null native pointer.
        /// </summary>
        private MdfHillShade m_pHillShade;

        public unsafe MdfGridColorStyle(MdfModel.GridColorStyle* pGridColorStyle) : base((MdfModel.FeatureTypeStyle*)pGridColorStyle)
        {
            // if this fails, call the destructor
            bool bSuccess = false;
            try
            {
                m_pHillShade = CreateMdfHillShade(MdfModel.UnmanagedDataManager.GetHillShade(GetInternalGridColorStyle()));
                bSuccess = true;
            }
            finally
            {
                if (false == bSuccess)
                    Destroy();
            }
        }

        /// <summary>
        /// Contrast, brightness and transparency are copied natively, hill shade is cloned when
        /// there is one, and each rule is cloned in the original order.
        /// </summary>
        public override unsafe Object Clone()
        {
            MdfGridColorStyle mgc = new MdfGridColorStyle();

            MdfModel.GridColorStyle* pNewGrid = mgc.GetInternalGridColorStyle();
            MdfModel.GridColorStyle* pOldGrid = GetInternalGridColorStyle();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyContrastFactor(pNewGrid, MdfModel.UnmanagedDataManager.GetContrastFactor(pOldGrid));
            MdfModel.UnmanagedDataManager.CopyBrightnessFactor(pNewGrid, MdfModel.UnmanagedDataManager.GetBrightnessFactor(pOldGrid));
            MdfModel.UnmanagedDataManager.CopyTransparencyColor(pNewGrid, MdfModel.UnmanagedDataManager.GetTransparencyColor(pOldGrid));

            // set HillShade
            if (null != HillShade)
                mgc.HillShade = (MdfHillShade)HillShade.Clone();

            // set Rules
            for (int i = 0; i < m_pcollRules.Count; i++)
                mgc.Rules.Add(((MdfGridColorRule)m_pcollRules[i]).Clone());
            return mgc;
        }

        /// <summary>
        /// HillShade property
        /// </summary>
        /// <value></value>
        public MdfHillShade HillShade
        {
            get
            {
                return m_pHillShade;
            }
            set
            {
                MdfHillShade old = m_pHillShade;
                m_pHillShade = value;
                // The native style adopts the new hill shade's native object, or a null pointer
                // when value is null. Only CreateMdfHillShade subscribes OnModelChanged; a wrapper
                // assigned here keeps whatever subscriptions it already has.
                MdfModel.UnmanagedDataManager.AdoptHillShade(GetInternalGridColorStyle(), value == null ? null : value.GetInternalHillShade());
                RaisePropertyChanged("HillShade", old);
            }
        }

        public unsafe string TransparencyColor
        {
            get
            {
                MdfModel.GridColorStyle* pMdfGridColorStyle = GetInternalGridColorStyle();
                // The property is read-only. Each call turns the native transparency colour
                // characters into a new managed string.
                return new String(MdfModel.UnmanagedDataManager.CStr(MdfModel.UnmanagedDataManager.GetTransparencyColor(pMdfGridColorStyle)));
            }
        }

        public unsafe double BrightnessFactor
        {
            get
            {
                MdfModel.GridColorStyle* pMdfGridColorStyle = GetInternalGridColorStyle();
                // Read straight from the native style on each call. No managed copy of the factor
                // is kept.
                return MdfModel.UnmanagedDataManager.GetBrightnessFactor(pMdfGridColorStyle);
            }
        }

        public unsafe double ContrastFactor
        {
            get
            {
                MdfModel.GridColorStyle* pMdfGridColorStyle = GetInternalGridColorStyle();
                // Same as BrightnessFactor: a direct native read with no setter.
                return MdfModel.UnmanagedDataManager.GetContrastFactor(pMdfGridColorStyle);
            }
        }

        internal unsafe new MdfModel.GridColorStyle* GetInternalGridColorStyle()
        {
            return (MdfModel.GridColorStyle*)GetInternalObject();
        }

        /// <summary>
        /// Returns null for a null native pointer, which leaves a style without a hill shade with a
        /// null HillShade. Otherwise it wraps the pointer and routes the wrapper's ModelChanged to
        /// this style's OnModelChanged.
        /// </summary>
        unsafe private MdfHillShade CreateMdfHillShade(MdfModel.HillShade* pUmHillShade)
        {
            MdfHillShade hs = null;
            if (null != pUmHillShade)
            {
                hs = new MdfHillShade(pUmHillShade);
                hs.ModelChanged += new MapDefinitionChangedEventHandler(OnModelChanged);
            }
            return hs;
        }
    }
}
