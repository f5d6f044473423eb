/*
 * Edits a page's frame settings: SetPageDefinitions keeps a reference to a Definition.Page and
 * copies its frame flag and bounds into a checkbox and four text boxes. GetPageDefinitions writes
 * the edited values back into that same object, so SetPageDefinitions must be called first.
 */
using System.Windows.Forms;
using Utils = Autodesk.Map.IM.Forms.Report.Utils;

namespace Autodesk.Map.IM.Forms.Report
{
    partial class PageOptions : UserControl
	{
        public PageOptions()
		{
            InitializeComponent();
		}

	    /// <summary>
	    /// The page being edited. GetPageDefinitions changes this object in place.
	    /// </summary>
	    private Definition.Page mPage;

	    public void SetPageDefinitions(Definition.Page page)
        {
            this.mPage = page;
            ChkDrawFrame.Checked = page.FrameVisible;
            TextLeft.Text = page.FrameLeft.ToString();
            TextTop.Text = page.FrameTop.ToString();
            TextHeight.Text = page.FrameHeight.ToString();
            TextWidth.Text = page.FrameWidth.ToString();
		}

	    public void GetPageDefinitions()
	    {
	        mPage.FrameVisible = ChkDrawFrame.Checked;
	        // Each text box is parsed through the shared validation helper before it is assigned.
	        mPage.FrameLeft = Utils.Validation.ValidateNonNegativeIntegerValue(TextLeft);
	        mPage.FrameTop = Utils.Validation.ValidateNonNegativeIntegerValue(TextTop);
	        mPage.FrameHeight = Utils.Validation.ValidateNonNegativeIntegerValue(TextHeight);
	        mPage.FrameWidth = Utils.Validation.ValidateNonNegativeIntegerValue(TextWidth);
	    }
	}
}
