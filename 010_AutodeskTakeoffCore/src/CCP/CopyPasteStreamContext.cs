using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CCP
{
    /// <summary>
    /// A special streamcontext for the copy & paste operation used for inter-projects data transfer. When the Deserilize data comes, the TakeoffInstance property helps to find out the 
    /// targeted takeoff instance.
    /// </summary>
    internal sealed class CopyPasteStreamContext : ICopyPasteStreamContext
    {
        private ITakeoffInstance mTakeoffInstance;
        private bool mSectionOperation;

        public CopyPasteStreamContext(ITakeoffInstance takeoffInstance, bool sectionOperation)
        {
            this.mTakeoffInstance = takeoffInstance;
            this.mSectionOperation = sectionOperation;
        }

        public ITakeoffInstance TakeoffInstance
        {
            get
            {
                return this.mTakeoffInstance;
            }
        }

        public bool IsSectionOperation
        {
            get
            {
                return this.mSectionOperation;
            }
        }
    }
}
