/*
 * Wraps a CompositeViewer for navigator use. It relays the viewer's navigator mediator events as
 * its own events, and it raises NavigatorFileClosed when the viewer reports a file close through a
 * UI item update. It also forwards view extents to the viewer. All subscriptions are made once in
 * the constructor.
 */
using System;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core
{
    public class NavigatorProcessor
	{
        #region Fields
        private CompositeViewer mCompositeViewer;
        private TakeoffNavigatorMediator mNavigatorMediator;
        #endregion

        #region Events
        public event EventHandler<TakeoffNavigatorContentEventArgs> NavigatorContentActivated;
        public event EventHandler<TakeoffNavigatorUpdatedEventArgs> NavigatorUpdatedActivated;
        public event EventHandler NavigatorFileClosed;
        #endregion

        #region Constructor
        public NavigatorProcessor(CompositeViewer compositeViewer)
        {
            if (compositeViewer == null)
                return;

            mCompositeViewer = compositeViewer;
            // Without a mediator the constructor returns before any subscription, so the UI item
            // event is not hooked either and none of the three events is raised.
            if (compositeViewer.TakeoffNavigatorMediator == null)
                return;

            mNavigatorMediator = compositeViewer.TakeoffNavigatorMediator;
            mNavigatorMediator.OnNavigatorContentActivated += new EventHandler<TakeoffNavigatorContentEventArgs>(OnNavigatorContentActivated);
            mNavigatorMediator.OnNavigatorUpdatedActivated += new EventHandler<TakeoffNavigatorUpdatedEventArgs>(OnNavigatorUpdatedActivated);
            
            if (mCompositeViewer != null)
            {
                mCompositeViewer.OnUpdateUiItem += new EventHandler<UIItemEventArgs>(mCompositeViewer_OnUpdateUiItem);
            }
        }

        private void mCompositeViewer_OnUpdateUiItem(object sender, UIItemEventArgs e)
        {
            // File close is signalled by an item named UISTATEGROUP whose data reads FILECLOSE;
            // other UI item updates are ignored.
            if (e.ItemName != null && e.ItemName.ToString() == "UISTATEGROUP" && e.Data.ToString() == "FILECLOSE")
            {
                if (NavigatorFileClosed != null)
                    NavigatorFileClosed(sender, e);
            }
        }

        private void OnNavigatorContentActivated(object sender, TakeoffNavigatorContentEventArgs e)
        {
            // Handlers re-raise with the original sender and arguments, and do nothing when no one
            // has subscribed.
            if (NavigatorContentActivated != null)
                NavigatorContentActivated(sender, e);
        }

        private void OnNavigatorUpdatedActivated(object sender, TakeoffNavigatorUpdatedEventArgs e)
        {
            if (NavigatorUpdatedActivated != null)
                NavigatorUpdatedActivated(sender, e);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Passes the six values on in the same order; nothing happens when no viewer was given.
        /// </summary>
        public void SetView(double left,double bottom,double right,double top,double width,double heigh)
        {
            if (mCompositeViewer != null)
                mCompositeViewer.SetView (
                                    (double)left, 
                                         (double)bottom, 
                                         (double)right, 
                                         (double)top,
                                         (double)width,
                                         (double)heigh);
        }
        #endregion		

  
	}
}
