/*
 * Holds a report text control's content, format, font, colours, alignment and layout flags, each
 * mapped to a stored column by DbSerializable and validated against TB_RPT_CONTROL. When the
 * report is at design time, the constructor builds a preview control, and the font, colour and
 * alignment setters push their values into it through UpdateFont and SetAlignment; outside design
 * time both helpers do nothing. Text typed into the preview flows back into the content through
 * the TextChanged handler, so content stays in step in both directions. The PDF font name is
 * resolved against the registered fonts at construction and again on every assignment.
 */
using FontEditor = Autodesk.Map.IM.Forms.Report.Editors.FontEditor;
using ColorEditor = Autodesk.Map.IM.Forms.Report.Editors.ColorEditor;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Validators;
using Autodesk.Map.IM.Forms.Report.Editors;
using System.Drawing.Design;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Autodesk.Map.IM.Forms.Report.Definition.Ctrls
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class Text : Control
    {
        /// <summary>
        /// Raw text of the control; at design time it is kept equal to the preview control's Text
        /// in both directions.
        /// </summary>
        private string mContent;
        private string mLastContent;
        private int mFontSize;
        private string mFontName;
        /// <summary>
        /// Serves as the initial screen font and as the name UpdatePdfFontName falls back to when
        /// the stored PDF font name is empty.
        /// </summary>
        internal const string DEFAULT_PDFFONTNAME = "Arial";
        /// <summary>
        /// Not assigned in the constructor, so it starts null; UpdatePdfFontName treats that like
        /// an empty name because the VB string comparison equates null with "".
        /// </summary>
        private string mPdfFontName;
        private HorizontalTextAlign mHorizontalAlign;
        private VerticalTextAlign mVerticalAlign;
        /// <summary>
        /// A colour name or HTML colour string; a value containing "{" is not parsed as a colour
        /// and the preview draws it black.
        /// </summary>
        private string mForeColor;
        private string mBackColor;

        /// <summary>
        /// Preview control for the designer; it is only created when the report is at design time
        /// and stays null otherwise.
        /// </summary>
        private Autodesk.Map.IM.Forms.Report.Control _mDesignControl;
        private Autodesk.Map.IM.Forms.Report.Control mDesignControl
        {
            get
            {
                return _mDesignControl;
            }

            // The setter swaps event subscriptions under a lock on this instance: handlers are
            // removed from the old control before the new one is stored, so a replaced preview no
            // longer feeds text or double-clicks into this Text. Freshly created delegates still
            // unsubscribe, because delegate equality compares target and method.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = new EventHandler(this.mDesignControl_TextChanged);
                EventHandler eventHandler1 = new EventHandler(this.mDesignControl_DoubleClick);
                Autodesk.Map.IM.Forms.Report.Control control = this._mDesignControl;
                if (control != null)
                {
                    control.TextChanged -= eventHandler;
                    control.DoubleClick -= eventHandler1;
                }

                this._mDesignControl = value;
                control = this._mDesignControl;
                if (control != null)
                {
                    control.TextChanged += eventHandler;
                    control.DoubleClick += eventHandler1;
                }
            }
        }
        private bool mFontBold;
        private bool mFontUnderlined;
        private bool mFontItalic;
        private string mFormat;
        private bool mDynamicMultiLine;
        private bool mSuppressDuplicates;
        private int mWidthAscii;
        private bool mFontStrikeout;
        private bool mWordWrap;

        /// <summary>
        /// Defaults are set before the preview is created so UpdateFont reads a complete set of
        /// font values; the two alignments are not assigned and keep their enums' zero values.
        /// </summary>
        internal Text(Controls controls) : base(controls)
        {
            mContent = "";
            mLastContent = "";
            mFontSize = 10;
            mFontName = DEFAULT_PDFFONTNAME;
            mForeColor = "Black";
            mBackColor = "";
            mFontBold = false;
            mFontUnderlined = false;
            mFontItalic = false;
            mFormat = "";
            mDynamicMultiLine = false;
            mSuppressDuplicates = false;
            mWidthAscii = 0;
            mFontStrikeout = false;
            mWordWrap = false;
            if (controls.Report.IsDesignTime)
            {
                // The preview must exist before UpdateFont runs, since it writes the preview's
                // Font and ForeColor.
                mDesignControl = new Autodesk.Map.IM.Forms.Report.Control();
                InitDesignControl(mDesignControl);
                UpdateFont();
            }

            // Runs in every mode, turning the still-null PDF font name into a registered font
            // name.
            UpdatePdfFontName();
        }

        [DbSerializable("Content")]
        [Editor(typeof(ContentEditor), typeof(UITypeEditor))]
        [AttributeValidationRule("TB_RPT_CONTROL", "CONTENT")]
        public string Content
        {
            get
            {
                return mContent;
            }

            // Writes the field before the preview text; if the preview then raises TextChanged,
            // the handler finds both equal and makes no second write or grid refresh.
            set
            {
                mContent = value;
                if (IsDesignTime())
                {
                    DesignControl.Text = value;
                }
            }
        }

        internal string LastContent
        {
            get
            {
                return mLastContent;
            }

            set
            {
                mLastContent = value;
            }
        }

        /// <summary>
        /// Copies text edited in the preview into the field directly, bypassing the Content setter
        /// so the text is not written back to the preview; the property grid refresh makes the new
        /// value visible there.
        /// </summary>
        private void mDesignControl_TextChanged(object sender, System.EventArgs e)
        {
            if (Operators.CompareString(Content, mDesignControl.Text, false) != 0)
            {
                mContent = mDesignControl.Text;
                Controls.Report.PropertyGridControl.Refresh();
            }
        }

        [DbSerializable("Format")]
        [AttributeValidationRule("TB_RPT_CONTROL", "FORMAT")]
        public string Format
        {
            get
            {
                return mFormat;
            }

            set
            {
                mFormat = value;
            }
        }

        [DbSerializable("Font_Name")]
        [Editor(typeof(FontEditor), typeof(UITypeEditor))]
        public string FontName
        {
            get
            {
                return mFontName;
            }

            // Each font-related setter rebuilds the whole preview Font from all current values
            // through UpdateFont, not just the changed attribute.
            set
            {
                mFontName = value;
                UpdateFont();
            }
        }

        [DbSerializable("Font_Name_pdf"), TypeConverter(typeof(PdfFontNames)), AttributeValidationRule("TB_RPT_CONTROL", "FONT_NAME_PDF")]
        public string PdfFontName
        {
            get
            {
                return mPdfFontName;
            }

            // The stored value may differ from the one assigned: a name in different casing takes
            // the registered spelling, and an unregistered name is replaced by a fallback.
            set
            {
                mPdfFontName = value;
                UpdatePdfFontName();
            }
        }

        [DbSerializable("Fore_Color")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        [AttributeValidationRule("TB_RPT_CONTROL", "FORE_COLOR")]
        public string ForeColor
        {
            get
            {
                return mForeColor;
            }

            set
            {
                mForeColor = value;
                // Both "" and null become "Black", since the VB comparison treats null as empty.
                if (Operators.CompareString(mForeColor, "", false) == 0)
                {
                    mForeColor = "Black";
                }

                UpdateFont();
            }
        }

        [DbSerializable("Back_Color")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        [AttributeValidationRule("TB_RPT_CONTROL", "BACK_COLOR")]
        public string FillColor
        {
            get
            {
                return mBackColor;
            }

            // Unlike ForeColor, the fill colour is stored as given, with no default substitution
            // and no preview update.
            set
            {
                mBackColor = value;
            }
        }

        [DbSerializable("Font_Size")]
        [AttributeValidationRule("TB_RPT_CONTROL", "FONT_SIZE")]
        public int FontSize
        {
            get
            {
                return mFontSize;
            }

            set
            {
                mFontSize = value;
                UpdateFont();
            }
        }

        [DbSerializable("Font_Bold")]
        [AttributeValidationRule("TB_RPT_CONTROL", "FONT_BOLD")]
        public bool FontBold
        {
            get
            {
                return mFontBold;
            }

            set
            {
                mFontBold = value;
                UpdateFont();
            }
        }

        [DbSerializable("Font_Strikeout")]
        [AttributeValidationRule("TB_RPT_CONTROL", "FONT_STRIKEOUT")]
        public bool FontStrikeout
        {
            get
            {
                return mFontStrikeout;
            }

            set
            {
                mFontStrikeout = value;
                UpdateFont();
            }
        }

        [DbSerializable("WidthAscii")]
        [AttributeValidationRule("TB_RPT_CONTROL", "WIDTHASCII")]
        public int WidthAscii
        {
            get
            {
                return mWidthAscii;
            }

            // WidthAscii, DynamicMultiLine, SuppressDuplicates and WordWrap only store their
            // values; none of their setters touches the preview.
            set
            {
                mWidthAscii = value;
            }
        }

        [DbSerializable("DynamicMultiLine")]
        [AttributeValidationRule("TB_RPT_CONTROL", "DYNAMICMULTILINE")]
        public bool DynamicMultiLine
        {
            get
            {
                return mDynamicMultiLine;
            }

            set
            {
                mDynamicMultiLine = value;
            }
        }

        [DbSerializable("SuppressDuplicates")]
        [AttributeValidationRule("TB_RPT_CONTROL", "SUPPRESSDUPLICATES")]
        public bool SuppressDuplicates
        {
            get
            {
                return mSuppressDuplicates;
            }

            set
            {
                mSuppressDuplicates = value;
            }
        }

        [DbSerializable("Font_Italic")]
        [AttributeValidationRule("TB_RPT_CONTROL", "FONT_ITALIC")]
        public bool FontItalic
        {
            get
            {
                return mFontItalic;
            }

            set
            {
                mFontItalic = value;
                UpdateFont();
            }
        }

        [DbSerializable("Font_Underlined")]
        [AttributeValidationRule("TB_RPT_CONTROL", "FONT_UNDERLINED")]
        public bool FontUnderlined
        {
            get
            {
                return mFontUnderlined;
            }

            set
            {
                mFontUnderlined = value;
                UpdateFont();
            }
        }

        [DbSerializable("HorizontalAlign")]
        [AttributeValidationRule("TB_RPT_CONTROL", "HORIZONTALALIGN")]
        public HorizontalTextAlign HorizontalAlign
        {
            get
            {
                return mHorizontalAlign;
            }

            set
            {
                // Setting either axis recomputes TextAlign from both, using the current value of
                // the other axis.
                mHorizontalAlign = value;
                SetAlignment();
            }
        }

        [DbSerializable("WordWrap")]
        [AttributeValidationRule("TB_RPT_CONTROL", "WORDWRAP")]
        public bool WordWrap
        {
            get
            {
                return mWordWrap;
            }

            set
            {
                mWordWrap = value;
            }
        }

        /// <summary>
        /// Maps the vertical and horizontal pair to the matching ContentAlignment, for example
        /// Bottom with Right gives BottomRight. An enum value outside the listed cases leaves
        /// TextAlign unchanged. The design-time check matters because the preview is null in any
        /// other mode.
        /// </summary>
        private void SetAlignment()
        {
            if (Controls.Report.IsDesignTime)
            {
                switch (VerticalAlign)
                {
                    case VerticalTextAlign.Top:
                        switch (HorizontalAlign)
                        {
                            case HorizontalTextAlign.Center:
                                {
                                    mDesignControl.TextAlign = ContentAlignment.TopCenter;
                                    break;
                                }

                            case HorizontalTextAlign.Left:
                                {
                                    mDesignControl.TextAlign = ContentAlignment.TopLeft;
                                    break;
                                }

                            case HorizontalTextAlign.Right:
                                {
                                    mDesignControl.TextAlign = ContentAlignment.TopRight;
                                    break;
                                }
                        }

                        break;
                    case VerticalTextAlign.Center:
                        {
                            switch (HorizontalAlign)
                            {
                                case HorizontalTextAlign.Center:
                                    {
                                        mDesignControl.TextAlign = ContentAlignment.MiddleCenter;
                                        break;
                                    }

                                case HorizontalTextAlign.Left:
                                    {
                                        mDesignControl.TextAlign = ContentAlignment.MiddleLeft;
                                        break;
                                    }

                                case HorizontalTextAlign.Right:
                                    {
                                        mDesignControl.TextAlign = ContentAlignment.MiddleRight;
                                        break;
                                    }
                            }

                            break;
                        }

                    case VerticalTextAlign.Bottom:
                        {
                            switch (HorizontalAlign)
                            {
                                case HorizontalTextAlign.Center:
                                    {
                                        mDesignControl.TextAlign = ContentAlignment.BottomCenter;
                                        break;
                                    }

                                case HorizontalTextAlign.Left:
                                    {
                                        mDesignControl.TextAlign = ContentAlignment.BottomLeft;
                                        break;
                                    }

                                case HorizontalTextAlign.Right:
                                    {
                                        mDesignControl.TextAlign = ContentAlignment.BottomRight;
                                        break;
                                    }
                            }

                            break;
                        }
                }
            }
        }

        [DbSerializable("VerticalAlign")]
        [AttributeValidationRule("TB_RPT_CONTROL", "VERTICALALIGN")]
        public VerticalTextAlign VerticalAlign
        {
            get
            {
                return mVerticalAlign;
            }

            set
            {
                mVerticalAlign = value;
                SetAlignment();
            }
        }

        private void UpdateFont()
        {
            // Only at design time, because the preview control exists only then.
            if (Controls.Report.IsDesignTime)
            {
                // Style flags are OR-ed together, so Bold plus Italic yields FontStyle.Bold |
                // FontStyle.Italic; with no flag set the font stays Regular.
                FontStyle fontStyle = FontStyle.Regular;
                if (FontBold)
                {
                    fontStyle |= FontStyle.Bold;
                }

                if (FontUnderlined)
                {
                    fontStyle |= FontStyle.Underline;
                }

                if (FontItalic)
                {
                    fontStyle |= FontStyle.Italic;
                }

                if (FontStrikeout)
                {
                    fontStyle |= FontStyle.Strikeout;
                }

                Font newFont = new Font(FontName, (float)FontSize, fontStyle);
                mDesignControl.Font = newFont;
                try
                {
                    // InStr is 1-based and returns 0 when "{" is absent, so a plain value such as
                    // "Red" or "#FF0000" goes through ColorTranslator.FromHtml, while a value like
                    // "{COLOR}" is drawn black.
                    if (Strings.InStr(ForeColor, "{", CompareMethod.Binary) == 0)
                    {
                        mDesignControl.ForeColor = ColorTranslator.FromHtml(ForeColor);
                    }
                    else
                    {
                        mDesignControl.ForeColor = Color.Black;
                    }
                }
                catch (System.Exception ex)
                {
                    // A colour string FromHtml cannot parse ends up here and falls back to black;
                    // the Set/ClearProjectError pair keeps the VB Err object in step with the
                    // handled exception.
                    ProjectData.SetProjectError(ex);
                    var exc = ex;
                    mDesignControl.ForeColor = Color.Black;
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Resolves mPdfFontName to a registered font name, matching case-insensitively. For an
        /// empty name, a user setting of "courier" with "Courier" registered gives "Courier" and
        /// returns early. An empty name with no matching setting becomes "Arial" and is then
        /// matched. A name with no registered match falls back to the font at index 1.
        /// </summary>
        private void UpdatePdfFontName()
        {
            if (Operators.CompareString(mPdfFontName, "", false) == 0)
            {
                var fontName = ReportHelper.GetPdfFontNameFromUserSettings();
                // The registered list's own spelling replaces the setting's spelling; no match
                // gives null, which skips the early return.
                fontName = ReportHelper.GetRegisteredFonts().FirstOrDefault(x => string.Compare(x, fontName, StringComparison.InvariantCultureIgnoreCase) == 0);
                if (!string.IsNullOrEmpty(fontName))
                {
                    mPdfFontName = fontName;
                    return;
                }
            }

            if (Operators.CompareString(mPdfFontName, "", false) == 0)
            {
                mPdfFontName = DEFAULT_PDFFONTNAME;
            }

            // Replaces the name with its registered spelling, or with null when nothing matches;
            // the next line turns that null into "".
            mPdfFontName = ReportHelper.GetRegisteredFonts().FirstOrDefault(x => string.Compare(x, mPdfFontName, StringComparison.InvariantCultureIgnoreCase) == 0);
            mPdfFontName = mPdfFontName ?? "";
            if (Operators.CompareString(mPdfFontName, "", false) == 0)
            {
                // Takes the second registered font (index 1); with fewer than two fonts
                // registered, ElementAtOrDefault returns null.
                mPdfFontName = ReportHelper.GetRegisteredFonts().ElementAtOrDefault(1);
            }
        }

        private void mDesignControl_DoubleClick(object sender, System.EventArgs e)
        {
            var designText = mDesignControl.Text.Trim().ToUpper();
            if (Operators.CompareString(designText, "", false) != 0)
            {
                var isField = Operators.CompareString(Strings.Left(designText, 1), "{", false) == 0 & Operators.CompareString(Strings.Right(designText, 1), "}", false) == 0;
            }
        }
    }
}
