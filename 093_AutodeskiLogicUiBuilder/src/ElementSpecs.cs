/*
 * Holds the base specifications for form elements. UiElementSpec carries the serializable settings
 * (name, tooltip, font, enabling parameter, guid, size constraints), saves and restores them as
 * XML with one shared list of known derived types, and enables or disables an element from a
 * parameter. ControlSpec adds the live WinForms control. CreateControl implementations must call
 * SetControlProperties before appearance, enabling or disposal, because those steps act on the
 * stored Control. ControlSpec also tracks whether the linked Inventor object still exists and
 * strikes out the caption while it does not. ValueControlSpec adds read-only flags, and
 * TrackBarProperties holds a slider range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using DevExpress.XtraLayout;
using DevExpress.Utils;
using System.Windows.Forms;
using System.Globalization;
using Autodesk.iLogic.UiBuilder.Resources;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Autodesk.iLogic.UiBuilder.SpecEditView;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.iLogic.UiBuilderCore.Data;


namespace Autodesk.iLogic.UiBuilder
{
  /// <summary>
  /// Abstract root of every layout element spec. Derived types supply the localized type name and
  /// override the virtual hooks for editing, enabling, renaming and fonts.
  /// </summary>
  public abstract class UiElementSpec
  {
    public abstract string LocalizedTypeName { get; }

    public string Name { get; set; }
    public string ToolTip { get; set; }
    public FontDescription Font { get; set; }
    public string EnablingParameterName { get; set; }
    public Guid Guid { get; set; }
    public SizeConstraints SizeConstraints { get; set; }

    /// <summary>
    /// True when a minimum or maximum size is set; such sizes then win over the type's own sizing.
    /// </summary>
    [XmlIgnore]
    public bool SizeConstraintsHasData
    {
      // A null constraints object and an empty one both count as having no data.
      get { return SizeConstraints != null && !SizeConstraints.IsEmpty; }
    }

    /// <summary>
    /// Whether the size constraints of this element include a height.
    /// </summary>
    [XmlIgnore]
    public virtual bool SizeConstraintsUseHeight
    {
      get { return true; }
    }

    [XmlIgnore]
    public BaseLayoutItem BaseLayoutItem { get; set; }

    internal string NameForLabelText
    {
      // Derives the label text from Name on each read, so a rename is reflected immediately.
      get { return UiElementSpecHelper.TextForLabel(Name); }
    }

    // List of types, that should be serialized.

    private static Type[] typesForXml = { 
      typeof(NumericParameterControlSpec), 
      typeof(TextParameterControlSpec), 
      typeof(MultiValueNumericParameterControlSpec), 
      typeof(MultiValueTextParameterControlSpec), 
      typeof(BooleanParameterControlSpec),
      typeof(TrackBarProperties),
      typeof(TextPropertyControlSpec), 
      typeof(NumericPropertyControlSpec), 
      typeof(DatePropertyControlSpec), 
      typeof(BooleanPropertyControlSpec), 
      typeof(iLogicRuleControlSpec),
      typeof(iLogicExternalRuleControlSpec),
      typeof(PictureControlSpec), 
      typeof(FormButtonControlSpec),
      typeof(ButtonControlSpec), 
      typeof(PictureSourceSpec), 
      typeof(PictureFolderSpec), 
      typeof(ControlGroupSpec), 
      typeof(ControlTabGroupSpec),
      typeof(ControlRowSpec), 
      typeof(ControlColumnSpec), 
      typeof(EmptySpaceSpec), 
      typeof(LabelSpec), 
      typeof(SplitterSpec), 
      typeof(StyleAndSkinName),
      typeof(FontDescription), 
      typeof(ColorDescription),
      typeof(BitmapSerializable)
    };

    /// <summary>
    /// Every XmlSerializer in this class is built with this list. A derived spec, style or font
    /// type can be serialized through a base-typed member only if it appears here.
    /// </summary>
    public static ICollection<Type> TypesForXml { get { return typesForXml; } }

    protected UiElementSpec()
    {
      // Construction always sets a FontDescription, so GetFont, FontForChildren and SetFont can
      // dereference Font without a check.
      Font = new FontDescription();
    }

    public virtual ModelUiTreeNodeType ModelUiTreeNodeType
    {
      get
      {
        return ModelUiTreeNodeType.None; // No tree item images by default.
      }
    }

    internal virtual UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
    {
      // The edit view comes from the element the factory builds for this spec, not from the spec
      // itself.
      return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
    }

    [XmlIgnore]
    public virtual string DisplayName  // Maybe override in derived classes.
    {
      get { return this.Name; }
    }

    [XmlIgnore]
    public virtual string InventorObjectDisplayName
    {
      get { return string.Empty; } // For edit view caption.
    }

    #region save and restore

    public void SaveToFile(string fileName)
    {
      try
      {
        // Uses the runtime type, so the XML root is the derived spec. Restoring that XML needs a
        // matching T.
        XmlSerializer xs = new XmlSerializer(this.GetType(), typesForXml);
        using (StreamWriter streamWriter = new StreamWriter(fileName))
        {
          xs.Serialize(streamWriter, this);
        }
      }
      catch (InvalidOperationException) { } // No save, no problem.
    }

    public byte[] SaveToByteArray()
    {
      try
      {
        XmlSerializer xs = new XmlSerializer(this.GetType(), typesForXml);
        using (MemoryStream ms = new MemoryStream())
        {
          xs.Serialize(ms, this);
          return ms.ToArray();
        }
      }
      catch (InvalidOperationException) { return new byte[0]; } // No save, no problem.
    }

    /// <summary>
    /// Malformed or incompatible XML yields a fresh default T, not an exception. A null array fails
    /// inside MemoryStream and is not caught.
    /// </summary>
    public static T RestoreFromByteArray<T>(byte[] bytes) where T : new()
    {
      try
      {
        XmlSerializer xs = new XmlSerializer(typeof(T), typesForXml);
        using (MemoryStream ms = new MemoryStream(bytes))
        {
          return (T)xs.Deserialize(ms);
        }
      }
      catch (InvalidOperationException) { return new T(); } // No value. No problem.
    }

    /// <summary>
    /// Same fallback as the byte-array version. A missing or unreadable file raises an IO exception
    /// that this catch does not handle.
    /// </summary>
    public static T RestoreFromFile<T>(string fileName) where T : new()
    {
      try
      {
        XmlSerializer xs = new XmlSerializer(typeof(T), typesForXml);
        using (StreamReader streamReader = new StreamReader(fileName))
        {
          return (T)xs.Deserialize(streamReader);
        }
      }
      catch (InvalidOperationException) { return new T(); } // No value. No problem.
    }

    #endregion

    #region on iLogic parameter changes and rules
    virtual internal void CheckIfShouldBeDisabled(string parameterName, FormSpecificationWithConnector connector)
    {
      // An empty parameter name means "re-evaluate regardless". Otherwise the element reacts only
      // when the changed parameter is its own enabling parameter.
      if (string.IsNullOrEmpty(parameterName) || parameterName == EnablingParameterName)
      {
        bool mm = connector.InventorConnector.GetEnablingParameterValue(EnablingParameterName);
        SetEnabled(mm);
      }
    }

    /// <summary>
    /// No-op at this level. ControlSpec overrides it to toggle its control.
    /// </summary>
    virtual internal void SetEnabled(bool enabled) { }

    #region rename parameters and rules

    public virtual bool RenameParameter(string oldName, string newName)
    {
      // Returns true when this element referenced the old name, so the caller can tell whether
      // anything changed.
      if (oldName == EnablingParameterName)
      {
        EnablingParameterName = newName;
        return true;
      }
      return false;
    }

    public virtual bool RenameRule(string oldName, string newName)
    {
      return false;
    }
    #endregion

    #endregion

    #region style and appearance

    virtual internal Font FontForChildren
    {
      get { return Font.Font; }
    }

    virtual internal Locations TextLocationForChildren
    {
      get { return Locations.Left; }
    }

    /// <summary>
    /// Falls back to the shared default when no specific font is set.
    /// </summary>
    internal Font GetFont() { return Font.Font ?? FontDescription.DefaultFont; }

    public virtual void SetFont(Font font)
    {
      Font.Font = font;
    }
    #endregion

  }

  /// <summary>
  /// Base for elements that own a real control created from the spec and refreshed through
  /// UpdatableElement.
  /// </summary>
  public abstract class ControlSpec : UiElementSpec, UpdatableElement
  {
    [XmlIgnore]
    internal Control Control { get; private set; }

    /// <summary>
    /// Null means not yet checked. After a check it holds the last connection result, so the
    /// caption mark changes only on transitions.
    /// </summary>
    protected bool? ConnectionIsOk { get; set; }  // For marking up/down.

    public Locations TextLocation { get; set; }

    protected ControlSpec()
    {
      TextLocation = Locations.Left;
    }

    #region control creation

    public virtual Control CreateControl(string controlName, FormControlHandlers controlHandlers)
    {
      return null;
    }

    public virtual void UpdateValue(FormSpecificationWithConnector connector) { }

    public virtual bool DependsOnParameter(string parameterName) { return false; }

    internal virtual bool TestConnection(FormSpecificationWithConnector connector) { return true; }

    /// <summary>
    /// Resets the state so the next check behaves like a first check again.
    /// </summary>
    internal void ClearConnectionCheckFlag() { ConnectionIsOk = null; }

    /// <summary>
    /// Launcher pages skip the whole check. A first check marks the caption only when it fails, and
    /// later checks mark it only when the result flips. For example, null→false strikes the
    /// caption, false→false does nothing, and false→true clears it. The enabling parameter is
    /// evaluated only while connected, so it cannot re-enable a disconnected control.
    /// </summary>
    internal override void CheckIfShouldBeDisabled(string parameterName, FormSpecificationWithConnector connector)
    {
      if(connector.FormSpecification.IsLauncherPage)
        return;

      bool newConnectionIsOk = TestConnection(connector);

      if (ConnectionIsOk == null)
      {
        if (!newConnectionIsOk)
          MarkAsDisconnected();
      }
      else
      {
        if (ConnectionIsOk != newConnectionIsOk)
        {
          if (!newConnectionIsOk)
            MarkAsDisconnected();
          else
            MarkAsReconnected();
        }
      }

      ConnectionIsOk = newConnectionIsOk;

      if (ConnectionIsOk.Value)
        base.CheckIfShouldBeDisabled(parameterName, connector);
    }

    internal virtual Font MarkAsDisconnected()
    {
      // OR adds Strikeout and keeps any bold or italic already on the caption.
      BaseLayoutItem.AppearanceItemCaption.Font =
          new Font(BaseLayoutItem.AppearanceItemCaption.Font,
              BaseLayoutItem.AppearanceItemCaption.Font.Style |
                  FontStyle.Strikeout);
      // A disconnected element is also disabled so its value cannot be edited.
      SetEnabled(false);
      return BaseLayoutItem.AppearanceItemCaption.Font;
    }

    internal virtual Font MarkAsReconnected()
    {
      // AND with the complement removes only Strikeout and leaves the other styles intact.
      BaseLayoutItem.AppearanceItemCaption.Font =
          new Font(BaseLayoutItem.AppearanceItemCaption.Font,
              BaseLayoutItem.AppearanceItemCaption.Font.Style &
                  ~FontStyle.Strikeout);
      SetEnabled(true);
      return BaseLayoutItem.AppearanceItemCaption.Font;
    }

    internal override void SetEnabled(bool enabled)
    {
      // Does nothing before a control exists or after ControlDispose. It assigns only on an actual
      // change.
      if (Control != null && Control.Enabled != enabled)
        Control.Enabled = enabled;
    }

    #endregion

    #region appearance

    internal override Locations TextLocationForChildren
    {
      get { return TextLocation; }
    }

    public virtual void InitializeLayout(LayoutControlItem controlItem)
    {
      // Appearance runs first, then the caption position comes from this spec's TextLocation.
      ApplyAppearance(controlItem);
      controlItem.TextLocation = TextLocation;
    }

    public virtual void SetControlProperties(Control control, string controlName)
    {
      // Storing the control here is what the later appearance, enabling and dispose steps depend
      // on. Tag = this lets event handlers find the spec from the control.
      this.Control = control;

      control.Name = controlName;
      control.Tag = this;
      if (control is DevExpress.XtraEditors.BaseControl && !string.IsNullOrEmpty(ToolTip))
        ((DevExpress.XtraEditors.BaseControl)control).ToolTip = ToolTip;
    }

    public void ApplyAppearance(LayoutControlItem controlItem)
    {
      // A default font means the parent group's font is used. The parent is assumed to be a
      // LayoutItemContainer, and an item without a parent gets no font change.
      if (Font.IsDefault)
      {
        // Specified font is inherited from parent group font.
        if (controlItem.Parent != null)
        {
          LayoutControlAppearance.SetFont(controlItem, this.Control,
            ((LayoutItemContainer)controlItem.Parent).AppearanceGroup.Font);
        }
      }
      else
      {
        if (Font != null && Font.Font != null)
          LayoutControlAppearance.SetFont(controlItem, this.Control, Font.Font);
      }

      if (!string.IsNullOrEmpty(ToolTip))
      {
        controlItem.OptionsToolTip.ToolTip = ToolTip;
        // The editor or track bar reuses the layout control's tooltip controller, so its tooltip
        // shows with the same controller as the layout item's.
        if (controlItem.Owner is LayoutControl)
        {
          LayoutControl tlc = (LayoutControl)controlItem.Owner;
          if (tlc.ToolTipController != null)
          {
            var btc = Control as DevExpress.XtraEditors.BaseControl;
            if (btc != null)
              btc.ToolTipController = tlc.ToolTipController;

            var tbw = Control as TrackBarWithText;
            if (tbw != null)
              tbw.ToolTipController = tlc.ToolTipController;
          }
        }
      }
    }

    public DevExpress.XtraEditors.BaseControl CreateTextEditControl(string controlName, bool readOnly,
                                                                    FormControlHandlers controlHandlers)
    {
      DevExpress.XtraEditors.TextEdit textEdit = new DevExpress.XtraEditors.TextEdit();
      // Shared edit handlers are attached before the read-only flag and control properties are
      // applied.
      controlHandlers.AddBaseEditHandlers(textEdit);

      textEdit.Properties.ReadOnly = readOnly;
      // We want the ability to drop invalid value on pressing Enter.
      textEdit.Properties.ValidateOnEnterKey = true;

      // A read-only text box is also skipped when tabbing.
      if (readOnly)  // If read-only, then exclude from TabStop.
        textEdit.TabStop = false;

      SetControlProperties(textEdit, controlName);

      return textEdit;
    }

    protected Size GetVerticalSizeByFont(int lineCount)
    {
      // Counts below one are treated as one line.
      if (lineCount < 1)  lineCount = 1;

      // Measures a sample with tall letters and descenders, then allows 30% extra per line. A 15
      // px text height over 2 lines gives 15×2×1.3 = 39. Width 0 leaves the width unconstrained.
      Size textSizeByFont = TextRenderer.MeasureText("TyqYMW", this.GetFont());
      return new Size(0, (int)(textSizeByFont.Height * lineCount * 1.3));
    }

    #endregion

    #region dispose

    public void ControlDispose()
    {
      if (Control != null)
      {
        // Clearing the reference after disposal makes SetEnabled and ControlDispose harmless if
        // called again.
        Control.Dispose();
        Control = null;
      }
    }

    #endregion
  }

  /// <summary>
  /// Adds a read-only setting that can be locked on for values that must never be edited.
  /// </summary>
  public abstract class ValueControlSpec : ControlSpec
  {
    private bool readOnly;
    public bool ReadOnly
    {
      get { return readOnly; }
      set
      {
        // While AlwaysReadOnly is set, any assignment to ReadOnly, including false, leaves it
        // true.
        if (alwaysReadOnly)
        {
          readOnly = true;
          return;
        }
        readOnly = value;
      }
    }

    private bool alwaysReadOnly;
    public bool AlwaysReadOnly
    {
      get
      {
        return alwaysReadOnly;
      }
      set
      {
        alwaysReadOnly = value;
        // Turning AlwaysReadOnly on forces ReadOnly true immediately. Turning it off later does
        // not clear ReadOnly. Because of this, the order in which the two properties are
        // deserialized does not matter.
        if (alwaysReadOnly)
          ReadOnly = true;
      }
    }

    public override void SetControlProperties(Control control, string controlName)
    {
      base.SetControlProperties(control, controlName);

      // Only DevExpress BaseEdit controls receive the read-only flag. Other controls rely on their
      // creator.
      var ctr = control as DevExpress.XtraEditors.BaseEdit;
      if (ctr != null)
        ctr.Properties.ReadOnly = ReadOnly;
    }
  }

  /// <summary>
  /// Holds the range and step of a track bar. The defaults are 1 to 10 in steps of 1, and it is
  /// shown in a property grid through its converter.
  /// </summary>
  [WindowsFormsUtils.GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
  [TypeConverter(typeof(TrackBarPropertiesConverter))]
  public class TrackBarProperties
  {
    [WindowsFormsUtils.PropertyOrder(1)]
    [WindowsFormsUtils.GlobalizedProperty(CategoryId = "BehaviorCategory")]
    public double MinimumValue { get; set; }

    [WindowsFormsUtils.PropertyOrder(2)]
    [WindowsFormsUtils.GlobalizedProperty(CategoryId = "BehaviorCategory")]
    public double MaximumValue { get; set; }

    [WindowsFormsUtils.PropertyOrder(3)]
    [WindowsFormsUtils.GlobalizedProperty(CategoryId = "BehaviorCategory")]
    public double ValueIncrement { get; set; }

    public TrackBarProperties()
    {
      MinimumValue = 1.0;
      MaximumValue = 10.0;
      ValueIncrement = 1.0;
    }

    public override string ToString()
    {
      // Numbers follow the current culture. Semicolons separate the values so a comma decimal such
      // as 2,5 cannot be confused with a separator. The defaults give "1; 10; 1".
      string joger = string.Format(CultureInfo.CurrentCulture, "{0}; {1}; {2}",
          MinimumValue, MaximumValue, ValueIncrement);
      return joger;
    }
  }

}
