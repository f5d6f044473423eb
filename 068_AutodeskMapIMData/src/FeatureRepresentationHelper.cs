using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
#if NETFRAMEWORK
#else
using System.Runtime.CompilerServices;
#endif
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Data
{
    internal abstract class FeatureRepresentationHelper
    {
        protected abstract FeatureClass FeatureClass
        {
            get;
        }

        protected abstract Object GetAttributeValue(string name);

        public bool GetStringForUser(string template, out string representation)
        {
            if (null == template)
            {
                throw new ArgumentNullException("template");
            }
            StringBuilder complete = new StringBuilder();
            StringBuilder element = complete;
            bool special = false;
            foreach (char c in template)
            {
                if (special)
                {
                    element.Append(c);
                    special = false;
                }
                else
                {
                    switch (c)
                    {
                        case '\\':
                            special = true;
                            break;
                        case '{':
                            if (!Object.ReferenceEquals(complete, element)) // inside element
                            {
                                representation = null;
#if DEBUG
                                System.Diagnostics.Trace.TraceWarning("unexpected \"{\": no closing \"}\" before");
#endif
                                return false;
                            }
                            element = new StringBuilder();
                            break;
                        case '}':
                            if (Object.ReferenceEquals(complete, element)) // no opening bracket {
                            {
                                representation = null;
#if DEBUG
                                System.Diagnostics.Trace.TraceWarning("unexpected \"}\": no opening \"{\" before");
#endif
                                return false;
                            }
                            string value;
                            if (!ElementRepresentation(element.ToString(), out value))
                            {
                                representation = null;
                                return false;
                            }
                            complete.Append(value);
                            element = complete;
                            break;
                        default:
                            element.Append(c);
                            break;
                    }
                }
            }

            if (!Object.ReferenceEquals(complete, element)) // unclosed bracket {
            {
                representation = null;
#if DEBUG
                System.Diagnostics.Trace.TraceWarning("missing closing bracket \"}\"");
#endif
                return false;
            }
            representation = complete.ToString();
            return true;
        }

        private bool ElementRepresentation(string element, out string formatted)
        {
            string format = null;

            int delim = element.IndexOf(':');
            if (delim > 0)
            {
                format = element.Substring(delim + 1);
                element = element.Substring(0, delim);
            }

            return ElementRepresentation(this, element, format, out formatted);

        }

        private bool ElementRepresentation(Object container, string element, string format, out string formatted)
        {
            int valuePos = 0;
            int squareCount = 0;
            foreach (char c in element)
            {
                bool stop = false;
                switch (c)
                {
                    case '.':
                        if (squareCount == 0)
                        {
                            stop = true;
                        }
                        break;
                    case '[':
                        squareCount++;
                        break;
                    case ']':
                        if (squareCount == 0)
                        {
                            formatted = null;
                            return false;
                        }
                        squareCount--;
                        break;
                }

                if (stop)
                {
                    break;
                }

                valuePos++;
            }

            if (squareCount != 0)
            {
                formatted = null;
                return false;
            }

            string nextElement;
            string name;
            if (valuePos == element.Length)
            {
                name = element;
                nextElement = null;
            }
            else
            {
                nextElement = element.Substring(valuePos + 1);
                name = element.Substring(0, valuePos);
                if (0 == nextElement.Length)
                {
                    formatted = null;
                    return false;
                }
            }

            string parameter = null;
            valuePos = name.IndexOf('[');
            if (valuePos > 0)
            {
                if (']' != name[name.Length-1])
                {
                    formatted = null;
                    return false;
                }

                parameter = name.Substring(valuePos + 1, name.Length - valuePos - 2);
                name = name.Substring(0, valuePos);
            }

            TBConnection connection = FeatureClass.Connection;

            if (null != nextElement)
            {
                if (String.Equals("TB_UNIT", name, StringComparison.InvariantCultureIgnoreCase)) // reference to units: "TB_Unit[Distance].symbol"
                {
                    if (!String.IsNullOrEmpty(parameter))
                    {
                        foreach (UnitTypeDefinition unitTypeDef in UnitTypeDefinitions.UnitTypeDefs())
                        {
                            if (String.Equals(parameter, unitTypeDef.UnitType.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                MeasuringUnit mu = connection.GetUnit(unitTypeDef.UnitType);
                                UnitDefinition unitDef = UnitDefinitions.UnitDef(mu);

                                return FormatUnit(unitDef, nextElement, format, out formatted);
                            }
                        }
                    }

                    formatted = null;
                    return false;
                }

                bool hasParameter = !String.IsNullOrEmpty(parameter);
                long? id;
                if (hasParameter)
                {
                    if (!GetLongValue(parameter, out id)) // element[parameter].field
                    {
                        formatted = null;
                        return false;
                    }
                }
                else
                {
                    id = null;
                }

                if (String.Equals("TB_TOPIC", name, StringComparison.InvariantCultureIgnoreCase)) // reference to topic: "TB_Topic.caption" or "TB_Topic[id].caption"
                {
                    Topic topic;
                    if (!hasParameter)
                    {
                        topic = FeatureClass.ParentTopic;
                    }
                    else
                    {
                        topic = id.HasValue ? FeatureClass.Connection.Topics[id.Value] : null;
                        if (null == topic) // topic not found or null literal
                        {
                            formatted = String.Empty;
                            return true;
                        }
                    }

                    return FormatTopic(topic, nextElement, format, out formatted);
                }

                if (String.Equals("TB_DICTIONARY", name, StringComparison.InvariantCultureIgnoreCase)) // reference to dictionary entry: "TB_Dictionary.caption" or "TB_Dictionary[id].caption"
                {
                    FeatureClass fc;
                    if (!hasParameter)
                    {
                        fc = FeatureClass;
                    }
                    else
                    {
                        fc = id.HasValue ? FeatureClass.Connection.FeatureClasses[id.Value] : null;
                        if (null == fc) // dictionary entry not found or null literal
                        {
                            formatted = String.Empty;
                            return true;
                        }
                    }

                    if (String.IsNullOrEmpty(nextElement))
                    {
                        formatted = fc.Caption;
                        return true;
                    }
                    else
                    {
                        return ElementRepresentation(fc.Entry, nextElement, format, out formatted);
                    }
                }

                Domain domain = connection.Domains[name];
                if (null != domain)
                {
                    DomainEntry entry = null;
                    if (!hasParameter)
                    {
                        bool found = false;
                        if (container is FeatureRepresentationHelper)
                        {
                            FeatureRepresentationHelper helper = (FeatureRepresentationHelper)container;
                            foreach (Relation r in connection.Relations[helper.FeatureClass.Name, false, true])
                            {
                                if (String.Equals(r.ParentTableName, name, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    IConvertible value = helper.GetAttributeValue(r.ChildColumnName) as IConvertible;
                                    if (null != value && System.DBNull.Value != (Object)value)
                                    {
                                        entry = domain.Entries[value.ToInt64(CultureInfo.InvariantCulture)];
                                    }
                                    found = true;
                                    break;
                                }
                            }
                        }

                        if (container is Row)
                        {
                            Row row = (Row)container;
                            String tableName = row.Table.Name;
                            foreach (Relation r in connection.Relations[tableName, false, true])
                            {
                                if (String.Equals(r.ParentTableName, name, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    IConvertible value = row.Attributes.Get(r.ChildColumnName).Value as IConvertible;
                                    if (null != value && System.DBNull.Value != (Object)value)
                                    {
                                        entry = domain.Entries[value.ToInt64(CultureInfo.InvariantCulture)];
                                    }
                                    found = true;
                                    break;
                                }
                            }
                        }

                        if (!found)
                        {
                            formatted = null;
                            return false;
                        }
                    }
                    else if (id.HasValue)
                    {
                        entry = domain.Entries[id.Value];
                    }
                    else
                    {
                        entry = null;
                    }

                    if (null == entry) // domain entry not found
                    {
                        formatted = String.Empty;
                        return true;
                    }

                    if (String.IsNullOrEmpty(nextElement))
                    {
                        formatted = entry.Value;
                        return true;
                    }
                    else
                    {
                        return ElementRepresentation(entry.Row, nextElement, format, out formatted);
                    }
                }
            }

            if (String.IsNullOrEmpty(parameter))
            {
                if (container is FeatureRepresentationHelper)
                {
                    FeatureRepresentationHelper helper = (FeatureRepresentationHelper)container;
                    Attribute attribute = helper.FeatureClass.Attributes[name];
                    if (null != attribute)
                    {
                        if (String.IsNullOrEmpty(nextElement))
                        {
                            return FormatAttributeValue(helper, attribute.Name, format, out formatted);
                        }
                        else
                        {
                            return FormatAttribute(attribute, nextElement, format, out formatted);
                        }
                    }
                }

                if (container is Row)
                {
                    Row row = (Row)container;
                    Attribute attribute = row.Attributes[name];
                    if (null != attribute)
                    {
                        return FormatAttribute(attribute, nextElement, format, out formatted);
                    }
                }
                if (container is MetaDataEntry)
                {
                    return FormatMetaDataEntry((MetaDataEntry)container, element, nextElement, format, out formatted);
                }
            }

            formatted = null;
            return false;
        }

        private static bool FormatAttribute(Attribute attr, string suffix, string format, out string formatted)
        {
            if (null != attr)
            {
                if (String.IsNullOrEmpty(suffix)) // value
                {
                    return FormatAttributeValue(attr, format, out formatted);
                }

                if (String.Equals(suffix, "caption", StringComparison.InvariantCultureIgnoreCase)) // caption property
                {
                    return FormatValue(attr.Caption, format, out formatted);
                }

                if (String.Equals(suffix, "description", StringComparison.InvariantCultureIgnoreCase)) // description property
                {
                    return FormatValue(attr.Description, format, out formatted);
                }

                if (String.Equals(suffix, "name", StringComparison.InvariantCultureIgnoreCase)) // name property
                {
                    return FormatValue(attr.Name, format, out formatted);
                }

                if (String.Equals(suffix, "unit", StringComparison.InvariantCultureIgnoreCase)) // unit symbol
                {
                    return FormatUnit(attr.Unit, null, format, out formatted);
                }

                if (suffix.StartsWith("unit.", StringComparison.InvariantCultureIgnoreCase))
                {
                    return FormatUnit(attr.Unit, suffix.Substring(5), format, out formatted);
                }
            }
            formatted = null;
            return false;
        }

        private static bool FormatUnit(UnitDefinition unit, string suffix, string format, out string formatted)
        {
            if (String.IsNullOrEmpty(suffix) || String.Equals(suffix, "symbol", StringComparison.InvariantCultureIgnoreCase))// unit.symbol
            {
                return FormatValue(unit.DefaultSymbol, format, out formatted);
            }
            else if (String.Equals(suffix, "caption", StringComparison.InvariantCultureIgnoreCase))// unit.caption
            {
                return FormatValue(unit.DefaultCaption, format, out formatted);
            }
            else if (String.Equals(suffix, "type", StringComparison.InvariantCultureIgnoreCase))// unit.type
            {
                UnitTypeDefinition unitType = UnitTypeDefinitions.UnitTypeDef(unit.UnitType);
                return FormatValue(unitType.DefaultCaption, format, out formatted);
            }
            else if (String.Equals(suffix, "id", StringComparison.InvariantCultureIgnoreCase))// unit.id
            {
                return FormatValue((int)unit.Unit, format, out formatted);
            }

            formatted = null;
            return false;
        }

        private static bool FormatAttributeValue(FeatureRepresentationHelper helper, string name, string format, out string formatted)
        {
            Attribute attribute = helper.FeatureClass.Attributes[name];
            if (null == attribute)
            {
                formatted = null;
                return false;
            }
            Object value = helper.GetAttributeValue(attribute.Name);

            return FormatValue(value, format, out formatted);
        }

        private static bool FormatAttributeValue(Attribute attr, string format, out string formatted)
        {
            if (null == attr)
            {
                formatted = null;
                return false;
            }

            return FormatValue(attr.Value, format, out formatted);
        }

        private static bool FormatMetaDataEntry(MetaDataEntry entry, string element, string suffix, string format, out string formatted)
        {
            if (!string.IsNullOrEmpty(suffix)) // no suffix allowed at this position
            {
                formatted = null;
                return false;
            }
            foreach (KeyValuePair<String, Object> pair in entry)
            {
                if (String.Equals(element, pair.Key, StringComparison.InvariantCultureIgnoreCase))
                {
                    return FormatValue(pair.Value, format, out formatted);
                }
            }
            formatted = null;
            return false;
        }

        private static bool FormatTopic(Topic topic, string suffix, string format, out string formatted)
        {
            if (null != topic)
            {
                if (String.IsNullOrEmpty(suffix) || String.Equals(suffix, "caption", StringComparison.InvariantCultureIgnoreCase)) // topic.caption
                {
                    return FormatValue(topic.Caption, format, out formatted);
                }
                else if (String.Equals(suffix, "id", StringComparison.InvariantCultureIgnoreCase)) // topic.id
                {
                    return FormatValue(topic.ID, format, out formatted);
                }
                else if (String.Equals(suffix, "name", StringComparison.InvariantCultureIgnoreCase)) // .name
                {
                    return FormatValue(topic.Name, format, out formatted);
                }
            }
            formatted = null;
            return false;
        }

        private static bool FormatValue(Object value, string format, out string formatted)
        {
            if (null == value || System.DBNull.Value == value)
            {
                formatted = "null";
                return true;
            }

            try
            {
                if (null == format)
                {
                    formatted = String.Format(
                        CultureInfo.CurrentCulture,
                        "{0}", value);
                }
                else
                {
                    formatted = String.Format(
                        CultureInfo.CurrentCulture,
                        "{0:" + format + "}", value);
                }
                return true;
            }
            catch (FormatException)
            {
                formatted = null;
                return false;
            }
        }

        private bool GetLongValue(
            string parameter,
            out long? value)
        {
            long longValue;
            if (long.TryParse(parameter, NumberStyles.Integer, CultureInfo.InvariantCulture, out longValue))
            {
                value = longValue;
                return true;
            }

            string longValueString;
            if (!ElementRepresentation(this, parameter, null, out longValueString))
            {
                value = null;
                return false;
            }

            if (String.IsNullOrEmpty(longValueString) || String.Equals("null", longValueString, StringComparison.InvariantCultureIgnoreCase))
            {
                value = null;
                return true;
            }

            if (long.TryParse(longValueString, NumberStyles.Integer, CultureInfo.CurrentCulture, out longValue))
            {
                value = longValue;
                return true;
            }

            value = null;
            return false;
        }

        public static bool GetAttributeNames(
            FeatureClass fc,
            string template,
            out ICollection<String> attributes)
        {
            if (null == fc)
            {
                throw new ArgumentNullException("fc");
            }
            if (null == template)
            {
                throw new ArgumentNullException("template");
            }
            CollectingFeatureRepresentationHelper helper = new CollectingFeatureRepresentationHelper(fc);
            string result;
            if (helper.GetStringForUser(template, out result))
            {
                attributes = helper.AttributeNames;
                return true;
            }
            else
            {
                attributes = null;
                return false;
            }
        }

        public static FeatureRepresentationHelper Create(Feature feature)
        {
            if (null == feature)
            {
                throw new ArgumentOutOfRangeException("feature");
            }
            return new FeatureRepresentationHelperForFeature(feature);
        }

        public static FeatureRepresentationHelper Create(FeatureClass fc, IDictionary<String,int> map, Object[] values)
        {
            if (null == fc)
            {
                throw new ArgumentNullException("fc");
            }
            if (null == map)
            {
                throw new ArgumentNullException("map");
            }
            if (null == values)
            {
                throw new ArgumentNullException("values");
            }
            return new FeatureRepresentationHelperForData(fc, map, values);
        }

        protected FeatureRepresentationHelper()
        {
        }

        #region "non-standards-compliant" attribute-collection helper

        private class CollectingFeatureRepresentationHelper : FeatureRepresentationHelper
        {
            private FeatureClass  fc;
            private Autodesk.Map.IM.Collections.Generic.HashSet<String> attributeNames;

            internal CollectingFeatureRepresentationHelper(FeatureClass fc)
            {
                this.fc = fc;
                this.attributeNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.Ordinal);
            }

            internal ICollection<String> AttributeNames
            {
                get
                {
                    return attributeNames;
                }
            }

            protected override FeatureClass FeatureClass
            {
                get
                {
                    return fc;
                }
            }

            protected override object GetAttributeValue(string name)
            {
                Attribute attr = fc.Attributes[name];
                if (null == attr)
                {
                    return null;
                }
                attributeNames.Put(attr.Name);
                return (1).ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion 

        #region attribute value accessors
        private class FeatureRepresentationHelperForFeature : FeatureRepresentationHelper
        {
            private Feature f;

            internal FeatureRepresentationHelperForFeature(Feature f)
            {
                this.f = f;
            }

            protected override FeatureClass FeatureClass
        	{
                get
                {
                    return f.FeatureClass;
                }
        	}

            protected override Object GetAttributeValue(string name)
            {
                Attribute attr = f.Attributes[name];
                if (null == attr || attr.IsDBNull)
                {
                    return null;
                }
                return attr.Value;
            }
        }
    
        private class FeatureRepresentationHelperForData : FeatureRepresentationHelper
        {
            private FeatureClass fc;
            private IDictionary<String, int> map;
            private Object[] values;

            internal FeatureRepresentationHelperForData(FeatureClass fc, IDictionary<String, int> map, Object[] values)
            {
                this.fc = fc;
                this.map = map;
                this.values = values;
            }

            protected override FeatureClass FeatureClass
            {
                get
                {
                    return fc;
                }
            }

            protected override Object GetAttributeValue(string name)
            {
                int position;
                if (!map.TryGetValue(name, out position))
                {
                    return null;
                }
                Object value = values[position];
                if (System.DBNull.Value == value)
                {
                    return null;
                }
                return value;
            }
        }
        #endregion
    }
}
