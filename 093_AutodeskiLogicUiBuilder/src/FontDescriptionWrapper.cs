/*
 * Presents a FontDescription as a drawing Font, copying its fields at construction and writing
 * every Font assignment back to the wrapped description. An empty family name stands for the
 * default appearance font, both when read and when a null or default font is assigned.
 */
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.Utils;
using System;
using System.Drawing;

#nullable disable
namespace Autodesk.iLogic.UiBuilder
{
	public class FontDescriptionWrapper : FontDescription
	{
		private FontDescription fontDesc;

		private Font drawingFont;

		public FontDescriptionWrapper(FontDescription font)
		{
			base.FamilyName = font.FamilyName;
			base.Size = font.Size;
			base.Bold = font.Bold;
			base.Italic = font.Italic;
			this.fontDesc = font;
		}

		public static Font DefaultFont => AppearanceObject.DefaultFont;

		public override Font Font
		{
			get
			{
				if (!string.IsNullOrEmpty(this.FamilyName))
				{
					// Built once and cached until the setter clears it.
					if (this.drawingFont == null)
					{
						FontStyle fontStyle = FontStyle.Regular;
						if (base.Bold)
						{
							fontStyle |= FontStyle.Bold;
						}
						if (base.Italic)
						{
							fontStyle |= FontStyle.Italic;
						}
						this.drawingFont = new Font(FamilyName, Size, fontStyle);
					}
				}
				else
				{
					return DefaultFont;
				}
				return this.drawingFont;
			}
			set
			{
				this.drawingFont = null;
				// Example: assigning Arial 9 bold stores family Arial, size 9, Bold true, Italic
				// false, and copies these to the wrapped description.
				if (value == null || value.Equals(DefaultFont))
				{
					base.FamilyName = string.Empty;
					base.Size = 0f;
					base.Bold = false;
					base.Italic = false;
				}
				else
				{
					base.FamilyName = value.FontFamily.Name;
					base.Size = value.Size;
					base.Bold = value.Bold;
					base.Italic = value.Italic;
				}
				this.UpdateFontDescription();
			}
		}

		private void UpdateFontDescription()
		{
			if (this.fontDesc != null)
			{
				this.fontDesc.FamilyName = this.FamilyName;
				this.fontDesc.Size = this.Size;
				this.fontDesc.Bold = this.Bold;
				this.fontDesc.Italic = this.Italic;
			}
		}
	}
}
