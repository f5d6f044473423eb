/*
 * Prepares a report's page content before display. Execute clears errors, reads content and builds
 * pages, then replaces {REPORT.…} tokens in elements flagged as parameters, page by page. The
 * constructor subscribes to a static Section event, so each duplicate-suppressing element raised
 * while content is read is grouped under its Text definition. After substitution, within each
 * group, an element whose text repeats the last kept non-empty text is blanked. The thread culture
 * is swapped for a fresh instance during the run and then restored.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;

namespace Autodesk.Map.IM.Forms.Report
{
    class Preparation
    {
        Definition.Report mReport;
        /// <summary>
        /// Each list holds elements in the order the event raised them, and the blanking pass
        /// depends on that order.
        /// </summary>
        Dictionary<Text, List<Content.Element>> duplicateItems;
        public Preparation() 
        {
            duplicateItems = new Dictionary<Text, List<Content.Element>>();
            // The event is static, so the handler must be attached before ReadContent runs or no
            // elements are collected.
            Content.Section.SuppressDuplicatesReportItemCreated += new Content.Section.SuppressDuplicatesReportItemCreatedEventHandler(AddDuplicateReportItem);
        }

        /// <summary>
        /// The cast requires the element's Definition to be a Text; any other definition type
        /// throws InvalidCastException.
        /// </summary>
        private void AddDuplicateReportItem(Content.Element reportItem) 
        {
            Text textDefinition = (Text)reportItem.Definition;
            List<Content.Element> elements;
            if (duplicateItems.ContainsKey(textDefinition))
            {
                elements = duplicateItems[textDefinition];
            }
            else
            {
                elements = new List<Content.Element>();
                duplicateItems.Add(textDefinition, elements);
            }
            elements.Add(reportItem);
        }

        public void Execute(Definition.Report report)
        {
            report.AllErrors.Clear();
            // Clearing here stops elements from an earlier run being compared with the new ones.
            duplicateItems.Clear();
            Cursor.Current = Cursors.WaitCursor;
            mReport = report;
            mReport.Cancel = false;
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Globalization.CultureInfo tci = new System.Globalization.CultureInfo(ci.Name);
            System.Threading.Thread.CurrentThread.CurrentCulture = tci;
            report.ResetPrintData();
            report.ReadContent();
            report.CreatePages();
            // Group paging counters start at zero before UpdateGroupPageIndex advances them page
            // by page.
            mReport.PagesContent.GroupPageIndex = 0;
            mReport.PagesContent.LastGroupPage = 0;
            Content.Element element;
            foreach (Content.Page page in report.PagesContent)
            {
                foreach (Content.Element reportElement in page.Elements)
                {
                    element = (Content.Element)reportElement;
                    if (element.Parameter)
                    {
                        element.Text = InsertParameters(page, element.Text);
                    }
                }
                mReport.PagesContent.UpdateGroupPageIndex(page);
            }
            string prevText = string.Empty;
            // Example group texts "A","A","A","","B","B" become "A","","","","B","". A blanked
            // element leaves prevText unchanged, and an empty text resets it.
            foreach (List<Content.Element> elements in duplicateItems.Values)
            {
                prevText = string.Empty;
                foreach (Content.Element element1 in elements)
                {
                    if (!string.IsNullOrEmpty(prevText) && element1.Text == prevText)
                    {
                        element1.Text = string.Empty;
                        continue;
                    }
                    prevText = element1.Text;
                }
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            Cursor.Current = Cursors.Default;
            report.ShowErrors();
        }
        private string InsertParameters(Content.Page pageItem, string sql)
        {
            // Text without any "{" is returned untouched.
            if (Strings.InStr(sql, "{", Microsoft.VisualBasic.CompareMethod.Binary) == 0) return sql;

            // Turning "}" into "{" makes the split alternate literal and token: "Page
            // {REPORT.PAGECOUNT}" splits to "Page ", "REPORT.PAGECOUNT", "".
            sql = sql.Replace("}", "{");
            string[] arrSplit = Strings.Split(sql, "{", -1, Microsoft.VisualBasic.CompareMethod.Binary);

            string parameter;
            bool tableName;
            string paramName="";

            sql = "";
            tableName = false;
            foreach (string strSplit in arrSplit)
            {
                // The flag flips per piece, so the first, third and later odd pieces are literals
                // and the even pieces are tokens.
                tableName = !tableName;
                if (tableName)
                {
                    sql += strSplit;
                }
                else
                {
                    parameter = strSplit.Trim().ToUpper();
                    ToolsEx.StrSplit(ref parameter, ref paramName, ".");
                    // An empty paramName means the token had no prefix, so the whole token becomes
                    // the name.
                    if (paramName == "")
                    {
                        paramName = parameter;
                        parameter = "";
                    }
                    if (parameter == "REPORT")
                    {
                        switch(paramName)
                        {
                            case "PAGECOUNT":
                                sql += mReport.PagesContent.VirtualPageCount;
                                break;

                            case "CONTINUEPAGE":
                                // On the current page the whole text becomes empty. Otherwise the
                                // page at index 0 yields "2".
                                if (pageItem == mReport.PagesContent.CurrentPage)
                                {
                                    sql = "";
                                    return sql;
                                }
                                else
                                    sql += (mReport.PagesContent.IndexOf(pageItem) + 2);
                                break;

                            default:
                                // Unknown REPORT tokens are written back trimmed and upper-cased.
                                // Tokens with other prefixes are restored verbatim below.
                                sql += "{" + parameter + "." + paramName + "}";
                                break;
                        }
                    }                       
                    else
                    {
                        sql += "{" + strSplit + "}";
                    }
                }
            }
            return sql;

        }
    }
}
