using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Autodesk.Gis.UI.CoordinateSystem.CustomControls
{
    /// <summary>
    /// Activity Indicator control
    /// </summary>
    internal partial class LoadingIndicator : UserControl
    {
        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="LoadingIndicator"/> class
        /// </summary>
        public LoadingIndicator()
        {
            // The storyboard targets ellipses by name, so it is started from Loaded, after the
            // template names can be resolved.
            InitializeComponent();
            this.Loaded += LoadingIndicator_Loaded;
        }


        /// <summary>
        /// Called when the control has loaded. Used here to auto-start the animation
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Event arguments</param>
        private void LoadingIndicator_Loaded(object sender, RoutedEventArgs e)
        {
            Storyboard storyboard = (Storyboard)this.FindResource("LoadingAnimation");
            storyboard.Begin(this);
        }


        /// <summary>
        /// Null status is shown as empty text. The percentage is shown exactly as given, with no
        /// clamping; for example, 42 becomes "42 %".
        /// </summary>
        public void UpdateStatusText(string status, int percentage)
        {
            if (this.LoadingProgress != null)
            {
                this.LoadingProgress.Text = status == null ? string.Empty : status;
                this.PercentageText.Text = string.Format("{0} %", percentage);
            }
        }

        #endregion

    }
}
