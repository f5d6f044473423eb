using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Navigation
{
	/// <summary>
	/// This control encapsulates NavigationLinks.
	/// </summary>
	public class NavigationPanel: StackPanel
	{
		/// <summary>
		/// Initializes the NavigationPanel.
		/// </summary>
		static NavigationPanel()
		{
			PreviousNavigationLinkProperty = DependencyProperty.Register("PreviousNavigationLink", typeof (NavigationLink), typeof (NavigationPanel), new FrameworkPropertyMetadata(null));
			NextNavigationLinkProperty = DependencyProperty.Register("NextNavigationLink", typeof (NavigationLink), typeof (NavigationPanel), new FrameworkPropertyMetadata(null));

			// This class handler runs before instance Navigated handlers on the panel. It is
			// registered without handledEventsToo, so if a handler below the panel marks Navigated
			// handled, the selection and requery here do not happen.
			EventManager.RegisterClassHandler(typeof(NavigationPanel), NavigationLink.NavigatedEvent, new RoutedEventHandler(OnNavigated));
		}

		private static void OnNavigated([NotNull] object sender, [NotNull] RoutedEventArgs args)
		{
			var navPanel = sender as NavigationPanel;
			if (navPanel == null)
			{
				return;
			}

			var navigationLink = args.OriginalSource as NavigationLink;
			if (navigationLink == null)
			{
				return;
			}

			//first unselect current link
			if (navPanel.CurrentLink != null)
			{
				navPanel.CurrentLink.IsSelected = false;
			}

			//select the link that triggered the navigation
			navigationLink.IsSelected = true;

			//index of the link within the NavigationPanel determines current selection index
			int currentLinkIndex = navPanel.Children.IndexOf(navigationLink);

			navPanel.CurrentLinkIndex = currentLinkIndex;
			//force all links to reexecute CanNavigateEvent
			navPanel.ForceCanNavigateRequery();
		}

		///<summary>
		///Current selected link in navigation path.
		///</summary>
		public int CurrentLinkIndex
		{
			get
			{
				return currentLinkIndex;
			}
			set
			{
				currentLinkIndex = value;

			}
		}

		[CanBeNull]
		public NavigationLink CurrentLink
		{
			// Index -1 means nothing is selected; a child that is not a NavigationLink also gives
			// null.
			get { return (CurrentLinkIndex >= 0 ? Children[CurrentLinkIndex] as NavigationLink : null); }
			 }


		[CanBeNull]
		public NavigationLink PreviousNavigationLink
		{
			get { return (NavigationLink) GetValue(PreviousNavigationLinkProperty); }
			set { SetValue(PreviousNavigationLinkProperty, value); }
		}

		[CanBeNull]
		public NavigationLink NextNavigationLink
		{
			get { return (NavigationLink) GetValue(NextNavigationLinkProperty); }
			set { SetValue(NextNavigationLinkProperty, value); }
		}

		public static readonly DependencyProperty PreviousNavigationLinkProperty;
		public static readonly DependencyProperty NextNavigationLinkProperty;

		/// <summary>
		/// Navigates the specified link.
		/// </summary>
		/// <param name="link">The link.</param>
		public void NavigateTo([CanBeNull] NavigationLink link)
		{
			if (link == null)
			{
				return;
			}
			// A link that is not a child gives -1, which the index overload ignores.
			NavigateTo(Children.IndexOf(link));
		}

		/// <summary>
		/// Forces the can navigate requery.
		/// </summary>
		[DelegationMethod]
		public void ForceCanNavigateRequery()
		{
			ForceCanNavigateRequery(true);
		}

		/// <summary>
		/// Forces the can navigate requery.
		/// </summary>
		/// <param name="onlySuccessors">if set to <c>true</c> only successor links will be requeried.</param>
		public void ForceCanNavigateRequery(bool onlySuccessors)
		{
			//don't requery previous links, preventing incorrect enabling of links.
			int index = 0;
			// With no current link the index is -1, so successors start at 0 and every link is
			// requeried.
			if (onlySuccessors)
			{
				//only query links following the currently selected one.
				index = CurrentLinkIndex + 1;
			}
			for (; index < Children.Count; index++)
			{
				var link = Children[index] as NavigationLink;
				if (link != null)
				{
					link.RaiseCanNavigateEvent();
				}
			}

			// This must follow the requery, because the previous/next lookup reads the IsEnabled
			// values the requery just set.
			RefreshPreviousNextNavigationLinks();
		}

		/// <summary>
		/// Navigates to the link at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		private void NavigateTo(int index)
		{
			if (index < 0 || index >= Children.Count)
			{
				return;
			}
			var link = Children[index] as NavigationLink;

			if (link != null && link.IsEnabled)
			{
				// Going through ClickCommand lets PreviewNavigated cancel navigation started from
				// code too.
				NavigationLink.ClickCommand.Execute(null, link);
			}
		}

		/// <summary>
		/// Refreshes the previous next navigation links.
		/// </summary>
		private void RefreshPreviousNextNavigationLinks()
		{
			if (IsEnabled)
			{
				PreviousNavigationLink = GetPreviousNavigationLink(CurrentLinkIndex);
				NextNavigationLink = GetNextNavigationLink(CurrentLinkIndex);
			}
		}

		/// <summary>
		/// Gets the next navigation link.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>null if no links at this index.</returns>
		[CanBeNull]
		private NavigationLink GetNextNavigationLink(int index)
		{
			// Example: with 5 children, index 3 scans only index 4, and index 4 returns null at
			// once; index -1 scans from 0.
			if ((Children.Count) < (index + 2))
			{
				return null;
			}

			NavigationLink nextLink = null;
			for (int i = index + 1; i < Children.Count; i++)
			{
				var nav = Children[i] as NavigationLink;
				// Disabled or skipable links are stepped over, and the first fitting one wins.
				if (nav != null && nav.IsEnabled && nav.IsSkipable == false)
				{
					nextLink = nav;
					break;
				}
			}
			return nextLink;
		}

		/// <summary>
		/// Gets the previous navigation link.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>null if no links at this index.</returns>
		[CanBeNull]
		private NavigationLink GetPreviousNavigationLink(int index)
		{
			if (Children.Count < (index))
			{
				return null;
			}

			NavigationLink previousLink = null;
			// For index 0 or -1 the loop does not run and the result is null.
			for (int i = index - 1; i >= 0; i--)
			{
				var nav = Children[i] as NavigationLink;
				if (nav != null && nav.IsEnabled && nav.IsSkipable == false)
				{
					previousLink = nav;
					break;
				}
			}
			return previousLink;
		}

		/// <summary>
		/// -1 means no link has been navigated to yet.
		/// </summary>
		private int currentLinkIndex = -1;
	}
}
