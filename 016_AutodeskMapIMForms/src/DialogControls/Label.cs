/*
 * Shows static text in a dialog. The text may contain unit placeholders in braces, which are
 * resolved against the connection's unit settings whenever the text is shown. Text, Value and
 * DisplayValue all work on the same mText. The desktop label shows DisplayValue and so does the
 * HTML output, but the design-time control shows the raw Text. The font setters swap empty or
 * out-of-range values for the same defaults that the constructor sets, so the CSS and font helpers
 * always get something usable.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms.DialogControls.Editors;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Control = Autodesk.Map.IM.Forms.DialogControls.Control;

namespace Autodesk.Map.IM.Forms.DialogControls;

[DialogControl("STATIC", 61)]
public sealed class Label : Control, Interfaces.IDialogControlFont
{
    [AccessedThroughProperty("mLabel")]
    private System.Windows.Forms.Label _mLabel;

    private string mText;
    private string mForeColor;
    private string mFontName;
    private int mFontSize;
    private string mFontStyle;

    /// <summary>
    /// Unlike the button control, the label subscribes to no events, so the setter only stores the
    /// label.
    /// </summary>
    private System.Windows.Forms.Label mLabel
    {
        get { return _mLabel; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mLabel = value;
        }
    }

    public Label()
    {
        // These defaults match the fallbacks used by the FontStyle, FontSize and FontName setters.
        mText = "";
        mForeColor = "Black";
        mFontName = "Microsoft Sans Serif";
        mFontSize = 8;
        mFontStyle = "0";
        if (IsDesktop)
        {
            mLabel = new System.Windows.Forms.Label();
            mLabel.Dock = DockStyle.Fill;
            mLabel.Location = new System.Drawing.Point(0, 0);
            mLabel.Size = new System.Drawing.Size(424, 248);
            mLabel.TabIndex = 0;

            Controls.Add(mLabel);
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // mLabel exists only on the desktop, so it is disposed only there.
        if (IsDesktop)
        {
            mLabel.Dispose();
        }
    }

    public string FontStyle
    {
        get
        {
            var result = mFontStyle;
            return result;
        }
        set
        {
            mFontStyle = value;

            // Null or empty becomes "0", the same as the constructor default. The value is later
            // written unchanged into the CSS font-style.
            if (mFontStyle is "" or null)
            {
                mFontStyle = "0";
            }
        }
    }

    public int FontSize
    {
        get
        {
            var result = mFontSize;
            return result;
        }
        set
        {
            mFontSize = value;
            // Any size below 1 falls back to 8. For example, 0 and -3 both become 8.
            if (mFontSize < 1)
            {
                mFontSize = 8;
            }
        }
    }

    public string FontName
    {
        get
        {
            var result = mFontName;
            return result;
        }
        set
        {
            mFontName = value;

            if (string.IsNullOrEmpty(mFontName))
            {
                mFontName = "Microsoft Sans Serif";
            }
        }
    }

    [DbSerializable]
    [System.ComponentModel.Category("Specific")]
    [System.ComponentModel.Description("DescriptionForeColorLabel")]
    [ReadOnly(true)]
    [Editor(typeof(Editors.ColorEditor), typeof(UITypeEditor))]
    [AttributeValidationRule("TB_GN_CONTROL", "FORECOLOR")]
    public string ForeColor
    {
        get
        {
            string result;
            result = mForeColor;
            return result;
        }

        set
        {
            mForeColor = value;
        }
    }


    [DbSerializable]
    [System.ComponentModel.Category("Specific")]
    [System.ComponentModel.Description("DescriptionTextLabel")]
    [Browsable(true)]
    [AttributeValidationRule("TB_GN_CONTROL", "TEXT")]
    public string Text
    {
        get
        {
            string result;
            result = mText;
            return result;
        }

        set
        {
            // The desktop label gets DisplayValue rather than the raw text, so placeholders are
            // resolved as soon as the text is set.
            mText = value;
            if (IsDesktop)
            {
                mLabel.Text = DisplayValue;
            }
        }
    }


    [Browsable(false)]
    public string ToolTipText
    {
        get
        {
            string result;
            result = base.ToolTipText;
            return result;
        }

        set
        {
            base.ToolTipText = value;
        }
    }


    [Browsable(false)]
    public string NextControl
    {
        get
        {
            string result;
            result = base.NextControl;
            return result;
        }

        set
        {
            base.NextControl = value;
        }
    }

    [Browsable(false)]
    public string GroupLocked
    {
        get
        {
            string result;
            result = base.GroupLocked;
            return result;
        }

        set
        {
            base.GroupLocked = value;
        }
    }

    /// <summary>
    /// Shows text, font and colour on the design-time control.
    /// </summary>
    private void RefreshDesignTimeControl()
    {
        // The raw Text is shown here, so placeholders appear unresolved in the designer.
        DesignTimeControl.Text = Text;
        Tools.ApplyFontAndColor(DesignTimeControl, FontName, FontSize, FontStyle, ForeColor);
    }

    protected override void OnTBDesignTimeInit(EventArgs e)
    {
        base.OnTBDesignTimeInit(e);
        RefreshDesignTimeControl();
    }

    protected override void OnTBDesignTimePropertyChanged(EventArgs e)
    {
        base.OnTBDesignTimePropertyChanged(e);
        // The design-time control is refreshed after every property change, so font and colour
        // edits show at once.
        RefreshDesignTimeControl();
    }

    protected override void OnTBInitSupport(EventArgs e)
    {
        base.OnTBInitSupport(e);
        EnableWebSupport = true;
        EnableAlignSupport = true;
    }

    public override bool HasTabStop
    {
        get
        {
            bool result;
            result = false;
            return result;
        }
    }

    /// <summary>
    /// Value is mapped to Text, so a value assigned to the label becomes its text and is shown
    /// through DisplayValue.
    /// </summary>
    public override string Value
    {
        get
        {
            string result;
            result = Text;
            return result;
        }

        set
        {
            Text = value;
        }
    }

    public override string DisplayValue
    {
        get
        {
            string result;
            // Text without "{" is returned unchanged, so the unit lookups and database calls are
            // skipped.
            if (Text.Contains("{"))
            {
                result = InsertEmbeddedFunctions(Text);
            }
            else
            {
                result = Text;
            }


            return result;
        }
    }

    /// <summary>
    /// Every "}" is turned into "{" so that one split yields literal and placeholder segments in
    /// turn. The flag flips before each segment, which makes the first segment literal. For
    /// example, "Len {UNIT.LENGTH} m" splits into "Len ", "UNIT.LENGTH" and " m", and the middle
    /// part goes to GetUnit.
    /// </summary>
    private string InsertEmbeddedFunctions(string sql)
    {
        string[] factions;
        sql = sql.Replace("}", "{");
        factions = Strings.Split(sql, "{", -1, CompareMethod.Binary);
        sql = "";
        bool _isParam = false;
        string _itemThema;
        string _itemName;
        string _itemParameter;

        foreach (string _faction in factions)
        {
            _isParam = !_isParam;
            if (_isParam)
            {
                sql += _faction;
            }
            else
            {
                _itemThema = _faction.Trim();
                _itemName = "";
                _itemParameter = "";
                // Text after "(" is taken as the parameter, and a trailing ")" is removed below.
                // For example, UNIT.ATTRIBUTE("LEN", Length) gives the parameter "LEN", Length.
                Forms.Tools.StrSplit(ref _itemThema, ref _itemParameter, "(");
                if (Operators.CompareString(_itemParameter, "", TextCompare: false) > 0)
                {
                    _itemParameter = _itemParameter.Trim();

                    if (string.Equals(Strings.Right(_itemParameter, 1), ")", StringComparison.Ordinal))
                    {
                        _itemParameter = Strings.Left(_itemParameter, _itemParameter.Length - 1);
                        _itemParameter = _itemParameter.Trim();
                    }
                }

                Forms.Tools.StrSplit(ref _itemThema, ref _itemName, ".");

                // Without a dot, the whole segment becomes the name and the theme stays empty.
                // Such a placeholder therefore falls through to the literal branch.
                if (Operators.CompareString(_itemName, "", TextCompare: false) == 0)
                {
                    _itemName = _itemThema;
                    _itemThema = "";
                }

                _itemThema = _itemThema.Trim().ToUpper();
                _itemName = _itemName.Trim().ToUpper();

                // Only the themes UNIT and UNITNAME, compared after upper-casing, are resolved.
                // The name ATTRIBUTE picks the attribute's unit, and any other name is read as a
                // unit type.
                if (string.Equals(_itemThema, "UNIT", StringComparison.Ordinal) ||
                    string.Equals(_itemThema, "UNITNAME", StringComparison.Ordinal))
                {
                    if (string.Equals(_itemName, "ATTRIBUTE", StringComparison.Ordinal))
                    {
                        // ConcatenateObject is needed because GetUnitByAttribute returns an
                        // object.
                        sql = Conversions.ToString(Operators.ConcatenateObject(sql, GetUnitByAttribute(_itemThema, _itemParameter)));
                    }
                    else
                    {
                        sql += GetUnit(_itemThema, _itemName);
                    }
                }
                else
                {
                    // Any other placeholder is written back as it stands, but without its braces.
                    sql += _faction;
                }
            }
        }

        return sql;
    }

    /// <summary>
    /// The parameter is split at the comma into an attribute name and an optional unit type, and
    /// quotes are stripped from both. The result is "{Error}" when the dialog has no feature class
    /// or that class lacks the attribute.
    /// </summary>
    private object GetUnitByAttribute(string itemThema, string itemParameter)
    {
        object result;
        string attributeName = "";
        string unit = "";

        attributeName = itemParameter;
        Forms.Tools.StrSplit(ref attributeName, ref unit, ",");

        attributeName = attributeName.Replace(@"""", "").Trim();
        unit = unit.Replace(@"""", "").Trim();

        var featureClass = Dialog.FeatureClass;
        if (featureClass == null)
        {
            result = "{Error}";
        }
        else if (!featureClass.Attributes.Contains(attributeName))
        {
            result = "{Error}";
        }
        else
        {
            Autodesk.Map.IM.Data.Attribute attribute = featureClass.Attributes[attributeName];
            // The attribute's unit id is turned into its string form and parsed back into a
            // MeasuringUnit.
            MeasuringUnit un = (MeasuringUnit)Conversions.ToInteger(Enum.Parse(typeof(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit), Conversions.ToString(attribute.UnitID)));
            UnitDefinition ud;
            // The attribute's own unit is used when it is set (non-zero) or when no unit type was
            // given. Otherwise the connection's unit for the named type is used.
            if (un != 0 || (unit.Length <= 0))
            {
                ud = UnitDefinitions.UnitDef(un);
            }
            else
            {
                // Create UnitDef from MeasuringUnitType if parameter is value exist in enum
                // else from the undefined unit type
                MeasuringUnitType ut;
                if (IsEnumDefined(typeof(MeasuringUnitType), unit))
                {
                    ut = (MeasuringUnitType)Conversions.ToInteger(Enum.Parse(typeof(MeasuringUnitType), unit, true));
                }
                else
                {
                    ut = MeasuringUnitType.Unknown;
                }

                un = Dialog.Connection.GetUnit(ut);
                ud = UnitDefinitions.UnitDef(un);
            }

            // UNIT gives the unit's symbol, and UNITNAME gives its caption.
            if (string.Equals(itemThema, "UNIT", StringComparison.Ordinal))
            {
                result = ud.DefaultSymbol;
            }
            else
            {
                result = ud.DefaultCaption;
            }
        }

        return result;
    }

    private string GetUnit(string itemThema, string itemName)
    {
        string result;
        MeasuringUnitType ut;
        // The placeholder name is matched to a MeasuringUnitType without regard to case, and an
        // unknown name falls back to Unknown. The connection then decides which concrete unit that
        // type stands for.
        if (IsEnumDefined(typeof(MeasuringUnitType), itemName))
        {
            ut = (MeasuringUnitType)Conversions.ToInteger(Enum.Parse(typeof(MeasuringUnitType), itemName, true));
        }
        else
        {
            ut = MeasuringUnitType.Unknown;
        }

        UnitDefinition ud = UnitDefinitions.UnitDef(Dialog.Connection.GetUnit(ut));

        if (string.Equals(itemThema, "UNIT", StringComparison.Ordinal))
        {
            result = ud.DefaultSymbol;
        }
        else
        {
            result = ud.DefaultCaption;
        }

        return result;
    }

    /// <summary>
    /// The first check accepts an exact parse that is also a defined value. This rejects numeric
    /// strings that parse but match no member. Parse errors are swallowed, and the code then falls
    /// back to a case-insensitive comparison against every member name.
    /// </summary>
    private bool IsEnumDefined(Type enumType, string name)
    {
        try
        {
            Enum e = (Enum)Enum.Parse(enumType, name);

            if (Enum.IsDefined(enumType, e))
            {
                return true;
            }
        }
        catch (System.Exception projectError)
        {
            ProjectData.SetProjectError(projectError);
            ProjectData.ClearProjectError();
        }

        name = name.ToUpper();
        string[] names = Enum.GetNames(enumType);
        int i = 0;
        while (i < names.Length)
        {
            if (string.Equals(names[i].ToUpper(), name, StringComparison.Ordinal))
            {
                return true;
            }

            checked
            {
                i++;
            }
        }

        return false;
    }

    protected override void OnTBRender(RenderEventArgs e)
    {
        base.OnTBRender(e);
        Stream s = e.Stream;
        // The CSS values here are written without units. In grid mode the whole style, including
        // right alignment, is dropped so that the paragraph flows in its cell.
        string style = "position:absolute; Left:" + Conversions.ToString(Left + e.x) + "; Top:" + Conversions.ToString(Top + e.y) +
                       "; Width:" + Conversions.ToString(Width) + "; height:" + Conversions.ToString(Height) + ";";
        if (AlignRight)
        {
            style += "text-align: right;";
        }

        if (Dialog.GridMode)
        {
            style = "";
        }

        s.Append("<p \r\n");
        s.Append("       style   = '" + style);
        s.Append(" font-family:" + FontName + "; font-size:" + Conversions.ToString(FontSize) + "pt;" +
                 " font-style:" + FontStyle + ";\r\n");
        s.Append(" color:" + ForeColor + ";" + "  border-style:solid; border-width:0; border-color:0;z-index:900;'\r\n");
        s.Append("       name    = '" + Guid + "'\r\n");
        // Resolved text is HTML-encoded through ToHtml before it is written.
        s.Append(">" + Forms.Tools.ToHtml(DisplayValue));
        s.Append("</p>\r\n");
    }

    /// <summary>
    /// This creates the stored LabelControl record with a fresh GUID name and adds it to the
    /// dialog's data document. The label then takes over that record's ID.
    /// </summary>
    internal override void AddDatabaseEntry()
    {
        LabelControl dd = new LabelControl(Dialog.DataDocFormsDialog);
        dd.Name = System.Guid.NewGuid().ToString();
        Dialog.DataDocFormsDialog.Controls.Add(dd);
        mDataDocFormsControl = dd;
        Id = dd.ID;
    }
}
