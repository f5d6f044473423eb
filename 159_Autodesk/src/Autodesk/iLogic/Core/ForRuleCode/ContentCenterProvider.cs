using System;
using System.Globalization;
using Autodesk.iLogic.Core.ManagedAssembly;
using Autodesk.iLogic.Core.Resources;
using Inventor;

namespace Autodesk.iLogic.Core.ForRuleCode
{
    /// <summary>
    /// The content center as the rules' components reach it. What it reads from the content
    /// center's tree is kept for the session: objects of the content center that was loaded for
    /// another project (or on another thread) are no longer valid.
    /// </summary>
    internal class ContentCenterProvider
    {
        /// <summary>
        /// A family of the content center, one row of its table and the file of that member.
        /// </summary>
        internal class CCData
        {
            internal ContentFamily m_Family;
            internal ContentTableRow m_Row;
            internal string m_Path;
        }

        private readonly InventorServerObject _server;

        internal ContentCenterProvider(InventorServerObject server)
        {
            _server = server;
        }

        /// <summary>
        /// The tree view path of each family, read once from the content center's tree.
        /// </summary>
        internal static ContentCenterFamilyPathCache FamilyPathCache { get; } = new ContentCenterFamilyPathCache();

        /// <summary>
        /// Forgets what was read from the content center, so that it is read again on next use.
        /// </summary>
        internal static void ClearCCCache()
        {
            FamilyPathCache.Clear();
        }

        /// <summary>
        /// The language the content center shows its families and columns in.
        /// </summary>
        internal static string GetLanguage(InventorServerObject server)
        {
            return server.ContentCenter.Language;
        }

        /// <summary>
        /// The family named in the node of the tree path ("Fasteners:Bolts:Hex Head"), and its row
        /// by designation or by column values (numbers compared within the tolerance).
        /// </summary>
        internal CCData GetCCData(string ccPath, ContentCenterAddArguments ccArgs, double tolerance, string language, string functionName)
        {
            ContentTreeViewNode node = _server.ContentCenter.TreeViewTopNode;
            foreach (string folder in ccPath.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
                node = node.ChildNodes[folder];

            ContentFamily family = null;
            foreach (ContentFamily candidate in node.Families)
            {
                if (string.Equals(candidate.DisplayName, ccArgs.FamilyName, StringComparison.OrdinalIgnoreCase))
                    family = candidate;
            }
            if (family == null)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "{0}: {1}", functionName, ccPath + ":" + ccArgs.FamilyName));

            ContentTableRow row = FindRow(family, ccArgs, tolerance);
            if (row == null)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "{0}: {1}", functionName, ExceptionMsgs.CCRowNotFound));

            return new CCData { m_Family = family, m_Row = row, m_Path = family.GetMemberFileName(row, false, null) };
        }

        /// <summary>
        /// The family and row whose member file is the document's file; both null for a document
        /// that is no member of a family of the content center.
        /// </summary>
        internal void GetDocumentCCFamilyRow(Document doc, out ContentFamily family, out ContentTableRow row)
        {
            family = null;
            row = null;
            if (!global::iLogic.CadDocUtil.IsStandardContentCenterMember(doc))
                return;
            FindMember(_server.ContentCenter.TreeViewTopNode, doc.FullFileName, ref family, ref row);
        }

        private static void FindMember(ContentTreeViewNode node, string fileName, ref ContentFamily family, ref ContentTableRow row)
        {
            foreach (ContentFamily candidate in node.Families)
            {
                foreach (ContentTableRow candidateRow in candidate.TableRows)
                {
                    if (string.Equals(candidate.GetMemberFileName(candidateRow, false, null), fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        family = candidate;
                        row = candidateRow;
                        return;
                    }
                }
            }
            foreach (ContentTreeViewNode subnode in node.ChildNodes)
            {
                FindMember(subnode, fileName, ref family, ref row);
                if (row != null)
                    return;
            }
        }

        private static ContentTableRow FindRow(ContentFamily family, ContentCenterAddArguments ccArgs, double tolerance)
        {
            foreach (ContentTableRow row in family.TableRows)
            {
                if (ccArgs.Designation != null)
                {
                    if (string.Equals(row.GetCellValue("DESIGNATION"), ccArgs.Designation, StringComparison.OrdinalIgnoreCase))
                        return row;
                }
                else if (RowMatches(row, ccArgs.FindRow, tolerance))
                {
                    return row;
                }
            }
            return null;
        }

        private static bool RowMatches(ContentTableRow row, object[] findRow, double tolerance)
        {
            for (int i = 0; i + 1 < findRow.Length; i += 2)
            {
                string cell = row.GetCellValue((string)findRow[i]);
                object wanted = findRow[i + 1];
                if (wanted is string text)
                {
                    if (!string.Equals(cell, text, StringComparison.OrdinalIgnoreCase))
                        return false;
                }
                else
                {
                    double number = Convert.ToDouble(wanted, CultureInfo.InvariantCulture);
                    if (!double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out double cellNumber)
                        || Math.Abs(cellNumber - number) > tolerance)
                        return false;
                }
            }
            return true;
        }
    }
}
