/*
 * Creates Content Center family members from a chosen row, and checks whether an existing document
 * holds the wanted family, row and custom column values. EnsureComparisonStatus finds or opens the
 * document and calls CheckCCDocStatus. CheckCCDocStatus compares family and row, then uses
 * CompareCustomValues to compare each custom column value read back from the document. When only
 * the row or custom values differ, the document is passed to ContentCenterPartChanger.ChangePart.
 * A column value is read or written through the column's property map, through the suppression or
 * visibility of a named feature, work geometry or iMate, or through a model parameter. Expressions
 * with and without units are compared with help from ContentCenterUnitsConverter.
 * CCExtendedProperty wraps either a document property or a render style name, so a property-mapped
 * column reads as one string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using Autodesk.iLogic.Core.ForRuleCode;
using iLogic;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    internal class ContentCenterPartOperations
    {
        /// <summary>
        /// Used to open documents and to look up documents that are already open by name.
        /// </summary>
        private readonly InventorServer _server;
        /// <summary>
        /// The property set of a content center member that holds its content center values, by
        /// the name this class reads it by.
        /// </summary>
        internal const string CCPropSetGuid = "ContentCenter";

        /// <summary>
        /// Built in the constructor from the same server; CheckCCDocStatus uses it to find which
        /// family row a document came from.
        /// </summary>
        private readonly ContentCenterProvider _ccProvider;

        internal ContentCenterPartOperations(InventorServer server)
        {
            _server = server;
            _ccProvider = new ContentCenterProvider(server);
        }

        /// <summary>
        /// Asks the row's family to create the member for ccData.m_Row and returns the file name
        /// that CreateMember reports. The filename is passed on only when asCustom is true;
        /// otherwise an empty string goes in its place. Any error code other than
        /// kMemberManagerErrorNone becomes an InvalidOperationException whose message carries the
        /// filename, the error code and the error text.
        /// </summary>
        internal static string GenerateFile(ContentCenterProvider.CCData ccData, string filename, bool asCustom, NameValueMap customNamesAndValues)
        {
            MemberManagerErrorsEnum resultMemberManagerErrors;
            string resultErrors = string.Empty;
            var refreshType = ContentMemberRefreshEnum.kUseDefaultRefreshSetting;

            //--- Create the component
            string resultFileName = ccData.m_Family.CreateMember(
                    ccData.m_Row,
                    out resultMemberManagerErrors,
                    out resultErrors,
                    refreshType,
                    asCustom,
                    asCustom ? filename : string.Empty,
                    customNamesAndValues);

            if (resultMemberManagerErrors != MemberManagerErrorsEnum.kMemberManagerErrorNone)
                throw new InvalidOperationException(string.Format(Resources.ExceptionMsgs.ContentFamilyCreateMemberFailed, filename, resultMemberManagerErrors, resultErrors));

            return resultFileName;
        }

        /// <summary>
        /// Returns the status found before any change, so DifferentRow or DifferentCustomValues
        /// means the document was just handed to ChangePart, not that it still differs. A document
        /// this method opened is saved if dirty and then released. A document that was already open
        /// is neither saved nor released here.
        /// </summary>
        internal CCComparisonStatus EnsureComparisonStatus(string filename, ComponentOccurrence likelyComponent, NameValueMap customNamesAndValues,
            ContentCenterProvider.CCData ccData)
        {
            Document doc = FindDocument(filename, likelyComponent);
            // True only when this method opened the document itself, which decides both the save
            // and the release below.
            bool docYetOpen = false;
            if (doc == null)
            {
                // The false argument is Inventor's OpenVisible flag, so the document is opened
                // without a window.
                doc = _server.Documents.Open(filename, false);
                docYetOpen = true;
            }

            CCComparisonStatus result;
            try
            {
                result = CheckCCDocStatus(doc, ccData, customNamesAndValues);

                // Only these three statuses are changed in place; NotCCPart and DifferentFamily
                // are returned with the document untouched.
                if (result == CCComparisonStatus.DifferentRow || result == CCComparisonStatus.DifferentCustomValues
                    || result == CCComparisonStatus.DifferentCustomValuesIncludingBoolean)
                    ContentCenterPartChanger.ChangePart(doc, result, ccData, customNamesAndValues, _server);

                // Saving is limited to documents opened here; edits to a document that was already
                // open stay unsaved in that document.
                if (docYetOpen && doc.Dirty)
                    doc.Save();
            }
            finally
            {
                // Runs even when the comparison or the change throws, so the reference taken by
                // Open is given back.
                if (docYetOpen)
                    doc.ReleaseReference();
            }

            return result;
        }

        /// <summary>
        /// Checks in a fixed order: no row found gives NotCCPart, another family gives
        /// DifferentFamily, another row gives DifferentRow. Only when family and row both match are
        /// the custom values compared.
        /// </summary>
        internal CCComparisonStatus CheckCCDocStatus(Document doc, ContentCenterProvider.CCData ccData, NameValueMap customNamesAndValues)
        {
            //---- Use the Content Center API to verify that the chosen document is the correct CC family & the correct row
            _ccProvider.GetDocumentCCFamilyRow(doc, out _, out ContentTableRow foundRow);

            if (foundRow != null)
            {
                if (foundRow.Parent != ccData.m_Family)
                    return CCComparisonStatus.DifferentFamily;
                else if (foundRow != ccData.m_Row)
                    return CCComparisonStatus.DifferentRow;
                else
                {
                    // containsBoolean is true whenever any custom column is a boolean, even if the
                    // mismatch lies in a non-boolean value, so IncludingBoolean outranks plain
                    // DifferentCustomValues.
                    var (customValuesMatch, containsBoolean) = CompareCustomValues(doc, customNamesAndValues, ccData);

                    if (customValuesMatch)
                        return CCComparisonStatus.AllTheSame;
                    else if (!containsBoolean)
                        return CCComparisonStatus.DifferentCustomValues;
                    else
                        return CCComparisonStatus.DifferentCustomValuesIncludingBoolean;
                }
            }
            else
                return CCComparisonStatus.NotCCPart;
        }

        /// <summary>
        /// A null or empty map counts as a match with no booleans. Otherwise the document must hold
        /// exactly as many custom values as the map, and every map name must be among them; either
        /// failure throws ArgumentException. The loop does not stop at the first mismatch, so
        /// containsBoolean covers every entry.
        /// </summary>
        internal (bool matches, bool containsBoolean) CompareCustomValues(Document doc, NameValueMap customNamesAndValues, ContentCenterProvider.CCData ccData)
        {
            if (customNamesAndValues == null || customNamesAndValues.Count == 0)
                return (true, false);

            bool matches = true;
            bool containsBoolean = false;
            // Keys are column internal names, held in a Dictionary with the default case-sensitive
            // comparer, so rule names must match that case.
            var nameValues = GetCustomNamesAndValues(doc, ccData.m_Row);

            if (nameValues.Count != customNamesAndValues.Count)
                throw new ArgumentException(string.Format(Resources.ExceptionMsgs.DifferentCustomValueCount, doc.DisplayNameExt(), nameValues.Count, customNamesAndValues.Count));

            // NameValueMap is indexed from 1, hence the loop bounds.
            for (int i = 1; i <= customNamesAndValues.Count; i++)
            {
                string name = customNamesAndValues.Name[i];
                object value = customNamesAndValues.Value[name];

                if (nameValues.TryGetValue(name, out ValueWithUnits foundValue))
                {
                    if (foundValue.IsBoolean)
                    {
                        containsBoolean = true;

                        // Convert.ToBoolean takes booleans, numbers (non-zero is true) and the
                        // strings "True"/"False"; any other string throws FormatException.
                        bool boolFromRule = Convert.ToBoolean(value);

                        if (boolFromRule != foundValue.BoolValue)
                            matches = false;
                    }
                    else
                    {
                        //--- Handle units possibly being left off of the rule code or the in-document value:
                        if (!ExpressionEquals(foundValue.StringValue, value.ToString(), foundValue.Units, doc))
                            matches = false;
                    }
                }
                else
                {
                    //--- This should only happen if there is a differences between the
                    //      internal names in the document & the internal names in the family.
                    throw new ArgumentException(string.Format(Resources.ExceptionMsgs.CustomValueNotFoundInDocument, name, doc.DisplayNameExt()));
                }
            }

            return (matches, containsBoolean);
        }

        /// <summary>
        /// Walks the cells of the row but reads every value from the document, not from the table.
        /// Only custom columns are kept. A value is null when it cannot be found in the document.
        /// Two columns with the same internal name would make Dictionary.Add throw.
        /// </summary>
        internal static Dictionary<string, ValueWithUnits> GetCustomNamesAndValues(Document doc, ContentTableRow row)
        {
            ContentTableColumns columns = row.Parent.TableColumns;
            var values = new Dictionary<string, ValueWithUnits>();

            foreach (ContentTableCell tableCell in row)
            {
                ContentTableColumn column = columns[tableCell.Column];
                if (column.IsCustom)
                {
                    ValueWithUnits value = GetValueInDocument(doc, column);
                    values.Add(column.InternalName, value);
                }
            }

            return values;
        }

        /// <summary>
        /// Only part documents qualify. The part counts as custom only when its "isCustomPart"
        /// property in the "ContentCenter" set reads exactly "1". A missing set or property, or any
        /// other failure, gives false.
        /// </summary>
        internal static bool IsCustomContentCenterPart(Document doc)
        {
            if (doc.DocumentType != DocumentTypeEnum.kPartDocumentObject)
                return false;

            try
            {
                string isCustomValue = doc.PropertySets["ContentCenter"].get_Item("isCustomPart").Value.ToString();
                return isCustomValue == "1";
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Nothing is written when the source value cannot be read. Boolean columns yield a null
        /// StringValue, but SetValueInDocument returns at once for boolean columns.
        /// </summary>
        internal static void CopyValueBetweenDocuments(Document sourceDoc, Document destDoc, ContentTableColumn column)
        {
            var sourceValue = GetValueInDocument(sourceDoc, column);

            if (sourceValue != null)
                SetValueInDocument(destDoc, column, sourceValue.StringValue);
        }

        /// <summary>
        /// Chooses one of three routes by column kind. A property-mapped column gives the
        /// property's string with no units. A boolean column gives a suppression or visibility
        /// state. Any other column gives the part parameter named by the internal name, as
        /// expression plus units. The result is null when the property or parameter cannot be
        /// found.
        /// </summary>
        private static ValueWithUnits GetValueInDocument(Document doc, ContentTableColumn column)
        {
            if (column.HasPropertyMap)
            {
                var ccProp = GetColumnProperty(doc, column);

                if (ccProp != null)
                    return new ValueWithUnits(ccProp.Value);
            }
            else if (column.DataType == PartitionColumnDataTypeEnum.kBooleanDataType)
            {
                //--- not a property map, but it could be a suppress feature parameter.
                return new ValueWithUnits(GetBooleanValueInDocument(doc, column));
            }
            else
            {
                var compDef = (doc as PartDocument).ComponentDefinition;
                var parameters = compDef.Parameters;

                try
                {
                    var parameter = parameters[column.InternalName];
                    // Expression is the parameter's text, for example "10 mm", and Units is the
                    // parameter's unit string, used later by ExpressionEquals.
                    return new ValueWithUnits(parameter.Expression, parameter.Units);
                }
                catch
                {
                }
            }

            return null;
        }

        /// <summary>
        /// Looks the internal name up in features, work planes, work axes, work points and iMates,
        /// in that order; the first kind that holds it wins. Lookups that throw just move on.
        /// Features return Suppressed, while work geometry returns Visible, so true means opposite
        /// things for the two groups. If nothing matches, an InvalidOperationException is thrown.
        /// </summary>
        private static bool GetBooleanValueInDocument(Document doc, ContentTableColumn column)
        {
            var compDef = (doc as PartDocument).ComponentDefinition;
            string name = column.InternalName;

            try
            {
                //--- Hole Features, Fillets, etc.
                return compDef.Features[name].Suppressed;
            }
            catch
            {
            }

            try
            {
                //--- Work planes
                return compDef.WorkPlanes[name].Visible;
            }
            catch
            {
            }

            try
            {
                //--- Work axes
                return compDef.WorkAxes[name].Visible;
            }
            catch
            {
            }

            try
            {
                //--- Work points
                return compDef.WorkPoints[name].Visible;
            }
            catch
            {
            }

            try
            {
                //--- iMates
                foreach (iMateDefinition im in compDef.iMateDefinitions)
                {
                    // iMates are matched on Identifier, ignoring case, unlike the indexed lookups
                    // above.
                    if (string.Equals(im.Identifier, name, System.StringComparison.OrdinalIgnoreCase))
                        return im.Suppressed;
                }
            }
            catch
            {
            }

            throw new InvalidOperationException(string.Format(Resources.ExceptionMsgs.CannotMatchColumnToFeature, name, doc.DisplayNameExt()));
        }

        /// <summary>
        /// File name and boolean columns are never written. A property-mapped column with no
        /// property found in the document is left as it is. A property is written only when its
        /// string form differs. Material in Design Tracking Properties goes through
        /// CadPropertiesInRule.SetDocMaterial, and a render style through DocSetRenderStyle.
        /// Columns that are neither property-mapped nor parameter columns are ignored.
        /// </summary>
        internal static void SetValueInDocument(Document doc, ContentTableColumn column, string value)
        {
            //--- These column types are read-only, so don't try assigning them.
            if (column.DataType == PartitionColumnDataTypeEnum.kFileNameColumn
                || column.DataType == PartitionColumnDataTypeEnum.kBooleanDataType)
            {
                return;
            }

            if (column.HasPropertyMap)
            {
                var ccProp = GetColumnProperty(doc, column);

                if (ccProp == null && column.InternalName != "FILENAME")
                {
                    return;
                }

                if (ccProp != null)
                {
                    if (ccProp.Type == CCExtendedProperty.ExtendedType.Property)
                    {
                        Property property = ccProp.Property;
                        object existingValue = property.Value;

                        // Comparing string forms first leaves an unchanged property untouched.
                        if (existingValue.ToString() != value)
                        {
                            //--- Only allow modifying the Design Tracking
                            //      property Material, and only if it's not set by vault.
                            if (property.Name == "Material" && property.Parent.Name == "Design Tracking Properties")
                                CadPropertiesInRule.SetDocMaterial(doc, value, false);
                            else
                                property.Value = value;
                        }
                    }
                    else
                    {
                        // Render styles are applied without first comparing against the current
                        // style.
                        CadPropertiesInRule.DocSetRenderStyle(doc, value);
                    }
                }
            }
            else if (column.DataType == PartitionColumnDataTypeEnum.kParameterColumn)
            {
                //--- Handle parameters
                Inventor.Parameters paramCollection = (doc as PartDocument).ComponentDefinition.Parameters;
                Parameter param = null;

                try
                {
                    // A missing parameter and a failed assignment are each rethrown as
                    // InvalidOperationException with the column and document names.
                    param = paramCollection[column.InternalName];
                }
                catch
                {
                    throw new InvalidOperationException(string.Format(Resources.ExceptionMsgs.CannotFindContentCenterParameter, column.InternalName, doc.DisplayNameExt()));
                }

                try
                {
                    string units = param.Units;

                    // An equal value, even written with other units, returns before assignment and
                    // leaves the parameter untouched.
                    if (ExpressionEquals(param.Expression, value, units, doc))
                        return;

                    // For example, a value of "1 in" on a parameter in "mm" becomes "25.4 mm"; a
                    // value without a unit word, or already in "mm", passes through unchanged.
                    value = ContentCenterUnitsConverter.ConvertExpressionUnitsIfNecessary(value, units, doc);

                    //--- Set value on parameter
                    param.Expression = value;
                }
                catch
                {
                    throw new InvalidOperationException(string.Format(Resources.ExceptionMsgs.CannotAssignContentCenterParameter, column.InternalName, doc.DisplayNameExt()));
                }
            }
        }

        /// <summary>
        /// Checks in three steps. First an exact string match. Then, when units are known, a
        /// document expression that equals the other expression plus its units, for example "10 mm"
        /// against "10" with units "mm". Finally a numeric comparison, done only when the other
        /// expression carries a different unit word. With no units, only the exact match counts.
        /// </summary>
        private static bool ExpressionEquals(string expression, string otherExp, string units, Document doc)
        {
            if (expression == otherExp)
                return true;

            if (!string.IsNullOrEmpty((units)))
            {
                //--- Handle units possibly being left off of the rule code or the in-document value:
                if (expression == otherExp + " " + units)
                    return true;

                return ContentCenterUnitsConverter.ExpressionEquals(expression, otherExp, units, doc);
            }

            return false;
        }

        /// <summary>
        /// The column's property map gives a set name and a property name. The name "RenderStyle"
        /// yields the document's render style internal name. Any other name must parse as an
        /// integer property id, which is then looked up in the named set. Every failure gives null.
        /// </summary>
        private static CCExtendedProperty GetColumnProperty(Document doc, ContentTableColumn column)
        {
            var setName = string.Empty;
            var propName = string.Empty;
            int propId = 0;

            try
            {
                column.GetPropertyMap(out setName, out propName);

                if (propName == "RenderStyle")
                {
                    var renderStyle = CadPropertiesInRule.DocRenderStyle(doc);
                    return new CCExtendedProperty(CCExtendedProperty.ExtendedType.RenderStyle,
                        renderStyle.InternalName);
                }

                //--- If this isn't a render style, then it should be an integer propId
                propId = int.Parse(propName);
            }
            catch {}

            // A lookup is attempted only when both names are non-empty and propName is an integer.
            if (!string.IsNullOrEmpty(setName) && !string.IsNullOrEmpty(propName) && int.TryParse(propName, out propId))
            {
                try
                {
                    //--- Handle properties
                    Property prop = doc.PropertySets[setName].get_ItemByPropId(propId);
                    return new CCExtendedProperty(CCExtendedProperty.ExtendedType.Property, prop);
                }
                catch {}
            }

            return null;
        }

        /// <summary>
        /// Looks for a document that is already loaded and never opens one. It first tries the
        /// document of likelyComponent, when that component is given and not suppressed and its
        /// full file name matches ignoring case. It then tries the server's open documents by name,
        /// and returns null if neither lookup succeeds.
        /// </summary>
        private Document FindDocument(string fileName, ComponentOccurrence likelyComponent)
        {
            Document doc = null;

            if (likelyComponent != null && !likelyComponent.Suppressed)
            {
                try
                {
                    doc = likelyComponent.Definition.Document as Document;

                    if (string.Equals(doc.FullFileName, fileName, StringComparison.OrdinalIgnoreCase))
                        return doc;
                }
                catch { }
            }

            try
            {
                doc = _server.Documents.get_ItemByName(fileName);
                return doc;
            }
            catch
            {
            }

            return null;
        }
    }

    /// <summary>
    /// Holds either an Inventor property or a plain string value; Type records which constructor
    /// built it, and SetValueInDocument branches on Type.
    /// </summary>
    internal class CCExtendedProperty
    {
        internal enum ExtendedType
        {
            Property,
            RenderStyle
        }

        internal ExtendedType Type { get; }
        internal Property Property { get; }
        internal string ExtendedValue { get; }

        internal CCExtendedProperty(ExtendedType type, Property property)
        {
            Type = type;
            Property = property;
        }

        internal CCExtendedProperty(ExtendedType type, string value)
        {
            Type = type;
            Property = null;
            ExtendedValue = value;
        }

        /// <summary>
        /// Prefers the stored string (the render style name) when it is non-empty; otherwise reads
        /// the wrapped property's value as a string.
        /// </summary>
        internal string Value => !string.IsNullOrEmpty(ExtendedValue) 
            ? ExtendedValue : ((object)Property.Value).ToString();
    }
}
