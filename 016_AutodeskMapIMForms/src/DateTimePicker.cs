/*
 * Date and time picker control whose behaviour lives in a desktop or web implementation, chosen by
 * IsDesktop when it is constructed. That object is kept in mGui and registered as base.Gui, and
 * Value and Format simply forward to it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.DesignTime.Controls;

namespace Autodesk.Map.IM.Forms;
[ToolboxBitmap(typeof(Application), "DateTimePicker.bmp")]
[ToolboxItem(true)]
public class DateTimePicker : Autodesk.Map.IM.Forms.Control
{
	private Autodesk.Map.IM.Forms.Ui.Interfaces.IDateTimePicker mGui;

	private Autodesk.Map.IM.Forms.DesignTime.Controls.ComboBox mDesignerControl;

	[Browsable(false)]
	public new Autodesk.Map.IM.Forms.Ui.Web.DateTimePicker Web => (Autodesk.Map.IM.Forms.Ui.Web.DateTimePicker)base.Web;

	[Browsable(false)]
	public new Autodesk.Map.IM.Forms.Ui.Desktop.DateTimePicker Desktop => (Autodesk.Map.IM.Forms.Ui.Desktop.DateTimePicker)base.Desktop;

	[Browsable(false)]
	public DateTime Value
	{
		get
		{
			DateTime value = mGui.Value;
			return value;
		}
        set
		{
			mGui.Value = value;
		}
	}

	public DateTimePickerFormat Format
	{
		get
		{
			DateTimePickerFormat format = mGui.Format;
			return format;
		}
        set
		{
			mGui.Format = value;
		}
	}

	internal override System.Windows.Forms.Control DesignerControl
	{
		get
		{
			// Created on first access and passed to the base once, so later reads return the same
			// design-time ComboBox.
			if (mDesignerControl == null)
			{
				mDesignerControl = new Autodesk.Map.IM.Forms.DesignTime.Controls.ComboBox(this);
				base.SetDesignerControl = mDesignerControl;
			}

			System.Windows.Forms.Control designerControl = mDesignerControl;
			return designerControl;
		}
	}

	/// <summary>
	/// Reads give an empty string and writes are ignored; the date is reached through Value.
	/// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Obsolete("Use Value to set the Value of the DateTimePicker", true)]
	public override string Text
	{
		get
		{
			string result = "";
			return result;
		}
        set
		{
		}
	}

	public DateTimePicker()
	{
		if (IsDesktop)
		{
			mGui = new Autodesk.Map.IM.Forms.Ui.Desktop.DateTimePicker(this);
		}
        else
		{
			mGui = new Autodesk.Map.IM.Forms.Ui.Web.DateTimePicker(this);
		}
        // Registers the chosen implementation with the base class, so the base and this class
        // share one object.
        base.Gui = (IControl)(object)mGui;
	}
}
