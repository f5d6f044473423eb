/*
 * Holds two flags, whether to fire events and whether to record undo, both false until set; the
 * factory's CreateContext returns a new instance.
 */
namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    class FeatureServiceContext : IFeatureServiceContext
    {
        private bool fireEvents;
        private bool recordUndo;
        public bool FireEvents
        {
            get { return fireEvents; }
            set { fireEvents = value; }
        }

        public bool RecordUndo
        {
            get { return recordUndo; }
            set { recordUndo = value; }
        }

         public FeatureServiceContext()
        {
         
        }
    }
}
