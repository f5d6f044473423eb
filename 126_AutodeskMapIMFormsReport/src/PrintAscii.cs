/*
 * Writes a report's pages to a UTF-8 text file as plain lines and can then open that file with its
 * associated application. For each page, Print takes the page's text elements and groups them into
 * rows keyed by their top position. Within a row they are sorted by left position. Each row is
 * then written as one line of concatenated strings, and the row tables are cleared before the next
 * page. Elements of any other content type are skipped. Position only sets the order of rows and
 * columns: it adds no padding, so column alignment depends entirely on each text's own fixed
 * width.
 */
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
    class PrintAscii
    {
        Autodesk.Map.IM.Forms.Report.Definition.Report mReport;

        /// <summary>
        /// Calls the ANSI shell entry point; each string argument is marshalled by reference as a
        /// VB-style string buffer.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecuteA", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
        extern static int ShellExecute(int hWnd, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOperation, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpParameters, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDirectory, int nShowCmd);


                public PrintAscii(Autodesk.Map.IM.Forms.Report.Definition.Report report)
        {
            mReport = report;
        }

        
        /// <summary>
        /// Converts every page in the report's content to text in filename, then optionally opens
        /// the result. It does nothing more than show a message box if the file cannot be created.
        /// </summary>
        public void Print(string filename, bool showReport)
        {
            StreamWriter sw;
            try
            {
                // The false argument overwrites any existing file instead of appending to it.
                sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8);
            }
            catch (System.Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            // Maps a row's top position to a per-row SortedList, which in turn maps a left
            // position to that element's text. Sorting both levels ascending puts lines in
            // top-to-bottom order and fragments in left-to-right order.
            SortedList hll = new SortedList();
            SortedList hl;
            int pageIndex = 0;
            double yOffset = 0;
            int pageCount = mReport.PagesContent.Count;
            foreach (Autodesk.Map.IM.Forms.Report.Content.Page cPage in mReport.PagesContent)
            {
                pageIndex += 1;
                double dtop;
                double dleft;
                double dwidth;
                double dheight;
                foreach (Autodesk.Map.IM.Forms.Report.Content.Element cElement in cPage.Elements)
                {
                    // Dividing by 10 turns the tenths-of-a-millimetre positions (the unit Printer
                    // converts them from) into millimetres. Elements share a row only when these
                    // double keys are exactly equal.
                    dtop = (double)((double)(cElement.Top + yOffset)) / 10;
                    dleft = (double)((double)(cElement.Left)) / 10;
                    dwidth = (double)((double)(cElement.Definition.Width)) / 10;
                    dheight = (double)((double)(cElement.Definition.Height)) / 10;
                    // Only Text elements produce output; lines, charts and pictures have no case
                    // here and are dropped.
                    switch (cElement.Definition.ContentType)
                    {
                        case ContentType.Text:
                            Text t = (Text)cElement.Definition;
                            string ls;
                            // WidthAscii chooses the padding. Zero appends one space as a
                            // separator. A negative value writes the text as it is. A positive
                            // value pads or cuts the text to exactly that many characters, using
                            // the horizontal alignment.
                            if (t.WidthAscii == 0)

                                ls = cElement.Text + " ";
                            else if (t.WidthAscii < 0)
                                ls = cElement.Text;
                            else
                            {
                                switch (t.HorizontalAlign)
                                {
                                    case HorizontalTextAlign.Left:
                                        // LSet pads on the right with spaces, or truncates to the
                                        // width, so left-aligned text always fills WidthAscii
                                        // characters.
                                        ls = Strings.LSet(cElement.Text, t.WidthAscii);
                                        break;
                                    case HorizontalTextAlign.Right:
                                        // RSet pads on the left instead, so a width of 6 turns
                                        // "42" into "    42".
                                        ls = Strings.RSet(cElement.Text, t.WidthAscii);
                                        break;
                                    case HorizontalTextAlign.Center:
                                    default:
                                        ls = Strings.Space(t.WidthAscii);
                                        ls = cElement.Text;
                                        if (ls.Length < t.WidthAscii)
                                            ls = Strings.Space((int)Math.Round(((double)(t.WidthAscii - ls.Length))/2)) + ls;
                                        ls = Strings.LSet(ls, t.WidthAscii);
                                        break;
                                }
                            }

                            hl = (SortedList)hll[dtop];
                            if (hl == null)
                            {
                                hl = new SortedList();
                                hll.Add(dtop, hl);
                            }
                            // If two elements land on the same top and left, the first one in
                            // element order is kept and the later one is dropped.
                            if (!hl.ContainsKey(dleft))
                                hl.Add(dleft, ls);
                            break;
                    }
                }
                // Flushes one page: each row becomes one line. Clearing both levels afterwards
                // keeps rows from one page out of the next page's output.
                foreach (SortedList sll in hll.Values)
                {
                    foreach (string ls in sll.Values)
                    {
                        sw.Write(ls);
                    }
                    sw.WriteLine();
                    sll.Clear();
                }
                hll.Clear();
            }
            // The writer is closed before the shell open, so the viewer sees the complete file.
            sw.Close();
            // Web reports are never opened locally, even when showReport is set.
            if (showReport && mReport.IsWeb() == false)
            {
                try
                {
                    int intShellWindowStyle = 0;
                    string strActionstring = "OPEN";
                    string strHomeDirectory = Conversions.ToString(0);
                    string strChangeDir = Conversions.ToString(0);
                    // The OPEN verb starts the application associated with the file's extension. A
                    // show command of 1 displays its window normally.
                    ShellExecute(intShellWindowStyle, ref strActionstring, ref filename, ref strHomeDirectory, ref strChangeDir, 1);
                }
                catch (System.Exception exc)
                {
                    Interaction.MsgBox(exc.Message, MsgBoxStyle.Critical, Resources.Information);
                }
            }
        }

        
    } 
}
