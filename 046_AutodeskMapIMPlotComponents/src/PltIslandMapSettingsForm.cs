using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// The island map settings form: the island features and buffers of a plot map, and, when it ends a capture, the
    /// save choices and additional plot information, above a footer of buttons that its caller adds by id.
    /// </summary>
    public class PltIslandMapSettingsForm : Form
    {
        private readonly PltIslandMapSettingsControl islandMapSettingsControl = new PltIslandMapSettingsControl();
        private readonly PltSavePlotDefinitionControl savePlotDefinitionControl = new PltSavePlotDefinitionControl();
        private readonly PltAdditionalPlotInfoContainerControl additionalPlotInfoControl = new PltAdditionalPlotInfoContainerControl();
        private readonly FlowLayoutPanel footer = new FlowLayoutPanel();
        private readonly HashSet<int> acceptButtonIds = new HashSet<int>();
        private readonly HashSet<int> cancelButtonIds = new HashSet<int>();

        public PltIslandMapSettingsForm(IPlotMap plotMap)
        {
            islandMapSettingsControl.LoadPlotMap(plotMap);
            PlotMap = plotMap;
            savePlotDefinitionControl.Connection = plotMap.Connection;
            LastButtonId = int.MinValue;
            Text = Properties.Resources.txt_CreateIslandMap;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            footer.FlowDirection = FlowDirection.RightToLeft;
            footer.AutoSize = true;
            footer.Dock = DockStyle.Bottom;
            additionalPlotInfoControl.Dock = DockStyle.Top;
            savePlotDefinitionControl.Dock = DockStyle.Top;
            islandMapSettingsControl.Dock = DockStyle.Top;
            Controls.Add(footer);
            Controls.Add(additionalPlotInfoControl);
            Controls.Add(savePlotDefinitionControl);
            Controls.Add(islandMapSettingsControl);
        }

        /// <summary>Raised when a footer button is clicked, after <see cref="LastButtonId"/> is set.</summary>
        public event System.EventHandler<ButtonClickedEventArgs> ButtonClicked;

        /// <summary>The plot map whose island map is set.</summary>
        public IPlotMap PlotMap { get; private set; }

        public PltIslandMapSettingsControl IslandMapSettingsControl
        {
            get { return islandMapSettingsControl; }
        }

        public PltSavePlotDefinitionControl SavePlotDefinitionControl
        {
            get { return savePlotDefinitionControl; }
        }

        public PltAdditionalPlotInfoContainerControl AdditionalPlotInfoControl
        {
            get { return additionalPlotInfoControl; }
        }

        /// <summary>Whether the save choices and the additional plot information are shown.</summary>
        public bool SavePanelVisible
        {
            get { return savePlotDefinitionControl.Visible; }
            set
            {
                savePlotDefinitionControl.Visible = value;
                additionalPlotInfoControl.Visible = value;
            }
        }

        /// <summary>The id of the footer button last clicked; <see cref="int.MinValue"/> while none was, or when the
        /// form was closed without one.</summary>
        public int LastButtonId { get; private set; }

        /// <summary>The footer's buttons; setting null (or an empty list) removes them all.</summary>
        public Button[] FooterButtons
        {
            get
            {
                Button[] buttons = new Button[footer.Controls.Count];
                footer.Controls.CopyTo(buttons, 0);
                return buttons;
            }
            set
            {
                footer.Controls.Clear();
                if (null != value)
                    footer.Controls.AddRange(value);
            }
        }

        /// <summary>Adds a footer button under the given id, left of those added before.</summary>
        public void AddButton(int id, string text)
        {
            Button button = new Button { Text = text, Tag = id, AutoSize = true };
            button.Click += (sender, e) =>
            {
                LastButtonId = id;
                if (null != ButtonClicked)
                    ButtonClicked(this, new ButtonClickedEventArgs(id));
            };
            footer.Controls.Add(button);
        }

        /// <summary>Makes the button of the given id (once added) accept the settings.</summary>
        public void SetAcceptButton(int id)
        {
            acceptButtonIds.Add(id);
        }

        /// <summary>Makes the button of the given id (once added) leave the form without island settings.</summary>
        public void SetCancelButton(int id)
        {
            cancelButtonIds.Add(id);
        }

        public bool IsAcceptButton(int id)
        {
            return acceptButtonIds.Contains(id);
        }

        public bool IsCancelButton(int id)
        {
            return cancelButtonIds.Contains(id);
        }

        /// <summary>Enables or disables the accept buttons.</summary>
        public void EnableAcceptButtons(bool enabled)
        {
            foreach (Control control in footer.Controls)
            {
                if (control.Tag is int && acceptButtonIds.Contains((int)control.Tag))
                    control.Enabled = enabled;
            }
        }
    }
}
