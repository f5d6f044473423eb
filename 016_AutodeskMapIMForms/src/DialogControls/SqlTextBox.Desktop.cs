/*
 * Hands callers the desktop text box, running the desktop check first.
 */
namespace Autodesk.Map.IM.Forms.DialogControls;

public sealed partial class SqlTextBox
{
	public System.Windows.Forms.TextBox DesktopControl
	{
		get
		{
			DesktopCheck();
			return mTextBox;
		}
	}
}
