/*
 * A button that tells a bound NavigationPanel to navigate to its NavigationLink when clicked,
 * unless a Click handler marks the event handled. Its IsEnabled value passes through a coerce
 * callback. A value set with SetOverridingValueOfIsEnabled wins first. Otherwise a button with no
 * link is forced to false. Otherwise the incoming value, usually from a binding, is kept. The
 * override lives in a field that the coerce callback reads, so changing it must make WPF
 * re-evaluate IsEnabled, which SetOverridingValueOfIsEnabled does itself.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Forms.WpfControls.Navigation
{
  [DebuggerDisplay("NavigationButton: {Content}; IsEnabled = {IsEnabled}; Link = {NavigationLink == null ? null : NavigationLink.DisplayText}")]
  public class NavigationButton : System.Windows.Controls.Button
  {
    private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    public static readonly DependencyProperty NavigationPanelProperty;
    public static readonly DependencyProperty NavigationLinkProperty;

    static NavigationButton()
    {
      NavigationPanelProperty = DependencyProperty.Register(
        "NavigationPanel",
        typeof(NavigationPanel),
        typeof(NavigationButton),
        new FrameworkPropertyMetadata(null));

      NavigationLinkProperty = DependencyProperty.Register(
        "NavigationLink",
        typeof(NavigationLink),
        typeof(NavigationButton));

      // Overriding IsEnabled's metadata for this type only hooks both callbacks, so the coerce
      // rules apply whatever the value's source is, whether binding, style or local value.
      IsEnabledProperty.OverrideMetadata(
        typeof(NavigationButton),
        new FrameworkPropertyMetadata(IsEnabledPropertyChangedCallback, IsEnabledCoerceCallback)
      );
    }

    [CanBeNull]
    public NavigationPanel NavigationPanel
    {
      get { return (NavigationPanel)GetValue(NavigationPanelProperty); }
      set { SetValue(NavigationPanelProperty, value); }
    }

    [CanBeNull]
    public NavigationLink NavigationLink
    {
      get { return (NavigationLink)GetValue(NavigationLinkProperty); }
      set { SetValue(NavigationLinkProperty, value); }
    }

    private static void IsEnabledPropertyChangedCallback([NotNull] DependencyObject o, DependencyPropertyChangedEventArgs args)
    {
      NavigationButton navigationButton = (NavigationButton)o;
      // With no binding on IsEnabled, the new value came from a direct set that replaced the
      // binding; it is only logged at debug level, not reverted.
      var bindingExpression = navigationButton.GetBindingExpression(args.Property);
      if (null == bindingExpression)
      {
        string message = string.Format("The property '{0}' of the navigation button '{1}' was manually set to true or false. " +
                                       "That should not happen because it overwrites the binding to the navigation link. Use the method SetOverridingValueOfIsEnabled instead.", 
          args.Property.Name, o.GetValue(FrameworkElement.NameProperty));
        logger.Debug(message);
      }
    }

    [CanBeNull]
    private static object IsEnabledCoerceCallback([NotNull] DependencyObject o, [CanBeNull] object value)
    {
      NavigationButton navigationButton = (NavigationButton)o;
      // Worked case: with no override, NavigationLink null and a binding producing true, the
      // result is false; with the override set to true, the result is true even without a link.
      if(navigationButton.isEnabledOverridingValue.HasValue)
      {
        return navigationButton.isEnabledOverridingValue.Value;
      }
      if(null == navigationButton.NavigationLink)
      {
        return false;
      }
      return value;
    }

    protected override void OnClick()
    {
      // The check comes before Click is raised, so with no panel bound no Click handlers run at
      // all.
      if(null == NavigationPanel)
      {
        throw new System.InvalidOperationException("NavigationPanel must be bound");
      }

      // Click is raised here and not through base.OnClick, so its Handled flag can be read
      // afterwards; a handler that sets Handled suppresses the navigation.
      RoutedEventArgs routedEventArgs = new RoutedEventArgs(ClickEvent, this);
      RaiseEvent(routedEventArgs);
      
      if (false == routedEventArgs.Handled)
      {
        NavigationPanel.NavigateTo(NavigationLink);
      }
    }

    /// <summary>
    /// Null means no override; true or false forces IsEnabled regardless of the link or any
    /// binding.
    /// </summary>
    private bool? isEnabledOverridingValue;

    public void SetOverridingValueOfIsEnabled(bool? value)
    {
      // An unchanged value returns early, so IsEnabled is not re-evaluated needlessly.
      if(isEnabledOverridingValue == value)
      {
        return;
      }
      isEnabledOverridingValue = value;
      // Coercion only runs when the property is re-evaluated: with a binding, UpdateTarget pushes
      // the source value through the coerce callback again; without one, the local value is read
      // and written back to trigger it.
      var bindingExpression = GetBindingExpression(IsEnabledProperty);
      if(null != bindingExpression)
      {
        bindingExpression.UpdateTarget();
      }
      else
      {
        object baseValue = ReadLocalValue(IsEnabledProperty);
        SetValue(IsEnabledProperty, baseValue);
      }
    }
  }
}
