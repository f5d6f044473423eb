/*
 * Wraps a native GridColorBands, which holds separate red, green and blue channel bands. The
 * constructor wraps each native channel in an MdfChannelBand and subscribes this object's
 * OnModelChanged to it, so an edit in any channel is reported through this colour. If any of those
 * steps throws, the finally block calls Destroy. Clone copies the three native channel structures
 * into a new instance. The band properties return the wrappers built by the constructor.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>
    /// Summary description for MdfGridColorBands.
    /// </summary>
    public partial class MdfGridColorBands : MdfGridColor
    {
        /// <summary>
        /// Wrappers over the native red, green and blue channels. Each is created in the
        /// constructor and is never reassigned in this file.
        /// </summary>
        private MdfChannelBand m_pRedBand;
        private MdfChannelBand m_pGreenBand;
        private MdfChannelBand m_pBlueBand;

        public unsafe MdfGridColorBands(MdfModel.GridColorBands* pColorBands)
            : base((MdfModel.GridColor*)pColorBands)
        {
            // if any of the these three fails, call the destructor
            bool bSuccess = false;
            try
            {
                // The channels are set up in the order red, green, blue. If the green step throws,
                // Destroy runs with the red wrapper already created and subscribed, while green
                // and blue are still null.
                m_pRedBand = new MdfChannelBand(MdfModel.UnmanagedDataManager.GetRedBand(GetInternalGridColorBands()));

                m_pRedBand.ModelChanged += new MapDefinitionChangedEventHandler(OnModelChanged);

                m_pGreenBand = new MdfChannelBand(MdfModel.UnmanagedDataManager.GetGreenBand(GetInternalGridColorBands()));
                m_pGreenBand.ModelChanged += new MapDefinitionChangedEventHandler(OnModelChanged);

                m_pBlueBand = new MdfChannelBand(MdfModel.UnmanagedDataManager.GetBlueBand(GetInternalGridColorBands()));
                m_pBlueBand.ModelChanged += new MapDefinitionChangedEventHandler(OnModelChanged);

                bSuccess = true;
            }
            finally
            {
                if (false == bSuccess)
                    Destroy();
            }
        }

        /// <summary>
        /// Red, green and blue are copied in turn from this object's native channels into the new
        /// object's native structure. No managed field of this object is copied.
        /// </summary>
        public override unsafe Object Clone()
        {
            MdfGridColorBands mgcb = new MdfGridColorBands();

            MdfModel.GridColorBands* pNewBands = mgcb.GetInternalGridColorBands();
            MdfModel.GridColorBands* pOldBands = GetInternalGridColorBands();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyRedBand(pNewBands, MdfModel.UnmanagedDataManager.GetRedBand(pOldBands));
            MdfModel.UnmanagedDataManager.CopyGreenBand(pNewBands, MdfModel.UnmanagedDataManager.GetGreenBand(pOldBands));
            MdfModel.UnmanagedDataManager.CopyBlueBand(pNewBands, MdfModel.UnmanagedDataManager.GetBlueBand(pOldBands));
            return mgcb;
        }

        public MdfChannelBand RedBand
        {
            get
            {
                return m_pRedBand;
            }
        }

        public MdfChannelBand GreenBand
        {
            get
            {
                return m_pGreenBand;
            }
        }

        public MdfChannelBand BlueBand
        {
            get
            {
                return m_pBlueBand;
            }
        }

        internal unsafe new MdfModel.GridColorBands* GetInternalGridColorBands()
        {
            return (MdfModel.GridColorBands*)GetInternalObject();
        }
    }
}
