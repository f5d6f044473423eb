/*
 * Shows the owning dialog's SQL filter as editable text. On load the text box gets the filter,
 * plus " order by " and the record's sort order when there is one. OK writes the whole text back
 * to the dialog's Filter and closes; Cancel closes without writing. When the form closes in web
 * mode with non-blank text, the owning dialog is refreshed.
 */
using Autodesk.Map.IM.Forms.Events;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;


using System.Runtime.CompilerServices;

using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Basis
{
  public partial class SqlFilterDialog : DialogForm
  {
    public SqlFilterDialog( Dialog dialog)
      : base(dialog)
    {
      // Load fires only when the form is shown, which is after InitializeComponent, so TextSql
      // exists by then.
      base.Closed += new System.EventHandler(this.SqlFilterDialog_Closed);
      base.Load += new System.EventHandler(this.SqlFilterDialog_Load);
      this.InitializeComponent();
      base.ReLayoutUnderHiPPI();
    }

    private void SqlFilterDialog_Closed(object sender, System.EventArgs e)
        {
      // Text that is blank after Trim compares equal to "" and skips the refresh. This handler
      // also runs after Cancel.
      if (base.IsWeb && Operators.CompareString(this.TextSql.Text.Trim(), "", false) > 0)
            {
                if (base.Dialog != null)
                {
          base.Dialog.Refresh();
                }
            }
        }

    private void SqlFilterDialog_Load(object sender, System.EventArgs e)
        {
            string text = base.Dialog.Filter;
            if (Operators.CompareString(base.Dialog.Record.OrderBy, "", false) > 0)
            {
                // For example, a filter "x=1" with OrderBy "name" shows as "x=1 order by name".
                text = text + " order by " + base.Dialog.Record.OrderBy;
            }
            this.TextSql.Text = text;
        }

    private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            // The text goes back unchanged, so any order-by clause shown on load becomes part of
            // Filter.
            base.Dialog.Filter = this.TextSql.Text;
            this.Close();
        }

    private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

    private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
            base.Application.ShowHelp(My.Resources.Resources.help_SqlFilterDialog);
        }
    } //class 
} //namespace
