/*
 * Defines a WPF control that stands for one wizard step. Its class-wide ClickCommand runs OnClick,
 * which first raises the direct PreviewNavigated event. Unless a handler marks that event handled,
 * OnClick then raises the bubbling Navigated event. Both events carry the link's Name as StateName
 * and its TargetUri. RaiseCanNavigateEvent bubbles a CanNavigate query up the tree and writes the
 * answer into IsEnabled, which NavigationPanel later reads when it picks the previous and next
 * links. The static constructor wires the command binding and the default style once per type.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Gis.UI.WizardFramework.Navigation
{
    /// <summary>
    /// Represents a link (Button) which navigates through pages by raising the
    /// Navigated event.
    /// </summary>
    [DebuggerDisplay("DisplayText: {DisplayText}, TargetUri: {TargetUri}")]
    public class NavigationLink : Control
    {
        /// <summary>
        /// Default is an empty string, so an unset link shows no text rather than null.
        /// </summary>
        public static readonly DependencyProperty DisplayTextProperty = DependencyProperty.Register("DisplayText",
                                                                                            typeof( String ),
                                                                                            typeof( NavigationLink ),
                                                                                            new FrameworkPropertyMetadata( String.Empty ));
        /// <summary>
        /// Default null. The value is copied into every CanNavigate, PreviewNavigated and Navigated
        /// argument object.
        /// </summary>
        public static readonly DependencyProperty TargetUriProperty = DependencyProperty.Register("TargetUri",
                                                                                           typeof( Uri ),
                                                                                           typeof( NavigationLink ),
                                                                                           new FrameworkPropertyMetadata( null ));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description",
                                                                                           typeof( String ),
                                                                                           typeof( NavigationLink ),
                                                                                           new FrameworkPropertyMetadata( String.Empty ));
        /// <summary>
        /// NavigationPanel sets this to true on the link that raised Navigated and to false on the
        /// one that was current before.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected",
                                                                                           typeof( Boolean ),
                                                                                           typeof( NavigationLink ),
                                                                                           new FrameworkPropertyMetadata( false ));
        /// <summary>
        /// The default is Hidden rather than Collapsed, so the marker keeps its layout space while
        /// invisible.
        /// </summary>
        public static readonly DependencyProperty MarkerVisibilityProperty = DependencyProperty.Register("MarkerVisibility",
                                                                                           typeof( Visibility ),
                                                                                           typeof( NavigationLink ),
                                                                                           new FrameworkPropertyMetadata( Visibility.Hidden ));
        /// <summary>
        /// NavigationPanel's previous/next search passes over links whose value is true, though
        /// they stay reachable by direct navigation.
        /// </summary>
        public static readonly DependencyProperty IsSkipableProperty = DependencyProperty.Register("IsSkipable",
                                                                                           typeof(Boolean),
                                                                                           typeof(NavigationLink),
                                                                                           new FrameworkPropertyMetadata(false));
        /// <summary>
        /// A single static command is shared by every NavigationLink. Templates bind to it, and the
        /// class binding routes it to OnClick.
        /// </summary>
        private static RoutedCommand clickCommand = new RoutedCommand( "ClickCommand", typeof( NavigationLink ) );
        /// <summary>
        /// Plain field, not a dependency property, so it can't be the target of a binding or a
        /// style setter.
        /// </summary>
        private string helpContext;

        /// <summary>
        /// Gets /sets the help context for this NavigationLink.
        /// </summary>
        [System.Windows.Localizability( System.Windows.LocalizationCategory.NeverLocalize,
            Readability = Readability.Unreadable,
            Modifiability = Modifiability.Unmodifiable )]
        public string HelpContext
        {
            get
            {
                return helpContext;
            }
            set
            {
                helpContext = value;
            }
        }
        /// <summary>
        /// Gets/sets the display text for this NavigationLink.
        /// </summary>
        public String DisplayText
        {
            get
            {
                return (String) GetValue( DisplayTextProperty );
            }
            set
            {
                SetValue( DisplayTextProperty, value );
            }
        }

        /// <summary>
        /// Gets/sets the target URI for this NavigationLink. The TargetUri property
        /// will be passed as the argument for the Navigated events as the TargetUri
        /// property.
        /// </summary>
        [System.Windows.Localizability( System.Windows.LocalizationCategory.NeverLocalize,
            Readability = Readability.Unreadable,
            Modifiability = Modifiability.Unmodifiable )]
        public Uri TargetUri
        {
            get
            {
                return (Uri) GetValue( TargetUriProperty );
            }
            set
            {
                SetValue( TargetUriProperty, value );
            }
        }

        /// <summary>
        /// Gets/sets the description for this NavigationLink.
        /// </summary>
        public string Description
        {
            get 
            { 
                return (string) GetValue( DescriptionProperty ); 
            }
            set 
            {
                // Null is stored as an empty string, so this setter never leaves the getter
                // returning null. SetValue called directly on DescriptionProperty does not pass
                // through this check.
                if( value == null )
                {
                    SetValue( DescriptionProperty, String.Empty );
                }
                else
                {
                    SetValue( DescriptionProperty, value );
                }
            }
        }


        /// <summary>
        /// Gets/sets whether this NavigationLink is the currently selected one.
        /// </summary>
        [System.Windows.Localizability( System.Windows.LocalizationCategory.NeverLocalize, 
            Readability = Readability.Unreadable, 
            Modifiability = Modifiability.Unmodifiable )]
        public bool IsSelected
        {
            get { return (bool) GetValue( IsSelectedProperty ); }
            set { SetValue( IsSelectedProperty, value ); }
        }

        /// <summary>
        /// Gets/sets the visibility of the "current step" marker (a small arrow next
        /// to the navigation link.
        /// </summary>
        [System.Windows.Localizability( System.Windows.LocalizationCategory.NeverLocalize,
            Readability = Readability.Unreadable,
            Modifiability = Modifiability.Unmodifiable )]
        public Visibility MarkerVisibility
        {
            get { return (Visibility) GetValue( MarkerVisibilityProperty ); }
            set { SetValue( MarkerVisibilityProperty, value ); }
        }

        /// <summary>
        /// Gets/sets if this Page is skipable during navigation with the previous and
        /// next buttons.
        /// </summary>
        [System.Windows.Localizability( System.Windows.LocalizationCategory.NeverLocalize,
            Readability = Readability.Unreadable,
            Modifiability = Modifiability.Unmodifiable )]
        public bool IsSkipable
        {
            get { return (Boolean) GetValue( IsSkipableProperty ); }
            set { SetValue( IsSkipableProperty, value ); }
        }

        /// <summary>
        /// NavigationPanel.NavigateTo executes this command with a link as target to navigate in
        /// code.
        /// </summary>
        public static RoutedCommand ClickCommand
        {
            get
            {
                return clickCommand;
            }
        }
        /// <summary>
        /// With a class binding, sender is the link on which the command was executed.
        /// </summary>
        private static void OnClick( object sender, ExecutedRoutedEventArgs e )
        {
            NavigationLink navigationLink = sender as NavigationLink;
            if( navigationLink != null )
            {
                // A PreviewNavigated handler that sets Handled to true cancels the step, so
                // Navigated is not raised and the panel's selection stays as it was.
                if( !navigationLink.RaisePreviewNavigatedEvent() )
                {
                    navigationLink.RaiseNavigatedEvent();
                }
            }
            // Marked handled in every case, so the command does not route further to other
            // bindings.
            e.Handled = true;
        }

        /// <summary>
        /// Initializes the commands of the NavigationLink.
        /// </summary>
        private static void InitializeCommands()
        {
            // Class-level registration makes the binding apply to every instance without
            // per-instance setup. That is why OnClick is static and reads the link from sender.
            System.Windows.Input.CommandManager.RegisterClassCommandBinding( typeof( NavigationLink ), new CommandBinding( clickCommand, OnClick ) );
        }

        #region CanNavigate event

        /// <summary>
        /// CanNavigate starts as true, so a route with no handler allows navigation. Any handler on
        /// the bubble route may set it to false, and the last value written wins.
        /// </summary>
        public class CanNavigateEventArgs : NavigatedEventArgs
        {
            public CanNavigateEventArgs( RoutedEvent routedEvent) : base(routedEvent) { }
            private bool canNavigate = true;
            public bool CanNavigate
            {
                get { return canNavigate; }
                set { canNavigate = value; }
            }
        }

        public delegate void CanNavigateEventHandler(object sender, CanNavigateEventArgs args);

        /// <summary>
        /// Bubbling lets an ancestor such as a page host or window answer for every link inside it.
        /// </summary>
        public static readonly RoutedEvent CanNavigateEvent = EventManager.RegisterRoutedEvent("CanNavigate",
                                                                                               RoutingStrategy.Bubble,
                                                                                               typeof(CanNavigateEventHandler),
                                                                                               typeof(NavigationLink));

        public event CanNavigateEventHandler CanNavigate
        {
            add { AddHandler( CanNavigateEvent, value ); }
            remove { RemoveHandler( CanNavigateEvent, value ); }
        }
		
        /// <summary>
        /// Builds the arguments and raises them synchronously, so every handler has run before the
        /// result is read. The result is then applied to IsEnabled. Example: if one handler sets
        /// CanNavigate = false, the link becomes disabled and false is returned.
        /// NavigationPanel.NavigateTo and the previous/next search then skip it.
        /// </summary>
        public bool RaiseCanNavigateEvent()
        {			
			CanNavigateEventArgs args = new CanNavigateEventArgs(CanNavigateEvent);
			// StateName is the element's Name, which is empty for an unnamed link.
			args.StateName = Name;
			args.TargetUri = TargetUri;
            // Exceptions thrown by handlers propagate unchanged to the caller. IsEnabled is then
            // left untouched.
            try
            {
                // RaiseEvent raises a routed event with the given
                //sender and event argument
                RaiseEvent(args);
            }
            catch (Exception)
            {
                throw;
            }
            // make NavigationLink enabled, if can navigate
			IsEnabled = args.CanNavigate;
			return args.CanNavigate;
        }

        #endregion

        #region PreviewNavigated event

        /// <summary>
        /// Shared by PreviewNavigated and Navigated; both pass a NavigatedEventArgs.
        /// </summary>
        public delegate void NavigatedEventHandler(object sender, NavigatedEventArgs args);

        /// <summary>
        /// Direct routing means only handlers attached to this link itself see the preview.
        /// Ancestors do not.
        /// </summary>
        public static readonly RoutedEvent PreviewNavigatedEvent = EventManager.RegisterRoutedEvent("PreviewNavigated",
                                                                                               RoutingStrategy.Direct,
                                                                                               typeof(NavigatedEventHandler),
                                                                                               typeof(NavigationLink));

        public event NavigatedEventHandler PreviewNavigated
        {
            add { AddHandler( PreviewNavigatedEvent, value ); }
            remove { RemoveHandler( PreviewNavigatedEvent, value ); }
        }

        /// <summary>
        /// Returns true when a handler marked the event handled. OnClick treats that as a cancelled
        /// navigation.
        /// </summary>
        public bool RaisePreviewNavigatedEvent()
        {
            NavigatedEventArgs args = new NavigatedEventArgs(PreviewNavigatedEvent);
            args.StateName = Name;
            args.TargetUri = TargetUri;
            try
            {
                // RaiseEvent raises a routed event with the given
                //sender and event argument.
                RaiseEvent(args);
            }
            catch (Exception)
            {
                throw;
            }
            return args.Handled;
        }
        #endregion

        #region Navigated event

        /// <summary>
        /// Bubbling is what lets NavigationPanel's class handler see Navigated from the links it
        /// contains.
        /// </summary>
        public static readonly RoutedEvent NavigatedEvent = EventManager.RegisterRoutedEvent("Navigated",
                                                                                               RoutingStrategy.Bubble,
                                                                                               typeof(NavigatedEventHandler),
                                                                                               typeof(NavigationLink));

        public event NavigatedEventHandler Navigated
        {
            add { AddHandler( NavigatedEvent, value ); }
            remove { RemoveHandler( NavigatedEvent, value ); }
        }

        /// <summary>
        /// Public, so calling it directly skips the PreviewNavigated check that OnClick performs.
        /// </summary>
        public void RaiseNavigatedEvent()
        {
            NavigatedEventArgs args = new NavigatedEventArgs(NavigatedEvent);
            args.StateName = Name;
            args.TargetUri = TargetUri;
            try
            {
                // RaiseEvent raises a routed event with the given
                //sender and event argument
                RaiseEvent(args);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Plain holder for the link's Name and TargetUri, filled by each Raise method before the
        /// event is raised.
        /// </summary>
        public class NavigatedEventArgs : RoutedEventArgs
        {
            public NavigatedEventArgs( RoutedEvent routedEvent ): base( routedEvent ) { }
            private string stateName;
            public string StateName
            {
                get { return stateName; }
                set { stateName = value; }
            }
            private Uri targetUri;
            public Uri TargetUri
            {
                get { return targetUri; }
                set { targetUri = value; }
            }
        }

        /// <summary>
        /// Runs once per type before first use, so the class command binding is registered exactly
        /// once. Overriding DefaultStyleKey makes WPF look up the theme style keyed on
        /// NavigationLink rather than Control.
        /// </summary>
        static NavigationLink()
        {            
            // caution, static constructor must be used to register only
            InitializeCommands();
            // "Default Style Key Property": OverrideMetadata          
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(NavigationLink),
                new FrameworkPropertyMetadata(typeof(NavigationLink)));           
        }
    }
}
