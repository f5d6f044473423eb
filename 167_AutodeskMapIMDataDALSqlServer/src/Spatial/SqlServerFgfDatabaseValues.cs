using System;
using System.Globalization;
using System.Text;

using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Spatial
{
    /// <summary>
    /// Provides SQL Server specific stuff as FGF command creation from SqlCe FGF
    /// </summary>
    public class SqlServerFgfDatabaseValues : DatabaseValues
    {
        private readonly byte[] fgfGeometry;
        private readonly ICsDescription coordinateSystem;
        private readonly bool useGeography;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerFgfDatabaseValues"/> class.
        /// </summary>
        /// <param name="fgfGeometry">The FGF geometry.</param>
        /// <param name="coordinateSystem">The coordinate system.</param>
        /// <param name="useGeography">Whether the geography type is used.</param>
        public SqlServerFgfDatabaseValues(byte[] fgfGeometry, ICsDescription coordinateSystem,
                                          bool useGeography)
        {
            this.fgfGeometry = fgfGeometry;
            this.coordinateSystem = coordinateSystem;
            this.useGeography = useGeography;
        }

        /// <summary>
        /// Gets the fgf geometry as bytes.
        /// </summary>
        /// <value>The FGF geometry.</value>
        public byte[] FgfGeometry { get { return fgfGeometry; } }

        /// <summary>
        /// Returns a Geometry built from the fgf
        /// </summary>
        /// <returns>Built geometry</returns>
        public override Geometry BuildGeometry()
        {
            // The shared factory instance decodes the bytes; no decoding happens for a null
            // geometry.
            return IsNullGeometry ? null : SqlServerFgfGeomFactory.Instance.BuildGeometry(fgfGeometry);
        }

        /// <summary>
        /// Converts the current data to an SQL string that can be used in sql commands
        /// </summary>
        /// <returns>the new SQL string</returns>
        public string ConvertToSqlString()
        {
            // An absent geometry becomes the bare SQL keyword null, unquoted, so it can be dropped
            // straight into a command.
            if (IsNullGeometry)
            {
                return "null";
            }

            StringBuilder converted = new StringBuilder();
            // construct the geometry structure
            if (useGeography)
            {
                converted.Append("geography::");
            }
            else
            {
                converted.Append("geometry::");
            }
            converted.Append("STGeomFromText('");

            var geometry = FgfGeometryConverter.BuildGeometry(fgfGeometry);
            // The dimensionality is read as a little-endian int at byte offset 4, after the
            // leading geometry-type int, so a buffer shorter than 8 bytes throws here.
            var dimensions = (AGFGeometryConverter.Dimensionality)BitConverter.ToInt32(fgfGeometry, 4);
            string text = AGFGeometryConverter.ConvertToAgf(geometry, dimensions);

            // we have to make sure ' inside the text are correctly escaped
            foreach (char character in text)
            {
                if (character == '\'')
                {
                    converted.Append("''");
                }

                else
                {
                    converted.Append(character);
                }
            }

            converted.Append("',");
            if (coordinateSystem == null)
            {
                // Without a coordinate system the SRID is written as 0, so the result reads e.g.
                // geometry::STGeomFromText('POINT (1 2)',0).
                converted.Append('0');
            }
            else
            {
                // The invariant culture keeps the SRID free of culture-specific digit grouping,
                // which would make the SQL invalid.
                converted.Append(coordinateSystem.Id.ToString(CultureInfo.InvariantCulture));
            }
            converted.Append(')');

            return converted.ToString();
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a null geometry (so no value)
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is null geometry; otherwise, <c>false</c>.
        /// </value>
        public override bool IsNullGeometry
        {
            // Both a null array and an empty array count as no geometry; every other member checks
            // this before decoding.
            get { return (fgfGeometry == null || fgfGeometry.Length == 0); }
        }

        /// <summary>
        /// Returns the internal geometry, or null if it is empty.
        /// </summary>
        /// <returns>the fgf</returns>
        public override byte[] BuildFgfGeometry()
        {
            // An empty array is normalised to null, so callers see only one form of no geometry.
            return fgfGeometry == null || fgfGeometry.Length == 0 ? null : fgfGeometry;
        }

        /// <summary>
        /// Returns the geometry as agf text
        /// </summary>
        /// <returns>the agf text, or "null" for a null geometry</returns>
        protected override string InternalToString()
        {
            if (IsNullGeometry)
            {
                return "null";
            }

            var geometry = FgfGeometryConverter.BuildGeometry(fgfGeometry);
            // Same header read as in ConvertToSqlString, so both give the same AGF text for one
            // value.
            var dimensions = (AGFGeometryConverter.Dimensionality)BitConverter.ToInt32(fgfGeometry, 4);
            return AGFGeometryConverter.ConvertToAgf(geometry, dimensions);
        }

        public ICsDescription CoordinateSystem
        {
            get { return coordinateSystem; }
        }

        public bool UseGeography
        {
            get { return useGeography; }
        }
    }
}
