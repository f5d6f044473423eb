/*
 * Modal font editor for Text controls. The dialog starts from the first selected control's font
 * name, size and style flags. On OK the chosen name, rounded size and style flags are copied to
 * each selected control, and the font name is returned as the edited value. On cancel the first
 * control's current font name is returned.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;

namespace Autodesk.Map.IM.Forms.Report.Editors
{
	public class FontEditor : UITypeEditor
	{
		public FontEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object result;

			Text text;
			// With a multiple selection, the first control seeds the dialog.
			if (context.Instance is Array)
			{
				text = (Text)((Array)context.Instance).GetValue(0);
			}
			else
			{
				text = (Text)context.Instance;
			}

			result = null;
			var fontDialog = new FontDialog();
			// The four boolean flags are combined into one FontStyle, so bold and italic give Bold
			// | Italic.
			var fontStyle = FontStyle.Regular;
			if (text.FontBold)
			{
				fontStyle |= FontStyle.Bold;
			}

			if (text.FontUnderlined)
			{
				fontStyle |= FontStyle.Underline;
			}

			if (text.FontItalic)
			{
				fontStyle |= FontStyle.Italic;
			}

			if (text.FontStrikeout)
			{
				fontStyle |= FontStyle.Strikeout;
			}

			// If the stored name or size can't build a Font, the exception is swallowed and the
			// dialog opens with its default font.
			try
			{
				fontDialog.Font = new(text.FontName, text.FontSize, fontStyle);
			}
			catch (System.Exception ex)
			{
			}

			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				if (context.Instance is Array)
				{
					var selectedTexts = (Array)context.Instance;
					IEnumerator enumerator = default;
					try
					{
						enumerator = selectedTexts.GetEnumerator();
						while (enumerator.MoveNext())
						{
							text = (Text)enumerator.Current;
							SetControl(fontDialog, text);
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							(enumerator as IDisposable).Dispose();
						}
					}
				}
				else
				{
					SetControl(fontDialog, text);
				}

				// The grid assigns this return value to the edited property, so the font name is
				// returned, while size and style were already set by SetControl.
				result = fontDialog.Font.Name;
			}
			else
			{
				result = text.FontName;
			}

			return result;
		}

		private void SetControl(FontDialog fontForm, Text ctrlItem)
		{
			ctrlItem.FontName = fontForm.Font.Name;
			// Math.Round rounds half to even, so 10.5 points becomes 10 and 11.5 becomes 12.
			ctrlItem.FontSize = checked((int)Math.Round(fontForm.Font.Size));
			ctrlItem.FontBold = fontForm.Font.Bold;
			ctrlItem.FontUnderlined = fontForm.Font.Underline;
			ctrlItem.FontItalic = fontForm.Font.Italic;
			ctrlItem.FontStrikeout = fontForm.Font.Strikeout;
		}
	}
}
