/*
 * Provides a dialog for editing a coordinate-file format definition. The definition sets a parsing
 * mode (fixed character ranges or a single separator character), optional prefixes for comment and
 * coordinate lines, and a range or column index for each value, such as the identifier, easting,
 * northing and height. Assigning FormatDefinition fills the controls through
 * InitializeValueDefinitions. SaveDefFile copies the controls back into the definition and then
 * calls Save. A preview of a coordinate file in a rich text box lets the user pick values with the
 * mouse: a value control's SelectClick stores that control as the pending target and tints the
 * preview, and the next mouse-up in the preview writes the selected range or column into it. The
 * same preview also feeds the column/index label, and clicking a value control highlights the
 * range that control stores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.CollapsibleGroupBox;
using Autodesk.Map.IM.Forms.UserControls.SplitButton;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using DesktopIconNames = Autodesk.Map.IM.ImageResources.Desktop.IconNames;
using DesktopIcons = Autodesk.Map.IM.ImageResources.Desktop.Icons;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic.UI
{
    /// <summary>
    /// The FormatManager allows to create new file format definitions and to open and modify existing
    /// definitions. If possible an easy-to-use graphical approach is preferred to the tedious direct file modification 
    /// and editing of the Format Definition XML Files.
    /// </summary>
    public class FormatManager : Form
    {
        /// <summary>
        /// Path of the preview file. It is assigned through CoordinateFile so the preview and the
        /// Show-all checkbox stay in step with it; null or empty means no preview.
        /// </summary>
        private string coordinateFile;
        /// <summary>
        /// Definition being edited; it is the backing field of FormatDefinition, whose setter also
        /// refreshes the controls and the window title.
        /// </summary>
        private FormatDefinition formatDefinition;

        /// <summary>
        /// Preview background while no value is waiting to be picked; restored on mouse-up and on
        /// Escape.
        /// </summary>
        private readonly Color DefaultBackColor;
        /// <summary>
        /// Preview background that tells the user the next mouse selection will be written into a
        /// value control.
        /// </summary>
        private readonly Color HighlightBackColor;

        /// <summary>
        /// Pending pick targets, set by valueDefinition_SelectClick and consumed and cleared by
        /// rtbCoordinateFile_MouseUp. If both are set, the position control is served first.
        /// </summary>
        private PositionValueDefinitionControl selectedPosDef;
        private SeparatorValueDefinitionControl selectedSepDef;

        /// <summary>
        /// Kept only to reach the application's help viewer in btnHelp_Click.
        /// </summary>
        private readonly Document document;

        /// <summary>
        /// Create a new format manager dialog for the given document.
        /// </summary>
        /// <param name="document">Document which requested the dialog</param>
        internal FormatManager(Document document)
            : this(document, new FormatDefinition(), null)
        {
        }

        /// <summary>
        /// Create a new format manager dialog for a given document and external settings.
        /// </summary>
        /// <param name="document">Document which requested the dialog</param>
        /// <param name="formatDefinition">Format definition settings which should be edited</param>
        /// <param name="coordinateFile">Coordinate file which should be used for a format definition preview</param>
        internal FormatManager(Document document, FormatDefinition formatDefinition, string coordinateFile)
        {
            DefaultBackColor = SystemColors.Window;
            HighlightBackColor = Color.Ivory;

            // Both arguments are checked before InitializeComponent, so no controls are built for
            // invalid input.
            if (document == null)
                throw new ArgumentNullException("document");
            if (formatDefinition == null)
                throw new ArgumentNullException("formatDefinition");

            InitializeComponent();
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errSeparator);
            // Replaces the 96-DPI scaling base set in InitializeComponent with
            // ControlHiPPIHelper.StandardDPIX on both axes, then lays the form out again with the
            // new base.
            AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX,
            ControlHiPPIHelper.StandardDPIX);
            AutoScaleMode = AutoScaleMode.Dpi;
            this.PerformLayout();
            Icon = DesktopIcons.GetWindowIcon("CoordinateFilesDesktop");
            this.document = document;
            // These run after InitializeComponent because both setters write into controls. The
            // definition is applied first, then the preview file is loaded.
            FormatDefinition = formatDefinition;
            CoordinateFile = coordinateFile;

            tipParsing.SetToolTip(rbnParsingByPositions, Resources.ToolTipParsingByPosition);
            tipParsing.SetToolTip(rbnParsingBySeparator, Resources.ToolTipParsingBySeparator);
        }

        /// <summary>
        /// Get or set the current coordinate file
        /// </summary>
        public string CoordinateFile
        {
            get { return this.coordinateFile; }
            set
            {
                this.coordinateFile = value;
                // The double negation reduces to "the path is neither null nor empty".
                if (!string.IsNullOrEmpty(this.coordinateFile) != false)
                {
                    this.LoadCoordinateFile();
                    // Show-all only makes sense when a file is loaded, so it is enabled here and
                    // disabled in the branch below.
                    cbxShowAll.Enabled = true;
                }
                else
                {
                    this.rtbCoordinateFile.Clear();
                    cbxShowAll.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Get or set the current format definition.
        /// </summary>
        public FormatDefinition FormatDefinition
        {
            get { return this.formatDefinition; }
            set
            {
                this.formatDefinition = value;
                // The title and the file load are used only when the definition has a non-empty
                // Path.
                if (this.formatDefinition != null && !string.IsNullOrEmpty(this.formatDefinition.Path) != false)
                {
                    FileInfo defFile = new FileInfo(this.formatDefinition.Path);
                    // If the file is missing, the controls keep their current values, but the
                    // title still names the file.
                    if (defFile.Exists)
                    {
                        this.LoadDefFile();
                    }
                    // FileInfo.Name gives the file name without its folder, which is inserted into
                    // the localized title format.
                    this.Text = string.Format(CultureInfo.CurrentCulture, Resources.FormatDefinitionManagerFile, defFile.Name);
                }
                else
                {
                    // With no definition, or one without a path, the controls are reset to blank
                    // defaults and the generic title is shown.
                    this.InitializeValueDefinitions(null);
                    this.Text = Resources.FormatDefinitionManager;
                }
            }
        }

        private void LoadCoordinateFile()
        {
            this.rtbCoordinateFile.Clear();
            if (this.coordinateFile == null)
                return;

            // Show-all reads the whole file. Otherwise only as many lines as fit in the box are
            // read. IO exceptions from either path are not caught here.
            if (cbxShowAll.Checked)
            {
                this.rtbCoordinateFile.Text = File.ReadAllText(this.coordinateFile);
            }
            else
            {
                // Integer division of box height by font line height. For example, 200 px and 15
                // px give 13 preview lines.
                int previewLines = this.rtbCoordinateFile.Height / this.rtbCoordinateFile.Font.Height;
                using (var reader = new StreamReader(this.coordinateFile))
                {
                    for (int line = 0; line < previewLines; line++)
                    {
                        string s = reader.ReadLine();
                        // Stops early when the file has fewer lines than fit in the box.
                        if (s == null)
                            break;
                        // Each line is followed by a newline, so the preview text always ends with
                        // one.
                        this.rtbCoordinateFile.Text += s;
                        this.rtbCoordinateFile.Text += Environment.NewLine;
                    }
                }
            }
        }

        private void OpenCoordinateFile()
        {
            if (openDlgCoordinate.ShowDialog() != DialogResult.OK)
                return;

            // The file is assigned through the property so the preview reloads at once.
            if (string.IsNullOrEmpty(openDlgCoordinate.FileName) == false)
                this.CoordinateFile = openDlgCoordinate.FileName;
        }

        private void SaveDefFile()
        {
            // parsing by position is the only mode where you need not specify a separator
            if ((!this.rbnParsingByPositions.Checked) && (string.IsNullOrEmpty(this.tbxSeparator.Text) || this.tbxSeparator.Text.Length != 1))
            {
                // The save is abandoned, and the definition is left unchanged, when the separator
                // is missing or longer than one character.
                MessageBox.Show(this, Resources.PleaseDefineASeparatorInOrderToParseTheFile, Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Guards against a cleared definition by starting a new one before the fields are
            // copied.
            if (this.FormatDefinition == null)
                this.FormatDefinition = new FormatDefinition();

            this.FormatDefinition.Name = this.tbxDefinitionName.Text;
            this.FormatDefinition.DefaultFileExtension = this.tbxDefaultFileExtension.Text;
            this.FormatDefinition.ParsingByPosition = this.rbnParsingByPositions.Checked;
            this.FormatDefinition.CommentLines = this.tbxCommentLines.Text;
            this.FormatDefinition.CoordinateLines = this.tbxCoordLines.Text;
            this.FormatDefinition.ExcludeCommentLinesMode = this.rbnExclude.Checked;
            // Only the control set of the active parsing mode is written back. In position mode
            // the stored Separator is left as it was.
            if (this.FormatDefinition.ParsingByPosition)
            {
                this.FormatDefinition.Identifier = this.pvdIdentifier.ValueDefinition;
                this.FormatDefinition.Easting = this.pvdEasting.ValueDefinition;
                this.FormatDefinition.Northing = this.pvdNorthing.ValueDefinition;
                this.FormatDefinition.Height = this.pvdHeight.ValueDefinition;
                this.FormatDefinition.FieldCode = this.pvdFieldCode.ValueDefinition;
                this.FormatDefinition.PositionIsReliable = this.pvdPositionIsReliable.ValueDefinition;
                this.FormatDefinition.PositionReliability = this.pvdPositionReliability.ValueDefinition;
                this.FormatDefinition.PositionAccuracy = this.pvdPositionAccuracy.ValueDefinition;
                this.FormatDefinition.HeightIsReliable = this.pvdHeightIsReliable.ValueDefinition;
                this.FormatDefinition.HeightReliability = this.pvdHeightReliability.ValueDefinition;
                this.FormatDefinition.HeightAccuracy = this.pvdHeightAccuracy.ValueDefinition;
            }
            else
            {
                // char.Parse needs exactly one character, which the check above ensures.
                this.FormatDefinition.Separator = char.Parse(this.tbxSeparator.Text);
                this.FormatDefinition.Identifier = this.svdIdentifier.ValueDefinition;
                this.FormatDefinition.Easting = this.svdEasting.ValueDefinition;
                this.FormatDefinition.Northing = this.svdNorthing.ValueDefinition;
                this.FormatDefinition.Height = this.svdHeight.ValueDefinition;
                this.FormatDefinition.FieldCode = this.svdFieldCode.ValueDefinition;
                this.FormatDefinition.PositionIsReliable = this.svdPositionIsReliable.ValueDefinition;
                this.FormatDefinition.PositionReliability = this.svdPositionReliability.ValueDefinition;
                this.FormatDefinition.PositionAccuracy = this.svdPositionAccuracy.ValueDefinition;
                this.FormatDefinition.HeightIsReliable = this.svdHeightIsReliable.ValueDefinition;
                this.FormatDefinition.HeightReliability = this.svdHeightReliability.ValueDefinition;
                this.FormatDefinition.HeightAccuracy = this.svdHeightAccuracy.ValueDefinition;
            }
            // The definition is persisted only after all fields have been copied from the
            // controls.
            this.FormatDefinition.Save();

            // Reloads the controls from the saved definition, so the position set and the
            // separator set both show the values just stored.
            this.InitializeValueDefinitions(this.FormatDefinition);

            MessageBox.Show(this, string.Format(Resources.SuccessfullySavedTheFormatDefinition, this.FormatDefinition.Name, this.FormatDefinition.Path), Resources.FormatDefinitionManager, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void SaveDefFileAs()
        {
            // Proposes the definition name as the file name. The designer sets "def" as the
            // default extension.
            this.saveDlgFile.FileName = tbxDefinitionName.Text;
            if (saveDlgFile.ShowDialog() != DialogResult.OK)
                return;

            if (string.IsNullOrEmpty(saveDlgFile.FileName) == false)
            {
                // Path is assigned before SaveDefFile runs, so it stays changed even if
                // SaveDefFile then stops at its separator check.
                this.FormatDefinition.Path = saveDlgFile.FileName;
                this.SaveDefFile();
            }
        }

        private void LoadDefFile()
        {
            // Only refreshes the controls from the current definition; the file itself is read
            // elsewhere.
            this.InitializeValueDefinitions(this.FormatDefinition);
        }

        private void OpenDefFile()
        {
            if (openDlgDefinition.ShowDialog() != DialogResult.OK)
                return;

            if (string.IsNullOrEmpty(openDlgDefinition.FileName) == false)
                this.formatDefinition = FormatDefinition.Load(openDlgDefinition.FileName);
        }

        private void NewDefFile()
        {
            // Clearing through the property resets the controls and title. Re-assigning the same
            // path then reloads the preview.
            this.FormatDefinition = null;
            this.CoordinateFile = this.coordinateFile;
        }

        private void InitializeValueDefinitions(FormatDefinition def)
        {
            // A null definition restores defaults: exclude mode, parsing by positions, empty text
            // boxes and null values in every value control.
            if (def == null)
            {
                this.tbxDefinitionName.Text = string.Empty;
                this.tbxDefaultFileExtension.Text = string.Empty;
                this.tbxSeparator.Text = string.Empty;
                this.tbxCommentLines.Text = string.Empty;
                this.tbxCoordLines.Text = string.Empty;
                this.rbnExclude.Checked = true;
                this.rbnInclude.Checked = false;
                this.rbnParsingByPositions.Checked = true;
                this.rbnParsingBySeparator.Checked = false;

                this.pvdIdentifier.ValueDefinition = null;
                this.pvdEasting.ValueDefinition = null;
                this.pvdNorthing.ValueDefinition = null;
                this.pvdHeight.ValueDefinition = null;
                this.pvdFieldCode.ValueDefinition = null;
                this.pvdPositionIsReliable.ValueDefinition = null;
                this.pvdPositionReliability.ValueDefinition = null;
                this.pvdPositionAccuracy.ValueDefinition = null;
                this.pvdHeightIsReliable.ValueDefinition = null;
                this.pvdHeightReliability.ValueDefinition = null;
                this.pvdHeightAccuracy.ValueDefinition = null;

                this.svdIdentifier.ValueDefinition = null;
                this.svdEasting.ValueDefinition = null;
                this.svdNorthing.ValueDefinition = null;
                this.svdHeight.ValueDefinition = null;
                this.svdFieldCode.ValueDefinition = null;
                this.svdPositionIsReliable.ValueDefinition = null;
                this.svdPositionReliability.ValueDefinition = null;
                this.svdPositionAccuracy.ValueDefinition = null;
                this.svdHeightIsReliable.ValueDefinition = null;
                this.svdHeightReliability.ValueDefinition = null;
                this.svdHeightAccuracy.ValueDefinition = null;
            }
            else
            {
                this.tbxDefinitionName.Text = def.Name;
                this.tbxDefaultFileExtension.Text = def.DefaultFileExtension;
                // A stored definition always supplies one separator character, so the box holds
                // exactly one character after this.
                this.tbxSeparator.Text = def.Separator.ToString();
                this.tbxCommentLines.Text = def.CommentLines;
                this.tbxCoordLines.Text = def.CoordinateLines;
                // Both radio buttons of each pair are set explicitly so the pair matches the
                // stored flag.
                this.rbnExclude.Checked = def.ExcludeCommentLinesMode;
                this.rbnInclude.Checked = !def.ExcludeCommentLinesMode;
                this.rbnParsingByPositions.Checked = def.ParsingByPosition;
                this.rbnParsingBySeparator.Checked = !def.ParsingByPosition;

                // Both control sets receive the same stored values, so switching the parsing mode
                // still shows what the definition holds.
                this.pvdIdentifier.ValueDefinition = def.Identifier;
                this.pvdEasting.ValueDefinition = def.Easting;
                this.pvdNorthing.ValueDefinition = def.Northing;
                this.pvdHeight.ValueDefinition = def.Height;
                this.pvdFieldCode.ValueDefinition = def.FieldCode;
                this.pvdPositionIsReliable.ValueDefinition = def.PositionIsReliable;
                this.pvdPositionReliability.ValueDefinition = def.PositionReliability;
                this.pvdPositionAccuracy.ValueDefinition = def.PositionAccuracy;
                this.pvdHeightIsReliable.ValueDefinition = def.HeightIsReliable;
                this.pvdHeightReliability.ValueDefinition = def.HeightReliability;
                this.pvdHeightAccuracy.ValueDefinition = def.HeightAccuracy;

                this.svdIdentifier.ValueDefinition = def.Identifier;
                this.svdEasting.ValueDefinition = def.Easting;
                this.svdNorthing.ValueDefinition = def.Northing;
                this.svdHeight.ValueDefinition = def.Height;
                this.svdFieldCode.ValueDefinition = def.FieldCode;
                this.svdPositionIsReliable.ValueDefinition = def.PositionIsReliable;
                this.svdPositionReliability.ValueDefinition = def.PositionReliability;
                this.svdPositionAccuracy.ValueDefinition = def.PositionAccuracy;
                this.svdHeightIsReliable.ValueDefinition = def.HeightIsReliable;
                this.svdHeightReliability.ValueDefinition = def.HeightReliability;
                this.svdHeightAccuracy.ValueDefinition = def.HeightAccuracy;
            }
            // Setting Text raises TextChanged only when the text actually changes. This call
            // refreshes the separator error icon in every case.
            tbxSeparator_TextChanged(this, EventArgs.Empty);
        }

        private void rtbCoordinateFile_SelectionChanged(object sender, EventArgs e)
        {
            int rtbCoordinateFileSelectionStart = this.rtbCoordinateFile.SelectionStart;
            int firstCharIndexOfCurrentLine = this.rtbCoordinateFile.GetFirstCharIndexOfCurrentLine();
            // Caret column within its line. For example, a line starting at character 40 with the
            // caret at 47 gives column 7.
            int colIdx = rtbCoordinateFileSelectionStart - firstCharIndexOfCurrentLine;

            int index = 0;
            int maxIndex = this.rtbCoordinateFile.GetLineFromCharIndex(rtbCoordinateFileSelectionStart);
            // Separator counting runs only when the caret is below the first preview line. On the
            // first line the shown index stays 0.
            if (maxIndex > 0)
            {
                string line = rtbCoordinateFile.Lines[maxIndex];
                if (rbnParsingBySeparator.Checked && !string.IsNullOrEmpty(line) && !string.IsNullOrEmpty(tbxSeparator.Text))
                {
                    int found = 0;
                    // Counts the separators found before the caret column, searching from found +
                    // 1 each time. In "12;345;678" with ';' and the caret at column 5, the first
                    // hit is at 2 and is counted; the next hit at 6 exceeds 4 and ends the loop,
                    // so the index is 1.
                    while (found < line.Length)
                    {
                        int loc = found;
                        found = line.IndexOf(tbxSeparator.Text, found + 1, StringComparison.Ordinal);
                        if (found < 0 || found == loc || found > (colIdx - 1))
                            break;
                        index++;
                    }
                }
            }
            // Position mode shows the character column; separator mode shows the zero-based field
            // index.
            lblColumn.Text = rbnParsingByPositions.Checked ?
                string.Format(CultureInfo.CurrentCulture, Resources.FilePreviewColumn, colIdx) :
                string.Format(CultureInfo.CurrentCulture, Resources.FilePreviewIndex, index);
        }

        private void rtbCoordinateFile_MouseUp(object sender, MouseEventArgs e)
        {
            // Any mouse-up ends the highlighted picking state, even when no value is pending.
            this.rtbCoordinateFile.BackColor = this.DefaultBackColor;

            int selStart = this.rtbCoordinateFile.SelectionStart;
            // Absolute selection bounds are turned into line-relative offsets below by subtracting
            // the start of the caret's line. For example, a line starting at 40 with a selection
            // from 45 to 51 gives Start 5 and End 11.
            int selEnd = this.rtbCoordinateFile.SelectionLength + selStart;
            int selLineStart = this.rtbCoordinateFile.GetFirstCharIndexOfCurrentLine();

            if (this.selectedPosDef != null)
            {
                ValueDefinition factorValueDefinition = this.selectedPosDef.ValueDefinition;
                factorValueDefinition.Start = selStart - selLineStart;
                factorValueDefinition.End = selEnd - selLineStart;
                factorValueDefinition.Active = true;
                // The changed definition is written back through the property so the control
                // receives and shows the new range. The pending target is then cleared.
                this.selectedPosDef.ValueDefinition = factorValueDefinition;
                this.selectedPosDef = null;
            }
            else if (this.selectedSepDef != null)
            {
                int lineIdx = this.rtbCoordinateFile.GetLineFromCharIndex(selLineStart);
                if (lineIdx >= 0 && lineIdx < this.rtbCoordinateFile.Lines.Length)
                {
                    int iColumn = 0;
                    int pos = selLineStart;
                    // Steps through the separators from the line start up to the click, using
                    // RichTextBox.Find, and counts each hit. In "12;345;678" clicked at 4, hits at
                    // 2 and 6 give a count of 2, so Index becomes 1.
                    while (pos <= selStart)
                    {
                        pos = rtbCoordinateFile.Find(tbxSeparator.Text, pos, RichTextBoxFinds.NoHighlight);
                        if (pos < 0)
                            break;
                        pos++;
                        iColumn++;
                    }

                    ValueDefinition factorValueDefinition = this.selectedSepDef.ValueDefinition;
                    factorValueDefinition.Index = iColumn - 1;
                    factorValueDefinition.Active = true;
                    this.selectedSepDef.ValueDefinition = factorValueDefinition;
                }
                // The pending target is cleared even when the line check failed, so one mouse-up
                // always ends the pick.
                this.selectedSepDef = null;
            }
        }

        private void valueDefinition_Escape(object sender, EventArgs e)
        {
            // Cancels a pending pick without changing any value control.
            this.rtbCoordinateFile.BackColor = this.DefaultBackColor;
            this.selectedPosDef = null;
            this.selectedSepDef = null;
        }

        private void valueDefinition_SelectClick(object sender, EventArgs e)
        {
            // The tint is applied for any sender; only the two value-control types become a
            // pending target.
            this.rtbCoordinateFile.BackColor = this.HighlightBackColor;

            if (sender != null)
            {
                if (sender is PositionValueDefinitionControl)
                    this.selectedPosDef = sender as PositionValueDefinitionControl;
                else if (sender is SeparatorValueDefinitionControl)
                    this.selectedSepDef = sender as SeparatorValueDefinitionControl;
            }
        }

        private void valueDefinition_MouseClick(object sender, EventArgs e)
        {
            this.selectText(sender);
        }

        /// <summary>
        /// Selects in the preview the range stored in the clicked control, on the first line that
        /// getLine accepts. An inactive control, or a failed lookup, leaves Select(0, 0).
        /// </summary>
        private void selectText(object sender)
        {
            if (sender != null)
            {
                this.rtbCoordinateFile.Focus();
                int startLineColumn = 0;
                int selectLength = 0;

                int lineIdx;
                string line;
                // lineIdx is the absolute character index where that line starts, or -1 if its
                // text cannot be found.
                this.getLine(out line, out lineIdx);
                if (lineIdx == -1)
                    return;

                if (sender is PositionValueDefinitionControl)
                {
                    PositionValueDefinitionControl pos = sender as PositionValueDefinitionControl;
                    if (pos.ValueDefinition.Active)
                    {
                        // The stored line-relative Start is shifted by the line's start to get an
                        // absolute offset, and the length is End minus Start.
                        startLineColumn = lineIdx + pos.ValueDefinition.Start;
                        selectLength = pos.ValueDefinition.End - pos.ValueDefinition.Start;
                    }
                }
                else if (sender is SeparatorValueDefinitionControl)
                {
                    SeparatorValueDefinitionControl sep = sender as SeparatorValueDefinitionControl;
                    if (sep.ValueDefinition.Active && this.tbxSeparator.Text.Length == 1)
                    {
                        // The split is used only to check that the stored index lies within the
                        // line's field count.
                        string[] strs = line.Split(char.Parse(this.tbxSeparator.Text), StringSplitOptions.None);
                        if (sep.ValueDefinition.Index < strs.Length)
                        {
                            startLineColumn = lineIdx;
                            // Jumps forward over Index separators from the line start. For
                            // "12;345;678" at offset 0 with Index 1, this lands on the ';' at 2.
                            for (int column = 0; column < sep.ValueDefinition.Index; column++)
                                startLineColumn = rtbCoordinateFile.Find(this.tbxSeparator.Text, startLineColumn + 1, RichTextBoxFinds.NoHighlight);

                            // The next separator ends the field; in the example it is at 6. Moving
                            // past the leading separator gives start 3 and length 3, which selects
                            // "345".
                            int endLineColumn = rtbCoordinateFile.Find(this.tbxSeparator.Text, startLineColumn + 1, RichTextBoxFinds.NoHighlight);
                            startLineColumn++;
                            selectLength = endLineColumn - startLineColumn;
                        }
                    }
                }
                this.rtbCoordinateFile.Select(startLineColumn, selectLength);
            }
        }

        /// <summary>
        /// Returns the first preview line that passes the comment filter. In exclude mode the line
        /// must not start with the comment prefix; in include mode it must start with the
        /// coordinate prefix; an empty prefix accepts any line. If no line passes, line holds the
        /// last line.
        /// </summary>
        private void getLine(out string line, out int lineIdx)
        {
            line = string.Empty;
            for (int i = 0; i < this.rtbCoordinateFile.Lines.Length; i++)
            {
                line = this.rtbCoordinateFile.Lines[i];
                if ((this.rbnExclude.Checked == false || string.IsNullOrEmpty(this.tbxCommentLines.Text) || line.StartsWith(this.tbxCommentLines.Text, StringComparison.Ordinal) == false) &&
                    (this.rbnInclude.Checked == false || string.IsNullOrEmpty(this.tbxCoordLines.Text) || line.StartsWith(this.tbxCoordLines.Text, StringComparison.Ordinal)))
                    break;
            }
            // Find returns where the line's text first occurs in the whole preview, which is the
            // line's own start unless the same text appears earlier.
            lineIdx = this.rtbCoordinateFile.Find(line, RichTextBoxFinds.NoHighlight);
        }

        #region UI Events

        private void rbnExclude_CheckedChanged(object sender, EventArgs e)
        {
            // Only the prefix box for the chosen mode can be edited.
            this.tbxCommentLines.Enabled = this.rbnExclude.Checked;
            this.tbxCoordLines.Enabled = !this.rbnExclude.Checked;
        }

        /// <summary>
        /// Both parsing radio buttons use this handler, so it runs for the one being checked and
        /// the one being unchecked. Either run gives the same final layout.
        /// </summary>
        private void rbnParsing_CheckedChanged(object sender, EventArgs e)
        {
            // Layout is suspended so collapsing one group and expanding the other reflows only
            // once.
            SuspendLayout();
            if (this.rbnParsingByPositions.Checked == true)
            {
                this.grpSeparator.IsCollapsed = true;
                this.grpSeparator.Enabled = false;
                this.grpParsing.IsCollapsed = false;
                this.grpParsing.Enabled = true;
            }
            else
            {
                this.grpParsing.IsCollapsed = true;
                this.grpParsing.Enabled = false;
                this.grpSeparator.IsCollapsed = false;
                this.grpSeparator.Enabled = true;
            }
            ResumeLayout();
        }

        private void tbxDefaultFileExtension_TextChanged(object sender, EventArgs e)
        {
            // Removes file-name-invalid characters and dots, so ".txt" becomes "txt". Each change
            // to Text raises this handler again; the nested run finds nothing left to strip, so
            // the recursion ends.
            List<char> invalid = new List<char>(Path.GetInvalidFileNameChars());
            invalid.Add('.');
            foreach (char ch in invalid)
                this.tbxDefaultFileExtension.Text = this.tbxDefaultFileExtension.Text.Replace(ch.ToString(), "");
        }

        private void cbxShowAll_CheckedChanged(object sender, EventArgs e)
        {
            // Re-reads the preview so it switches between the whole file and the lines that fit.
            this.LoadCoordinateFile();
        }

        private void btnOpenCoordinateFile_Click(object sender, EventArgs e)
        {
            this.OpenCoordinateFile();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSaveDefFile_Click(object sender, EventArgs e)
        {
            // Without a definition or a stored path there is nowhere to save, so the user is asked
            // for a file first.
            if (this.formatDefinition == null || this.formatDefinition.Path == null)
                this.SaveDefFileAs();
            else
                this.SaveDefFile();
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            this.SaveDefFileAs();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            this.document.ApplicationObject.ShowHelp(Resources.FormatManagerDialogBoxHtm);
        }

        private void tbxSeparator_TextChanged(object sender, EventArgs e)
        {
            // Only emptiness is flagged here. The exactly-one-character rule is enforced in
            // SaveDefFile.
            if (!string.IsNullOrEmpty(tbxSeparator.Text))
                errSeparator.SetError(tbxSeparator, null);
            else
                errSeparator.SetError(tbxSeparator, Resources.PleaseDefineASeparatorInOrderToParseTheFile);
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also releases the tooltip, the context menu and the error
            // provider created with it.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Container that owns the non-visual components, so Dispose can release them.
        /// </summary>
        private IContainer components;
        private RichTextBox rtbCoordinateFile;
        private Label lblPreview;
        private TextBox tbxCommentLines;
        private TextBox tbxCoordLines;
        private RadioButton rbnExclude;
        private RadioButton rbnInclude;
        private RadioButton rbnParsingByPositions;
        private RadioButton rbnParsingBySeparator;
        private Label label1;
        /// <summary>
        /// Separator character text; SaveDefFile and selectText treat it as valid only when it is
        /// exactly one character long.
        /// </summary>
        private TextBox tbxSeparator;
        private Label label7;
        private Label label6;
        private TableLayoutPanel tlpSeparator;
        /// <summary>
        /// Separator-mode value controls. Each has a position-mode twin among the pvd fields, and
        /// InitializeValueDefinitions fills both from the same definition value.
        /// </summary>
        private SeparatorValueDefinitionControl svdIdentifier;
        private SeparatorValueDefinitionControl svdFieldCode;
        private SeparatorValueDefinitionControl svdPositionIsReliable;
        private SeparatorValueDefinitionControl svdPositionReliability;
        private SeparatorValueDefinitionControl svdNorthing;
        private SeparatorValueDefinitionControl svdEasting;
        private SeparatorValueDefinitionControl svdPositionAccuracy;
        private SeparatorValueDefinitionControl svdHeightIsReliable;
        private SeparatorValueDefinitionControl svdHeightReliability;
        private SeparatorValueDefinitionControl svdHeight;
        private SeparatorValueDefinitionControl svdHeightAccuracy;
        private ToolTip tipParsing;
        private TextBox tbxDefinitionName;
        private Label lblDefinitionName;
        private Label lblColumn;
        private Label label8;
        private TextBox tbxDefaultFileExtension;
        private CollapsibleGroupBoxDesktop grpParsing;
        private TableLayoutPanel tlpPositions;
        /// <summary>
        /// Position-mode value controls, laid out on the same grid cells as their separator-mode
        /// twins.
        /// </summary>
        private PositionValueDefinitionControl pvdHeightAccuracy;
        private PositionValueDefinitionControl pvdHeightReliability;
        private PositionValueDefinitionControl pvdHeightIsReliable;
        private PositionValueDefinitionControl pvdPositionIsReliable;
        private PositionValueDefinitionControl pvdPositionReliability;
        private PositionValueDefinitionControl pvdPositionAccuracy;
        private PositionValueDefinitionControl pvdFieldCode;
        private PositionValueDefinitionControl pvdNorthing;
        private PositionValueDefinitionControl pvdEasting;
        private PositionValueDefinitionControl pvdIdentifier;
        private PositionValueDefinitionControl pvdHeight;
        private Label label4;
        private Label label5;
        private Label label3;
        private Label label2;
        private CollapsibleGroupBoxDesktop grpSeparator;
        private Button btnCancel;
        private Button btnOpenCoordinateFile;
        private CheckBox cbxShowAll;
        private TableLayoutPanel mainTablePanel;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private OpenFileDialog openDlgDefinition;
        private OpenFileDialog openDlgCoordinate;
        private SaveFileDialog saveDlgFile;
        /// <summary>
        /// Its click saves in place or falls back to Save As. Its context menu offers Save As
        /// directly.
        /// </summary>
        private SplitButton btnSaveDefFile;
        private ContextMenuStrip contextMenuSave;
        private ToolStripMenuItem btnSaveAs;
        private Panel pnlCommentLines;
        private Button btnHelp;
        /// <summary>
        /// Shows the missing-separator icon next to tbxSeparator.
        /// </summary>
        private ErrorProvider errSeparator;

        /// <summary>
        /// Builds and wires the controls. Sizes and texts come from the form's resources. Every
        /// value control uses the same MouseClick, SelectClick and Escape handlers; identifier,
        /// easting and northing start active, and the others start inactive.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormatManager));
            this.rtbCoordinateFile = new RichTextBox();
            this.lblPreview = new Label();
            this.tbxCommentLines = new TextBox();
            this.rbnParsingBySeparator = new RadioButton();
            this.rbnParsingByPositions = new RadioButton();
            this.tbxSeparator = new TextBox();
            this.label1 = new Label();
            this.rbnExclude = new RadioButton();
            this.rbnInclude = new RadioButton();
            this.tbxCoordLines = new TextBox();
            this.label7 = new Label();
            this.label6 = new Label();
            this.tlpSeparator = new TableLayoutPanel();
            this.svdPositionIsReliable = new SeparatorValueDefinitionControl();
            this.svdPositionReliability = new SeparatorValueDefinitionControl();
            this.svdPositionAccuracy = new SeparatorValueDefinitionControl();
            this.svdHeightIsReliable = new SeparatorValueDefinitionControl();
            this.svdHeightReliability = new SeparatorValueDefinitionControl();
            this.svdHeightAccuracy = new SeparatorValueDefinitionControl();
            this.svdFieldCode = new SeparatorValueDefinitionControl();
            this.svdNorthing = new SeparatorValueDefinitionControl();
            this.svdEasting = new SeparatorValueDefinitionControl();
            this.svdIdentifier = new SeparatorValueDefinitionControl();
            this.svdHeight = new SeparatorValueDefinitionControl();
            this.tipParsing = new ToolTip(this.components);
            this.tbxDefinitionName = new TextBox();
            this.lblDefinitionName = new Label();
            this.lblColumn = new Label();
            this.label8 = new Label();
            this.tbxDefaultFileExtension = new TextBox();
            this.grpParsing = new CollapsibleGroupBoxDesktop();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.tlpPositions = new TableLayoutPanel();
            this.pvdHeightAccuracy = new PositionValueDefinitionControl();
            this.pvdHeightReliability = new PositionValueDefinitionControl();
            this.pvdHeightIsReliable = new PositionValueDefinitionControl();
            this.pvdPositionIsReliable = new PositionValueDefinitionControl();
            this.pvdPositionReliability = new PositionValueDefinitionControl();
            this.pvdPositionAccuracy = new PositionValueDefinitionControl();
            this.pvdFieldCode = new PositionValueDefinitionControl();
            this.pvdNorthing = new PositionValueDefinitionControl();
            this.pvdEasting = new PositionValueDefinitionControl();
            this.pvdIdentifier = new PositionValueDefinitionControl();
            this.pvdHeight = new PositionValueDefinitionControl();
            this.grpSeparator = new CollapsibleGroupBoxDesktop();
            this.btnCancel = new Button();
            this.btnOpenCoordinateFile = new Button();
            this.cbxShowAll = new CheckBox();
            this.mainTablePanel = new TableLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btnSaveDefFile = new SplitButton();
            this.contextMenuSave = new ContextMenuStrip(this.components);
            this.btnSaveAs = new ToolStripMenuItem();
            this.btnHelp = new Button();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.pnlCommentLines = new Panel();
            this.openDlgDefinition = new OpenFileDialog();
            this.openDlgCoordinate = new OpenFileDialog();
            this.saveDlgFile = new SaveFileDialog();
            this.errSeparator = new ErrorProvider(this.components);
            this.tlpSeparator.SuspendLayout();
            this.grpParsing.SuspendLayout();
            this.tlpPositions.SuspendLayout();
            this.grpSeparator.SuspendLayout();
            this.mainTablePanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.contextMenuSave.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.pnlCommentLines.SuspendLayout();
            ((ISupportInitialize)this.errSeparator).BeginInit();
            this.SuspendLayout();
            // 
            // rtbCoordinateFile
            // 
            resources.ApplyResources(this.rtbCoordinateFile, "rtbCoordinateFile");
            this.mainTablePanel.SetColumnSpan(this.rtbCoordinateFile, 3);
            this.rtbCoordinateFile.Name = "rtbCoordinateFile";
            this.rtbCoordinateFile.SelectionChanged += new EventHandler(this.rtbCoordinateFile_SelectionChanged);
            this.rtbCoordinateFile.MouseUp += new MouseEventHandler(this.rtbCoordinateFile_MouseUp);
            // 
            // lblPreview
            // 
            resources.ApplyResources(this.lblPreview, "lblPreview");
            this.mainTablePanel.SetColumnSpan(this.lblPreview, 3);
            this.lblPreview.Name = "lblPreview";
            // 
            // tbxCommentLines
            // 
            resources.ApplyResources(this.tbxCommentLines, "tbxCommentLines");
            this.mainTablePanel.SetColumnSpan(this.tbxCommentLines, 2);
            this.tbxCommentLines.Name = "tbxCommentLines";
            // 
            // rbnParsingBySeparator
            // 
            resources.ApplyResources(this.rbnParsingBySeparator, "rbnParsingBySeparator");
            this.mainTablePanel.SetColumnSpan(this.rbnParsingBySeparator, 3);
            this.rbnParsingBySeparator.Name = "rbnParsingBySeparator";
            this.rbnParsingBySeparator.UseVisualStyleBackColor = true;
            this.rbnParsingBySeparator.CheckedChanged += new EventHandler(this.rbnParsing_CheckedChanged);
            // 
            // rbnParsingByPositions
            // 
            resources.ApplyResources(this.rbnParsingByPositions, "rbnParsingByPositions");
            this.mainTablePanel.SetColumnSpan(this.rbnParsingByPositions, 3);
            this.rbnParsingByPositions.Name = "rbnParsingByPositions";
            this.rbnParsingByPositions.UseVisualStyleBackColor = true;
            this.rbnParsingByPositions.CheckedChanged += new EventHandler(this.rbnParsing_CheckedChanged);
            // 
            // tbxSeparator
            // 
            resources.ApplyResources(this.tbxSeparator, "tbxSeparator");
            this.tbxSeparator.Name = "tbxSeparator";
            this.tbxSeparator.TextChanged += new EventHandler(this.tbxSeparator_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rbnExclude
            // 
            resources.ApplyResources(this.rbnExclude, "rbnExclude");
            this.rbnExclude.Checked = true;
            this.rbnExclude.Name = "rbnExclude";
            this.rbnExclude.TabStop = true;
            this.rbnExclude.UseVisualStyleBackColor = true;
            this.rbnExclude.CheckedChanged += new EventHandler(this.rbnExclude_CheckedChanged);
            // 
            // rbnInclude
            // 
            resources.ApplyResources(this.rbnInclude, "rbnInclude");
            this.rbnInclude.Name = "rbnInclude";
            this.rbnInclude.UseVisualStyleBackColor = true;
            // 
            // tbxCoordLines
            // 
            resources.ApplyResources(this.tbxCoordLines, "tbxCoordLines");
            this.tbxCoordLines.Name = "tbxCoordLines";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tlpSeparator
            // 
            resources.ApplyResources(this.tlpSeparator, "tlpSeparator");
            this.tlpSeparator.Controls.Add(this.svdPositionIsReliable, 1, 2);
            this.tlpSeparator.Controls.Add(this.svdPositionReliability, 1, 1);
            this.tlpSeparator.Controls.Add(this.svdPositionAccuracy, 1, 0);
            this.tlpSeparator.Controls.Add(this.svdHeightIsReliable, 1, 5);
            this.tlpSeparator.Controls.Add(this.svdHeightReliability, 1, 4);
            this.tlpSeparator.Controls.Add(this.svdHeightAccuracy, 1, 3);
            this.tlpSeparator.Controls.Add(this.svdFieldCode, 0, 1);
            this.tlpSeparator.Controls.Add(this.svdNorthing, 0, 3);
            this.tlpSeparator.Controls.Add(this.svdEasting, 0, 2);
            this.tlpSeparator.Controls.Add(this.svdIdentifier, 0, 0);
            this.tlpSeparator.Controls.Add(this.svdHeight, 0, 4);
            this.tlpSeparator.Name = "tlpSeparator";
            // 
            // svdPositionIsReliable
            // 
            this.svdPositionIsReliable.Active = false;
            resources.ApplyResources(this.svdPositionIsReliable, "svdPositionIsReliable");
            this.svdPositionIsReliable.Name = "svdPositionIsReliable";
            this.svdPositionIsReliable.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdPositionIsReliable.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdPositionIsReliable.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // svdPositionReliability
            // 
            this.svdPositionReliability.Active = false;
            resources.ApplyResources(this.svdPositionReliability, "svdPositionReliability");
            this.svdPositionReliability.Name = "svdPositionReliability";
            this.svdPositionReliability.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdPositionReliability.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdPositionReliability.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // svdPositionAccuracy
            // 
            this.svdPositionAccuracy.Active = false;
            resources.ApplyResources(this.svdPositionAccuracy, "svdPositionAccuracy");
            this.svdPositionAccuracy.Name = "svdPositionAccuracy";
            this.svdPositionAccuracy.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdPositionAccuracy.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdPositionAccuracy.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // svdHeightIsReliable
            // 
            this.svdHeightIsReliable.Active = false;
            resources.ApplyResources(this.svdHeightIsReliable, "svdHeightIsReliable");
            this.svdHeightIsReliable.Name = "svdHeightIsReliable";
            this.svdHeightIsReliable.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdHeightIsReliable.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdHeightIsReliable.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // svdHeightReliability
            // 
            this.svdHeightReliability.Active = false;
            resources.ApplyResources(this.svdHeightReliability, "svdHeightReliability");
            this.svdHeightReliability.Name = "svdHeightReliability";
            this.svdHeightReliability.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdHeightReliability.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdHeightReliability.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // svdHeightAccuracy
            // 
            this.svdHeightAccuracy.Active = false;
            resources.ApplyResources(this.svdHeightAccuracy, "svdHeightAccuracy");
            this.svdHeightAccuracy.Name = "svdHeightAccuracy";
            this.svdHeightAccuracy.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdHeightAccuracy.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdHeightAccuracy.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // svdFieldCode
            // 
            this.svdFieldCode.Active = false;
            resources.ApplyResources(this.svdFieldCode, "svdFieldCode");
            this.svdFieldCode.Name = "svdFieldCode";
            this.svdFieldCode.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdFieldCode.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdFieldCode.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // svdNorthing
            // 
            this.svdNorthing.Active = true;
            resources.ApplyResources(this.svdNorthing, "svdNorthing");
            this.svdNorthing.Name = "svdNorthing";
            this.svdNorthing.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdNorthing.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdNorthing.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // svdEasting
            // 
            this.svdEasting.Active = true;
            resources.ApplyResources(this.svdEasting, "svdEasting");
            this.svdEasting.Name = "svdEasting";
            this.svdEasting.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdEasting.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdEasting.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // svdIdentifier
            // 
            this.svdIdentifier.Active = true;
            resources.ApplyResources(this.svdIdentifier, "svdIdentifier");
            this.svdIdentifier.Name = "svdIdentifier";
            this.svdIdentifier.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdIdentifier.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdIdentifier.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // svdHeight
            // 
            this.svdHeight.Active = false;
            resources.ApplyResources(this.svdHeight, "svdHeight");
            this.svdHeight.Name = "svdHeight";
            this.svdHeight.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.svdHeight.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.svdHeight.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // tbxDefinitionName
            // 
            this.mainTablePanel.SetColumnSpan(this.tbxDefinitionName, 2);
            resources.ApplyResources(this.tbxDefinitionName, "tbxDefinitionName");
            this.tbxDefinitionName.Name = "tbxDefinitionName";
            // 
            // lblDefinitionName
            // 
            resources.ApplyResources(this.lblDefinitionName, "lblDefinitionName");
            this.mainTablePanel.SetColumnSpan(this.lblDefinitionName, 2);
            this.lblDefinitionName.Name = "lblDefinitionName";
            // 
            // lblColumn
            // 
            resources.ApplyResources(this.lblColumn, "lblColumn");
            this.mainTablePanel.SetColumnSpan(this.lblColumn, 2);
            this.lblColumn.Name = "lblColumn";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbxDefaultFileExtension
            // 
            resources.ApplyResources(this.tbxDefaultFileExtension, "tbxDefaultFileExtension");
            this.tbxDefaultFileExtension.Name = "tbxDefaultFileExtension";
            this.tbxDefaultFileExtension.TextChanged += new EventHandler(this.tbxDefaultFileExtension_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pvdHeightAccuracy
            // 
            this.pvdHeightAccuracy.Active = false;
            resources.ApplyResources(this.pvdHeightAccuracy, "pvdHeightAccuracy");
            this.pvdHeightAccuracy.Name = "pvdHeightAccuracy";
            this.pvdHeightAccuracy.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdHeightAccuracy.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdHeightAccuracy.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // pvdHeightReliability
            // 
            this.pvdHeightReliability.Active = false;
            resources.ApplyResources(this.pvdHeightReliability, "pvdHeightReliability");
            this.pvdHeightReliability.Name = "pvdHeightReliability";
            this.pvdHeightReliability.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdHeightReliability.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdHeightReliability.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // pvdHeightIsReliable
            // 
            this.pvdHeightIsReliable.Active = false;
            resources.ApplyResources(this.pvdHeightIsReliable, "pvdHeightIsReliable");
            this.pvdHeightIsReliable.Name = "pvdHeightIsReliable";
            this.pvdHeightIsReliable.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdHeightIsReliable.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdHeightIsReliable.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // pvdPositionIsReliable
            // 
            this.pvdPositionIsReliable.Active = false;
            resources.ApplyResources(this.pvdPositionIsReliable, "pvdPositionIsReliable");
            this.pvdPositionIsReliable.Name = "pvdPositionIsReliable";
            this.pvdPositionIsReliable.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdPositionIsReliable.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdPositionIsReliable.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // pvdPositionReliability
            // 
            this.pvdPositionReliability.Active = false;
            resources.ApplyResources(this.pvdPositionReliability, "pvdPositionReliability");
            this.pvdPositionReliability.Name = "pvdPositionReliability";
            this.pvdPositionReliability.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdPositionReliability.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdPositionReliability.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // pvdPositionAccuracy
            // 
            this.pvdPositionAccuracy.Active = false;
            resources.ApplyResources(this.pvdPositionAccuracy, "pvdPositionAccuracy");
            this.pvdPositionAccuracy.Name = "pvdPositionAccuracy";
            this.pvdPositionAccuracy.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdPositionAccuracy.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdPositionAccuracy.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // pvdFieldCode
            // 
            this.pvdFieldCode.Active = false;
            resources.ApplyResources(this.pvdFieldCode, "pvdFieldCode");
            this.pvdFieldCode.Name = "pvdFieldCode";
            this.pvdFieldCode.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdFieldCode.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdFieldCode.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // pvdNorthing
            // 
            this.pvdNorthing.Active = true;
            resources.ApplyResources(this.pvdNorthing, "pvdNorthing");
            this.pvdNorthing.Name = "pvdNorthing";
            this.pvdNorthing.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdNorthing.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdNorthing.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // pvdEasting
            // 
            this.pvdEasting.Active = true;
            resources.ApplyResources(this.pvdEasting, "pvdEasting");
            this.pvdEasting.Name = "pvdEasting";
            this.pvdEasting.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdEasting.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdEasting.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // pvdIdentifier
            // 
            this.pvdIdentifier.Active = true;
            resources.ApplyResources(this.pvdIdentifier, "pvdIdentifier");
            this.pvdIdentifier.Name = "pvdIdentifier";
            this.pvdIdentifier.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdIdentifier.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdIdentifier.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // pvdHeight
            // 
            this.pvdHeight.Active = false;
            resources.ApplyResources(this.pvdHeight, "pvdHeight");
            this.pvdHeight.Name = "pvdHeight";
            this.pvdHeight.MouseClick += new EventHandler(this.valueDefinition_MouseClick);
            this.pvdHeight.SelectClick += new EventHandler(this.valueDefinition_SelectClick);
            this.pvdHeight.Escape += new EventHandler(this.valueDefinition_Escape);
            // 
            // tlpPositions
            // 
            resources.ApplyResources(this.tlpPositions, "tlpPositions");
            this.tlpPositions.Controls.Add(this.pvdHeightAccuracy, 1, 3);
            this.tlpPositions.Controls.Add(this.pvdHeightReliability, 1, 4);
            this.tlpPositions.Controls.Add(this.pvdHeightIsReliable, 1, 5);
            this.tlpPositions.Controls.Add(this.pvdPositionIsReliable, 1, 2);
            this.tlpPositions.Controls.Add(this.pvdPositionReliability, 1, 1);
            this.tlpPositions.Controls.Add(this.pvdPositionAccuracy, 1, 0);
            this.tlpPositions.Controls.Add(this.pvdFieldCode, 0, 1);
            this.tlpPositions.Controls.Add(this.pvdNorthing, 0, 3);
            this.tlpPositions.Controls.Add(this.pvdEasting, 0, 2);
            this.tlpPositions.Controls.Add(this.pvdIdentifier, 0, 0);
            this.tlpPositions.Controls.Add(this.pvdHeight, 0, 4);
            this.tlpPositions.Name = "tlpPositions";
            // 
            // grpParsing
            // 
            resources.ApplyResources(this.grpParsing, "grpParsing");
            this.mainTablePanel.SetColumnSpan(this.grpParsing, 2);
            this.grpParsing.Controls.Add(this.tlpPositions);
            this.grpParsing.Controls.Add(this.label4);
            this.grpParsing.Controls.Add(this.label5);
            this.grpParsing.Controls.Add(this.label3);
            this.grpParsing.Controls.Add(this.label2);
            this.grpParsing.HeaderBackgroundColorCollapsed = SystemColors.Control;
            this.grpParsing.HeaderBackgroundColorExpanded = SystemColors.ControlLight;
            this.grpParsing.Name = "grpParsing";
            this.grpParsing.TabStop = false;
            // 
            // grpSeparator
            // 
            resources.ApplyResources(this.grpSeparator, "grpSeparator");
            this.mainTablePanel.SetColumnSpan(this.grpSeparator, 2);
            this.grpSeparator.Controls.Add(this.label7);
            this.grpSeparator.Controls.Add(this.tlpSeparator);
            this.grpSeparator.Controls.Add(this.label6);
            this.grpSeparator.Controls.Add(this.label1);
            this.grpSeparator.Controls.Add(this.tbxSeparator);
            this.grpSeparator.HeaderBackgroundColorCollapsed = SystemColors.Control;
            this.grpSeparator.HeaderBackgroundColorExpanded = SystemColors.ControlLight;
            this.grpSeparator.Name = "grpSeparator";
            this.grpSeparator.TabStop = false;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOpenCoordinateFile
            // 
            resources.ApplyResources(this.btnOpenCoordinateFile, "btnOpenCoordinateFile");
            this.btnOpenCoordinateFile.Name = "btnOpenCoordinateFile";
            this.btnOpenCoordinateFile.UseVisualStyleBackColor = true;
            this.btnOpenCoordinateFile.Click += new EventHandler(this.btnOpenCoordinateFile_Click);
            // 
            // cbxShowAll
            // 
            resources.ApplyResources(this.cbxShowAll, "cbxShowAll");
            this.cbxShowAll.Name = "cbxShowAll";
            this.cbxShowAll.UseVisualStyleBackColor = true;
            this.cbxShowAll.CheckedChanged += new EventHandler(this.cbxShowAll_CheckedChanged);
            // 
            // mainTablePanel
            // 
            resources.ApplyResources(this.mainTablePanel, "mainTablePanel");
            this.mainTablePanel.Controls.Add(this.rtbCoordinateFile, 0, 7);
            this.mainTablePanel.Controls.Add(this.tbxDefaultFileExtension, 2, 1);
            this.mainTablePanel.Controls.Add(this.tbxCommentLines, 0, 10);
            this.mainTablePanel.Controls.Add(this.tbxCoordLines, 2, 10);
            this.mainTablePanel.Controls.Add(this.rbnParsingByPositions, 0, 2);
            this.mainTablePanel.Controls.Add(this.grpParsing, 1, 3);
            this.mainTablePanel.Controls.Add(this.tbxDefinitionName, 0, 1);
            this.mainTablePanel.Controls.Add(this.label8, 2, 0);
            this.mainTablePanel.Controls.Add(this.grpSeparator, 1, 5);
            this.mainTablePanel.Controls.Add(this.rbnParsingBySeparator, 0, 4);
            this.mainTablePanel.Controls.Add(this.lblDefinitionName, 0, 0);
            this.mainTablePanel.Controls.Add(this.lblPreview, 0, 6);
            this.mainTablePanel.Controls.Add(this.flowLayoutPanel1, 2, 11);
            this.mainTablePanel.Controls.Add(this.flowLayoutPanel2, 2, 8);
            this.mainTablePanel.Controls.Add(this.lblColumn, 0, 8);
            this.mainTablePanel.Controls.Add(this.pnlCommentLines, 0, 9);
            this.mainTablePanel.MaximumSize = new Size(668, 0);
            this.mainTablePanel.Name = "mainTablePanel";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btnSaveDefFile);
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnHelp);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnSaveDefFile
            // 
            resources.ApplyResources(this.btnSaveDefFile, "btnSaveDefFile");
            this.btnSaveDefFile.ContextMenuStrip = this.contextMenuSave;
            this.btnSaveDefFile.Name = "btnSaveDefFile";
            this.btnSaveDefFile.UseVisualStyleBackColor = true;
            this.btnSaveDefFile.AutoSize = false;
            this.btnSaveDefFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnSaveDefFile.Click += new EventHandler(this.btnSaveDefFile_Click);
            // 
            // contextMenuSave
            // 
            this.contextMenuSave.Items.AddRange(new ToolStripItem[] { this.btnSaveAs });
            this.contextMenuSave.Name = "contextMenuSave";
            resources.ApplyResources(this.contextMenuSave, "contextMenuSave");
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Name = "btnSaveAs";
            resources.ApplyResources(this.btnSaveAs, "btnSaveAs");
            this.btnSaveAs.Click += new EventHandler(this.btnSaveAs_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.btnOpenCoordinateFile);
            this.flowLayoutPanel2.Controls.Add(this.cbxShowAll);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // pnlCommentLines
            // 
            resources.ApplyResources(this.pnlCommentLines, "pnlCommentLines");
            this.mainTablePanel.SetColumnSpan(this.pnlCommentLines, 3);
            this.pnlCommentLines.Controls.Add(this.rbnExclude);
            this.pnlCommentLines.Controls.Add(this.rbnInclude);
            this.pnlCommentLines.Name = "pnlCommentLines";
            // 
            // openDlgDefinition
            // 
            resources.ApplyResources(this.openDlgDefinition, "openDlgDefinition");
            // 
            // openDlgCoordinate
            // 
            resources.ApplyResources(this.openDlgCoordinate, "openDlgCoordinate");
            // 
            // saveDlgFile
            // 
            this.saveDlgFile.DefaultExt = "def";
            resources.ApplyResources(this.saveDlgFile, "saveDlgFile");
            // 
            // errSeparator
            // 
            this.errSeparator.ContainerControl = this;
            // 
            // FormatManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.mainTablePanel);
            this.MaximizeBox = false;
            this.Name = "FormatManager";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.tlpSeparator.ResumeLayout(false);
            this.grpParsing.ResumeLayout(false);
            this.grpParsing.PerformLayout();
            this.tlpPositions.ResumeLayout(false);
            this.grpSeparator.ResumeLayout(false);
            this.grpSeparator.PerformLayout();
            this.mainTablePanel.ResumeLayout(false);
            this.mainTablePanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.contextMenuSave.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.pnlCommentLines.ResumeLayout(false);
            this.pnlCommentLines.PerformLayout();
            ((ISupportInitialize)this.errSeparator).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
