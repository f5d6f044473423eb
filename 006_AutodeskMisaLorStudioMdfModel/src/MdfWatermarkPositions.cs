/*
 * Defines the two concrete ways to place a watermark: once at an X and Y offset, or repeated in
 * tiles. Each class wraps a newly allocated native position record. The offsets are held as
 * managed wrapper objects in fields, apart from that record, while the tile width and height are
 * read from and written to the native record. Clone builds a new position and clones each offset;
 * for tiles it also copies the native record.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>A watermark placed once, at an offset from a side or the centre of the map.</summary>
    public partial class MdfXYWatermarkPosition : MdfWatermarkPosition
    {
        /// <summary>
        /// Each new position starts with its own newly allocated offsets, so the getters return an
        /// object until a setter replaces it.
        /// </summary>
        private MdfWatermarkXOffset m_pXPosition = new MdfWatermarkXOffset();
        private MdfWatermarkYOffset m_pYPosition = new MdfWatermarkYOffset();

        /// <summary>
        /// The native XY record is cast to the base position type that the base constructor takes.
        /// </summary>
        public unsafe MdfXYWatermarkPosition() : base((MdfModel.WatermarkPosition*)MdfModel.Native.New<MdfModel.XYWatermarkPosition>())
        {
        }

        public override Object Clone()
        {
            // Each offset is cloned, so the copy and the original can be edited apart. The
            // initializer goes through the setters, so PropertyChanged is raised on the new clone.
            return new MdfXYWatermarkPosition
            {
                XPosition = (MdfWatermarkXOffset)XPosition.Clone(),
                YPosition = (MdfWatermarkYOffset)YPosition.Clone(),
            };
        }

        public MdfWatermarkXOffset XPosition
        {
            get { return m_pXPosition; }
            set
            {
                // The offset wrapper is replaced, not edited; listeners receive the replaced
                // wrapper as the old value.
                MdfWatermarkXOffset old = m_pXPosition;
                m_pXPosition = value;
                RaisePropertyChanged("XPosition", old);
            }
        }

        public MdfWatermarkYOffset YPosition
        {
            get { return m_pYPosition; }
            set
            {
                MdfWatermarkYOffset old = m_pYPosition;
                m_pYPosition = value;
                RaisePropertyChanged("YPosition", old);
            }
        }
    }

    /// <summary>A watermark repeated in tiles of the given size, each placed at an offset within its tile.</summary>
    public partial class MdfTileWatermarkPosition : MdfWatermarkPosition
    {
        private MdfWatermarkXOffset m_pHorizontalPosition = new MdfWatermarkXOffset();
        private MdfWatermarkYOffset m_pVerticalPosition = new MdfWatermarkYOffset();

        public unsafe MdfTileWatermarkPosition() : base((MdfModel.WatermarkPosition*)MdfModel.Native.New<MdfModel.TileWatermarkPosition>())
        {
        }

        public override unsafe Object Clone()
        {
            // The offsets are cloned first; the native copy that follows brings over the fields
            // held in the record.
            MdfTileWatermarkPosition clone = new MdfTileWatermarkPosition
            {
                HorizontalPosition = (MdfWatermarkXOffset)HorizontalPosition.Clone(),
                VerticalPosition = (MdfWatermarkYOffset)VerticalPosition.Clone(),
            };
            // Overwrites the clone's freshly allocated native record with this one's, which
            // carries TileWidth and TileHeight.
            MdfModel.UnmanagedDataManager.Copy(clone.GetInternalObject(), GetInternalObject());
            return clone;
        }

        /// <summary>
        /// Held in the native record, unlike the offsets, which live in managed fields.
        /// </summary>
        public unsafe double TileWidth
        {
            get { return MdfModel.UnmanagedDataManager.GetTileWidth(GetInternalObject()); }
            set
            {
                // Read before the write, so listeners get the replaced width.
                double old = TileWidth;
                MdfModel.UnmanagedDataManager.CopyTileWidth(GetInternalObject(), value);
                RaisePropertyChanged("TileWidth", old);
            }
        }

        public unsafe double TileHeight
        {
            get { return MdfModel.UnmanagedDataManager.GetTileHeight(GetInternalObject()); }
            set
            {
                double old = TileHeight;
                MdfModel.UnmanagedDataManager.CopyTileHeight(GetInternalObject(), value);
                RaisePropertyChanged("TileHeight", old);
            }
        }

        /// <summary>
        /// Sets where the watermark sits within each tile; the object is swapped and the old one is
        /// reported.
        /// </summary>
        public MdfWatermarkXOffset HorizontalPosition
        {
            get { return m_pHorizontalPosition; }
            set
            {
                MdfWatermarkXOffset old = m_pHorizontalPosition;
                m_pHorizontalPosition = value;
                RaisePropertyChanged("HorizontalPosition", old);
            }
        }

        public MdfWatermarkYOffset VerticalPosition
        {
            get { return m_pVerticalPosition; }
            set
            {
                MdfWatermarkYOffset old = m_pVerticalPosition;
                m_pVerticalPosition = value;
                RaisePropertyChanged("VerticalPosition", old);
            }
        }
    }
}
