// Stands in for the DevExpress WinForms suite: the customization form's Init and its toolbar list controls, built on WinForms (only the members the parts call).
using System.Windows.Forms;

namespace DevExpress.XtraBars.Customization
{
    public partial class CustomizationControl
    {
        /// <summary>The list of the manager's items.</summary>
        public ListBox toolBarsList = new ListBox();

        /// <summary>The caption over the toolbar list.</summary>
        public Label lbToolbarCaption = new Label();

        public CustomizationControl()
        {
            lbToolbarCaption.AutoSize = true;
            toolBarsList.Top = 20;
            Controls.Add(toolBarsList);
            Controls.Add(lbToolbarCaption);
        }
    }

    public partial class CustomizationForm
    {
        protected CustomizationControl localizationManager
        {
            get { return Manager; }
        }

        /// <summary>Fills the list from the manager's items.</summary>
        public virtual void Init(BarManager manager)
        {
            localizationManager.toolBarsList.Items.Clear();
            foreach (BarItem item in manager.Items)
            {
                localizationManager.toolBarsList.Items.Add(item.Caption);
            }
        }
    }
}
