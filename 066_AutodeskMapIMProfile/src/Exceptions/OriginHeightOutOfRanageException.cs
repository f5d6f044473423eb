/*
 * An exception that carries the offending origin height together with the allowed maximum; the
 * height can be changed after construction, while the maximum is read-only.
 */
namespace Autodesk.Map.IM.Profile.Exceptions
{
    /// <summary>
    /// Thrown if the origin height exceeds the allowed range.
    /// </summary>
    public class OriginHeightOutOfRanageException : ProfileException
    {
        private double originHeightField;
        private double maxOriginHeight;

        public OriginHeightOutOfRanageException(string message, double originHeight, double maxOriginHeight)
            : base(message)
        {
            this.originHeightField = originHeight;
            this.maxOriginHeight = maxOriginHeight;
        }

        public double OriginHeight
        {
            get { return this.originHeightField; }
            set { this.originHeightField = value; }
        }

        public double MaxOriginHeight
        {
            get { return this.maxOriginHeight; }
        }
    }
}
