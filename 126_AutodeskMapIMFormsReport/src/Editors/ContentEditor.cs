/*
 * Modal editor for the Content of one Text control. A multiple selection gets an information
 * message and a null result. Otherwise the dialog's text is returned on OK and the content
 * captured beforehand is returned on cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Forms.Report.Editors
{
	public class ContentEditor : UITypeEditor
	{
		public ContentEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object result;
			var contentEditorDialog = new ContentEditorDialog();
			if (context.Instance is Array)
			{
				Interaction.MsgBox(Resources.PleaseSelectOnlyOneControl, MsgBoxStyle.Information, Resources.Information);
				result = null;
			}
			else
			{
				contentEditorDialog.TextControl = (Text)context.Instance;
				// Captured before the dialog opens, so a cancel returns the content unchanged.
				var content = contentEditorDialog.TextControl.Content;
				if (contentEditorDialog.ShowDialog() == DialogResult.OK)
				{
					result = contentEditorDialog.TextContent.Text;
				}
				else
				{
					result = content;
				}
			}

			return result;
		}
	}
}
