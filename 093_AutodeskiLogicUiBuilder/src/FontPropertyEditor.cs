/*
 * Lets a property grid edit a font through the standard font dialog, wrapping the font in
 * FontWithToString so the grid shows a localized summary. The editor returns a new wrapper when
 * the dialog ends with OK and the incoming value otherwise, and wrappers compare by font value.
 */
using Autodesk.iLogic.UiBuilder.Resources;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.iLogic.UiBuilder
{
	internal class FontPropertySelector : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using FontDialog fontDialog = new FontDialog();
			fontDialog.Font = (value as FontWithToString).Font;
			// Only existing fonts can be chosen, and effects such as underline are not offered.
			fontDialog.FontMustExist = true;
			fontDialog.ShowEffects = false;
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				return new FontWithToString(fontDialog.Font);
			}
			return value;
		}
	}

	internal class FontWithToString
	{
		internal Font Font { get; private set; }

		internal FontWithToString(Font font)
		{
			this.Font = font;
		}

		/// <summary>
		/// Formats the family name in the current culture, using the culture's list separator. A
		/// style word is appended only for Bold alone, Italic alone, or a style containing both;
		/// Bold with Underline, for example, adds nothing, while Bold, Italic and Underline adds
		/// the bold-italic word.
		/// </summary>
		public override string ToString()
		{
			if (this.Font == null)
			{
				return string.Empty;
			}
			string name = this.Font.FontFamily.GetName(CultureInfo.CurrentCulture.LCID);
			string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			string text = string.Format(CultureInfo.CurrentCulture, UiStrings.FontNameFormat, name, listSeparator, this.Font.Size);
			if (this.Font.Style != 0)
			{
				if (this.Font.Style == FontStyle.Bold)
				{
					text = text + listSeparator + " " + UiStrings.FontStyleBold;
				}
				else if (this.Font.Style == FontStyle.Italic)
				{
					text = text + listSeparator + " " + UiStrings.FontStyleItalic;
				}
				else if ((this.Font.Style & FontStyle.Bold) != 0 && (this.Font.Style & FontStyle.Italic) != 0)
				{
					text = text + listSeparator + " " + UiStrings.FontStyleBoldItalic;
				}
			}
			return text;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as FontWithToString);
		}

		public bool Equals(FontWithToString fb)
		{
			if ((object)fb == null)
			{
				return false;
			}
			if (ReferenceEquals(this, fb))
			{
				return true;
			}
			if (GetType() != fb.GetType())
			{
				return false;
			}
			// Wrappers are equal when their fonts are equal, even if they are separate instances.
			return Font.Equals(fb.Font);
		}

		public override int GetHashCode()
		{
			return Font.GetHashCode();
		}

		/// <summary>
		/// Two null references are equal; a null left side never equals a non-null right side.
		/// </summary>
		public static bool operator ==(FontWithToString lhs, FontWithToString rhs)
		{
			if ((object)lhs == null)
			{
				if ((object)rhs == null)
				{
					return true;
				}
				return false;
			}
			return lhs.Equals(rhs);
		}

		public static bool operator !=(FontWithToString lhs, FontWithToString rhs)
		{
			return !(lhs == rhs);
		}
	}
}
