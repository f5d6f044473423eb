/*
 * Wraps a watermark's native offset record. A shared base reads and writes the distance and its
 * unit, and two subclasses add an alignment, one for the horizontal axis and one for the vertical.
 * Every setter reads the old value, writes through UnmanagedDataManager, then raises
 * PropertyChanged with the old value, so the read has to come before the write. Both alignments
 * use the same native accessor and differ only in the enum they cast its integer to.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>Base of a watermark's horizontal and vertical offsets: a distance and its unit.</summary>
    public abstract partial class MdfWatermarkOffset : MdfObject
    {
        /// <summary>
        /// Takes void* so that each subclass can pass its own native offset type.
        /// </summary>
        public unsafe MdfWatermarkOffset(void* pOffset) : base(pOffset)
        {
        }

        /// <summary>
        /// Abstract so that each subclass allocates its own native type when it clones.
        /// </summary>
        public abstract override Object Clone();

        public unsafe double Offset
        {
            get { return MdfModel.UnmanagedDataManager.GetOffset(GetInternalObject()); }
            set
            {
                // Read before the write, so that listeners get the replaced value.
                double old = Offset;
                MdfModel.UnmanagedDataManager.CopyOffset(GetInternalObject(), value);
                RaisePropertyChanged("Offset", old);
            }
        }

        public unsafe MdfWatermarkOffsetUnit Unit
        {
            // A plain cast of the native integer code, so a code with no named member still comes
            // back, as a bare number.
            get { return (MdfWatermarkOffsetUnit)MdfModel.UnmanagedDataManager.GetOffsetUnit(GetInternalObject()); }
            set
            {
                MdfWatermarkOffsetUnit old = Unit;
                // (int)value is stored as is, so member order is the native code order: Pixels 0,
                // Inches 1, Centimeters 2, Millimeters 3, Points 4. Reordering the members changes
                // what gets saved.
                MdfModel.UnmanagedDataManager.CopyOffsetUnit(GetInternalObject(), (int)value);
                RaisePropertyChanged("Unit", old);
            }
        }

        /// <summary>The editors name Pixels in another version's spelling (PIXELS), an alias of the same value.</summary>
        public enum MdfWatermarkOffsetUnit
        {
            Pixels,
            Inches,
            Centimeters,
            Millimeters,
            Points,
            /// <summary>
            /// Same value as Pixels (0), so parsing either name gives 0, and comparing against
            /// either name matches a native 0.
            /// </summary>
            PIXELS = Pixels
        }
    }

    public partial class MdfWatermarkXOffset : MdfWatermarkOffset
    {
        public unsafe MdfWatermarkXOffset(MdfModel.WatermarkXOffset* pOffset) : base(pOffset)
        {
        }

        /// <summary>
        /// Allocates a fresh native X offset owned by this wrapper.
        /// </summary>
        public unsafe MdfWatermarkXOffset() : this(MdfModel.Native.New<MdfModel.WatermarkXOffset>())
        {
        }

        public override unsafe Object Clone()
        {
            MdfWatermarkXOffset clone = new MdfWatermarkXOffset();
            // The clone's freshly allocated native record is overwritten with this one's fields,
            // so the clone gets its own record holding the same values.
            MdfModel.UnmanagedDataManager.Copy(clone.GetInternalObject(), GetInternalObject());
            return clone;
        }

        public unsafe MdfHorizontalAlignment Alignment
        {
            // Same native accessor as the Y offset; only the enum cast differs.
            get { return (MdfHorizontalAlignment)MdfModel.UnmanagedDataManager.GetAlignment(GetInternalObject()); }
            set
            {
                MdfHorizontalAlignment old = Alignment;
                MdfModel.UnmanagedDataManager.CopyAlignment(GetInternalObject(), (int)value);
                RaisePropertyChanged("Alignment", old);
            }
        }

        /// <summary>Center is also named Middle by the editors (another version's spelling).</summary>
        public enum MdfHorizontalAlignment
        {
            Left,
            Center,
            Right,
            /// <summary>
            /// Middle equals Center (1), so a native 1 reads as the same value whichever name the
            /// code compares with.
            /// </summary>
            Middle = Center
        }
    }

    public partial class MdfWatermarkYOffset : MdfWatermarkOffset
    {
        public unsafe MdfWatermarkYOffset(MdfModel.WatermarkYOffset* pOffset) : base(pOffset)
        {
        }

        public unsafe MdfWatermarkYOffset() : this(MdfModel.Native.New<MdfModel.WatermarkYOffset>())
        {
        }

        public override unsafe Object Clone()
        {
            MdfWatermarkYOffset clone = new MdfWatermarkYOffset();
            MdfModel.UnmanagedDataManager.Copy(clone.GetInternalObject(), GetInternalObject());
            return clone;
        }

        public unsafe MdfVerticalAlignment Alignment
        {
            // A native code is read as Top 0, Center 1 or Bottom 2.
            get { return (MdfVerticalAlignment)MdfModel.UnmanagedDataManager.GetAlignment(GetInternalObject()); }
            set
            {
                MdfVerticalAlignment old = Alignment;
                MdfModel.UnmanagedDataManager.CopyAlignment(GetInternalObject(), (int)value);
                RaisePropertyChanged("Alignment", old);
            }
        }

        public enum MdfVerticalAlignment
        {
            Top,
            Center,
            Bottom
        }
    }
}
