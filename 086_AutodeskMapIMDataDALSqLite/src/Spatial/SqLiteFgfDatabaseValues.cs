/*
 * Wraps the raw FGF geometry bytes that are stored in SQLite and turns them into the other forms
 * the data layer needs. These are a Geometry built by the SQLite FGF factory singleton, an SQL
 * blob literal, the raw bytes, and AGF text for display. A null or empty array counts as a null
 * geometry, and each conversion checks for that first, giving null or the text "null".
 */
namespace Autodesk.Map.IM.Data.DAL.SqLite.Spatial
{
    using System;
    using Autodesk.Map.IM.Graphic;
    using System.Text;


    public class SqLiteFgfDatabaseValues : DatabaseValues
    {
        /// <summary>
        /// Held exactly as passed in, not copied; both geometry properties return this same array.
        /// </summary>
        private readonly byte[] fgfGeometry;

        public SqLiteFgfDatabaseValues(byte[] fdoGeometry)
        {
            this.fgfGeometry = fdoGeometry;
        }

        [Obsolete("This property has been renamed to FgfGeometry.")]
        public byte[] FdoGeometry
        {
            get
            {
                return this.fgfGeometry;
            }
        }

        public byte[] FgfGeometry
        {
            get
            {
                return this.fgfGeometry;
            }
        }

        public override Geometry BuildGeometry()
        {
            if (this.IsNullGeometry)
            {
                return null;
            }

            return SqLiteFgfGeomFactory.Instance.BuildGeometry(fgfGeometry);
        }

        /// <summary>
        /// Builds an SQLite blob literal of the form x'..' with two lowercase hex digits per byte;
        /// for example, the bytes {0x01, 0xAF} give x'01af'.
        /// </summary>
        public string ConvertToSqlString()
        {
            if (this.IsNullGeometry)
            {
                return "null";
            }

            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append("x'");

            foreach (byte data in this.fgfGeometry)
            {
                int position;

                // The high nibble is written before the low nibble, so the digits read in the same
                // order as the bytes.
                position = (data >> 4) & 0x0f;
                stringBuilder.Append("0123456789abcdef"[position]);

                position = (data >> 0) & 0x0f;
                stringBuilder.Append("0123456789abcdef"[position]);
            }
            stringBuilder.Append('\'');

            return stringBuilder.ToString();
        }

        public override bool IsNullGeometry
        {
            get { return this.fgfGeometry == null || this.fgfGeometry.Length == 0; }
        }

        /// <summary>
        /// Returns the stored array itself, or null when it is null or empty, which is the same
        /// rule IsNullGeometry applies.
        /// </summary>
        public override byte[] BuildFgfGeometry()
        {
            if (this.fgfGeometry != null && this.fgfGeometry.Length > 0)
            {
                return this.fgfGeometry;
            }

            return null;
        }

        protected override string InternalToString()
        {
            if (this.IsNullGeometry)
            {
                return "null";
            }

            // Parses the bytes into a Geometry and prints only X and Y, so any Z values are left
            // out of the text.
            Geometry geometry = this.BuildGeometry();
            return AGFGeometryConverter.ConvertToAgf(geometry, AGFGeometryConverter.Dimensionality.XY);
        }
    }
}
