using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Inventor;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Runtime;
using System.Linq;

namespace iLogic
{
    /// <summary>
    /// Implementation of IiPartChanger interface for ChangeRow functionality.
    /// </summary>
    public class iPartRowChanger : IiPartRowChanger
    {
        private Document m_rootDoc;
        private InventorServerObject m_app;
        private double m_eps;
        private Document m_prevDoc;
        private object m_iPartMember;
        private int m_prevRowIndex;
        private ComponentOccurrence m_prevCompo;
        private object m_iFactory;

        ///<summary>
        /// Constructor.
        /// rootDoc - main document
        /// app - inventor
        ///</summary>
        public iPartRowChanger(Document rootDoc, InventorServerObject app)
        {
            m_rootDoc = rootDoc;
            m_app = app;
            // default tolerance is 1e-07. For example, in a row 1, dim = 10.0000002
            // doesn't find in the search row and go to find the closest size.
            m_eps = 1e-07;
            m_prevRowIndex = -1;
        }

        /// <summary>
        /// Get and Set the floating point number tolerance.
        /// </summary>
        public double Tolerance
        {
            get { return m_eps; }
            // A negative tolerance would make every equality test fail, so only its magnitude is
            // kept.
            set { m_eps = Math.Abs(value); }
        }

        /// <summary>
        /// Change row in iPart table.
        /// </summary>
        /// <param name="componentName">name of the instance in the document tree.</param>
        /// <param name="rowSpec">row number or the string on the first column.</param>
        /// <param name="customInput">For changing Custom Input parameters.</param>
        public void ChangeRow(object componentName, object rowSpec, params object[] customInput)
        {
            // the row spec can come as a double value; if it is a double-like (zero frac part), cast it to an int
            if (rowSpec is double || rowSpec is DoubleForEquals || rowSpec is float || rowSpec is decimal)
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // one, so 2.5 picks row 2 and 3.5 picks row 4. Strings pass through unchanged and
                // are matched by member name.
                rowSpec = Convert.ToInt32(rowSpec);
            }

            // This is the spec after the integer conversion, so a row-not-found message shows the
            // rounded number.
            object originalRowSpec = rowSpec; // save original value

            // reset for a new start
            m_iFactory = null;
            // The reset makes a failed or early-returning call leave no current row from an
            // earlier call. CurrentRowStringValue then still uses m_prevDoc if it was set before.
            m_prevRowIndex = -1;
            m_prevCompo = null;

            string name = componentName as string;
            // Only an empty string selects the root document. A null or non-string name goes
            // through the component search.
            if (name != null && name.Length == 0)
            { // empty part name, the iPart is of the current document
                ChangeIRow(m_rootDoc, rowSpec);
                return;
            }

            ComponentOccurrence compo = FindComponent(componentName, "iPart.ChangeRow");
            if (compo == null)
                return;
            // A suppressed or non-member occurrence is skipped silently and leaves m_prevCompo
            // null, so later CurrentRowValue calls return an empty result for it.
            if (compo.Suppressed)
                return;

            if (compo.DefinitionDocumentType == DocumentTypeEnum.kPartDocumentObject)
            {
                if (!compo.IsiPartMember)
                    return;

                try
                {
                    // The edit scope is set before the row change so the change goes to the model
                    // state the rules edit.
                    iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(m_rootDoc, ObjectTypeEditScopeEnum.Default);
                    if (customInput.Length == 0)
                    {
                        compo.ChangeRowOfiPartMember(rowSpec, null);
                    }
                    else
                    {
                        string[] customStrings = StringArrayUtil.ObjectArrayToStringArray(customInput);
                        compo.ChangeRowOfiPartMember(rowSpec, customStrings);
                    }
                }
                catch (ArgumentException)
                {
                    // Both argument and COM failures from the row change are reported as the same
                    // row-not-found error.
                    iPartUtil.ThrowRowNotFound("iPart.ChangeRow", originalRowSpec, compo.Name);
                }
                catch (COMException)
                {
                    iPartUtil.ThrowRowNotFound("iPart.ChangeRow", originalRowSpec, compo.Name);
                }
            }
            else if (compo.DefinitionDocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                if (!compo.IsiAssemblyMember)
                    return;

                try
                {
                    // Custom input is ignored for an iAssembly, because only iPart members take
                    // custom strings here.
                    compo.ChangeRowOfiAssemblyMember(rowSpec, null);
                }
                catch (ArgumentException)
                {
                    iPartUtil.ThrowRowNotFound("iAssembly.ChangeRow", originalRowSpec, compo.Name);
                }
                catch (COMException)
                {
                    iPartUtil.ThrowRowNotFound("iAssembly.ChangeRow", originalRowSpec, compo.Name);
                }
            }

            // These are stored only after a successful change. The row index stays -1, so
            // CurrentRowStringValue reads the member's row later.
            m_prevCompo = compo;
            m_prevDoc = (Document)compo.Definition.Document;
        }

        /// <summary>
        /// Not available: always returns null.
        /// </summary>
        /// <param name="componentName"></param>
        /// <returns></returns>
        public System.Collections.IEnumerable Members(object componentName)
        {
            return null;
        }

        ///<summary>
        /// Change the current row to a row satifying the two conditions described in parameters.
        /// The first condition has the form paramName1 op1 paramVal1 where paramName1 is
        /// the name of one column in the table, op1 is a comparison operator and paramVal is
        /// a value the column paramName1 of the resulted row must satisfy.
        /// The second condition has similair form paramName2 op2 paramVal2 but concerns
        /// another column of the table of this iPart.
        /// This functionality allows us to differentiate rows having the same size (col1) for example
        /// but different prices (col 2, 3).
        /// Example: while designer knows a connector size dim , it can specify the price of this
        /// connector by chanching row to the row satifying  the call
        /// copmo.ChangeRowByTwoSizes("dim", "VALUE", 10.0, "COST", ">", 50);
        /// </summary>
        /// <param name="componentName"></param>
        /// <param name="paramName1"></param>
        /// <param name="op1"></param>
        /// <param name="paramVal1"></param>
        /// <param name="paramName2"></param>
        /// <param name="op2"></param>
        /// <param name="paramVal2"></param>
        public void ChangeRowByTwoSizes(object componentName, string paramName1, string op1,
            double paramVal1, string paramName2, string op2, double paramVal2)
        {
            object[] args = { paramName1, op1, paramVal1, paramName2, op2, paramVal2 };
            FindRow(componentName, args);
        }

        /// <summary>
        /// This is the same as "ChangeRow", but returns the row index of the found row. Write -1 if not found,
        /// otherwise it returns the row index (as in parameter values selection in Excel workbook tables, in
        /// Excel starting with one).
        /// </summary>
        /// <param name="componentName">name of the component occurrence which iPart we are interested
        /// or empty string if the actual document is an iPart</param>
        /// <param name="sizeArgs">Having arguments the same as ChangeRow, the size of sizeArgs must be 3*n where
        /// n is the number of condition (size) for a row to be selected.
        /// Ex. arg = {parameter, compareOperator, value, ....., paramN, op, val}.
        /// op is a comparison operator: "=", ">", ">=", "<", "<=". The row containing the closest
        /// value by comparing the value to the cell value will be taken.
        /// If names of parameters in the table columns contain a trailing part added by
        /// an equation editing, then specify name just by names of iPart parameters as in the table.
        /// </param>
        public int FindRow(object componentName, params object[] sizeArgs)
        {
            return _FindRow(componentName, true, sizeArgs);
        }

        ///<summary>
        /// Returns the stringized value of the cell in the column with the name paramName and the
        /// current row. For an iPart, a row index starts with 1 (like as Excel and
        /// Inventor iPart table user interface) if the current row exists,
        /// else 0 if there are not any rows in table or the current row is not set.
        /// Throws an ArgumentException standing for a surpervening error in parameters
        /// or an iPart internal problem.
        /// </summary>
        /// <param name="paramName"></param>
        /// <returns></returns>
        public string CurrentRowStringValue(string paramName)
        {
            // Any ChangeRow or FindRow that got as far as a document sets m_prevDoc, even when it
            // found no row.
            if (m_prevDoc == null) // hasn't call ChangeRow(), FindRow () before
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    ExceptionMsgs.CurrentRowCalledWithout, "iPart.CurrentRowValue", paramName));

            // if current row isn't set explicitly, retrieve the current from the iPart
            if (m_prevRowIndex < 0)
            {
                // This is the root-document path: ChangeIRow found no matching row, so there is no
                // member to ask.
                if (m_prevCompo == null) // no current row for the document
                    return string.Empty;

                // finds row index of the iPart member
                bool is_iAssem = false;
                m_iPartMember = GetIMember(m_prevCompo, m_prevDoc, ref is_iAssem);
                if (m_iPartMember != null)
                {
                    int iRow = is_iAssem
                        ? ((iAssemblyMember)m_iPartMember).Row.Index
                        : ((iPartMember)m_iPartMember).Row.Index;
                    // The cached index is reused by later calls until the next ChangeRow, FindRow
                    // or GetCurrentRow resets it.
                    m_prevRowIndex = iRow;
                }
            }

            var fact = GetFactory();
            // FindColumn throws when the column is missing, so the negative check below never
            // applies for a missing name.
            int colNum = FindColumn(fact, paramName);
            if (colNum < 0)
                return string.Empty;

            switch (fact)
            {
                case iPartFactory fPart:
                    // Table rows and cells are indexed from 1 by the Inventor API, matching the
                    // row and column Index values.
                    return fPart.TableRows[m_prevRowIndex][colNum].Value;
                case iAssemblyFactory fAssem:
                    return fAssem.TableRows[m_prevRowIndex][colNum].Value;
                default:
                    throw new ArgumentException("Unsupported factory type", nameof(fact));
            }
        }

        ///<summary>
        /// Returns the double real value of the cell in the column with the name paramName and the
        /// current row. For an iPart, a row index starts with 1 (like as Excel and
        /// Inventor iPart table user interface) if the current row exists,
        /// else 0 if there are not any rows in table or theis current row is not set.
        /// </summary>
        /// <exception cref="ArgumentException">  Thrown for a surpervened error in parameters
        /// or an iPart internal problem.
        /// </exception>
        public double CurrentRowValue(string paramName)
        {
            string strV = CurrentRowStringValue(paramName);
            // An empty cell or no current row gives 0 rather than a parse error.
            if (strV.Length > 0)
                return StringUtil.DoubleValOfObject(strV);
            else
                return 0;
        }

        ///<summary>
        /// Returns the name of the current row activated by ChangeRow or FindRow
        /// or returns an empty string if the current row is not set.
        /// Raise an COMException if the row returned by ChangeRow is unavailable:
        /// this is the case of a suppressed component.
        /// </summary>
        /// <param name="componentName">component occurrence name</param>
        /// <returns></returns>
        public string RowName(object componentName)
        {
            // GetCurrentRow resets m_prevRowIndex, so this also clears a row index cached by
            // FindRow.
            object compoRow = GetCurrentRow(componentName, "iPart.RowName");
            if (compoRow == null)
                return string.Empty;

            switch (compoRow)
            {
                case iPartTableRow fPart:
                    return fPart.MemberName;
                case iAssemblyTableRow iAssem:
                    return iAssem.MemberName;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns a row index or -1.
        /// </summary>
        public int RowNumber(object componentName)
        {
            object compoRow = GetCurrentRow(componentName, "iPart.RowNumber");
            if (compoRow == null)
                return -1;

            switch (compoRow)
            {
                case iPartTableRow fPart:
                    return fPart.Index;
                case iAssemblyTableRow iAssem:
                    return iAssem.Index;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// This functiononality is made for our extended purpose chaging not only by the first condition
        /// but by alll conditions given by sizeArgs.
        /// The file doesn't save by this function. It is up to us. We can save the file in the
        /// interface function, such as FindRow or RowChanger.
        /// </summary>
        ///
        internal int _FindRow(object componentName, Boolean changeRow, params object[] sizeArgs)
        {
            Document doc = null;
            ComponentOccurrence compo = null;
            // The factory is cleared so GetFactory falls back to the member's ParentFactory on the
            // component path.
            m_iFactory = null;
            m_prevRowIndex = -1;

            string name = componentName as string;
            if (name != null && name.Length == 0)
            { // empty part name, the iPart is of the current document
                m_iFactory = GetiPartFactory(m_rootDoc);
                if (m_iFactory == null)
                    return -1;

                doc = m_rootDoc;
                m_prevCompo = null;
                m_iPartMember = null;
            }
            else
            {
                compo = FindComponent(componentName, "iPart.FindRow");
                if (compo == null)
                    return -1;
                if (compo.Suppressed)
                    return -1;

                bool is_iAssem = false;
                doc = (Document)compo.Definition.Document;
                m_iPartMember = GetIMember(compo, doc, ref is_iAssem);
                if (m_iPartMember == null)
                    return -1;
            }

            m_prevDoc = doc;
            // On the root path compo is null here, which marks the current row as owned by the
            // root document's factory.
            m_prevCompo = compo;

            // conditions and custom input parameters
            object[] realSizeArgs = new object[0];
            string[] customArgs = new string[0];
            // Arguments after a one-character separator are custom iPart inputs, and the rest are
            // the conditions.
            SplitSizeArgs(sizeArgs, ref realSizeArgs, ref customArgs);

            var conditions = new List<NameCompareValue>();
            NameCompareValue.ParseArgs(realSizeArgs, conditions);
            // There are no conditions when the argument count is below three or the parsing
            // rejects them, so no row is chosen.
            if (conditions.Count < 1)
                return -1;

            // column of each condition
            object fact = GetFactory();
            foreach (NameCompareValue cond in conditions)
            {
                // FindColumn throws instead of returning -1 for an unknown name, so a wrong column
                // name surfaces as an exception.
                cond.m_index = FindColumn(fact, cond.m_name);
                if (cond.m_index == -1)
                    return -1;
            }

            object rowsFactory = m_iFactory;
            if (rowsFactory == null)
                rowsFactory = CadObjectUtil.GetPropertyValue(m_iPartMember, "ParentFactory");

            // look for the row closest to all conditions
            double bestDiff = 1e+30;
            int bestRow = -1;
            foreach (object row in (IEnumerable)CadObjectUtil.GetPropertyValue(rowsFactory, "TableRows"))
            {
                double rowDiff = 0;
                bool satisfied = true;
                foreach (NameCompareValue cond in conditions)
                {
                    string cellText;
                    if (row is iPartTableRow partRow)
                        cellText = partRow[cond.m_index].Value;
                    else
                        cellText = ((iAssemblyTableRow)row)[cond.m_index].Value;

                    object cellValue;
                    if (cond.m_value is string)
                        cellValue = cellText;
                    else
                        cellValue = StringUtil.DoubleValOfObject(cellText);

                    rowDiff += cond.Difference(cellValue, m_eps, ref satisfied);
                    // One failed condition rejects the row, and the remaining conditions are not
                    // evaluated.
                    if (!satisfied)
                        break;
                }

                // A strict less-than keeps the earliest row on ties. For example, rows 3 and 5
                // both at diff 0.2 give row 3.
                if (satisfied && rowDiff < bestDiff)
                {
                    bestDiff = rowDiff;
                    bestRow = (int)CadObjectUtil.GetPropertyValue(row, "index");
                    // A total difference under 1e-06 counts as exact and ends the scan, because no
                    // later row can do meaningfully better.
                    if (rowDiff < 1e-06)
                        break; // exact match
                }
            }

            // When changeRow is false this only reports the best row index and leaves the model
            // untouched.
            if (changeRow && bestRow >= 0)
            {
                if (compo != null)
                {
                    iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(m_rootDoc, ObjectTypeEditScopeEnum.Default);
                    // GetIMember already rejected non-members, so anything that is not an iPart
                    // member here is an iAssembly member.
                    if (compo.IsiPartMember)
                    {
                        if (customArgs.Length == 0)
                            compo.ChangeRowOfiPartMember(bestRow, null);
                        else
                            compo.ChangeRowOfiPartMember(bestRow, customArgs);
                    }
                    else
                    {
                        compo.ChangeRowOfiAssemblyMember(bestRow, null);
                    }
                }
                else
                {
                    ChangeFactoryIRow(rowsFactory, bestRow);
                }

                // Caching the index lets CurrentRowValue read from the chosen row without asking
                // the member again.
                m_prevRowIndex = bestRow;
            }

            return bestRow;
        }


        //------------------------ Internal functions ---------------------------

        /// <summary>
        /// like ChangeRow, but for the root document having an iPart.
        /// </summary>
        private void ChangeIRow(Document doc, object rowSpec)
        {
            m_prevRowIndex = -1;

            object fact = GetiPartFactory(doc);
            if (fact == null)
                return;

            switch (fact)
            {
                case iPartFactory fPart:
                {
                    foreach (Inventor.iPartTableRow fRow in fPart.TableRows)
                    {
                        // A name is matched without regard to case, and a number is matched
                        // against the 1-based row Index. Any other spec type matches nothing.
                        if ((rowSpec is string && string.Equals(fRow.MemberName, rowSpec as string,
                                 StringComparison.OrdinalIgnoreCase)) ||
                            (rowSpec is int && fRow.Index == (int)rowSpec))
                        {
                            // If no row matches, the default row is left as it was and
                            // m_prevRowIndex stays -1 with no error.
                            fPart.DefaultRow = fRow; // activates this row
                            m_prevRowIndex = fRow.Index;
                            break;
                        }
                    }

                    break;
                }
                case iAssemblyFactory fAssem:
                {
                    try
                    {
                        // The TableRows indexer receives the spec as is, so a name or a number
                        // both reach the API.
                        fAssem.DefaultRow = fAssem.TableRows[rowSpec];
                    }
                    catch (ArgumentException ex)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                            ExceptionMsgs.iAssemblyRowNotFound, "iAssembly", rowSpec.ToString()), ex);
                    }
                    
                    m_prevRowIndex = fAssem.DefaultRow.Index;
                    break;
                }
                default:
                    throw new ArgumentException("Unsupported factory type", nameof(fact));
            }

            m_prevCompo = null;
            m_prevDoc = doc;
        }

        /// <summary>
        /// Changes to given row by replacing the default row.
        /// </summary>
        public static void ChangeFactoryIRow(Object fact, int iRow)
        {
            if (fact is iPartFactory fPart)
            {
                foreach (Inventor.iPartTableRow fRow in fPart.TableRows)
                {
                    // The loop searches by Index rather than position, and an unknown index leaves
                    // the default row unchanged.
                    if (fRow.Index == iRow)
                    {
                        fPart.DefaultRow = fRow; // activates this row
                        break;
                    }
                }
            }
            else
            {
                var fAssem = (iAssemblyFactory)fact;
                fAssem.DefaultRow = fAssem.TableRows[iRow];
            }
        }

        /// <summary>
        /// Returns current row of a component (instance in a doc tree) or null.
        /// Set also members m_iFactory, m_prevCompo, m_prevDoc, - to be appended.
        /// </summary>
        private object GetCurrentRow(object componentName, string callerName)
        {
            // reset
            m_iFactory = null;
            m_prevRowIndex = -1;
            m_prevCompo = null;

            string name = componentName as string;
            // The root document has no occurrence row, so an empty name gives no current row.
            if (name != null && name.Length == 0)
            { 
                return null;
            }

            ComponentOccurrence compo = FindComponent(componentName, callerName);
            if (compo == null)
                return null;
            if (compo.Suppressed)
                return null;

            Document doc = compo.Definition.Document as Document;
            if (doc == null)
                return null;

            bool is_iAssem = false;
            object iMember = GetIMember(compo, doc, ref is_iAssem);
            if (iMember == null)
                return null;

            m_prevCompo = compo;
            m_prevDoc = doc;
            // This returns the row object, not its index, so RowName and RowNumber can read either
            // kind of row.
            return is_iAssem ? ((iAssemblyMember)iMember).Row : ((iPartMember)iMember).Row;
        }

        /// <summary>
        /// Return a factory from a document being representative a component.
        /// The doc argument should be the doc of the component.
        /// </summary>
        private object GetiPartFactory(Document doc)
        {
            if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
            {
                var compDef = ((PartDocument)doc).ComponentDefinition;
                if (!compDef.IsiPartFactory)
                    return null;

                var fPart = compDef.iPartFactory;
                m_iFactory = fPart; // it is an iPart
                return fPart;
            }

            // otherwise, ad an iAssembly factory
            var compDefAssem = ((AssemblyDocument)doc).ComponentDefinition;
            if (!compDefAssem.IsiAssemblyFactory)
                return null;

            var fAssem = compDefAssem.iAssemblyFactory;
            m_iFactory = fAssem;
            return fAssem;
        }

        /// <summary>
        /// Looking for a separator in the parameter arrray args of the caler function
        /// to put these separators and all parameter following a separator into array customArgs.
        /// For an empty array example the call
        /// FindRow(".") makes realSizeArgs empty and customArgs will hold an array
        /// containing the only empty string element.
        /// </summary>
        public static void SplitSizeArgs(object[] sizeArgs,
            ref object[] realSizeArgs, ref string[] customArgs)
        {
            int len = sizeArgs.Length;
            int i = 0;
            int firstSep = -1; // index of custom argument (starting)
            // Separators are looked for only at positions 3, 6, 9 and so on, which are the starts
            // of condition triples. The last element is never taken as a separator, so a separator
            // always has at least one custom value after it.
            for (i = 3; i <= len - 2; i += 3)
            {
                // look for a one letter separator
                string s = sizeArgs[i].ToString();
                if (s.Length == 1)
                {
                    if (s == "." || s == "!" ||
                        s == "|" || s == ":" ||
                        s == ";" || s == "/" ||
                        s == "\\")
                    {
                        firstSep = i;
                        break;
                    }
                }
            }

            if (firstSep < 0)
            { // copy entire array
                // customArgs is left as the caller passed it when no separator is found.
                realSizeArgs = sizeArgs;
                return;
            }

            // first part
            realSizeArgs = new object[firstSep];

            // second part - a string array all custom data
            customArgs = new string[len - firstSep - 1];

            // copy a head
            for (i = 0; i <= firstSep - 1; i++) 
                realSizeArgs[i] = sizeArgs[i];

            // copy a custom data into new string array
            for (i = firstSep + 1; i <= len - 1; i++) 
                customArgs[i-(firstSep + 1)] = sizeArgs[i].ToString();
        }

        private object GetFactory()
        {
            // The root-document path sets m_iFactory, and the component path leaves it null and
            // relies on the member.
            object fact = m_iFactory;
            if (fact == null)
            {
                if (m_iPartMember == null)
                    return null; // no current row as yet

                fact = CadObjectUtil.GetPropertyValue(m_iPartMember, "ParentFactory");
            }
            return fact;
        }

        /// <summary>
        /// Returns the index of the column with the given name in an iPart or iAssembly factory.
        /// </summary>
        private static int FindColumn(object fact, string columnName)
        {
            if (fact is iPartFactory fPart)
                return FindColumniPart(fPart, columnName);

            return FindColumniAssembly((iAssemblyFactory)fact, columnName);
        }

        /// <summary>
        /// Looks for the column by its exact heading first, then by a heading starting
        /// with the name followed by a bracketed part.
        /// Throws an ArgumentException if no column is found.
        /// </summary>
        public static int FindColumniPart(iPartFactory fact, string columnName)
        {
            foreach (iPartTableColumn column in fact.TableColumns)
            {
                // An exact heading wins over any heading that has a bracketed suffix.
                if (column.Heading == columnName)
                    return column.Index;
            }

            string prefix = columnName + " [";
            foreach (iPartTableColumn column in fact.TableColumns)
            {
                string heading = column.Heading;
                // The strict length check needs at least one character after " [". An ordinal
                // match keeps "dim" from matching "Dim [mm]".
                if (heading.Length > prefix.Length && heading.StartsWith(prefix, StringComparison.Ordinal))
                    return column.Index;
            }

            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                ExceptionMsgs.iPartColumnNotFound, "iPart", columnName));
        }

        /// <summary>
        /// Same as FindColumniPart, for an iAssembly factory.
        /// </summary>
        public static int FindColumniAssembly(iAssemblyFactory fact, string columnName)
        {
            foreach (iAssemblyTableColumn column in fact.TableColumns)
            {
                if (column.Heading == columnName)
                    return column.Index;
            }

            string prefix = columnName + " [";
            foreach (iAssemblyTableColumn column in fact.TableColumns)
            {
                string heading = column.Heading;
                if (heading.Length > prefix.Length && heading.StartsWith(prefix, StringComparison.Ordinal))
                    return column.Index;
            }

            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                ExceptionMsgs.iAssemblyColumnNotFound, "iAssembly", columnName));
        }

        /// <summary>
        /// Returns the iPart or iAssembly member of a component, or null if it is none of them.
        /// is_iAssem tells whether it is an iAssembly member.
        /// </summary>
        public static object GetIMember(ComponentOccurrence compo, Document doc, ref bool is_iAssem)
        {
            is_iAssem = false;
            // iPart membership is checked first, so a component flagged as both is treated as an
            // iPart.
            if (!compo.IsiPartMember)
            {
                if (compo.IsiAssemblyMember)
                    is_iAssem = true;
                else
                    return null;
            }

            if (is_iAssem)
                return (doc as AssemblyDocument).ComponentDefinition.iAssemblyMember;

            return ((PartDocument)doc).ComponentDefinition.iPartMember;
        }

        /// <summary>
        /// Finds a component occurrence in the root document or throws an ArgumentException.
        /// </summary>
        private ComponentOccurrence FindComponent(object componentName, string callerName)
        {
            Document compoDoc;
            ComponentOccurrence compo = CadAssemblyUtil.FindIComponentOccurrence(m_rootDoc, m_app, componentName,
                false, out compoDoc, false);
            if (compo != null)
                return compo;

            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                ExceptionMsgs.ComponentNotFound, callerName, CadAssemblyUtil.ComponentNameToString(componentName)));
        }
    }
}
