using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;

namespace Autodesk.Gis.UI.EnhancedStyleEditor.View
{
    /// <summary>Converts a text height between the editor and the CAD host.</summary>
    public delegate double FontHeightConvertionHandler(double height, bool bToAcad);

    /// <summary>
    /// The enhanced (composite) style editor: a WPF dialog showing the symbols of a composite rule
    /// with Apply, Reset, Help and Close buttons, each running the command its host hands in
    /// (StyleUIUtil.ShowEnhancedStyleEditor). Initialize shows a rule; Reset calls it again with
    /// the rule as it was before editing.
    /// </summary>
    public class EnhancedStyleEditor : Window
    {
        private readonly ListBox symbolList = new ListBox();
        private readonly Button applyButton = new Button();
        private readonly Button resetButton = new Button();
        private readonly Button helpButton = new Button();
        private readonly Button closeButton = new Button();

        public EnhancedStyleEditor()
        {
            Width = 480;
            Height = 360;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            applyButton.Content = "Apply";
            resetButton.Content = "Reset";
            helpButton.Content = "Help";
            closeButton.Content = "Close";
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
            foreach (Button button in new[] { applyButton, resetButton, helpButton, closeButton })
            {
                button.Margin = new Thickness(4);
                button.MinWidth = 75;
                buttons.Children.Add(button);
            }
            closeButton.Click += delegate { Close(); };

            DockPanel root = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(symbolList);
            Content = root;
        }

        public ICommand ApplyCommand
        {
            get { return applyButton.Command; }
            set { applyButton.Command = value; }
        }

        public ICommand ResetCommand
        {
            get { return resetButton.Command; }
            set { resetButton.Command = value; }
        }

        public ICommand HelpCommand
        {
            get { return helpButton.Command; }
            set { helpButton.Command = value; }
        }

        /// <summary>Runs before the dialog closes (the Close button closes it in any case).</summary>
        public ICommand CloseCommand
        {
            get { return closeButton.Command; }
            set { closeButton.Command = value; }
        }

        /// <summary>
        /// Converts a text height between the editor and the CAD host (bToAcad: towards the host); the host
        /// hands in its text height setting (StyleUIUtil.ShowEnhancedStyleEditor).
        /// </summary>
        public event FontHeightConvertionHandler FontHeightConvertionEvent;

        /// <summary>True when the studio (not the CAD host) shows the editor.</summary>
        public bool IsStudio { get; set; }

        public CompositeRuleViewModel Rule { get; private set; }
        public bool IsForLabel { get; private set; }
        public CompositeTypeStyle CompositeTypeStyle { get; private set; }
        public FeatureTypeStyleCollection FeatureTypeStyles { get; private set; }

        /// <summary>Shows the rule's symbols (again, for Reset).</summary>
        public void Initialize(CompositeRuleViewModel rule, bool isForLabel, CompositeTypeStyle compositeTypeStyle, FeatureTypeStyleCollection featureTypeStyles)
        {
            Rule = rule;
            IsForLabel = isForLabel;
            CompositeTypeStyle = compositeTypeStyle;
            FeatureTypeStyles = featureTypeStyles;
            Title = rule.Rule.LegendLabel;
            symbolList.ItemsSource = rule.SymbolInstances;
        }
    }
}
