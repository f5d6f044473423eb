namespace Autodesk.Map.IM.Data.Util
{
    /// <summary>
    /// A status display that shows nothing; it keeps the values set and honours cancel requests,
    /// for work started without a display.
    /// </summary>
    public class DummyStatusDisplay : IStatusDisplay
    {
        private bool cancelRequested;

        public int UpdateInterval { get; set; }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public int Value { get; set; }

        public string Status { get; set; }

        public bool CancelRequested
        {
            get { return cancelRequested; }
        }

        public void PerformStep()
        {
            if (Value < Maximum)
                Value++;
        }

        public bool IsCancelRequested()
        {
            return cancelRequested;
        }

        public void RequestCancel()
        {
            cancelRequested = true;
        }

        public void ResetCancelRequest()
        {
            cancelRequested = false;
        }
    }
}
