/*
 * Subclasses the DevExpress layout customization form. It applies designer resources in its
 * constructor, and its load, shown and activated overrides only forward to the base class.
 */
using DevExpress.XtraLayout.Customization;
using System;

#pragma warning disable IDE0130

namespace Autodesk.iLogic.UiBuilder;

public partial class CustomCustomizationForm : UserCustomizationForm
{
  public CustomCustomizationForm()
  {
    InitializeComponent();
  }

  protected override void OnLoad(EventArgs e)
  {
    base.OnLoad(e);
  }

  protected override void OnShown(EventArgs e)
  {
    base.OnShown(e);
  }

  protected override void OnActivated(EventArgs e)
  {
    base.OnActivated(e);
  }
}
