using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    /// <summary>
    /// Holds FGF geometry bytes as read. A null or empty array means a null geometry.
    /// </summary>
    public class GenericFgfDatabaseValues : DatabaseValues
    {
        private readonly byte[] fgfGeometry;

        public GenericFgfDatabaseValues(byte[] fdoGeometry)
        {
            this.fgfGeometry = fdoGeometry;
        }

        public byte[] FgfGeometry
        {
            get { return fgfGeometry; }
        }

        public override Geometry BuildGeometry()
        {
            if (IsNullGeometry)
                return null;

            return FgfGeometryConverter.BuildGeometry(fgfGeometry);
        }

        public override bool IsNullGeometry
        {
            get
            {
                return (fgfGeometry == null || fgfGeometry.Length == 0);
            }
        }

        public override byte[] BuildFgfGeometry()
        {
            // An empty array is reported as null, the same as a missing geometry.
            return fgfGeometry == null || fgfGeometry.Length == 0 ? null : fgfGeometry;
        }

        protected override string InternalToString()
        {
            if (IsNullGeometry)
                return "null";

            //Finally we need the AGF text, which we will use the converter to do.
            // This method call will parse the entire geometry and build a geometry object,
            // which we will throw away after outputting the AGF text from it.
            var g = FgfGeometryConverter.BuildGeometry(fgfGeometry);
            // The dimensionality is the second 32-bit integer, read in machine byte order. Fewer
            // than 8 bytes throws.
            var dimensionality = (AGFGeometryConverter.Dimensionality)System.BitConverter.ToInt32(fgfGeometry, 4);
            return AGFGeometryConverter.ConvertToAgf(g, dimensionality);
        }
    }
}
