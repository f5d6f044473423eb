// Stand-in for the drawing viewer's navigator mediator (Autodesk.Takeoff.Interop): the viewer tells the
// navigator palette the thumbnail of the sheet it shows (content activated) and which part of it the
// canvas shows (updated). There is no drawing here, so the events are raised only through Activate and
// Update.
using System;
using System.Drawing;

namespace Autodesk.Takeoff.Interop
{
    public class TakeoffNavigatorMediator
    {
        public event EventHandler<TakeoffNavigatorContentEventArgs> OnNavigatorContentActivated;

        public event EventHandler<TakeoffNavigatorUpdatedEventArgs> OnNavigatorUpdatedActivated;

        public void Activate(TakeoffNavigatorContentEventArgs e)
        {
            OnNavigatorContentActivated?.Invoke(this, e);
        }

        public void Update(TakeoffNavigatorUpdatedEventArgs e)
        {
            OnNavigatorUpdatedActivated?.Invoke(this, e);
        }
    }

    // The sheet's thumbnail, its offset on the sheet and its rotation.
    public class TakeoffNavigatorContentEventArgs : EventArgs
    {
        public TakeoffNavigatorContentEventArgs(Image content, double xOffsetScale, double yOffsetScale, double rotationAngle)
        {
            Content = content;
            XOffsetScale = xOffsetScale;
            YOffsetScale = yOffsetScale;
            RotationAngle = rotationAngle;
        }

        public Image Content { get; }
        public double XOffsetScale { get; }
        public double YOffsetScale { get; }
        public double RotationAngle { get; }
    }

    // The part of the sheet the canvas shows, as fractions of the sheet (0..1), and the canvas zoom.
    public class TakeoffNavigatorUpdatedEventArgs : EventArgs
    {
        public TakeoffNavigatorUpdatedEventArgs(double canvasScale, double xBeginScale, double yBeginScale, double xEndScale, double yEndScale, int messageType)
        {
            CanvasScale = canvasScale;
            XBeginScale = xBeginScale;
            YBeginScale = yBeginScale;
            XEndScale = xEndScale;
            YEndScale = yEndScale;
            MesssageType = messageType;
        }

        public double CanvasScale { get; }
        public double XBeginScale { get; }
        public double YBeginScale { get; }
        public double XEndScale { get; }
        public double YEndScale { get; }
        public int MesssageType { get; }
    }
}
