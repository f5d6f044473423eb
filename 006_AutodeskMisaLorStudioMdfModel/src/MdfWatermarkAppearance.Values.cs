/*
 * Reads and writes a watermark appearance's rotation and transparency directly in its native
 * record through UnmanagedDataManager. Each setter takes the old value before writing, so
 * RaisePropertyChanged can hand listeners the value that was replaced.
 */
namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfWatermarkAppearance
    {
        /// <summary>Degrees, counter-clockwise.</summary>
        public unsafe double Rotation
        {
            get { return MdfModel.UnmanagedDataManager.GetWatermarkRotation(GetInternalObject()); }
            set
            {
                // Must be read before the write, since after it the getter would return the new
                // value.
                double old = Rotation;
                MdfModel.UnmanagedDataManager.CopyWatermarkRotation(GetInternalObject(), value);
                RaisePropertyChanged("Rotation", old);
            }
        }

        /// <summary>Percent, 0 opaque through 100 invisible.</summary>
        public unsafe double Transparency
        {
            get { return MdfModel.UnmanagedDataManager.GetTransparency(GetInternalObject()); }
            set
            {
                double old = Transparency;
                // The value goes to the native record as given; nothing here checks that it lies
                // between 0 and 100.
                MdfModel.UnmanagedDataManager.CopyTransparency(GetInternalObject(), value);
                RaisePropertyChanged("Transparency", old);
            }
        }
    }
}
