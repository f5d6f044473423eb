/*
 * A button standing for a form in the model UI tree. It wraps a FormButtonControlSpec, reports the
 * FormButton node type and the localized form label, and creates its own spec edit view. It also
 * asks the user before the form is deleted.
 */
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder;

public class FormButtonControl : ButtonControl
{
  private readonly FormButtonControlSpec formButtonControlSpec;

  public FormButtonControl(FormButtonControlSpec formButtonControlSpec) : base(formButtonControlSpec)
  {
    this.formButtonControlSpec = formButtonControlSpec;
  }

  public FormButtonControl() : this(new FormButtonControlSpec())
  {
  }

  public FormButtonControlSpec FormButtonControlSpec { get { return formButtonControlSpec; } }

  #region Methods required by UiElementSpec abstract class

  public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.FormButton; } }

  public override string LocalizedTypeName { get { return UiElementNames.Form; } }

  internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
  {
    return new FormButtonControlSpecEditView(this, connector, node);
  }
  #endregion Methods required by UiElementSpec abstract class

  /// <summary>
  /// Returns true only when the message box, which names this form, comes back with OK; any other
  /// result gives false and the delete should not proceed.
  /// </summary>
  public bool ConfirmDelete()
  {
    return (OurMessageBox.Show(string.Format(CultureInfo.CurrentCulture,
      UiStrings.OKToDeleteForm, Name), UiStrings.EditForm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK);
  }

}
