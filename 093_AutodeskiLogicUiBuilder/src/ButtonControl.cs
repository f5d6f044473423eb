/*
 * Base class for buttons placed on a generated form. It exposes the spec's image and
 * text-visibility settings to the property grid and builds the runtime button from them.
 * CreateControl picks a themed or a plain DevExpress button and wires the form's click handler
 * plus an Enter-key handler. It then passes the button to SetControlProperties.
 */
using System.Windows.Forms;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder;

public abstract class ButtonControl : UiControl
{
  private readonly ButtonControlSpec buttonControlSpec;

  #region Properties for [Browsable(true)] properties in the property grid

  public BitmapSerializable Image
  {
    get { return buttonControlSpec.Image; }
    set { buttonControlSpec.Image = value; }
  }

  public bool TextVisible
  {
    get { return buttonControlSpec.TextVisible; }
    set { buttonControlSpec.TextVisible = value; }
  }
  #endregion Properties for [Browsable(true)] properties in the property grid

  public ButtonControl(ButtonControlSpec buttonControlSpec) : base(buttonControlSpec)
  {
    this.buttonControlSpec = buttonControlSpec;
  }

  #region Methods required to implement abstract UiControl class

  public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
  {
    SimpleButton button;

    if (IsInventorThemeActive)
    {
      button = new CommonButton();
      WinFormsTheme.SetDefaultValues(button);
    }
    else
    {
      button = new SimpleButton();
    }

    // Text is shown when TextVisible is set or when there is no image, so a button never ends up
    // with neither caption nor picture.
    if (TextVisible || Image.Bitmap == null)
    {
      button.Text = Name;
    }

    if (Image.Bitmap != null)
    {
      button.Image = Image.Bitmap;
    }

    button.Click += controlHandlers.ButtonClick;
    button.KeyPress += ButtonOnKeyPress;
    SetControlProperties(button, controlName);

    return button;
  }

  /// <summary>
  /// On a modeless form, Enter is consumed and turned into a click. On a modal form, or for a
  /// button not on a form, the key press passes through untouched.
  /// </summary>
  internal static void ButtonOnKeyPress(object sender, KeyPressEventArgs e)
  {
    const char EnterKey = '\r';
    if (e.KeyChar == EnterKey)
    {
      if (sender is SimpleButton button)
      {
        if (button.FindForm() is Form form)
        {
          if (!form.Modal)
          {
            e.Handled = true;
            button.PerformClick();
          }
        }
      }
    }
  }

  public override void InitializeLayout(LayoutControlItem controlItem)
  {
    base.InitializeLayout(controlItem);
    // The layout item's caption is hidden and the button centered, because the button carries its
    // own text.
    controlItem.TextVisible = false;
    controlItem.ControlAlignment = System.Drawing.ContentAlignment.MiddleCenter;
  }
  #endregion Methods required to implement abstract UiControl class
}
