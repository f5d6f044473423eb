/*
 * Holds the web-side settings of a menu item: click code, enabled message, execution mode, enabled
 * flag and text, kept as plain values. Checked is the only member that reaches outside: it edits
 * the Text of the wrapped MenuItem by adding or removing a leading check mark and a space. The
 * constructor sets the defaults: enabled, unchecked, InDirect execution and empty strings.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace Autodesk.Map.IM.Forms;

public class MenuItemWeb : Autodesk.Map.IM.Forms.Ui.Interfaces.IMenuItem
{
	private string mOnClickCode;

	private string mEnabledMessage;

	private bool mChecked;

	private MenuItem mBaseMenu;

	private Autodesk.Map.IM.Forms.Web.WebExecutionMode mExecutionMode;

	private bool mEnabled;

	private string mText;

	public Autodesk.Map.IM.Forms.Web.WebExecutionMode ExecutionMode
	{
		get
		{
			return mExecutionMode;
		}
		set
		{
			mExecutionMode = value;
		}
	}

	public string OnClickCode
	{
		get
		{
			return mOnClickCode;
		}
		set
		{
			mOnClickCode = value;
		}
	}

	public string EnabledMessage
	{
		get
		{
			return mEnabledMessage;
		}
		set
		{
			mEnabledMessage = value;
		}
	}

	public bool Checked
	{
		get
		{
			return mChecked;
		}
		set
		{
			mChecked = value;
			string newValue = '√'.ToString();
			if (value)
			{
				// The Contains test keeps a repeated set from stacking marks: "Save" becomes "√
				// Save", and setting true again leaves it as it is.
				if (mBaseMenu.Text != null && !mBaseMenu.Text.Contains(newValue))
				{
					mBaseMenu.Text = mBaseMenu.Text.Insert(0, newValue + " ");
				}
			}
			else if (mBaseMenu.Text != null && mBaseMenu.Text.Contains(newValue))
			{
				// Replace removes every mark followed by a space, wherever it sits. A mark with no
				// space after it passes the Contains test but is left in place.
				mBaseMenu.Text = mBaseMenu.Text.Replace(newValue + " ", "");
			}
		}
	}

	public string Text
	{
		get
		{
			return mText;
		}
		set
		{
			mText = value;
		}
	}

	public bool Enabled
	{
		get
		{
			return mEnabled;
		}
		set
		{
			mEnabled = value;
		}
	}

	internal MenuItemWeb(ref MenuItem baseMenu)
	{
		mEnabledMessage = "";
		mChecked = false;
		mExecutionMode = Autodesk.Map.IM.Forms.Web.WebExecutionMode.InDirect;
		mEnabled = true;
		mText = "";
		mOnClickCode = "";
		mBaseMenu = baseMenu;
	}
}
