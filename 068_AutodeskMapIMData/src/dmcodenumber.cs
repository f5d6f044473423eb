#region Namespaces
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Autodesk.Map.IM.Tools.PropertyGrid;
using JetBrains.Annotations;
#endregion

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// The code number of a <c>CodedEntity</c> or any other data model componentwith 3 levels
    /// </summary>    
    [Serializable]
    [TypeConverter(typeof(DMCodeNumberTypeConverter))]
    public class DMCodeNumber : IComparable<DMCodeNumber>, IComparable, IEquatable<DMCodeNumber>, ICloneable,  IXmlSerializable
    {

        private int company;
        private int code;
        private int subCode;
        private List<XmlAttribute> unknownAttributes;

        /// <summary>
        /// These are the three separators Parse accepts; each one on its own splits the sections.
        /// Two separators in a row give an empty section, which is rejected.
        /// </summary>
        private static readonly char[] splitChars = new[] { '.', ',', ' ' };

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <c>DMCodeNumber</c> class.
        /// </summary>
        public DMCodeNumber()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <c>DMCodeNumber</c> class.
        /// </summary>
        /// <param name="value">
        /// String in form of cop/corp.code.subcode. Exactly 3 sections of numbers are expected.
        /// These can be split by '.', ',' or ' '.
        /// Example: "1.1.1" or "1001.2002.3003".
        /// </param>
        /// <exception cref="ArgumentNullException">If the value parameter is <c>null</c>.</exception>
        /// <exception cref="DataModelCodeMalformedException">The value string is invalid</exception>       
        [Exception.BlameCallerForException(typeof(DataModelCodeMalformedException))]
        public DMCodeNumber([NotNull] string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            this.Parse(value);
        }

        /// <summary>
        /// Initializes a new instance of the <c>DMCodeNumber</c> class.
        /// </summary>
        /// <param name="company">The company or coproration number.</param>
        /// <param name="code">The 2nd level code number.</param>
        /// <param name="subCode">The 3rd level code number.</param>
        public DMCodeNumber(int company, int code, int subCode)
        {
            if (company < 0)
            {
                throw new ArgumentOutOfRangeException("company", company, "Values less than 0 aren't valid.");
            }
            if (code < 0)
            {
                throw new ArgumentOutOfRangeException("code", code, "Values less than 0 aren't valid.");
            }
            if (subCode < 0)
            {
                throw new ArgumentOutOfRangeException("subCode", subCode, "Values less than 0 aren't valid.");
            }
            this.company = company;
            this.code = code;
            this.subCode = subCode;
        }

        #endregion

        #region Properties

        [PropertyOrder(10)]
        public int Company
        {
            get { return company; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", value, "Values less than 0 aren't valid.");
                }
                company = value;
            }
        }
        [PropertyOrder(20)]
        public int Code
        {
            get { return code; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", value, "Values less than 0 aren't valid.");
                }
                code = value;
            }
        }
        [PropertyOrder(30)]
        public int SubCode
        {
            get { return subCode; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", value, "Values less than 0 aren't valid.");
                }
                subCode = value;
            }
        }
        #endregion

        #region Parsing

        private void Parse([NotNull] string value)
        {
            string[] parts = value.Split(splitChars);
            // Exactly three sections are required: company, code and subcode.
            if (parts.Length != 3)
            {
                throw new DataModelCodeMalformedException(value);
            }
            int[] numbers = new int[parts.Length];
            for (int index = 0; index < parts.Length; index++)
            {
                int number;
                // NumberStyles.None allows digits only, with no sign, spaces or group separators,
                // so negative values are impossible here. The range checks of the other
                // constructor are therefore kept. Values above int.MaxValue fail to parse.
                if (!int.TryParse(parts[index], NumberStyles.None, CultureInfo.InvariantCulture, out number))
                {
                    throw new DataModelCodeMalformedException(value);
                }
                numbers[index] = number;
            }
            // The fields are assigned only after all three parts have parsed, so a failed parse
            // leaves the earlier values untouched.
            company = numbers[0];
            code = numbers[1];
            subCode = numbers[2];
        }

        #endregion

        #region XML Interface
        [CanBeNull]
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }


        void IXmlSerializable.ReadXml([NotNull] XmlReader reader)
        {
            // The reader can be positioned on an attribute, so it is first moved back to the
            // element before the attributes are read.
            reader.MoveToElement();//ReadStartElement() pattern, see ReadXml docs: http://msdn.microsoft.com/en-us/library/system.xml.serialization.ixmlserializable.readxml(v=vs.110).aspx
            // Attributes on the element carry no meaning for the code. They are kept so that
            // WriteXml can write them out again unchanged.
            if (reader.MoveToFirstAttribute())
            {
                XmlDocument doc = new XmlDocument();
                unknownAttributes = new List<XmlAttribute>();
                do
                {
                    // ReadNode turns the current attribute into an XmlAttribute node owned by a
                    // scratch document, so it stays usable after the reader moves on.
                    XmlAttribute attr = (XmlAttribute)doc.ReadNode(reader);
                    unknownAttributes.Add(attr);
                } while (reader.MoveToNextAttribute());
            }
            // The reader is moved back to the element so that ReadString reads its text content
            // rather than an attribute value.
            reader.MoveToElement();
            string value = reader.ReadString();
            // The text content must follow the three-section format; otherwise
            // DataModelCodeMalformedException is thrown.
            this.Parse(value);
            // This consumes the end tag, so the reader is left after the element, as the
            // serializer expects.
            reader.ReadEndElement(); ;
        }
        #endregion //XMLreadWrite//

        #region XML Writing
        void IXmlSerializable.WriteXml([NotNull] XmlWriter writer)
        {
            // Only attributes read earlier by ReadXml are written back. The element itself is
            // written by the serializer, so only attributes and text are added here.
            if (unknownAttributes != null)
            {
                foreach (XmlAttribute attr in unknownAttributes)
                {
                    // The attributes must be written before the text, because XmlWriter does not
                    // accept attributes after element content.
                    attr.WriteTo(writer);
                }
            }
            // Writes the dotted invariant form, which ReadXml's Parse can read back.
            writer.WriteString(ToString());
        }
        #endregion

        #region ToString

        /// <summary>
        /// Gets numbers in a form of cop/corp.code.subcode, seperated by dots("."),
        /// unit is ignored.
        /// using InvariantCulture formatting and specifically decimal separators.
        /// </summary>
        /// <returns>
        /// String in form of cop/corp.code.subcode, using CultureInfo.InvariantCulture
        /// formatting and specifically decimal separators.
        /// </returns>
        [NotNull]
        public override string ToString()
        {
            // Invariant culture keeps digits and formatting the same on every machine, for example
            // 1001.2002.3003, so the output always parses back.
            return Company.ToString(CultureInfo.InvariantCulture) + "." + Code.ToString(CultureInfo.InvariantCulture) + "." + SubCode.ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Equals
        /// <summary>
        /// Indicates whether a specified <c>DMCodeNumber</c> object
        /// is the same as the current instance.
        /// </summary>
        /// <param name="obj">
        /// Object to compare with the current instance
        /// </param>
        /// <returns>
        /// True if the specified object is the same as the current instance.
        /// Otherwise, false.
        /// </returns>
        public override bool Equals([CanBeNull] Object obj)
        {
            DMCodeNumber other = obj as DMCodeNumber;
            // Any object that is not a DMCodeNumber, including null, is unequal.
            return null != other && this.Equals(other);
        }
        #endregion Equals

        #region GetHashCode
        /// <summary>
        /// Returns a 32-Bit signed integer hashcode for the current instance.
        /// </summary>
        /// <returns>
        /// A 32-Bit signed integer hashcode for the current instance
        /// </returns>
        public override int GetHashCode()
        {
            // Company is rotated left by 8 bits and subcode right by 8 bits, so equal numbers at
            // different levels hash differently. For example, 1.0.0 gives 256, 0.1.0 gives 1 and
            // 0.0.1 gives 16777216.
            int hash = (this.Company << 8) | (int)((uint)this.Company >> 24);
            // Code is mixed in without rotation. Because the setters are public, a number used as
            // a dictionary key must not change afterwards.
            hash ^= this.Code;
            hash ^= (this.SubCode << 24) | (int)((uint)this.SubCode >> 8);
            return hash;
        }
        #endregion GetHashCode

        #region Operator overloads

        /// <summary>
        /// Tells if the two <c>DMCodeNumber</c> are equal via an '==' operation.
        /// </summary>
        /// <param name="left">First <c>DMCodeNumber</c> object.</param>
        /// <param name="right">Second  <c>DMCodeNumber</c> object.</param>
        /// <returns>true if the to object are equal, false if not.</returns>
        public static bool operator ==([CanBeNull]DMCodeNumber left, [CanBeNull]DMCodeNumber right)
        {
            // The cast to object compares references, so this does not call this operator again.
            if (null == (object)left)
            {
                return null == (object)right;
            }
            return left.Equals(right);
        }

        /// <summary>
        /// Tells if the two <c>DMCodeNumber</c> are different via an '!=' operation.
        /// </summary>
        /// <param name="left">First <c>DMCodeNumber</c> object.</param>
        /// <param name="right">Second  <c>DMCodeNumber</c> object.</param>
        /// <returns>true if the to object are different, false if not.</returns>
        public static bool operator !=([CanBeNull]DMCodeNumber left, [CanBeNull]DMCodeNumber right)
        {
            return !(left == right);
        }
        #endregion Operator overloads


        #region IComparable

        /// <summary>
        /// Tells if the given <c>DMCodeNumber</c> is lesser (-1), equal (0) or greater (+1).
        /// </summary>
        /// <param name="other">The incomming <c>DMCodeNumber</c>.</param>
        /// <returns>-1 if lesser, 0 if equal and +1 if greater.</returns>
        public int CompareTo([CanBeNull] DMCodeNumber other)
        {
            // Null sorts before every number, so a non-null number is always greater.
            if (null == other)
            {
                return 1;
            }

            // Numbers sort by company first, then by code, then by subcode, in numeric order; for
            // example 1.10.0 sorts after 1.9.5.
            if (this.Company < other.Company)
            {
                return -1;
            }
            else if (this.Company > other.Company)
            {
                return 1;
            }
            else
            {
                if (this.Code < other.Code)
                {
                    return -1;
                }
                else if (this.Code > other.Code)
                {
                    return 1;
                }
                else
                {
                    if (this.SubCode < other.SubCode)
                    {
                        return -1;
                    }
                    else if (this.SubCode > other.SubCode)
                    {
                        return 1;
                    }
                    return 0; //equals
                }
            }
        }

        /// <summary>
        /// Tells if the given parameter is lesser (-1), equal (0) or greater (+1).
        /// </summary>
        /// <param name="obj">The incomming object.</param>
        /// <returns>-1 if lesser, 0 if equal and +1 if greater.</returns>
        public int CompareTo([CanBeNull] object obj)
        {
            // An object of any other type, like null, makes this number compare as greater.
            return this.CompareTo(obj as DMCodeNumber);
        }
        #endregion IComparable


        #region IEquatable implementation
        /// <inheritdoc />
        public bool Equals([CanBeNull]DMCodeNumber other)
        {
            return null != other
                && this.Company == other.Company
                && this.Code == other.Code
                && this.SubCode == other.SubCode;
        }
        #endregion

        #region ICloneable implementation
        /// <inheritdoc />
        public object Clone()
        {
            // A new instance with the same three numbers. Attributes kept from XML are not copied.
            return new DMCodeNumber(Company, Code, SubCode);
        }
        #endregion
    }

    #region Type Converter

    /// <summary>
    /// DMCodeNumber type converter for PropertyGrid control entries.
    /// </summary>
    public class DMCodeNumberTypeConverter : PropertySorter
    
    {
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <returns>
        /// True if this converter can perform the conversion; otherwise, false.
        /// </returns>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">The type you want to convert from.</param>
        public override bool CanConvertFrom([NotNull] ITypeDescriptorContext context, [NotNull] Type sourceType)
        {
            // Only string input is reported as convertible, although ConvertFrom also passes a
            // DMCodeNumber through unchanged.
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Converts the given value to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <exception cref="T:System.Exception">
        /// The conversion cannot be performed.
        /// </exception>
        [CanBeNull]
        public override object ConvertFrom([NotNull] ITypeDescriptorContext context, [NotNull] CultureInfo culture, [NotNull] object value)
        {
            if (value is string)
            {
                // A malformed string throws from the DMCodeNumber constructor instead of returning
                // null.
                return new DMCodeNumber((string)value);
            }
            if (value is DMCodeNumber)
            {
                return value;
            }
            return base.ConvertFrom(context, culture, value);
        }
        /// <summary>
        /// Returns whether this converter can convert the object to the specified type, using the specified context.
        /// </summary>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="destinationType">A <see cref="T:System.Type"/> that represents the type you want to convert to.</param>
        public override bool CanConvertTo([NotNull] ITypeDescriptorContext context, [NotNull] Type destinationType)
        {
            return destinationType == typeof(string) || destinationType == typeof(DMCodeNumber);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/>. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="destinationType"/> parameter is null.
        /// </exception>
        /// <exception cref="T:System.NotSupportedException">
        /// The conversion cannot be performed.
        /// </exception>
        [CanBeNull]
        public override object ConvertTo([NotNull] ITypeDescriptorContext context, [NotNull] CultureInfo culture, [NotNull] object value, [NotNull] Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value != null)
                {
                    // A null value falls through to the base converter instead of giving a string.
                    return value.ToString();
                }
            }
            else if (destinationType == typeof(DMCodeNumber))
            {
                // Conversion to DMCodeNumber is reported as supported, but it always gives null.
                return null;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    };
    #endregion //TypeConverter
}
