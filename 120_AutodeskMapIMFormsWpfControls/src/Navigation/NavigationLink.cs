using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Autodesk.Map.IM.ExceptionDialog;

namespace Autodesk.Map.IM.Forms.WpfControls.Navigation
{
	[DebuggerDisplay("DisplayText: {DisplayText}, TargetUri: {TargetUri}")]
	public class NavigationLink : System.Windows.Controls.Control
	{
		/// <summary>
		/// Plain field, not a dependency property, so HelpContext cannot be a binding target and
		/// raises no change notification.
		/// </summary>
		private string helpContext;

		public NavigationLink()
		{
		}

		public static readonly DependencyProperty DisplayTextProperty;
		public static readonly DependencyProperty TargetUriProperty;
		public static readonly DependencyProperty DescriptionProperty;
		public static readonly DependencyProperty IsSelectedProperty;
		public static readonly DependencyProperty MarkerVisibilityProperty;
		/// <summary>
		/// NavigationPanel never returns IsSkipable links as previous or next link, but they can
		/// still be clicked or navigated to directly.
		/// </summary>
		public static readonly DependencyProperty IsSkipableProperty;

		static NavigationLink()
		{
			DisplayTextProperty = DependencyProperty.Register("DisplayText", typeof(string), typeof(NavigationLink), new FrameworkPropertyMetadata(""));
			TargetUriProperty = DependencyProperty.Register("TargetUri", typeof(Uri), typeof(NavigationLink), new FrameworkPropertyMetadata(null));
			DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(NavigationLink), new FrameworkPropertyMetadata(""));
			IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(NavigationLink), new FrameworkPropertyMetadata(false));
			// Hidden, unlike Collapsed, still reserves the marker's layout space.
			MarkerVisibilityProperty = DependencyProperty.Register("MarkerVisibility", typeof(Visibility), typeof(NavigationLink), new FrameworkPropertyMetadata(Visibility.Hidden));
			IsSkipableProperty = DependencyProperty.Register("IsSkipable", typeof(bool), typeof(NavigationLink), new FrameworkPropertyMetadata(false));

			// InitializeCommands reads clickCommand, which is already set because C# runs static
			// field initializers before the static constructor body.
			InitializeCommands();
			// Without this override the control would look up the base Control style instead of
			// the theme style keyed by NavigationLink.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(NavigationLink), new FrameworkPropertyMetadata(typeof(NavigationLink)));

		}

		[Localizability(LocalizationCategory.NeverLocalize, Readability = Readability.Unreadable, Modifiability = Modifiability.Unmodifiable)]
		public string HelpContext
		{
			get { return helpContext; }
			set { helpContext = value; }
		}

		public string DisplayText
		{
			get { return (string)GetValue(DisplayTextProperty); }
			set { SetValue(DisplayTextProperty, value); }
		}

		[Localizability(LocalizationCategory.NeverLocalize, Readability = Readability.Unreadable, Modifiability = Modifiability.Unmodifiable)]
		public Uri TargetUri
		{
			get { return (Uri)GetValue(TargetUriProperty); }
			set { SetValue(TargetUriProperty, value); }
		}

		public string Description
		{
			get { return (string)GetValue(DescriptionProperty); }
			set
			{
				// Null is stored as an empty string so Description set through this setter is
				// never null. XAML and bindings call SetValue directly and skip this substitution.
				if (value == null)
				{
					SetValue(DescriptionProperty, "");
					return;
				}
				SetValue(DescriptionProperty, value);
			}
		}

		[Localizability(LocalizationCategory.NeverLocalize, Readability = Readability.Unreadable, Modifiability = Modifiability.Unmodifiable)]
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		[Localizability(LocalizationCategory.NeverLocalize, Readability = Readability.Unreadable, Modifiability = Modifiability.Unmodifiable)]
		public Visibility MarkerVisibility
		{
			get { return (Visibility)GetValue(MarkerVisibilityProperty); }
			set { SetValue(MarkerVisibilityProperty, value); }
		}


		[Localizability(LocalizationCategory.NeverLocalize, Readability = Readability.Unreadable, Modifiability = Modifiability.Unmodifiable)]
		public bool IsSkipable
		{
			get { return (bool)GetValue(IsSkipableProperty); }
			set { SetValue(IsSkipableProperty, value); }
		}

		public static RoutedCommand ClickCommand
		{
			get
			{
				return clickCommand;
			}
		}

		private static RoutedCommand clickCommand = new RoutedCommand("ClickCommand", typeof(NavigationLink));

		// Class handler of the ClickCommand.
		private static void OnClick(object sender, ExecutedRoutedEventArgs e)
		{
			NavigationLink link = sender as NavigationLink;
			if (link != null)
			{
				// Raise PreviewNavigated event
				bool cancelNavigation = link.RaisePreviewNavigatedEvent();

				// Only navigate if the event was not cancelled.
				if (!cancelNavigation)
				{
					// Raise Navigated event
					link.RaiseNavigatedEvent();
				}
			}
			// The command is marked handled even when the sender is not a NavigationLink, so it
			// never routes further.
			e.Handled = true;
		}

		private static void InitializeCommands()
		{
			//Register class command binding for ClickCommand handling.
			CommandManager.RegisterClassCommandBinding(typeof(NavigationLink), new CommandBinding(clickCommand, OnClick));
		}

		//------------------
		// Event CanNavigate
		//------------------
		#region Event CanNavigate

		/// <summary>
		/// CanNavigate event raised by NavigationLink when required data is necessary for navigation
		/// and still missing, e.g. a TableSnapshot.
		/// </summary>
		public event CanNavigateEventHandler CanNavigate
		{
			add { AddHandler(CanNavigateEvent, value); }
			remove { RemoveHandler(CanNavigateEvent, value); }
		}

		/// <summary>
		/// Wrapper method to raise the CanNavigate event.
		/// </summary>
		/// <returns>A boolean value returning true if navigation can go on, otherwise false.
		/// </returns>
		public bool RaiseCanNavigateEvent()
		{
			// CanNavigate starts as true, so a link with no CanNavigate handler ends up enabled.
			CanNavigateEventArgs navArgs = new CanNavigateEventArgs(CanNavigateEvent);
			// The element's Name is passed as the state name, so handlers that tell links apart by
			// state need Name set.
			navArgs.StateName = Name;
			navArgs.TargetUri = TargetUri;

			// If a handler throws, the exception dialog is shown and the CanNavigate value set
			// before the throw is still used.
			try
			{
				RaiseEvent(navArgs);
			}
			catch (System.Exception ex)
			{
				ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
			}
			// IsEnabled is set as a side effect. NavigationPanel relies on it when it picks
			// previous and next links and in NavigateTo.
			IsEnabled = navArgs.CanNavigate;
			return (navArgs.CanNavigate);
		}

		/// <summary>
		/// Routed CanNavigate event identifier.
		/// </summary>
		public static readonly RoutedEvent CanNavigateEvent = EventManager.RegisterRoutedEvent("CanNavigate", RoutingStrategy.Bubble, typeof(CanNavigateEventHandler), typeof(NavigationLink));

		#endregion Event CanNavigate

		//---------------------
		// Event PreviewNavigated
		//---------------------
		#region Event PreviewNavigated

		/// <summary>
		/// PreviewNavigated event raised by NavigationLink when the link is clicked, before navigation.
		/// One should  use delegates to implement some user code, if required.
		/// </summary>
		public event NavigatedEventHandler PreviewNavigated
		{
			add { AddHandler(PreviewNavigatedEvent, value); }
			remove { RemoveHandler(PreviewNavigatedEvent, value); }
		}

		/// <summary>
		/// Wrapper method to raise the PreviewNavigated event.
		/// It is raised before Navigated event. A handler may set Handled = true to cancel navigation
		/// and the Navigated event.
		/// </summary>
		/// <returns>A boolean value indicating if navigation has called Event.Handled == true.
		/// False if undecided, true if handled by a subscriber.
		/// If true navigation event is expected to be cancelled.
		/// If false navigation should go on.
		/// </returns>
		public bool RaisePreviewNavigatedEvent()
		{
			// PreviewNavigated tunnels, so handlers on ancestors such as the panel run before
			// handlers on the link itself.
			NavigatedEventArgs navArgs = new NavigatedEventArgs(PreviewNavigatedEvent);
			navArgs.StateName = Name;
			navArgs.TargetUri = TargetUri;

			// A throwing handler does not cancel navigation by itself; only Handled as set before
			// the throw counts.
			try
			{
				RaiseEvent(navArgs);
			}
			catch (System.Exception ex)
			{
				ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
			}
			// True means cancel, and OnClick then skips the Navigated event.
			return (navArgs.Handled);
		}

		/// <summary>
		/// Routed PreviewNavigated event identifier.
		/// </summary>
		public static readonly RoutedEvent PreviewNavigatedEvent = EventManager.RegisterRoutedEvent("PreviewNavigated", RoutingStrategy.Tunnel, typeof(NavigatedEventHandler), typeof(NavigationLink));

		#endregion Event PreviewNavigated

	  //---------------------
		// Event Navigated
		//---------------------
		#region Event Navigated

		/// <summary>
		/// Navigated event raised by NavigationLink when link selected by user or by NavigationPanel
		/// navigation command.
		/// One should use delegates to implement some user code, if required.
		/// </summary>
		public event NavigatedEventHandler Navigated
		{
			add { AddHandler(NavigatedEvent, value); }
			remove { RemoveHandler(NavigatedEvent, value); }
		}

		/// <summary>
		/// Wrapper method to raise the Navigated event.
		/// </summary>
		public void RaiseNavigatedEvent()
		{
			// Navigated bubbles so that NavigationPanel's class handler can update the current
			// link and requery its successors.
			NavigatedEventArgs navArgs = new NavigatedEventArgs(NavigatedEvent);
			navArgs.StateName = Name;
			navArgs.TargetUri = TargetUri;
			try
			{
				RaiseEvent(navArgs);
			}
			catch (System.Exception ex)
			{
				ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
			}
		}

		/// <summary>
		/// Routed Navigated event identifier.
		/// </summary>
		public static readonly RoutedEvent NavigatedEvent = EventManager.RegisterRoutedEvent("Navigated", RoutingStrategy.Bubble, typeof(NavigatedEventHandler), typeof(NavigationLink));

		#endregion Event Navigated

		//---------------------
		// Event Handler
		//---------------------
		#region Event Handler

		/// <summary>
		///  The delegate of the (generic) routed NavigatedEvent.
		/// </summary>
		public delegate void NavigatedEventHandler(Object sender, NavigatedEventArgs args);

		/// <summary>
		///  The delegate of the (generic) routed CanNavigateEvent.
		/// </summary>
		public delegate void CanNavigateEventHandler(Object sender, CanNavigateEventArgs args);

		#endregion Event Handler

		//---------------------
		// Event, EventArgs Class
		//---------------------
		#region Event, EventArgs Class

		/// <summary>
		/// This class implements eventargs for Wizard Navigation related events.
		/// </summary>
		public class NavigatedEventArgs : RoutedEventArgs
		{
			/// <summary>
			/// Create a new NavigatedEventArgs.
			/// </summary>
			///  <param name="routedEvent">The associated routed event.</param>
			public NavigatedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
			{
			}

			/// <summary>
			/// The type of the selected wizard state entry.
			/// </summary>
			public string StateName
			{
				get { return stateName; }
				set { stateName = value; }
			}

			/// <summary>
			/// The uri of the selected wizard state entry.
			/// </summary>
			public Uri TargetUri
			{
				get { return targetUri; }
				set { targetUri = value; }
			}

			private string stateName;
			private Uri targetUri;
		}

		/// <summary>
		/// Carries the same StateName and TargetUri as NavigatedEventArgs, plus the CanNavigate
		/// answer.
		/// </summary>
		public class CanNavigateEventArgs : NavigatedEventArgs
		{
			/// <summary>
			/// Create a new CanNavigateEventArgs.
			/// </summary>
			///  <param name="routedEvent">The associated routed event.</param>
			public CanNavigateEventArgs(RoutedEvent routedEvent)
				: base(routedEvent)
			{ }

			/// <summary>
			/// boolean indicatin if Wizard can navigate.
			/// </summary>
			public bool CanNavigate
			{
				get { return canNavigate; }
				set { canNavigate = value; }
			}
			/// <summary>
			/// Defaults to true; a handler must set it to false to disable the link.
			/// </summary>
			private bool canNavigate = true;
		}
		#endregion Event, EventArgs Class
	}

}
