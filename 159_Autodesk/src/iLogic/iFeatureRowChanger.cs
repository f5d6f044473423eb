/*
 * Sets which table row drives a table-driven iFeature, or a punch tool's iFeature, in a document.
 * ChangeRow picks a row by member name or index, while FindRow scores every row against name/value
 * pairs and picks the closest. Both then apply the row, either by setting the definition's active
 * row or, when UseCustomMethod is set, by writing each cell into the matching feature parameter.
 * The applied row and its table are kept so CurrentRowStringValue and CurrentRowValue can read
 * cells from it. GetiFeatureDef clears them at the start of each ChangeRow or FindRow, so a failed
 * call leaves no row selected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Inventor;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core.Resources;

namespace iLogic
{
    /// <summary>
    /// Changes variable parameters of an iFeature using a specific row from the iFeature
    /// </summary>
    public class iFeatureRowChanger : Autodesk.iLogic.Interfaces.IiFeatureRowChanger
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="rootDoc">Document that should contain the iFeature</param>
        public iFeatureRowChanger(Document rootDoc)
        {
            m_rootDoc = rootDoc;
            // This is the default tolerance passed to each comparison in FindRow.
            m_eps = 1E-7;
        }

        public void ChangeRow(string featureName, object rowSpec)
        {
            PartFeature partFeat = null;
            iFeatureDefinition def = GetiFeatureDef(featureName, out partFeat);

            iFeatureTable table = def.iFeatureTable;
            iFeatureTableRow rowFound = null;
            int rowIndex = -1;
            // A string spec is matched by member name and leaves rowIndex at -1. Anything else is
            // converted to an integer row index, and the name is blanked.
            string rowName = rowSpec as string;
            if (rowName == null)
            {
                rowIndex = Convert.ToInt32(rowSpec);
                rowName = string.Empty;
            }

            bool foundRow = false;
            foreach (iFeatureTableRow row in table.iFeatureTableRows)
            {
                // An exact name match, ignoring case, or an index match ends the search at once.
                if (string.Equals(row.MemberName, rowName, StringComparison.OrdinalIgnoreCase)
                    || row.Index == rowIndex
                    )
                {
                    rowFound = row;
                    foundRow = true;
                    break;
                }
                // The first row whose name merely contains the spec (case-sensitive) is
                // remembered, but the loop goes on so a later exact match still wins. For example,
                // with spec "M5" and rows "M50" then "M5", the second row is chosen.
                if (!foundRow && !string.IsNullOrEmpty(rowName) && row.MemberName.Contains(rowName))
                {
                    rowFound = row;
                    foundRow = true;
                }
            }

            if (!foundRow)
            {
                throw new System.ArgumentException(string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    ExceptionMsgs.RowNotFound,
                    "iFeature.ChangeRow", featureName, rowSpec.ToString()));
            }

            // Set active row
            var curRow = def.ActiveTableRow; // can be null
            if (m_useCustomMethod)
            {
                ChangeRowByCustom(partFeat, table, rowFound);
            }
            else
            {
                ChangeRowDirect(def, rowFound, string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    ExceptionMsgs.CannotChangeTheRow,
                    "iFeature.ChangeRow", featureName));
            }

            // Save current row
            m_curRow = rowFound;
            // The row and table are saved only after the row was applied, so a throw above leaves
            // the state that GetiFeatureDef cleared.
            m_curTable = table;
        }

        public int FindRow(string featureName, params object[] sizeArgs)
        {
            PartFeature partFeat = null;
            iFeatureDefinition def = GetiFeatureDef(featureName, out partFeat);

            iFeatureTable table = def.iFeatureTable;

            List<NameCompareValue> paramList = new List<NameCompareValue>();
            NameCompareValue.ParseArgs(sizeArgs, paramList);
            // With no parsed pairs, nothing is changed and -1 is returned.
            if (paramList.Count < 1)
            {
                return -1;
            }

            // Map columns
            foreach (NameCompareValue p in paramList)
            {
                p.m_index = FindColumn(table.iFeatureTableColumns, p.m_name);
                if (p.m_index == -1)
                {
                    return -1;
                }
            }
            
            _ = m_rootDoc.UnitsOfMeasure;

            // Find best matching row
            double minDiff = 1.0E+30;
            int bestIndex = -1;

            foreach (iFeatureTableRow row in table.iFeatureTableRows)
            {
                double totalDiff = 0;
                bool acceptable = true;

                foreach (NameCompareValue p in paramList)
                {
                    object compVal = null;
                    // String targets are compared with the raw cell text, and all other targets
                    // with the cell converted to a number.
                    if (p.m_value is string)
                    {
                        compVal = row[p.m_index].Value;
                    }
                    else
                    {
                        compVal = StringUtil.DoubleValOfObject(row[p.m_index].Value);
                    }

                    // Each pair adds its difference to the row's total. A pair that marks the row
                    // unacceptable rejects the row and skips the remaining pairs.
                    totalDiff += p.Difference(compVal, m_eps, ref acceptable);
                    if (!acceptable)
                    {
                        break;
                    }
                }

                // The lowest total wins, and strict < keeps the earlier row on ties: totals 0.5,
                // 0.2, 0.2 select the second row. A total below 1E-6 counts as exact and stops the
                // scan.
                if (acceptable && totalDiff < minDiff)
                {
                    minDiff = totalDiff;
                    bestIndex = row.Index;
                    if (totalDiff < 1E-6)
                    {
                        break;
                    }
                }
            }

            if (bestIndex >= 0)
            {
                // The row is fetched back by its Index value.
                iFeatureTableRow row = table.iFeatureTableRows[bestIndex];
                if (m_useCustomMethod)
                {
                    ChangeRowByCustom(partFeat, table, row);
                }
                else
                {
                    ChangeRowDirect(def, row, string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        ExceptionMsgs.CannotChangeTheRow,
                        "iFeature.FindRow", featureName));
                }

                m_curRow = row;
                m_curTable = table;
            }

            // Returns the chosen row's Index, or -1 when no row was acceptable.
            return bestIndex;
        }

        public string CurrentRowStringValue(string paramName)
        {
            // The result stays empty until a ChangeRow or FindRow call has applied a row.
            if (m_curTable == null || m_curRow == null)
            {
                return string.Empty;
            }

            int iCol = FindColumn(m_curTable.iFeatureTableColumns,
                paramName);

            if (iCol < 0)
            {
                return string.Empty;
            }

            return m_curRow[iCol].Value;
        }

        public double CurrentRowValue(string paramName)
        {
            string strVal = CurrentRowStringValue(paramName);
            // An empty result from a missing row or column is passed to the conversion as it is.
            return StringUtil.DoubleValOfObject(strVal);
        }

        /// <summary>
        /// Only FindRow reads this value.
        /// </summary>
        public double Tolerance
        {
            get { return m_eps; }
            set
            {
                m_eps = value;
            }
        }

        /// <summary>
        /// Chooses between writing feature parameters directly and setting the active table row.
        /// </summary>
        public bool UseCustomMethod
        {
            get { return m_useCustomMethod; }
            set { m_useCustomMethod = value; }
        }

        iFeatureDefinition GetiFeatureDef(
            string featureName, out PartFeature feat)
        {
            // These are cleared first so that any failure below leaves no stale current row.
            m_curTable = null;
            m_curRow = null;

            // Find iFeature
            feat = (PartFeature)CadDocUtil.GetFeature(m_rootDoc, string.Empty, featureName, false, "iFeature");
            // Returns null when no feature of that name is found, and also when the feature is
            // neither an iFeature nor a punch tool feature.
            if (feat == null)
            {
                return null;
            }

            object objDef;
            iFeature iFeat = feat as iFeature;
            if (iFeat != null)
            {
                objDef = iFeat.iFeatureDefinition;
            }
            else
            {
                // Attempt to get iFeature out of punch. It's a special iFeature
                PunchToolFeature punchFeat = feat as PunchToolFeature;
                if (punchFeat != null)
                {
                    objDef = punchFeat.iFeatureDefinition;
                }
                else
                {
                    return null;
                }
            }
            // Get definition
            iFeatureDefinition def = objDef as iFeatureDefinition;

            // Only table-driven definitions have rows to choose from; any other definition raises
            // ArgumentException.
            if (!def.IsTableDriven)
            {
                throw new System.ArgumentException(string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    ExceptionMsgs.IsNotATableDrivenFeature,
                    featureName));
            }
            
            return def;
        }

        int FindColumn(iFeatureTableColumns columns, string columnName)
        {
            foreach (iFeatureTableColumn col in columns)
            {
                // The heading comparison is exact and case-sensitive. With no match, an
                // ArgumentException is thrown rather than -1 returned.
                if (col.Heading == columnName)
                {
                    return col.Index;
                }
            }

            throw new System.ArgumentException(string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                ExceptionMsgs.iFeatureColumnNotFound,
                columnName));
        }

        void ChangeRowDirect(iFeatureDefinition def, iFeatureTableRow row,
            string errorMsg)
        {
            // Any failure from the API is rethrown as ArgumentException with the caller's message,
            // and the original is kept as the inner exception.
            try
            {
                def.ActiveTableRow = row;
            }
            catch (Exception ex)
            {
                throw new System.ArgumentException(errorMsg, ex);
            }
        }

        static IList<T> NewList<T>(T item)
        {
            // The argument only fixes T by type inference and is not added, so the list starts
            // empty.
            return new List<T>();
        }

        void ChangeRowByCustom(PartFeature partFeat, iFeatureTable table,
            iFeatureTableRow row)
        {
            CadDocUtil.DocGetParams(m_rootDoc);

            // Find the change pairs: (parameter, value)
            IList<d<Parameter, string>> paramPairs
                = NewList(new d<Parameter, string>(null, string.Empty));
            List<string> notFound = new List<string>();

            // Each feature parameter is paired with the first column whose formatted heading
            // contains "<free>" and whose display heading, preceded by a colon, ends the parameter
            // name, ignoring case. For example, parameter "Hole:Diameter" matches column
            // "Diameter".
            foreach (Inventor.Parameter param in partFeat.Parameters)
            {
                bool isFound = false;
                foreach (iFeatureTableCell cell in row)
                {
                    iFeatureTableColumn col = cell.Column;
                    if (col.FormattedHeading.Contains("<free>")
                        && param.Name.EndsWith(":" + col.DisplayHeading,
                            StringComparison.CurrentCultureIgnoreCase))
                    {
                        isFound = true;
                        paramPairs.Add(new d<Parameter, string>(
                            param, cell.Value));
                        break;
                    }
                }

                if (!isFound)
                {
                    // Parameters with no matching column are collected rather than failing at
                    // once.
                    notFound.Add(param.Name);
                }
            }

            // Change the parameters. Should invalidate the feature automatically
            foreach (d<Parameter, string> item in paramPairs)
            {
                // Matched parameters are written before the missing ones are reported, so their
                // new expressions stay in place when the exception below is thrown.
                item.Param.Expression = item.NewExpression;
            }

            // Check that all the parameter pairs were found
            if (notFound.Count > 0)
            {
                StringBuilder sb = new StringBuilder();

                // The message is chosen by count, and each missing parameter name then follows on
                // its own line.
                if (notFound.Count > 1)
                {
                    sb.AppendLine(ExceptionMsgs.iFeatureParametersNotFound);
                }
                else
                {
                    sb.AppendLine(ExceptionMsgs.iFeatureParameterNotFound);
                }

                foreach (string name in notFound)
                {
                    sb.AppendLine(name);
                }
                
                // Error!!!!
                throw new System.ArgumentException(sb.ToString());
            }
        }

        readonly Document m_rootDoc;
        double m_eps;
        /// <summary>
        /// This is false by default, so rows are applied through the active table row.
        /// </summary>
        bool m_useCustomMethod;

        // Most recent iFeature accessed
        iFeatureTable m_curTable;
        iFeatureTableRow m_curRow;
    }
}
