/*
 * Gives a class the dialog control name the registry finds it by.
 */
using System;

#nullable disable
namespace Autodesk.Map.IM.Plot.Forms;

[AttributeUsage(AttributeTargets.Class)]
public class FrmApiControlNameAttribute : Attribute
{
  private string controlName;

  public FrmApiControlNameAttribute(string controlName) => this.controlName = controlName;

  public string ControlName => this.controlName;
}
