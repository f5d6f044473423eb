/*
 * Toggles a properties palette that hosts the core properties control, and creates the palette on
 * first use. Checked tracks whether the palette is shown and is saved to and restored from
 * settings. Closing the palette detaches the control, removes the palette from the form's list and
 * drops the reference. The next execute then builds a new palette and reattaches the same control.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.Commands
{
	class ViewPropertiesCommand : ACommand
	{
		IControlPalette mPropertiesPalette= null;
		Control mCurrentControl;

		public ViewPropertiesCommand(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
		}

		public override void DoExecute()
		{
			if (mPropertiesPalette == null)
			{
				// CreatePropertiesPalette already calls Show; when Checked is false, the branch
				// below shows the palette again and sets Checked.
				CreatePropertiesPalette();
			}

			if (mPropertiesPalette != null)
			{
				if (!Checked)
				{
					mPropertiesPalette.Show();
					Checked = true;
				}
				else
				{
                    mPropertiesPalette.Hide();
					Checked = false;
				}
			}
		}

		public override void ApplySettings()
		{
			if (TakeoffInstance.TakeoffSettings.ViewPropertiesChecked == true)
				Execute();
			base.ApplySettings();
		}

		public override void SaveSettings()
		{
			TakeoffInstance.TakeoffSettings.ViewPropertiesChecked = Checked;
			base.SaveSettings();
		}


		void CreatePropertiesPalette()
		{
			this.mPropertiesPalette = this.TakeoffInstance.TakeoffForm.CreateControlPalette(CommandIdentifiers.GuidProperties);
			// CommandId is set to the palette identifier each time a palette is created.
			CommandId = CommandIdentifiers.GuidProperties;
			if (mPropertiesPalette != null)
			{
				mPropertiesPalette.Title = Properties.Resources.STR_PROPERTIESPALETTE;
				mPropertiesPalette.Show();
				// The properties control is fetched only once and then reused after a close, since
				// the close handler removes it from the old palette but keeps the reference.
				if (mCurrentControl == null)
				{
					mCurrentControl = this.TakeoffInstance.TakeoffCore.PropertiesControl as Control;
					mPropertiesPalette.Controls.Add(mCurrentControl);
				}
				else
				{
					mPropertiesPalette.Controls.Add(mCurrentControl);
				}
				mCurrentControl.Visible = true;
				mCurrentControl.Dock = DockStyle.Fill;
				// The close handler is attached to each newly created palette.
				mPropertiesPalette.PaletteClosed += new EventHandler(mPropertiesPalette_PaletteClosed);
			}
		}

		void mPropertiesPalette_PaletteClosed(object sender, EventArgs e)
		{
			if (this.mPropertiesPalette != null)
			{
				mCurrentControl.Visible = false;
				this.mPropertiesPalette.Controls.Remove(mCurrentControl);
				this.TakeoffInstance.TakeoffForm.RemoveControlPaletteFromList(this.mPropertiesPalette);
				this.Checked = false;
				// Clearing the reference makes the next DoExecute create a new palette.
				mPropertiesPalette = null;
			}
		}
	}
}
