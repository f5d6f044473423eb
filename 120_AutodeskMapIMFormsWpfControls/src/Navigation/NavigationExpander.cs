/*
 * An Expander with two extra dependency properties, a content padding defaulting to 10 on every
 * side and a maximum width defaulting to 350, so styles and bindings can set them on the control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Map.IM.Forms.WpfControls.Navigation
{
  public class NavigationExpander : Expander
  {
    public static readonly DependencyProperty ExpanderContentPaddingProperty;
    public static readonly DependencyProperty ExpanderMaxWidthProperty;

    static NavigationExpander()
    {
      ExpanderContentPaddingProperty = DependencyProperty.Register(
        "ExpanderContentPadding",
        typeof(Thickness),
        typeof(NavigationExpander),
        new UIPropertyMetadata(new Thickness(10)));

      ExpanderMaxWidthProperty = DependencyProperty.Register(
        "ExpanderMaxWidth",
        typeof(double),
        typeof(NavigationExpander),
        new UIPropertyMetadata(350.0));

      // Points the default style key at this type, so the theme style registered for
      // NavigationExpander is used instead of the plain Expander style.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(NavigationExpander),
                                              new FrameworkPropertyMetadata(typeof(NavigationExpander)));
    }

    public Thickness ExpanderContentPadding {
      get { return (Thickness)GetValue(ExpanderContentPaddingProperty); }
      set { SetValue(ExpanderContentPaddingProperty, value); }
    }

    public double ExpanderMaxWidth
    {
      get { return (double)GetValue(ExpanderMaxWidthProperty); }
      set { SetValue(ExpanderMaxWidthProperty, value); }
    }
  }
}
