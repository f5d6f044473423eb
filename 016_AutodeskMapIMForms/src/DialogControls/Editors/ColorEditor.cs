/*
 * Modal property-grid editor that lets the user pick one colour for a single control or for every
 * selected control. The dialog's 16 custom colours are loaded from machine-level settings in the
 * "Color" section before the dialog opens and saved back afterwards. Settings are reached through
 * the first control's application. The chosen colour is written as an HTML colour string into the
 * edited property by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
	public class ColorEditor : UITypeEditor
	{
		public ColorEditor() : base()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			UITypeEditorEditStyle returnValue = UITypeEditorEditStyle.Modal;
			return returnValue;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			List<Control> controls = new List<Control>();

			// With several controls selected, context.Instance is a Control array, and null
			// entries in it are skipped.
			if (Information.IsArray(context.Instance))
            {
                Control[] controlsArray = (Control[])context.Instance;


                foreach (Control control in controlsArray)
				{
					if (!Information.IsNothing(control))
					{
						controls.Add(control);
					}
				}
			}
			else
			{
				controls.Add((Control) context.Instance);
			}

			// No usable control means no settings source, so the editor returns before showing the
			// dialog.
			if (!controls.Any())
			{
				return null;
			}

            Control firstControl = controls[0];
			ColorDialog dialog = new ColorDialog();
			int[] customColors = new int[16];

			try
			{
                int index = 0;
                for (index = 0; index <= 15; index++)
				{
					// Slots use the keys Color0 to Color15, with 16777215 as the default. The
					// checked cast throws OverflowException for an Int64 outside the int range.
					customColors[index] = checked((int) ((Autodesk.Map.IM.Settings.SettingsBase) firstControl.Application.Settings).ReadInt64("Color", "Color" + Conversions.ToString(index), Autodesk.Map.IM.Settings.Dependency.CurrentMachine, Conversions.ToLong("16777215")));
				}
			}
			catch (System.Exception ex)
			{
                // Any failure ends the loop early and leaves the remaining slots at 0. The error
                // is cleared so the dialog still opens.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
			}

			dialog.CustomColors = customColors;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// ToHtml gives a name such as "Red" for known colours and "#RRGGBB" for others, so
				// the target property must accept a string.
				string html = ColorTranslator.ToHtml(dialog.Color);
                foreach (Control control in controls)
                {
					Versioned.CallByName(control, context.PropertyDescriptor.Name, CallType.Let, new object[]
					{
						html
					});
				}

			}
			
			try
			{
				if (dialog.CustomColors != null)
				{
					int index = 0;
											
					// The index runs alongside the array so each slot is saved under the same key
					// it was read from.
					foreach (int intColor in dialog.CustomColors)
					{
						((Autodesk.Map.IM.Settings.SettingsBase) firstControl.Application.Settings).Write("Color", "Color" + Conversions.ToString(index), Autodesk.Map.IM.Settings.Dependency.CurrentMachine, intColor);
						index++;
					}
				}

			}
			catch(System.Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}

            object returnValue = null;

            // Every control is notified even when the dialog was cancelled.
            foreach (Control control in controls)
			{
				control.DesignTimePropertyChanged();
			}
		

			return returnValue;
		}

	}
}
