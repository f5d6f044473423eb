/*
 * Modal color picker for color properties of Text controls. It fills the dialog's custom colors
 * from per-user settings, then writes the chosen color as an HTML color string into the property
 * named by the property descriptor, either on the one control being edited or on every control in
 * a multiple selection. The dialog's custom colors are written back to the settings whether or not
 * the user confirmed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;
using Autodesk.Map.IM.Settings;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report.Editors
{
	public class ColorEditor : UITypeEditor
	{
		public ColorEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object result;
			var defaultSettings = new Disk();

			Text text;
			// The grid passes an Array when several controls are selected at once.
			if (context.Instance is Array)
			{
				_ = (Text)((Array)context.Instance).GetValue(0);
			}
			else
			{
				_ = (Text)context.Instance;
			}

			var name = context.PropertyDescriptor.Name;

			var customColors = new int[16];
			// A read error ends the loop, so the slots from the failing one onward stay 0.
			try
			{
				var i = 0;
				do
				{
					customColors[i] = Conversions.ToInteger(defaultSettings.ReadString("Color", "Color" + Conversions.ToString(i), Dependency.CurrentUser, "16777215"));
					i = checked(i + 1);
				} while (i <= 15);
			}
			catch (System.Exception ex)
			{
			}

			var colorDialog = new ColorDialog();
			colorDialog.CustomColors = customColors;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				var htmlColor = ColorTranslator.ToHtml(colorDialog.Color);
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
							// CallByName with CallType.Let sets the property by its name at run
							// time, so one editor serves any string color property of Text.
							Versioned.CallByName(text, name, CallType.Let, htmlColor);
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
					Versioned.CallByName(RuntimeHelpers.GetObjectValue(context.Instance), name, CallType.Let, htmlColor);
				}

				result = htmlColor;
			}
			else if (context.Instance is Array)
			{
				result = null;
			}
			else
			{
				result = Conversions.ToString(Versioned.CallByName(RuntimeHelpers.GetObjectValue(context.Instance), name, CallType.Get));
			}

			// The custom colors are saved to slots Color0, Color1 and so on, in dialog order.
			try
			{
				if (colorDialog.CustomColors != null)
				{
					var slot = 0;
					foreach (var customColor in colorDialog.CustomColors)
					{
						defaultSettings.Write("Color", "Color" + Conversions.ToString(slot), Dependency.CurrentUser, customColor);
						slot = checked(slot + 1);
					}
				}
			}
			catch (System.Exception ex2)
			{
			}

			return result;
		}
	}
}
