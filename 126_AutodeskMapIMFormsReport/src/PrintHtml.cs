/*
 * Writes a report's pages as one HTML file, placing every frame, text, picture, chart and line
 * element with absolute CSS positions in millimetres. Model sizes are stored in tenths of a
 * millimetre. Each is divided by 10, and any culture decimal comma is swapped for a dot so CSS can
 * parse it. The public file-name Print opens the writer, calls the stream Print to emit the
 * markup, and then, for non-web output, opens the result through the Windows shell. Two layouts
 * exist. Floating mode stacks fixed-size page blocks with print page breaks. Non-floating mode
 * stacks absolute page layers and adds a script that shows one page at a time. For web output,
 * picture paths are mapped through directory aliases read lazily from the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.Content;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report
{
    /// <summary>
    /// Holds the report being rendered and a cache of directory aliases that is filled on first use
    /// by GetWebFileName.
    /// </summary>
    internal class PrintHtml
    {
        /// <summary>
        /// Windows shell call used to open the finished file with whatever program is associated
        /// with it; the VBByRefStr marshalling is why the string arguments are passed by ref.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecuteA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern int ShellExecute(int hWnd, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOperation, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpParameters, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDirectory, int nShowCmd);

        /// <summary>
        /// Report whose page contents, sizes, host temp directory and connection drive all output.
        /// </summary>
        private Definition.Report mReport;

        /// <summary>
        /// Maps an upper-cased, trimmed directory name to its alias. It is empty until
        /// LoadDirectoryAliases runs.
        /// </summary>
        private Dictionary<string, string> mDirectoryAliases = new Dictionary<string, string>();

        public PrintHtml(Definition.Report report)
        {
            this.mReport = report;
        }

        /// <summary>
        /// Creates the target file, renders into it, optionally launches it, and finally shows any
        /// errors the report collected; if the file cannot be created the user sees the exception
        /// message and nothing else happens, including ShowErrors.
        /// </summary>
        public void Print(string filename, bool floating, bool isWeb)
        {
            StreamWriter file;
            try
            {
                file = new StreamWriter(filename);
            }
            catch (System.Exception exc)
            {
                ProjectData.SetProjectError(exc);
                MessageBox.Show(exc.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ProjectData.ClearProjectError();
                return;
            }

            // The stream overload writes the closing tags and closes the writer, so the file is
            // complete on disk before the shell is asked to open it.
            this.Print(ref file, floating, isWeb);

            if (!isWeb)
            {
                try
                {
                    // The working directory is switched to the root of the current drive for the
                    // shell call and then restored. For example, "C:\work\reports" gives InStr 3
                    // and Substring(0, 3) = "C:\". Any exception here is swallowed so a failed
                    // launch does not stop the error display.
                    string currentDirectory = Environment.CurrentDirectory;
                    string initfile = Environment.CurrentDirectory;
                    initfile = initfile.Substring(0, Strings.InStr(initfile, @"\", CompareMethod.Binary));
                    Environment.CurrentDirectory = initfile;
                    string operation = "OPEN";
                    string parameters = Conversions.ToString(0);
                    string directory = Conversions.ToString(0);
                    // Window handle 0 and show command 1 open the file in a normal window with its
                    // associated application.
                    ShellExecute(0, ref operation, ref filename, ref parameters, ref directory, 1);
                    Environment.CurrentDirectory = currentDirectory;
                }
                catch (System.Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    ProjectData.ClearProjectError();
                }
            }

            // Runs after both the success path and a failed launch, reporting problems gathered
            // while the report was built.
            mReport.ShowErrors();
        }

        /// <summary>
        /// Emits the complete HTML document to the given writer and closes it. A floating layout
        /// produces print-ready stacked pages; otherwise pages are overlaid layers driven by the
        /// navigation script written first. The writer is passed by ref but is not replaced.
        /// </summary>
        public void Print(ref StreamWriter file, bool floating, bool isWeb)
        {
            file.WriteLine("<HTML>");
            file.WriteLine("<HEAD>");
            file.WriteLine(@"<META http-equiv='Content-Type' content='text/html; charset=utf-8'>");
            file.WriteLine("</HEAD>");
            file.WriteLine("<TITLE>" + mReport.HtmlTitle + "</TITLE>");
            if (floating)
            {
                // Floating output zeroes the body margins so the millimetre page boxes start at
                // the paper edge.
                file.WriteLine("<BODY topmargin=0 leftmargin=0 rightmargin=0 bottommargin=0>");
            }
            else
            {
                // The print hooks call DoBeforePrint and DoAfterPrint, which are generated below,
                // to hide the navigation bar and shift the pages while printing.
                file.WriteLine("<BODY onafterprint=DoAfterPrint(); onbeforeprint=DoBeforePrint();>");

                // Navigation bar at the top-left, drawn above the pages (z-index 10); its buttons
                // call the Move functions and NavPos shows the current position.
                file.WriteLine("<DIV id=Nav style='Z-INDEX: 10; LEFT: 10px; POSITION: absolute; TOP: 10px'>");
                file.WriteLine("<FORM name=NavForm>");
                file.WriteLine(@"<INPUT onclick=javascript:MoveFirst(); type=button value=' << '>");
                file.WriteLine(@"<INPUT onclick=javascript:MovePrev();  type=button value='  <  '>");
                file.WriteLine("<INPUT size=15 name=NavPos>");
                file.WriteLine(@"<INPUT onclick=javascript:MoveNext();  type=button value='  >  '>");
                file.WriteLine(@"<INPUT onclick=javascript:MoveLast();  type=button value=' >> '>");
                file.WriteLine("&nbsp;&nbsp;&nbsp; ");
                file.WriteLine("</FORM>");
                file.WriteLine("</DIV>");

                file.WriteLine("<SCRIPT language=JavaScript>");
                file.WriteLine("<!--");
                // The alert is only raised when the browser name differs from the Internet
                // Explorer string, because the script addresses elements by id as globals.
                file.WriteLine("if (navigator.appName != 'Microsoft Internet Explorer') { alert('" + My.Resources.Resources.OnlyWorksWithIE + "'); }");
                file.WriteLine("var n=1;");
                // max is the page count baked into the script; n is the 1-based current page
                // shared by all navigation functions.
                file.WriteLine("var max=" + Conversions.ToString(mReport.PagesContent.Count) + ";");
                file.WriteLine("NavForm.NavPos.value=' '+n+' von '+max;");
                // Before printing, every page layer moves from top 50 to top 0 so the hidden
                // navigation bar leaves no gap; DoAfterPrint restores 50, which matches the TOP:
                // 50px given to each layer below.
                file.WriteLine("function DoBeforePrint()");
                file.WriteLine("{");
                file.WriteLine("   Nav.style.visibility='hidden';");
                // Pages are numbered from 1 in enumeration order, so the PageN ids referenced here
                // match the ids written in the page loop further down; the same numbering is
                // repeated for each generated function.
                int pageIndex = 0;
                IEnumerator enumerator = mReport.PagesContent.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        Content.Page page = (Content.Page)enumerator.Current;
                        ++pageIndex;
                        file.WriteLine("   Page" + Conversions.ToString(pageIndex) + ".style.top=0;");
                    }
                }
                finally
                {
                    if (enumerator is IDisposable)
                    {
                        (enumerator as IDisposable).Dispose();
                    }
                }
                file.WriteLine("}");
                file.WriteLine("function DoAfterPrint()");
                file.WriteLine("{");
                file.WriteLine("   Nav.style.visibility='visible';");
                pageIndex = 0;
                IEnumerator enumerator2 = mReport.PagesContent.GetEnumerator();
                try
                {
                    while (enumerator2.MoveNext())
                    {
                        Content.Page page = (Content.Page)enumerator2.Current;
                        ++pageIndex;
                        file.WriteLine("   Page" + Conversions.ToString(pageIndex) + ".style.top=50;");
                    }
                }
                finally
                {
                    if (enumerator2 is IDisposable)
                    {
                        (enumerator2 as IDisposable).Dispose();
                    }
                }
                file.WriteLine("}");
                // Prev and Next change n without bounds checks; MoveTo clamps it, so pressing Prev
                // on page 1 stays on page 1.
                file.WriteLine("function MoveFirst(){   n=1  ;MoveTo();}");
                file.WriteLine("function MoveLast() {   n=max;MoveTo();}");
                file.WriteLine("function MovePrev() {   n=n-1;MoveTo();}");
                file.WriteLine("function MoveNext() {   n=n+1;MoveTo();}");
                file.WriteLine("function MoveTo()");
                file.WriteLine("{");
                // Clamps n into 1..max, e.g. n = 6 with max = 5 becomes 5, before updating the
                // position box and visibility.
                file.WriteLine("   if (n<1) n=1;");
                file.WriteLine("   if (n>max) n=max;");
                file.WriteLine("   NavForm.NavPos.value=' '+n+' von '+max;");
                pageIndex = 0;
                IEnumerator enumerator3 = mReport.PagesContent.GetEnumerator();
                try
                {
                    while (enumerator3.MoveNext())
                    {
                        Content.Page page = (Content.Page)enumerator3.Current;
                        ++pageIndex;
                        // One line per page makes exactly the page equal to n visible and hides
                        // all others.
                        file.WriteLine(" if (n==" + Conversions.ToString(pageIndex) + ") {Page" + Conversions.ToString(pageIndex) + ".style.visibility='visible';} else {Page" + Conversions.ToString(pageIndex) + ".style.visibility='hidden';}");
                    }
                }
                finally
                {
                    if (enumerator3 is IDisposable)
                    {
                        (enumerator3 as IDisposable).Dispose();
                    }
                }
                file.WriteLine("}");
                file.WriteLine("// -->");
                file.WriteLine("</SCRIPT>");
            }

            // pageNumber counts pages from 1 to build ids and decide page breaks; topOffset is
            // added to every element's and line's top.
            int pageNumber = 0;
            long topOffset = 0L;
            int pageCount = mReport.PagesContent.Count;
            IEnumerator enumerator4 = mReport.PagesContent.GetEnumerator();
            try
            {
                while (enumerator4.MoveNext())
                {
                    Content.Page current = (Content.Page)enumerator4.Current;
                    ++pageNumber;
                    if (!floating)
                    {
                        // Non-floating pages are stacked absolute layers 50px down, below the
                        // navigation bar, and only Page1 starts visible, matching the script's
                        // initial n = 1.
                        file.WriteLine("<DIV id=Page" + Conversions.ToString(pageNumber) + " style='LEFT: 0px; VISIBILITY: " + (string)Interaction.IIf(pageNumber == 1, "visible", "hidden") + "; POSITION: absolute; TOP: 50px'>");
                    }
                    else
                    {
                        // Floating pages get an outer box sized to the report (e.g. Height 2970
                        // becomes 297mm) and an inner relative box, so the absolute children are
                        // positioned inside that page.
                        file.WriteLine("<DIV STYLE='height:" + Conversions.ToString(mReport.Height / 10.0).Replace(",", ".") + "mm;width:" + Conversions.ToString(mReport.Width / 10.0).Replace(",", ".") + "mm;");
                        file.WriteLine(@"'>");
                        file.WriteLine("<DIV STYLE='Position:relative;margin-left:0mm;margin-top:0mm;'>");
                    }

                    // The frame is drawn as four 1px black DIVs: left and right edges as vertical
                    // strips, top and bottom as horizontal strips.
                    if (current.Definition.FrameVisible)
                    {
                        string sColor = "Black";

                        // Right and bottom are derived as left + width and top + height, e.g.
                        // FrameLeft 100 and FrameWidth 1800 give 10mm and 190mm.
                        string frameTop = Conversions.ToString(current.Definition.FrameTop / 10.0).Replace(",", ".");
                        string frameBottom = Conversions.ToString(current.Definition.FrameTop / 10.0 + current.Definition.FrameHeight / 10.0).Replace(",", ".");
                        string frameLeft = Conversions.ToString(current.Definition.FrameLeft / 10.0).Replace(",", ".");
                        string frameRight = Conversions.ToString(current.Definition.FrameLeft / 10.0 + current.Definition.FrameWidth / 10.0).Replace(",", ".");
                        string frameWidth = Conversions.ToString(current.Definition.FrameWidth / 10.0).Replace(",", ".");
                        string frameHeight = Conversions.ToString(current.Definition.FrameHeight / 10.0).Replace(",", ".");

                        file.Write("<DIV style='position:absolute; Left:" + frameLeft + "mm; Top:" + frameTop + "mm; Width:1px; height:" + frameHeight + "mm;");
                        file.Write("BORDER-LEFT:" + sColor + " 1px solid; z-index:101;");
                        file.Write("'></DIV>\r\n");

                        file.Write("<DIV style='position:absolute; Left:" + frameRight + "mm; Top:" + frameTop + "mm; Width:1px; height:" + frameHeight + "mm;");
                        file.Write("BORDER-LEFT:" + sColor + " 1px solid; z-index:101;");
                        file.Write("'></DIV>\r\n");

                        file.Write("<DIV style='position:absolute; Left:" + frameLeft + "mm; Top:" + frameTop + "mm; Width:" + frameWidth + "mm; height:1px;");
                        file.Write(" BORDER-TOP:" + sColor + " 1px solid; z-index:101;");
                        file.Write("'></DIV>\r\n");

                        file.Write("<DIV style='position:absolute; Left:" + frameLeft + "mm; Top:" + frameBottom + "mm; Width:" + frameWidth + "mm; height:1px;");
                        file.Write(" BORDER-TOP:" + sColor + " 1px solid; z-index:101;");
                        file.Write("'></DIV>\r\n");
                    }

                    IEnumerator enumerator5 = current.Elements.GetEnumerator();
                    try
                    {
                        while (enumerator5.MoveNext())
                        {
                            Content.Element element = (Content.Element)enumerator5.Current;

                            string HorizontalAlign = "";
                            string VerticalAlign = "";
                            // Element tops are shifted by topOffset; the checked addition throws
                            // on long overflow instead of wrapping.
                            string top = Conversions.ToString(checked(element.Top + topOffset) / 10.0).Replace(",", ".");
                            string left = Conversions.ToString(element.Left / 10.0).Replace(",", ".");
                            string width = Conversions.ToString(element.Definition.Width / 10.0).Replace(",", ".");
                            string height = Conversions.ToString(element.Definition.Height / 10.0).Replace(",", ".");

                            var contentType = element.Definition.ContentType;
                            // Each element is rendered according to its content type. Types other
                            // than text, picture, chart and line produce no output.
                            if (contentType == ContentType.Text)
                            {
                                var definition = element.Definition;
                                Text text = (Text)definition;
                                var horizontalAlign = text.HorizontalAlign;
                                // Left alignment needs no CSS, so only right and center add
                                // TEXT-ALIGN.
                                if (horizontalAlign == HorizontalTextAlign.Left)
                                {
                                    HorizontalAlign = "";
                                }
                                else if (horizontalAlign == HorizontalTextAlign.Right)
                                {
                                    HorizontalAlign = "TEXT-ALIGN:right;";
                                }
                                else if (horizontalAlign == HorizontalTextAlign.Center)
                                {
                                    HorizontalAlign = "TEXT-ALIGN:center;";
                                }

                                var verticalAlign = text.VerticalAlign;
                                // Top alignment leaves VerticalAlign empty, which later selects
                                // the simpler span output.
                                if (verticalAlign == VerticalTextAlign.Top)
                                {
                                    VerticalAlign = "";
                                }
                                else if (verticalAlign == VerticalTextAlign.Center)
                                {
                                    VerticalAlign = "VERTICAL-ALIGN:text-center;";
                                }
                                else if (verticalAlign == VerticalTextAlign.Bottom)
                                {
                                    VerticalAlign = "VERTICAL-ALIGN:text-bottom;";
                                }

                                // Font colour is only written when it differs from "Black" by a
                                // case-sensitive compare, and a background only when a fill colour
                                // is given.
                                string FontStyle = "Font-Family:" + text.FontName + "; Font-Size:" + Conversions.ToString(text.FontSize) + "pt;";
                                if (Operators.CompareString(element.ForeColor, "Black", false) != 0)
                                {
                                    FontStyle = FontStyle + "color:" + element.ForeColor + ";";
                                }

                                if (Operators.CompareString(element.FillColor, "", false) != 0)
                                {
                                    FontStyle = FontStyle + "background-color:" + element.FillColor + ";";
                                }

                                if (text.FontBold)
                                {
                                    FontStyle += "font-weight:bold;";
                                }

                                if (text.FontItalic)
                                {
                                    FontStyle += "font-style: italic;";
                                }

                                // Underline and strikeout each append a text-decoration
                                // declaration; when both are set the later line-through
                                // declaration is the one CSS applies.
                                if (text.FontUnderlined)
                                {
                                    FontStyle += "text-decoration:underline;";
                                }

                                if (text.FontStrikeout)
                                {
                                    FontStyle += "text-decoration:line-through;";
                                }

                                // The text is HTML-encoded by ToolsEx.ToHtml before it is inserted
                                // between tags.
                                string htmlText = element.Text;
                                htmlText = ToolsEx.ToHtml(htmlText);
                                // Line breaks that come out of ToHtml as &#13;&#10; are turned
                                // into <BR> so they show in the browser.
                                htmlText = htmlText.Replace("&#13;&#10;", "<BR>");
                                // Without vertical alignment, a positioned span is enough.
                                // Otherwise a one-cell table is used so the cell's VERTICAL-ALIGN
                                // can place the text within the element's height.
                                if (Operators.CompareString(VerticalAlign, "", false) == 0)
                                {
                                    file.WriteLine("<span style  = 'position:absolute; Left:" + left + "mm; Top:" + top + "mm; Width:" + width + "mm; height:" + height + "mm;" + FontStyle + HorizontalAlign + "'>" + htmlText + "</span>");
                                }
                                else
                                {
                                    // Horizontal alignment goes on the table and the font styling
                                    // on the cell.
                                    file.WriteLine("<table style  = 'position:absolute; Left:" + left + "mm; Top:" + top + "mm; Width:" + width + "mm; height:" + height + "mm;" + HorizontalAlign + "'>");
                                    file.WriteLine("<td style  = '" + VerticalAlign + FontStyle + "'>" + htmlText + "</td>");
                                    file.WriteLine("</table>");
                                }
                            }
                            else if (contentType == ContentType.Picture)
                            {
                                // A picture's Text holds its source path. An empty path writes no
                                // image.
                                var picture = (Picture)element.Definition;
                                string sPic = element.Text;
                                if (Operators.CompareString(sPic, "", false) > 0)
                                {
                                    string sRealFile;
                                    // The source is resolved in one of three ways. An http or
                                    // https URL is mapped to a file under the report root's Temp
                                    // folder. An absolute path (containing ":" or starting with
                                    // "\\") is used as is. Any other path is treated as relative
                                    // to the root's Pics folder.
                                    if (Strings.InStr(sPic.ToUpper(), "HTTP:", CompareMethod.Binary) > 0 | Strings.InStr(sPic.ToUpper(), "HTTPS:", CompareMethod.Binary) > 0)
                                    {
                                        sPic = mReport.UrlToFile(sPic);
                                        // sRealFile is the local path used for size measurement;
                                        // sPic becomes what the img tag references.
                                        sRealFile = mReport.RootDirectory() + @"Temp\" + sPic.Replace("/", @"\");
                                        if (isWeb)
                                        {
                                            // Web output refers to the downloaded copy relatively
                                            // through ../Temp/ with forward slashes.
                                            sPic = "../Temp/" + sPic.Replace(@"\", "/");
                                        }
                                        else
                                        {
                                            sPic = sRealFile;
                                        }
                                    }
                                    else
                                    {
                                        if (Strings.InStr(sPic, ":", CompareMethod.Binary) > 0 || Operators.CompareString(Strings.Left(sPic, 2), @"\\", false) == 0)
                                        {
                                            sRealFile = sPic;
                                        }
                                        else
                                        {
                                            // A relative name like "icons\a.png" becomes
                                            // "<root>/Pics/icons/a.png" using forward slashes.
                                            sRealFile = mReport.RootDirectory().Replace(@"\", "/") + "Pics/" + sPic.Replace(@"\", "/");
                                            // When the Pics file is absent, an image resource with
                                            // the file's base name is used instead, falling back
                                            // to the icon of that name, and it is written to a new
                                            // temporary file.
                                            if (!System.IO.File.Exists(sRealFile))
                                            {
                                                string iconName = System.IO.Path.GetFileNameWithoutExtension(sRealFile);
                                                Bitmap originalImage;
                                                if (ImageResources.Desktop.Images.ImageExists(iconName, true))
                                                {
                                                    originalImage = ImageResources.Desktop.Images.GetImage(iconName, true);
                                                }
                                                else
                                                {
                                                    originalImage = (System.Drawing.Bitmap)ImageResources.Desktop.IconAsImage.GetIconAsImage(System.IO.Path.GetFileNameWithoutExtension(iconName));
                                                }

                                                var path = System.IO.Path.GetTempFileName();
                                                try
                                                {
                                                    originalImage.Save(path);
                                                    sRealFile = path;
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    ProjectData.SetProjectError(ex);
                                                    sRealFile = string.Empty;
                                                    ProjectData.ClearProjectError();
                                                }
                                            }
                                        }

                                        // Non-URL sources get a file URL prefix; web output
                                        // instead maps the original relative or absolute name
                                        // through GetWebFileName.
                                        sRealFile = "file:///" + sRealFile;
                                        if (isWeb)
                                        {
                                            sPic = GetWebFileName(sPic);
                                        }
                                        else
                                        {
                                            sPic = sRealFile;
                                        }
                                    }

                                    // KeepSize replaces the designed size with the image's
                                    // physical size: pixels divided by DPI gives inches, times
                                    // 2.54 gives cm, times 10 gives mm. For example, 300px at 96
                                    // DPI gives 7.9375cm and 79.375mm.
                                    if (picture.KeepSize)
                                    {
                                        try
                                        {
                                            Image image = Image.FromFile(sRealFile.StartsWith("file:///") ? sRealFile.Substring(8) : sRealFile);
                                            float widthCm = (float)(image.Width / image.HorizontalResolution * 2.54);
                                            float heightCm = (float)(image.Height / image.VerticalResolution * 2.54);
                                            width = Conversions.ToString(widthCm * 10f).Replace(",", ".");
                                            height = Conversions.ToString(heightCm * 10f).Replace(",", ".");
                                        }
                                        catch (System.Exception ex)
                                        {
                                            ProjectData.SetProjectError(ex);
                                            ProjectData.ClearProjectError();
                                        }
                                    }

                                    file.WriteLine("<img src='" + sPic + "' style  = 'position:absolute; Left:" + left + "mm; Top:" + top + "mm; Width:" + width + "mm; height:" + height + "mm;' border=0>");
                                }
                            }
                            else if (contentType == ContentType.Chart)
                            {
                                _ = element.Definition;
                                // Each chart is saved under a fresh GUID name (32 hex digits plus
                                // .gif) in the host temp directory, so repeated renders do not
                                // overwrite each other.
                                string imageName = Guid.NewGuid().ToString().Replace("-", "") + ".gif";
                                _ = element.Text;
                                // The pixel size is the definition size divided by 2.54 and
                                // rounded, e.g. width 500 gives 196.85 and 197px; checked casts
                                // throw rather than wrap on overflow.
                                int chartWidth = checked((int)Math.Round(element.Definition.Width / 2.54));
                                int chartHeight = checked((int)Math.Round(element.Definition.Height / 2.54));
                                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, chartWidth, chartHeight);
                                element.ChartControl.SaveAsImage(mReport.Host.TempDirectory + imageName, rectangle);
                                if (Operators.CompareString(imageName, "", false) > 0)
                                {
                                    // Web output points at ../Temp/; local output uses a file URL
                                    // into the host temp directory where the chart was saved.
                                    if (isWeb)
                                    {
                                        file.WriteLine("<img src='../Temp/" + imageName.Replace(@"\", "/") + "' style  = 'position:absolute; Left:" + left + "mm; Top:" + top + "mm; Width:" + width + "mm; height:" + height + "mm;' border=0>");
                                    }
                                    else
                                    {
                                        file.WriteLine("<img src='file:///" + mReport.Host.TempDirectory + imageName.Replace(@"\", "/") + "' style  = 'position:absolute; Left:" + left + "mm; Top:" + top + "mm; Width:" + width + "mm; height:" + height + "mm;' border=0>");
                                    }
                                }
                            }
                            else if (contentType == ContentType.Line)
                            {
                                // Lines are drawn as black DIVs whose border thickness is LineSize
                                // pixels.
                                Line line = (Line)element.Definition;
                                string sColor = "Black";
                                double lineTop = checked(element.Top + topOffset) / 10.0;
                                double lineLeft = element.Left / 10.0;
                                double lineWidth = element.Definition.Width / 10.0;
                                double lineHeight = element.Definition.Height / 10.0;
                                // A vertical line sits at the horizontal centre of its box (left +
                                // width / 2, e.g. 100 and 40 give 12mm); a horizontal line sits at
                                // the vertical centre (top + height / 2).
                                if (line.Vertical)
                                {
                                    // A VerticalAutoHeight of 0 uses the designed height; any
                                    // other value stretches the line toward the bottom of the
                                    // report.
                                    if (line.VerticalAutoHeight == 0)
                                    {
                                        file.Write("<DIV style='position:absolute; Left:" + Conversions.ToString(lineLeft + lineWidth / 2.0).Replace(",", ".") + "mm; Top:" + top + "mm; Width:" + Conversions.ToString(line.LineSize) + "px; height:" + height.Replace(",", ".") + "mm;");
                                        file.Write("BORDER-LEFT:" + sColor + " " + Conversions.ToString(line.LineSize) + "px solid; z-index:101;");
                                        file.Write("'></DIV>\r\n");
                                    }
                                    else
                                    {
                                        // The auto height is report height minus element top minus
                                        // |VerticalAutoHeight|, all in tenths of mm, e.g. 2970,
                                        // 500 and 100 give 297 - 50 - 10 = 237mm; topOffset is not
                                        // included here.
                                        double autoHeight = mReport.Height / 10.0 - (double)element.Top / 10.0 + checked(0 - Math.Abs(line.VerticalAutoHeight)) / 10.0;
                                        file.Write("<DIV style='position:absolute; Left:" + Conversions.ToString(lineLeft + lineWidth / 2.0).Replace(",", ".") + "mm; Top:" + top + "mm; Width:" + Conversions.ToString(line.LineSize) + "px; height:" + Conversions.ToString(autoHeight).Replace(",", ".") + "mm;");
                                        file.Write("BORDER-LEFT:" + sColor + " " + Conversions.ToString(line.LineSize) + "px solid; z-index:101;");
                                        file.Write("'></DIV>\r\n");
                                    }
                                }
                                else
                                {
                                    file.Write("<DIV style='position:absolute; Left:" + left + "mm; Top:" + Conversions.ToString(lineTop + lineHeight / 2.0).Replace(",", ".") + "mm; Width:" + width + "mm; height:" + Conversions.ToString(line.LineSize) + "px;");
                                    file.Write(" BORDER-TOP:" + sColor + " " + Conversions.ToString(line.LineSize) + "px solid; z-index:101;");
                                    file.Write("'></DIV>\r\n");
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator5 is IDisposable)
                        {
                            (enumerator5 as IDisposable).Dispose();
                        }
                    }

                    // Floating pages close both nested DIVs and add a page break after every page
                    // except the last, so printing does not produce a trailing blank page.
                    if (floating)
                    {
                        file.WriteLine("</DIV>");
                        file.WriteLine("</DIV>");
                        if (pageNumber < pageCount)
                        {
                            // Conditional comments give IE 7 a break DIV holding a non-breaking
                            // space, while other IE versions get an empty break DIV.
                            file.WriteLine("<!--[if IE 7]>");
                            file.WriteLine("<DIV style='PAGE-BREAK-AFTER: always'>&nbsp;</DIV>");
                            file.WriteLine("<![endif]-->");
                            file.WriteLine("<!--[if !IE 7]>");
                            file.WriteLine("<DIV style='PAGE-BREAK-AFTER: always'></DIV>");
                            file.WriteLine("<![endif]-->");
                        }
                    }
                    else
                    {
                        // Non-floating pages close their single layer DIV.
                        file.WriteLine("</DIV>");
                    }
                }
            }
            finally
            {
                if (enumerator4 is IDisposable)
                {
                    (enumerator4 as IDisposable).Dispose();
                }
            }

            file.WriteLine("</BODY>");
            file.WriteLine("</HTML>");
            // Closing here flushes and releases the file, so callers must not write to the writer
            // afterwards.
            file.Close();
        }

        /// <summary>
        /// Fills the alias cache from TB_GN_DIRECTORY_ALIAS. Directory names are trimmed and
        /// upper-cased so they match GetWebFileName's upper-cased input, and for duplicate names
        /// the first row read wins.
        /// </summary>
        private void LoadDirectoryAliases()
        {
            RecordReader recordReader = new RecordReader(mReport.Connection);
            recordReader.Open("select * from TB_GN_DIRECTORY_ALIAS");
            while (recordReader.Read())
            {
                string key = recordReader.StrValue("DIRECTORYNAME");
                key = key.Trim().ToUpper();
                string alias = recordReader.StrValue("ALIASNAME");
                alias = alias.Trim();
                if (!mDirectoryAliases.ContainsKey(key))
                {
                    mDirectoryAliases.Add(key, alias);
                }
            }
            recordReader.Close();
        }

        /// <summary>
        /// Turns a picture path into the name used by web output. An empty input gives "". An
        /// absolute path has its first matching aliased directory prefix replaced by the alias. Any
        /// other path is placed under ../Pics/. Backslashes always become forward slashes.
        /// </summary>
        private string GetWebFileName(string filename)
        {
            string result;
            string webFileName = "";
            // The path is trimmed and upper-cased before matching, so the returned name is upper
            // case.
            filename = filename.Trim().ToUpper();
            if (Operators.CompareString(filename, "", false) > 0)
            {
                if (Strings.InStr(filename, ":", CompareMethod.Binary) > 0 || Operators.CompareString(Strings.Left(filename, 2), @"\\", false) == 0)
                {
                    webFileName = filename;
                    // The aliases are loaded on the first absolute path; if the table has no rows
                    // the dictionary stays empty and the query runs again on each such call.
                    if (mDirectoryAliases.Count == 0)
                    {
                        LoadDirectoryAliases();
                    }
                    // Matching is a case-sensitive prefix compare against upper-cased keys, taken
                    // in dictionary order, and stops at the first hit.
                    foreach (KeyValuePair<string, string> current in mDirectoryAliases)
                    {
                        string directoryName = current.Key.ToString().ToUpper();
                        if (Operators.CompareString(Strings.Left(filename, directoryName.Length), directoryName, false) == 0)
                        {
                            // Mid is 1-based, so this keeps everything after the prefix, e.g.
                            // "C:\DATA\PICS\A.BMP" with key "C:\DATA" and alias "/data" gives
                            // "/data\PICS\A.BMP", then "/data/PICS/A.BMP" below.
                            webFileName = current.Value + Strings.Mid(filename, checked(directoryName.Length + 1));
                            break;
                        }
                    }
                }
                else
                {
                    // Relative names such as "ICONS\A.BMP" become "../Pics/ICONS/A.BMP".
                    webFileName = "../Pics/" + filename.Replace(@"\", "/");
                }
            }
            else
            {
                webFileName = "";
            }

            // Normalises to forward slashes for use in an img src, including the part that came
            // from an alias.
            webFileName = webFileName.Replace(@"\", "/");
            result = webFileName;
            return result;
        }
    }
}
