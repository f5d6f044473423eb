/*
 * Wraps an FDO class definition with state the expression editor needs: the source it came from,
 * an id that tells apart classes with the same name, filter strings, a selection flag and a list
 * of extended capabilities. Properties builds a name-keyed table from the class and its base
 * classes on first use, and calculated properties added later go into the same table.
 * CommitCalculatedProperties links calculated properties that refer to each other, checks for
 * cycles and then parses them in dependency order to set their evaluated types. It takes its
 * operators and functions from the capability intersection that CachedCapabilities builds on first
 * use. Dispose releases the wrapped class and each capability in the list.
 */
using System;
using System.Collections;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    public class ExtendedFdoClass : IDisposable
    {
        private OSGeo.FDO.Schema.ClassDefinition fdoClass;
        private System.Collections.ArrayList extendedCapabilities;
        private string geometryColumnName;
        private object tag;
        private string extendedClassId;
        private string sourceName;
        private bool isSelected;
        private string filterValue;
        private string uncommonFilterValue;
        /// <summary>
        /// Stays null until the Properties getter first runs. It uses the default Hashtable
        /// comparer, so property names are matched case-sensitively, unlike the constants table in
        /// CommitCalculatedProperties.
        /// </summary>
        private System.Collections.Hashtable properties;
        /// <summary>
        /// Built on the first read of CachedCapabilities and never rebuilt, so capabilities added
        /// to the list after that read do not change it.
        /// </summary>
        private ExtendedCapabilityHolder cachedCapabilities;
        private string validFilterValue; //Used when filter is valid and has been parsed
        private bool disposed;

        /// <summary>
        /// isSelected starts true and the strings start empty. geometryColumnName is left null so
        /// its getter knows it still has to work the value out.
        /// </summary>
        public ExtendedFdoClass(OSGeo.FDO.Schema.ClassDefinition fdoClass)
        {
            this.fdoClass = fdoClass;
            extendedCapabilities = new System.Collections.ArrayList();
            sourceName = "";
            isSelected = true;
            uncommonFilterValue = "";
            filterValue = "";
            validFilterValue = "";
            extendedClassId = "";
        }

        public ExtendedFdoClass(OSGeo.FDO.Schema.ClassDefinition fdoClass, string filterValue)
        {
            this.fdoClass = fdoClass;
            extendedCapabilities = new System.Collections.ArrayList();
            sourceName = "";
            isSelected = true;
            this.filterValue = filterValue;
            uncommonFilterValue = "";
            validFilterValue = "";
            extendedClassId = "";
        }

        /// <summary>
        /// The wrapped class and the capabilities are disposed only when disposing is true, that
        /// is, through Dispose() and not from the finalizer. The disposed flag makes any later call
        /// do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                    using (fdoClass) { }

                if (disposing && extendedCapabilities != null && extendedCapabilities.Count != 0)
                {
                    foreach (object obj in extendedCapabilities)
                    {
                        // Each item is cast to ExtendedFdoCapability, so an item of any other type
                        // in the list throws InvalidCastException at this point.
                        using (((ExtendedFdoCapability)obj)) { }
                    }
                    extendedCapabilities.Clear();
                }

                disposed = true;

                // Stops the finalizer from running Dispose(false) later on an object that has
                // already been cleaned up.
                if (disposing)
                    System.GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            if (!disposed)
            {
                Dispose(true);
            }
        }

        ~ExtendedFdoClass()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns false and changes nothing when the name is already used by a schema property or
        /// a calculated property. Calling it loads the lazy property table first, and the FDO data
        /// and property types are turned into a FeatureDataType for the new holder.
        /// </summary>
        public bool AddCalculatedProperty(string name, string expression, OSGeo.FDO.Schema.DataType dataType,
            OSGeo.FDO.Schema.PropertyType propType)
        {
            System.Collections.Hashtable properties = Properties;

            //We cannot add a property with the same name
            if (properties[name] != null)
                return false;

            FeatureDataType fdt = UtilsFdoCapabilities.ConvertFdoTypeToFeatureDataType(dataType, propType);
            PropertyDefinitionHolder prop = new PropertyDefinitionHolder(name, expression, fdt, this);
            properties.Add(prop.Name, prop);
            return true;
        }

        /// <summary>
        /// Same duplicate rule as the overload above, but the new holder gets
        /// FeatureDataType.Unknown as its data type.
        /// </summary>
        public bool AddCalculatedProperty(string name, string expression)
        {
            System.Collections.Hashtable properties = Properties;

            //We cannot add a property with the same name
            if (properties[name] != null)
                return false;

            PropertyDefinitionHolder prop = new PropertyDefinitionHolder(name, expression,
                FeatureDataType.Unknown, this);
            properties.Add(prop.Name, prop);
            return true;
        }

        /// <summary>
        /// Returns null for an unknown name. Because of the as cast, it also returns null when the
        /// stored value does not implement IPropertyDefinitionInfo.
        /// </summary>
        public IPropertyDefinitionInfo GetProperty(string name)
        {
            return Properties[name] as IPropertyDefinitionInfo;
        }


        /// <summary>
        /// Returns at once when there are no calculated properties. Otherwise the parser is given
        /// every property, the capability operators and functions, and the constants TRUE and
        /// FALSE. Links between properties are built only when at least two calculated properties
        /// exist, because a single one has no other calculated property to refer to.
        /// </summary>
        public void CommitCalculatedProperties()
        {
            CycleDetector detector = new CycleDetector();
            ExpressionParser parser;
            System.Collections.Hashtable constants;
            ConstantDefinition cd;

            //Find all calculated properties and link to them using the 
            //network
            foreach (PropertyDefinitionHolder property in Properties.Values)
            {
                // Only calculated properties go into the network, because only their expressions
                // can depend on other properties.
                if (property.IsCalculation)
                    detector.Network.Add(property.Name, new NetworkItem(property));
            }

            if (detector.Network.Count == 0)
                return;

            parser = new ExpressionParser();
            parser.SetProperties(Properties);
            parser.SetOperators(Operators.Values);
            parser.SetFunctions(Functions);

            // The constants table ignores case, so "true" and "True" both match the TRUE constant.
            constants = new System.Collections.Hashtable(System.StringComparer.CurrentCultureIgnoreCase);
            cd = null;
            cd = new ConstantDefinition("TRUE", EvaluatedType.Boolean);
            constants.Add(cd.Name, cd);

            cd = new ConstantDefinition("FALSE", EvaluatedType.Boolean);
            constants.Add(cd.Name, cd);
            parser.SetConstants(constants);

            //If there is more than one calculated property
            //run the cycle detector
            if (detector.Network.Count > 1)
            {
                foreach (NetworkItem item in detector.Network.Values)
                {
                    //We are using a try block here because the Expression may be
                    //invalid (The actual expression validation code will take care
                    //of the expressions later)
                    try
                    {
                        string expression = item.Property.Expression;
                        // An invalid expression can throw here. The catch below then skips the
                        // remaining links for that item only, and the other items are still
                        // linked.
                        System.Collections.ArrayList chunks = parser.GetSplitExpression(expression);

                        foreach (ExpressionChunk chunk in chunks)
                        {
                            if (chunk.Type == ExpressionItemType.Property)
                            {
                                // The chunk's start and length cut the name out of the original
                                // text. For example, in "A + B" a property chunk at position 4
                                // with length 1 gives "B". The network lookup keeps only
                                // references to other calculated properties, so references to
                                // plain schema properties add no links.
                                string propertyName = expression.Substring(chunk.StartPos, chunk.Length);
                                NetworkItem connection = detector.Network[propertyName] as NetworkItem;
                                if (connection != null)
                                {
                                    // The dependency list is created the first time one is needed
                                    // and then reused, so each link is recorded both on the
                                    // property and on the network item.
                                    System.Collections.ArrayList dependencies = item.Property.Dependecies;
                                    if (dependencies == null)
                                    {
                                        dependencies = new System.Collections.ArrayList();
                                        item.Property.Dependecies = dependencies;
                                    }
                                    dependencies.Add(connection.Property);
                                    item.Connections.Add(connection);
                                }
                            }
                        }
                    }
                    catch { }
                }
            }

            //Apply cycle detection
            if (!detector.HasCycle())
            {
                //Create an ordered array of property definitions. Each calculated property
                //must come after the properties that it is based in. The evaluation order
                //algorithm will do it.
                detector.UpdateEvaluateOrder();
                // This whole block is skipped when a cycle exists, so the calculated properties in
                // that case are not parsed here. Otherwise the items are copied out and sorted
                // with NetworkItemComparer into the order described above.
                NetworkItem[] array = new NetworkItem[detector.Network.Count];
                detector.Network.Values.CopyTo(array, 0);
                System.Array.Sort(array, new NetworkItemComparer());

                // From here on only the sorted array is used, so the network can be emptied.
                detector.Network.Clear();

                foreach (NetworkItem item in array)
                {
                    //Only parse the ones that are not already parsed
                    if (item.Property.EvaluatedType == EvaluatedType.Unknown ||
                        item.Property.EvaluatedType == EvaluatedType.Null)
                    {
                        // Properties are parsed in sorted order, so each one is parsed after the
                        // properties it is based on. A parse failure leaves that property's
                        // evaluated type as it was.
                        try
                        {
                            //valid calculated properties must not use GetDependencies
                            parser.ParseExpression(item.Property.Expression);
                            item.Property.UpdateEvaluatedType(parser.EvaluateResult());
                        }
                        catch { } //Normal exceptions from expression error. This must go silenty
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new dictionary on each call that maps every non-geometry property name to
        /// whether its evaluated type is String. For example, a calculated property that evaluated
        /// to String maps to true, while one left Unknown maps to false.
        /// </summary>
        public System.Collections.Generic.IDictionary<string, bool> ExtendedClassProperties
        {
            get
            {
                System.Collections.Generic.Dictionary<string, bool> expressionProperties = new System.Collections.Generic.Dictionary<string, bool>();
                foreach (PropertyDefinitionHolder prop in Properties.Values)
                {
                    if (prop.DataType != FeatureDataType.Geometry)
                        expressionProperties.Add(prop.Name, prop.EvaluatedType == EvaluatedType.String);
                }
                return expressionProperties;
            }
        }

        /// <summary>
        /// Builds the table once, on first access, by walking the class and then each BaseClass up
        /// the chain and wrapping every property in a holder. A name that appears again in a base
        /// class makes Hashtable.Add throw. The catch ignores that exception and the table keeps
        /// whatever was added before it.
        /// </summary>
        internal Hashtable Properties
        {
            get
            {
                if (properties != null)
                    return properties;

                properties = new System.Collections.Hashtable();
                // With no class the table stays empty but is still cached, so later calls do not
                // try again.
                if (fdoClass != null)
                {
                    try
                    {
                        OSGeo.FDO.Schema.ClassDefinition classDef = fdoClass;
                        do
                        {
                            OSGeo.FDO.Schema.ClassDefinition lastClassDef;
                            using (OSGeo.FDO.Schema.PropertyDefinitionCollection propertyDefinitionCollection = classDef.Properties)
                            {
                                for (int index = 0; index < propertyDefinitionCollection.Count; ++index)
                                {
                                    // Each definition is disposed as soon as its holder has been
                                    // constructed.
                                    using (OSGeo.FDO.Schema.PropertyDefinition propertyDefinition = propertyDefinitionCollection[index])
                                    {
                                        properties.Add(propertyDefinition.Name, new PropertyDefinitionHolder(propertyDefinition, this));
                                    }
                                }
                            }
                            lastClassDef = classDef;
                            classDef = classDef.BaseClass;

                            if (lastClassDef != fdoClass)
                            {
                                // The base classes are created by us based on the first class,
                                // so they are disposed here. The first class belongs
                                // to the caller and must not be disposed.
                                lastClassDef.Dispose();
                            }
                        } while (classDef != null);
                    }
                    catch (Exception)
                    {
                        //This class is not accessible, ignore
                    }
                }
                return properties;
            }
        }

        internal Hashtable Operators
        {
            get
            {
                // Reading this builds the capability intersection if it has not been built yet,
                // and the same holds for Functions.
                return CachedCapabilities.Operators;
            }
        }

        internal Hashtable Functions
        {
            get
            {
                return CachedCapabilities.FunctionDefinitions;
            }
        }

        /// <summary>
        /// Worked out once and cached, with an empty string when no geometry is found. fdoClass
        /// must not be null here, because its ClassType is read before any check. A feature class
        /// uses its declared geometry property first.
        /// </summary>
        public virtual string GeometryColumnName
        {
            get
            {
                if (geometryColumnName == null)
                {
                    if (fdoClass.ClassType == OSGeo.FDO.Schema.ClassType.ClassType_FeatureClass)
                    {
                        OSGeo.FDO.Schema.FeatureClass featureClass = (OSGeo.FDO.Schema.FeatureClass)fdoClass;
                        if (featureClass.GeometryProperty != null)
                            geometryColumnName = featureClass.GeometryProperty.Name;
                    }

                    if (geometryColumnName == null)
                    {
                        //We couldn't find a property of geometry type (maybe because it does not exist - shp file)
                        //or we couldn't cast the ClassDefinition to a FeatureClass
                        geometryColumnName = "";
                        try
                        {
                            // The loop does not stop at the first match, so the last geometric
                            // property found wins. A geometric property on a base class therefore
                            // replaces one found on the derived class.
                            for (OSGeo.FDO.Schema.ClassDefinition classDef = fdoClass; classDef != null; classDef = classDef.BaseClass)
                            {
                                foreach (OSGeo.FDO.Schema.PropertyDefinition propertyDef in classDef.Properties)
                                {
                                    if (propertyDef.PropertyType == OSGeo.FDO.Schema.PropertyType.PropertyType_GeometricProperty)
                                        geometryColumnName = propertyDef.Name;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //This class is not accessible, ignore
                        }
                    }
                }
                return geometryColumnName;
            }
        }

        public virtual OSGeo.FDO.Schema.ClassDefinition FdoClass
        {
            get
            {
                return fdoClass;
            }
        }

        public virtual string SourceName
        {
            get
            {
                return sourceName;
            }
            set
            {
                sourceName = value;
                //Check if the source name contains an extended id string. If yes, it was
                //added by the user (user cannot add the first bracket). We remove and use
                //it to identify fete classes with the same name.
                if (sourceName != null && sourceName.StartsWith("[") && sourceName.EndsWith("]"))
                {
                    // Example: "[abc]:[xy]" has length 10, and "]:[" starts at index 4. The id
                    // becomes Substring(7, 2) = "xy" and the name becomes Substring(1, 3) = "abc".
                    // A value without "]:[" keeps its brackets, and any value that does not match
                    // the pattern leaves extendedClassId unchanged.
                    int start = sourceName.IndexOf("]:[");
                    if (start != -1)
                    {
                        extendedClassId = sourceName.Substring(start + 3, sourceName.Length - (start + 4));
                        sourceName = sourceName.Substring(1, start - 1);
                    }
                }
            }
        }

        public virtual object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        public virtual string ExtendedClassId
        {
            get
            {
                return extendedClassId;
            }
            set
            {
                extendedClassId = value;
            }
        }

        internal bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
            }
        }

        public virtual System.Collections.ArrayList ExtendedCapabilities
        {
            get
            {
                return extendedCapabilities;
            }
        }

        internal ExtendedCapabilityHolder CachedCapabilities
        {
            get
            {
                if (cachedCapabilities == null)
                {
                    // The intersection is taken over the capabilities in the list at the moment of
                    // the first read.
                    cachedCapabilities = ExtendedCapabilityHolder.IntersectExtendedFdoCapabilities(extendedCapabilities);
                }
                return cachedCapabilities;
            }
        }

        public virtual string FilterValue
        {
            get
            {
                return filterValue;
            }
            set
            {
                filterValue = value;
            }
        }

        internal string ValidFilterValue
        {
            get
            {
                return validFilterValue;
            }
            set
            {
                validFilterValue = value;
            }
        }

        internal string UncommonFilterValue
        {
            get
            {
                return uncommonFilterValue;
            }
            set
            {
                uncommonFilterValue = value;
            }
        }

        internal string UniqueClassName
        {
            get
            {
                if (fdoClass != null)
                    return sourceName.Replace("fsd://", "") + ":" + ((extendedClassId.Length == 0) ? fdoClass.QualifiedName : extendedClassId);
                return ""; //This shouldn't happen
            }
        }

        /// <summary>
        /// String conversions of this object give the unique class name.
        /// </summary>
        public override string ToString()
        {
            return UniqueClassName;
        }
    }
}
