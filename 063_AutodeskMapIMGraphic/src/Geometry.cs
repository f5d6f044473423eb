namespace Autodesk.Map.IM.Graphic
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;
    using JetBrains.Annotations;

    /// <summary>
    /// Represents a geometry with different ordinate spaces, and topologies.
    /// </summary>
    [Serializable]
    public abstract class Geometry : ICloneable
    {
        #region Constructors
        
        protected Geometry()
        {
        }
        #endregion Constructors

        #region Methods

        public abstract object Clone();

        public abstract BoundingCube Bounds { get; }

        public abstract override bool Equals(object obj);

        public abstract override int GetHashCode();

        /// <summary>
        /// Tests for geometry equality in the xy plane within the given tolerance value.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public abstract bool Tolerance2DEquals(Geometry g, double tolerance);

        /// <summary>
        /// Tests for geometry equality in the xyz space within the given tolerance value.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public abstract bool Tolerance3DEquals(Geometry g, double tolerance);

        /// <summary>
        /// Returns a predicate that tests if two geometries AnyInteract2DPredicate in the xy plane within the 
        /// given tolerance value.
        /// </summary>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public abstract Predicate<Geometry> AnyInteract2DPredicate(double tolerance);
        /// <summary>
        /// Returns a predicate that tests if two geometries touch in the xy plane within the given tolerance value.
        /// </summary>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public abstract Predicate<Geometry> Touch2DPredicate(double tolerance);
        public abstract Predicate<Geometry> Inside2DPredicate(double tolerance);
        public abstract Predicate<Geometry> Contains2DPredicate(double tolerance);
        public abstract Predicate<Geometry> Equals2DPredicate(double tolerance);
        public abstract Predicate<Geometry> CoveredBy2DPredicate(double tolerance);
        public abstract Predicate<Geometry> Covers2DPredicate(double tolerance);
        public abstract Predicate<Geometry> On2DPredicate(double tolerance);
        public abstract Predicate<Geometry> OverlapBdyIntersect2DPredicate(double tolerance);
        public abstract Predicate<Geometry> OverlapBdyDisjoint2DPredicate(double tolerance);
        public abstract Predicate<Geometry> WithinDistance2DPredicate(double distance);
        public abstract Func<Geometry, double> Distance2DFunction();

        public abstract void RoundGeometry(int digits);

        /// <summary>
        /// Validate the <see cref="Geometry"/> values for various constraints.  A value of <b>false</b>
        /// indicated an invalid <see cref="Geometry"/>.
        /// </summary>
        /// <param name="tolerance"></param>
        /// <returns>Returns a value indicating whether the geometry is valid.</returns>
        public abstract bool ValidateGeometry(double tolerance);

        /// <summary>
        /// Linearize arcs by using the input tolerance value.
        /// </summary>
        /// <param name="tolerance"></param>
        public abstract void LinearizeArcs2D(double tolerance);

        /// <summary>
        /// No longer used, database values now depend on database.
        /// </summary>
        /// <param name="gtype">Geometry type.</param>
        /// <param name="x">x value.</param>
        /// <param name="y">y value.</param>
        /// <param name="z">z value.</param>
        /// <param name="elemInfo">The Element Information array.</param>
        /// <param name="ordinates">The Ordinate array.</param>
        /// <param name="srid">The Spatial reference id.</param>
        /// <param name="numDigits">The number of digits of precision.</param>
        /// <returns></returns>
        [Obsolete("No longer used, database values now depend on database.", true)]
        public static string BuildSqlCommandString(int gtype, double x, double y, double z, IEnumerable<int> elemInfo, IEnumerable<double> ordinates, int srid, int numDigits)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No longer used, database values now depend on database.
        /// </summary>
        /// <param name="gtype">Geometry type.</param>
        /// <param name="x">x value.</param>
        /// <param name="y">y value.</param>
        /// <param name="z">z value.</param>
        /// <param name="elemInfo">The Element Information array.</param>
        /// <param name="ordinates">The Ordinate array.</param>
        /// <param name="srid">The Spatial reference id.</param>
        /// <param name="numDigits">The number of digits of precision.</param>
        /// <returns></returns>
        [Obsolete("No longer used, database values now depend on database.", true)]
        public static string BuildSqlLoaderString(int gtype, double x, double y, double z, ICollection elemInfo, ICollection ordinates, int srid, int numDigits)
        {
            throw new NotSupportedException();
        }
        #endregion Methods

        /// <summary>
        /// For XML serialization use only. Do not call from user code.
        /// </summary>
        [CanBeNull]
        [XmlAnyAttribute]
        [Browsable(false)]
        public List<XmlAttribute> UnknownAttributes
        {
            get
            {
                return unknownAttributes;
            }
            set
            {
                unknownAttributes = value;
            }
        }

        /// <summary>
        /// For XML serialization only. Do not call from user code.
        /// </summary>
        [CanBeNull]
        [XmlAnyElement]
        [Browsable(false)]
        public List<XmlElement> UnknownElements
        {
            get
            {
                return unknownElements;
            }
            set
            {
                unknownElements = value;
            }
        }

        // Read the member data attribute of the current node.
        protected void ReadUnknownAttributes([NotNull]XmlReader reader)
        {
            if (reader.MoveToFirstAttribute())
            {
                var document = new XmlDocument();
                if (UnknownAttributes == null)
                {
                    UnknownAttributes = new List<XmlAttribute>();
                }
                do
                {
                    var attribute = (XmlAttribute)document.ReadNode(reader);
                    UnknownAttributes.Add(attribute);
                } while (reader.MoveToNextAttribute());
            }

            reader.MoveToElement();
        }

        // Write the member data for the attributes to the stream.
        protected void WriteUnknownAttributes([NotNull]XmlWriter writer)
        {
            if (UnknownAttributes == null)
            {
                return;
            }
            foreach (var attribute in UnknownAttributes)
            {
                attribute.WriteTo(writer);
            }
        }

        // Read a node from the member data and add it to the list.
        protected void ReadUnknownElement([NotNull]XmlReader reader)
        {
            var document = new XmlDocument();
            if (UnknownElements == null)
            {
                UnknownElements = new List<XmlElement>();
            }

            var element = (XmlElement)document.ReadNode(reader);
            UnknownElements.Add(element);
        }

        // Write the member data for the elements to the stream.
        protected void WriteUnknownElements([NotNull]XmlWriter writer)
        {
            if (UnknownElements == null) return;

            foreach (var element in UnknownElements)
            {
                element.WriteTo(writer);
            }
        }

        protected void LogUnexpectedNode([NotNull] XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            var lineInfo = reader as IXmlLineInfo;
            if (lineInfo != null && lineInfo.HasLineInfo())
            {
                logger.WarnFormat("Unexpected node: name = {0}; type = {1}; Position: ({2},{3})", 
                    reader.LocalName, reader.NodeType,
                    lineInfo.LineNumber, lineInfo.LinePosition);
            }
            else
            {
                logger.WarnFormat("Unexpected node: name = {0}; type = {1}; Position: unknown)",
                    reader.LocalName, reader.NodeType);
            }
            
            if (reader.NodeType == XmlNodeType.Element)
            {
                reader.Skip();
            }
            else
            {
                reader.Read();
            }
        }

        [NotNull, StringFormatMethod("message")]
        protected XmlException CreateXmlException([NotNull]string message, [CanBeNull]params object[] args)
        {
            return CreateXmlException(null, message, args);
        }

        [NotNull, StringFormatMethod("message")]
        protected XmlException CreateXmlException(
            [CanBeNull]Exception innerException, [NotNull]string message, [CanBeNull]params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                message = string.Format(
                    CultureInfo.CurrentCulture, message, args);
            }

            return new XmlException(message, innerException);
        }

        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [NonSerialized]
        private List<XmlAttribute> unknownAttributes;

        [NonSerialized]
        private List<XmlElement> unknownElements;
    }
}
