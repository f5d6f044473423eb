/*
 * Templated header control that holds a wizard page's title, description and task-button caption
 * as dependency properties. BasePage finds it by the name BasePageHeader in its own template when
 * loaded, then looks up PART_TaskBtn inside this control's template to get its task button.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages
{
    public class PageHeader : System.Windows.Controls.Control
    {
        static PageHeader()
        {
            // Makes WPF use the theme style keyed by the PageHeader type, so the template comes
            // from that style rather than the one inherited from Control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PageHeader), new FrameworkPropertyMetadata(typeof(PageHeader)));
        }

        #region TitleProperty

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(PageHeader));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        #endregion

        #region DescriptionProperty

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(PageHeader));

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        #endregion

        #region TaskButtonContentProperty

        /// <summary>
        /// Defaults to null, the same default BasePage registers for its own TaskButtonContent.
        /// </summary>
        public static readonly DependencyProperty TaskButtonContentProperty =
            DependencyProperty.Register("TaskButtonContent", typeof(string), typeof(PageHeader),
                new FrameworkPropertyMetadata(null));

        public string TaskButtonContent
        {
            get { return (string)GetValue(TaskButtonContentProperty); }
            set { SetValue(TaskButtonContentProperty, value); }
        }

        #endregion
    }
}
