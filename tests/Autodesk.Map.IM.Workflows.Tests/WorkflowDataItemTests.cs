using System.Windows.Forms;
using Autodesk.Map.IM.Workflows.Forms;
using Xunit;

/// <summary>
/// A script builds the check box and radio button items, and sets them, before it hands them to their data.
/// </summary>
public class WorkflowDataItemTests
{
    [Fact]
    public void ItemsTakeTheirStateBeforeTheyAreHandedToTheirData()
    {
        var checkBoxItem = new CheckBoxData.DataItem("Pipes");
        checkBoxItem.Description = "All pipes";
        checkBoxItem.Enabled = false;
        checkBoxItem.Checked = true;
        Assert.Equal(CheckState.Checked, checkBoxItem.CheckState);
        checkBoxItem.CheckState = CheckState.Indeterminate;
        Assert.Equal(CheckState.Indeterminate, checkBoxItem.CheckState);

        var radioItem = new RadioButtonData.DataItem("Downstream");
        radioItem.Checked = true;
        radioItem.Enabled = false;
        Assert.True(radioItem.Checked);
        Assert.False(radioItem.Enabled);
    }
}
