/*
 * Supplies the expression editor with what a feature source supports and with data drawn from it.
 * The constructor turns the source's FDO provider capabilities into one ExtendedFdoCapability and
 * attaches it to the class definition of the named feature. ValidateExpression checks syntax with
 * the FDO parsers, and GetValues lists a property's distinct values through an aggregate query.
 * GetSetupKey and SetSetupKey read and write editor settings kept as two parallel string arrays in
 * Preference.ExpressionBuilderKeys. Boundary, preview, location and zoom requests do nothing.
 */
using System;
using System.Collections.Generic;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.MisaLor.Studio.Feature.Xml;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Schema;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Filter;

namespace Autodesk.MisaLor.Studio.UI
{
    public class EvaluatorContextImp : Autodesk.Gis.UI.ExpressionEditor.EvaluatorContextBase
    {
        /// <summary>
        /// Set only when the constructor receives a non-null helper. GetValues dereferences it, so
        /// that call needs a context built from a real helper.
        /// </summary>
        FeatureSourceHelper fsh;
        public EvaluatorContextImp(FeatureSourceHelper fsh, string featureName)
        {
            if (fsh != null)
            {
                FdoProviderCapabilities capability = fsh.ProviderCapabilities;
                FdoProviderCapabilitiesExpression expression = capability.Expression;
                FdoProviderCapabilitiesFilter filter = capability.Filter;
                
                ExpressionCapabilitiesImp expCap = new ExpressionCapabilitiesImp(expression);
                FilterCapabilitiesImp filCap = new FilterCapabilitiesImp(filter);

                ExtendedFdoCapability extCap = new ExtendedFdoCapability();
                // If the class lookup or wrapping throws, the error is dropped and no class is
                // registered, but extCap is still filled below.
                try
                {
                    ClassDefinition cls = GetClassDefinition(fsh, featureName);
                    ExtendedFdoClass extendedClass = new ExtendedFdoClass(cls);
                    this.ExtendedFdoClasses.Add(extendedClass);
                    extendedClass.ExtendedCapabilities.Add(extCap);
                }
                catch { }

                SetExpressionTypesCapabilities(extCap, expCap.ExpressionTypes);
                SetFunctionsCapabilities(extCap, expCap.Functions);

                SetConditionTypesCapabilities(extCap, filCap.ConditionTypes);
                SetDistanceOperationsCapabilities(extCap, filCap.DistanceOperations);
                SetSpatialOperationsCapabilities(extCap, filCap.SpatialOperations);

                this.fsh = fsh;
            }
        }

        public override ValidateDetails ValidateExpression(string exprVal)
        {
            ValidateDetails details = new ValidateDetails();
            try
            {    
                // The two enum values are compared as integers. A filter target is parsed as an
                // FDO filter; any other target is parsed as an FDO expression.
                if ((int)this.ExpectedResultType == (int)ExpectedResultType.Filter)
                {
                    OSGeo.FDO.Filter.Filter.Parse(exprVal);
                }
                else
                {
                    OSGeo.FDO.Expression.Expression.Parse(exprVal);
                }
                details.State = ValidateReturnType.NoError;
            }
            catch (OSGeo.FDO.Common.Exception ex)
            {
                details.Message = ex.Message;
                // The parse failure gives no position, so -1 is reported. Only FDO exceptions
                // become error details; other exceptions propagate to the caller.
                details.ErrorPosition = -1;
                details.State = ValidateReturnType.InvalidExpression;
            }

            return details;
        }
        public override ISimpleDataReader GetValues(string sourceName, string qualifiedClassName, string propertyName, string likeValue)
        {
            // For property NAME and like value 'A%', the query selects UNIQUE("NAME") with the
            // filter NAME LIKE 'A%'. The like value is inserted as given, so the caller supplies
            // its quotes; a null or empty like value means no filter.
            string strSelect = "UNIQUE(\"" + propertyName + "\")";
            string strComplyingExpr = "";
            if (likeValue != null && likeValue != "")
            {
                strComplyingExpr = propertyName + " LIKE " + likeValue;
            }
            // HolderWindow is cast to a Control and passed as the owner window for the query.
            PropertySetType pst = this.fsh.SelectAggregates((System.Windows.Forms.Control)this.HolderWindow, qualifiedClassName, strSelect, strComplyingExpr);
            return new SimpleDataReader(pst);
        }
        public override Autodesk.Gis.UI.ExpressionEditor.DefinedBoundaryDetails DefineBoundary(Autodesk.Gis.UI.ExpressionEditor.BoundaryType boundaryType, Autodesk.Gis.UI.ExpressionEditor.SelectionType selectionType)
        {
            return null;
        }
        public override void Preview(string exprVal) 
        {
        }
        public override void ShowLocation(string geometryCondition) 
        {
        }
        public override void ZoomToExtents(System.Collections.ArrayList classNames) 
        {
        }
        /// <summary>
        /// "helpfile" and "apppath" are answered directly and are never stored; all other names are
        /// looked up in the preference arrays.
        /// </summary>
        public override string GetSetupKey(string keyName) 
        {
            string strValue = "";
            if (keyName == "helpfile")
            {
                strValue = MisaLorStudio.HelpNamespace;
            }
            else if (keyName == "apppath")
            {
                strValue = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
                string[] keys;
                string[] values;
                keys = Preference.ExpressionBuilderKeys.Keys;
                values = Preference.ExpressionBuilderKeys.Values;
                if (keys != null && keys.Length > 0 && values != null && values.Length > 0)
                {
                    // The first matching key wins. A key with no value at the same index, or no
                    // match at all, yields an empty string.
                    for (int ii = 0; ii < keys.Length; ii++)
                    {
                        if (keys[ii] == keyName) {
                            if (ii >= values.Length)
                            {
                                break;
                            }
                            strValue = values[ii];
                            break;
                        }
                    }
                }
            }
            return strValue;
        }
        public override void SetSetupKey(string keyName, string keyValue) 
        {
            // The two built-in names cannot be written and are silently ignored.
            if ((keyName != "helpfile") && (keyName != "apppath"))
            {
                System.Collections.Hashtable valuesMap = new System.Collections.Hashtable();
                string[] keys;
                string[] values;
                keys = Preference.ExpressionBuilderKeys.Keys;
                values = Preference.ExpressionBuilderKeys.Values;
                if (keys != null && keys.Length > 0 && values != null && values.Length > 0)
                {
                    for (int ii = 0; ii < keys.Length; ii++)
                    {
                        // While the map is rebuilt, a duplicate key keeps its first value, and
                        // keys beyond the end of the values array are dropped.
                        if ((ii < values.Length) && (valuesMap[keys[ii]] == null))
                        {
                            valuesMap.Add(keys[ii], values[ii]);
                        }
                    }
                }
                // A null or empty value deletes the key. Otherwise any old entry is removed first,
                // because Hashtable.Add throws on an existing key.
                if ((keyValue == null) || (keyValue.Length == 0))
                {
                    valuesMap.Remove(keyName);
                }
                else
                {
                    if (valuesMap[keyName] != null)
                    {
                        valuesMap.Remove(keyName);
                    }
                    valuesMap.Add(keyName, keyValue);
                }
                // Hashtable enumerates Keys and Values in matching order, so the rewritten arrays
                // stay paired, though their order need not match the earlier one.
                keys = new string[valuesMap.Count];
                valuesMap.Keys.CopyTo(keys, 0);
                values = new string[valuesMap.Count];
                valuesMap.Values.CopyTo(values, 0);
                Preference.ExpressionBuilderKeys.Keys = keys;
                Preference.ExpressionBuilderKeys.Values = values;
            }
        }

        /// <summary>
        /// Each of these setters leaves the capability unchanged when the source list is null, or
        /// when a source array is empty.
        /// </summary>
        public static void SetExpressionTypesCapabilities(ExtendedFdoCapability exCap, ExpressionType[] expCap) {
            if (expCap != null && expCap.Length > 0 ) {
                exCap.ExpressionTypes.AddRange(expCap);
            }
        }
        public static void SetFunctionsCapabilities(ExtendedFdoCapability exCap, FunctionDefinitionCollection functions) {
            if (functions != null) {
                exCap.FunctionDefinitions.AddRange(functions);
            }
        }
        public static void SetConditionTypesCapabilities(ExtendedFdoCapability exCap, ConditionType[] condCap) {
            if (condCap != null && condCap.Length > 0) {
                exCap.ConditionTypes.AddRange(condCap);
            }
        }
        public static void SetDistanceOperationsCapabilities(ExtendedFdoCapability exCap, DistanceOperations[] distCap) {
            if (distCap != null && distCap.Length > 0) {
                exCap.DistanceOperations.AddRange(distCap);
            }
        }
        public static void SetSpatialOperationsCapabilities(ExtendedFdoCapability exCap, SpatialOperations[] spCap) {
            if (spCap != null && spCap.Length > 0) {
                exCap.SpatialOperations.AddRange(spCap);
            }
        }

        private ClassDefinition GetClassDefinition(FeatureSourceHelper fsh, string featureName)
        {
            ClassDefinition cls = null;
            if (fsh != null)
                cls = fsh.GetClassDefinition(featureName);
            return cls;
        }
    }
}
