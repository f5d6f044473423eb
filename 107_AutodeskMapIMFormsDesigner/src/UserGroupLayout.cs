using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Designer;

/// <summary>
/// One row of the forms page's user-group list: the group's name and the combo box that picks
/// the form layout assigned to the group.
/// </summary>
public class UserGroupLayout : UserControl
{
	private readonly System.Windows.Forms.Label mLabelName = new System.Windows.Forms.Label();

	public UserGroupLayout()
	{
		LayoutComboBox = new System.Windows.Forms.ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
		mLabelName.Dock = DockStyle.Left;
		mLabelName.Width = 150;
		mLabelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		Controls.Add(LayoutComboBox);
		Controls.Add(mLabelName);
		Height = LayoutComboBox.PreferredHeight + 4;
	}

	public System.Windows.Forms.ComboBox LayoutComboBox { get; }

	public string UserGroupName
	{
		get { return mLabelName.Text; }
		set { mLabelName.Text = value; }
	}
}
