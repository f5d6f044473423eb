using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using System;
using System.Globalization;
using System.Text;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Spatial
{
    /// <summary>
    /// Oracle-specific implementation of <see cref="DatabaseValues"/>
    /// </summary>
    public class OracleSpatialDatabaseValues : DatabaseValues
    {
        #region Fields

        private readonly int srid;
        private readonly int gtype;
        private readonly double[] point;
        private readonly int[] elemInfo;
        private readonly double[] ordinates;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the <see cref="OracleSpatialDatabaseValues"/> as POINT EMPTY or NULL with SRID <paramref name="srid"/>.
        /// </summary>
        /// <param name="srid">SRID</param>
        public OracleSpatialDatabaseValues(int srid)
        {
            this.srid = srid;
            // int.MinValue marks the point-empty or null state; with point, elemInfo and ordinates
            // all null, IsNullGeometry is true.
            this.gtype = Int32.MinValue;
        }

        /// <summary>
        /// Initializes the <see cref="OracleSpatialDatabaseValues"/>.
        /// </summary>
        /// <param name="srid">SRID.</param>
        /// <param name="gtype">GTYPE. If it is <see cref="int.MinValue"/> then it represents a point geometry (NULL or POINT EMPTY).</param>
        /// <param name="point">POINT metadata when <see cref="ElemInfo"/> and <see cref="Ordinates"/> are null.</param>
        /// <param name="elemInfo">ELEMINFO metadata when <see cref="Point"/> is null.</param>
        /// <param name="ordinates">ORDINATES metadata when <see cref="Point"/> is null.</param>
        public OracleSpatialDatabaseValues(
            int srid,
            int gtype,
            double[] point,
            int[] elemInfo,
            double[] ordinates)
        {
            this.srid = srid;
            this.gtype = gtype;
            this.point = point;
            this.elemInfo = elemInfo;
            this.ordinates = ordinates;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the srid.
        /// </summary>
        public int? SRID {
            get
            {
                // An SRID of 0 is treated as no coordinate system and emitted as SQL null.
                if (srid == 0)
                {
                    return null;
                }
                else
                {
                    return srid;
                }
            }
        }

        /// <summary>
        /// Gets the gtype.
        /// </summary>
        public int GType {
            get { return gtype; }
        }

        /// <summary>
        /// Gets the POINT metadata when <see cref="ElemInfo"/> and <see cref="Ordinates"/> are null.
        /// </summary>
        public double[] Point {
            get { return point; }
        }

        /// <summary>
        /// Gets the ELEMINFO metadata when <see cref="Point"/> is null.
        /// </summary>
        public int[] ElemInfo {
            get { return elemInfo; }
        }

        /// <summary>
        /// Gets the ORDINATES metadata when <see cref="Point"/> is null.
        /// </summary>
        public double[] Ordinates {
            get { return ordinates; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets whether the geometry represents POINT EMPTY or NULL.
        /// </summary>
        public override bool IsNullGeometry {
            get
            {
                return point == null && elemInfo == null && ordinates == null;
            }
        }

        /// <summary>
        /// Builds <see cref="Geometry"/> instance from <see cref="OracleSpatialDatabaseValues"/>.
        /// </summary>
        /// <returns>Geometry instance from <see cref="OracleSpatialDatabaseValues"/>.</returns>
        public override Geometry BuildGeometry()
        {
            if (IsNullGeometry)
            {
                return null;
            }

            // ElemInfo and ordinates must be both present or both absent; exactly one of them is
            // an invalid geometry.
            if (elemInfo == null ^ ordinates == null)
            {
                throw new InvalidGeometryException();
            }

            return OracleSpatialGeomFactory.Instance.BuildGeometry(gtype, point, elemInfo, ordinates);
        }

        /// <summary>
        /// Converts to SQL string expression that represents geometry.
        /// </summary>
        /// <returns>SQL string expression that represents geometry.</returns>
        public string ConvertToSqlString()
        {
            if (IsNullGeometry)
            {
                return "null";
            }

            // Output shape: sdo_geometry(gtype,srid,point,elem_info,ordinates), for example
            // sdo_geometry(2001,null,sdo_point_type(1.5,2,null),null,null). Invariant culture
            // keeps the decimal separator a dot.
            StringBuilder ssb = new StringBuilder("sdo_geometry(", 128);
            // SDO_GTYPE
            ssb.Append(GType.ToString(CultureInfo.InvariantCulture));
            ssb.Append(",");
            // SDO_SRID
            ssb.Append(SRID == null ? "null" : SRID.Value.ToString(CultureInfo.InvariantCulture));
            ssb.Append(",");
            // SDO_POINT = NULL or SDO_POINT_TYPE( X, Y Z )
            if (Point == null)
            {
                ssb.Append("null,");
            }
            else
            {
                ssb.Append("sdo_point_type(");
                // A missing or NaN coordinate becomes null, so a two-element point is written with
                // a null Z.
                double x = Point.Length < 1 ? Double.NaN : Point[0];
                if (Double.IsNaN(x))
                {
                    ssb.Append("null,");
                }
                else
                {
                    ssb.Append(x.ToString(CultureInfo.InvariantCulture));
                    ssb.Append(',');
                }
                double y = Point.Length < 2 ? Double.NaN : Point[1];
                if (Double.IsNaN(y))
                {
                    ssb.Append("null,");
                }
                else
                {
                    ssb.Append(y.ToString(CultureInfo.InvariantCulture));
                    ssb.Append(',');
                }
                double z = Point.Length < 3 ? Double.NaN : Point[2];
                if (Double.IsNaN(z))
                {
                    ssb.Append("null)");
                }
                else
                {
                    ssb.Append(z.ToString(CultureInfo.InvariantCulture));
                    ssb.Append(")");
                }
                ssb.Append(",");
            }
            // SDO_ELEM_INFO_ARRAY
            if (ElemInfo == null)
            {
                ssb.Append("null,");
            }
            else
            {
                ssb.Append("sdo_elem_info_array(");
                foreach (int number in ElemInfo)
                {
                    ssb.Append(number.ToString(CultureInfo.InvariantCulture));
                    ssb.Append(",");
                }
                // Removes the trailing comma; for an empty array nothing is removed, giving
                // sdo_elem_info_array().
                if (ssb[ssb.Length - 1] == ',')
                {
                    ssb.Length--;
                }
                ssb.Append("),");
            }
            // SDO_ORDINATE_ARRAY
            if (Ordinates == null)
            {
                ssb.Append("null)");
            }
            else
            {
                ssb.Append("sdo_ordinate_array(");
                foreach (double number in Ordinates)
                {
                    // NaN ordinates are written as SQL null rather than the text NaN.
                    if (double.IsNaN(number))
                    {
                        ssb.Append("null,");
                    }
                    else
                    {
                        ssb.Append(number.ToString(CultureInfo.InvariantCulture));
                        ssb.Append(',');
                    }
                }
                if (ssb[ssb.Length - 1] == ',')
                {
                    ssb.Length--;
                }
                ssb.Append("))");
            }

            return ssb.ToString();
        }

        /// <summary>
        /// Builds the FGF geometry.
        /// </summary>
        /// <returns>The FGF geometry.</returns>
        public override byte[] BuildFgfGeometry()
        {
            if (IsNullGeometry)
            {
                return null;
            }

            if (elemInfo == null ^ ordinates == null)
            {
                throw new InvalidGeometryException();
            }

            Geometry geometry = OracleSpatialGeomFactory.Instance.BuildGeometry(gtype, point, elemInfo, ordinates);
            // The leading digit of the four-digit gtype is the dimension count, for example 3002 /
            // 1000 = 3.
            return OracleSpatialGeomFactory.Instance.ConvertToFgf(geometry, gtype/1000);
        }

        /// <summary>
        /// Returns the string representation of the <see cref="OracleSpatialDatabaseValues"/> instance.
        /// </summary>
        /// <returns>The string representation of the <see cref="OracleSpatialDatabaseValues"/> instance.</returns>
        protected override string InternalToString()
        {
            return ConvertToSqlString();
        }

        #endregion
    }
}
