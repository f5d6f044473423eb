/*
 * Lays out wizard step links in a stack and tracks which child is current. A class handler catches
 * every Navigated event bubbling up from a child link. It moves IsSelected, stores the link's
 * child index, re-queries CanNavigate on the following links and recomputes PreviousNavigationLink
 * and NextNavigationLink. That search passes over links that are disabled or skippable. NavigateTo
 * starts navigation by executing the link's ClickCommand, so code-driven steps take the same
 * Preview/Navigated path as clicks.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Gis.UI.WizardFramework.Navigation
{
    public class NavigationPanel : StackPanel
    {
        /// <summary>
        /// Dependency properties so that Back/Next buttons can bind to them. Null means there is no
        /// eligible link in that direction.
        /// </summary>
        public static readonly DependencyProperty PreviousNavigationLinkProperty = DependencyProperty.Register("PreviousNavigationLink",
                                                                                                                typeof( NavigationLink ),
                                                                                                                typeof( NavigationPanel ),
                                                                                                                new FrameworkPropertyMetadata( null ));
        public static readonly DependencyProperty NextNavigationLinkProperty = DependencyProperty.Register("NextNavigationLink",
                                                                                                           typeof( NavigationLink ),
                                                                                                           typeof( NavigationPanel ),
                                                                                                           new FrameworkPropertyMetadata( null ));

        /// <summary>
        /// -1 means no link is current yet. CurrentLink then returns null, and a successor requery
        /// covers every child.
        /// </summary>
        private int currentLinkIndex = -1;

        /// <summary>
        /// One class handler serves all panels. It also receives Navigated from links nested deeper
        /// than direct children.
        /// </summary>
        static NavigationPanel()
        {
            EventManager.RegisterClassHandler( typeof( NavigationPanel ),
                                               NavigationLink.NavigatedEvent,
                                               new RoutedEventHandler( OnNavigated ) );
        }

        private static void OnNavigated( object sender, RoutedEventArgs args )
        {
            NavigationPanel panel = sender as NavigationPanel;
            if( panel == null )
            {
                return;
            }

            // OriginalSource is the link that raised Navigated, even when it sits inside
            // intermediate elements.
            NavigationLink link = args.OriginalSource as NavigationLink;
            if( link == null )
            {
                return;
            }

            if( panel.CurrentLink != null )
            {
                panel.CurrentLink.IsSelected = false;
            }
            link.IsSelected = true;

            // IndexOf returns -1 for a link that is not a direct child. The panel then has no
            // current link even though that link is selected.
            int index = panel.Children.IndexOf( link );
            panel.CurrentLinkIndex = index;

            // refresh next and previous links and do can-navigate requeries
            panel.ForceCanNavigateRequery();
        }

        /// <summary>
        /// Gets/sets the index of the current link.
        /// </summary>
        public int CurrentLinkIndex
        {
            // Setting this directly does not change IsSelected or refresh the previous/next links.
            // Call RefreshPreviousNextNavigationLinks afterwards.
            get 
            { 
                return currentLinkIndex; 
            }
            set 
            { 
                currentLinkIndex = value; 
            }
        }
        /// <summary>
        /// Gets the current link
        /// </summary>
        public NavigationLink CurrentLink
        {
            get
            {
                if( CurrentLinkIndex >= 0 )
                {
                    // A child that is not a NavigationLink yields null here.
                    return Children[CurrentLinkIndex] as NavigationLink;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the previous navigation link.
        /// </summary>
        public NavigationLink PreviousNavigationLink
        {
            get
            {
                return (NavigationLink) GetValue( PreviousNavigationLinkProperty );
            }
            set
            {
                SetValue( PreviousNavigationLinkProperty, value );
            }
        }
        /// <summary>
        /// Gets the next navigation link.
        /// </summary>
        public NavigationLink NextNavigationLink
        {
            get
            {
                return (NavigationLink) GetValue( NextNavigationLinkProperty );
            }
            set
            {
                SetValue( NextNavigationLinkProperty, value );
            }
        }

        /// <summary>
        /// Navigates to a specirfic link.
        /// </summary>
        /// <param name="link"></param>
        public void NavigateTo( NavigationLink link )
        {
            // A link that is not a child gives index -1, which the private overload ignores.
            if( link == null )
            {
                return;
            }
            NavigateTo( Children.IndexOf( link ) );
        }
        /// <summary>
        /// Performs a can-navigate requery on each link
        /// </summary>
        public void ForceCanNavigateRequery()
        {
            ForceCanNavigateRequery( true );
        }
        /// <summary>
        /// onlySuccessors starts the loop just after the current link. Example: with current index
        /// 2 and 6 children, links 3 to 5 are re-queried and 0 to 2 keep their IsEnabled. With no
        /// current link (-1), the loop starts at 0.
        /// </summary>
        public void ForceCanNavigateRequery( bool onlySuccessors )
        {
            int index = 0;
            if( onlySuccessors )
            {
                index = CurrentLinkIndex + 1;
            }
            for( ; index < Children.Count; index++ )
            {
                NavigationLink link = Children[index] as NavigationLink;
                if( link != null )
                {
                    // Each call rewrites IsEnabled, which GetNextNavigationLink and
                    // GetPreviousNavigationLink read. That is why the refresh runs after the loop.
                    link.RaiseCanNavigateEvent();
                }
            }
            RefreshPreviousNextNavigationLinks();
        }

        /// <summary>
        /// Out-of-range indexes and disabled links are ignored silently. Otherwise the command runs
        /// OnClick on the link, which may still be cancelled in PreviewNavigated.
        /// </summary>
        private void NavigateTo( int index )
        {
            if( index < 0 || index >= Children.Count )
            {
                return;
            }
            NavigationLink link = Children[index] as NavigationLink;
            if( link != null && link.IsEnabled )
            {
                // The link is the command target, so WPF finds the class binding registered by
                // NavigationLink.
                NavigationLink.ClickCommand.Execute( null, link );
            }
        }
        /// <summary>
        /// While the panel is disabled, both properties keep their last values.
        /// </summary>
        public void RefreshPreviousNextNavigationLinks()
        {
            // set next and previous link
            if( IsEnabled )
            {
                PreviousNavigationLink = GetPreviousNavigationLink( CurrentLinkIndex );
                NextNavigationLink = GetNextNavigationLink( CurrentLinkIndex );
            }
        }
        private NavigationLink GetNextNavigationLink( int index )
        {
            // Returns early when no child exists after index. Example: 3 children and index 1
            // gives 3 < 3, false, so child 2 is checked. Index 2 gives 3 < 4, true, so the result
            // is null.
            if( Children.Count < index + 2 )
            {
                return null;
            }

            NavigationLink navigationLink = null;
            for( int i = index + 1; i < Children.Count; i++ )
            {
                //Get the title links
                NavigationLink targetLink = Children[i] as NavigationLink;
                // The first enabled, non-skippable link wins. Non-link children are passed over.
                if( targetLink != null && targetLink.IsEnabled && (!targetLink.IsSkipable) )
                {
                    navigationLink = targetLink;
                    break;
                }
            }
            return navigationLink;
        }
        private NavigationLink GetPreviousNavigationLink( int index )
        {
            // For index 0 or -1, the loop below doesn't run and null is returned. Example: 5
            // children and index 3 check children 2, 1 and 0 in that order.
            if( Children.Count < index )
            {
                return null;
            }

            NavigationLink navigationLink = null;

            for( int i = ( index - 1 ); i >= 0; i-- )
            {
                //Get the title links
                NavigationLink targetLink = Children[i] as NavigationLink;
                if( targetLink != null && targetLink.IsEnabled && (!targetLink.IsSkipable) )
                {
                    navigationLink = targetLink;
                    break;
                }
            }
            return navigationLink;
        }
    }
}
