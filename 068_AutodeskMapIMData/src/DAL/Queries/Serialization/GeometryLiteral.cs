/*
 * Converts between quoted AGF text in a query and a Geometry value. The token constructor unquotes
 * the text through StringLiteral and parses it with AGFGeometryConverter. Serialize goes the other
 * way: it turns the geometry into AGF text, quotes it with StringLiteral and wraps it in
 * GEOMFROMTEXT(...). A bounding cube is first replaced by an equivalent polygon when it is
 * two-dimensional.
 */
using Antlr.Runtime;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
    public class GeometryLiteral : Literal
    {
        #region Constructor
        internal GeometryLiteral(IToken token)
        {
            if (token == null)
                throw new System.ArgumentNullException();

            // Reuses the string literal rules, so doubled quotes inside the AGF text are undone
            // before parsing.
            StringLiteral hex = new StringLiteral(token);
            
            string agf = (string)hex.Value;
            Geometry geometry;
            string message;

            // Parse AGF into geometry.
            if (AGFGeometryConverter.TryParseAgf(agf, out geometry, out message))
            {
                Value = geometry;
            }
            else
            {
                // A parse failure aborts query parsing with the converter's message, and Value is
                // never set.
                throw new QueryParsingException(message, Autodesk.Map.IM.Exception.Response.AbortAction);
            }
        }

        public GeometryLiteral(Geometry value)
        {
            if (value == null)
                throw new System.ArgumentNullException("value");

            Value = value;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the database parameter type of this literal.
        /// </summary>
        [System.Obsolete("Use DataType instead.")]
        public override Provider.ParameterType? Type
        {
            get { return Provider.ParameterType.Geometry; }
        }

        public override Provider.DbDataType? DataType
        {
            get { return Autodesk.Map.IM.Data.Provider.DbDataType.Geometry; }
        }
        #endregion

        #region Public Operations
        public override string Serialize()
        {
            // The dimensionality is guessed from the stored geometry before any cube replacement,
            // and the same value then drives the AGF conversion.
            AGFGeometryConverter.Dimensionality dimensionality = AGFGeometryConverter.GuessDimensionality((Geometry)Value);

            Geometry geometry = (Geometry)Value;
            if (geometry is BoundingCube)
            {
                BoundingCube cube = (BoundingCube)geometry;
                if (dimensionality == AGFGeometryConverter.Dimensionality.XY)
                {
                    // Five points, with the first repeated at the end, close the ring through
                    // (MinX, MinY), (MaxX, MinY), (MaxX, MaxY) and (MinX, MaxY) in that order.
                    geometry = new Polygon(new LinePoint[] {
                                           new LinePoint(cube.MinX, cube.MinY, Interpretations.Straight),
                                           new LinePoint(cube.MaxX, cube.MinY, Interpretations.Straight),
                                           new LinePoint(cube.MaxX, cube.MaxY, Interpretations.Straight),
                                           new LinePoint(cube.MinX, cube.MaxY, Interpretations.Straight),
                                           new LinePoint(cube.MinX, cube.MinY, Interpretations.Straight) });
                }
                else
                {
                    // Any dimensionality other than XY stops serialization for a cube.
                    throw new System.NotSupportedException("Cannot support bounding cube with more than 2 dimensions.");
                }
            }

            string agf = AGFGeometryConverter.ConvertToAgf(geometry, dimensionality);
            StringLiteral hex = new StringLiteral(agf);

            // Quoting through StringLiteral doubles any quote characters in the AGF text.
            return "GEOMFROMTEXT(" + hex.Serialize() + ')';
        }
        #endregion
    }
}
