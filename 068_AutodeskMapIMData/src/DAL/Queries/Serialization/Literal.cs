/*
 * Base for the literal values of the query serializer. Each literal holds one boxed Value and
 * writes it back as query text through Serialize. Subclasses set Value in their constructors and
 * report a database type through DataType, which stays null here. TryCreateLiteral maps a CLR
 * value to the matching subclass, keeping integers in IntegerLiteral while they fit and sending
 * the rest to RealLiteral.
 */
using System;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
    public abstract class Literal
    {
        #region Public Operations

        public abstract string Serialize();

        /// <summary>
        /// Only subclasses that override this, such as the integer and real literals, can be
        /// negated; all others throw.
        /// </summary>
        public virtual void Negate()
        {
            throw new System.NotSupportedException(string.Format("Cannot negate literal of type {0}.", GetType().Name));
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set only by subclasses, and each subclass casts it to its own expected type when
        /// serializing.
        /// </summary>
        public object Value { get; protected set; }

        /// <summary>
        /// Gets the type of database parameter corresponding to this literal.
        /// </summary>
        [Obsolete("Use DataType instead.")]
        public virtual Autodesk.Map.IM.Data.Provider.ParameterType? Type
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the type of database parameter corresponding to this literal.
        /// </summary>
        public virtual Autodesk.Map.IM.Data.Provider.DbDataType? DataType
        {
            get { return null; }
        }
        #endregion

        #region Public Static Operations
        /// <summary>
        /// The checks run in order, so DatabaseValues are turned into geometry before the plain
        /// Geometry test. A null value matches no case and returns false.
        /// </summary>
        public static bool TryCreateLiteral(object value, out Literal literal)
        {
            if (value is byte[])
            {
                literal = new BlobLiteral((byte[])value);
                return true;
            }
            else if (value is DateTime)
            {
                literal = new DateTimeLiteral((DateTime)value);
                return true;
            }
            else if (value is Autodesk.Map.IM.Graphic.DatabaseValues)
            {
                literal = new GeometryLiteral(((Autodesk.Map.IM.Graphic.DatabaseValues)value).BuildGeometry());
                return true;
            }
            else if (value is Autodesk.Map.IM.Graphic.Geometry)
            {
                literal = new GeometryLiteral((Autodesk.Map.IM.Graphic.Geometry)value);
                return true;
            }
            else if (value is byte || value is sbyte || value is short || value is ushort)
            {
                // Small integer types widen to int, so (byte)200 becomes int 200.
                literal = new IntegerLiteral(Convert.ToInt32(value));
                return true;
            }
            else if (value is int && (int)value != int.MinValue)
            {
                literal = new IntegerLiteral((int)value);
                return true;
            }
            else if (value is int || value is uint)
            {
                // int.MinValue and every uint are stored as a long; for example, uint 4000000000
                // becomes long 4000000000.
                literal = new IntegerLiteral(Convert.ToInt64(value));
                return true;
            }
            else if (value is long && (long)value != long.MinValue)
            {
                literal = new IntegerLiteral((long)value);
                return true;
            }
            else if (value is long || value is ulong || value is float || value is decimal)
            {
                // long.MinValue, ulong, float and decimal become a double, and large ulong or
                // decimal values can lose digits. A NaN or infinite float makes the RealLiteral
                // constructor throw instead of this method returning false.
                literal = new RealLiteral(Convert.ToDouble(value));
                return true;
            }
            else if (value is double)
            {
                // A NaN or infinite double also makes RealLiteral throw here.
                literal = new RealLiteral((double)value);
                return true;
            }
            else if (value is string)
            {
                literal = new StringLiteral((string)value);
                return true;
            }
            else
            {
                literal = null;
                return false;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Protected, so only subclasses can create literals.
        /// </summary>
        protected Literal() { }
        #endregion
    }
}
